using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fields mostly come in pairs. A setter-only snake_case name writes the same backing field as the
/// camelCase property. A value assigned under either name is read back through the camelCase
/// getter, and whichever assignment runs last wins.
/// </summary>
public class BaseSystemConfig
{
	public int numDownloadTips;
	public List<string> introPhases; /* Intro Tutorial sequence*/
	public List<string> constStatTypes;
	public Dictionary<string, string> equipCategories;
	public List<string> consumableCategories; /*Used to identify if the item is a consumable bought in the normal or premium shops*/

	/// <summary>
	/// Energy and condition share the ConfigEnergy shape, so adding a field there adds it to both.
	/// </summary>
	public ConfigEnergy confEnergy;
	public ConfigEnergy confCondition;
	public ConfigPreMatch confPreMatch;
	public ConfigCharExp confCharExp;
	public ConfigActivity confActivity;
	public ConfigSkillCard confSkillCards;
	public ConfigEquipments confEquipments;
	public ConfigContract confContracts;
	/// <summary>
	/// Pro and amateur clubs share the ConfigProClub shape, so a field added there applies to both.
	/// </summary>
	public ConfigProClub confProClubs; //List of ProClub related configurations
	public ConfigProClub confAmtClubs; //List of AmateurClub related configurations
	public ConfigSpirit confSpirit; /*The spirit boost that can be added to a player before a match. It should decrease to default and for that you can setup tiers.*/
	public ConfigIntroTutorial confIntroTutorial; /*The intro tutorial widget is displayed when a new player starts the game for the first time, but one more phase is added later.*/
	public ConfigPressConference confPressConference;
	public ConfigFameProgress confFameProgress;
	public ConfigInjury confInjury; /*Injured players won't be able to play in the game*/

	public Dictionary<string, int[]> confLockedFeature; /*Player won't be able to access some features until reaching a requirement. For each feature type you need to set two requirements, GEN and LEVEL */
	public string confDefaultSponsorId;

	public ConfigPremiumShop confPremiumShop;
	public ConfigDaily confDaily;
	public Dictionary<string, GoldPremiumIAPData> confGold; /*Gold, or cash is the main premium resource of the game, it is sold at the premium shop*/
	public ConfigFriends confFriends; /*Social mechanics are connected closely with Facebook*/
	public ConfigNews confNews;
	public ConfigLogin confLogin;
	public ConfigLottery confLottery;
	public ConfigShop confShop;

	public class ConfigEnergy //Condition = Stamina for match (previous: Cond)
	{
		public int min;
		public int max;
		private int _regenTime;
		private int _regenInc;
		private int _costRefill;

		/// <summary>
		/// regen_time and regenTime both write _regenTime, and only regenTime can be read back.
		/// </summary>
		public int regen_time { set { _regenTime = value;} }
		public int regenTime { get { return _regenTime; } set { _regenTime = value; } }
		public int regen_inc { set { _regenInc = value;} }
		public int regenInc { get { return _regenInc; } set { _regenInc = value; } }
		public int cost_refill { set { _costRefill = value;} }
		public int costRefill { get { return _costRefill; } set { _costRefill = value; } }
	}

	/// <summary>
	/// Every member here has a snake_case setter and a camelCase getter/setter over one private
	/// field. Renaming one without the other leaves the field at its default when set under the old
	/// name.
	/// </summary>
	public class ConfigCharExp
	{
		private int _maxLvl;
		private int _lvlupTp;
		private int _regenLvl;
		private int _regenTp;
		private int _genDynamicLimit;
		private double _genExpModStatic;
		private List<int> _expBase;
		private List<double> _genExpModDynamic;

		public int max_lvl
		{
			set
			{
				this._maxLvl = value;
			}
		}

		public int maxLvl
		{
			get
			{
				return this._maxLvl;
			}

			set
			{
				this._maxLvl = value;
			}
		}

		public int lvlup_tp
		{
			set
			{
				this._lvlupTp = value;
			}
		}

		public int lvlupTp
		{
			get
			{
				return this._lvlupTp;
			}

			set
			{
				this._lvlupTp = value;
			}
		}

		public int regen_tp
		{
			set
			{
				this._regenTp = value;
			}
		}

		public int regenTp
		{
			get
			{
				return this._regenTp;
			}

			set
			{
				this._regenTp = value;
			}
		}

		public int gen_dynamic_limit
		{
			set
			{
				_genDynamicLimit = value;
			}
		}

		public int genDynamicLimit
		{
			get
			{
				return this._genDynamicLimit;
			}

			set
			{
				this._genDynamicLimit = value;
			}
		}

		public double gen_expmod_static
		{
			set
			{
				_genExpModStatic = value;
			}
		}

		public double genExpModStatic
		{
			get
			{
				return this._genExpModStatic;
			}

			set
			{
				this._genExpModStatic = value;
			}
		}

		public int regen_lvl
		{
			set
			{
				this._regenLvl = value;
			}
		}

		public int regenLvl
		{
			get
			{
				return this._regenLvl;
			}

			set
			{
				this._regenLvl = value;
			}
		}

		/// <summary>
		/// The list is stored by reference. Callers that change the returned list change the
		/// configuration itself.
		/// </summary>
		public List<int> exp_base
		{
			set
			{
				this._expBase = value;
			}
		}

		public List<int> expBase
		{
			get
			{
				return this._expBase;
			}
			set
			{
				this._expBase = value;
			}
		}

		public List<double> gen_expmod_dynamic
		{
			set
			{
				this._genExpModDynamic = value;
			}
		}

		public List<double> genExpModDynamic
		{
			get
			{
				return this._genExpModDynamic;
			}

			set
			{
				this._genExpModDynamic = value;
			}
		}
	}

	public class ConfigActivity
	{
		public ActivityTraining training;
		public ActivityChallenge challenge;
		public ActivitySidejobs sidejobs;
	}

	public class ActivityTraining
	{
		public Dictionary<string, TrainingData> trainlist;
		public Dictionary<string, TrainingWorkload> workload;
		public Dictionary<string, TrainingWeather> weather;
		private int _limitBase;
		private int _limitLvlinc;

		public int limit_base
		{
			set
			{
				this._limitBase = value;
			}
		}

		public int limitBase
		{
			get
			{
				return this._limitBase;
			}

			set
			{
				this._limitBase = value;
			}
		}

		public int limit_lvlinc
		{
			set
			{
				this._limitLvlinc = value;
			}
		}

		public int limitLvlinc
		{
			get
			{
				return this._limitLvlinc;
			}

			set
			{
				this._limitLvlinc = value;
			}
		}
	}

	public class TrainingData
	{
		public string type;
		public string[] stat;
		public int value;
		public int cost;
		public bool premium;
	}

	public class TrainingWorkload
	{
		public int potential;
		public int cond;
		public int extend;
	}

	public class TrainingWeather
	{
		public int cond;
		public int count;
	}
	public class TrainStats
	{
		private int _costEnergy;
		private int _costCond;
		private int _costGold;
		private List<string> _typelist;

		public int cost_energy
		{
			set
			{
				this._costEnergy = value;
			}
		}

		public int costEnergy
		{
			get
			{
				return this._costEnergy;
			}

			set
			{
				this._costEnergy = value;
			}
		}

		public int cost_cond
		{
			set
			{
				this._costCond = value;
			}
		}

		public int costCond
		{
			get
			{
				return this._costCond;
			}

			set
			{
				this._costCond = value;
			}
		}

		public int cost_gold
		{
			set
			{
				this._costGold = value;
			}
		}

		public int costGold
		{
			get
			{
				return this._costGold;
			}

			set
			{
				this._costGold = value;
			}
		}

		/// <summary>
		/// typelist has no snake_case alias, so only this name reaches _typelist.
		/// </summary>
		public List<string> typelist
		{
			get
			{
				return this._typelist;
			}

			set
			{
				this._typelist = value;
			}
		}
	}

	public class ActivityChallenge
	{
		public int minDamage;
		public int limitTurns;
		public int costEnergy;
		public ChallengeRulesOpponents rulesOpponents;
		public ChallengeRulesStamina rulesStamina;
		public Dictionary<string, ChallengeSkill> skills;
		public ChallengeWeakness weakness;
		public List<ChallengeCategories> categories;

		/// <summary>
		/// These setters write the public fields directly, so the snake_case and camelCase names
		/// are two routes to one value.
		/// </summary>
		public int min_damage { set { minDamage = value;} }
		public int limit_turns { set { limitTurns = value;} }
		public int cost_energy { set { costEnergy = value;} }
		public ChallengeRulesOpponents rules_opponents { set { rulesOpponents = value;} }
		public ChallengeRulesStamina rules_stamina { set { rulesStamina = value;} }
	}

	public class ChallengeRulesOpponents
	{
		public int[] amountSkills;
		public Dictionary<string, float> damageRate;

		public int[] amount_skills { set { amountSkills = value;} }
		public Dictionary<string, float> damage_rate { set { damageRate = value;} }
	}

	public class ChallengeRulesStamina
	{

		public int amountLevel;
		public int amountGen;
		public float costActionmod;

		public int amount_level { set { amountLevel = value;} }
		public int amount_gen { set { amountGen = value;} }
		public float cost_actionmod { set { costActionmod = value;} }
	}

	public class ChallengeSkill
	{
		public string effectType;
		public string extraData;
		public float[] modpercent;

		public string effect_type { set { effectType = value;} }
		public string extra_data { set { extraData = value;} }
	}

	public class ChallengeWeakness
	{
		public float modDamage;
		public Dictionary<string, string> relations;

		public float mod_damage { set { modDamage = value;} }
	}

	public class ChallengeCategories
	{
		public string code;
		public int unlockGen;
		public Dictionary<string, ChallengeActionData> actions;

		public int unlock_gen { set { unlockGen = value;} }
	}

	public class ChallengeActionData
	{
		public string actCode;
		public string[] stats;

		public string act_code { set { actCode = value;} }
	}

	public class ActivitySidejobs
	{
		public int progress_interval;
		public float bonusScorePerLvl;
		public float rewardBonusPerLvl;
		public int bonusGoldHighScore;
		public int modNextJobLvl;
		public Dictionary<string, SideJobScoreDivider> scoreDividers;
		public List<SideJobData> sideJobList;
	}

	public class SideJobData
	{
		public string code;
		public int unlockGen;
		public int duration;
		public string scoreFactor;
		public Dictionary<string, int> cost;
		public BaseReward baseRewards;
		public SideJobExtraDetails extraDetails;
	}

	public class SideJobExtraDetails
	{
		public float modCostGen;
	}

	public class SideJobScoreDivider
	{
		public int divider;
		public int precision;
	}

	public class ConfigSkillCard
	{
		private int _maxQtyInc;
		private int _costQtyInc;
		private int _startingSlots;
		private int _maxSlots;
		private int _minRank;
		private int _maxRank;
		private int _maxExpMat;
		private int _maxEvolveMat;
		private int _addexpLevel;
		private List<int> _costUnlockSlot;
		private List<int> _addexpRank;
		private List<int> _maxLevel;
		private List<double> _modStats;
		private List<int> _cooldownDec;
		private List<int> _durationInc;
		private List<int> _maxlevelBonus;
		private List<int> _sellPrice;
		private SkillCardEvolve _evolve;
		private List<int> _expRate;

		public int maxqty_inc {set { _maxQtyInc = value; }}
		public int maxQtyInc {get { return _maxQtyInc; } set { _maxQtyInc = value; }}
		public int cost_qtyinc {set { _costQtyInc = value; }}
		public int costQtyInc {get { return _costQtyInc; } set { _costQtyInc = value; }}
		public int starting_slots {set { _startingSlots = value; }}
		public int startingSlots {get { return _startingSlots; } set { _startingSlots = value; }}
		public int max_slots {set { _maxSlots = value; }}
		public int maxSlots {get { return _maxSlots; } set { _maxSlots = value; }}
		public int min_rank {set { _minRank = value; }}
		public int minRank {get { return _minRank; } set { _minRank = value; }}
		public int max_rank {set { _maxRank = value; }}
		public int maxRank {get { return _maxRank; } set { _maxRank = value; }}
		public int max_exp_mat {set { _maxExpMat = value; }}
		public int maxExpMat {get { return _maxExpMat; } set { _maxExpMat = value; }}
		public int max_evolve_mat {set { _maxEvolveMat = value; }}
		public int maxEvolveMat {get { return _maxEvolveMat; } set { _maxEvolveMat = value; }}
		public int addexp_level {set { _addexpLevel = value; }}
		public int addexpLevel {get { return _addexpLevel; } set { _addexpLevel = value; }}
		public List<int> cost_unlockslot {set { _costUnlockSlot = value; }}
		public List<int> costUnlockSlot {get { return _costUnlockSlot; } set { _costUnlockSlot = value; }}
		public List<int> addexp_rank {set { _addexpRank = value; }}
		public List<int> addexpRank {get { return _addexpRank; } set { _addexpRank = value; }}
		public List<int> max_level {set { _maxLevel = value; }}
		public List<int> maxLevel {get { return _maxLevel; } set { _maxLevel = value; }}
		public List<double> mod_stats {set { _modStats = value; }}
		public List<double> modStats {get { return _modStats; } set { _modStats= value; }}
		public List<int> cooldown_dec {set { _cooldownDec = value; }}
		public List<int> cooldownDec {get { return _cooldownDec; } set { _cooldownDec = value; }}
		public List<int> duration_inc {set { _durationInc = value; }}
		public List<int> durationInc {get { return _durationInc; } set { _durationInc = value; }}
		public List<int> maxlevel_bonus {set { _maxlevelBonus = value; }}
		public List<int> maxlevelBonus {get { return _maxlevelBonus; } set { _maxlevelBonus = value; }}
		public List<int> sell_price {set { _sellPrice = value; }}
		public List<int> sellPrice {get { return _sellPrice; } set { _sellPrice = value; }}
		/// <summary>
		/// evolve has no snake_case alias, unlike the other members of this class.
		/// </summary>
		public SkillCardEvolve evolve {get { return _evolve; } set { _evolve = value; }}
		public List<int> exp_rate {set { _expRate = value; }}
		public List<int> expRate {get { return _expRate; } set { _expRate = value; }}

		/// <summary>
		/// Returns the cost of unlocking the next slot, given how many slots are available now. It
		/// returns 0 when there is no configured cost for that position.
		/// </summary>
		public int getUnlockSlotCost(int currAvailableSlots)
		{
			int cost = 0;
			// Costs are indexed from the first slot past the starting ones. With startingSlots 3,
			// having 3 slots reads costUnlockSlot[0] and having 4 reads costUnlockSlot[1].
			int slotPos = currAvailableSlots - startingSlots;

			// All three checks must hold. A negative position, a position past the end of
			// costUnlockSlot, or a count above maxSlots leaves cost at 0. costUnlockSlot must not
			// be null, or Count throws.
			if(slotPos >= 0 &&
			   slotPos < costUnlockSlot.Count &&
			   currAvailableSlots <= maxSlots)
			{
				cost = costUnlockSlot[slotPos];
			}

			// A 0 here cannot be told apart from a slot whose configured cost is 0.
			return cost;
		}
	}

	public class SkillCardEvolve
	{
		private List<int> _cost;
		private List<double> _basePercent;
		private List<double> _addRank;
		private List<List<double>> _addLevel;

		/// <summary>
		/// cost has no snake_case alias.
		/// </summary>
		public List<int> cost {get { return _cost; } set { _cost = value; }}
		public List<double> base_percent {set { _basePercent = value; }}
		public List<double> basePercent {get { return _basePercent; } set { _basePercent = value; }}
		public List<double> add_rank {set { _addRank= value; }}
		public List<double> addRank {get { return _addRank; } set { _addRank= value; }}
		public List<List<double>> add_level {set { _addLevel = value; }}
		public List<List<double>> addLevel {get { return _addLevel; } set { _addLevel = value; }}
	}

	public class ConfigEquipments
	{
		private int _costRepair;
		private int _minEquipLvl;
		private int _fuseMaxSlot;
		private List<int> _fuseStatInc;
		private List<double> _fuseBaseChance;
		private List<double> _fuseRankChance;
		private List<List<double>> _fuseLvlChance;
		private Dictionary<string, int> _fuseCost;
		private Dictionary<string, List<string>> _fuseElements;
		private ConfigEquipmentGrade _gradeMod;

		public int cost_repair {set { _costRepair = value;} }
		public int costRepair {get { return _costRepair; } set { _costRepair = value;} }
		public int min_equiplvl {set { _minEquipLvl = value; }}
		public int minEquipLvl {get { return _minEquipLvl; } set { _minEquipLvl = value; }}
		public int fuse_maxslot {set { _fuseMaxSlot = value; }}
		public int fuseMaxSlot {get { return _fuseMaxSlot; } set { _fuseMaxSlot = value; }}
		public Dictionary<string, int> fuse_cost {set { _fuseCost = value; }}
		public Dictionary<string, int> fuseCost {get { return _fuseCost; } set { _fuseCost = value; }}
		public List<int> fuse_statinc {set { _fuseStatInc = value; }}
		public List<int> fuseStatInc {get { return _fuseStatInc; } set { _fuseStatInc = value; }}
		public List<double> fuse_basechance {set { _fuseBaseChance = value; }}
		public List<double> fuseBaseChance {get { return _fuseBaseChance; } set { _fuseBaseChance = value; }}
		public List<double> fuse_rankchance {set { _fuseRankChance = value; }}
		public List<double> fuseRankChance {get { return _fuseRankChance; } set { _fuseRankChance = value; }}
		public List<List<double>> fuse_lvlchance {set { _fuseLvlChance = value; }}
		public List<List<double>> fuseLvlChance {get { return _fuseLvlChance; } set { _fuseLvlChance = value; }}
		public Dictionary<string, List<string>> fuse_elements {set { _fuseElements = value; }}
		public Dictionary<string, List<string>> fuseElements {get { return _fuseElements; } set { _fuseElements = value; }}
		public ConfigEquipmentGrade grade_mod {set { _gradeMod = value; }}
		public ConfigEquipmentGrade gradeMod {get { return _gradeMod; } set { _gradeMod = value; }}
	}

	public class ConfigEquipmentGrade
	{
		private List<int> _equipLvl;
		private List<int> _durability;
		private List<int> _numSlots;
		private List<double> _buyPrice;
		private List<double> _sellPrice;

		public List<int> equip_lvl {set { _equipLvl = value; }}
		public List<int> equipLvl {get { return _equipLvl; } set { _equipLvl = value; }}
		/// <summary>
		/// durability is read and written under one name only.
		/// </summary>
		public List<int> durability {get { return _durability; } set { _durability = value; }}
		public List<int> num_slots {set { _numSlots = value; }}
		public List<int> numSlots {get { return _numSlots; } set { _numSlots = value; }}
		public List<double> sell_price {set { _sellPrice = value; }}
		/// <summary>
		/// sellPrice has no setter, so sell_price is the only way to fill _sellPrice.
		/// </summary>
		public List<double> sellPrice {get { return _sellPrice; }}
		public List<double> buy_price {set { _buyPrice = value; }}
		/// <summary>
		/// buyPrice has no setter, so buy_price is the only way to fill _buyPrice.
		/// </summary>
		public List<double> buyPrice {get { return _buyPrice; }}
	}

	/*Configuration for the pro club mode*/
	public class ConfigContract
	{
		private int _numPatience;
		private List<int> _salaryRaise;
		private List<int> _patienceReduce;

		/*The number of chances a coach can have to negotiate his contract*/
		public int num_patience {set {this._numPatience = value; }}
		/// <summary>
		/// Read-only from the camelCase side. num_patience is the only way to set it.
		/// </summary>
		public int numPatience {get { return this._numPatience; }}

		/*The salary increase to be applied when accepting a negotiation*/
		public List<int> salary_raise {set {this._salaryRaise = value; }}
		/// <summary>
		/// Read-only, filled only through salary_raise.
		/// </summary>
		public List<int> salaryRaise {get { return this._salaryRaise; }}

		/*How much the patience will decrease for each negotiation*/
		public List<int> patience_reduce {set {this._patienceReduce = value; }}
		/// <summary>
		/// Read-only, filled only through patience_reduce.
		/// </summary>
		public List<int> patienceReduce {get { return this._patienceReduce; }}
	}

	/*Date configuration for the pre-match stuff*/
	public class ConfigPreMatch
	{
		public int start;
		public int end;
		public int liveend;
		public List<int> motivation;
		public List<int> boost;
		public int postponeCheck; /*Time when the character will check if the game was postponed*/
		public int postponePrepare; /*Time to display the postpone widget*/
		public int getterDelayGeneral; /*Delay to get the information for the pre-match state*/
		public int getterDelayPostpone; /*Delay to check the fixture getter for postpone*/

		public int postpone_check { set {postponeCheck = value; }}
		public int postpone_prepare { set {postponePrepare = value; }}
		public int getter_delay_general { set {getterDelayGeneral = value; }}
		public int getter_delay_postpone { set {getterDelayPostpone = value; }}
	}

	/*Configuration for the pro club mode team management*/
	public class ConfigProClub
	{
		private int _maxMembers;
		private int _numLineup;
		private int _timeDismiss;
		private int _votingLength;
		private int _intervalSuggest;
		private int _shirtNameLimit;
		private List<int> _shirtNumbers;
		private string _defaultFormation;
		private List<string> _formations;

		public int max_members { set { this._maxMembers = value; } }
		public int maxMembers { get { return this._maxMembers; } set { this._maxMembers = value; } }
		public int num_lineup { set { this._numLineup = value; } }
		public int numLineup { get { return this._numLineup; } set { this._numLineup = value; } }
		public int time_dismiss { set { this._timeDismiss = value; } }
		public int timeDismiss { get { return this._timeDismiss; } set { this._timeDismiss = value; } }
		public int voting_length { set { this._votingLength = value; } }
		public int votingLength { get { return this._votingLength; } set { this._votingLength = value; } }
		public int interval_suggest { set { this._intervalSuggest = value; } }
		public int intervalSuggest { get { return this._intervalSuggest; } set { this._intervalSuggest = value; } }
		public int shirt_name_limit { set { this._shirtNameLimit = value; } }
		public int shirtNameLimit { get { return this._shirtNameLimit; } set { this._shirtNameLimit = value; } }
		public List<int> shirt_numbers { set { this._shirtNumbers = value; } }
		public List<int> shirtNumbers { get { return this._shirtNumbers; } set { this._shirtNumbers = value; } }
		/// <summary>
		/// formations is read and written under one name only.
		/// </summary>
		public List<string> formations { get { return this._formations; } set { this._formations = value; } } /*The formations that are available and it can be seen in coach stats*/
		public string default_formation { set { this._defaultFormation = value; } }
		public string defaultFormation { get { return this._defaultFormation; } set { this._defaultFormation = value; } } /*The default formation the new character will have*/
	}

	/*Configuration relative to the spirit boost mechanic, which the player can boost his character chemistry through the FAME.*/
	public class ConfigSpirit
	{
		public int min;
		public int max;
		public float reduce_start;
		public float reduce_subs;
		public int matchboost_mod;
		public int matchboost_incr;
		public List<SpiritTiersInfo> tier_list; /*After every match the spirit will decrease and we consider the tiers in which the player is in. Default tier contains an empty data, just a playable team.*/
		public Dictionary<string, int> incr_list; /*How much the spirit will increase when using the FAME for boosting.*/

		public class SpiritTiersInfo /*After every match the spirit will decrease and we consider the tiers in which the player is in.*/
		{
			public int min;
			public string code;
		}
	}

	/*This one is more about how to create a dream team for the new player, what equipment will he have in the Hall of fame and how it works.*/
	public class ConfigIntroTutorial
	{
		public Dictionary<string, BaseReward.EquipmentReward> reqistrationEquipments; /*Equipment list in the registration tutorial, used for spirit calculations*/
		public BaseReward completionRewards; /*Rewards to be granted when the tutorial is finished, to avoid money problems with better equips for a new player.*/

		public Dictionary<string, BaseReward.EquipmentReward> reqistration_equipments { set {reqistrationEquipments = value; }}
		public BaseReward completion_rewards { set {completionRewards = value; }}
	}

	/*Configuration for the interview mechanics*/
	public class ConfigPressConference
	{
		public int interval; // After X recovery cond, each increases will allow new 1
		public int max_characters; // Max amount of chars a player can save for answers
		public string default_model; // Code of model for new chars to use
	}

	/*The fame will unlock new possibilities to the player as he reaches new levels, this is the configuration tool to it.*/
	public class ConfigFameProgress
	{
		public int maxLvl; // Max level of fame progress
		public List<int> fameTarget; // List of FAME360 targets for following levels

		public int max_lvl{ set {maxLvl = value; }}
		public List<int> fame_target{ set {fameTarget = value; }}
	}

	/*Injured players cannot play in any mode without receiving the cure.*/
	public class ConfigInjury
	{
		public int banStateLineup; // State If char is found to be injured after this match state, he cannot be sent into the lineup
		public Dictionary <int, string> states; // Dictionary for the string messages to translate the injury status on a match.
		public List<TypeData> types; // List with the appliable potential injuries at the end of the match.
		public int costRefill; // Gold cost for each cond refill

		public int ban_state_lineup{ set {banStateLineup = value; }}
		public int cost_refill { set {costRefill = value;} }

		public class TypeData
		{
			public string code; // Code for the injury
			public int maxcond; // Injury status for finding out how long the player will be injured in the future comparing with the injury duration
			public int duration; // Duration in minutes of the injury
		}
	}

	/*Friends tab configuration*/
	public class ConfigFriends
	{
		public int matchCost; // Recovery condition match cost
		public int matchCountLimit; // The amount of matches allowed to play against friends daily
		public int matchCheckBefore; // How many games before should be checked
		public int matchCheckAfter; // How many games after should be checked
		public string matchDefaultClub; // The club (ProClubSheet - ID) of the campaign to be used in 'random' match of the FB friends
		public string matchDefaultNPC; // The NPC to be used as list of 'random' players for matches against the FB friends
		public int friendLimit; //The limit of friends the player can ever have
		public int friendRequestLimit; //How many requests can be sent per time upnon refreshing for new ones (Only updatable once per day)
		public List<BaseFbReward> fbRewards;

		public int match_cost { set { matchCost = value; } }
		public int match_count_limit { set { matchCountLimit = value; } }
		public int match_check_before { set { matchCheckBefore = value; } }
		public int match_check_after { set { matchCheckAfter = value; } }
		public string match_default_club { set { matchDefaultClub = value; } }
		public string match_default_npc { set { matchDefaultNPC = value; } }
		public int friends_limit { set { friendLimit = value; } }
		public int friends_request_limit { set { friendRequestLimit = value; } }
		public List<BaseFbReward> fb_rewards{ set {fbRewards = value; }}
	}

	public class BaseFbReward
	{
		public int fbCount; // FB count required to reward 
		public BaseReward reward;
		public int fb_count { set { fbCount = value; } }
	}

	public class GoldPremiumIAPData
	{
		/// <summary>
		/// The private setters leave the snake_case setters as the only way to assign these from
		/// outside the class.
		/// </summary>
		public int baseFree { get; private set; }
		public int baseAmount { get; private set; }
		public int firstBuyModifier { get; private set; }

		public int base_free { set { this.baseFree = value;} }
		public int base_amount { set { this.baseAmount = value;} }
		public int first_buy_modifier { set { this.firstBuyModifier = value;} }
	}

	public class ConfigPremiumShop
	{
		public StarterPackage starterPackage;
		/// <summary>
		/// Keys must equal the string UtilTextFormat.GetPlatformString returns, or the starter
		/// package lookup below finds nothing for that platform.
		/// </summary>
		public Dictionary<string,List<string>> activeProducts; /*What product ids are currently active on each platform*/
		public List<DataProductCash> storeProductsCash; /*What cash packages are sold on each platform*/
		public List<DataProductIAP> storeProductsIAP; /*What iap packages are sold on each platform*/

		/// <summary>
		/// Gives the starter package product id only when the current platform lists it as active,
		/// otherwise null. starterPackage and activeProducts must both be non-null, or this throws.
		/// </summary>
		public string activeStarterPackageId
		{
			get
			{
				string pString = UtilTextFormat.GetPlatformString();
				string productName = this.starterPackage.product_id;

				// ContainsKey is checked first so a platform missing from activeProducts yields
				// null instead of a KeyNotFoundException from the indexer. IndexOf compares by
				// string equality, so the id must match exactly.
				if(this.activeProducts.ContainsKey(pString) &&
				   this.activeProducts[pString].IndexOf(productName) != -1)
				{
					return productName;
				}

				// Callers must treat null as "no starter package on this platform".
				return null;
			}
		}

		/// <summary>
		/// Looks up storeProductsIAP in order and returns the android_sku of the first entry whose
		/// product_id matches. Later duplicates are never reached. It returns null when nothing
		/// matches, or when the match has no android_sku.
		/// </summary>
		public string getProductSKU(string productId)
		{
			// storeProductsIAP must not be null, or the foreach throws.
			foreach(var storeProduct in this.storeProductsIAP)
			{
				if(storeProduct.product_id == productId)
				{
					return storeProduct.android_sku;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the first IAP entry whose product_id matches, or null. With duplicate ids, the
		/// earlier entry wins.
		/// </summary>
		public DataProductIAP getDataProductIAP(string productId)
		{
			foreach(var product in this.storeProductsIAP)
			{
				if(product.product_id == productId)
				{
					return product;
				}
			}

			return null;
		}

		/// <summary>
		/// Compares against android_sku only. An ios_sku value never matches here. It returns the
		/// first match or null.
		/// </summary>
		public DataProductIAP getDataProductIAPFromSKU(string sku)
		{
			foreach(var product in this.storeProductsIAP)
			{
				if(product.android_sku == sku)
				{
					return product;
				}
			}
			return null;
		}

		/// <summary>
		/// Same first-match-or-null rule as the IAP lookups, over storeProductsCash. That list must
		/// not be null.
		/// </summary>
		public DataProductCash getDataProductCash(string productId)
		{
			foreach(var product in this.storeProductsCash)
			{
				if(product.product_id == productId)
				{
					return product;
				}
			}
			return null;
		}

		public class StarterPackage
		{
			public string product_id;
			/// <summary>
			/// The rewards granted by the starter package whose id activeStarterPackageId returns.
			/// </summary>
			public BaseReward contents;
		}

		public class DataProductCash
		{
			public string product_id;
			public int cash; /* IAP product, cash received by purchase */
			public int base_cash; /* Cash set that amount if you didn't buy this product */
			public int base_free; /* Cash set that amount for free as well, i.e. base_free=60 so you have 130 for free */
			public int cost_gold; /* For the case when we allow user to buy Cash with Gold, which will be the cost in gold, implemented in UIComboPremiumCash */
			public string image_file; /* image url from the widget itself, GUI_ShopPremiumCash */
		}

		public class DataProductIAP
		{
			public string product_id; // Identifier needed to find the SKU and Image from this product
			public string android_sku; // SKU identifier for the iap purchase
			public string ios_sku;
			public string image_file; // Last time this image was changed, GUI_ShopPremiumCash
		}
	}

	public class ConfigDaily
	{
		public List<DailyPlayReward> playReward;

		public List<DailyPlayReward> play_reward{ set {playReward = value; }}
	}

	public class DailyPlayReward
	{
		public string dailyType; // Daily type for invoking what rwd should be granted
		public string rwdCustom; // Custom code for getting the rwd
		public int rwdLevel;
		public BaseReward rewards;

		public string daily_type{ set {dailyType = value; }}
		public string rwd_custom{ set {rwdCustom = value; }}
		public int rwd_level{ set {rwdLevel = value; }}
	}

	/*Configuration for the news tab, which will keep the player updated about the features and promotions of the game.*/
	public class ConfigNews
	{
		public List<BaseNews> newsList;
	}

	/*Configuration for the login, which is where the player receives rewards according to how many days the player played the game in sequence*/
	public class ConfigLogin
	{
		public List<LoginBonus> loginBonus;
	}

	/*The rewards according to the amount of days played*/
	public class LoginBonus
	{
		public string bonusID; // Btn_1, Btn_2...
		public string title; // Tl_1, Tl_2...
		public BaseReward rewards; // Reward_1, Reward_2...
	}

	/*The lottery is a mechanic where the player flips cards to search random rewards.*/
	public class ConfigLottery
	{
		public List<BaseSystemLottery> machineList;
	}

	/*This is intended to be a shop for GOLD.*/
	public class ConfigShop
	{
		public List<EquipShopContent> contentList;
		public int end;
		public string shopId;
	}

	/*Configuration for the internal content on GOLD Shop.*/
	public class EquipShopContent
	{
		public string itemID; // Item to sell
		public int grade; // Grade to sell for
		public bool hot;
		public int start; // Start auction (If negative, ignored)
		public int end; // End auction (If negative, ignored)
		public int discount; // % to be discounted bw 0..100
	}
}
