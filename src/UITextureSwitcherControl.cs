/*
 * Loads replacement textures by name, either from Resources in an SD or HD folder chosen by the
 * quality setting, or from disk through DiskAssetsManager with a configured prefix and extension.
 * With sharing on, results are cached per control by name. Controls that cached anything are
 * recorded in a static list so that CleanAllSharedTexture can empty every cache at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITextureSwitcherControl : MonoBehaviour {
	
	public UtilQualityControl qualityControl;
	public bool loadFromExternal = false;
	public string extFolderPrefix;
	public string extFileExtension;
	
	/// <summary>
	/// Per-control cache keyed by texture name, filled only on the sharing path.
	/// </summary>
	private Dictionary<string, Texture> sharedTexture = new Dictionary<string, Texture>();



	// sample : "Assets/Resources/3rdParty/LoginCreateTeam/03 SD Asset/Texture Background/"
	// sample : "Assets/Resources/3rdParty/LoginCreateTeam/04 HD Asset/Texture Background/"
	public string pathFolderSD = "03 SD Asset/Texture Background/";
	public string pathFolderHD = "04 HD Asset/Texture Background/";
	
	/// <summary>
	/// Static registry of controls whose caches hold entries; a control is added once, when it
	/// first caches a texture.
	/// </summary>
	private static List<UITextureSwitcherControl> loadedControl = new List<UITextureSwitcherControl>();
	public static void CleanAllSharedTexture(){
		foreach (UITextureSwitcherControl control in loadedControl){
			control.cleanSharedTexture();
		}
		// The registry is emptied after clearing, so a control is added again only when it caches
		// a new texture.
		loadedControl.Clear();
	}
	
	public void cleanSharedTexture(){
		sharedTexture.Clear();
	}
	
	public Texture loadReplacementTexture(string textureName, bool textureSharing){
		if (!textureSharing)
			return loadReplacementTexture(textureName);
		
		if (sharedTexture.ContainsKey(textureName))
			return sharedTexture[textureName];
		
		Texture newTexture = loadReplacementTexture(textureName);
		
		// The loaded result is cached even when it is null, so a later request for that name
		// returns the cached value without loading again.
		sharedTexture.Add(textureName, newTexture);
		if (!loadedControl.Contains(this))
			loadedControl.Add(this);
		
		return newTexture;
	}
	
	public Texture loadReplacementTexture(string textureName){
		Texture res;
		
		if (!loadFromExternal){
			// With HD quality and name "bg" the path is "04 HD Asset/Texture Background/bg", and
			// any other quality uses the SD folder.
			string path = (qualityControl.desiredQuality == UtilQualityControl.Quality.HD) ?
				(pathFolderHD + textureName) : (pathFolderSD + textureName);
			res = (Texture)Resources.Load(path, typeof(Texture));
		}
		else{
			// Loading by custom Asset Loader.
			string path = extFolderPrefix + textureName + extFileExtension;
			res = DiskAssetsManager.GetResourceTexture(path);
		}
		return res;
	}
}
