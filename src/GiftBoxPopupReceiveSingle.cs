/*
 * Shows one reward from a gift in a detail popup, with its name and quantity, and claims the gift
 * through the screen. show rebuilds the icon block for the reward type, following the same pattern
 * as the tile in GiftBoxItem. Here, though, the quantity goes to qtyLabel instead of into the
 * block. claimSingleGift needs a prior show, because it sends the stored gift's collID to
 * GiftBoxScreen.claimOneGift.
 */
using UnityEngine;

public class GiftBoxPopupReceiveSingle : MonoBehaviour 
{
    #region Function controller
    
    public GiftBoxScreen screen;
    
    #endregion
    
    #region UI_Components
    
    public Transform itemContainer;
    public UILabel nameLabel;
    public UILabel qtyLabel;
    
    #endregion

    /// <summary>
    /// The block built by the last show, destroyed before the next one is built.
    /// </summary>
    private GameObject itemObject;
    private BaseGift giftData;

    public void show(BaseGift gift)
    {
        // A null gift leaves the previous contents in place.
        if (gift == null)
            return;

        if (itemObject != null)
        {
            Destroy(itemObject);
            itemObject = null;
        }

        giftData = gift;
        // These defaults remain when the reward type matches no case: an empty name and a quantity
        // of 0, with no icon.
        string name = string.Empty;
        int quantity = 0;

        BaseReward rewards = giftData.rewards;
        // The type is derived from the reward's contents. The list cases read only entry 0, so
        // extra items in a list are not shown.
        string rewardType = UtilReward.GetRewardType(rewards);
        GoodsDetailMedium goods = null;
        EquipmentDetailMedium equipment = null;
        SkillCardDetailMedium card = null;

        switch (rewardType)
        {
            // Currency rewards use fixed GOODS_TYPE values, with their names taken from
            // localization keys.
            case "exp":
            {
                goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                goods.setGoods(GoodsDetailMedium.GOODS_TYPE.EXP);
                quantity = rewards.exp;
                name = Localization.Get("0000 Rewards - Exp");
                break;
            }
            case "cash":
            {
                goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                goods.setGoods(GoodsDetailMedium.GOODS_TYPE.CASH);
                quantity = rewards.cash;
                name = Localization.Get("0000 Rewards - Cash");
                break;
            }
            case "gold":
            {
                goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                goods.setGoods(GoodsDetailMedium.GOODS_TYPE.GOLD);
                quantity = rewards.gold;
                name = Localization.Get("0000 Rewards - Gold");
                break;
            }
            case "reputation":
            {
                goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                goods.setGoods(GoodsDetailMedium.GOODS_TYPE.FAME);
                quantity = rewards.reputation;
                name = Localization.Get("0000 Rewards - Fame");
                break;
            }
            case "tokens":
            {
                // Token, consumable, equipment and card names come from the system data looked up
                // by itemId, rather than from localization.
                BaseSystemToken data = SystemToken.GetInstance().getKeyById(rewards.tokens[0].itemId);
                goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                goods.setGoods(data);
                quantity = rewards.tokens[0].amount;
                name = data.name;
                break;
            }
            case "consumables":
            {
                BaseSystemConsumable data = SystemConsumable.GetInstance().getConsumableById(rewards.consumables[0].itemId);
                goods = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", itemContainer).GetComponent<GoodsDetailMedium>();
                goods.setGoods(data);
                quantity = rewards.consumables[0].amount;
                name = data.name;
                break;
            }
            case "equipments":
            {
                BaseSystemEquipment data = SystemEquipment.GetInstance().getEquipmentById(rewards.equipments[0].itemId);
                equipment = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Equip Medium", itemContainer).GetComponent<EquipmentDetailMedium>();
                equipment.setEquipment(data, rewards.equipments[0].grade);
                // Equipment and cards always show quantity 1 and pass their grade or level to the
                // block.
                quantity = 1;
                name = data.name;
                break;
            }
            case "cards":
            {
                BaseSystemCard data = SystemCard.GetInstance().getCardById(rewards.cards[0].itemId);
                card = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Card Medium", itemContainer).GetComponent<SkillCardDetailMedium>();
                card.setCard(data,rewards.cards[0].level);
                quantity = 1;
                name = data.name;
                break;
            }
        }

        // At most one block is non-null. Unlike the tile in GiftBoxItem, no quantity text is set
        // on the block, because qtyLabel shows it.
        if (goods != null)
        {
            goods.refresh();
            goods.disableAction();
            itemObject = goods.gameObject;
        }
        else if (equipment != null)
        {
            equipment.refresh();
            equipment.disableAction();
            itemObject = equipment.gameObject;
        }
        else if (card != null)
        {
            card.refresh();
            card.disableAction();
            itemObject = card.gameObject;
        }

        nameLabel.text = name;
        // Formatted through UtilTextFormat.FormatNumber, the same helper the tiles use.
        qtyLabel.text = UtilTextFormat.FormatNumber(quantity);
    }

    #region Packet and ActionController
    
    public void claimSingleGift()
    {
        // Does nothing until show has stored a gift.
        if (giftData == null)
        {
            return;
        }
        
        // The screen sends the request; its callback removes the gift from the list and hides the
        // popups.
        screen.claimOneGift(giftData.collID);
    }
    
    #endregion
}
