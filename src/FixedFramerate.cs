using UnityEngine;

public class FixedFramerate : MonoBehaviour {
    public int frameRate;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // Called when the script instance is being loaded.
    void Awake()
    {
        // Set in Awake so the cap applies before any Start runs.
        Application.targetFrameRate = frameRate;
    }
}
