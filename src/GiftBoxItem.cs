/*
 * Renders one gift tile in the gift box grid. setGift stores a BaseGift, and refresh rebuilds the
 * labels and the reward icon from it. Non-custom gifts take their title and detail from
 * localization keys built from rewardType, with arguments read from dataList; custom gifts keep
 * the server's title and content. A "custom_single" gift shows its concrete reward block with a
 * quantity. Every other rewardType shows one case icon and sets the multi flag, which the menu
 * reads through isMulti to choose a popup; collID identifies the tile's gift on click.
 */
using UnityEngine;

public class GiftBoxItem : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel detailLabel;
	public UILabel timeLabel;
	public UILabel expireLabel;
	public Transform itemContainer;
    public GameObject multiIcon;

    /// <summary>
    /// Set only through setGift. While it is null, refresh does nothing and collID returns an empty
    /// string.
    /// </summary>
    private BaseGift giftData;
	/// <summary>
	/// Icon block created by the last refresh. The next refresh destroys it so that a pooled,
	/// reused tile never stacks icons.
	/// </summary>
	private GameObject itemObject;
    /// <summary>
    /// Written only by refresh: false for "custom_single", true for any other rewardType. Until
    /// refresh runs after setGift, it still describes the previous gift.
    /// </summary>
    private bool multi;

	#region Editor Only

	/// <summary>
	/// Editor context-menu helper that wires the serialized fields by exact child names under
	/// "Content". Transform.Find returns null for a missing name, so a renamed child makes this
	/// throw.
	/// </summary>
	[ContextMenu("InitFind")]
	public void InitFind()
	{
		Transform content = transform.Find("Content");
		titleLabel = content.Find("Label Item Name").GetComponent<UILabel>();
		detailLabel = content.Find("Label Item Detail").GetComponent<UILabel>();
		timeLabel = content.Find("Label Date Received").GetComponent<UILabel>();
		expireLabel = content.Find("Label Expired Date").GetComponent<UILabel>();
		itemContainer = content.Find("Container Icon");
        multiIcon = content.Find("Icon Reward").gameObject;
	}

	#endregion

    /// <summary>
    /// Used by GiftBoxMenuMain.onGiftClick to find the clicked gift in the user's list.
    /// </summary>
    public string collID
    {
        get
        {
            if (giftData != null)
            {
                return giftData.collID;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Valid only after refresh, since multi is set there.
    /// </summary>
    public bool isMulti
    {
        get
        {
            return multi;
        }
    }

    /// <summary>
    /// Only stores the gift. The caller must call refresh to update the tile, as fillContent does
    /// right after.
    /// </summary>
    public void setGift(BaseGift gift)
    {
        giftData = gift;
    }

	public void refresh()
	{
		// Without a gift, the previous labels and icon stay as they were.
		if (giftData == null) 
        {
            return; 
        }

		//Destroy old object
		if (itemObject != null)
		{
			// Unity's Destroy takes effect at the end of the frame, so the reference is cleared
			// right away instead of waiting.
			Destroy(itemObject);
            itemObject = null;
		}

        // These server texts stay in place for custom gifts. For non-custom gifts the detail also
        // stays when rewardType matches no case below.
        string title = giftData.title;
        string detail = giftData.content;

        //Check competition prize and template data
        if (!giftData.custom)
        {
            //Use rewardType as localization key
            title = Localization.Get("2301 Gift Title - " + giftData.rewardType);

            // Each case reads its format arguments from dataList: index 0 is always a string, and
            // the prize types add an int position at index 1.
            switch (giftData.rewardType)
            {
                case "match_perform":
                    // Both match reward types share the same detail key.
                    detail = string.Format(Localization.Get("2301 Gift Detail - Match"), (string)giftData.dataList[0]);
                    break;
                case "match_winbonus":
                    detail = string.Format(Localization.Get("2301 Gift Detail - Match"), (string)giftData.dataList[0]);
                    break;
                case "comp_prize":
                    // The int at dataList[1] is turned into a position name by UtilTextFormat
                    // before formatting.
                    detail = string.Format(Localization.Get("2301 Gift Detail - Prize"), (string)giftData.dataList[0], UtilTextFormat.GetPositionName((int)giftData.dataList[1]));
                    break;
                case "comp_cupprize":
                    detail = string.Format(Localization.Get("2301 Gift Detail - Prize"), (string)giftData.dataList[0], UtilTextFormat.GetPositionName((int)giftData.dataList[1]));
                    break;
                case "comp_topplayer":
                    // Here the second entry becomes part of the localization key rather than a
                    // format argument; for example, topType "X" reads the key "2301 Gift Detail -
                    // Top X".
                    string topType = (string)giftData.dataList[1];
                    detail = string.Format(Localization.Get("2301 Gift Detail - Top " + topType), (string)giftData.dataList[0]);
                    break;
                default:
                    break;
            }
        }

		titleLabel.text = title;
		detailLabel.text = detail;
		timeLabel.text = UtilTime.GetFormattedLocalTime(giftData.timestamp, UtilTime.TimeFormat.DATE_MONTH_YEAR);
		
		// Clamped so an expired gift shows zero time left: with expire 1000 and now 1600, the
		// difference is -600, which becomes 0.
		int leftExpire = Mathf.Max(0, giftData.expire - UtilTime.GetCurrentTimestamp());
        expireLabel.text = string.Format(Localization.Get("2301 Gift Expire"), UtilTime.GetFormattedTimeLeft(leftExpire, UtilTime.TimeFormat.TIMELEFT_LIMITMIN));

        BaseReward rewards = giftData.rewards;
        
        // Only this type renders the actual reward. All other types, custom or not, fall to the
        // case-icon branch below.
        if (giftData.rewardType.Equals("custom_single"))
        {
            multi = false;
            // The type is derived from the reward's contents. The list cases below read only entry
            // 0, so only the first item of a list is shown.
            string rewardType = UtilReward.GetRewardType(rewards);
            GoodsDetailMedium goods = null;
            EquipmentDetailMedium equipment = null;
            SkillCardDetailMedium card = null;
            // If rewardType matches no case, all three blocks stay null, no icon is created and
            // itemObject remains null.
            int quantity = 0;

            switch (rewardType)
            {
                // The four currency cases share the consumables prefab, with a fixed GOODS_TYPE
                // and the matching amount field.
                case "exp":
                {
                    goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                    goods.setGoods(GoodsDetailMedium.GOODS_TYPE.EXP);
                    quantity = rewards.exp;
                    break;
                }
                case "cash":
                {
                    goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                    goods.setGoods(GoodsDetailMedium.GOODS_TYPE.CASH);
                    quantity = rewards.cash;
                    break;
                }
                case "gold":
                {
                    goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                    goods.setGoods(GoodsDetailMedium.GOODS_TYPE.GOLD);
                    quantity = rewards.gold;
                    break;
                }
                case "reputation":
                {
                    goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                    goods.setGoods(GoodsDetailMedium.GOODS_TYPE.FAME);
                    quantity = rewards.reputation;
                    break;
                }
                case "tokens":
                {
                    // Token details are looked up by the first token's itemId and handed to the
                    // goods block.
                    BaseSystemToken data = SystemToken.GetInstance().getKeyById(rewards.tokens[0].itemId);
                    goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                    goods.setGoods(data);
                    quantity = rewards.tokens[0].amount;
                    break;
                }
                case "consumables":
                {
                    BaseSystemConsumable data = SystemConsumable.GetInstance().getConsumableById(rewards.consumables[0].itemId);
                    goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                    goods.setGoods(data);
                    quantity = rewards.consumables[0].amount;
                    break;
                }
                case "equipments":
                {
                    // Equipment and cards use their own prefabs, receive the grade or level, and
                    // always count as quantity 1.
                    BaseSystemEquipment data = SystemEquipment.GetInstance().getEquipmentById(rewards.equipments[0].itemId);
                    equipment = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Equip Medium", itemContainer).GetComponent<EquipmentDetailMedium>();
                    equipment.setEquipment(data, rewards.equipments[0].grade);
                    quantity = 1;
                    break;
                }
                case "cards":
                {
                    BaseSystemCard data = SystemCard.GetInstance().getCardById(rewards.cards[0].itemId);
                    card = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Card Medium", itemContainer).GetComponent<SkillCardDetailMedium>();
                    card.setCard(data, rewards.cards[0].level);
                    quantity = 1;
                    break;
                }
            }

            // At most one of the three blocks is non-null. It gets the localized quantity text, is
            // refreshed, has disableAction called and is kept in itemObject.
            if (goods != null)
            {
                goods.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(quantity)));
                goods.refresh();
                goods.disableAction();
                itemObject = goods.gameObject;
            }
            else if (equipment != null)
            {
                equipment.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(quantity)));
                equipment.refresh();
                equipment.disableAction();
                itemObject = equipment.gameObject;
            }
            else if (card != null)
            {
                card.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(quantity)));
                card.refresh();
                card.disableAction();
                itemObject = card.gameObject;
            }
        }
        else
        {
            // Every rewardType other than "custom_single" reaches this branch and shows a single
            // case icon.
            multi = true;
            GoodsDetailMedium.GOODS_TYPE goodsType;
            // The matching case icon is picked by rewardType; "custom_multi" and any unknown type
            // get CASE_GENERAL.
            switch (giftData.rewardType)
            {
                case "match_perform":
                    goodsType = GoodsDetailMedium.GOODS_TYPE.CASE_MATCHPERFORMANCE;
                    break;
                case "match_winbonus":
                    goodsType = GoodsDetailMedium.GOODS_TYPE.CASE_MATCHWINBONUS;
                    break;
                case "comp_topplayer":
                    goodsType = GoodsDetailMedium.GOODS_TYPE.CASE_TOPPLAYER;
                    break;
                case "comp_prize":
                    goodsType = GoodsDetailMedium.GOODS_TYPE.CASE_LEAGUE;
                    break;
                case "comp_cupprize":
                    goodsType = GoodsDetailMedium.GOODS_TYPE.CASE_CUP;
                    break;
                case "custom_multi":
                default:
                    goodsType = GoodsDetailMedium.GOODS_TYPE.CASE_GENERAL;
                    break;
            }

            GoodsDetailMedium goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
            goods.setGoods(goodsType);
            // The quantity is always 1 because the whole gift is shown as one case.
            goods.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(1)));
            goods.refresh();

            itemObject = goods.gameObject;
        }

        // The multi badge mirrors the branch taken above.
        multiIcon.SetActive(multi);
	}
}
