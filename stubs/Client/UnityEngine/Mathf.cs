// Stand-in for the Unity engine's value types and maths (Vector2, Color, Color32, Rect, Mathf, Random, Ray, Physics), with real arithmetic.
using System;
using System.Linq;

namespace UnityEngine {

public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 zero { get { return new Vector2(0f, 0f); } }

    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
}

public struct Vector4 {
    public float x, y, z, w;
}

public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) : this(r, g, b, 1f) {}

    public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
    public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
    public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

    public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
}

public struct Color32 {
    public byte r, g, b, a;

    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public struct Rect {
    public float y, width, height;

    public Rect(float x, float y, float width, float height) { this.y = y; this.width = width; this.height = height; }
}

public static class Mathf {
    public const float PI = (float)Math.PI;

    public static float Abs(float f) { return Math.Abs(f); }
    public static int Abs(int value) { return Math.Abs(value); }
    public static float Ceil(float f) { return (float)Math.Ceiling(f); }
    public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    public static float Floor(float f) { return (float)Math.Floor(f); }
    public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    // Like the engine, halves round to the even neighbour.
    public static int RoundToInt(float f) { return (int)Math.Round(f); }
    public static float Max(float a, float b) { return a > b ? a : b; }
    public static int Max(int a, int b) { return a > b ? a : b; }
    public static float Min(float a, float b) { return a < b ? a : b; }
    public static int Min(int a, int b) { return a < b ? a : b; }
    public static int Min(params int[] values) { return values.Length == 0 ? 0 : values.Min(); }

    public static float Clamp(float value, float min, float max) {
        return value < min ? min : value > max ? max : value;
    }

    public static int Clamp(int value, int min, int max) {
        return value < min ? min : value > max ? max : value;
    }

    public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
}

public static class Random {
    private static readonly System.Random generator = new System.Random();

    /// <summary>An int from min (inclusive) to max (exclusive); min where max is not above it.</summary>
    public static int Range(int min, int max) {
        return max <= min ? min : generator.Next(min, max);
    }

    /// <summary>A float between min and max.</summary>
    public static float Range(float min, float max) {
        return min + (float)generator.NextDouble() * (max - min);
    }
}

/// <summary>Nothing is there to hit (see Physics), so a ray carries nothing.</summary>
public struct Ray {}

public struct RaycastHit {
    public Transform transform { get; }
}

/// <summary>There are no colliders to hit in the stand-in: a ray cast finds nothing.</summary>
public static class Physics {
    public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
        hitInfo = default(RaycastHit);
        return false;
    }
}

}
