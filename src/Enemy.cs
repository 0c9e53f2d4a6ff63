/*
 * Moves the object back and forth along its own x axis between its starting point and `distance`
 * units away. `pos` is advanced by `speed` per second and flips direction at either end.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
    public float distance;
    public float speed;
    private float pos = 0.0f;
    private bool back = false;
    private Vector3 start;

	// Use this for initialization
	void Start () {
        // `start` is the anchor that every frame's position is rebuilt from.
        start = transform.position;
        back = false;
	}
	
	// Update is called once per frame
	void Update () {
        float step = Time.deltaTime * speed;
        if (back) {
            pos -= step;
            if (pos < 0.0f)
            {
                back = false;
            }
        } else {
            pos += step;
            // `pos` can overshoot by up to one step before reversing. For example, with distance 5
            // and step 0.2, a `pos` of 4.9 goes to 5.1 and then starts back.
            if (pos > distance)
            {
                back = !back;
            }
        }
        // The position is reset and then moved, so no drift builds up. `Translate` moves in local
        // space, so the path follows the object's rotation.
        transform.position = start;
        transform.Translate(new Vector3(pos, 0.0f, 0.0f));
	}
}
