/*
 * Holds the help entries as a static, lazily parsed array. SetTextData stores the JSON text, and
 * the first lookup deserializes it and stamps each entry with its array position. The entries form
 * a tree flattened in order: level gives depth, and an entry's children are the later entries one
 * level deeper, up to the next shallower entry. Reset and Dispose drop the parsed array, so the
 * next lookup parses again.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class HelpData
{
    private static HelpData[] Data;
    private static string TextData;

    public string name;
    public int level;
    public string title;
    public string prefab;
    public string scene;
    public string submenu;
    public int index;

    public static void Reset ()
    {
        Data = null;
        TextData = string.Empty;
    }

    public static void SetTextData (string text)
    {
        TextData = text;
    }

    public static HelpData[] GetData ()
    {
        if (Data == null)
        {
            // Parses whatever SetTextData stored last; Data stays null until a lookup asks for it.
            Data = JsonConvert.DeserializeObject<HelpData[]> (TextData);
            for (int i = 0; i < Data.Length; i++)
            {
                // Lets an entry that has been taken out of the array be mapped back to its
                // position.
                Data [i].index = i;
            }
        }
        return Data;
    }

    public static HelpData GetHelp (int index)
    {
        if (Data == null)
            GetData ();
        return Data [index];
    }

    public static void Dispose ()
    {
        Data = null;
    }

    /// <summary>
    /// Reads Data directly, so the array must already be parsed. For example, levels [1, 2, 3, 2,
    /// 1] with index 0 return entries 1 and 3: entry 2 is a grandchild, and the scan stops at entry
    /// 4.
    /// </summary>
    public static List<HelpData> GetChildrens (int index)
    {
        int childLevel = Data [index].level + 1;
        List<HelpData> subMenus = new List<HelpData> ();
        for (int i = index + 1; i < Data.Length; i++)
        {
            HelpData data = Data [i];
            
            if (data.level < childLevel) {
                break;
            }
            
            if (data.level == childLevel) {
                subMenus.Add (data);
            }
        }
        return subMenus;
    }

    public static string GetTitle (string prefabName)
    {
        if (Data == null)
            GetData ();
        for (int i = 0; i < Data.Length; i++) {
            // The first matching prefab wins; if nothing matches, an empty string is returned.
            if (Data [i].prefab.Equals (prefabName))
                return Data [i].title;
        }
        return string.Empty;
    }
    
    public static string GetTitle (int index)
    {
        if (Data == null)
            GetData ();
        return Data [index].title;
    }
}
