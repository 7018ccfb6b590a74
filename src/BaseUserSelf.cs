/*
 * Holds the signed-in player's full client-side state: it extends the overview profile with
 * currencies, inventories (equipment, cards, consumables, tokens), quests, contract, mail, gifts,
 * news and friends. syncDataWithJSON replaces whole sections from server JSON, and the collection
 * name picks the section. The modify, add and take methods then change that state locally. Most of
 * them read limits or catalog data from the SystemConfig, SystemConsumable, SystemToken and
 * SystemEquipment singletons, and some also notify the home hub or the challenge data getter.
 * claimRewards chains the separate changes into a single reward grant. The nested classes are the
 * shapes that Newtonsoft's ToObject fills, and their snake_case write-only setters route JSON keys
 * onto camelCase fields.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Fields such as userID, energy, condition, spirit, level, generation and cardSlots, which are
/// assigned below but not declared here, come from BaseUserOverview.
/// </summary>
public class BaseUserSelf : BaseUserOverview 
{
    // User variables ---------------------------------------------------------
    public string nameShirt                         = null;
    /// <summary>
    /// Set from "last_regen" in the chardata section. Nothing in this class reads it.
    /// </summary>
    public int lastRegen                            = 0;
    /// <summary>
    /// Running total that addExperience compares against the per-level thresholds. It is not reset
    /// when the player levels up.
    /// </summary>
    public int experience                           = 0;
    /// <summary>
    /// Only ever raised, by modifyReputation. Reputation can fall, but this level never does.
    /// </summary>
    public int fameLevel                            = 0;
    public int cash                                 = 0;
    public int gold                                 = 0;
    /// <summary>
    /// Increased by lvlupTp for each level gained in addExperience.
    /// </summary>
    public int trainPoints                          = 0;
    public int maxCardQty                           = 0;
    /// <summary>
    /// Starts null, but the constructor replaces it with an empty instance. A chardata sync later
    /// overwrites it.
    /// </summary>
    public UserExtraData extraData                  = null;
    
    /// <summary>
    /// Like extraData, the constructor gives it a default instance until chardata supplies the
    /// server's value.
    /// </summary>
    public UserSpiritReduce spiritReduce            = null;

    /// <summary>
    /// Created empty, so its firstTimes list stays null until a chardata sync deserializes it.
    /// hasPurchased and AddFirstTime both need that list to be set.
    /// </summary>
    public UserPurchasesData purchasesData = new UserPurchasesData();
    
    // Equipments -------------------------------------------------------------
    public int equipmentCounter                 = 0;
    /// <summary>
    /// Keyed by equipment category ID. The lists under these keys are what takeEquipment removes
    /// from and claimRewards adds to.
    /// </summary>
    public Dictionary<string, List<UserEquipment>> userEquipments = new Dictionary<string, List<UserEquipment>>();
    
    // Cards ------------------------------------------------------------------
    public int cardCounter      = 0;
    /// <summary>
    /// Cards are told apart by the itemID plus uidx pair, which takeCard matches on.
    /// </summary>
    public List<UserCard> userCards                 = new List<UserCard>();
        
    // Consumables ------------------------------------------------------------
    public List<UserConsumable> userConsumables     = new List<UserConsumable>();
    
    // Tokens -----------------------------------------------------------------
    public List<UserToken> userTokens               = new List<UserToken>();
    
    // Quests -----------------------------------------------------------------
    public string currCityID                        = null;
    public string currCityName                      = null;
    /// <summary>
    /// One QuestCity per key of the JSON "progress" object.
    /// </summary>
    public Dictionary<string, QuestCity> progress   = new Dictionary<string, QuestCity>();
    /// <summary>
    /// Side-job records, replaced by both the quests and sidejob syncs.
    /// </summary>
    public Dictionary<string, QuestSidejob> recordjobs = new Dictionary<string, QuestSidejob>();
    /// <summary>
    /// Replaced together with recordjobs by the quests and sidejob syncs.
    /// </summary>
    public List<QuestActiveJob> activejobs          = new List<QuestActiveJob>();
    /// <summary>
    /// Starts as an empty object whose lists are null. The quests and routinequests syncs replace
    /// it.
    /// </summary>
    public QuestRoutine routinequests               = new QuestRoutine();
    /// <summary>
    /// Replaced by both the quests and sponsor syncs, so either one refreshes it.
    /// </summary>
    public QuestSponsor sponsor                     = new QuestSponsor();
    
    // Contract ---------------------------------------------------------------
    public UserContract contract                    = null;
    public UserInfoNews infoNews                    = null;
    public List<UserNegotiation> negotiations       = new List<UserNegotiation>();
    
    // Mails ------------------------------------------------------------------
    public List<BaseMail> collMails     = new List<BaseMail>();
        
    // Gifts ------------------------------------------------------------------
    public List<BaseGift> collGifts     = new List<BaseGift>();
    
    // News -------------------------------------------------------------------
    public List<BaseNews> collNews     = new List<BaseNews>();
    
    // Friends ----------------------------------------------------------------
    public UserFriends userFriends = new UserFriends();
    
    // Class implemantation ---------------------------------------------------
    public BaseUserSelf() : base()
    {
        extraData = new UserExtraData();
        
        spiritReduce = new UserSpiritReduce();
    }
    
    // Data modifiers ---------------------------------------------------------
    public void syncDataWithJSON(string collection, JToken data)
    {
        // Each case overwrites only the fields it lists and leaves every other section as it was.
        // An unknown collection name falls through and changes nothing. Every key a case reads
        // must be present: an (int) cast of a missing or null token throws, and so does calling
        // ToObject on a missing key.
        switch (collection)
        {

        // The core profile. It refreshes identity, regeneration stamps, meters, currencies, stats,
        // card slots, equipped items and purchase records in one pass.
        case "chardata" :
            {
                userID      = (string)data["user_id"];
                nameFirst   = (string)data["name_first"];
                nameLast    = (string)data["name_last"];
                
                nameShirt   = (string)data["name_shirt"];
                
                // The regeneration timestamps are restored here and are restarted locally by
                // modifyEnergy and modifyCondition.
                regenEnergy = (int)data["regen_energy"];
                regenCond   = (int)data["regen_cond"];
                lastRegen   = (int)data["last_regen"];
                
                energy      = (int)data["energy"];
                condition   = (int)data["condition"];
                experience  = (int)data["experience"];
                generation  = (int)data["generation"];
                fameLevel   = (int)data["fame_level"];
                reputation  = (int)data["reputation"];
                cash        = (int)data["cash"];
                gold        = (int)data["gold"];
                spirit      = (int)data["spirit"];
                trainPoints = (int)data["train_points"];
                maxCardQty  = (int)data["max_cardqty"];
                level       = (int)data["level"];
                
                // These nested objects are rebuilt as new instances, so references held elsewhere
                // to the old instances no longer reflect the player.
                avatar      = data["avatar"].ToObject<UserAvatar>();
                baseStats   = data["base_stats"].ToObject<BaseStats>();
                cardSlots   = data["card_slots"].ToObject<List<UserCardSlot>>();
                extraData   = data["extra_data"].ToObject<UserExtraData>();
                equipments  = data["equipments"].ToObject<Dictionary<string, UserEquipped>>();
                recPos      = data["rec_pos"].ToObject<List<string>>();
                spiritReduce = data["spirit_reduce"].ToObject<UserSpiritReduce>();
                
                challenge   = data["challenge"].ToObject<UserChallenge>();
                clubDetails = data["club_details"].ToObject<UserClubDetail>();
                compCards   = data["comp_cards"].ToObject<UserCompCard>();
                injury      = data["injury"].ToObject<UserInjury>();
                training    = data["training"].ToObject<UserTraining>();
                
                // Replaces the purchase records, including the firstTimes list that hasPurchased
                // scans.
                purchasesData = data["purchases_data"].ToObject<UserPurchasesData>();
            }
            break;

        // History and trophies arrive as a separate section from the core profile.
        case "achievements" :
            {
                history     = data["history"].ToObject<List<UserHistory>>();
                trophies    = data["trophies"].ToObject<List<UserTrophy>>();
            }
            break;
            
        // In this section the document itself maps each category key to a list of items, next to a
        // few bookkeeping keys.
        case "equipments" :
            {
                equipmentCounter = (int)data["counter"];
                
                // Turning the token into a dictionary lets the loop visit every top-level key
                // without knowing the category names in advance.
                Dictionary<string, JToken> dictEquipments = data.ToObject<Dictionary<string, JToken>>();
                    
                foreach (KeyValuePair<string, JToken> pair in dictEquipments)
                {
                    // Every key except these three is treated as a category. Categories absent
                    // from the new data keep their old lists, because keys are assigned one by one
                    // and never cleared; for example, an old "x" list survives a payload that has
                    // only "y".
                    if (pair.Key == "user_id" || pair.Key == "_id" || pair.Key == "counter")
                        continue;
                    
                    userEquipments[pair.Key] = pair.Value.ToObject<List<UserEquipment>>();
                }
            }
            break;
          
        // The card counter and the whole card list are replaced together.
        case "cards" :
            {   
                cardCounter         = (int)data["counter"];
                userCards           = data["cards"].ToObject<List<UserCard>>();
            }
            break;
            
        // Consumables and tokens share one server document, so both lists are refreshed at once.
        case "consumables" :
            {
                userConsumables     = data["consumables"].ToObject<List<UserConsumable>>();
                userTokens          = data["tokens"].ToObject<List<UserToken>>();
            }
            break;
            
        // The full quest state. The sponsor, sidejob and routinequests cases below refresh subsets
        // of the same fields.
        case "quests" :
            {
                currCityID          = (string)data["curr_cityid"];
                currCityName        = (string)data["curr_cityname"];
                
                progress            = data["progress"].ToObject<Dictionary<string, QuestCity>>();
                routinequests       = data["routinequests"].ToObject<QuestRoutine>();
                activejobs          = data["activejobs"].ToObject<List<QuestActiveJob>>();
                recordjobs          = data["recordjobs"].ToObject<Dictionary<string, QuestSidejob>>();
                sponsor             = data["sponsor"].ToObject<QuestSponsor>();
            }
            break;
            
        // The contract, the news flag and every negotiation are replaced together.
        case "contract" :
            {
                contract            = data["contract"].ToObject<UserContract>();
                infoNews            = data["info_news"].ToObject<UserInfoNews>();
                negotiations        = data["negotiations"].ToObject<List<UserNegotiation>>();
            }
            break;
            
        case "mail" :
            {
                // Mail arrives wrapped under a "mail" key, unlike gifts and news.
                collMails           = data["mail"].ToObject<List<BaseMail>>();
            }
            break;
            
        case "gifts" :
            {   
                // The token itself is the array here, so no key lookup is made.
                collGifts           = data.ToObject<List<BaseGift>>();
            }
            break;
            
        case "news" :
            {   
                // Like gifts, the payload is the list itself.
                collNews            = data.ToObject<List<BaseNews>>();
            }
            break;
            
        case "sponsor" :
            {
                // Refreshes only the sponsor object, without touching other quest data.
                sponsor             = data["sponsor"].ToObject<QuestSponsor>();
            }
            break;
            
        case "sidejob" :
            {
                // Refreshes active side jobs and their records without touching city progress.
                activejobs          = data["activejobs"].ToObject<List<QuestActiveJob>>();
                recordjobs          = data["recordjobs"].ToObject<Dictionary<string, QuestSidejob>>();
            }
            break;
            
        case "routinequests" :
            {
                // Refreshes only the routine quest object.
                routinequests       = data["routinequests"].ToObject<QuestRoutine>();
            }
            break;
            
        case "custom_challenge":
            {
                // A partial profile refresh: only the regeneration stamps, energy, condition,
                // injury, card slots and recPos change, and currencies, stats and everything else
                // keep their local values.
                regenEnergy = (int)data["regen_energy"];
                regenCond   = (int)data["regen_cond"];
                energy      = (int)data["energy"];
                condition   = (int)data["condition"];
                injury      = data["injury"].ToObject<UserInjury>();
                cardSlots   = data["card_slots"].ToObject<List<UserCardSlot>>();
                recPos      = data["rec_pos"].ToObject<List<string>>();
            }
            break;
            
        case "userfriends":
            {
                // The whole token is the friends object, mapped through the snake_case setters of
                // UserFriends.
                userFriends = data.ToObject<UserFriends>();
            }
            break;
        }
    }
    
    public bool hasPurchased(string productId)
    {
        // A linear scan that returns true at the first record with a matching productId, and false
        // when none matches or the list is empty.
        foreach (UserPurchasesData.DataFirstTimes firstTime in purchasesData.firstTimes)
        {
            if (firstTime.productId == productId)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Filled from "extra_data" in the chardata section.
    /// </summary>
    public class UserExtraData
    {
        public string start_pos;
        public int rateTimestamp;
        /// <summary>
        /// Nested objects that stay null unless the JSON provides them.
        /// </summary>
        public SocialMedia social;
        public UserDailyLogin dailyLogin;
        public UserExtraRewards extraRewards;
    }
    
    public class UserExtraRewards
    {
        public int storeRating;
        public int tutorialComplete;
    }

    public class SocialMedia
    {
        /// <summary>
        /// The only field of the social media data.
        /// </summary>
        public string fbid;
    }

    public class UserDailyLogin
    {
        public bool claimed;
        /// <summary>
        /// The daily login state: a claimed flag, a login count, a salary, a play reward and a list
        /// of bonus codes.
        /// </summary>
        public int loginCount;
        public int salary;
        public UserDailyPlay playReward;
        public List<string> loginBonuses;
    }

    public class UserDailyPlay
    {
        /// <summary>
        /// Pairs the configured preview of the daily play reward with the actual reward data.
        /// </summary>
        public BaseSystemConfig.DailyPlayReward previewData;
        public BaseReward rewardsData;
    }

    public class UserSpiritReduce
    {
        /// <summary>
        /// match_id and amount are filled straight from JSON, because the field names match the
        /// keys.
        /// </summary>
        public string match_id;
        public int amount = 0;
    }

    public int getSpiritIncrAmount(string action)
    {
        // Only looks the action up in confSpirit.incr_list; it never changes spirit itself.
        BaseSystemConfig.ConfigSpirit spiritConf = SystemConfig.GetInstance().config.confSpirit;
        // An action missing from the list gives 0 instead of throwing.
        if (!spiritConf.incr_list.ContainsKey(action)) {
            return 0;
        }
        return spiritConf.incr_list[action];
    }

    public int getSpiritBonusStatsAmount()
    {
        BaseSystemConfig.ConfigSpirit spiritConf = SystemConfig.GetInstance().config.confSpirit;
        // Integer division makes the bonus rise in steps. For example, spirit 250 with
        // matchboost_mod 100 gives a multiplier of 2, and with matchboost_incr 3 the bonus is 6. A
        // matchboost_mod of 0 throws DivideByZeroException, and a negative spirit truncates toward
        // zero (-150 / 100 is -1).
        int multiplier = spirit / spiritConf.matchboost_mod;
        int playerBonus = multiplier * spiritConf.matchboost_incr;
        return playerBonus;
    }

    public string getSpiritTierCode()
    {
        BaseSystemConfig.ConfigSpirit spiritConf = SystemConfig.GetInstance().config.confSpirit;
        // Returns the first tier, in list order, whose min is at or below spirit. With tiers [80
        // "A", 40 "B", 0 "C"], spirit 55 returns "B". The highest tier only wins if tier_list is
        // ordered by descending min.
        for (int i = 0; i < spiritConf.tier_list.Count; i++) {
            var tier = spiritConf.tier_list[i];
            if (spirit >= tier.min) {
                return tier.code;
            }
        }
        // Reached only when spirit is below every tier's min, or when the list is empty.
        return null;
    }

	// purchases data
	
	public class UserPurchasesData
    {
        /// <summary>
        /// One record per product bought for the first time, which hasPurchased matches by
        /// productId.
        /// </summary>
        public class DataFirstTimes
        {
            // product Id
            public string productId;
            // timestamp
            public int timestamp;
        }
        
        /// <summary>
        /// A package ID with the list of times it was bought.
        /// </summary>
        public class DataEventPackage
        {
            // package Id
            public string packageId;
            // timestamp
            public List<int> timestamps;
        }
        
		// First time purchases
		public List<DataFirstTimes> firstTimes;

        // EventPackage data
        public DataEventPackage eventPackage;

        public void AddFirstTime(string productId, int timestamp)
        {
            // Appends without checking for an existing entry, so the same product can be recorded
            // twice. hasPurchased still answers true either way. firstTimes must be non-null.
            var data = new DataFirstTimes();
            data.productId = productId;
            data.timestamp = timestamp;

            firstTimes.Add(data);
        }
    }

    // Handle spirit modification request
    public void modifySpirit(int amount)
    {
        // Adds amount and then clamps into confSpirit's [min, max]. With max 100, spirit 95 and
        // amount +10, spirit ends at 100.
        BaseSystemConfig.ConfigSpirit spiritConf = SystemConfig.GetInstance().config.confSpirit;
        int minLimit = spiritConf.min;
        int maxLimit = spiritConf.max;

        spirit += amount;
        spirit = Mathf.Clamp(spirit, minLimit, maxLimit);

        // The hub counter receives the requested amount rather than the clamped change. In the
        // example above it gets 10, although spirit rose by only 5.
        HomeHubGetter.GetInstance().addSpiritCounter(amount);
    }

    /*
     * Equipment
     */
    
    public class UserEquipment
    {
        /// <summary>
        /// Each backing field is written through the snake_case write-only setters below for JSON
        /// keys that contain underscores, or through the camelCase properties used elsewhere. Both
        /// routes write the same field.
        /// </summary>
        private string  _itemID             = null;
        private string  _uidx               = null;
        private string  _name               = null;
        private int     _durability         = 0;
        private int     _maxDurr            = 0;
        private int     _equipLvl           = 0;
        private int     _grade              = 0;
        private int     _numSlots           = 0;
        private int     _numUsedSlot        = 0;
        private List<UserEquipmentSlotDetail>   _slotDetails = null;
        private BaseStats _totalStats       = null;
        
        /// <summary>
        /// Has no snake_case setter, only the skill property.
        /// </summary>
        private BaseSystemEquipment.SkillData _skill = null;
        
        // JSON Setter ----------------------------------------------------------
        public string item_id               { set { _itemID = value; } }
        public int max_durr                 { set { _maxDurr = value; } }
        public int equip_lvl                { set { _equipLvl = value; } }
        public int num_slots                { set { _numSlots = value; } }
        public int num_usedslot             { set { _numUsedSlot = value; } }
        /// <summary>
        /// The slot list and total stats use snake_case setters, like the ID and level fields.
        /// </summary>
        public List<UserEquipmentSlotDetail> slot_details { set { _slotDetails = value; } }
        public BaseStats total_stats        { set { _totalStats = value; } }
        
        // Getter and Setter --------------------------------------------------
        public string itemID                { get { return _itemID; }           set { _itemID = value; } }
        public string uidx                  { get { return _uidx; }             set { _uidx = value; } }
        public string name                  { get { return _name; }             set { _name = value; } }
        public int durability               { get { return _durability; }       set { _durability = value; } }
        public int maxDurr                  { get { return _maxDurr; }          set { _maxDurr = value; } }
        public int equipLvl                 { get { return _equipLvl; }         set { _equipLvl = value; } }
        public int grade                    { get { return _grade; }            set { _grade = value; } }
        public int numSlots                 { get { return _numSlots; }         set { _numSlots = value; } }
        public int numUsedSlot              { get { return _numUsedSlot; }      set { _numUsedSlot = value; } }
        public List<UserEquipmentSlotDetail> slotDetails { get { return _slotDetails; }  set { _slotDetails = value; } }
        public BaseStats totalStats         { get { return _totalStats; }       set { _totalStats = value; } }
        
        public BaseSystemEquipment.SkillData skill { get { return _skill; }  set { _skill = value; } }
    }
    
    public class UserEquipmentSlotDetail
    {
        /// <summary>
        /// Like UserEquipment, item_id and itemID write the same backing field. The other fields
        /// have only camelCase properties.
        /// </summary>
        private string      _itemID             = null;
        private int         _rank               = 0;
        private int         _level              = 0;
        private string      _stat               = null;
        private int         _value              = 0;
        
        // JSON Setter ----------------------------------------------------------
        public string item_id     { set { _itemID = value; } }
        
        // Getter and Setter ----------------------------------------------------
        public string itemID    { get { return _itemID; }   set { _itemID = value; } }
        public int rank         { get { return _rank; }     set { _rank = value; } }
        public int level        { get { return _level; }    set { _level = value; } }
        public string stat      { get { return _stat; }     set { _stat = value; } }
        public int value        { get { return _value; }     set { _value = value; } }
    }

	// Stats modifier
    
    // Handle energy modification request
    public override bool modifyEnergy(int amount)
    {
        // A zero change is a no-op. The method returns true on every path.
        if (amount == 0)
            return true;
        
        // Both bounds come from the energy config. Unlike modifyCondition, the cap here does not
        // depend on the player.
        int min = SystemConfig.GetInstance().config.confEnergy.min;
        int max = SystemConfig.GetInstance().config.confEnergy.max;
        // Kept because after clamping it is impossible to tell whether energy was full before a
        // spend.
        int energyBefore = energy;
        
        energy += amount;
        energy = Mathf.Clamp(energy, min, max);
        
        // The regeneration clock restarts when a gain reaches max, or when a spend starts from
        // max. For example, with max 100, energy 100 and amount -10, energyBefore is 100, so
        // regenEnergy becomes now and regeneration counts from the spend. From energy 60, the same
        // spend leaves the running timer alone.
        if ((amount > 0 && energy >= max) || (amount < 0 && energyBefore >= max))
        {
            regenEnergy = UtilTime.GetCurrentTimestamp();
            // Tells the home hub to reload its regeneration display after the timestamp has
            // changed.
            HomeHubGetter.GetInstance().setReloadRegen();
        }
        
        return true;
    }
    
    // Handle condition modification request
    public override bool modifyCondition(int amount)
    {
        // Same pattern as modifyEnergy, but the cap comes from getMaxCondition rather than config,
        // and a zero change returns before the challenge refresh below.
        if (amount == 0)
            return true;

        // The condition config reuses the ConfigEnergy type; only its min is read here.
        BaseSystemConfig.ConfigEnergy conditionConf = SystemConfig.GetInstance().config.confCondition;
        int min = conditionConf.min;
        int max = getMaxCondition();
        int conditionBefore = condition;
        
        condition += amount;
        condition = Mathf.Clamp(condition, min, max);

        // Restarts regenCond when condition reaches its cap or drops from it, the same rule as
        // energy.
        if ((amount > 0 && condition >= max) || (amount < 0 && conditionBefore >= max))
        {
            regenCond = UtilTime.GetCurrentTimestamp();
            HomeHubGetter.GetInstance().setReloadRegen();
        }

        // Refreshing challenge data
        ChallengeDataGetter.GetInstance().invalidateRefreshTime();
        
        return true;
    }
    
    // Handle cash modification request
    public void modifyCash(int amount)
    {
        // No clamp or floor is applied, so a spend larger than cash leaves it negative.
        cash += amount;
    }
    
    // Handle gold modification request
    public void modifyGold(int amount)
    {
        // Also unclamped. The overload below adds spend tracking on top of this.
        gold += amount;
    }

    // Handle gold modification request with action
    public void modifyGold(int amount, string action)
    {
        // Only spends are tracked, and the amount is passed on still negative.
        if (amount < 0) {
            UtilAnalytics.TrackSpendings("spendsGold", amount, action);
        }

        modifyGold(amount);
    }

    // Handle reputation modification request
    public AddExperienceReturnData modifyReputation(int amount)
    {
        // Shares the return type with addExperience. achievenewlevel stays false and newlevel and
        // levelinc stay 0 unless the fame level rises.
        AddExperienceReturnData retData = new AddExperienceReturnData();
        
        retData.achievenewlevel = false;
        reputation += amount;
        
        // Reputation is floored at zero, while fameLevel is left as it is.
        if (reputation < 0)
            reputation = 0;
        
        // The level search runs only on gains, so a loss can never lower fameLevel.
        if (amount > 0)
        {
            int newLevel = 0;
        
            BaseSystemConfig.ConfigFameProgress confFame = SystemConfig.GetInstance().config.confFameProgress;
            List<int> expList = confFame.fameTarget;
            // Scans from maxLvl down to just above fameLevel, so the first target met is the
            // highest one reached. fameTarget is indexed by level and needs maxLvl + 1 entries.
            // With fameLevel 2, maxLvl 5, targets[4] 600, targets[5] 1000 and reputation 650,
            // level 5 fails and level 4 passes, so newLevel is 4 and levelinc is 2.
            for (int i = confFame.maxLvl; i > fameLevel; i--)
            {
                int fame = expList[i];
                
                if (reputation >= fame)
                {
                    if (i > fameLevel) {
                        newLevel = i;
                    }
                    break;
                }
            }
        
            if (newLevel > 0)
            {
                // The difference can exceed 1 when one gain crosses several targets.
                int leveldiff = newLevel - fameLevel;
                fameLevel = newLevel;
            
                retData.achievenewlevel = true;
                retData.newlevel = newLevel;
                retData.levelinc = leveldiff;
            }
        }

        // Runs on every call, including zero and negative amounts.
        HomeScreen.CheckFame();
        
        return retData;
    }
    
    // Handle load card slots modification request
    public override void checkCardSlots(int currTime)
    {
        // Expires active slots whose activeTime has passed or that are no longer available,
        // resetting them to the default slot data. The slots still active are then moved to the
        // front in their original order, and everything after them is reset. currTime is compared
        // against activeTime.
        List<UserCardSlot> newSlots = new List<UserCardSlot>();

        UserCardSlot emptyData = GetDefaultCardSlotData();
        int currSlotSize = cardSlots.Count;
        // Counts slots that were active before expiry, so a shrink in newSlots shows that at least
        // one expired.
        int activeSlotCounter = 0;
        
        foreach (UserCardSlot slot in cardSlots)
        {
            if (slot.active) {
                activeSlotCounter++;
                
                // An expired or unavailable slot is reset in place, and challenge data is marked
                // for refresh once per reset slot.
                if (slot.details.activeTime <= currTime || !slot.available) {
                    slot.active = emptyData.active;
                    slot.details = emptyData.details;

                    // Refreshing challenge data
                    ChallengeDataGetter.GetInstance().invalidateRefreshTime();
                }
            }
            
            // Only slots still active after the reset are kept for compaction.
            if (slot.active)
                newSlots.Add(slot);
        }

        int newActiveSlotSize = newSlots.Count;
        // Reordering and recPos recalculation happen only when at least one slot expired.
        if (newActiveSlotSize < activeSlotCounter) {
            // Updating to client spark card slots
            int i = 0;

            // Adjusting the new slots
            for (i = 0; i < newActiveSlotSize; i ++) {
                UserCardSlot kept = newSlots[i];
                // Searching from i is enough, because positions before i already hold the earlier
                // kept slots. With slots [A expired, B, C expired, D], the kept slots are [B, D]:
                // B moves from 1 to 0, giving [B, A, C, D], then D moves from 3 to 1, giving [B,
                // D, A, C].
                int keptIndex = cardSlots.FindIndex(i, s => ReferenceEquals(s, kept));
                cardSlots.RemoveAt(keptIndex);
                cardSlots.Insert(i, kept);
            }
            
            // Adjusting the rest of data after that with the new default customization data
            for (i = newActiveSlotSize; i < currSlotSize; i ++)
            {
                // Every position after the kept slots is reset again, which also covers slots that
                // were never active.
                cardSlots[i].active = emptyData.active;
                cardSlots[i].details = emptyData.details;
            }

            // Updating recplay
            recPos = getRecPos();
        }
    }

	// Handle injury recovery
	public void recoverInjury(int recoverTime)
	{
		// Shortens the remaining recovery by recoverTime, then has checkInjuryRecovery re-evaluate
		// the injury from the new value.
		injury.recovery -= recoverTime;
		checkInjuryRecovery();
	}

	// Simulate challenge
	public float simulateChallenge(BaseStats vsStats, float basePercent, string[] usedStats)
	{
        // Uses the player's combined stats, read by string stat ID the same way as vsStats.
        BaseStats totalStats = getTotalStats();

        float statsDiff = 0f;
        foreach (string statId in usedStats)
        {
            // Sums the player-minus-opponent difference over only the listed stats.
            statsDiff += totalStats[statId] - vsStats[statId];
        }

        // Each point of net advantage is worth 2 percentage points. With basePercent 50, speed 30
        // vs 25 and power 20 vs 22, the net difference is 3, so the result is 56. Nothing clamps
        // the result to 0–100.
        statsDiff *= 2f;

        return basePercent + statsDiff;
    }

	/*
     * Experience management
     */
    
    public class AddExperienceReturnData
    {
        /// <summary>
        /// Returned by addExperience and modifyReputation. The level fields mean something only
        /// when achievenewlevel is true.
        /// </summary>
        public bool achievenewlevel;
        public int newlevel;
        public int levelinc;
    }
    
    // Handle experience addition
    public AddExperienceReturnData addExperience(int amount)
    {
        AddExperienceReturnData retData = new AddExperienceReturnData();
        
        retData.achievenewlevel = false;
        
        BaseSystemConfig.ConfigCharExp confCharExp = SystemConfig.GetInstance().config.confCharExp;
        List<int> expList = confCharExp.expBase;
        // The generation modifier scales every level threshold, so later generations need more
        // experience per level.
        double expMod = getExpMod();
        int addedExp = amount;
        
        int 	maxLevel = confCharExp.maxLvl;
        
        // At max level the experience is not added at all, rather than being stored.
        if (level < maxLevel)
        {
            experience += addedExp;
            
            int newLevel = 0;
            
            // Scans from maxLvl downward, so the first threshold met is the highest level reached.
            // The threshold is ceil(expMod × expBase[i]). With expMod 1.5, level 2, experience
            // 1600, expBase[5] 2000 (needs 3000) and expBase[4] 1000 (needs 1500), level 4 is
            // chosen.
            for (int i = confCharExp.maxLvl; i > level; i--)
            {
                int exp = Mathf.CeilToInt((float)expMod * expList[i]);
                
                if (experience >= exp && i > level)
                {
                    newLevel = i;
                    break;
                }
            }
            
            if (newLevel > 0)
            {
                int levelDif = newLevel - level;
                // Training points are granted for every level gained. In the example above, the 2
                // levels give 2 × lvlupTp.
                int tpGained = levelDif * SystemConfig.GetInstance().config.confCharExp.lvlupTp;
                level += levelDif;
                trainPoints += tpGained;
                
                retData.achievenewlevel = true;
                retData.newlevel = newLevel;
                retData.levelinc = levelDif;
            }
        }
        
        return retData;
    }
    
    // Handle feature locked checking
    public bool isFeatureLocked(string featureCode)
    {
        // Features missing from the config are never locked.
        Dictionary<string, int[]> lockedFeatures = SystemConfig.GetInstance().config.confLockedFeature;

        if (lockedFeatures.ContainsKey(featureCode))
        {
            int[] featureConfig = lockedFeatures[featureCode];
            
            // featureConfig[0] is the required level and [1] the required generation. A lower
            // generation is locked whatever the level, and the same generation is locked below the
            // level. With {10, 2}, generation 1 is locked, generation 2 at level 9 is locked, and
            // generation 2 at level 10 or generation 3 at level 1 is open.
            return (generation < featureConfig[1] || (generation == featureConfig[1] && level < featureConfig[0]));
        }
        
        return false;
    }
    
    public double getExpMod()
    {
        // Uses the player's own generation.
        return getExpMod(generation);
    }
    
    /// <summary>
    /// The parameter shadows the field of the same name, so it works for any generation, not only
    /// the player's.
    /// </summary>
    public double getExpMod(int generation)
    {
        BaseSystemConfig.ConfigCharExp confCharExp = SystemConfig.GetInstance().config.confCharExp;

        int generationLimit = confCharExp.genDynamicLimit;
        
        // Up to genDynamicLimit, the modifier is read straight from the table, which needs an
        // entry for each generation up to the limit.
        if (generation <= generationLimit) {
            return confCharExp.genExpModDynamic[generation];
        }

        double expModifier = confCharExp.genExpModDynamic[generationLimit];
        // Beyond the limit, each extra generation adds genExpModStatic to the last table value.
        // With limit 5, table[5] 2.0 and static 0.25, generation 8 gives 2.0 + 3 × 0.25 = 2.75.
        expModifier += (generation - generationLimit) * confCharExp.genExpModStatic;

        return expModifier;
    }
    
    /*
     * Consumables
     */
    
    public class UserConsumable
    {
        /// <summary>
        /// Quantity is stored per item ID. modifyConsumables keeps at most one entry per ID by
        /// always adding to the first match.
        /// </summary>
        private string _itemID          = null;
        private string _name            = null;
        private int _qty                = 0;
        
        // JSON setter --------------------------------------------------
        public string item_id           { set { _itemID = value; } }
        
        // Getter and setter --------------------------------------------
        public string itemID           { get { return _itemID; }    set { _itemID = value; } }
        public string name             { get { return _name; }      set { _name = value; } }
        public int qty                  { get { return _qty; }       set { _qty = value; } }
    }

    public bool modifyConsumables(string itemID, int amount)
    {
        // Only the first entry with a matching itemID is used.
        int numConsumables = userConsumables.Count;
        
        int userConsumIndex = -1;
        bool foundMatch = false;
        
        for (int i = 0; i < numConsumables; i++)
        {
            if (userConsumables[i].itemID == itemID)
            {
                userConsumIndex = i;
                break;
            }
        }
        
        // A positive amount adds to the existing entry, or creates one from the catalog entry,
        // which must exist for itemID.
        if (amount > 0)
        {
            if (userConsumIndex == -1)
            {
                BaseSystemConsumable sysConsum = SystemConsumable.GetInstance().getConsumableById(itemID);
                
                UserConsumable cons = new UserConsumable();
                // The new entry copies its ID and name from the catalog record rather than from
                // the argument.
                cons.itemID = sysConsum.itemID;
                cons.name = sysConsum.name;
                cons.qty = amount;
                userConsumables.Add(cons);
                
                foundMatch = true;
            } else {
                userConsumables[userConsumIndex].qty += amount;
                foundMatch = true;
            }
        } else {
            // // Not allow negative value
            if (userConsumIndex >= 0)
            {
                int actualQty = userConsumables[userConsumIndex].qty;
                
                if ((actualQty + amount) > 0)
                {
                    userConsumables[userConsumIndex].qty += amount;
                    foundMatch = true;
                } else {
                    userConsumables.RemoveAt(userConsumIndex);
                    foundMatch = true;
                }
            }
        }
        
        if (foundMatch)
        {
            return true;
        }
        
        // False means a zero or negative amount was asked for an item the player does not own.
        return false;
    }

    /*
     * Tokens
     */
    
    public class UserToken
    {
        /// <summary>
        /// Same shape as UserConsumable: one quantity per item ID.
        /// </summary>
        private string _itemID          = null;
        private string _name            = null;
        private int _qty                = 0;
        
        // JSON setter --------------------------------------------------
        public string item_id           { set { _itemID = value; } }
        
        // Getter and setter --------------------------------------------
        public string itemID           { get { return _itemID; }    set { _itemID = value; } }
        public string name             { get { return _name; }      set { _name = value; } }
        public int qty                  { get { return _qty; }       set { _qty = value; } }
    }

    /// <summary>
    /// Same rules as modifyConsumables, but it reads the token list and the SystemToken catalog:
    /// additions create or increase an entry, and deductions lower or remove an owned one.
    /// </summary>
    public bool modifyTokens(string itemID, int amount)
    {
        int numTokens = userTokens.Count;
        
        int userTokenIndex = -1;
        bool foundMatch = false;
        
        for (int i = 0; i < numTokens; i++)
        {
            if (userTokens[i].itemID == itemID)
            {
                userTokenIndex = i;
                break;
            }
        }
        
        if (amount > 0)
        {
            if (userTokenIndex == -1)
            {
                // The catalog lookup must find the token, since its itemID and name are copied
                // into the new entry.
                BaseSystemToken sysToken = SystemToken.GetInstance().getKeyById(itemID);
                
                UserToken token = new UserToken();
                token.itemID = sysToken.itemID;
                token.name = sysToken.name;
                token.qty = amount;
                userTokens.Add(token);
                
                foundMatch = true;
            } else {
                userTokens[userTokenIndex].qty += amount;
                foundMatch = true;
            }
        } else {
            // // Not allow negative value
            if (userTokenIndex >= 0)
            {
                int actualQty = userTokens[userTokenIndex].qty;
                
                // A deduction that reaches zero or below removes the token instead of keeping a
                // non-positive quantity.
                if ((actualQty + amount) > 0)
                {
                    userTokens[userTokenIndex].qty += amount;
                    foundMatch = true;
                } else {
                    userTokens.RemoveAt(userTokenIndex);
                    foundMatch = true;
                }
            }
        }                   
        
        if (foundMatch)
        {
            return true;
        }
        
        // Returned only for a non-positive amount on a token the player does not have.
        return false;
    }
    
    /*
     * Cards
     */
    
    public class UserCard
    {
        private string _itemID          = null;
        private string _uidx            = null;
        private string _name            = null;
        private string _element         = null;
        private int _rank               = 0;
        private int _level              = 0;
        private int _experience         = 0;     
        private int _duration           = 0;
        private int _cooldown           = 0;
        private int _availTime          = 0;
        /// <summary>
        /// Holds a double value. stat_points below is its JSON setter.
        /// </summary>
        private double _statPoints      = 0f;
        
        private BaseStats _totalStats   = null;
        private BasePlaystyle _playstyle = null;
        
        public UserCard() {}
        
        /// <summary>
        /// Builds a card from catalog data, with availTime 0 and fresh BaseStats and BasePlaystyle
        /// objects made from the catalog values. uidx, level, experience and statPoints keep their
        /// defaults.
        /// </summary>
        public UserCard(BaseSystemCard sysCard)
        {
            itemID = sysCard.itemID;
            name = sysCard.name;
            element = sysCard.element;
            rank = sysCard.rank;
            duration = sysCard.duration;
            cooldown = sysCard.cooldown;
            availTime = 0;
            totalStats = new BaseStats(sysCard.stats);
            playstyle = new BasePlaystyle(sysCard.playstyle);
        }
        
        // JSON setter --------------------------------------------------
        public string item_id           { set { _itemID = value; } }
        /// <summary>
        /// The availability time, stat points and total stats arrive from JSON through these
        /// setters.
        /// </summary>
        public int avail_time           { set { _availTime = value; } }
        public double stat_points       { set { _statPoints = value; } }
        public BaseStats total_stats    { set { _totalStats = value; } }
        
        // Getter and setter --------------------------------------------
        public string itemID           { get { return _itemID; }        set { _itemID = value; } }
        public string uidx              { get { return _uidx; }          set { _uidx = value; } }
        public string name             { get { return _name; }          set { _name = value; } }
        public string element          { get { return _element; }       set { _element = value; } }
        public int rank                 { get { return _rank; }          set { _rank = value; } }
        public int level                { get { return _level; }         set { _level = value; } }
        public int experience           { get { return _experience; }    set { _experience = value; } }
        public int duration             { get { return _duration; }      set { _duration = value; } }
        public int availTime            { get { return _availTime; }     set { _availTime = value; } }
        public double statPoints        { get { return _statPoints; }    set { _statPoints = value; } }
        public int cooldown             { get { return _cooldown; }      set { _cooldown = value; } }
        public BaseStats totalStats    { get { return _totalStats; }    set { _totalStats = value; } }
        public BasePlaystyle playstyle { get { return _playstyle; }      set { _playstyle = value; } }
    }

    // Get card by Uidx in Usercards
    public UserCard takeCard(string cardID, string uidx)
    {
        // Removes and returns the first card that matches both the item ID and uidx. It returns
        // null, leaving the list unchanged, when there is no match.
        for (int i = 0; i < userCards.Count; i++)
        {
            if (userCards[i].itemID == cardID && userCards[i].uidx == uidx)
            {
                UserCard card = userCards[i];
                userCards.RemoveAt(i);
                return card;
            }
        }
        return null;
    }

    // Get equipment by Uidx in userEquipments
    public UserEquipment takeEquipment(string itemID, string uidx)
    {
        SystemConfig sysCon = SystemConfig.GetInstance ();
        
        // The equipment category code is the fourth character of the item ID; for an ID such as
        // "abcW12" it is "W". An ID shorter than 4 characters makes Substring throw
        // ArgumentOutOfRangeException.
        string equipCatCode = itemID.Substring(3, 1);
        string eqCatID = sysCon.config.equipCategories[equipCatCode];
        
        // A category with no list yet means the player owns nothing in it.
        if (!userEquipments.ContainsKey(eqCatID))
        {
            return null;
        }

        for (int i = 0; i < userEquipments[eqCatID].Count; i++)
        {
            // Removes the item matching both ID and uidx from its category list and hands it to
            // the caller.
            if (userEquipments[eqCatID][i].itemID == itemID && userEquipments[eqCatID][i].uidx == uidx)
            {
                UserEquipment equip = userEquipments[eqCatID][i];
                userEquipments[eqCatID].RemoveAt(i);
                return equip;
            }
        }
        return null;
    }

    // Apply claimed rewards to the user data
    public void claimRewards(BaseReward rewardsData, UserCard[] newCards, UserEquipment[] newEquipments, out AddExperienceReturnData addExpRetData, out AddExperienceReturnData addRepRetData)
    {
        // Experience and reputation are applied first, and their level results go back to the
        // caller through the out parameters.
        addExpRetData = addExperience(rewardsData.exp);
        addRepRetData = modifyReputation(rewardsData.reputation);
        modifyCash(rewardsData.cash);
        modifyGold(rewardsData.gold);

        // Each token and consumable reward goes through the same add-or-create path as a manual
        // change.
        foreach (BaseReward.ItemReward tokenReward in rewardsData.tokens)
        {
            modifyTokens(tokenReward.itemId, tokenReward.amount);
        }

        foreach (BaseReward.ItemReward consumReward in rewardsData.consumables)
        {
            modifyConsumables(consumReward.itemId, consumReward.amount);
        }

        // The new cards are appended as given, so the caller must build them fully, including
        // uidx.
        userCards.AddRange(newCards);

        SystemEquipment sysEquip = SystemEquipment.GetInstance();
        foreach (UserEquipment equip in newEquipments)
        {
            // Here the category comes from the catalog entry rather than from the item ID
            // character, and userEquipments must already hold a list for it or the dictionary
            // lookup throws KeyNotFoundException.
            BaseSystemEquipment sysEquipData = sysEquip.getEquipmentById(equip.itemID);
            userEquipments[sysEquipData.category].Add(equip);
        }
    }

    // JSON setter ------------------------------------------------------------
    public string name_shirt                        { set { nameShirt = value; } }
    /// <summary>
    /// These write-only snake_case properties, like name_shirt, map JSON keys onto fields when a
    /// whole object is deserialized. syncDataWithJSON assigns its fields directly instead.
    /// </summary>
    public int last_regen                           { set { lastRegen = value; } }
    public int fame_level                           { set { fameLevel = value; } }
    public int train_points                         { set { trainPoints = value; } }
    public int max_cardqty                          { set { maxCardQty = value; } }
    public UserExtraData extra_data                 { set { extraData = value; } }
    public string curr_cityid                       { set { currCityID = value; } }
    public string curr_cityname                     { set { currCityName = value; } }
    public UserInfoNews info_news                   { set { infoNews = value; } }
    public UserFriends user_friends                 { set { userFriends = value; } }

    /*
     * Quest Related
     */
    
    // status ---------------------------------------------------------------
    public class QuestCity
    {
        /// <summary>
        /// spotsData and spots_data write the same field, so the spot map arrives under its JSON
        /// key and is read under the camelCase name.
        /// </summary>
        private Dictionary<string, QuestSpot> _spotsData  = null;
        /// <summary>
        /// Quests currently active in this city.
        /// </summary>
        public List<QuestActive> active                   = null;
        
        public Dictionary<string, QuestSpot> spotsData       { get { return _spotsData; }    set { _spotsData = value; } }
        public Dictionary<string, QuestSpot> spots_data      { set { _spotsData = value; } }
    }
    
    public class QuestSpot
    {
        /// <summary>
        /// Both values are plain strings per spot, taken straight from JSON.
        /// </summary>
        public string linear  = null;
        public string side    = null;
    }
    
    public class QuestActive
    {
        /// <summary>
        /// quest_id writes this field; questID reads it and can also set it.
        /// </summary>
        private string _questID                     = null;
        public string type                          = null;
        public string spot                          = null;
        /// <summary>
        /// Each condition pairs a current count with a target.
        /// </summary>
        public List<QuestCondition> conditions      = null;
        
        // JSON setter --------------------------------------------------
        public string quest_id             { set { _questID = value; } }
        
        // Getter and setter --------------------------------------------
        public string questID              { get { return _questID; }      set { _questID = value; } }
    }
    
    public class QuestCondition
    {
        public int current      = 0;
        public int target       = 0;
    }
    
    public class QuestActiveJob
    {
        /// <summary>
        /// The code, start and complete fields are filled directly from matching JSON keys.
        /// </summary>
        public string code = null;
        public int start = 0;
        public int complete = 0;
        
        /// <summary>
        /// Written only by the final_score and progress_seed setters, so local code can read these
        /// values but not change them.
        /// </summary>
        private int _finalScore = 0;
        private int _progressSeed = 0;

        public int final_score { set {_finalScore = value;} }
        public int finalScore { get { return _finalScore;} }
        
        public int progress_seed { set {_progressSeed = value;} }
        public int progressSeed { get { return _progressSeed;} }
    }

    public class QuestSidejob
    {
        /// <summary>
        /// A new record starts at level 1 if JSON leaves level out.
        /// </summary>
        public int level = 1;
        public int hscore = 0;
        public int numdone = 0;
    }

    public class QuestRoutine
    {
        /// <summary>
        /// The daily routine list and per-routine progress, both null until deserialized.
        /// </summary>
        public List<QuestRoutineData> dailylist = null;
        public Dictionary<string, QuestRoutineProgress> progress        = null;
    }

    public class QuestSponsor
    {
        /// <summary>
        /// The active sponsor, claim totals and times, and the sponsors on offer.
        /// </summary>
        public string activeSponsor         = null;
        public int totalClaim               = 0;
        public int lastClaim                = 0;
        public int nextClaim                = 0;
        public List<string> availSponsors   = null;

        public string active_sponsor        { set { activeSponsor = value; } }
        public int total_claim              { set { totalClaim = value; } }
        public int last_claim               { set { lastClaim = value; } }
        public int next_claim               { set { nextClaim = value; } }
    }
    
    /* config -------------------------------------------------------------------
     */
    public class QuestRoutineData
    {
        /// <summary>
        /// subcond is left as untyped objects, so its values need casting where they are read.
        /// </summary>
        public string routineID                         = null;
        public string texName                           = null;
        public string category                          = null;
        public Dictionary<string, object> subcond       = null;
        public string tracking                          = null;
        public int target                               = 0;
        public BaseReward rewards                       = null;

        public string routine_id            { set { routineID = value; } }
        public string tex_name              { set { texName = value; } }

    }
    
    /* progress -----------------------------------------------------------------
     */
    public class QuestRoutineProgress
    {
        /// <summary>
        /// A routine's claim flag, count toward target, and a stamp value.
        /// </summary>
        public bool claimed               = false;
        public int current                = 0;
        public int target                 = 0;
        public int stamp                  = 0;
    }
    
    /*
     * Contract Related
     */
    
    // Club contract -----------------------------------------------------------
    public class UserContract
    {
        /// <summary>
        /// The contract fields. Only the ID fields have snake_case setters; the rest match their
        /// JSON keys directly.
        /// </summary>
        private string _contractID          = null;
        private string _clubID              = null;
        private string _type                = null;
        private int _salary                 = 0;
        private int _signed                 = 0;
        private int _transfer               = 0;

        // JSON setter --------------------------------------------
        public string contract_id               { set { _contractID = value; } }
        public string club_id                   { set { _clubID = value; } }
        
        // Getter and Setter --------------------------------------------------
        public string contractID               { get { return _contractID; }        set { _contractID = value; } }
        public string clubID                   { get { return _clubID; }            set { _clubID = value; } }
        public string type                     { get { return _type; }              set { _type = value; } }
        public int salary                       { get { return _salary; }            set { _salary = value; } }
        public int signed                       { get { return _signed; }            set { _signed = value; } }
        public int transfer                     { get { return _transfer; }          set { _transfer = value; } }
    }
    
    public class UserInfoNews
    {
        /// <summary>
        /// Whether news exists, with its timestamp.
        /// </summary>
        private bool _exists        = false;
        private int _timestamp      = 0;
        
        // Getter and Setter --------------------------------------------------
        public bool exists              { get { return _exists; }           set { _exists = value; } }
        public int timestamp            { get { return _timestamp; }        set { _timestamp = value; } }
    }
    
    public class UserNegotiation
    {
        /// <summary>
        /// The known values of status.
        /// </summary>
        public const string STATUS_ACTIVE       = "active";
        public const string STATUS_FAILED       = "failed";
        
        /// <summary>
        /// The negotiation state, with patience and start/updated times.
        /// </summary>
        private string _clubID              = null;
        private string _status              = null;
        private int _basic                  = 0;
        private int _current                = 0;
        private int _patience               = 0;
        private int _start                  = 0;
        private int _updated                = 0;

        // JSON setter --------------------------------------------
        public string club_id               { set { _clubID = value; } }
        
        // Getter and Setter --------------------------------------------------
        public string clubID               { get { return _clubID; }    set { _clubID = value; } }
        public string status                { get { return _status; }    set { _status = value; } }
        public int basic                    { get { return _basic; }     set { _basic = value; } }
        public int current                  { get { return _current; }   set { _current = value; } }
        public int patience                 { get { return _patience; }  set { _patience = value; } }
        public int start                    { get { return _start; }     set { _start = value; } }
        public int updated                  { get { return _updated; }   set { _updated = value; } }
    }
    
    // Mail -------------------------------------------------------------------
    public class UserMail
    {
        /// <summary>
        /// The ID, subject, content and timestamp of one mail.
        /// </summary>
        private string _mailID          = null;
        private string _subject         = null;
        private string _content         = null;
        private int _timestamp          = 0;

        // JSON setter --------------------------------------------
        public string mail_id               { set { _mailID = value; } }

        // Getter and Setter --------------------------------------------------
        public string mailID               { get { return _mailID; }    set { _mailID = value; } }
        public string subject              { get { return _subject; }   set { _subject = value; } }
        public string content              { get { return _content; }   set { _content = value; } }
        public int timestamp                { get { return _timestamp; } set { _timestamp = value; } }
    }
    
    /*
     * Friend data
     */
    
    // Friend
    public class UserFriends
    {
        /// <summary>
        /// The request and friend lists stay null until a userfriends sync fills them.
        /// </summary>
        public List<FriendBaseData> sentRequest     = null;
        public List<FriendBaseData> receivedRequest = null;
        public List<FriendExtData>  friendList      = null;
        public List<string> facebookFriends         = null;
        
        /// <summary>
        /// Set from max_fb_count.
        /// </summary>
        public int maxFbCount                       = 0;
        
        // Match Related
        public int matchCounter                     = 0;
        /// <summary>
        /// The match counters, then reward, history, setup, queue and default record data.
        /// </summary>
        public int matchAutoassign                  = 0;
        
        public FriendGlobalRewards matchRewardsGlobal = null;
        public FriendFriendRewards matchRewardsFriend = null;
        
        public List<FriendMatchHistory> matchHistory = null;
        
        public BaseFormationData matchSetup         = null;
        public FriendMatchQueue matchQueue          = null;
        public FriendDefaultRecord matchDefaultRecord = null;

        /// <summary>
        /// Two timestamps copied from JSON.
        /// </summary>
        public int lastFbSync                       = 0;
        public int lastHistoryTime                  = 0;

        // JSON Setter ----------------------------------------------------------
        public List<string>  facebook_friends       { set { facebookFriends = value; } }
        public List<FriendExtData>  friend_list     { set { friendList = value; } }
        public List<FriendBaseData> sent_request    { set { sentRequest = value; } }
        public List<FriendBaseData> received_request  { set { receivedRequest = value; } }
        public int max_fb_count                     { set { maxFbCount = value; } }
        public int match_counter                    { set { matchCounter = value; } }
        public int match_autoassign                 { set { matchAutoassign = value; } }
        public BaseFormationData match_setup        { set { matchSetup = value; } }
        public List<FriendMatchHistory> match_history { set { matchHistory = value; } }
        public FriendGlobalRewards match_rewards_global { set { matchRewardsGlobal = value; } }
        public FriendFriendRewards match_rewards_friend { set { matchRewardsFriend = value; } }
        public FriendMatchQueue match_queue         { set { matchQueue = value; } }
        public FriendDefaultRecord match_default_record { set { matchDefaultRecord = value; } }
        public int last_fb_sync                     { set { lastFbSync = value; } }
        public int last_history_time                { set { lastHistoryTime = value; } }
    }
    
    public class FriendMatchHistory
    {
        /// <summary>
        /// Three times per match record, followed by whether the player started it and both scores.
        /// </summary>
        public int timestart;
        public int timestamp;
        public int cleantime;

        public bool selfInitiate;
        public int selfScore;
        public int oppScore;

        /// <summary>
        /// The opponent's user and club IDs.
        /// </summary>
        public string oppID;
        public string oppClubID;

        public string filename;
        
        public bool self_initiate               { set { selfInitiate = value; } }
        public int self_score                   { set { selfScore = value; } }
        public int opp_score                    { set { oppScore = value; } }
        public string opp_id                    { set { oppID = value; } }
        public string opp_club_id               { set { oppClubID = value; } }
    }
    
    public class FriendGlobalRewards
    {
        /// <summary>
        /// A timestamp and a list of global reward tasks.
        /// </summary>
        public int timestamp;
        public List<FriendGRewardData> rewardData   = null;


        public List<FriendGRewardData> reward_data  { set { rewardData = value; } }
    }
    
    public class FriendFriendRewards
    {
        public string seasonID;
        /// <summary>
        /// Per-key friend reward data within one season.
        /// </summary>
        public Dictionary<string, FriendFRewardData> rewardData    = null;
        
        public string season_id                     { set { seasonID = value; } }
        public Dictionary<string, FriendFRewardData> reward_data    { set { rewardData = value; } }
    }
    
    public class FriendGRewardData
    {
        public string questID;
        public string task;
        /// <summary>
        /// A task target, its rewards, the progress toward it and whether it was claimed.
        /// </summary>
        public int target       = 0;
        public BaseReward rewards = null;
        
        public int progress     = 0;
        public bool claimed     = false;
        
        public string quest_id  { set { questID = value; } }
    }
    
    public class FriendFRewardData
    {
        /// <summary>
        /// A count with the list of rewards tied to it.
        /// </summary>
        public int count        = 0;
        public List<BaseReward> rewards;
    }
    
    public class FriendMatchQueue
    {
        /// <summary>
        /// The queue state, match and target IDs, clubs and queue times, along with its own copies
        /// of the reward data.
        /// </summary>
        public string queueState                    = null;
        public string matchID                       = null;
        public string targetID                      = null;
        public string userClub                      = null;
        public string targetClub                    = null;
        public int queueStart                       = 0;
        public int queueEstimate                    = 0;
        public int queueFinServer                   = 0;
        public int queueFinUser                     = 0;
        public FriendGlobalRewards matchRewardsGlobal = null;
        public FriendFriendRewards matchRewardsFriend = null;

        public string filename;
        
        public string queue_state                   { set { queueState = value; } }
        public string match_id                      { set { matchID = value; } }
        public string target_id                     { set { targetID = value; } }
        public string user_club                     { set { userClub = value; } }
        public string target_club                   { set { targetClub = value; } }
        public int queue_start                      { set { queueStart = value; } }
        public int queue_estimate                   { set { queueEstimate = value; } }
        public int queue_finserver                  { set { queueFinServer = value; } }
        public int queue_finuser                    { set { queueFinUser = value; } }
        public FriendGlobalRewards match_rewards_global { set { matchRewardsGlobal = value; } }
        public FriendFriendRewards match_rewards_friend { set { matchRewardsFriend = value; } }
    }

    public class FriendDefaultRecord
    {
        /// <summary>
        /// Win and lose counts, both 0 by default.
        /// </summary>
        public int win  = 0;
        public int lose = 0;
    }

    public class FriendBaseData
    {
        /// <summary>
        /// Filled through user_id. FriendExtData inherits these fields.
        /// </summary>
        public string userID;
        public int timestamp;
        
        public string user_id           { set { userID = value; } }
    }
    
    public class FriendExtData : FriendBaseData
    {
        /// <summary>
        /// Adds the full name and a win/lose record to the base friend data.
        /// </summary>
        public string nameFull;        
        
        public int win                  = 0;
        public int lose                 = 0;
        
        public string name_full         { set { nameFull = value; } }
    }
}
