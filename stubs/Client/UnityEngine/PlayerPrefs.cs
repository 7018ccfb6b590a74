// Stand-in for the Unity engine's PlayerPrefs: kept in memory, written by Save to a file under
// Application.persistentDataPath and read back from there on first access (again after the folder changes).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

public static class PlayerPrefs {
    private class Store {
        public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
    }

    private const string FileName = "PlayerPrefs.json";
    private static Store store;
    private static string loadedFrom;

    private static Store Current {
        get {
            string folder = Application.persistentDataPath;
            if (store == null || loadedFrom != folder) {
                string path = Path.Combine(folder, FileName);
                store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                loadedFrom = folder;
            }
            return store;
        }
    }

    public static bool HasKey(string key) {
        return Current.ints.ContainsKey(key) || Current.strings.ContainsKey(key);
    }

    public static int GetInt(string key) { return GetInt(key, 0); }

    public static int GetInt(string key, int defaultValue) {
        return Current.ints.TryGetValue(key, out int value) ? value : defaultValue;
    }

    public static string GetString(string key) { return GetString(key, ""); }

    public static string GetString(string key, string defaultValue) {
        return Current.strings.TryGetValue(key, out string value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value) {
        Current.strings.Remove(key);
        Current.ints[key] = value;
    }

    public static void SetString(string key, string value) {
        Current.ints.Remove(key);
        Current.strings[key] = value;
    }

    public static void DeleteAll() {
        Current.ints.Clear();
        Current.strings.Clear();
    }

    /// <summary>
    /// Only this call writes the file; Unity also writes changed preferences when the application
    /// quits.
    /// </summary>
    public static void Save() {
        Store current = Current;
        Directory.CreateDirectory(loadedFrom);
        File.WriteAllText(Path.Combine(loadedFrom, FileName), JsonSerializer.Serialize(current));
    }
}

}
