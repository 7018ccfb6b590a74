/*
 * Dresses a skinned football player model for a match cutscene. It swaps meshes and materials on a
 * fixed set of body and kit renderers, using assets looked up by name from a CutsceneModel.
 * setModel must be called before setPlayer or setVisual, because both read the model field without
 * a null check. prepareShirt must also run before setPlayer, which uses the shirt number and name
 * renderers that prepareShirt creates. setPlayer picks the kit by home/away and keeper flags,
 * calls setVisual for hair, head and skin, and resetPlayer destroys the materials the renderers
 * currently hold.
 */
using UnityEngine;

public class MatchScenePlayer : MonoBehaviour
{
    public SkinnedMeshRenderer hair;
    public SkinnedMeshRenderer head;
    public SkinnedMeshRenderer body;

    public SkinnedMeshRenderer shirt;
    public SkinnedMeshRenderer shorts;
    public SkinnedMeshRenderer socks;
    public SkinnedMeshRenderer shoes;

    public SkinnedMeshRenderer emblem;
    public SkinnedMeshRenderer keeperGlove;

    /// <summary>
    /// Asset source for every mesh, material and emblem lookup; stays null until setModel is
    /// called.
    /// </summary>
    CutsceneModel model;

    /// <summary>
    /// Set once a keeper's glove mesh has been loaded, so later setPlayer calls for keepers reuse
    /// the glove already on the renderer.
    /// </summary>
    bool keeperGloveSet = false;
    /// <summary>
    /// Created by prepareShirt; setPlayer toggles and retextures them on every call.
    /// </summary>
    SkinnedMeshRenderer shirtNumber, shirtName;

    public void setModel(CutsceneModel cmodel)
    {
        model = cmodel;
    }

    /// <summary>
    /// Spawns the shirt number and shirt name prefabs and binds each to the player's skeleton,
    /// using the keeper glove renderer as the bone reference.
    /// </summary>
    public void prepareShirt()
    {
        GameObject shirtNumberObj = UtilGeneral.ShowPrefab("00 Prefab/3D Model/Shirt Number");
        GameObject shirtNameObj = UtilGeneral.ShowPrefab("00 Prefab/3D Model/Shirt Name");

        shirtNumber = attachNewPart(shirtNumberObj, keeperGlove);
        shirtName = attachNewPart(shirtNameObj, keeperGlove);
    }

    /// <summary>
    /// Makes a separately spawned skinned mesh follow this player's rig by copying the bone array
    /// and root bone from a renderer that is already rigged. It then moves the mesh under the same
    /// parent and onto the same layer, and returns the renderer.
    /// </summary>
    SkinnedMeshRenderer attachNewPart(GameObject newPart, SkinnedMeshRenderer partEquivalent)
    {
        SkinnedMeshRenderer targetPart = newPart.GetComponentInChildren<SkinnedMeshRenderer>();
        targetPart.bones = partEquivalent.bones;
        targetPart.rootBone = partEquivalent.rootBone;

        // The renderer is reparented before the prefab root is destroyed, so when it sits on a
        // child object it survives that destroy.
        targetPart.transform.parent = partEquivalent.transform.parent;
        targetPart.gameObject.layer = partEquivalent.gameObject.layer;

        // When the renderer was on the prefab root itself, the root is kept, because it is now the
        // attached part.
        if (targetPart.gameObject != newPart)
        {
            Destroy(newPart);
        }

        return targetPart;
    }

    /// <summary>
    /// Destroys the materials held by the hair and kit renderers and clears the emblem texture;
    /// head, body and glove materials are left alone.
    /// </summary>
    public void resetPlayer()
    {
        Destroy(hair.material);
        Destroy(shirt.material);
        Destroy(shorts.material);
        Destroy(socks.material);
        Destroy(shoes.material);
        emblem.material.mainTexture = null;
    }

    /// <summary>
    /// Chooses colours and an asset key from the side and keeper flags, then loads shirt, shorts,
    /// socks and shoes meshes and materials by name and tints them. A null number or name texture
    /// hides that shirt part.
    /// </summary>
    public void setPlayer(MatchData data, BaseMatchData.MatchPlayerVisual visual, Texture shirtNumberTxr, Texture shirtNameTxr, bool isHome, bool isKeeper)
    {
        Color shirtK;
        Color shortK;

        // One of four keys per side/role combination; for example a home keeper gives attr
        // "match0003", so the shirt is loaded as "model_EQPA_match0003".
        string attr;
        if (isHome)
        {
            if (isKeeper)
            {
                shirtK = data.colorShirtHomeKeeper;
                shortK = data.colorShortHome;

                attr = "match0003";
            }
            else
            {
                shirtK = data.colorShirtHome;
                shortK = data.colorShortHome;

                attr = "match0001";
            }
        }
        else
        {
            if (isKeeper)
            {
                shirtK = data.colorShirtAwayKeeper;
                shortK = data.colorShortAway;

                attr = "match0004";
            }
            else
            {
                shirtK = data.colorShirtAway;
                shortK = data.colorShortAway;

                attr = "match0002";
            }
        }

        // Players whose visual.shoes is empty wear the default shoes; others wear the shoes
        // named in visual.shoes.
        string shoesStr = string.Empty;
        if (string.IsNullOrEmpty(visual.shoes))
        {
            shoesStr = "defaultshoes";
        }
        else
        {
            shoesStr = visual.shoes;
        }

        setVisual(visual);

        CutsceneModel.ModelData modelA = model.getModel(string.Format("model_EQPA_{0}", attr));
        CutsceneModel.ModelData modelB = model.getModel(string.Format("model_EQPB_{0}", attr));
        CutsceneModel.ModelData modelC = model.getModel(string.Format("model_EQPC_{0}", attr));
        CutsceneModel.ModelData modelS = model.getModel(string.Format("model_{0}", shoesStr));

        // The glove renderer is shown only for keepers; outfield players hide it even if a glove
        // was loaded earlier.
        keeperGlove.gameObject.SetActive(isKeeper);

        emblem.material.mainTexture = model.getEmblem(isHome);

        shirt.sharedMesh = modelA.mesh;
        shirt.material = modelA.material;
        shirt.material.SetColor("_TintColorRAdd", shirtK);

        shorts.sharedMesh = modelB.mesh;
        shorts.material = modelB.material;
        shorts.material.SetColor("_TintColorRAdd", shortK);

        socks.sharedMesh = modelC.mesh;
        socks.material = modelC.material;
        // The socks take the shirt colour rather than the shorts colour.
        socks.material.SetColor("_TintColorRAdd", shirtK);

        shoes.sharedMesh = modelS.mesh;
        shoes.material = modelS.material;

        // The glove asset is the same for both sides, so it is loaded only on the first keeper
        // call.
        if (isKeeper && !keeperGloveSet)
        {
            CutsceneModel.ModelData glove = model.getModel("model_EQPE0011");
            keeperGlove.sharedMesh = glove.mesh;
            keeperGlove.material = glove.material;

            keeperGloveSet = true;
        }

        shirtNumber.gameObject.SetActive(shirtNumberTxr != null);
        shirtName.gameObject.SetActive(shirtNameTxr != null);

        if (shirtNumberTxr != null)
        {
            shirtNumber.material.mainTexture = shirtNumberTxr;
        }

        if (shirtNameTxr != null)
        {
            shirtName.material.mainTexture = shirtNameTxr;
        }
    }

    /// <summary>
    /// Loads hair and head meshes plus hair, face and body materials, with names built from the
    /// visual's numeric fields.
    /// </summary>
    public void setVisual(BaseMatchData.MatchPlayerVisual visual)
    {
        Debug.LogWarning("Checking for deprecated data format. Remove this in next update");

        // A zero field is replaced by 1 so the names built below always carry an index of at least
        // 01. The replacement is written back into the visual passed in.
        if (visual.head == 0)
        {
            visual.head = 1;
        }

        if (visual.skincolor == 0)
        {
            visual.skincolor = 1;
        }

        if (visual.hair == 0)
        {
            visual.hair = 1;
        }

        if (visual.haircolor == 0)
        {
            visual.haircolor = 1;
        }

        // The index is padded to two digits, so hair 3 gives "model_Hair03" and hair 12 gives
        // "model_Hair12"; the hair material combines both values, for example
        // "mat_hair03_color02".
        CutsceneModel.ModelData hairMod = model.getModel(string.Format("model_Hair{0:00}", visual.hair));
        CutsceneModel.ModelData headMod = model.getModel(string.Format("model_Head{0:00}", visual.head));
        Material hairMat = model.getMaterial(string.Format("mat_hair{0:00}_color{1:00}", visual.hair, visual.haircolor));
        Material faceMat = model.getMaterial(string.Format("mat_head{0:00}_color{1:00}", visual.head, visual.skincolor));
        Material baseMat = model.getMaterial(string.Format("mat_base{0:00}", visual.skincolor));

        hair.sharedMesh = hairMod.mesh;
        hair.material = hairMat;

        head.sharedMesh = headMod.mesh;
        head.material = faceMat;

        body.material = baseMat;
    }
}
