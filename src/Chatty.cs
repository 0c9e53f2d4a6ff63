using UnityEngine;

public class Chatty : MonoBehaviour {
    /// <summary>
    /// Lines picked at random for status quips; must be non-empty when this component is present.
    /// </summary>
    public string[] pickALine;

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
