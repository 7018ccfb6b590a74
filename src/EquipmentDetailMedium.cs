/*
 * A medium-size equipment card built on EquipmentDetailBase that shows one item's image,
 * background, level, grade-coloured border, card-slot icons and equipped marker, or an empty-slot
 * look when no equipment is set. Input comes from a UtilUIItemShow component. Awake wires its
 * press, release, select and tooltip hooks to private handlers, and those handlers forward to
 * optional callbacks that callers register with setOnPress, setOnRelease and setOnClick. refresh
 * may be called before Awake. In that case it only records a pending redraw, which Awake runs once
 * the hooks are bound. Every setEquipment override enables the tooltip, while setEquipmentNull and
 * disableAction turn it off.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentDetailMedium : EquipmentDetailBase
{
    private const float LONG_PRESS_TIME = 0.5f;

    public Transform containerContent;
    public UISprite backgroundSprite;
    public Transform backgroundIconObject;
    public UISprite borderSprite;
    public UITextureSwitcher imageTexture;
    public UITextureSwitcher backgroundTexture;
    public UILabel levelLabel;
    public GameObject equipIconObject;
    /// <summary>
    /// One sprite per card slot, in display order. InitFind fills seven, and refresh shows only the
    /// first numSlots of them.
    /// </summary>
    public List<UISprite> slotSprites;
    public UISprite iconEquipment;
    public UtilUIItemShow equipShow;

    public UIButton button;

    public UILabel labelQuantity;

    public UIToggle selectedOutline;

    /// <summary>
    /// The widget passes itself, so one shared handler can tell which card fired.
    /// </summary>
    public delegate void OnEquipTrigger(EquipmentDetailMedium detail);

    private OnEquipTrigger mOnEquipPressed;
    private OnEquipTrigger mOnEquipReleased;
    private OnEquipTrigger mOnEquipClicked;

    /// <summary>
    /// When true, refresh draws the first unused slot with a distinct sprite. The system-equipment
    /// setEquipment overload resets it to false, so setUpgrade must follow that call.
    /// </summary>
    private bool mIsUpgrade;

    /// <summary>
    /// Gates onShowTooltip. It is true after any setEquipment and false after setEquipmentNull or
    /// disableAction.
    /// </summary>
    private bool isShowTooltip;

    /// <summary>
    /// isInit is set at the end of Awake. delayedRefresh remembers a refresh requested before that
    /// point so Awake can run it.
    /// </summary>
    private bool isInit;
    private bool delayedRefresh;

    public ItemTooltipBase.Behaviour tooltipBehaviour;
    /// <summary>
    /// Created on the first show and reused until onHideTooltip destroys it and clears this
    /// reference.
    /// </summary>
    private EquipmentPopupTooltip tooltip;

    /// <summary>
    /// Editor helper that binds the serialized fields by child names in the prefab hierarchy, so a
    /// renamed or missing child makes the chained lookups throw. backgroundIconObject and
    /// iconEquipment resolve the same "Icon Equipment" child, once as a Transform and once as a
    /// UISprite.
    /// </summary>
    [ContextMenu("InitFind")]
    public void InitFind()
    {
        Transform backgroundSpriteParent = transform.Find("Block Background");

        containerContent = transform.Find("Content Small Medium");

        Transform containerSlotCard = containerContent.Find("Container Slot Card");

        backgroundSprite = backgroundSpriteParent.Find("Block Background").GetComponent<UISprite>();
        backgroundIconObject = backgroundSpriteParent.Find("Icon Equipment");
        borderSprite = containerContent.Find("Block Border").GetComponent<UISprite>();
        imageTexture = containerContent.Find("Image Content").GetComponent<UITextureSwitcher>();
        backgroundTexture = containerContent.Find("Texture Background").GetComponent<UITextureSwitcher>();
        levelLabel = containerContent.Find("Label Level").GetComponent<UILabel>();
        equipIconObject = containerContent.Find("Icon Equip").gameObject;
        iconEquipment = backgroundSpriteParent.Find("Icon Equipment").GetComponent<UISprite>();

        labelQuantity = transform.Find("Block Quantity").Find("Label Quantity").GetComponent<UILabel>();

        slotSprites = new List<UISprite>();
        // The slot count is fixed at seven, named "Icon Slot Card 1" to "Icon Slot Card 7".
        for (int i = 0; i < 7; i++)
        {
            slotSprites.Add(containerSlotCard.Find(string.Format("Icon Slot Card {0}", i + 1)).GetComponent<UISprite>());
        }

        backgroundTexture.gameObject.SetActive(true);

        button = GetComponent<UIButton>();
        equipShow = GetComponent<UtilUIItemShow>();

        selectedOutline = transform.Find("Selected Outline").GetComponent<UIToggle>();
    }

    [ContextMenu("Transfer to UtilLocalizer")]
    public void TransferUtilLocalizer()
    {
        levelLabel.registerToUtilLocalizer(false);
        labelQuantity.registerToUtilLocalizer(false);
    }

    void Awake()
    {
        equipShow.onItemPress = onEquipPress;
        equipShow.onItemRelease = onEquipRelease;
        equipShow.onItemSelect = onEquipClick;
        equipShow.onShowTooltip = onShowTooltip;
        equipShow.onHideTooltip = onHideTooltip;
        
        // The flag is set only after the hooks are assigned, so a deferred refresh runs with input
        // already wired.
        isInit = true;
        if (delayedRefresh)
        {
            refresh();
        }
    }

    /// <summary>
    /// Needs equipment to be non-null. For example, equipLvl 12 with player level 10 gives red, and
    /// equal levels give white.
    /// </summary>
    public void setLevelColor()
    {
        if (equipment.equipLvl > UserSelf.GetInstance().level)
        {
            levelLabel.color = Color.red;
        }
        else
        {
            levelLabel.color = Color.white;
        }
    }

    /// <summary>
    /// Shows the quantity block, which is the label's parent. Nothing in this class hides it again.
    /// </summary>
    public void setQuantity(string quantityString)
    {
        labelQuantity.transform.parent.gameObject.SetActive(true);
        labelQuantity.text = quantityString;
    }

    /// <summary>
    /// This is the same object that refresh toggles through backgroundIconObject, so a later
    /// refresh overrides its visibility.
    /// </summary>
    public void setIconEquipment(string spriteName)
    {
        iconEquipment.gameObject.SetActive(true);
        iconEquipment.spriteName = spriteName;
    }
        
    private void onEquipPress()
    {
        if (mOnEquipPressed != null)
        {
            mOnEquipPressed(this);
        }
    }

    private void onEquipRelease()
    {
        if (mOnEquipReleased != null)
        {
            mOnEquipReleased(this);
        }
    }

    /// <summary>
    /// The tooltip is destroyed rather than hidden, so the next show instantiates the prefab again.
    /// </summary>
    private void onHideTooltip()
    {
        if(tooltip != null)
        {
            Destroy(tooltip.gameObject);
            tooltip = null;
        }
    }

    private void onEquipClick()
    {
        if (mOnEquipClicked != null)
        {
            mOnEquipClicked(this);
        }
    }

    private void onShowTooltip()
    {
        if (this.isShowTooltip && this.equipment != null)
        {
            // The reuse branch is reached only when show fires again before any hide. It
            // re-enables the tooltip's camera before showing it again.
            if (this.tooltip == null)
            {
                this.tooltip = UtilGeneral.ShowPrefab("00 Prefab/Tooltip/Tooltip Equipment").GetComponent<EquipmentPopupTooltip>();
                this.tooltip.behaviour = tooltipBehaviour;
            }
            else
            {
                this.tooltip.GetComponentInChildren<Camera>().enabled = true;
            }
            this.tooltip.show(equipment, this.transform);
        }
    }

    /// <summary>
    /// Returns an identifier only for user-owned equipment (EquipmentType.USER). Null equipment and
    /// other types give an empty string.
    /// </summary>
    public string uidx
    {
        get
        {
            if (equipment != null && equipment.equipmentType == EquipmentType.USER)
            {
                return equipment.uidx;
            }
            return string.Empty;
        }
    }
        
    /// <summary>
    /// A later refresh with equipment re-enables the button, but the tooltip stays off until a
    /// setEquipment call.
    /// </summary>
    public void disableAction()
    {
        isShowTooltip = false;
        button.isEnabled = false;
    }

    public override void setEquipmentNull()
    {
        base.setEquipmentNull();
        isShowTooltip = false;
    }

    public override void setEquipment(BaseUserSelf.UserEquipment equipment, bool isEquipped)
    {
        base.setEquipment(equipment, isEquipped);
        isShowTooltip = true;
    }

    public override void setEquipment(BaseSystemEquipment sysEquipment, int grade)
    {
        base.setEquipment(sysEquipment, grade);
        isShowTooltip = true;
        mIsUpgrade = false;
    }

    public override void setEquipment(BaseUser.UserEquipped equipEquipment)
    {
        base.setEquipment(equipEquipment);
        isShowTooltip = true;
    }

    public override void setEquipment(EquipmentData eqp)
    {
        base.setEquipment(eqp);
        isShowTooltip = true;
    }

    public void setUpgrade(bool isUpgrade)
    {
        mIsUpgrade = isUpgrade;
    }

    public void setOnPress(OnEquipTrigger onPressed)
    {
        mOnEquipPressed = onPressed;
    }

    public void setOnRelease(OnEquipTrigger onReleased)
    {
        mOnEquipReleased = onReleased;
    }

    public void setOnClick(OnEquipTrigger onClicked)
    {
        mOnEquipClicked = onClicked;
    }

    /// <summary>
    /// EventDelegate.Set replaces any delegates already on the outline's onChange list instead of
    /// adding to them.
    /// </summary>
    public void setOnToggle(EventDelegate.Callback onToggle)
    {
		EventDelegate.Set(selectedOutline.onChange, onToggle);
    }

    public void refresh()
    {
        // Before Awake, the request is only recorded and Awake performs it.
        if(!isInit)
        {
            delayedRefresh = true;
            return;
        }

        if (equipment != null)
        {
            backgroundSprite.spriteName = "card_block_medium_background_01";
            button.isEnabled = true;

            if (backgroundIconObject != null)
            {
                backgroundIconObject.gameObject.SetActive(false);
            }

            containerContent.gameObject.SetActive(true);

            string imageString = equipment.itemID;
            int numUsedSlot = equipment.numUsedSlot;
            int equipLvl = equipment.equipLvl;
            int numSlots = equipment.numSlots;
            string bgID = equipment.bgID;

            borderSprite.color = getGradeColor(false);

            imageTexture.loadTexture(string.Format("equip_{0}", imageString));
            
            // An empty bgID falls back to background "01".
            if (string.IsNullOrEmpty(bgID))
            {
                backgroundTexture.loadTexture("equip_image_background_01");
            }
            else
            {
                backgroundTexture.loadTexture(string.Format("equip_image_background_{0}", bgID));
            }

            levelLabel.text = string.Format(Localization.Get("0000 General - Level"), UtilTextFormat.FormatNumber(equipLvl));
                        
            // Example with numSlots 5, numUsedSlot 2 and mIsUpgrade true: slots 0–1 get
            // addcard_01, slot 2 gets addcard_03, slots 3–4 get addcard_02, and slots 5–6 are
            // hidden. Without the upgrade flag, slot 2 gets addcard_02. Slots beyond the seven
            // sprites are never shown.
            for (int i = 0; i < slotSprites.Count; i++)
            {
                if (i < numSlots)
                {
                    slotSprites[i].gameObject.SetActive(true);
                }
                else
                {
                    slotSprites[i].gameObject.SetActive(false);
                    continue;
                }

                string slotSpriteName;
                if (i < numUsedSlot)
                {
                    slotSpriteName = "card_block_slot_addcard_01";
                }
                else if(mIsUpgrade && i == numUsedSlot)
                {
                    slotSpriteName = "card_block_slot_addcard_03";
                }
                else
                {
                    slotSpriteName = "card_block_slot_addcard_02";
                }

                slotSprites[i].spriteName = slotSpriteName;
            }

            equipIconObject.SetActive(equipment.isEquipped);
        }
        else
        {
            backgroundSprite.spriteName = "equipment_block_content_empty_01";
            button.isEnabled = false;

            if (backgroundIconObject != null)
            {
                backgroundIconObject.gameObject.SetActive(true);
            }

            containerContent.gameObject.SetActive(false);
        }
    }
}
