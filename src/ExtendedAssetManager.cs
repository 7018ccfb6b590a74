/*
 * Tracks which asset resources and content exist and whether each one is external, reconciling a
 * default copy bundled in Resources with a copy saved under the persistent data path. Initialize
 * must run before GetInstance. It loads the default, then keeps the saved copy, replaces it with
 * the default, or restamps it with the default's build number, and stores the result in the static
 * Instance. When the default is chosen after a build change, or no saved copy exists, downloaded
 * asset folders are wiped and the default is written to disk. With
 * ConfigBuild.EXTENDED_FORCE_INTERNAL set, the lookups ignore the lists.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public class ExtendedAssetManager
{
    /// <summary>
    /// This path is used relative to the persistent data path, and also, without its extension, as
    /// the Resources path of the bundled default.
    /// </summary>
    public const string DATA_FILE = "Extended Asset/extendedasset.txt";
    public const string RESOURCE_PATH = "Extended Asset/Asset Resource/";
    public const string CONTENT_PATH = "Extended Asset/Asset Content/";

    private static ExtendedAssetManager Instance;

    public int versionNumber;
    public int buildNumber;
    public bool extendedInternal;
    
    /// <summary>
    /// Maps a name to whether it is external. The presence of a key alone means the item exists.
    /// </summary>
    public Dictionary<string, bool> assetResourceList;
    public Dictionary<string, bool> assetContentList;
    
    /// <summary>
    /// These are the values that fields missing from a JSON file keep, because Json.NET builds the
    /// object through this parameterless constructor.
    /// </summary>
    public ExtendedAssetManager()
    {
        this.versionNumber = 0;
        this.buildNumber = 0;
        this.extendedInternal = false;
        this.assetResourceList = new Dictionary<string, bool>();
        this.assetContentList = new Dictionary<string, bool>();
    }
    
    public static ExtendedAssetManager Initialize()
    {
        ExtendedAssetManager defaultExtended = GetDefaultExtended();
        if (ConfigBuild.EXTENDED_FORCE_INTERNAL)
        {
            Instance = defaultExtended;
        }
        else
        {
            if (IsDataExtendedExists())
            {
                ExtendedAssetManager dataExtended = GetDataExtended();
                // Matching build numbers mean the saved record belongs to this build, so it is
                // used as is.
                if (dataExtended.buildNumber == defaultExtended.buildNumber)
                {
                    Instance = dataExtended;
                }
                else
                {
                    // If either copy is marked internal, downloaded assets are deleted and the
                    // default replaces the saved record. For example, a saved build 5 against a
                    // default build 6, with the default internal, takes this path.
                    if (defaultExtended.extendedInternal || dataExtended.extendedInternal)
                    {
                        DeleteInstalledExternal();
                        defaultExtended.saveExtended();
                        Instance = defaultExtended;
                    }
                    else
                    {
                        // Otherwise the saved lists are kept and only the build number is
                        // advanced, so the next start takes the matching branch.
                        dataExtended.buildNumber = defaultExtended.buildNumber;
                        dataExtended.saveExtended();
                        Instance = dataExtended;
                    }
                }
            }
            else
            {
                DeleteInstalledExternal();
                defaultExtended.saveExtended();
                Instance = defaultExtended;
            }
        }
        return Instance;
    }
    
    public static void DeleteInstalledExternal()
    {
        DeleteInstalledExternal(Application.persistentDataPath);
    }
    
    public static void DeleteInstalledExternal(string persistentDataPath)
    {
        // Each entry is taken relative to the given root and is removed recursively if it is
        // present. Missing entries are skipped.
        string[] folders = new string[]
        {
            RESOURCE_PATH,
            CONTENT_PATH,
            "_ExternalAssets",
            "AssetBundles",
            "AtlasTextures",
            "Avatar2D",
            "Cards",
            "ChallengeJPG",
            "ChallengePNG",
            "ClubLogo",
            "CompetitionBanners",
            "CompetitionIcons",
            "Consumables",
            "EquipBGLarge",
            "EquipBGMed",
            "Equipments",
            "FameRanks",
            "FeatureUnlock",
            "HomeScreen",
            "InjuryIcons",
            "Localizations",
            "Mail",
            "MatchFieldBG",
            "MatchSpirit",
            "Poster",
            "Premium",
            "QuestCutsceneJPG",
            "QuestCutscenePNG",
            "QuestScreen",
            "Registration",
            "RoutineQuest",
            "SideJobs",
            "Sponsors",
            "TrainingJPG",
            "TrainingPNG",
            "TrophyIcons"
        };

        foreach (string f in folders)
        {
            string path = string.Format("{0}/{1}", persistentDataPath, f);
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        {
            // A single file beside the folders is removed as well.
            string path = string.Format("{0}/{1}", persistentDataPath, "_ExtractDiskAssets.versioncontrol");
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
    
    public static ExtendedAssetManager GetInstance()
    {
        return Instance;
    }
    
    public static bool IsDataExtendedExists()
    {
        return File.Exists(GetDataFilePath());
    }

    public static ExtendedAssetManager GetDataExtended()
    {
        return JsonConvert.DeserializeObject<ExtendedAssetManager>(File.ReadAllText(GetDataFilePath()));
    }

    private static ExtendedAssetManager GetDefaultExtended()
    {
        // Resources.Load takes a path without an extension, so "Extended Asset/extendedasset.txt"
        // is loaded as "Extended Asset/extendedasset".
        TextAsset asset = Resources.Load<TextAsset>(Path.ChangeExtension(DATA_FILE, null));
        return JsonConvert.DeserializeObject<ExtendedAssetManager>(asset.text);
    }

    private static string GetDataFilePath()
    {
        return string.Format("{0}/{1}", Application.persistentDataPath, DATA_FILE);
    }
    
    public int getVersion()
    {
        if (ConfigBuild.EXTENDED_FORCE_INTERNAL)
        {
            // With forced internal assets, the reported version is as high as an int can be.
            return int.MaxValue;
        }
        
        return versionNumber;
    }
    
    public bool isResourceExists(string resourceName)
    {
        if (ConfigBuild.EXTENDED_FORCE_INTERNAL)
        {
            return true;
        }
        
        return assetResourceList.ContainsKey(resourceName);
    }
    
    public bool isContentExists(string contentName)
    {
        if (ConfigBuild.EXTENDED_FORCE_INTERNAL)
        {
            return true;
        }
        
        return assetContentList.ContainsKey(contentName);
    }
    
    public bool isExternalResource(string resourceName)
    {
        if (ConfigBuild.EXTENDED_FORCE_INTERNAL)
        {
            return false;
        }
        
        // The indexer throws KeyNotFoundException for an unknown name, so call isResourceExists
        // first.
        return assetResourceList[resourceName];
    }
    
    public bool isExternalContent(string contentName)
    {
        if (ConfigBuild.EXTENDED_FORCE_INTERNAL)
        {
            return false;
        }
        
        return assetContentList[contentName];
    }
    
    public void saveExtended()
    {
        saveExtended(Application.persistentDataPath);
    }
    
    public void saveExtended(string persistentDataPath)
    {
        string path = string.Format("{0}/{1}", persistentDataPath, DATA_FILE);
        string directoryName = Path.GetDirectoryName(path);
        
        // The Extended Asset folder is created on the first save so that WriteAllText has a
        // directory to write into.
        if (!Directory.Exists(directoryName))
        {
            Directory.CreateDirectory(directoryName);
        }

        File.WriteAllText(path, JsonConvert.SerializeObject(this));
    }
}
