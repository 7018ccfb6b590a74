/*
 * Unloads unused assets when the scene starts and contains a one-shot diagnostic that logs UI
 * textures and sprite atlases that have no switching set up.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceManager : MonoBehaviour 
{
	public List<UIAtlas> atlasList;
	
	void Start()
	{
		Resources.UnloadUnusedAssets();
	}

	public static void AddTexture(Texture texture)
	{
	}

	/// <summary>
	/// The diagnostic runs only on the second call. The first call moves the counter from 0 to 1,
	/// the second moves it to 2 and scans, and any later call reaches default.
	/// </summary>
	private int checkCounter = 0;
	private void postUpdateCheck()
	{
		switch ( checkCounter )
		{
			case 0 : 
				checkCounter += 1;
				break;
			case 1 : 
				checkCounter += 1;
				// FindObjectsOfTypeAll also returns inactive objects and loaded assets, which is
				// why each entry is checked for null before its names are read.
				UITexture[] textureList = Resources.FindObjectsOfTypeAll<UITexture>();
				foreach ( UITexture texture in textureList )
				{
					// A texture is logged when it lacks a UITextureSwitcher component.
					if ( texture != null 
						&& texture.gameObject != null 
					    && texture.GetComponent<UITextureSwitcher>() == null 
					   )
						Debug.Log("Not Found : " + texture.gameObject.name
					          + " , parent : " + texture.transform.parent.name);
				}
				UISprite[] spriteList = Resources.FindObjectsOfTypeAll<UISprite>();
				foreach ( UISprite sprite in spriteList )
				{
					UIAtlas tempAtlas = sprite.atlas;
					// An atlas is logged only when it has no replacement and sits under a parent
					// transform.
					if ( tempAtlas != null
						&& tempAtlas.replacement == null
					    && tempAtlas.gameObject != null
					    && tempAtlas.transform != null
					    && tempAtlas.transform.parent != null
					   )
						Debug.Log("Not Found : " + tempAtlas.gameObject.name
					          + " , parent : " + tempAtlas.transform.parent.name);
				}
			break;
			default:
				//do nothing
			break;
		}
	}
}
