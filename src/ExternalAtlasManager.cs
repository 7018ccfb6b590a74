/*
 * A persistent singleton component that swaps the main texture of each listed UI atlas material
 * for a texture fetched from DiskAssetsManager. The loadExternalTextures coroutine loads one atlas
 * per frame. In the editor it remembers each original texture and puts it back when the component
 * is destroyed, so the material assets are left as they were.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ExternalAtlasManager: MonoBehaviour
{
    private static ExternalAtlasManager Instance;

    public List<AtlasData> externalAtlases;

    private bool isEditor;
    
    public static ExternalAtlasManager GetInstance()
    {
        return Instance;
    }

    private void Start()
    {
        // A second copy that reaches Start destroys itself, so the first instance survives across
        // scene loads.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        Instance = this;
        isEditor = Application.isEditor;
    }

    private void OnDestroy()
    {
        if (isEditor)
        {
            restoreOriginalTextures();
        }
    }

    public IEnumerator loadExternalTextures()
    {
        if (externalAtlases == null)
        {
            yield break;
        }

        foreach (AtlasData data in externalAtlases)
        {
            if (isEditor)
            {
                data.originalTexture = data.atlas.spriteMaterial.mainTexture;
                data.atlas.spriteMaterial.mainTexture = null;
            }
            
            data.atlas.spriteMaterial.mainTexture = DiskAssetsManager.GetResourceTexture(data.texturePath);
            // Yielding after each atlas spreads the texture loads across frames.
            yield return null;
        }
    }

    private void restoreOriginalTextures()
    {
        if (externalAtlases == null)
        {
            return;
        }

        foreach (AtlasData data in externalAtlases)
        {
            if (data.originalTexture != null)
            {
                data.atlas.spriteMaterial.mainTexture = data.originalTexture;
            }
        }
    }

    [System.Serializable]
    public class AtlasData
    {
        public UIAtlas atlas;
        public string texturePath;

        [HideInInspector]
        public Texture originalTexture;
    }
}
