/*
 * Shows a player avatar built from four texture layers: a fixed background and border, plus head
 * and hair textures whose names come from stored IDs. setAvatar only stores the IDs. refresh,
 * which also runs on OnEnable, loads the textures, so a change made while the object is already
 * enabled shows only after refresh is called.
 */
using UnityEngine;

public class AvatarItem : MonoBehaviour
{
    public UITextureSwitcher bgTexture;
    public UITextureSwitcher borderTexture;
    public UITextureSwitcher headTexture;
    public UITextureSwitcher hairTexture;

    /// <summary>
    /// All four IDs start at 1 and never hold 0, since setAvatar turns 0 into 1.
    /// </summary>
    private int hairID = 1;
    private int headID = 1;
    private int skinColorID = 1;
    private int hairColorID = 1;

    public AvatarItem()
    {
    }

    [ContextMenu("InitFind")]
    private void InitFind()
    {
        this.bgTexture = this.transform.Find("BG").GetComponent<UITextureSwitcher>();
        this.borderTexture = this.transform.Find("Border").GetComponent<UITextureSwitcher>();
        this.headTexture = this.transform.Find("Head").GetComponent<UITextureSwitcher>();
        this.hairTexture = this.transform.Find("Hair").GetComponent<UITextureSwitcher>();
    }

    [ContextMenu("ReloadAllTexture")]
    private void ReloadAllTexture()
    {
        this.bgTexture.textureName = "BG";
        this.bgTexture.reloadTexture();
        this.borderTexture.textureName = "Border";
        this.borderTexture.reloadTexture();
        this.headTexture.textureName = "tex_head01_color01";
        this.headTexture.reloadTexture();
        this.hairTexture.textureName = "tex_hair01_color01";
        this.hairTexture.reloadTexture();
    }

    private void OnEnable()
    {
        this.refresh();
    }

    public void setAvatar(BaseUser.UserAvatar avatar)
    {
        this.setAvatar(avatar.head, avatar.hair, avatar.skincolor, avatar.haircolor);
    }

    /// <summary>
    /// Zero in any argument means unset and is replaced by 1; other values, negative ones included,
    /// are stored as given.
    /// </summary>
    public void setAvatar(int _headID, int _hairID, int _skinColorID, int _hairColorID)
    {
        if (_headID == 0)
            _headID = 1;
        if (_skinColorID == 0)
            _skinColorID = 1;
        if (_hairID == 0)
            _hairID = 1;
        if (_hairColorID == 0)
            _hairColorID = 1;
        this.headID = _headID;
        this.hairID = _hairID;
        this.skinColorID = _skinColorID;
        this.hairColorID = _hairColorID;
    }

    public void refresh()
    {
        this.bgTexture.loadTexture("BG");
        this.borderTexture.loadTexture("Border");
        // {0:00} pads to at least two digits: head 3 with skin color 0 (stored as 1) gives
        // tex_head03_color01, while 123 stays 123.
        this.headTexture.loadTexture(string.Format("tex_head{0:00}_color{1:00}", this.headID, this.skinColorID));
        this.hairTexture.loadTexture(string.Format("tex_hair{0:00}_color{1:00}", this.hairID, this.hairColorID));
    }
}
