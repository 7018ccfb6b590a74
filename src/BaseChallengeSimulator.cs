using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turn rules of the challenge (PvP) duel, shared by the played match, the skipped match and the
/// replay that checks a recorded one. Every draw from the FSRandom is appended to the turn's
/// op_rands, so the same seed and the same calls in the same order give the same turns and rolls.
/// A turn: reset turn data, opponent picks its skills (draws) and applies them, the challenger
/// picks and applies its skills, both pick an action (the opponent by a draw), weakness
/// modifiers, then stamina cost and damage for both sides.
/// </summary>
public class BaseChallengeSimulator
{
	/// <summary>
	/// Action types, the keys of a category's actions and of the per-action dictionaries below.
	/// The three action slots follow this order.
	/// </summary>
	public static readonly string[] ATYPE_CODE = { "aggressive", "defensive", "trick" };

	/// <summary>
	/// Action codes a category maps its action types to; the order is the order of the action
	/// animation lists.
	/// </summary>
	public static readonly string[] ACTION_CODE = { "shoot", "pass", "dribble", "tackle", "block", "feint" };

	/// <summary>
	/// Skill codes in the order of the skill sequences: recover, four down skills, four up skills,
	/// cost. What a skill does comes from its config entry (effect_type, extra_data, modpercent).
	/// </summary>
	public static readonly string[] SKILL_CODE = { "recover_stamina", "down_break", "down_guard", "down_focus", "down_burst",
		"up_break", "up_guard", "up_focus", "up_burst", "cost_stamina" };

	/// <summary>
	/// Strength of a side's action against the other side's action, in the order of the damage
	/// labels and clash animations.
	/// </summary>
	public static readonly string[] WEAKNESS_CODE = { "normal", "strong", "weak" };

	private const string EFFECT_RECOVER = "recover";
	private const string EFFECT_COST = "cost";
	private const string EFFECT_UP = "up";
	private const string EFFECT_DOWN = "down";

	/// <summary>
	/// One turn as sent to the server: the challenger's action type, the indexes (into the
	/// challenger's skills at the time of use) of the skills it used, and every random roll drawn.
	/// </summary>
	public class ActionData
	{
		public string act_type;
		public List<int> used_skills = new List<int>();
		public List<int> op_rands = new List<int>();
	}

	/// <summary>
	/// One side of the duel. Damage, cost and skill lists are per turn and are reset by
	/// Helper_ResetTurnBeginningData; stamina carries over. A used skill leaves skills for
	/// turnUsedSkills, and for disabledSkill from the next turn on.
	/// </summary>
	public class VSData
	{
		public string userID;
		public string name;
		public string levelgen;

		public int initialStamina;
		public int currStamina;

		public List<BaseSystemEquipment.SkillData> skills = new List<BaseSystemEquipment.SkillData>();
		public List<BaseSystemEquipment.SkillData> turnUsedSkills = new List<BaseSystemEquipment.SkillData>();
		public List<BaseSystemEquipment.SkillData> disabledSkill = new List<BaseSystemEquipment.SkillData>();

		public Dictionary<string, int> baseDamage = new Dictionary<string, int>();
		public Dictionary<string, int> currentDamage = new Dictionary<string, int>();
		public Dictionary<string, int> turnCostStamina = new Dictionary<string, int>();

		public string turnActType;
		public string turnActStrength;
		public int turnDamage;

		// Stamina after the action cost, then after the damage taken, and both as rates of the
		// initial stamina next to the rate at the start of the action.
		public int turnStaminaSkill;
		public int turnStaminaDamage;
		public float turnSTRateBase;
		public float turnSTRateSkill;
		public float turnSTRateDamage;
	}

	#region Setup

	/// <summary>
	/// Builds one side. Damage of an action type is the sum of the side's stats the category names
	/// for it (total stats with condition for players, base stats for NPCs); stamina grows with
	/// level and generation; an action costs its damage times cost_actionmod. Players bring the
	/// skills of their equipment (by slot name), NPCs their own skill list.
	/// </summary>
	public static VSData Helper_GetVSData(BaseUserStats user, BaseSystemConfig.ActivityChallenge conf,
		Dictionary<string, BaseSystemConfig.ChallengeActionData> actions, bool isNPC)
	{
		VSData vs = new VSData();
		vs.userID = user.userID;
		vs.name = isNPC ? user.nameFirst : user.getShortName();
		vs.levelgen = string.Format(Localization.Get("0000 General - Level Gen"),
			UtilTextFormat.FormatNumber(user.level), UtilTextFormat.FormatNumber(user.generation));

		BaseStats stats = isNPC ? new BaseStats(user.baseStats) : user.getTotalStats();
		if (actions != null)
		{
			foreach (string atype in ATYPE_CODE)
			{
				BaseSystemConfig.ChallengeActionData action;
				if (actions.TryGetValue(atype, out action))
				{
					int damage = 0;
					foreach (string stat in action.stats)
					{
						damage += stats[stat];
					}
					vs.baseDamage[atype] = Mathf.Max(conf.minDamage, damage);
				}
			}
		}

		if (isNPC)
		{
			if (((BaseUserNpc)user).skills != null)
			{
				vs.skills.AddRange(((BaseUserNpc)user).skills);
			}
		}
		else
		{
			List<string> slots = new List<string>(user.equipments.Keys);
			slots.Sort(string.CompareOrdinal);
			foreach (string slot in slots)
			{
				BaseUser.UserEquipped equip = user.equipments[slot];
				if (equip != null && equip.skill != null && !string.IsNullOrEmpty(equip.skill.code))
				{
					vs.skills.Add(equip.skill);
				}
			}
		}

		vs.initialStamina = conf.rulesStamina.amountLevel * user.level + conf.rulesStamina.amountGen * user.generation;
		vs.currStamina = vs.initialStamina;
		Helper_ResetTurnBeginningData(vs, conf);
		return vs;
	}

	/// <summary>
	/// Starts a turn: skills used last turn become disabled, skill effects on damage and cost end,
	/// and the turn's action and stamina figures start from the current stamina.
	/// </summary>
	public static void Helper_ResetTurnBeginningData(VSData vs, BaseSystemConfig.ActivityChallenge conf)
	{
		vs.disabledSkill.AddRange(vs.turnUsedSkills);
		vs.turnUsedSkills.Clear();

		vs.currentDamage = new Dictionary<string, int>(vs.baseDamage);
		vs.turnCostStamina = new Dictionary<string, int>();
		foreach (KeyValuePair<string, int> pair in vs.baseDamage)
		{
			vs.turnCostStamina[pair.Key] = Mathf.CeilToInt(pair.Value * conf.rulesStamina.costActionmod);
		}

		vs.turnActType = null;
		vs.turnActStrength = null;
		vs.turnDamage = 0;
		vs.turnStaminaSkill = vs.currStamina;
		vs.turnStaminaDamage = vs.currStamina;
		vs.turnSTRateBase = getRate(vs, vs.currStamina);
		vs.turnSTRateSkill = vs.turnSTRateBase;
		vs.turnSTRateDamage = vs.turnSTRateBase;
	}

	#endregion

	#region Skills

	/// <summary>
	/// The opponent uses between amount_skills[0] and amount_skills[1] of its remaining skills,
	/// each picked by a draw.
	/// </summary>
	public static void Helper_ChooseOpponentUsedSkills(VSData op, VSData ch, FSRandom rand, ActionData actionData,
		BaseSystemConfig.ActivityChallenge conf)
	{
		int[] amount = conf.rulesOpponents.amountSkills;
		int count = draw(rand, actionData, amount[0], amount[1]);
		for (int i = 0; i < count && op.skills.Count > 0; i++)
		{
			BaseSystemEquipment.SkillData skill = op.skills[draw(rand, actionData, op.skills.Count)];
			op.skills.Remove(skill);
			op.turnUsedSkills.Add(skill);
		}
	}

	/// <summary>
	/// Records a skill the challenger picked, by its index in the remaining skills.
	/// </summary>
	public static void Helper_ChooseChallengerSkill(VSData ch, ActionData actionData, BaseSystemEquipment.SkillData skill)
	{
		actionData.used_skills.Add(ch.skills.IndexOf(skill));
		ch.skills.Remove(skill);
		ch.turnUsedSkills.Add(skill);
	}

	/// <summary>
	/// Applies a skill of self. extraType is the action type an up or down skill changed (drawn
	/// when the skill names none), extraValue the stamina recovered or the percent applied.
	/// </summary>
	public static void Helper_ApplySkill(VSData self, VSData vs, FSRandom rand, ActionData actionData,
		BaseSystemConfig.ActivityChallenge conf, BaseSystemEquipment.SkillData skill, ref string extraType, ref int extraValue)
	{
		BaseSystemConfig.ChallengeSkill confSkill = conf.skills[skill.code];
		float mod = confSkill.modpercent[skill.level];
		extraType = string.Empty;
		extraValue = Mathf.RoundToInt(mod * 100);

		switch (confSkill.effectType)
		{
		case EFFECT_RECOVER:
			int recovered = Mathf.Min(self.initialStamina, self.currStamina + Mathf.RoundToInt(self.initialStamina * mod)) - self.currStamina;
			self.currStamina += recovered;
			extraValue = recovered;
			break;
		case EFFECT_COST:
			List<string> costKeys = new List<string>(self.turnCostStamina.Keys);
			foreach (string key in costKeys)
			{
				self.turnCostStamina[key] = Mathf.CeilToInt(self.turnCostStamina[key] * (1f - mod));
			}
			break;
		case EFFECT_UP:
			extraType = getSkillTarget(confSkill, rand, actionData);
			self.currentDamage[extraType] += Mathf.CeilToInt(self.baseDamage[extraType] * mod);
			break;
		case EFFECT_DOWN:
			extraType = getSkillTarget(confSkill, rand, actionData);
			vs.currentDamage[extraType] = Mathf.Max(conf.minDamage, vs.currentDamage[extraType] - Mathf.CeilToInt(vs.baseDamage[extraType] * mod));
			break;
		}
	}

	/// <summary>
	/// Skipped turns: the challenger uses the first remaining skill worth using (a recovery only
	/// when it is not wasted), at most one a turn.
	/// </summary>
	public static void HelperClient_ChooseApplyChallengerUsedSkills(VSData ch, VSData op, FSRandom rand, ActionData actionData,
		BaseSystemConfig.ActivityChallenge conf)
	{
		foreach (BaseSystemEquipment.SkillData skill in ch.skills)
		{
			BaseSystemConfig.ChallengeSkill confSkill = conf.skills[skill.code];
			if (confSkill.effectType == EFFECT_RECOVER
				&& ch.currStamina + Mathf.RoundToInt(ch.initialStamina * confSkill.modpercent[skill.level]) > ch.initialStamina)
			{
				continue;
			}
			string extraType = string.Empty;
			int extraValue = 0;
			Helper_ChooseChallengerSkill(ch, actionData, skill);
			Helper_ApplySkill(ch, op, rand, actionData, conf, skill, ref extraType, ref extraValue);
			break;
		}
	}

	#endregion

	#region Actions

	public static void Helper_ChooseChallengerAction(VSData ch, ActionData actionData, string actType)
	{
		ch.turnActType = actType;
		actionData.act_type = actType;
	}

	/// <summary>
	/// Skipped turns: the strongest action the challenger can pay for, else the cheapest.
	/// </summary>
	public static void HelperClient_ChooseChallengerAction(VSData ch, ActionData actionData, BaseSystemConfig.ActivityChallenge conf)
	{
		string best = null;
		string cheapest = null;
		foreach (string atype in ATYPE_CODE)
		{
			if (!ch.currentDamage.ContainsKey(atype))
			{
				continue;
			}
			if (ch.turnCostStamina[atype] <= ch.currStamina && (best == null || ch.currentDamage[atype] > ch.currentDamage[best]))
			{
				best = atype;
			}
			if (cheapest == null || ch.turnCostStamina[atype] < ch.turnCostStamina[cheapest])
			{
				cheapest = atype;
			}
		}
		Helper_ChooseChallengerAction(ch, actionData, best ?? cheapest);
	}

	/// <summary>
	/// The opponent ranks its actions by current damage and draws one with the rates of
	/// damage_rate ("high", "mid", "low").
	/// </summary>
	public static void Helper_ChooseOpponentAction(VSData op, FSRandom rand, ActionData actionData, BaseSystemConfig.ActivityChallenge conf)
	{
		List<string> ranked = new List<string>();
		foreach (string atype in ATYPE_CODE)
		{
			if (op.currentDamage.ContainsKey(atype))
			{
				ranked.Add(atype);
			}
		}
		// Stable order: equal damage keeps the ATYPE_CODE order.
		ranked.Sort(delegate(string a, string b) {
			int cmp = op.currentDamage[b].CompareTo(op.currentDamage[a]);
			return cmp != 0 ? cmp : System.Array.IndexOf(ATYPE_CODE, a).CompareTo(System.Array.IndexOf(ATYPE_CODE, b));
		});

		string[] rankKeys = { "high", "mid", "low" };
		int roll = draw(rand, actionData, 100);
		int index = ranked.Count - 1;
		float limit = 0;
		for (int i = 0; i < ranked.Count && i < rankKeys.Length; i++)
		{
			float rate;
			if (conf.rulesOpponents.damageRate.TryGetValue(rankKeys[i], out rate))
			{
				limit += rate * 100f;
			}
			if (roll < limit)
			{
				index = i;
				break;
			}
		}
		op.turnActType = ranked[index];
	}

	/// <summary>
	/// Sets the strength of self's action against vs's action (relations: an action type beats
	/// the type it maps to) and the damage self deals this turn: mod_damage more when strong, less
	/// when weak, never under min_damage.
	/// </summary>
	public static void Helper_ApplyActionWeaknessMod(VSData self, VSData vs, BaseSystemConfig.ActivityChallenge conf)
	{
		Dictionary<string, string> relations = conf.weakness.relations;
		string beaten;
		float damage = self.currentDamage[self.turnActType];
		if (relations.TryGetValue(self.turnActType, out beaten) && beaten == vs.turnActType)
		{
			self.turnActStrength = WEAKNESS_CODE[1];
			damage *= 1f + conf.weakness.modDamage;
		}
		else if (relations.TryGetValue(vs.turnActType, out beaten) && beaten == self.turnActType)
		{
			self.turnActStrength = WEAKNESS_CODE[2];
			damage *= 1f - conf.weakness.modDamage;
		}
		else
		{
			self.turnActStrength = WEAKNESS_CODE[0];
		}
		self.turnDamage = Mathf.Max(conf.minDamage, Mathf.RoundToInt(damage));
	}

	/// <summary>
	/// Self pays its action's stamina cost, then takes the damage vs deals.
	/// </summary>
	public static void Helper_ApplyStaminaAndDamageCosts(VSData self, VSData vs)
	{
		self.turnSTRateBase = getRate(self, self.currStamina);
		self.turnStaminaSkill = Mathf.Max(0, self.currStamina - self.turnCostStamina[self.turnActType]);
		self.turnStaminaDamage = Mathf.Max(0, self.turnStaminaSkill - vs.turnDamage);
		self.turnSTRateSkill = getRate(self, self.turnStaminaSkill);
		self.turnSTRateDamage = getRate(self, self.turnStaminaDamage);
		self.currStamina = self.turnStaminaDamage;
	}

	#endregion

	#region Helpers

	/// <summary>
	/// The action type an up or down skill acts on: the one in extra_data, or a drawn one.
	/// </summary>
	private static string getSkillTarget(BaseSystemConfig.ChallengeSkill confSkill, FSRandom rand, ActionData actionData)
	{
		if (!string.IsNullOrEmpty(confSkill.extraData))
		{
			return confSkill.extraData;
		}
		return ATYPE_CODE[draw(rand, actionData, ATYPE_CODE.Length)];
	}

	/// <summary>
	/// A value in [0, maxVal), recorded.
	/// </summary>
	private static int draw(FSRandom rand, ActionData actionData, int maxVal)
	{
		int value = rand.next(maxVal);
		actionData.op_rands.Add(value);
		return value;
	}

	/// <summary>
	/// A value in [minVal, maxVal], both included, recorded.
	/// </summary>
	private static int draw(FSRandom rand, ActionData actionData, int minVal, int maxVal)
	{
		int value = rand.next(minVal, maxVal);
		actionData.op_rands.Add(value);
		return value;
	}

	private static float getRate(VSData vs, int stamina)
	{
		return vs.initialStamina > 0 ? (float)stamina / (float)vs.initialStamina : 0f;
	}

	#endregion
}
