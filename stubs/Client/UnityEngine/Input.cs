// Stand-in for the Unity engine's Input, Screen and SystemInfo: no key or button is ever pressed, the
// screen is a common Android phone's, and SystemInfo tells of the machine the game runs on.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine {

public enum KeyCode {
    Escape = 27,
    Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, C = 99, D = 100, S = 115, W = 119, X = 120, Z = 122
}

public static class Input {
    public static bool GetKey(KeyCode key) { return false; }
    public static bool GetKeyDown(KeyCode key) { return false; }
    public static bool GetMouseButton(int button) { return false; }
    public static bool GetMouseButtonDown(int button) { return false; }
    public static bool GetMouseButtonUp(int button) { return false; }
    public static Vector3 mousePosition { get { return Vector3.zero; } }
}

public static class SleepTimeout {
    public const int NeverSleep = -1;
    public const int SystemSetting = -2;
}

public static class Screen {
    public static int width { get { return 1280; } }
    public static int height { get { return 720; } }
    public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
}

public static class SystemInfo {
    /// <summary>"n/a", as the engine answers where the model is not known.</summary>
    public static string deviceModel { get { return "n/a"; } }
    public static string deviceName { get { return Environment.MachineName; } }
    public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    /// <summary>In megabytes.</summary>
    public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
}

}
