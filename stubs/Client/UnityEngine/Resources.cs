// Stand-in for the Unity engine's assets: Resources.Load reads text assets from the Resources folder
// copied beside the build, and prefabs the host has built; textures, sounds and asset bundles have no data
// here and load as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {

public class TextAsset : Object {
    private readonly byte[] data;

    public TextAsset(string text) : this(string.Empty, Encoding.UTF8.GetBytes(text)) {}

    internal TextAsset(string name, byte[] data) {
        this.name = name;
        this.data = data;
    }

    public byte[] bytes { get { return data; } }
    public string text { get { return Encoding.UTF8.GetString(data); } }
}

public class ScriptableObject : Object {}

public static class Resources {
    /// <summary>The Resources folder beside the build; paths under it are given without extension.</summary>
    private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

    public static Object Load(string path) {
        return Load(path, typeof(Object));
    }

    /// <summary>The prefab assets, by path, as the host (the start or a test) builds them: the engine's
    /// prefabs are not written here. A destroyed one loads as null.</summary>
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    public static Object Load(string path, Type systemTypeInstance) {
        if (Prefabs.TryGetValue(path, out GameObject prefab) && prefab && systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
        if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
        string folder = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
        if (!Directory.Exists(folder)) return null;
        string name = Path.GetFileName(path);
        string file = Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
            .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        return file == null ? null : new TextAsset(name, File.ReadAllBytes(file));
    }

    public static T Load<T>(string path) where T : Object {
        return Load(path, typeof(T)) as T;
    }

    public static Object[] FindObjectsOfTypeAll(Type type) {
        return EngineHost.FindObjects(type, true).ToArray();
    }

    public static T[] FindObjectsOfTypeAll<T>() where T : Object {
        return EngineHost.FindObjects(typeof(T), true).Cast<T>().ToArray();
    }

    // Assets here are plain managed objects; the garbage collector frees the unused ones.
    public static void UnloadUnusedAssets() {}
}

/// <summary>Bundles built by the engine cannot be read here: a bundle file loads with no main asset.</summary>
public class AssetBundle : Object {
    public Object mainAsset { get { return null; } }

    public static AssetBundle CreateFromFile(string path) {
        return File.Exists(path) ? new AssetBundle { name = Path.GetFileNameWithoutExtension(path) } : null;
    }

    public void Unload(bool unloadAllLoadedObjects) {
        isDestroyed = true;
    }
}

}
