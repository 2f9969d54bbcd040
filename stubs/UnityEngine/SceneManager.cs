// Plain stand-in for the Unity engine's scene loading (not the engine): Host.cs builds the scenes.
using System;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(string sceneName) => LoadScene(Array.FindIndex(Host.scenes, s => s.name == sceneName));

    // The scene loads at the end of the frame.
    public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;
}
