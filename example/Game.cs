// The example: plays the host's part that a Unity scene and the engine play. It builds the level,
// runs its frames and passes on the player's moves and keys, one command a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the scene and the player around the scripts: Start builds and runs the first
/// frame, Do turns one text command into Host calls, and Screen reads the world back as one line.
/// </summary>
public static class Game
{
    // Blank placeholders for the keys' art.
    private static readonly Sprite red = new Sprite { name = "red" }, blue = new Sprite { name = "blue" };

    public static void Main()
    {
        // Screen formats numbers with ToString("F3") and ToString("F2") in the current culture, so
        // this keeps a decimal point in its output on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.WriteLine(Start());
        // Stops at the end of input or once Application.Quit has set Host.quit; the quit test
        // comes first, so no line is read after quitting.
        for (string line; !Host.quit && (line = Console.ReadLine()) != null;)
            Console.WriteLine(Do(line));
    }

    public static string Start()
    {
        Host.Start(() => Level(0), () => Level(1));
        // This frame runs build 0, sends Awake to the new scripts, then Start and Update; without
        // it Screen would throw on the HUD objects that don't exist yet.
        Host.Frame();
        return Screen();
    }

    // Build index 0 alone holds the persistent GameController.
    private static void Level(int index)
    {
        if (index == 0) Make("GameController", "GameController", 0, new GameController());
        GameObject level = Make("LevelController", "Untagged", 0);
        Host.Add(level, new LevelController
        {
            lives = 3,
            levelText = "Level " + (index + 1),
            lifeMeter = Hud("LifeMeter"),
            keyStatus = Hud("KeyStatus", new Image { enabled = false }),
            statusText = Hud("StatusText", new Text()),
            scoreText = Hud("ScoreText", new Text()),
            bigText = Hud("BigText", new Text()),
        });
        Host.Add(level, new LightsOut());
        // Host.Frame turns Application.targetFrameRate into deltaTime, so once this sets it to 30,
        // every frame is 1/30 s rather than the default 1/60.
        Host.Add(level, new FixedFramerate { frameRate = 30 });
        // Tagged MainCamera so that Camera.main finds it; "go" moves this object, and Touch sends
        // OnTriggerEnter to each of its scripts.
        Make("FPSController", "MainCamera", 0, new Camera(), Says("Onwards.", "Is it getting darker?", "Where is the exit?"),
            new PickupsAndCollisions { levelController = level }, new ParticleSystem());
        Make("Life", "Life", 10, new SphereCollider());
        Make("Energy", "Energy", 20, new SphereCollider());
        Make("Reward", "Reward", 30, new SphereCollider());
        Make("RedKey", "Key", 40, new SphereCollider(), new Key(), new SpriteRenderer { sprite = red }, Says("A red key."));
        Make("BlueKey", "Key", 50, new SphereCollider(), new Key(), new SpriteRenderer { sprite = blue }, Says("A blue key."));
        Make("Door", "Door", 60, new SphereCollider(), new DoorOpener { key = red }, new Animator(), Says("The door swings open."));
        Make("Enemy", "Death", 70, new SphereCollider(), new Enemy { distance = 5, speed = 2 }, Says("Ouch!", "That hurt."));
        Make("Finish", "Finish", 100, new SphereCollider());
        Make("Lamp", "Dim", 5, new Light { range = 10 });
        Make("Sign", "Untagged", 0, new Billboard()).transform.position = new Vector3(0, 0, 10);
    }

    private static GameObject Make(string name, string tag, float x, params Component[] components)
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, 0, 0);
        foreach (Component component in components) Host.Add(gameObject, component);
        return gameObject;
    }

    /// <summary>
    /// Host.Add inserts any Transform at index 0, so the prepended RectTransform goes in front of
    /// the constructor's plain Transform and .transform returns it, which makes the cast hold.
    /// </summary>
    private static RectTransform Hud(string name, params Component[] components) =>
        (RectTransform)Make(name, "Untagged", 0, components.Prepend(new RectTransform()).ToArray()).transform;

    private static Chatty Says(params string[] lines) => new Chatty { pickALine = lines };

    // Carries out one command and returns what the screen then shows.
    public static string Do(string command)
    {
        // Splits at the first space only, so "go Red Key" keeps "Red Key" whole; an empty line
        // leaves words[0] empty and falls to default.
        string[] words = command.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "go":
                GameObject target = GameObject.Find(argument);
                if (target == null) return "no " + argument + " in this scene";
                GameObject player = GameObject.Find("FPSController");
                player.transform.position = target.transform.position;
                Collider collider = target.GetComponent<Collider>();
                // The touch comes before the frame, so that frame's Update and due Invokes already
                // see its effects; a disabled collider, such as the opened door's, is passed over.
                if (collider != null && collider.enabled) Host.Touch(player, collider);
                Host.Frame();
                break;
            case "wait":
                // Frames repeat until game time reaches the sum, so at 30 frames a second "wait 1"
                // runs 30 frames and "wait 0.01" runs one; a missing or malformed number throws
                // here.
                Host.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "press":
                if (!Enum.TryParse(argument, out KeyCode key)) return "no key " + argument;
                // The key is held for exactly one frame, so Input.GetKey is true only in that
                // frame's Update.
                Host.held.Add(key);
                Host.Frame();
                Host.held.Remove(key);
                break;
            case "edit":
                // An editor frame: only [ExecuteInEditMode] scripts get Start and Update, with
                // Application.isPlaying false, and game time and Invokes stand still.
                Host.Frame(false);
                break;
            default:
                return "unknown command: " + command;
        }
        return Screen();
    }

    public static string Screen()
    {
        if (Host.quit) return "quit";
        // Find ignores activeSelf, so the meter is found even while hidden.
        GameObject meter = GameObject.Find("LifeMeter");
        Image key = GameObject.Find("KeyStatus").GetComponent<Image>();
        GameObject player = GameObject.Find("FPSController");
        Light lamp = GameObject.Find("Lamp").GetComponent<Light>();
        // Fields are joined with " | ", as in "scene 0 | lives 384 | Score: 0 | status "" | ...",
        // and the tests split on that separator, so field order matters; the sign's entry is its
        // rotation applied to (0, 0, 1).
        return "scene " + Host.current
            + " | lives " + (meter.activeSelf ? ((RectTransform)meter.transform).width.ToString() : "hidden")
            + " | " + Text("ScoreText") + " | status \"" + Text("StatusText") + "\" | big \"" + Text("BigText") + "\""
            + " | key " + (key.enabled ? key.sprite.name : "none")
            + " | player " + player.transform.position
            + " | particles " + (player.GetComponent<ParticleSystem>().isPlaying ? "play" : "stopped")
            + " | ambient " + RenderSettings.ambientLight.r.ToString("F3")
            + " | lamp " + (lamp.enabled ? lamp.intensity.ToString("F3") : "off")
            + " | enemy x " + GameObject.Find("Enemy").transform.position.x.ToString("F2")
            + " | sign faces " + GameObject.Find("Sign").transform.rotation * new Vector3(0, 0, 1)
            + " | door triggers [" + string.Join(", ", GameObject.Find("Door").GetComponent<Animator>().triggers) + "]"
            + " | frame rate " + Application.targetFrameRate;
    }

    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
}
