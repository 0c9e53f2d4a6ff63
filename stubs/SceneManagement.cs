// A plain stand-in for the Unity engine's UnityEngine.SceneManagement: not the engine.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static int sceneCountInBuildSettings => Host.scenes.Count;
    // The scene loads at the start of the next frame.
    public static void LoadSceneAsync(int sceneBuildIndex) => Host.load = sceneBuildIndex;
}
