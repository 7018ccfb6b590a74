using UnityEngine;

/// <summary>
/// Puts a named texture on the sibling UITexture through a UITextureSwitcherControl, which picks
/// the SD or HD folder and can share loaded textures.
/// </summary>
public class UITextureSwitcher : MonoBehaviour {

	public UITextureSwitcherControl uiTextureSwitcherControl;	// please assigned the correct UI Control by yourself
	public Texture texture;										// used for convenient purpose in Inspector, it will automatically applied the texture and set to null
	public string textureName;
	public bool textureSharing;									// generally we will enable this, for load textures from Res Folder

	private UITexture currTexture;
	
	void Start () {
		currTexture = GetComponent<UITexture>();
		// Cleared first so the texture assigned in the editor is not shown before the switched one
		// loads.
		currTexture.mainTexture = null;
		loadTexture(textureName);
	}

	public void loadTexture(string name){
		// Before Start has run, the name is only stored; Start loads it later.
		if (currTexture == null){
			textureName = name;
			return;
		}
		// A null or empty name blanks the texture and keeps the previous textureName.
		if(string.IsNullOrEmpty(name)){
			currTexture.mainTexture = null;
			return;
		}

		textureName = name;
		currTexture.mainTexture = uiTextureSwitcherControl.loadReplacementTexture(name, textureSharing);
		if (currTexture.mainTexture == null){
			Debug.LogWarning("Load Texture Return Null Texture (Texture Not Found) ["+name+"]", this);
		}
	}

	public void reloadTexture(){
		Debug.Log("[UtilUiTextureSwitcher] Reload Texture <"+ textureName +">");
		// Looks up the UITexture again so the reload also works when called before Start.
		currTexture = GetComponent<UITexture>();
		loadTexture(textureName);
	}

	public void setEnableTexture(bool enabled){
		if (currTexture != null)
			currTexture.enabled = enabled;
	}

	/// <summary>
	/// Editor hook: dropping a texture into the field records its name, shows it, then clears the
	/// field so the asset stays unreferenced.
	/// </summary>
	void OnValidate() {
		if (texture != null){
			textureName = texture.name;
			GetComponent<UITexture>().mainTexture = texture;		// just loaded once, so dont need to use above's method
			texture = null;
		}
	}
}
