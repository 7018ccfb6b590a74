// Stand-in for the Unity engine's Time and Application: the frame's time step, the loaded scene,
// scene loads through EngineHost, and the folder the host sets for persistent data.
using System;

namespace UnityEngine {

public static class Time {
    public static float deltaTime { get { return EngineHost.deltaTime; } }
}

public enum RuntimePlatform { Android }

public static class Application {
    /// <summary>Set by the host: the start keeps one folder between runs, a test uses its own.</summary>
    public static string persistentDataPath { get; set; } = System.IO.Path.Combine(Environment.CurrentDirectory, "PersistentData");

    public static bool isEditor { get { return false; } }
    public static bool isPlaying { get { return true; } }
    public static string loadedLevelName { get { return EngineHost.loadedLevel; } }

    public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }
    public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLevel(name); }

    public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    public static void Quit() { Debug.Log("Application.Quit"); }
}

}
