using UnityEngine;

public class Billboard : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Faces away from the camera so sprite quads read the right way round instead of mirrored.
        transform.LookAt (2 * transform.position - Camera.main.transform.position, Vector3.up);
	}
}
