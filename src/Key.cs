using UnityEngine;

/// <summary>
/// Marker component only; key pickups are detected by tag.
/// </summary>
public class Key : MonoBehaviour {
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
