/*
 * Validates and applies equipment changes on the local user: equip, unequip, sell and repair. Each
 * successful change is then passed to EquipmentRequestHandler. Every public operation returns a
 * JObject whose "error" field is "#0" on success, "#1001" for an empty sell list, or "#1002" for
 * the other failures, such as an item that cannot be found, too low a level or too little gold. An
 * item's category comes from the fourth character of its item ID, looked up in the config's
 * equipCategories map. The class also supplies sell-price, repair-cost and fuse cost and chance
 * helpers for the UI.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class EquipmentAction
{
	/// <summary>
	/// Cached shared instance, null until the first GetInstance call and again after Destroy.
	/// </summary>
	private static EquipmentAction Instance;
	// static values
	public static readonly string[] CategoryList = new string[]
	{
		"head", "shirt", "shorts", "socks", "shoes", "acc"
	};
	/// <summary>
	/// Seven element names whose order matters: EquipmentDetailLarge.refreshStats colours
	/// elementSprites[i] by ElementList[i], so the sprite list must not be longer than this array.
	/// </summary>
	public static readonly string[] ElementList = new string[]
	{
		"courage", "passion", "intelligent", "spirit", "loyalty", "composure", "wickedness"
	};
	// config values
	private BaseSystemConfig systemConfig;
	// user values
	private UserSelf user;


	/// <summary>
	/// Config and user references are read once here, so a new user or config object is only seen
	/// after Destroy and a fresh GetInstance.
	/// </summary>
	public EquipmentAction ()
	{
		// config values
		systemConfig = SystemConfig.GetInstance().config;
		// user values
		user = UserSelf.GetInstance();
	}
	
	public static EquipmentAction GetInstance()
	{
		if (Instance == null) {
			Instance = new EquipmentAction();
		}
		
		return Instance;
	}
	
	public static void Destroy()
	{
		// Dropping the cache makes the next GetInstance build a new instance that re-reads the
		// config and user.
		Instance = null;
	}
	
	// public methods
	public JObject useEquipment(string itemID, string uidx)
	{
		JObject ret = new JObject();
		
		// check existence and get equipment
		BaseUserSelf.UserEquipment ueqp = null;
		// The category key is the single character at index 3 of itemID, so any ID shorter than
		// four characters makes Substring throw.
		string ctg = systemConfig.equipCategories[itemID.Substring(3, 1)];
		// Both itemID and uidx must match, because several owned copies of the same item are told
		// apart only by uidx.
		foreach (BaseUserSelf.UserEquipment eqp in user.userEquipments[ctg]) {
			if (eqp.itemID == itemID && eqp.uidx == uidx) {
				ueqp = eqp;
				break;
			}
		}
		if (ueqp == null) {
			ret["error"] = "#1002";
			return ret;
		}
		
		// A level shortfall returns the same "#1002" as a missing item, so callers cannot tell the
		// two cases apart.
		if (user.level < ueqp.equipLvl) {
			ret["error"] = "#1002";
			return ret;
		}
		
		// equip item
		BaseUser.UserEquipped user_equip = new BaseUser.UserEquipped ();
		// Builds the equipped snapshot from the owned item; durability and maxDurr are not carried
		// into it.
		user_equip.itemID = itemID;
		user_equip.uidx = uidx;
		user_equip.grade = ueqp.grade;
		user_equip.numUsedSlot = ueqp.numUsedSlot;
		user_equip.totalStats = ueqp.totalStats;
		
		user_equip.skill = ueqp.skill;
				
		// Each category holds one equipped item, so this replaces whatever was equipped in that
		// slot.
		user.equipments[ctg] = user_equip;
		
		// update rec positioning
		user.recPos = user.getRecPos();
		
		// invalidate Challenge refresh time
		ChallengeDataGetter.GetInstance().invalidateRefreshTime();

		// The server request is sent only after the local state, recPos and the challenge refresh
		// time have been updated.
		EquipmentRequestHandler.UseEquipment(itemID, uidx, ctg, ueqp.grade);
		
		ret["error"] = "#0";
		return ret;
	}
	
	/// <summary>
	/// Only checks that the category key exists, so a slot already set to null passes and is set to
	/// null again.
	/// </summary>
	public JObject removeEquipment(string category)
	{
		JObject ret = new JObject();
		
		// check existence
		if (!user.equipments.ContainsKey(category)) {
			ret["error"] = "#1002";
			return ret;
		}
		
		// unequip item
		user.equipments[category] = null;
		
		// update recpos
		user.recPos = user.getRecPos();
		
		// invalidate Challenge refresh time
		ChallengeDataGetter.GetInstance().invalidateRefreshTime();

		EquipmentRequestHandler.RemoveEquipment(category);
		
		ret["error"] = "#0";
		return ret;
	}
	
	// param is List<UserEquipment> to sell
	public JObject sellEquipments(List<BaseUserSelf.UserEquipment> equipments)
	{
		JObject ret = new JObject();
		
		// A null or empty list returns "#1001" before anything is checked or changed.
		if (equipments == null || equipments.Count == 0) {
			ret["error"] = "#1001";
			return ret;
		}
		
		// The first pass checks that every item exists before any item is taken, so an unknown
		// item leaves the inventory unchanged.
		foreach (BaseUserSelf.UserEquipment ueq in equipments) {
			if (user.getEquipment(ueq.itemID, ueq.uidx) == null) {
				ret["error"] = "#1002";
				return ret;
			}
		}
		
		foreach (BaseUserSelf.UserEquipment ueq in equipments) {
			BaseUserSelf.UserEquipment eqp = user.takeEquipment(ueq.itemID, ueq.uidx);
			if (eqp == null) {
				ret["error"] = "#1002";
				return ret;
			}
		}
		
		// Price comes from the grades in the passed list; e.g. items selling for 100 and 250
		// credit 350 cash.
		int price = getSellPrice(equipments);
		user.modifyCash(price);
		
		EquipmentRequestHandler.SellEquipments(equipments);
		
		ret["error"] = "#0";
		return ret;
	}
	
	public JObject repairEquipment(string itemID, string uidx)
	{
		JObject ret = new JObject();
		
		string ctg = systemConfig.equipCategories[itemID.Substring(3, 1)];
		
		// Cost per missing durability point; e.g. maxDurr 50, durability 30, costRepair 10 gives
		// dmg 20 and goldNeed 200.
		int repCost = systemConfig.confEquipments.costRepair;
		BaseUserSelf.UserEquipment eqp = null;
		int dmg = 0, goldNeed = 0;
		foreach (BaseUserSelf.UserEquipment e in user.userEquipments[ctg]) {
			if (e.itemID == itemID && e.uidx == uidx) {
				eqp = e;
				dmg = eqp.maxDurr - eqp.durability;
				goldNeed = dmg * repCost;
				break;
			}
		}
		// An item at full durability costs 0 gold and still passes this check if it is found.
		if (eqp == null || user.gold < goldNeed) {
			ret["error"] = "#1002";
			return ret;
		}
		
		// fixAmount equals dmg and is what the server request receives.
		int fixAmount = eqp.maxDurr - eqp.durability;
		eqp.durability = eqp.maxDurr;
		user.modifyGold(-goldNeed, "Repair Equipments");
		
		EquipmentRequestHandler.RepairEquipment(itemID, uidx, ctg, fixAmount);
		
		ret["error"] = "#0";
		return ret;
	}

	// util methods
	public int getSellPrice(List<BaseUserSelf.UserEquipment> equipments)
	{
        if (equipments == null || equipments.Count == 0) return 0;

        int total = 0;
		SystemEquipment se = SystemEquipment.GetInstance();

		// Sums each item's grade-dependent sell price from its system definition.
		foreach (BaseUserSelf.UserEquipment eq in equipments)
			total += se.getEquipmentById(eq.itemID).getSellPriceFromGrade(eq.grade);

		return total;
	}

    /// <summary>
    /// Same per-point formula as repairEquipment, used to show the cost without changing anything.
    /// </summary>
    public int getRepairCost(BaseUserSelf.UserEquipment equipment)
    {
        int repCost = systemConfig.confEquipments.costRepair;
        int dmg = equipment.maxDurr - equipment.durability;
        int goldNeed = dmg * repCost;
        
        return goldNeed;
    }
	
	public string getEquipmentCategory(string itemID)
	{
		string ctg = systemConfig.equipCategories[itemID.Substring(3, 1)];
		return ctg;
	}

	/// <summary>
	/// Compares only uidx within the derived category, while isEquipmentEquipped below also
	/// compares itemID.
	/// </summary>
	public bool isEquipmentEquippedFast(string itemID, string uidx)
	{
		string ctg = systemConfig.equipCategories[itemID.Substring(3, 1)];
		if (!user.equipments.ContainsKey(ctg)) return false;
		if (user.equipments[ctg] == null) return false;
		if (user.equipments[ctg].uidx == uidx) return true;
		return false;
	}
	
	public bool isEquipmentEquipped(string itemID, string uidx)
	{
		string ctg = systemConfig.equipCategories[itemID.Substring(3, 1)];
		if (!user.equipments.ContainsKey(ctg)) return false;
		if (user.equipments[ctg] == null) return false;
		if (user.equipments[ctg].itemID == itemID && 
			user.equipments[ctg].uidx == uidx) return true;
		return false;
	}
	
	// fuse methods
	public int getFuseCost(int targetSlot, int equipLevel, int equipGrade)
	{
		Dictionary<string, int> fc = systemConfig.confEquipments.fuseCost;
		// E.g. targetSlot 2, grade 3, fc["grade"] 100, level 4, fc["level"] 50 gives 2*3*100 +
		// 4*50 = 800; both keys must exist in fuseCost.
		int cost = (targetSlot * equipGrade * fc["grade"]) + (equipLevel * fc["level"]);
		return cost;
	}
	
	/// <summary>
	/// Durability lost by a fuse equals the target slot number.
	/// </summary>
	public int getFuseDurabilityLost(int targetSlot)
	{
		return targetSlot;
	}
	
	/// <summary>
	/// Adds up each card's rank chance plus the bonus from the first fuseLvlChance entry [minLevel,
	/// maxLevel, bonus] whose inclusive range holds the card's level; e.g. rank chance 0.1 and
	/// level 15 in [10, 19, 0.05] give 0.15; null or empty lists give 0.
	/// </summary>
	public float getMaterialChance(List<BaseUserSelf.UserCard> materials)
	{
		BaseSystemConfig.ConfigEquipments cfg = systemConfig.confEquipments;
		float chance = 0;
		
		if (materials == null) {
			return chance;
		}
		
		for (int i = 0; i < materials.Count; i++) {
			BaseUserSelf.UserCard card = materials[i];
			float cardChance = (float)cfg.fuseRankChance[card.rank];
			
			foreach (List<double> lChance in cfg.fuseLvlChance) {
				if (card.level >= (int)lChance[0] && card.level <= (int)lChance[1]) {
					cardChance += (float)lChance[2];
					break;
				}
			}
			
			chance += cardChance;
		}

		return chance;
	}
	
	public float getFuseChance(BaseUserSelf.UserEquipment equipment, List<BaseUserSelf.UserCard> materials)
	{
		BaseSystemConfig.ConfigEquipments cfg = systemConfig.confEquipments;
		// The base chance is indexed by the next slot to fill, so an item with no used slots reads
		// fuseBaseChance[1]; the sum with the material chance is not capped.
		float chance = (float)cfg.fuseBaseChance[equipment.numUsedSlot+1];
		
		float mchance = getMaterialChance(materials);
		
		chance = chance + mchance;
		return chance;
	}
	
	// get fuse increase of an element
	public List<string> getIncStat(string element)
	{
		BaseSystemConfig.ConfigEquipments cfg = systemConfig.confEquipments;
		// Returns the config's own list for the element, or null when the element has no fuse
		// entry.
		if (cfg.fuseElements.ContainsKey(element)) {
			return cfg.fuseElements[element];
		}
		
		return null;
	}
}
