/*
 * Performs skill-card actions on the client's user data first and then sends the matching request.
 * Each action returns a JObject whose "error" field is "#0" on success or another code on failure.
 * Using a card starts its cooldown and places it in the active slot queue, while selling,
 * inventory expansion and slot unlocking change cash, gold or slots. The remaining methods compute
 * prices, experience, evolve chance, evolve cost and playstyle sprite names from the skill-card
 * config. The config and user are cached in a lazily created singleton that Destroy clears.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

// This class perform the card related action (such as using the card)
//  And also, sending request to server necessary
//  
public class SkillCardAction
{
	private static SkillCardAction Instance;
	private BaseSystemConfig systemConfig;
	private UserSelf user;
	
	public SkillCardAction() : base()
	{
		systemConfig = SystemConfig.GetInstance().config;
		user = UserSelf.GetInstance();
	}
	
	/*****************************
	 * Static Getter/Destroyer Methods *
	 *****************************/
	public static SkillCardAction GetInstance()
	{
		if (Instance == null)
			Instance = new SkillCardAction();
		
		return Instance;
	}
	
	/// <summary>
	/// Clearing Instance makes the next GetInstance build a new object that fetches the config and
	/// user instances again.
	/// </summary>
	public static void Destroy()
	{
		Instance = null;
	}
	
	/*****************
	 * Action Methods *
	 *****************/	
	// E.g: id of the card current selected in card inventory list
	public JObject useSkillCard(string cardID, string uidx)
	{
		JObject result = new JObject();
		
		int currTime = UtilTime.GetCurrentTimestamp();
		int cardLen = user.userCards.Count;
		
		// Refuses any card use while the inventory holds more cards than maxCardQty.
		if (cardLen > user.maxCardQty)
		{
			result["error"] = "#7012";
			return result;
		}
		
		// obtain info about selected card
		BaseUserSelf.UserCard card = null;
		for (int i = 0; i < cardLen; i++)
		{
			BaseUserSelf.UserCard itemCard = user.userCards[i];
			// Matches both itemID and uidx, and only a card whose availTime has been reached; a
			// card still cooling down counts as not found.
			if (itemCard.itemID == cardID && itemCard.uidx == uidx && itemCard.availTime <= currTime)
			{
				// cool down immediately
				user.userCards[i].availTime = currTime + (itemCard.cooldown * 60);
				
				card = user.userCards[i];
				break;
			}
		}
		
		if (card == null)
		{
			result["error"] = "#1002";
			return result;
		}

		int cardActiveSlotLen = user.cardSlots.Count;
		int freeSlots = 0;
		int activeSlots = 0;
		// Counts unlocked (available) slots and slots holding an active card; more active than
		// unlocked is rejected below.
		for (int i = 0; i < cardActiveSlotLen; i++)
		{
			if (user.cardSlots[i].available == true)
				++freeSlots;
			if (user.cardSlots[i].active == true)
				++activeSlots;
		}
		
		if (activeSlots > freeSlots)
		{
			result["error"] = "#1002";
			return result;
		}
		
		BaseUser.UserCardSlotsDetail details = new BaseUser.UserCardSlotsDetail();
		details.itemID = cardID;
		details.uidx = uidx;
		details.name = card.name;
		details.level = card.level;
		details.effStats = new BaseStats(card.totalStats);
		details.playstyle = new BasePlaystyle(card.playstyle);
		// add time for kicking in
		details.activeTime = currTime + (card.duration * 60);
		
		BaseUser.UserCardSlot cardSlot = new BaseUser.UserCardSlot();
		cardSlot.available = true;
		cardSlot.active = true;
		cardSlot.details = details;
		
		// insert card in queue
		int placedSlot = -1;
		// With free capacity the card goes into the first slot after the active ones. When the
		// slots are full, e.g. 3 available and 3 active, slot 0 is removed and the new card is
		// inserted at index 2, so the oldest active card drops out and the new one goes last.
		if (activeSlots < freeSlots)
		{
			user.cardSlots[activeSlots] = cardSlot;
			placedSlot = activeSlots;
		}
		else
		{
			// remove first element in queue
			user.cardSlots.RemoveAt(0);
			// add the new card activated to the end element
			user.cardSlots.Insert(activeSlots - 1, cardSlot);
			placedSlot = activeSlots - 1;
		}
		
		// Recomputed after the slots change so it reflects the newly placed card.
		user.recPos = user.getRecPos();

		// get excited
		user.modifySpirit(user.getSpiritIncrAmount("card.useskillcard"));

		ChallengeDataGetter.GetInstance().invalidateRefreshTime();
		
		// send to server
		CardRequestHandler.UseSkillCard(cardID, uidx, card.level, card.rank);
		
		// quest checker
		UserPersistence.GetInstance().tutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_USE_SKILL_CARD);
		
		result["slot"] = placedSlot;
		result["error"] = "#0";
		return result;
	}
	
	public JObject sellCards(List<BaseUserSelf.UserCard> cards)
	{
		JObject result = new JObject();
		BaseSystemConfig.ConfigSkillCard cardConfig = systemConfig.confSkillCards;
		List<int> cardPrice = cardConfig.sellPrice;
		// A null or empty list is rejected before any card is touched.
		if (cards == null || cards.Count == 0)
		{
			result["error"] = "#1001";
			return result;
		}
		
		// Every card is checked for existence first, so a missing card fails before any card is
		// taken.
		foreach (BaseUserSelf.UserCard card in cards)
		{
			if (user.getCard(card.itemID, card.uidx) == null)
			{
				result["error"] = "#1002";
				return result;
			}
		}
		
		// calculate earned cash for sales
		int earnedCash = 0;
		foreach (BaseUserSelf.UserCard card in cards)
		{
			BaseUserSelf.UserCard takenCard = user.takeCard(card.itemID, card.uidx);
			if (takenCard == null)
			{
				result["error"] = "#1002";
				return result;
			}
			
			// Card rank is the index into the sellPrice list, e.g. ranks 0 and 2 earn sellPrice[0]
			// + sellPrice[2].
			int index = takenCard.rank;
			
			earnedCash += cardPrice[index];
		}
		
		// earn cash!
		user.modifyCash(earnedCash);
		
		// send to server
		CardRequestHandler.SellCards(cards);
		
		result["error"] = "#0";
		return result;
	}
	
	public JObject expandMaxCardQty()
	{
		JObject result = new JObject();
		BaseSystemConfig.ConfigSkillCard cardConfig = systemConfig.confSkillCards;
		int maxQtyIncrement = cardConfig.maxQtyInc;
		int costIncrement = cardConfig.costQtyInc;
		
		// expand
		user.maxCardQty += maxQtyIncrement;
		user.modifyGold(-costIncrement, "Expand Card Inventory");
		
		UtilAnalytics.TrackCustomEvent(new DeltaDNA.GameEvent("expandCardInventory")
			.AddParam("virtualCurrencyAmount", costIncrement));
		
		// send to server
		CardRequestHandler.ExpandMaxCardQty();

		// result
		result["error"] = "#0";
		return result;
	}


	public JObject unlockCardSlot(int unlockedIdx, int costUnlock)
	{
		JObject result = new JObject();

		// activate the slot on client
		user.cardSlots[unlockedIdx].available = true;
		user.modifyGold(-costUnlock, "Unlock Card Slot");

		// analytics
		UtilAnalytics.TrackCustomEvent(new DeltaDNA.GameEvent("unlockCardActiveSlot").AddParam("virtualCurrencyAmount", costUnlock));

		// send to server
		CardRequestHandler.UnlockCardSlot();

		// result
		result["error"] = "#0";
		return result;
	}

	// Get info
	public int getSellPrice(BaseUserSelf.UserCard card)
	{
		List<BaseUserSelf.UserCard> cards = new List<BaseUserSelf.UserCard>();
		cards.Add(card);
		return getSellPrice(cards);
	}

	/// <summary>
	/// Same rank-indexed sum as sellCards, without taking any card.
	/// </summary>
	public int getSellPrice(List<BaseUserSelf.UserCard> cards)
	{
		BaseSystemConfig.ConfigSkillCard cardConfig = systemConfig.confSkillCards;
		List<int> cardPrice = cardConfig.sellPrice;
		int earnedCash = 0;
		
		foreach (BaseUserSelf.UserCard card in cards)
		{
			int index = card.rank;
			earnedCash += cardPrice[index];
		}
		return earnedCash;
	}
	
	public int getMaxCardLevel(int rank)
	{
		BaseSystemConfig.ConfigSkillCard cardConfig = systemConfig.confSkillCards;
		return cardConfig.maxLevel[rank];
	}
	
	public int getMaterialExp(List<BaseUserSelf.UserCard> materials)
	{
		BaseSystemConfig.ConfigSkillCard cardConfig = systemConfig.confSkillCards;
		int materialsExp = 0;
		// For each material card, compute base increment from rank, plus level bonus
		if (materials == null)
			return 0;
		
		// Each material adds addexpRank[rank] + its level + addexpLevel, with rank and level read
		// from the user's own copy of the card.
		for (int i = 0; i < materials.Count; i++)
		{
			// Must fetch remaining level info from user
			BaseUserSelf.UserCard materialSample = user.getCard(materials[i].itemID, materials[i].uidx);
			int expLevelIncrement = cardConfig.addexpRank[materialSample.rank] + materialSample.level + cardConfig.addexpLevel;
			materialsExp += expLevelIncrement;
		}
		
		return materialsExp;
	}
	
	public float getMaterialRate(List<BaseUserSelf.UserCard> materials)
	{
		BaseSystemConfig.ConfigSkillCard cardConfig = systemConfig.confSkillCards;
		float increment = 0.0f;
		
		if (materials == null)
			return 0.0f;
		
		for (int i = 0; i < materials.Count; i++)
		{
			BaseUserSelf.UserCard materialSample = materials[i];
			// Starts from the rank rate and adds the bonus of the first addLevel row whose range
			// [0]..[1] contains the level; if no row matches, only the rank rate counts.
			double incrementRate = cardConfig.evolve.addRank[materialSample.rank];
			
			foreach (List<double> rateLevels in cardConfig.evolve.addLevel)
			{
				// list rateLevel[0] == min, rateLevel[1] == max level
				if (materialSample.level >= (int)rateLevels[0] && materialSample.level <= (int)rateLevels[1])
				{
					incrementRate += rateLevels[2];
					break;
				}
			}

			increment += (float)incrementRate;
		}
		
		return increment;
	}
	
	public float getEvolveChance(BaseUserSelf.UserCard card, List<BaseUserSelf.UserCard> materials)
	{
		BaseSystemConfig.ConfigSkillCard cardConfig = systemConfig.confSkillCards;
		
		// Required variables
		float baseChance = (float)cardConfig.evolve.basePercent[card.rank + 1];
		float finalChance = baseChance + getMaterialRate(materials);
		
		return finalChance;
	}
	
	public int getExpRate(int level)
	{
		BaseSystemConfig.ConfigSkillCard cardConfig = systemConfig.confSkillCards;
		// Level indexes expRate directly; a level past the end gives 0.
		return level < cardConfig.expRate.Count ? cardConfig.expRate[level] : 0; 
	}
	
	public int getExpToNextLevel(int rank, int level, int exp)
	{
		BaseSystemConfig.ConfigSkillCard cardConfig = systemConfig.confSkillCards;
		
		// maximum level already
		if (cardConfig.expRate.Count <= level + 1 || level == getMaxCardLevel(rank))
			return 0;
		
		int nextLevelExpRate = getExpRate(level + 1); 
		// Experience still needed, e.g. expRate[level + 1] = 500 and exp 320 give 180.
		int exprToNextLevel = nextLevelExpRate - exp;

		return exprToNextLevel;
	}

	public int getExpToNextLevel(BaseUserSelf.UserCard card)
	{
		return getExpToNextLevel(card.rank, card.level, card.experience);
	}
	
	public int getEvolveCost(BaseUserSelf.UserCard card)
	{
		BaseSystemConfig.ConfigSkillCard cardConfig = systemConfig.confSkillCards;
		// Priced at the target rank (rank + 1); 0 when the config has no cost for that rank.
		if (cardConfig.evolve.cost.Count <= card.rank + 1)
			return 0;
		
		int cost = cardConfig.evolve.cost[card.rank + 1];
		return cost;
	}
	
	public List<string> getPlaystyleSpriteName(BasePlaystyle playstyle)
	{
		return getPlaystyleSpriteName(playstyle, true);
	}
	public List<string> getPlaystyleSpriteName(BasePlaystyle playstyle, bool skipDefault)
	{
		string[] playstyles = BasePlaystyle.PlaystyleString;
		string[][] opts = BasePlaystyle.PlaystyleOption;
		int[] playstyleIndex = playstyle.getCurrentPlaystyleIndex();
		
		List<string> outputSpriteList = new List<string>();
		// Walks the six playstyle types; with skipDefault, types whose value is 0 are left out,
		// and each kept type gives "general_ps_{type}_{option}" for its current option index.
		for (int i = 0; i < 6; i++)
		{
			int typeLevel = playstyleIndex[i];
			string type = playstyles[i];
			
			if (skipDefault && playstyle[type] == 0)
				continue;
			
			string level = opts[i][typeLevel];
			string spriteName = string.Format("general_ps_{0}_{1}", type, level);
			outputSpriteList.Add(spriteName);
		}
		return outputSpriteList;
	}
}
