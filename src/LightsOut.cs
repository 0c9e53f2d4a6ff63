/*
 * Dims the scene over time during play. Ambient light and every "Dim"-tagged Light follow a
 * logarithmic `intensity` that Reset restores.
 */
using UnityEngine;

/// <summary>
/// Because of this attribute, Update also runs in the editor. There, the lights are forced on at
/// intensity 1 and ambient light is left unchanged.
/// </summary>
[ExecuteInEditMode]
public class LightsOut : MonoBehaviour {
    public float intensity;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Application.isPlaying)
        {
            intensity -= 0.010f * Time.deltaTime;
            // `intensity` falls by 0.01 per second. At 0 the ambient level is 10^-0.75 ≈ 0.18;
            // after 100 seconds it is 10^-1.75 ≈ 0.018.
            float intensityPow = Mathf.Pow(10, intensity - 0.75f);
            RenderSettings.ambientLight = new Color(intensityPow, intensityPow, intensityPow);
        }

        GameObject[] dimObjects = GameObject.FindGameObjectsWithTag("Dim");
        foreach (GameObject objectToDimm in dimObjects)
        {
            Light light = objectToDimm.GetComponent<Light>();
            if (Application.isPlaying)
            {
                float dist = Vector3.Distance(Camera.main.transform.position, objectToDimm.transform.position);
                if (dist < light.range * 4)
                {
                    // Brightness falls off linearly out to four times the range. For example, with
                    // range 5 and distance 10, the factor is 1 − 10/20 = 0.5.
                    float distFactor = 1 - dist / (light.range * 4);
                    light.enabled = true;

                    light.intensity = Mathf.Pow(10, intensity) * distFactor;
                }
                else
                {
                    light.enabled = false;
                }
            }
            else
            {
                light.enabled = true;
                light.intensity = 1;
            }
        }
	}

    public void Reset()
    {
        intensity = 0;
    }
}
