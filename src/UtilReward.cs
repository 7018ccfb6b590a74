/*
 * Builds UI blocks that show rewards and produces display names for them. SetSingleReward picks
 * one reward kind, either the one passed in or the one chosen by GetRewardType's priority order,
 * and shows the entry at index 0. SetMultiReward instead walks every array and currency field in a
 * fixed order. Both go through SetRewardBase, which creates a prefab under the container, fills it
 * and reports the numeric amount through an out value. The name methods use the same GetRewardType
 * choice, and for array-based rewards they read only the first element.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtilReward
{
	public const string TYPE_EXP = "exp";
	public const string TYPE_CASH = "cash";
	public const string TYPE_GOLD = "gold";
	public const string TYPE_FAME = "reputation";
	public const string TYPE_TOKEN = "tokens";
	public const string TYPE_CONS = "consumables";
	public const string TYPE_CARD = "cards";
	public const string TYPE_EQUIP = "equipments";
	
	/// <summary>
	/// Passes setQuantity true, so the block gets a localized quantity label; the out-value
	/// overloads below pass false instead.
	/// </summary>
	public static GameObject SetSingleReward(string rwdType, BaseReward reward, Transform container)
	{
		int value;
		// Index 0 means that for array kinds only the first equipment, card, consumable or token
		// is shown.
		return SetRewardBase(container, reward, rwdType, 0, true, out value);
	}
	
	public static GameObject SetSingleReward(BaseReward reward, Transform container)
	{
		// The kind comes from GetRewardType's priority, so a reward with cash 50 and two cards
		// shows only the cash block.
		string rwdType = GetRewardType(reward);
		return SetSingleReward(rwdType, reward, container);
	}
	
	public static GameObject SetSingleReward(string rwdType, BaseReward reward, Transform container, out int value)
	{
		// With setQuantity false the label is left unset, and the amount is returned in value so
		// the caller can present it itself.
		return SetRewardBase(container, reward, rwdType, 0, false, out value);
	}
	
	public static GameObject SetSingleReward(BaseReward reward, Transform container, out int value)
	{
		string rwdType = GetRewardType(reward);
		return SetSingleReward(rwdType, reward, container, out value);
	}
	
	public static List<GameObject> SetMultiReward(BaseReward reward, Transform container)
	{
		return SetMultiReward(reward, container, false);
	}
	
	/// <summary>
	/// Order of blocks is equipments, cards, consumables, gold, tokens, cash, exp, then reputation.
	/// skipCurrency hides gold, cash, exp and reputation but not tokens. For example, two cards
	/// plus gold 100 gives three objects, with the card blocks first. An empty reward gives an
	/// empty list. Every array must be non-null because its Length is read.
	/// </summary>
	public static List<GameObject> SetMultiReward(BaseReward reward, Transform container, bool skipCurrency)
	{
		List<GameObject> rwdList = new List<GameObject>();
		
		// Needed only to satisfy the out parameter; the amounts are discarded here.
		int value;
		if(reward.equipments.Length > 0)
		{
			for(int a=0; a<reward.equipments.Length; a++)
			{
				rwdList.Add(SetRewardBase(container, reward, UtilReward.TYPE_EQUIP, a, true, out value));
			}
		}
		if(reward.cards.Length > 0)
		{
			for(int b=0; b<reward.cards.Length; b++)
			{
				rwdList.Add(SetRewardBase(container, reward, UtilReward.TYPE_CARD, b, true, out value));
			}
		}
		if(reward.consumables.Length > 0)
		{
			for(int c=0; c<reward.consumables.Length; c++)
			{
				rwdList.Add(SetRewardBase(container, reward, UtilReward.TYPE_CONS, c, true, out value));
			}
		}
		// Currency blocks appear only for strictly positive amounts, so zero or negative gold is
		// skipped.
		if(!skipCurrency && reward.gold > 0)
		{
			rwdList.Add(SetRewardBase(container, reward, UtilReward.TYPE_GOLD, 0, true, out value));
		}
		if(reward.tokens.Length > 0)
		{
			for(int d=0; d<reward.tokens.Length; d++)
			{
				rwdList.Add(SetRewardBase(container, reward, UtilReward.TYPE_TOKEN, d, true, out value));
			}
		}
		if(!skipCurrency && reward.cash > 0)
		{
			rwdList.Add(SetRewardBase(container, reward, UtilReward.TYPE_CASH, 0, true, out value));
		}
		if(!skipCurrency && reward.exp > 0)
		{
			rwdList.Add(SetRewardBase(container, reward, UtilReward.TYPE_EXP, 0, true, out value));
		}
		if(!skipCurrency && reward.reputation > 0)
		{
			rwdList.Add(SetRewardBase(container, reward, UtilReward.TYPE_FAME, 0, true, out value));
		}
		
		return rwdList;
	}
	
	/// <summary>
	/// rwdIndex is used only by the token, consumable, card and equipment branches and must be
	/// inside that array; the currency branches ignore it. An unknown type, including the empty
	/// string GetRewardType returns for an empty reward, yields null and value 0.
	/// </summary>
	static GameObject SetRewardBase(Transform container, BaseReward reward, string rwdType, int rwdIndex, bool setQuantity, out int value)
	{
		GameObject newReward;
		switch(rwdType)
		{
			case UtilReward.TYPE_EXP:
			{
				// Every currency kind shares the consumables prefab and GoodsDetailMedium and is
				// told apart only by GOODS_TYPE. setGoods comes before refresh, as in every
				// branch.
				GoodsDetailMedium exp = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", container).GetComponent<GoodsDetailMedium>();
				exp.setGoods(GoodsDetailMedium.GOODS_TYPE.EXP);
				exp.refresh();
				value = reward.exp;
				newReward = exp.gameObject;
				// The localized quantity template is filled with the formatted amount; the other
				// branches build their label the same way.
				if(setQuantity) exp.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(value)));
			}
			break;
			
			case UtilReward.TYPE_CASH:
			{
				GoodsDetailMedium cash = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", container).GetComponent<GoodsDetailMedium>();
				cash.setGoods(GoodsDetailMedium.GOODS_TYPE.CASH);
				cash.refresh();
				value = reward.cash;
				newReward = cash.gameObject;
				if(setQuantity) cash.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(value)));
			}
			break;
			
			case UtilReward.TYPE_GOLD:
			{
				GoodsDetailMedium gold = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", container).GetComponent<GoodsDetailMedium>();
				gold.setGoods(GoodsDetailMedium.GOODS_TYPE.GOLD);
				gold.refresh();
				value = reward.gold;
				newReward = gold.gameObject;
				if(setQuantity) gold.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(value)));
			}
			break;
			
			case UtilReward.TYPE_FAME:
			{
				GoodsDetailMedium repu = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", container).GetComponent<GoodsDetailMedium>();
				repu.setGoods(GoodsDetailMedium.GOODS_TYPE.FAME);
				repu.refresh();
				value = reward.reputation;
				newReward = repu.gameObject;
				if(setQuantity) repu.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(value)));
			}
			break;
			
			case UtilReward.TYPE_TOKEN:
			{
				// The token's system entry is looked up by itemId before the prefab is created,
				// and is then handed to the same goods block as the currencies.
				BaseSystemToken sys = SystemToken.GetInstance().getKeyById(reward.tokens[rwdIndex].itemId);
				GoodsDetailMedium medium = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", container).GetComponent<GoodsDetailMedium>();
				medium.setGoods(sys);
				medium.refresh();
				value = reward.tokens[rwdIndex].amount;
				newReward = medium.gameObject;
				if(setQuantity) medium.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(value)));
			}
			break;
			
			case UtilReward.TYPE_CONS:
			{
				BaseSystemConsumable sys = SystemConsumable.GetInstance().getConsumableById(reward.consumables[rwdIndex].itemId);
				GoodsDetailMedium medium = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", container).GetComponent<GoodsDetailMedium>();
				medium.setGoods(sys);
				medium.refresh();
				value = reward.consumables[rwdIndex].amount;
				newReward = medium.gameObject;
				if(setQuantity) medium.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(value)));
			}
			break;
			
			case UtilReward.TYPE_CARD:
			{
				BaseReward.CardReward card = reward.cards[rwdIndex];
				BaseSystemCard sys = SystemCard.GetInstance().getCardById(card.itemId);
				
				// A new UserCard is built from the system card and given the reward's level, so
				// the card block shows the rewarded level.
				BaseUserSelf.UserCard user = new BaseUserSelf.UserCard(sys);
				user.level = card.level;
				
				SkillCardDetailMedium medium = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Card Medium", container).GetComponent<SkillCardDetailMedium>();
				medium.setCard(user);
				medium.refresh();
				// Cards and equipment always count as one item, so their quantity label shows 1.
				value = 1;
				newReward = medium.gameObject;
				if(setQuantity) medium.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(value)));
			}
			break;
			
			case UtilReward.TYPE_EQUIP:
			{
				BaseReward.EquipmentReward equip = reward.equipments[rwdIndex];
				BaseSystemEquipment sys = SystemEquipment.GetInstance().getEquipmentById(equip.itemId);
				
				EquipmentDetailMedium medium = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Equip Medium", container).GetComponent<EquipmentDetailMedium>();
				// Equipment passes the reward's grade together with the system entry.
				medium.setEquipment(sys, equip.grade);
				medium.refresh();
				value = 1;
				newReward = medium.gameObject;
				if(setQuantity) medium.setQuantity(string.Format(Localization.Get("0000 General - Quantity"), UtilTextFormat.FormatNumber(value)));
			}
			break;
			
			default:
			{
				newReward = null;
				value = 0;
			}
			break;
		}
		return newReward;
	}
	
	/// <summary>
	/// Priority is cash, exp, gold, reputation, cards, consumables, equipments, tokens, which is a
	/// different order from SetMultiReward. The first positive amount or non-empty array wins. If
	/// none applies, the result is string.Empty.
	/// </summary>
	public static string GetRewardType(BaseReward reward)
	{
		string rewardType;
		if(reward.cash > 0) rewardType = UtilReward.TYPE_CASH;
		else if(reward.exp > 0) rewardType = UtilReward.TYPE_EXP;
		else if(reward.gold > 0) rewardType = UtilReward.TYPE_GOLD;
		else if(reward.reputation > 0) rewardType = UtilReward.TYPE_FAME;
		else if(reward.cards.Length > 0) rewardType = UtilReward.TYPE_CARD;
		else if(reward.consumables.Length > 0) rewardType = UtilReward.TYPE_CONS;
		else if(reward.equipments.Length > 0) rewardType = UtilReward.TYPE_EQUIP;
		else if(reward.tokens.Length > 0) rewardType = UtilReward.TYPE_TOKEN;
		else rewardType = string.Empty;
		return rewardType;
	}
	
	/// <summary>
	/// Currencies map to fixed localized names. For array kinds the name is that of the first
	/// element's system entry. An empty reward gives string.Empty.
	/// </summary>
	public static string GetRewardName(BaseReward rewards)
	{
		string rwdType = GetRewardType(rewards);
		switch(rwdType)
		{
			case UtilReward.TYPE_EXP:
			{
				return Localization.Get("0000 Rewards - Exp");
			}
			
			case UtilReward.TYPE_CASH:
			{
				return Localization.Get("0000 Rewards - Cash");
			}
			
			case UtilReward.TYPE_GOLD:
			{
				return Localization.Get("0000 Rewards - Gold");
			}
			
			case UtilReward.TYPE_FAME:
			{
				return Localization.Get("0000 Rewards - Fame");
			}
			
			case UtilReward.TYPE_TOKEN:
			{
				BaseSystemToken sys = SystemToken.GetInstance().getKeyById(rewards.tokens[0].itemId);
				return sys.name;
			}
			
			case UtilReward.TYPE_CONS:
			{
				BaseSystemConsumable sys = SystemConsumable.GetInstance().getConsumableById(rewards.consumables[0].itemId);
				return sys.name;
			}
			
			case UtilReward.TYPE_EQUIP:
			{
				BaseSystemEquipment sys = SystemEquipment.GetInstance().getEquipmentById(rewards.equipments[0].itemId);
				return sys.name;
			}
			
			case UtilReward.TYPE_CARD:
			{
				BaseSystemCard sys = SystemCard.GetInstance().getCardById(rewards.cards[0].itemId);
				return sys.name;
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Puts the amount in front of the name. For example, exp 1500 becomes FormatNumber(1500), a
	/// space, then the localized Exp name. Equipment and cards always show 1, and tokens and
	/// consumables show the first element's amount.
	/// </summary>
	public static string GetRewardNameFull(BaseReward rewards)
	{
		string rwdType = GetRewardType(rewards);
		switch(rwdType)
		{
			case UtilReward.TYPE_EXP:
			{
				return string.Format("{0} {1}", UtilTextFormat.FormatNumber(rewards.exp), Localization.Get("0000 Rewards - Exp"));
			}
			
			case UtilReward.TYPE_CASH:
			{
				return string.Format("{0} {1}", UtilTextFormat.FormatNumber(rewards.cash), Localization.Get("0000 Rewards - Cash"));
			}
			
			case UtilReward.TYPE_GOLD:
			{
				return string.Format("{0} {1}", UtilTextFormat.FormatNumber(rewards.gold), Localization.Get("0000 Rewards - Gold"));
			}
			
			case UtilReward.TYPE_FAME:
			{
				return string.Format("{0} {1}", UtilTextFormat.FormatNumber(rewards.reputation), Localization.Get("0000 Rewards - Fame"));
			}
			
			case UtilReward.TYPE_TOKEN:
			{
				BaseSystemToken sys = SystemToken.GetInstance().getKeyById(rewards.tokens[0].itemId);
				return string.Format("{0} {1}", UtilTextFormat.FormatNumber(rewards.tokens[0].amount), sys.name);
			}
			
			case UtilReward.TYPE_CONS:
			{
				BaseSystemConsumable sys = SystemConsumable.GetInstance().getConsumableById(rewards.consumables[0].itemId);
				return string.Format("{0} {1}", UtilTextFormat.FormatNumber(rewards.consumables[0].amount), sys.name);
			}
			
			case UtilReward.TYPE_EQUIP:
			{
				BaseSystemEquipment sys = SystemEquipment.GetInstance().getEquipmentById(rewards.equipments[0].itemId);
				return string.Format("{0} {1}", UtilTextFormat.FormatNumber(1), sys.name);
			}
			
			case UtilReward.TYPE_CARD:
			{
				BaseSystemCard sys = SystemCard.GetInstance().getCardById(rewards.cards[0].itemId);
				return string.Format("{0} {1}", UtilTextFormat.FormatNumber(1), sys.name);
			}
		}
		return string.Empty;
	}
}
