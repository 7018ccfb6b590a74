/*
 * Holds the home and away emblems and caches models and materials by name. Each one is loaded from
 * DiskAssetsManager on its first request and reused on later requests.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutsceneModel {

    private Texture emblemHome;
    private Texture emblemAway;
    private Dictionary<string, ModelData> modelList;
    private Dictionary<string, Material> materialList;

    public CutsceneModel(Texture home, Texture away) {
        this.emblemHome = home;
        this.emblemAway = away;
        this.modelList = new Dictionary<string,ModelData>();
        this.materialList = new Dictionary<string, Material>();
    }

    public Texture getEmblem(bool isHome) {
        if (isHome) {
            return this.emblemHome;
        }
        return this.emblemAway;
    }

    public ModelData getModel(string prefabName) {
        if (!this.modelList.ContainsKey (prefabName)) {
            Debug.Log("Loading Model : " + prefabName);
            GameObject temp = DiskAssetsManager.GetContentEquipment(prefabName);
            // GetComponentInChildren skips inactive objects by default, so the loaded object is
            // activated before its first SkinnedMeshRenderer is read. Only that renderer's
            // material and mesh are kept, and the object is then destroyed.
            temp.SetActive(true);
            this.modelList.Add(prefabName, new ModelData(temp.GetComponentInChildren<SkinnedMeshRenderer>()));
            Object.Destroy(temp);
        }
        return this.modelList [prefabName];
    }

    public Material getMaterial(string materialName) {
        if (!this.materialList.ContainsKey(materialName)) {
            Debug.Log("Loading Material : " + materialName);
            this.materialList.Add(materialName, DiskAssetsManager.GetContentMaterial(materialName));
        }
        return this.materialList[materialName];
    }

    public class ModelData {
        public Material material;
        public Mesh mesh;

        public ModelData(SkinnedMeshRenderer obj) {
            this.material = obj.material;
            this.mesh = obj.sharedMesh;
        }
    }
}
