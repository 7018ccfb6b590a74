/*
 * Shows one reward as a single item block. setReward stores the reward and builds the UI at once,
 * choosing a prefab from the type string returned by UtilReward.GetRewardType. Equipment and cards
 * get their own detail blocks, filled with grade or level. Every other type uses a consumables
 * block set up by a switch. The amount shown in quantityLabel comes from whichever branch ran. For
 * equipment, cards, tokens and consumables, only the first list entry is shown.
 */
using UnityEngine;

public class BasePopUpRewardSingle : MonoBehaviour
{
	public UILabel quantityLabel;
	public GameObject container;

	BaseReward reward;
	
	public void setReward(BaseReward _reward)
	{
		reward = _reward;
		setUI();
	}
	
	void setUI()
	{
		// Starts at 1, so equipment, cards and any type the switch does not match show a quantity
		// of 1.
		int count = 1;
		string type = UtilReward.GetRewardType(reward);
		
		if ( type.Equals("equipments") )
		{
			// Reads only the first equipment entry, so the list must hold at least one element
			// when the type is "equipments".
			BaseReward.EquipmentReward rewardEquipment = reward.equipments[0];
			BaseSystemEquipment equipment = SystemEquipment.GetInstance().getEquipmentById(rewardEquipment.itemId);
			int grade = rewardEquipment.grade;
			
			EquipmentDetailMedium itemInfo = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Equip Medium", container.transform).GetComponent<EquipmentDetailMedium>();
		
			itemInfo.setEquipment(equipment, grade);
			itemInfo.refresh();
		}
		else if ( type.Equals("cards") )
		{
			// As with equipment, only the first card is shown, and its level is passed as the
			// train level.
			BaseReward.CardReward rewardCard = reward.cards[0];
			BaseSystemCard card = SystemCard.GetInstance().getCardById(rewardCard.itemId);
			int trainLevel = rewardCard.level;
			
			SkillCardDetailMedium cardInfo = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Card Medium", container.transform).GetComponent<SkillCardDetailMedium>();
		
			cardInfo.setCard(card, trainLevel);
			cardInfo.refresh();
		}
		else
		{
			// Every non-equipment, non-card type creates this consumables block before the switch
			// runs. A type with no matching case leaves it unconfigured and the quantity at 1.
			GameObject item = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", container.transform);
			GoodsDetailMedium itemInfo = item.GetComponent<GoodsDetailMedium>();

			switch ( type )
			{
				case "exp":
					count = reward.exp;
					itemInfo.setGoods(GoodsDetailMedium.GOODS_TYPE.EXP);
					itemInfo.refresh();
					itemInfo.disableAction();
					break;
					
				case "cash":
					count = reward.cash;
					itemInfo.setGoods(GoodsDetailMedium.GOODS_TYPE.CASH);
					itemInfo.refresh();
					itemInfo.disableAction();
					break;
					
				case "gold":
					count = reward.gold;
					itemInfo.setGoods(GoodsDetailMedium.GOODS_TYPE.GOLD);
					itemInfo.refresh();
					itemInfo.disableAction();
					break;
					
				// Unlike the other goods cases, reputation does not call disableAction, so the
				// block keeps its action.
				case "reputation":
					count = reward.reputation;
					itemInfo.setGoods(GoodsDetailMedium.GOODS_TYPE.FAME);
					itemInfo.refresh();
					break;
					
				case "tokens":
					// The token definition is looked up by the first entry's itemId and handed to
					// the goods block, and the amount comes from that same entry.
					count = reward.tokens[0].amount;
					
					BaseSystemToken tokens = SystemToken.GetInstance().getKeyById(reward.tokens[0].itemId);
			
					itemInfo.setGoods(tokens);
					itemInfo.refresh();
					itemInfo.disableAction();
					break;
					
				case "consumables":
					count = reward.consumables[0].amount;
					
					BaseSystemConsumable consumables = SystemConsumable.GetInstance().getConsumableById(reward.consumables[0].itemId);
			
					itemInfo.setGoods(consumables);
					itemInfo.refresh();
					itemInfo.disableAction();
					break;
			}
		}
		
		// The quantity label is optional. The int count is widened to long for FormatNumber.
		if (quantityLabel != null)
			quantityLabel.text = UtilTextFormat.FormatNumber((long)count);
	}
}
