/*
 * Holds the player's own profile as a lazily created singleton and answers game queries from it:
 * experience progress, energy and condition regeneration, cards, equipment, tokens, quests,
 * fixtures, sponsor timing and friends. syncAllData must run first, because it caches the system
 * config that the regen, experience, feature, equipment and match methods read, and then it loads
 * each JSON section. The quest methods combine the player's per-city progress, keyed by
 * currCityID, with system quest data to pick the current quest for each spot. Most lookups are
 * linear scans that return the first match or null.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class UserSelf : BaseUserSelf {
    /// <summary>
    /// Shared instance: GetInstance creates it on first use, and Destroy clears it so the next call
    /// builds a fresh one.
    /// </summary>
    private static UserSelf Instance;
    
    [System.NonSerialized] private BaseSystemConfig systemConfig;
	[System.NonSerialized] public BaseClubData clubData;
	private ClubDataGetter.GetterCallback mClubDataCallback;

	public UserSelf() {
	}

	public static UserSelf GetInstance() {
		if(UserSelf.Instance == null) {
			UserSelf.Instance = new UserSelf();
		}
		return UserSelf.Instance;
	}

	public static void Destroy() {
		UserSelf.Instance = null;
	}

	public void syncAllData(JObject userData) {
		// Cached before the sections load; systemConfig is only assigned here, so every method
		// that reads it needs this call to have run.
		systemConfig = SystemConfig.GetInstance ().config;

		// Each section is passed by its key, and the JObject indexer gives null for a key that is
		// not present.
		syncDataWithJSON ("chardata", userData ["chardata"]);

		syncDataWithJSON ("equipments", userData ["equipments"]);
		syncDataWithJSON ("consumables", userData ["consumables"]);
		syncDataWithJSON ("cards", userData ["cards"]);
		syncDataWithJSON ("achievements", userData ["achievements"]);
		
		syncDataWithJSON ("quests", userData ["quests"]);
		syncDataWithJSON ("contract", userData ["contract"]);
		
		syncDataWithJSON ("userfriends", userData ["userfriends"]);

		// syncing the game configuration data for the Home
		HomeHubGetter.GetInstance().syncHomeBaseData(userData);
	}

	public void syncSelfClubData() {
		// Without a club ID, clubData keeps whatever value it had, and updateMemberInjury later
		// reads that value.
		if (!string.IsNullOrEmpty (clubDetails.clubID)) {
			clubData = ClubDataGetter.GetInstance ().getClubDataById (clubDetails.clubID);
		}
	}

	public List<string> getUnlockedFeature (int playerLevel) {
		List<string> unlocked = new List<string> ();

		foreach(KeyValuePair<string, int[]> Entry in systemConfig.confLockedFeature) {
			// Each entry holds an unlock level at index 0 and a generation at index 1; only exact
			// matches count, so this lists the features unlocked at that level, not all features
			// up to it.
			if(Entry.Value[0] == playerLevel && Entry.Value[1] == generation) {
				unlocked.Add(Entry.Key);
			}
		}

		return unlocked;
	}

	public int getEnergyRegenTime (int currTime) {
		// Time of the last regen plus the regen interval, minus now: regenEnergy 1000, regenTime
		// 300 and currTime 1200 give 100; the result goes negative once the interval has passed.
		return regenEnergy + systemConfig.confEnergy.regenTime - currTime;
	}

	public int getCondRegenTime (int currTime) {
		return regenCond + systemConfig.confCondition.regenTime - currTime;
	}

	public bool isEnergyMax () {
		return energy >= systemConfig.confEnergy.max;
	}

	public bool isCondMax () {
		return condition >= getMaxCondition ();
	}

	public BasePlaystyle getTotalPlaystyle () {
		BasePlaystyle total = new BasePlaystyle();

		foreach (UserCardSlot slot in cardSlots) {
			if(slot.active) {
				// Sums playstyles with BasePlaystyle's + operator and skips inactive slots.
				total += slot.details.playstyle;
			}
		}

		return total;
	}

	public int getNextExp (int targetLevel) {
		int maxLevel = systemConfig.confCharExp.maxLvl;
		// Levels past the configured maximum need 0 experience, and the methods below read 0 as
		// the level cap.
		if(targetLevel > maxLevel) {
			return 0;
		} else {
			int baseExp = systemConfig.confCharExp.expBase [targetLevel];
			float modification = (float)getExpMod(generation);

			// Rounded up: base 100 with a modifier of 1.25 gives 125, and with 1.255 it gives 126.
			int totalNeeded = Mathf.CeilToInt (modification * baseExp);

			return totalNeeded;
		}
	}

	public float getNextExpRate () {
		int currLevelNextExp = getNextExp (level);
		int nextLevelNextExp = getNextExp (level + 1);
		float rate = 1f;
		if(nextLevelNextExp > 0) {
			// Fraction of the current level's span that is covered: thresholds 100 and 250 with
			// 160 experience give 60/150 = 0.4; at the cap the next threshold is 0 and the rate
			// stays 1.
			rate = (float)(experience - currLevelNextExp) / (float)(nextLevelNextExp - currLevelNextExp);
		}
		return rate;
	}

	public string getNextExpRateString () {
		int currLevelNextExp = getNextExp (level);
		int nextLevelNextExp = getNextExp (level + 1);
		if(nextLevelNextExp > 0) {
			return (experience - currLevelNextExp) + " / " + (nextLevelNextExp - currLevelNextExp);
		} else {
			// At the cap both halves show the current level's threshold, so the bar reads full.
			return currLevelNextExp + " / " + currLevelNextExp;
		}
	}

	public int getNextExpAmmount () {
		int nextLevelNextExp = getNextExp (level + 1);
		if(nextLevelNextExp == 0) {
			// -1 marks the level cap, where no further experience can be gained.
			return -1;
		} else {
			return nextLevelNextExp - experience;
		}
	}

	public int getCurrAvailableCardSlots () {
		int currAvailable = 0;
		foreach (UserCardSlot slot in cardSlots) {
			if(slot.available) {
				currAvailable++;
			}
		}

		return currAvailable;
	}

	public UserCard getCard (string uidx) {
		for (int i = 0; i < userCards.Count; i++) {
			if(userCards[i].uidx == uidx) {
				return userCards[i];
			}
		}
		return null;
	}

	public UserCard getCard (string cardID, string uidx) {
		for (int i = 0; i < userCards.Count; i++) {
			if(userCards[i].itemID == cardID && userCards[i].uidx == uidx) {
				return userCards[i];
			}
		}
		return null;
	}

	public UserCardSlotsDetail getActiveCard (string cardID, string uidx) {
		for (int i = 0; i < cardSlots.Count; i++) {
			if(cardSlots[i].active && cardSlots[i].details.itemID == cardID && cardSlots[i].details.uidx == uidx) {
				return cardSlots[i].details;
			}
		}
		return null;
	}

	public UserCard getCardFromActiveCardIndex (int index) {
		// index must lie inside cardSlots; the active slot's itemID and uidx are looked up again
		// in userCards.
		if(cardSlots[index].active) {
			return getCard(cardSlots[index].details.itemID, cardSlots[index].details.uidx);
		}
		return null;
	}

	public UserEquipment getEquipment (string itemID, string uidx) {
		// itemID needs at least four characters, and its fourth character must be a key in
		// equipCategories, since Substring and the indexer throw otherwise.
		string itemType = itemID.Substring (3, 1);
		string category = systemConfig.equipCategories [itemType];
		// A player with no items in that category gets null rather than an exception.
		if(!userEquipments.ContainsKey(category)) {
			return null;
		}
		for (int i = 0; i < userEquipments[category].Count; i++) {
			if(userEquipments[category][i].itemID == itemID && userEquipments[category][i].uidx == uidx) {
				return userEquipments[category][i];
			}
		}
		return null;
	}

	public UserConsumable getConsumable (string itemID) {
		for (int i = 0; i < userConsumables.Count; i++) {
			if(userConsumables[i].itemID == itemID) {
				return userConsumables[i];
			}
		}
		return null;
	}

	public UserToken getToken (string itemID) {
		for (int i = 0; i < userTokens.Count; i++) {
			if(userTokens[i].itemID == itemID) {
				return userTokens[i];
			}
		}
		return null;
	}

	public int getTokenAmount (string itemID) {
		// Quantity of the first token with this itemID, or 0 when there is none.
		int tokensCount = userTokens.Count;
		if(tokensCount == 0) {
			return 0;
		}
		for (int i = 0; i < tokensCount; i++) {
			if(userTokens[i].itemID == itemID) {
				return userTokens[i].qty;
			}
		}
		return 0;
	}

	public void addEquipment (UserEquipment newEquipment) {
		BaseSystemEquipment item = SystemEquipment.GetInstance().getEquipmentById(newEquipment.itemID);
		// Items unknown to SystemEquipment are dropped without being added.
		if(item == null) {
			return;
		}
		string category = item.category;
		
		// Category lists are created on first use.
		if (!userEquipments.ContainsKey (category)) {
			userEquipments[category] = new List<UserEquipment>();
		}
		userEquipments[category].Add (newEquipment);
	}

	public void setNewEquipment (UserEquipment newEquipment) {
		bool replaced = false;
		foreach(KeyValuePair<string, List<UserEquipment>> Entry in userEquipments) {
			for (int i = 0; i < Entry.Value.Count; i++) {
				// Only the first item that matches both itemID and uidx is updated.
				if(Entry.Value[i].itemID == newEquipment.itemID && Entry.Value[i].uidx == newEquipment.uidx) {
					bool deleted = false;
					// Zero or negative durability removes the item instead of replacing it;
					// removing during the loop is fine because the loop breaks right after.
					if(newEquipment.durability <= 0) {
						// punishment due to zero durability
						userEquipments[Entry.Key].RemoveAt(i);
						deleted = true;
					} else {
						userEquipments[Entry.Key][i] = newEquipment;
					}
					replaced = true;

					// equipped items check
					UserSelf userSelf = UserSelf.GetInstance ();
					string itemType = newEquipment.itemID.Substring (3, 1);
					string category = systemConfig.equipCategories [itemType];
					// If the changed item is the one equipped in its category, the equipped entry
					// is cleared on deletion or gets the new slot count and stats, and recPos is
					// recomputed in both cases.
					if(userSelf.equipments[category] != null && userSelf.equipments[category].uidx.Equals(newEquipment.uidx)) {
						if(deleted) {
							userSelf.equipments[category] = null;
							userSelf.recPos = userSelf.getRecPos();
						} else {
							userSelf.equipments[category].numUsedSlot = newEquipment.numUsedSlot;
							userSelf.equipments[category].totalStats = newEquipment.totalStats;
							userSelf.recPos = userSelf.getRecPos();
						}
					}
					// The inner break leaves the list, and the replaced flag then stops the loop
					// over the dictionary.
					break;
				}
			}
			if(replaced) {
				break;
			}
		}
	}

	public void syncCityProgress (string cityID, QuestCity cityProgress) {
		// Overwrites any earlier progress stored for the city.
		progress[cityID] = cityProgress;
	}

	public int getQuestState (List<QuestCondition> conditions) {
		// Returns 0 when no condition has progress, 2 when every condition reaches its target and
		// 1 otherwise: (0/3, 0/2) gives 0, (1/3, 2/2) gives 1, (3/3, 2/2) gives 2, and an empty
		// list gives 0.
		bool canClaimAll = true;
		bool notStarted = true;
		foreach (QuestCondition condition in conditions) {
			if(condition.current > 0) {
				notStarted = false;
			}
			if(condition.current < condition.target) {
				canClaimAll = false;
			}
		}

		if(notStarted) {
			return 0;
		} else if (canClaimAll) {
			return 2;
		} else {
			return 1;
		}
	}

	public int getQuestState (string questId) {
		// A quest that is not active in the current city reports 0, the same as not started.
		if (progress.ContainsKey (currCityID)) {
			foreach (QuestActive item in progress[currCityID].active) {
				if(item.questID.Equals(questId)) {
					return getQuestState(item.conditions);
				}
			}
		}
		return 0;
	}

	public List<QuestCondition> getQuestProgress (string questId) {
		if (progress.ContainsKey (currCityID)) {
			foreach (QuestActive item in progress[currCityID].active) {
				if(item.questID.Equals(questId)) {
					// Returns the stored list itself, so changes made by callers alter the stored
					// progress.
					return item.conditions;
				}
			}
		}
		
		// For a quest that is not active, builds zeroed conditions from the system quest's
		// targets; the quest ID must exist in SystemQuest, since its data is read directly.
		List<QuestCondition> emptyCondi = new List<QuestCondition>();

		foreach (BaseSystemQuestData.QuestCondition conditionData in SystemQuest.GetInstance().getSystemQuestDataById(questId).conditions) {
			QuestCondition userCondition = new QuestCondition ();
			userCondition.current = 0;
			userCondition.target = conditionData.target;
			emptyCondi.Add(userCondition);
		}

		return emptyCondi;
	}

	public float getQuestCompletion (string questId) {
		return getQuestCompletion(getQuestProgress (questId));
	}

	public float getQuestCompletion (List<QuestCondition> conditions) {
		float current = 0f;
		int target = 0;
		foreach (QuestCondition condition in conditions) {
			current = current + condition.current;
			target = target + condition.target;
		}

		// Ratio of summed progress to summed targets: (1/3, 2/2) gives 3/5 = 0.6; progress above a
		// target is not capped.
		return current / (float)target;
	}

	public Dictionary<string, QuestActive> getUserQuestData () {
		BaseSystemQuestCityData systemCityData = SystemQuest.GetInstance ().getSystemQuestCityDataById (currCityID);
		Dictionary<string, QuestActive> userQuests = new Dictionary<string, QuestActive> ();

		// The seven quest spots A to G; the returned map has a key for each, though the value may
		// be null.
		string[] spotTypes = { "A", "B", "C", "D", "E", "F", "G" };
		Dictionary<string, QuestSpot> spotsProgressData;

		// Active quests claim their spots first; if the city has no stored progress, each spot
		// gets a fresh QuestSpot record.
		if (progress.ContainsKey (currCityID)) {
			QuestCity cityData = progress [currCityID];
			foreach (QuestActive questData in cityData.active) {
				userQuests[questData.spot] = questData;
			}
			spotsProgressData = cityData.spotsData;
		} else {
			spotsProgressData = new Dictionary<string, QuestSpot> ();
			foreach (string spotType in spotTypes) {
				spotsProgressData[spotType] = new QuestSpot ();
			}
		}

		foreach (string spotType in spotTypes) {
			if(!userQuests.ContainsKey(spotType)) {
				string questId = string.Empty;
				bool linear = true;
				List<string> linearQuests = systemCityData.spotsData[spotType].linear;
				// IndexOf gives -1 when the last linear quest is not in the list, so the next
				// position is 0, the first quest; with [q1, q2, q3], q2 as the last gives q3, and
				// q3 gives 3, equal to Count, so side quests are tried.
				int linearPos = linearQuests.IndexOf(spotsProgressData[spotType].linear) + 1;
				if(linearPos != linearQuests.Count) {
					questId = linearQuests[linearPos];
				} else {
					List<string> sideQuests = systemCityData.spotsData[spotType].side;
					if(sideQuests.Count > 0) {
						// Side quests cycle: the one after the last side quest is chosen, wrapping
						// back to the first past the end.
						int sideQuestPos = sideQuests.IndexOf(spotsProgressData[spotType].side) + 1;
						if(sideQuestPos >= sideQuests.Count) {
							sideQuestPos = 0;
						}

						linear = false;
						questId = sideQuests[sideQuestPos];
					}
				}

				QuestActive newData = null;
				// A spot whose linear quests are done and that has no side quests keeps an empty
				// ID and maps to null.
				if(!string.IsNullOrEmpty(questId)) {
					BaseSystemQuestData systemQuestData = SystemQuest.GetInstance ().getSystemQuestDataById (questId);
					newData = new QuestActive ();
					newData.questID = questId;
					newData.type = !linear ? "side" : "linear";
					newData.spot = spotType;
					newData.conditions = new List<QuestCondition> ();
					foreach (BaseSystemQuestData.QuestCondition conditionData in systemQuestData.conditions) {
						QuestCondition newCondition = new QuestCondition ();
						newCondition.current = 0;
						newCondition.target = conditionData.target;

						newData.conditions.Add (newCondition);
					}
				}

				userQuests [spotType] = newData;
			}
		}

		return userQuests;
	}

	public float getQuestCityCompletion (string cityID) {
		if (progress.ContainsKey (cityID)) {
			string[] spotTypes = { "A", "B", "C", "D", "E", "F", "G" };
			int currentAll = 0;
			int totalAll = 0;
			BaseSystemQuestCityData systemCityData = SystemQuest.GetInstance ().getSystemQuestCityDataById (cityID);
			foreach (string spotType in spotTypes) {
				List<string> linearQuests = systemCityData.spotsData[spotType].linear;
				// Each spot adds its last completed linear quest's index plus one, out of its
				// linear list size; a spot with 4 linear quests whose last done is the second adds
				// 2 of 4, and a spot with none done adds 0.
				int linearPos = linearQuests.IndexOf(progress[cityID].spotsData[spotType].linear);
				totalAll = totalAll + linearQuests.Count;
				currentAll = currentAll + linearPos + 1;
			}
			
			return (float)currentAll / (float)totalAll;
		}
		// Cities with no stored progress report 0.
		return 0f;
	}

	public int getQuestCityUnclaimed () {
		int result = 0;
		if (progress.ContainsKey (currCityID)) {
			foreach (QuestActive item in progress[currCityID].active) {
				if(getQuestState(item.conditions) == 2) {
					result++;
				}
			}
		}
		return result;
	}

	public int getQuestCityNew () {
		int result = 0;
		// getUserQuestData can hold null entries for spots with no quest, and these are skipped.
		foreach (KeyValuePair<string, QuestActive> entry in getUserQuestData()) {
			QuestActive item = entry.Value;
			if(item != null) {
				string questId = item.questID;
				int questState = getQuestState(item.conditions);
				int minLevel = SystemQuest.GetInstance().getSystemQuestDataById(questId).minLevel;
				// A quest counts as new when it is started or the player meets its minimum level,
				// and UserPersistence has not marked it viewed.
				if(questState != 0 || level >= minLevel) {
					if(!UserPersistence.GetInstance().quest.isQuestViewed(questId)) {
						result++;
					}
				}
			}
		}

		return result;
	}

	public List<QuestActive> getOngoingQuestData () {
		if(progress.ContainsKey(currCityID)) {
			return progress[currCityID].active;
		}
		
		// A new empty list when the city has no progress, so callers can iterate without a check.
		return new List<QuestActive> ();
	}

	public bool isAnyQuestCompleted () {
		if (progress.ContainsKey (currCityID)) {
			foreach (QuestActive item in progress[currCityID].active) {
				if(getQuestState(item.conditions).Equals(2)) {
					return true;
				}
			}
		}
		
		return false;
	}

	public bool isAnySidejobCompleted () {
		int timestamp = UtilTime.GetCurrentTimestamp ();
		foreach (QuestActiveJob job in activejobs) {
			// A job is done once its completion timestamp is strictly before now.
			if(job.complete < timestamp) {
				return true;
			}			
		}
		
		return false;
	}

	public bool isAnyRoutineCompleted () {
		foreach(KeyValuePair<string, QuestRoutineProgress> Entry in routinequests.progress) {
			// Completed means the target is reached and the reward not yet claimed;
			// getIncompleteRoutine counts unclaimed entries still below target.
			if(!Entry.Value.claimed && Entry.Value.current >= Entry.Value.target) {
				return true;
			}
		}
		return false;
	}

	public int getIncompleteRoutine () {
		int result = 0;
		foreach(KeyValuePair<string, QuestRoutineProgress> Entry in routinequests.progress) {
			if(!Entry.Value.claimed && Entry.Value.current < Entry.Value.target) {
				result++;
			}
		}
		return result;
	}

	public UserNegotiation getNegotiation (string clubID) {
		for (int i = 0; i < negotiations.Count; i++) {
			if(negotiations[i].clubID == clubID) {
				return negotiations[i];
			}
		}

		return null;
	}

	public BaseCompetitionData.ClubFixturesData getNextMatch () {
		if (string.IsNullOrEmpty (clubDetails.clubID)) {
			return null;
		}

		ClubFixtureGetter clubFixtureGetter = ClubFixtureGetter.GetInstance();
		List<BaseCompetitionData.ClubFixturesData> fixtureDataList = clubFixtureGetter.getFixtures();

		if (fixtureDataList == null || fixtureDataList.Count == 0) {
			return null;
		}

		int currTime = UtilTime.GetCurrentTimestamp ();
		int liveEnd = systemConfig.confPreMatch.liveend;

		// Sorts the list from getFixtures in place by start time, so the first fixture that
		// qualifies is the earliest.
		fixtureDataList.Sort (SortMatchByTime);

		// get the first match whose live window has not ended yet
		for (int i = 0; i < fixtureDataList.Count; i++) {
			// A match still counts until its live window ends: timestamp 1000 with liveend 600 is
			// returned at 1500 but not at 1600.
			if(currTime < fixtureDataList[i].timestamp + liveEnd) {
				return fixtureDataList[i];
			}
		}

		return null;
	}

	public BaseCompetitionData.ClubFixturesData getNextMatchNonActive () {
		if (string.IsNullOrEmpty (clubDetails.clubID)) {
			return null;
		}
		
		ClubFixtureGetter clubFixtureGetter = ClubFixtureGetter.GetInstance();
		List<BaseCompetitionData.ClubFixturesData> fixtureDataList = clubFixtureGetter.getFixtures();
		
		if (fixtureDataList == null || fixtureDataList.Count == 0) {
			return null;
		}
		
		int currTime = UtilTime.GetCurrentTimestamp ();
		
		fixtureDataList.Sort (SortMatchByTime);

		for (int i = 0; i < fixtureDataList.Count; i++) {
			// Unlike getNextMatch, only fixtures that have not started yet qualify.
			if(currTime < fixtureDataList[i].timestamp) {
				return fixtureDataList[i];
			}
		}
		
		return null;
	}

	public void updateMemberInjury() {
		// Needs clubData to have been loaded by syncSelfClubData.
		foreach (var item in clubData.memberData) {
			item.Value.checkInjuryRecovery();
		}
	}

	private static int SortMatchByTime(BaseCompetitionData.ClubFixturesData a, BaseCompetitionData.ClubFixturesData b) {
		return a.timestamp.CompareTo(b.timestamp);
	}

	//--------Sponsor-------

	public BaseSponsorData getActiveDetail()
	{
		SystemSponsor systemSponsor = SystemSponsor.GetInstance ();
		BaseSponsorData sponsorData = systemSponsor.GetSponsorById (sponsor.activeSponsor);

		return sponsorData;
	}

	public int calculateRemainingTime()
	{ 
		int nowTimestamp = UtilTime.GetCurrentTimestamp ();
		// Goes negative once nextClaim has passed.
		int remainingTime = sponsor.nextClaim - nowTimestamp;

		return remainingTime;
	}

	//-------Friend List User Self--------
	public FriendExtData getFriendData(string userID) {
		foreach (FriendExtData item in userFriends.friendList) {
			if(item.userID.Equals(userID)) {
				return item;
			}
		}
		
		return null;
	}

	public FriendExtData getFriendDataByName(string name) {
		foreach (FriendExtData item in userFriends.friendList) {
			if(item.nameFull.Equals(name)) {
				return item;
			}
		}
		
		return null;
	}
	
	public bool isFriend (string userID) {
		return getFriendData(userID) != null;
	}

	public bool isFriendByName (string name) {
		return getFriendDataByName(name) != null;
	}

	public bool isFbFriendByName (string name) {
		FriendExtData friendData = getFriendDataByName (name);
		// A friend found by display name counts as a Facebook friend only if their userID is in
		// facebookFriends.
		return friendData != null && userFriends.facebookFriends.Contains (friendData.userID);
	}
	
	public FriendBaseData getSentReqData(string userID) {
		foreach (FriendBaseData item in userFriends.sentRequest) {
			if(item.userID.Equals(userID)) {
				return item;
			}
		}
		
		return null;
	}
	
	public bool isSentReqExists (string userID) {
		return getSentReqData(userID) != null;
	}

	public FriendBaseData getRcvdReqData(string userID) {
		foreach (FriendBaseData item in userFriends.receivedRequest) {
			if(item.userID.Equals(userID)) {
				return item;
			}
		}
		
		return null;
	}
	
	public bool isRcvdReqExists (string userID) {
		return getRcvdReqData(userID) != null;
	}
	
	public void deleteFromFriendList (string userID) {
		FriendExtData toDelete = getFriendData (userID);
		// If no friend matches, null is passed to Remove, which removes nothing unless the list
		// holds a null entry.
		userFriends.friendList.Remove (toDelete);
	}

	public void addToSentRequest(string userID) {
		FriendBaseData newData = new FriendBaseData ();
		newData.userID = userID;
		// Stamped with the current time.
		newData.timestamp = UtilTime.GetCurrentTimestamp ();
		userFriends.sentRequest.Add (newData);
	}
	
	public void deleteFromSentRequest (string userID) {
		FriendBaseData toDelete = getSentReqData (userID);
		userFriends.sentRequest.Remove (toDelete);
	}
	
	public void deleteFromRcvdRequest (string userID) {
		FriendBaseData toDelete = getRcvdReqData (userID);
		userFriends.receivedRequest.Remove (toDelete);
	}

	public int getLastFriendTime () {
		// Newest friend timestamp, or 0 for an empty list.
		int largest = 0;
		foreach (FriendExtData item in userFriends.friendList) {
			if(item.timestamp > largest) {
				largest = item.timestamp;
			}
		}
		return largest;
	}

	public int getLastRequestTime () {
		int largest = 0;
		foreach (FriendBaseData item in userFriends.receivedRequest) {
			if(item.timestamp > largest) {
				largest = item.timestamp;
			}
		}
		return largest;
	}

	public int getLastHistoryTime () {
		int largest = 0;
		// Without loaded match history, falls back to the stored lastHistoryTime; otherwise uses
		// the newest entry the player did not start, or 0.
		if (userFriends.matchHistory == null) {
			largest = userFriends.lastHistoryTime;
		} else {
			foreach (FriendMatchHistory item in userFriends.matchHistory) {
				if(!item.selfInitiate && item.timestamp > largest) {
					largest = item.timestamp;
				}
			}
		}
		return largest;
	}
}
