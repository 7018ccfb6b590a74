// Stand-in for the Unity engine's immediate-mode GUI and the editor attributes: nothing is drawn, no
// button is ever clicked and text fields keep the text they are given.
using System;

namespace UnityEngine {

public enum FontStyle { Bold = 1 }

public enum ScaleMode { StretchToFill }

public class GUIStyleState {
    public Color textColor;
}

public class GUIStyle {
    public int fontSize;
    public FontStyle fontStyle;
    public GUIStyleState normal = new GUIStyleState();

    /// <summary>A new plain style each time, as in the engine.</summary>
    public static GUIStyle none { get { return new GUIStyle(); } }
}

public static class GUI {
    public static void Box(Rect position, string text) {}
    public static bool Button(Rect position, string text) { return false; }
    public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {}
    public static void Label(Rect position, string text, GUIStyle style) {}
    public static string TextArea(Rect position, string text) { return text; }
    public static string TextField(Rect position, string text) { return text; }
}

public static class GUILayout {
    public static void Space(float pixels) {}
    public static string TextArea(string text) { return text; }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute {}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HeaderAttribute : Attribute {
    public HeaderAttribute(string header) {}
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class RangeAttribute : Attribute {
    public RangeAttribute(float min, float max) {}
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public sealed class ContextMenu : Attribute {
    public ContextMenu(string itemName) {}
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute {}

}
