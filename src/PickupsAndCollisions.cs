/*
 * Handles the player's trigger contacts and dispatches each one by the other collider's tag. Each
 * tag maps to a LevelController or LightsOut action, and the referenced object must carry both
 * components.
 */
using UnityEngine;

public class PickupsAndCollisions : MonoBehaviour {
    public GameObject levelController;
    private LightsOut lightsOut;
    private LevelController controller;

    // Use this for initialization
    void Start () {
        lightsOut = levelController.GetComponent<LightsOut>();
        controller = levelController.GetComponent<LevelController>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other) {
        // Nothing is collected or applied while the player is dead and waiting to revive.
        if (!controller.dead) {

            // A random line from the touched object's Chatty becomes the status message passed to
            // death, key and door handlers.
            Chatty chatty = other.gameObject.GetComponent<Chatty>();
            string pickALine = string.Empty;
            if (chatty != null)
            {
                pickALine = chatty.pickALine[Random.Range(0, chatty.pickALine.Length)];
            } 

            if (other.tag == "Death") {
                controller.MinusLife(pickALine);
            } else if (other.tag == "Life") {
                // Destroy takes effect only at the end of the frame. Untagging first stops the
                // same pickup from matching again before it is gone.
                other.tag = "Untagged";
                controller.PlusLife();
                Destroy(other.gameObject);
            } else if (other.tag == "Energy") {
                other.tag = "Untagged";
                lightsOut.Reset();
                Destroy(other.gameObject);
            } else if (other.tag == "Reward")
            {
                other.tag = "Untagged";
                controller.PlusPoints(100);
                Destroy(other.gameObject);
            } else if (other.tag == "Key") {
                // Keys and doors are not untagged, because they can stay in the scene and be
                // touched again.
                controller.GetKey(other.gameObject, pickALine);
            } else if (other.tag == "Door") {
                controller.OpenDoor(other.gameObject, pickALine);
            } else if (other.tag == "Finish") {
                other.tag = "Untagged";
                controller.PlusPoints(1000);
                // The 1000 points are added before NextLevel copies the score onto the
                // GameController.
                controller.NextLevel();
            } 
        }
    }
}
