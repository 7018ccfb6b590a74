// Stand-in for the Unity engine's cameras, lights, renderers, materials, meshes, textures, particles,
// colliders and rigid bodies: plain holders of what the code sets; nothing is drawn or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>A perspective camera (60 degrees high) looking along its transform's forward axis; the
/// conversions between screen, viewport and world points are the plain projection maths.</summary>
public class Camera : Behaviour {
    private const float FieldOfView = 60f;

    public int cullingMask = -1;
    public float depth;
    public Rect rect = new Rect(0f, 0f, 1f, 1f);
    public RenderTexture targetTexture;

    private float PixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width * rect.width; } }
    private float PixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height * rect.height; } }
    private float Aspect { get { return PixelWidth / PixelHeight; } }
    private static float HalfHeightAt(float distance) { return distance * (float)Math.Tan(FieldOfView * Math.PI / 360.0); }

    public Vector3 WorldToViewportPoint(Vector3 position) {
        Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        float half = HalfHeightAt(local.z);
        if (half == 0f) return new Vector3(0.5f, 0.5f, 0f);
        return new Vector3(0.5f + local.x / (2f * half * Aspect), 0.5f + local.y / (2f * half), local.z);
    }

    public Vector3 ViewportToWorldPoint(Vector3 position) {
        float half = HalfHeightAt(position.z);
        var local = new Vector3((position.x - 0.5f) * 2f * half * Aspect, (position.y - 0.5f) * 2f * half, position.z);
        return transform.position + transform.rotation * local;
    }

    public Vector3 ScreenToWorldPoint(Vector3 position) {
        return ViewportToWorldPoint(new Vector3(position.x / PixelWidth, position.y / PixelHeight, position.z));
    }

    public Ray ScreenPointToRay(Vector3 position) {
        return new Ray();
    }
}

public class Light : Behaviour {
    public int cullingMask = -1;
}

public static class RenderSettings {
    public static Color ambientLight { get; set; }
}

public class Texture : Object {
    public int width { get; protected set; }
    public int height { get; protected set; }
}

public enum TextureFormat { ARGB32 = 5 }

public class Texture2D : Texture {
    private Color[] pixels;
    private byte[] encoded;

    public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
        this.width = width;
        this.height = height;
        pixels = new Color[width * height];
    }

    public void SetPixel(int x, int y, Color color) {
        if (x >= 0 && x < width && y >= 0 && y < height) pixels[y * width + x] = color;
    }

    // Uploads to the graphics card in the engine; the pixels are already held here.
    public void Apply() {}

    /// <summary>Takes a PNG file's bytes: the size comes from its header. False for other data.</summary>
    public bool LoadImage(byte[] data) {
        byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        if (data == null || data.Length < 24) return false;
        for (int i = 0; i < signature.Length; i++) if (data[i] != signature[i]) return false;
        width = ReadBigEndian(data, 16);
        height = ReadBigEndian(data, 20);
        pixels = new Color[width * height];
        encoded = data;
        return true;
    }

    private static int ReadBigEndian(byte[] data, int at) {
        return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
    }
}

public class RenderTexture : Texture {
    public RenderTexture(int width, int height, int depth) {
        this.width = width;
        this.height = height;
    }
}

public class Material : Object {
    private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

    public Texture mainTexture;

    public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
}

public class Mesh : Object {}

/// <summary>Reading material gives this renderer's own material, made on first use.</summary>
public class Renderer : Component {
    private Material ownMaterial;

    public Material material {
        get { return ownMaterial ?? (ownMaterial = new Material()); }
        set { ownMaterial = value; }
    }
}

public class MeshRenderer : Renderer {}

public class SkinnedMeshRenderer : Renderer {
    public Transform[] bones = new Transform[0];
    public Transform rootBone;
    public Mesh sharedMesh;
}

public class ParticleRenderer : Renderer {}

/// <summary>Emits nothing: once played it is at once no longer alive.</summary>
public class ParticleSystem : Component {
    public void Play(bool withChildren) {}
    public bool IsAlive() { return false; }
}

/// <summary>There is no physics simulation: forces move nothing.</summary>
public class Rigidbody : Component {
    public void AddRelativeForce(float x, float y, float z) {}
}

public class BoxCollider : Component {
    public bool enabled = true;
    public Vector3 size = Vector3.one;
}

}
