using UnityEngine;

// Controller running the basic game logic.
public class GameController : MonoBehaviour {
    /// <summary>
    /// Carries score across scene loads, since NextLevel keeps this object alive.
    /// </summary>
    public int score;
    public int currentLevel;
    public LevelController levelController;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Currently does nothing.
    /// </summary>
    public void Whatever ()
    {

    }
}
