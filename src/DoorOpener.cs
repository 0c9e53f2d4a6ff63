using UnityEngine;

public class DoorOpener : MonoBehaviour {
    /// <summary>
    /// Sprite compared by reference against the carried key sprite to decide whether this door
    /// opens.
    /// </summary>
    public Sprite key;
    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
