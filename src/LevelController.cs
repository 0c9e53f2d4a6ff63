/*
 * Tracks lives, score and the single carried key, and shows them in the UI. Start takes the score
 * carried over on the GameController object and records the player's start pose. It then starts a
 * status cycle: SetStatus schedules ResetStatus, ResetStatus schedules SaySomething, and
 * SaySomething calls SetStatus again. Die schedules either Revive or GameOver two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour {
    public int lives;
    public int score;
    public string levelText;

    private Transform player;
    public RectTransform lifeMeter;
    public RectTransform keyStatus;
    public RectTransform statusText;
    public RectTransform scoreText;
    public RectTransform bigText;

    private Vector3 playerStartPos;
    private Quaternion playerStartRot;

    private Sprite key;

    internal bool dead;

// Use this for initialization
void Start () {
    dead = false;

    // NextLevel keeps this object alive across scene loads, so its score is added to this level's
    // starting score.
    GameObject controllerObject = GameObject.FindGameObjectWithTag("GameController");
    if (controllerObject != null)
    {
        GameController controller = controllerObject.GetComponent<GameController>();
            PlusPoints(controller.score);
        }

    // The start pose is stored here so Revive can put the player back.
    player = GameObject.Find("FPSController").transform;

    playerStartPos = player.position;
    playerStartRot = player.rotation;

    SetLives (lives);
    SetBigStatus (levelText);
    ResetStatus ();
}

// Update is called once per frame
void Update () {
    if (Input.GetKey(KeyCode.Escape))
    {
        Application.Quit();
    }
}

public void PlusLife()
{
    // Lives are capped at 3, so a pickup at 3 lives changes nothing.
    SetLives(Mathf.Min(3, lives + 1));
}

public void PlusPoints(int points)
{
    score += points;
    Text text = scoreText.GetComponent<Text>();
    text.text = "Score: " + score;
    }

    /// <summary>
    /// The message stays up 5 seconds instead of the default 3. Die then reads the lives left after
    /// this decrement.
    /// </summary>
    public void MinusLife(string wittyInsightful)
{
    SetLives(lives - 1);
    SetStatus(wittyInsightful, 5);
    Die ();
}
    
/// <summary>
/// The held sprite must be the same object as the door's `DoorOpener.key`. On a match, the door's
/// SphereCollider is disabled so the door cannot trigger again, and the key is used up.
/// </summary>
public void OpenDoor(GameObject gameObject, string message)
{
    if (key == null)
    {
        SetStatus("Doors need keys.");
    } else
    {
        DoorOpener doorOpener = gameObject.GetComponent<DoorOpener>();
        if (key == doorOpener.key)
        {
            SetStatus(message);
            PlusPoints(500);
            Animator animator = gameObject.GetComponent<Animator>();
            animator.SetTrigger("Unlock");
            gameObject.GetComponent<SphereCollider>().enabled = false;
            key = null;
            Image image = keyStatus.GetComponent<Image>();
            image.enabled = false;
        } else
        {
                SetStatus("Your key fails to open the door.");
        }
    }
}

/// <summary>
/// If the player holds nothing, the pickup is taken and destroyed. If the player already holds a
/// key, the sprites are swapped, so the old key stays behind on the pickup.
/// </summary>
public void GetKey (GameObject gameObject , string message)
{
    SpriteRenderer spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();

    Image image = keyStatus.GetComponent<Image>();
    if (key == null)
    {
        key = spriteRenderer.sprite;
        image.sprite = spriteRenderer.sprite;
        image.enabled = true;
        Destroy(gameObject);
            SetStatus(message);
        }
    else
    {
        Sprite spriteSwap = key;
        key = spriteRenderer.sprite;
        image.sprite = spriteRenderer.sprite;
        image.enabled = true;
        spriteRenderer.sprite = spriteSwap;
            SetStatus("You can only carry one key at a time.");
        }
    }

    private void SetLives(int lives)
{
    this.lives = lives;
    // The meter is 128 units per life; for example, 2 lives give a width of 256.
    lifeMeter.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, lives * 128);
    if (lives == 0)
    {
        this.lifeMeter.gameObject.SetActive(false);
    }
}

/// <summary>
/// `currentLevel` is used as the build index. With 3 scenes, moving from level 2 to 3 fails the
/// `&lt; 3` test and quits.
/// </summary>
public void NextLevel()
{
    GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
    GameController controller = gameController.GetComponent<GameController>();
    controller.score = score;
    controller.currentLevel++;
    DontDestroyOnLoad(gameController);
    if (controller.currentLevel < SceneManager.sceneCountInBuildSettings) {
        SceneManager.LoadSceneAsync(controller.currentLevel);
    } else
    {
        Application.Quit();
    }
}

/// <summary>
/// While `dead` is set, PickupsAndCollisions ignores triggers. On the last life the GameController
/// is destroyed, so scene 0 starts without a carried score.
/// </summary>
private void Die ()
{
    dead = true;
    ParticleSystem particles = player.GetComponentInChildren<ParticleSystem>();
        particles.Play ();
    if (lives == 0)
    {
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        Destroy(gameController);
        Invoke ("GameOver", 2);
    } else
    {
        Invoke ("Revive", 2);
    }
}

private void Revive ()
{
    dead = false;
    ParticleSystem particles = player.GetComponentInChildren<ParticleSystem>();
        particles.Stop ();
    player.SetPositionAndRotation (playerStartPos, playerStartRot);
}

private void GameOver ()
{
    SceneManager.LoadSceneAsync(0);
}

// Show a pop-up status message.
private void SetStatus(string status, int time = 3)
{
    Text text = statusText.GetComponent<Text>();
    text.text = status;
    // Both pending timers are cancelled, so the new message lasts exactly `time` seconds before
    // the cycle restarts.
    CancelInvoke("ResetStatus");
    CancelInvoke("SaySomething");
    Invoke("ResetStatus", time);
    }

    // Set a pop-up status message from the player character.
    private void SaySomething()
{
    Chatty chatty = player.GetComponent<Chatty>();
    // If the player has no Chatty, an empty line is shown, which still keeps the cycle going.
    string pickALine = string.Empty;
    if (chatty != null)
    {
        pickALine = chatty.pickALine[UnityEngine.Random.Range(0, chatty.pickALine.Length)];
    } 
    SetStatus(pickALine);
    }

    // Show a full screen status message.
    private void SetBigStatus(string status)
{
    Text text = bigText.GetComponent<Text>();
    text.text = status;
    Invoke("ResetBigStatus", 2.5f);
}

private void ResetStatus()
{
    Text text = statusText.GetComponent<Text>();
    text.text = string.Empty;
    // The next idle line appears 4 to 10 seconds after clearing.
    Invoke("SaySomething", UnityEngine.Random.Range(4f, 10f));
    }

    // Clear the full screen status message.
    private void ResetBigStatus()
{
    Text text = bigText.GetComponent<Text>();
    text.text = string.Empty;
    }
}
