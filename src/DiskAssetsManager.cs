/*
 * Loads textures, localization CSVs and content objects either from files under
 * Application.persistentDataPath or from built-in Resources. The choice is made per name by asking
 * the ExtendedAssetManager whether the item is registered and whether it is external. Initialize
 * sets that manager. Reset creates the bundle cache, so it must run before any external content is
 * requested. Remote textures are first written to disk and then read back through
 * GetTextureFromDisk. Asset bundles opened from disk are cached by name until Reset or
 * CleanLoadedAssetBundles unloads them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class DiskAssetsManager
{
	private const string DOWNLOAD_ASSET_PATH = "Download Asset/";

	#region PRIVATE_VARIABLES
	/// <summary>
	/// Maps bundle name to opened bundle; stays null until Reset runs.
	/// </summary>
	private static Dictionary<string, AssetBundle> LoadedBundles;

	private static ExtendedAssetManager _AssetManager;
	#endregion

	#region PRIVATE_PROPERTIES
	private static ExtendedAssetManager AssetManager
	{
		get
		{
			// Outside play mode every access builds a new default manager and ignores the instance
			// stored by Initialize.
			if (!Application.isPlaying)
				return new ExtendedAssetManager();
			return _AssetManager;
		}
		set { _AssetManager = value; }
	}
	#endregion

	#region CALLBACKS
	public static void Initialize()
	{
		AssetManager = ExtendedAssetManager.Initialize();
	}

	/// <summary>
	/// Any cached bundles are unloaded together with their loaded objects before a fresh empty
	/// cache replaces them.
	/// </summary>
	public static void Reset()
	{
		if (LoadedBundles != null)
			CleanLoadedAssetBundles();

		LoadedBundles = new Dictionary<string, AssetBundle>();
	}
	#endregion

	#region PUBLIC_METHODS
	public static int GetDiskAssetsVersion()
	{
		return AssetManager.getVersion();
	}

	/// <summary>
	/// Gets the external asset path.
	/// </summary>
	/// <returns>The external asset path.</returns>
	/// <param name="assetName">Asset name.</param>
	public static string GetExternalAssetPath(string assetName)
	{
		// For example, "Download Asset/a.png" becomes persistentDataPath + "/Download
		// Asset/a.png".
		return string.Format("{0}/{1}", Application.persistentDataPath, assetName);
	}

	/// <summary>
	/// Loads the download texture.
	/// </summary>
	/// <returns>The download texture.</returns>
	/// <param name="texTarget">Tex target.</param>
	/// <param name="texName">Tex name.</param>
	public static IEnumerator LoadDownloadTexture(UITexture texTarget, string texName)
	{
		// The base URL and name are joined with no separator. The relative filePath is used to
		// read the file back, while fullPath is used to write it.
		string remoteUrl = string.Format("{0}{1}", UtilUrlGetter.GetExternalAssetsUrl(), texName);
		string filePath = string.Format("{0}{1}", DOWNLOAD_ASSET_PATH, texName);
		string fullPath = GetExternalAssetPath(filePath);

		yield return null;
		yield return null;

		// The download runs as a separate coroutine on the texture's component, so this enumerator
		// ends before the texture is assigned.
		if (UtilUrlGetter.UseTargetIPv6)
		{
			texTarget.StartCoroutine (DownloadUsingIpv6 (texTarget, remoteUrl, fullPath, filePath));
		}
		else
		{
			texTarget.StartCoroutine (DownloadUsingIpv4 (texTarget, remoteUrl, fullPath, filePath));
		}
	}

	public static IEnumerator DownloadUsingIpv4(UITexture texTarget, string remoteUrl, string fullPath, string filePath)
	{
		RemoteFileThread rf = new RemoteFileThread();
		yield return texTarget.StartCoroutine(rf.initialize(remoteUrl, fullPath));

		// The folder is created and the file fetched only when the remote file is reported
		// outdated; otherwise the file already on disk is shown.
		if (rf.IsOutdated)
		{
			string dir = Path.GetDirectoryName(fullPath);
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);
			yield return texTarget.StartCoroutine(rf.Download());
		}

		yield return null;
		// The texture is read from disk in both cases and becomes null if no file exists there.
		texTarget.mainTexture = GetTextureFromDisk(filePath, TextureFormat.ARGB32);

	}

	public static IEnumerator DownloadUsingIpv6(UITexture texTarget, string remoteUrl, string fullPath, string filePath)
	{
		WWW ipv6_conn = new WWW (remoteUrl);
		yield return ipv6_conn;
		// On an IPv6 error the connection is disposed and the same request is retried through the
		// IPv4 path as a new coroutine.
		if (!string.IsNullOrEmpty (ipv6_conn.error))
		{
			UnityEngine.Debug.Log ("Ipv6 download error");
			ipv6_conn.Dispose ();
			texTarget.StartCoroutine (DownloadUsingIpv4 (texTarget, remoteUrl, fullPath, filePath));
			yield break;
		}
		string dir = Path.GetDirectoryName(fullPath);
		if (!Directory.Exists(dir))
			Directory.CreateDirectory(dir);

		// With no bytes received, whatever file is already on disk is used.
		if (ipv6_conn.bytes != null)
		{
			yield return null;
			yield return null;

			// FileMode.Create overwrites any earlier copy of the file.
			using (FileStream fs = File.Open(fullPath, FileMode.Create))
			{
				UnityEngine.Debug.Log ("Writing " + ipv6_conn.bytes.Length);
				fs.Write(ipv6_conn.bytes, 0, ipv6_conn.bytes.Length);
			}
			yield return null;
			yield return null;
			ipv6_conn.Dispose ();
			yield return null;
			texTarget.mainTexture = GetTextureFromDisk(filePath, TextureFormat.ARGB32);
		}
		else
		{
			texTarget.mainTexture = GetTextureFromDisk(filePath, TextureFormat.ARGB32);
		}

	}

	public static Texture GetResourceTexture(string textureName)
	{
		if (AssetManager.isResourceExists(textureName))
		{
			string filePath = string.Format("{0}{1}", "Extended Asset/Asset Resource/", textureName);
			// External textures are read from persistentDataPath; internal ones come from
			// Resources with the extension dropped, e.g. "icon.png" is loaded as "Extended
			// Asset/Asset Resource/icon".
			if (AssetManager.isExternalResource(textureName))
			{
				
				return GetTextureFromDisk(filePath, TextureFormat.ARGB32);
			}
			else
			{
				return Resources.Load<Texture2D>(Path.ChangeExtension(filePath, null));
			}
		}
		else
		{
			Debug.LogWarning(textureName + " - Not Registered in Asset Manager");
			return null;
		}
	}

	public static IEnumerator LoadResourceLocalization()
	{
		// The coroutine yields one frame per file. A file missing on disk hits continue, which
		// also skips that frame's yield.
		foreach (string file in ConfigBuild.ExternalLocalizationFiles)
		{
			if (AssetManager.isResourceExists(file))
			{
				string filePath = string.Format("{0}{1}", "Extended Asset/Asset Resource/", file);
				if (AssetManager.isExternalResource(file))
				{
					string filename = GetExternalAssetPath(filePath);
					if (!File.Exists(filename))
					{
						Debug.LogWarning(filename + " - Not Found in Disk. Skipping..");
						continue;
					}
					using (FileStream fs = File.Open(filename, FileMode.Open))
					{
						
						byte[] buffer = new byte[fs.Length];
						fs.Read(buffer, 0, (int)fs.Length);
						// Each CSV is passed to Localization.LoadCSV in the order the files are
						// listed.
						Localization.LoadCSV(buffer, true);
					}
				}
				else
				{
					TextAsset textAssets = Resources.Load<TextAsset>(Path.ChangeExtension("Extended Asset/Asset Resource/"+file, null));
					Localization.LoadCSV(textAssets.bytes, true);
				}
			}
			else
			{
				Debug.LogWarning(file + " - Not Registered in Asset Manager. Skipping..");
			}
			yield return null;
		}
	}

	public static GameObject GetContentEquipment(string bundleName)
	{
		if (AssetManager.isContentExists(bundleName))
		{
			if (AssetManager.isExternalContent(bundleName))
			{
				AssetBundle assetBundle = GetContentFromDisk(bundleName);
				if (assetBundle == null)
					return null;
				// Each call instantiates a new object, while the bundle itself stays cached.
				GameObject instance = (GameObject) GameObject.Instantiate(assetBundle.mainAsset);
				return instance;
			}
			else
			{
				return (GameObject) GameObject.Instantiate(Resources.Load<GameObject>("Extended Asset/Asset Content/" + bundleName));
			}
		}
		else
		{
			Debug.LogWarning(bundleName + " - Not Registered in Asset Manager. Skipping..");
		}
		return null;
	}
	public static Material GetContentMaterial(string bundleName)
	{
		if (AssetManager.isContentExists(bundleName))
		{
			if (AssetManager.isExternalContent(bundleName))
			{
				AssetBundle assetBundle = GetContentFromDisk(bundleName);
				if (assetBundle == null)
					return null;
				// The material is returned as stored in the bundle, not as a copy, so every caller
				// shares it.
				Material instance = (Material)assetBundle.mainAsset;
				return instance;
			}
			else
			{
				return Resources.Load<Material>("Extended Asset/Asset Content/" + bundleName);
			}
		}
		else
		{
			Debug.LogWarning(bundleName + " - Not Registered in Asset Manager. Skipping..");
		}
		return null;
	}

	public static T GetContentScriptableObject<T>(string bundleName)
		where T : ScriptableObject
	{
		if (AssetManager.isContentExists(bundleName))
		{
			if (AssetManager.isExternalContent(bundleName))
			{
				AssetBundle assetBundle = GetContentFromDisk(bundleName);
				if (assetBundle == null)
					return null;
				return (T)assetBundle.mainAsset;
			}
			else
			{
				return Resources.Load<T>("Extended Asset/Asset Content/" + bundleName);
			}
		}
		else
		{
			Debug.LogWarning(bundleName + " - Not Registered in Asset Manager. Skipping..");
		}
		return null;
	}

	/// <summary>
	/// Unload(true) also destroys objects already loaded from each bundle, so instances that still
	/// use them lose their assets.
	/// </summary>
	public static void CleanLoadedAssetBundles()
	{
		foreach (KeyValuePair<string, AssetBundle> assetBundle in LoadedBundles)
		{
			AssetBundle unloadBundle = assetBundle.Value;
			unloadBundle.Unload(true);
			unloadBundle = null;
		}

		LoadedBundles.Clear();
	}
	#endregion

	#region PRIVATE_METHODS
	private static Texture GetTextureFromDisk(string textureName, TextureFormat textureFormat)
	{
		string filePath = GetExternalAssetPath(textureName);

		if (!File.Exists(filePath))
		{
			Debug.LogWarning(filePath + " - Not Found in Disk");
			return null;
		}

		// LoadImage resizes this 1x1 placeholder to the decoded image's dimensions.
		Texture2D texture = new Texture2D(1, 1, textureFormat, false);

		using (FileStream fs = File.Open(filePath, FileMode.Open))
		{
			byte[] buffer = new byte[fs.Length];
			fs.Read(buffer, 0, (int)fs.Length);
			texture.LoadImage(buffer);
		}

		return texture;
	}

	/// <summary>
	/// Returns the cached bundle on a hit. Otherwise "sword" maps to persistentDataPath +
	/// "/Extended Asset/Asset Content/sword.unity3d". A missing file is not cached, so the disk is
	/// checked again on the next call.
	/// </summary>
	private static AssetBundle GetContentFromDisk(string bundleName)
	{
		if (LoadedBundles.ContainsKey(bundleName))
		{
			return LoadedBundles[bundleName];
		}

		string filePath = string.Format("{0}{1}.unity3d", "Extended Asset/Asset Content/", bundleName);
		string fullPath = GetExternalAssetPath(filePath);

		if (!File.Exists(fullPath))
		{
			Debug.LogWarning(fullPath + " - Not Found in Disk");
			return null;
		}

		AssetBundle assetBundle = AssetBundle.CreateFromFile(fullPath);
		LoadedBundles.Add(bundleName, assetBundle);
		return assetBundle;
	}
	#endregion
}
