// A plain stand-in for the Unity engine's UnityEngine.UI: not the engine.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text = string.Empty;
}

public class Image : Behaviour
{
    public Sprite sprite;
}
