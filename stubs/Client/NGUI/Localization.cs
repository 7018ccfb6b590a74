// Stand-in for NGUI's Localization (texts from CSV files: a KEY column, then one column per language)
// and for the NGUITools helpers the game calls.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization {
    private static readonly List<string> languages = new List<string>();
    private static readonly Dictionary<string, string[]> entries = new Dictionary<string, string[]>();
    private static string currentLanguage;

    /// <summary>The language Get reads; the first one loaded until one is chosen. Choosing one
    /// refreshes the UILocalize labels.</summary>
    public static string language {
        get { return currentLanguage ?? (languages.Count > 0 ? languages[0] : null); }
        set {
            currentLanguage = value;
            foreach (UILocalize localize in UnityEngine.Object.FindObjectsOfType<UILocalize>()) localize.Refresh();
        }
    }

    public static bool LoadCSV(TextAsset asset, bool merge = false) {
        return asset != null && LoadCSV(asset.bytes, merge);
    }

    /// <summary>Reads the CSV text (UTF-8). With <paramref name="merge"/> its keys and languages are
    /// added to those held, else they replace them. False if the first row does not start with KEY.</summary>
    public static bool LoadCSV(byte[] bytes, bool merge = false) {
        if (bytes == null) return false;
        List<List<string>> rows = ParseCSV(new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'));
        if (rows.Count == 0 || rows[0].Count < 2 || rows[0][0].Trim() != "KEY") return false;
        if (!merge) {
            languages.Clear();
            entries.Clear();
        }
        var columns = new int[rows[0].Count];
        for (int c = 1; c < columns.Length; c++) {
            string name = rows[0][c].Trim();
            columns[c] = languages.IndexOf(name);
            if (columns[c] < 0) {
                languages.Add(name);
                columns[c] = languages.Count - 1;
            }
        }
        for (int r = 1; r < rows.Count; r++) {
            List<string> row = rows[r];
            if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
            string[] values;
            if (!entries.TryGetValue(row[0], out values)) values = new string[languages.Count];
            if (values.Length < languages.Count) Array.Resize(ref values, languages.Count);
            for (int c = 1; c < columns.Length && c < row.Count; c++) values[columns[c]] = row[c].Replace("\\n", "\n");
            entries[row[0]] = values;
        }
        return true;
    }

    /// <summary>The text for the key in the current language, or the key itself where there is none.</summary>
    public static string Get(string key) {
        string[] values;
        if (key == null || !entries.TryGetValue(key, out values)) return key;
        int index = languages.IndexOf(language);
        return index >= 0 && index < values.Length && values[index] != null ? values[index] : key;
    }

    public static bool Exists(string key) {
        return key != null && entries.ContainsKey(key);
    }

    // Fields are separated by commas and rows by line breaks; a quoted field may hold both, with
    // a doubled quote for a quote.
    private static List<List<string>> ParseCSV(string text) {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false, lineHasData = false;
        for (int i = 0; i < text.Length; i++) {
            char c = text[i];
            if (quoted) {
                if (c != '"') field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                else quoted = false;
            } else if (c == '"') {
                quoted = true;
                lineHasData = true;
            } else if (c == ',') {
                row.Add(field.ToString());
                field.Clear();
                lineHasData = true;
            } else if (c == '\n' || c == '\r') {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                if (lineHasData || field.Length > 0) {
                    row.Add(field.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                field.Clear();
                lineHasData = false;
            } else {
                field.Append(c);
                lineHasData = true;
            }
        }
        if (lineHasData || field.Length > 0) {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}

public static class NGUITools {
    private static AudioSource soundSource;

    /// <summary>Volume of the interface's sounds, 0 to 1.</summary>
    public static float soundVolume = 1f;

    /// <summary>Plays the clip on the interface's audio source; null where it is not heard (no clip,
    /// or too quiet).</summary>
    public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f) {
        volume *= soundVolume;
        if (clip == null || volume <= 0.01f) return null;
        if (soundSource == null) {
            var go = new GameObject("NGUI Sound");
            UnityEngine.Object.DontDestroyOnLoad(go);
            soundSource = go.AddComponent<AudioSource>();
        }
        soundSource.volume = volume;
        soundSource.Play();
        return soundSource;
    }

    public static T FindInParents<T>(GameObject go) where T : Component {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) {
            T found = t.GetComponent<T>();
            if (found != null) return found;
        }
        return null;
    }

    public static bool GetActive(GameObject go) {
        return go != null && go.activeInHierarchy;
    }

    public static void UpdateWidgetCollider(GameObject go) {
        UpdateWidgetCollider(go, false);
    }

    public static void UpdateWidgetCollider(GameObject go, bool considerInactive) {
        if (go != null) UpdateWidgetCollider(go.GetComponent<BoxCollider>(), considerInactive);
    }

    /// <summary>Sizes the collider to the widgets on and under its object.</summary>
    public static void UpdateWidgetCollider(BoxCollider box, bool considerInactive) {
        if (box == null) return;
        Bounds2D b = Bounds2D.OfWidgets(box.transform, box.transform, considerInactive);
        if (!b.empty) box.size = new Vector3(b.width, b.height, 0f);
    }
}
