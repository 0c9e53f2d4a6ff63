// A plain stand-in for the Unity engine's UnityEngine: not the engine. It holds only what the
// scripts in src/ call, and the engine's frame loop, which the host's part at the end runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // Destroyed objects leave the scene, so finds and frames no longer reach them.
    public static void Destroy(Object obj)
    {
        Host.scene.Remove((GameObject)obj);
        Host.kept.Remove((GameObject)obj);
    }

    public static void DontDestroyOnLoad(Object target) => Host.kept.Add((GameObject)target);
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public bool activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
        Host.Add(this, new Transform());
        Host.scene.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    // No hierarchy here: the object itself is all there is to search.
    public T GetComponentInChildren<T>() => GetComponent<T>();
    public void SetActive(bool value) => activeSelf = value;

    public static GameObject Find(string name) => Host.scene.Find(o => o.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => Host.scene.Find(o => o.tag == tag);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Host.scene.FindAll(o => o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.now + time));
    public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.target == this && i.name == methodName);
}

[AttributeUsage(AttributeTargets.Class)]
public class ExecuteInEditMode : Attribute { }

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;

    public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
    {
        this.position = position;
        this.rotation = rotation;
    }

    // Moves along the object's own axes.
    public void Translate(Vector3 translation) => position = position + rotation * translation;

    // Turns the forward (z) axis to the point, keeping the up (y) axis towards worldUp.
    public void LookAt(Vector3 worldPosition, Vector3 worldUp)
    {
        Vector3 forward = (worldPosition - position).normalized;
        Vector3 right = Vector3.Cross(worldUp, forward).normalized;
        rotation = new Quaternion(right, Vector3.Cross(forward, right), forward);
    }
}

public class RectTransform : Transform
{
    public enum Axis { Horizontal }
    public float width;

    public void SetSizeWithCurrentAnchors(Axis axis, float size) => width = size;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => (1 / magnitude) * this;

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(float d, Vector3 a) => new Vector3(d * a.x, d * a.y, d * a.z);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

// A rotation, kept as the directions that it turns the x, y and z axes to.
public struct Quaternion
{
    private Vector3 right, up, forward;

    public Quaternion(Vector3 right, Vector3 up, Vector3 forward)
    {
        this.right = right;
        this.up = up;
        this.forward = forward;
    }

    public static Quaternion identity => new Quaternion(new Vector3(1, 0, 0), Vector3.up, new Vector3(0, 0, 1));
    public static Vector3 operator *(Quaternion rotation, Vector3 point) => point.x * rotation.right + point.y * rotation.up + point.z * rotation.forward;
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        a = 1;
    }
}

public static class Mathf
{
    public static int Min(int a, int b) => Math.Min(a, b);
    public static float Pow(float f, float p) => MathF.Pow(f, p);
}

public static class Random
{
    private static readonly System.Random random = new System.Random();
    // The maximum is left out.
    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Application
{
    public static int targetFrameRate = -1;
    public static bool isPlaying { get; internal set; } = true;
    public static void Quit() => Host.quit = true;
}

public enum KeyCode { Escape }

public static class Input
{
    public static bool GetKey(KeyCode key) => Host.held.Contains(key);
}

public static class RenderSettings
{
    public static Color ambientLight;
}

public class Camera : Behaviour
{
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
}

public class Light : Behaviour
{
    public float range, intensity;
}

public class Sprite : Object { }

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class Animator : Behaviour
{
    // The triggers set so far, kept so that they can be seen.
    public readonly List<string> triggers = new List<string>();
    public void SetTrigger(string name) => triggers.Add(name);
}

public class Collider : Behaviour { }

public class SphereCollider : Collider { }

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

// The host's part: what Unity's player does around the scripts, called only by the start.
public static class Host
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
    internal static readonly List<(MonoBehaviour target, string name, double due)> invokes = new List<(MonoBehaviour, string, double)>();
    internal static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    internal static List<Action> scenes;
    internal static int load = -1;
    // Game time in seconds: the length of the frames run so far.
    internal static double now;
    // The build index of the scene loaded last.
    public static int current;
    // The keys held down, and whether Application.Quit was called.
    public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
    public static bool quit;

    // Starts afresh with the code that builds each scene, by build index; scene 0 loads in the next frame.
    public static void Start(params Action[] builds)
    {
        scene.Clear();
        kept.Clear();
        invokes.Clear();
        started.Clear();
        scenes = builds.ToList();
        load = 0;
        now = 0;
        Application.targetFrameRate = -1;
        quit = false;
    }

    public static void Add(GameObject gameObject, Component component)
    {
        component.gameObject = gameObject;
        if (component is Transform) gameObject.components.Insert(0, component);
        else gameObject.components.Add(component);
    }

    // A contact: the toucher's scripts are told which collider it touched.
    public static void Touch(GameObject toucher, Collider other)
    {
        foreach (MonoBehaviour script in toucher.components.OfType<MonoBehaviour>().ToList()) Send(script, "OnTriggerEnter", other);
    }

    // Runs the frames of that much game time.
    public static void Run(float seconds)
    {
        for (double end = now + seconds - 1e-6; now < end;) Frame();
    }

    // One frame: a scene load that fell due, Start, Update, then the Invokes that fell due.
    // In the editor (playing false) only [ExecuteInEditMode] scripts get Start and Update.
    public static void Frame(bool playing = true)
    {
        if (load >= 0)
        {
            current = load;
            load = -1;
            scene.RemoveAll(o => !kept.Contains(o));
            int loaded = scene.Count;
            scenes[current]();
            foreach (MonoBehaviour script in Scripts(scene.Skip(loaded))) Send(script, "Awake");
        }
        Application.isPlaying = playing;
        Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
        List<MonoBehaviour> scripts = Scripts(scene).Where(s => s.enabled && (playing || s.GetType().IsDefined(typeof(ExecuteInEditMode)))).ToList();
        foreach (MonoBehaviour script in scripts) if (started.Add(script)) Send(script, "Start");
        foreach (MonoBehaviour script in scripts) Send(script, "Update");
        Application.isPlaying = true;
        if (!playing) return;
        now += Time.deltaTime;
        for (var due = Due(); due.target != null; due = Due())
        {
            invokes.Remove(due);
            if (scene.Contains(due.target.gameObject)) Send(due.target, due.name);
        }
    }

    private static (MonoBehaviour target, string name, double due) Due() => invokes.Where(i => i.due <= now).OrderBy(i => i.due).FirstOrDefault();

    private static List<MonoBehaviour> Scripts(IEnumerable<GameObject> objects) => objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

    private static void Send(MonoBehaviour script, string message, params object[] args) =>
        script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
}
