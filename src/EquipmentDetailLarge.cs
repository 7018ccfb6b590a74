/*
 * Large equipment card that draws the inherited EquipmentData in one of three modes: user (stats
 * and skill), fuse (stats with upgrade arrows) or shop (stats, price and skill). Callers set the
 * equipment through a base setEquipment overload, then call an adjust method. That method picks
 * the mode, toggles the content panels and redraws. refresh can run again later. refreshGeneral
 * draws the shared header each time, and a method for each mode fills the rest; shop mode also
 * stores the price returned by getShopPrice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipmentDetailLarge : EquipmentDetailBase {
	// modes
	private const int MODE_NONE = 0;
	/// <summary>
	/// MODE_NONE is the default, so refresh does nothing until an adjust method has chosen a mode.
	/// </summary>
	private const int MODE_USER = 1;
	private const int MODE_FUSE = 2;
	private const int MODE_SHOP = 3;

	// variables
	public Transform contentBase;
	public List<UISprite> frameSprites;
	public UITextureSwitcher backgroundTexture;
	public UILabel nameLabel;
	public UISprite dividerSprite;
	public UISprite gradeBackground;
	public UITextureSwitcher imageTexture;
	public UILabel reqLevelTitle;
	public UILabel reqLevelAmount;
	public UILabel durabilityLabel;
	public UILabel gradeLabel;
	public List<UISprite> slotSprites;
	
	public GameObject blockEquipped;
	public UIButton actionButton;
	
	public Transform contentStats;
	public List<UISprite> elementSprites;
	public List<UILabel> statLabels;
	public Transform contentSkill;
	public UISprite skillSprite;
	public UILabel skillLabel;
	
	// shop
	public Transform contentShop;
	public UILabel priceLabel;	
	public UILabel percentDiscLabel;
	public UILabel priceDiscLabel;
	public GameObject blockPremium;
	public GameObject blockHot;
	public UISprite typeSprite;
	
	// variables for shop
    public BaseSystemConfig.EquipShopContent shopItem;
	
	// fuse
	public Transform contentFuse;
	/// <summary>
	/// refreshFuse walks 12 indices of this list and of fuseArrowObjects, so each needs at least 12
	/// entries.
	/// </summary>
	public List<UILabel> fuseStatLabels;		// number of elements
	public List<GameObject> fuseArrowObjects;

	// private variables
	private int shopPrice;
	/// <summary>
	/// Names of stats raised by fusing, set only through adjustEquipmentFuse.
	/// </summary>
	private List<string> incStat;
	private int showMode;

    /// <summary>
    /// Editor context-menu action that registers every label on this card with UtilLocalizer.
    /// </summary>
    [ContextMenu("Transfer to UtilLocalizer")]
    public void TransferUtilLocalizer()
    {
        nameLabel.registerToUtilLocalizer();
        reqLevelTitle.registerToUtilLocalizer();
        reqLevelAmount.registerToUtilLocalizer();
        durabilityLabel.registerToUtilLocalizer();
        gradeLabel.registerToUtilLocalizer();
        skillLabel.registerToUtilLocalizer();
        priceLabel.registerToUtilLocalizer();
        percentDiscLabel.registerToUtilLocalizer();
        priceDiscLabel.registerToUtilLocalizer();
        foreach (UILabel label in statLabels)
            label.registerToUtilLocalizer();
        foreach (UILabel label in fuseStatLabels)
            label.registerToUtilLocalizer();
    }
	
	public void setAction(EventDelegate.Callback callback)
	{
		actionButton.enabled = true;
		// EventDelegate.Set replaces any existing click handlers rather than adding to them.
		EventDelegate.Set(actionButton.onClick, callback);
	}
	
	// User's equipment
	public void adjustEquipmentUser()
	{
		showMode = MODE_USER;
		
		contentStats.gameObject.SetActive(true);
		// The skill panel is hidden here and shown again by refreshSkill only when the item has a
		// skill code.
		contentSkill.gameObject.SetActive(false);
		contentShop.gameObject.SetActive(false);
		contentFuse.gameObject.SetActive(false);
		
		refresh();
	}
	
	// fuse methods
	public void adjustEquipmentFuse(List<string> statList)
	{
		showMode = MODE_FUSE;
		
		contentStats.gameObject.SetActive(false);
		contentSkill.gameObject.SetActive(false);
		contentShop.gameObject.SetActive(false);
		contentFuse.gameObject.SetActive(true);
		
		incStat = statList;
		
		refresh();
	}
	
	// Shop's equipment
	public void adjustEquipmentShop(BaseSystemConfig.EquipShopContent item)
	{
		showMode = MODE_SHOP;
		
		contentStats.gameObject.SetActive(true);
		contentSkill.gameObject.SetActive(false);
		contentShop.gameObject.SetActive(true);
		contentFuse.gameObject.SetActive(false);
		
		this.shopItem = item;
		
		refresh();
	}

	
	// refresh method
	public void refresh()
	{
		// Nothing is drawn until both a mode and equipment data are set.
		if (showMode == MODE_NONE) return;
		if (equipment == null) return;

		this.refreshGeneral();
		
		switch (showMode) {
		case MODE_USER:
			this.refreshStats();
			this.refreshSkill();
			break;
		
		case MODE_FUSE:
			this.refreshFuse();
			break;
		
		case MODE_SHOP:
            this.refreshStats();
            this.refreshShop();
            this.refreshSkill();
            break;
		}
	}
	
	// private refresh methods
	private void refreshGeneral()
	{
		// frames
		Color gradeColor = this.getGradeColor(false);
		for (int i = 0; i < this.frameSprites.Count; i++) {
			frameSprites[i].color = gradeColor;
		}
		
		// background
		if (string.IsNullOrEmpty(equipment.bgID)) {
			// An empty bgID falls back to background "01"; otherwise bgID becomes the texture name
			// suffix.
			this.backgroundTexture.loadTexture("equip_image_background_01");
		} else {
			this.backgroundTexture.loadTexture(string.Format("equip_image_background_{0}", equipment.bgID));
		}
		
		// name
		this.nameLabel.text = equipment.name;
		this.nameLabel.color = this.getGradeColor(false);
		
		this.dividerSprite.color = this.getGradeColor(true);
		
		// image
		this.imageTexture.loadTexture(string.Format("equip_{0}", equipment.itemID));
		
		// requirement, durability, grade
		this.reqLevelTitle.text = Localization.Get("0701 General - Requirement");
		this.reqLevelAmount.text = UtilTextFormat.FormatNumber(equipment.equipLvl);
		
		// do durability formatting here
		UtilColor col = UtilColor.GetInstance();
		// Durability uses the full colour unless it is below the maximum; e.g. 30/50 fills the
		// first placeholder with colorDurrValue, "30" and colorDurrMax, and the second with "50".
		// Equipped-mode data has 0/0 and so shows as full.
		string valueString = col.colorDurrFull;
		if (equipment.durability < equipment.maxDurr) {
			valueString = col.colorDurrValue;
		}
		this.durabilityLabel.text = string.Format(Localization.Get("0000 General - Value Limit"), valueString + UtilTextFormat.FormatNumber(equipment.durability) + col.colorDurrMax, UtilTextFormat.FormatNumber(equipment.maxDurr));

		this.gradeLabel.text = (Localization.Get(string.Format("0000 Equipment - Grade {0}", equipment.grade))).ToUpper();
		this.gradeBackground.color = this.getGradeColor(false);
		
		// slot
		for (int i = 0; i < this.slotSprites.Count; i++) {
			// Slots past numSlots are hidden; of the rest, the first numUsedSlot get the "01"
			// sprite and the others "02", e.g. 3 slots with 1 used give 01, 02, 02.
			if (i < equipment.numSlots) {
				this.slotSprites[i].gameObject.SetActive(true);
			} else {
				this.slotSprites[i].gameObject.SetActive(false);
				continue;
			}
			
			if (i < equipment.numUsedSlot) {
				this.slotSprites[i].spriteName = "card_block_slot_addcard_01";
			} else {
				this.slotSprites[i].spriteName = "card_block_slot_addcard_02";
			}
		}
		
		// equipped
		this.blockEquipped.gameObject.SetActive(equipment.isEquipped);
	}
	
	private void refreshStats()
	{
		// element sprite, no need for deactivate because always shown
		List<string> allowed = UtilGeneral.GetAllowedFuseElement(equipment.totalStats);
		// An element sprite is white when its element is allowed for these stats, and in the
		// dimmed element colour otherwise.
		for (int i = 0; i < this.elementSprites.Count; i++) {
			if (allowed.Contains(EquipmentAction.ElementList[i])) {
				this.elementSprites[i].color = Color.white;
			} else {
				this.elementSprites[i].color = UtilColor.GetInstance().colorEquipmentElement;
			}
		}
		
		// stat label
		UtilColor col = UtilColor.GetInstance();
		// All labels are hidden first, then one is shown for each nonzero stat in StatString
		// order, packed from the front, so statLabels must cover the number of nonzero stats.
		for (int i = 0; i < this.statLabels.Count; i++) {
			this.statLabels[i].gameObject.SetActive(false);
		}
		
		string[] statNames = BaseStats.StatString;
		int statAmount = 0;
			for (int i = 0; i < statNames.Length; i++) {
				string name = statNames[i];
				int value = equipment.totalStats[name];
				if (value == 0) continue;
				
				string vsign = col.colorEqpPlus;
				if (value < 0) vsign = col.colorEqpMinus;
				
				string dval = vsign+UtilGeneral.GetDiffValue(value);
				
				statLabels[statAmount].gameObject.SetActive(true);
				this.statLabels[statAmount].text = string.Format(Localization.Get("0000 General - Stat"), name, dval);
				statAmount++;
			}
	}

	private void refreshSkill()
	{

		if(string.IsNullOrEmpty(equipment.skill.code)) {
			return;
		}

		this.contentSkill.gameObject.SetActive(true);
		
		Dictionary<string, BaseSystemConfig.ChallengeSkill> skills = SystemConfig.GetInstance().config.confActivity.challenge.skills;
		
		int level = equipment.skill.level;
		string key = equipment.skill.code;
		string skillName = Localization.Get(string.Format("0000 Skill - {0}", key));
		// Skill strength is a fraction per level turned into a whole percent, e.g. 0.2 becomes 20.
		int modpercent = Mathf.RoundToInt(skills[key].modpercent[level] * 100);
		
		this.skillSprite.spriteName = string.Format("icon_ability_{0}", key);
		this.skillLabel.text = string.Format(Localization.Get("0000 Skill - Show Effect"), skillName, UtilTextFormat.FormatNumber(modpercent));
	}
	
	// fuse methods
	private void refreshFuse()
	{
		// Marks the slot at numUsedSlot, the next one to fill, as open; the index must be within
		// slotSprites.
		this.slotSprites[equipment.numUsedSlot].spriteName = "card_block_slot_addcard_02";
		
		UtilColor col = UtilColor.GetInstance();
		string[] statNames = BaseStats.StatString;
		
		// hide all element labels first
		for (int i = 0; i < 12; i++) {
			this.fuseStatLabels[i].gameObject.SetActive(false);
			this.fuseArrowObjects[i].SetActive(false);
		}

		int k = 0;
		int statAmount = 0;
		for (k = 0; k < statNames.Length; k++) {
			string name = statNames[k];
			int value = equipment.totalStats[name];
			if (value == 0) continue;

			string vsigns = "";
			// Positive stats named in incStat get the upgrade colour on the name, a visible arrow
			// and no sign colour; every other stat is coloured by its sign.
			if (incStat != null && incStat.Contains(name) && value > 0) {
				name = col.colorStatUpgrade + name;
				fuseArrowObjects[statAmount].SetActive(true);
			} else {
				vsigns = col.colorEqpPlus;
				if (value < 0) vsigns = col.colorEqpMinus;
			}

			string dval = vsigns+UtilGeneral.GetDiffValue(value);

			this.fuseStatLabels[statAmount].gameObject.SetActive(true);
			this.fuseStatLabels[statAmount].text = string.Format(Localization.Get("0000 General - Stat"), name, dval);
			statAmount++;
		}
	}
	
	// shop methods
	private void refreshShop()
	{
		// buyPrice is set only by the system-definition overload, so shop mode relies on that
		// overload having been used.
		int basePrice = equipment.buyPrice;

		int discount = shopItem.discount;
		// With a discount, the label shows the discounted price, the percent, and the base price
		// as the original; otherwise the base price is used and the percent label is hidden.
		if (discount > 0) {
			this.shopPrice = UtilGeneral.GetDiscountedPrice(basePrice, discount);
			this.percentDiscLabel.gameObject.SetActive(true);
			this.percentDiscLabel.text = string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(discount));
			this.priceDiscLabel.text = UtilTextFormat.FormatNumber(basePrice);
		} else {
			this.shopPrice = basePrice;
			this.percentDiscLabel.gameObject.SetActive(false);
		}
		
		this.priceLabel.text = UtilTextFormat.FormatNumber(shopPrice);
		// Price colour and the premium badge both follow the premium flag.
		this.priceLabel.color = UtilColor.GetEquipmentPriceColor(equipment.premium);
		this.blockPremium.SetActive(equipment.premium);
		this.blockHot.SetActive(shopItem.hot);
		
		this.typeSprite.spriteName = UtilGeneral.GetIconEquipment(equipment.category);
	}
	
	/// <summary>
	/// Returns the price from the last shop refresh, not a fresh calculation.
	/// </summary>
	public int getShopPrice()
	{
		return this.shopPrice;
	}
	
	public bool isPremium()
	{
		return equipment.premium;
	}
}
