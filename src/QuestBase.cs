/*
 * Records which active quests an in-game action may advance, then writes that progress into the
 * user's per-city quest data. A caller runs Reset once. For each action it then runs TrackQuest to
 * pick candidate quests by category, one or more Filter (or FilterID) calls to narrow them by
 * sub-condition values, and Apply to add the gathered amounts and clear the working list. All
 * state is static and shared: BaseTrack holds the working candidates and HoldTrack a saved set
 * that ResetHold can copy back. Apply creates a user-side active quest entry on first progress,
 * provided the quest is placed on a spot in the current city.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestBase
{
    #region Quest Tracking

    /// <summary>
    /// Static working state. Every list is null until Reset runs, so Reset must come before any
    /// tracking call. User and SysQuest are the singletons captured at that moment.
    /// </summary>
    private static List<BaseQuestTrack> HoldTrack;
    private static List<BaseQuestTrack> BaseTrack;
    private static UserSelf User;
    private static SystemQuest SysQuest;

    /// <summary>
    /// Per-quest candidate record. updateValue and updateState are indexed in step with
    /// questData.conditions, so index j refers to the same condition in both arrays and in the
    /// user's active condition list built by PrepareActiveQuestData.
    /// </summary>
    public class BaseQuestTrack
    {
        public const int STATE_NONE = 0;
        public const int STATE_INVALID = -1;
        public const int STATE_VALUE = 1;

        public string questID;
        public int[] updateValue;
        public int[] updateState;
        public BaseSystemQuestData questData;

        public BaseQuestTrack(string questid, string category, BaseSystemQuestData data)
        {
            questID = questid;
            questData = data;
            updateValue = new int[questData.conditions.Count];
            updateState = new int[questData.conditions.Count];
            // Conditions of the tracked category start with amount 1 and state NONE. Others get 0
            // and INVALID, which makes Filter skip them and UpdateQuestProgress add nothing for
            // them.
            for (int i = 0; i < updateValue.Length; i++)
            {
                if (data.conditions[i].category.Equals(category))
                {
                    updateValue[i] = 1;
                    updateState[i] = STATE_NONE;
                }
                else
                {
                    updateValue[i] = 0;
                    updateState[i] = STATE_INVALID;
                }
            }
        }

        /// <summary>
        /// Copy used by ResetHold. The arrays are cloned so that Filter calls on the copy do not
        /// change the held record, while questData stays shared.
        /// </summary>
        public BaseQuestTrack(BaseQuestTrack data)
        {
            questID = data.questID;
            questData = data.questData;
            updateValue = (int[])data.updateValue.Clone();
            updateState = (int[])data.updateState.Clone();
        }
    }

    #endregion

    public static void Reset()
    {
        HoldTrack = new List<BaseQuestTrack>();
        BaseTrack = new List<BaseQuestTrack>();
        User = UserSelf.GetInstance();
        SysQuest = SystemQuest.GetInstance();
    }

    /// <summary>
    /// Tracks an action using Category format:
    ///     Base.Action
    /// Used to loop the current active quest and for all context
    /// that match that action a tracking data is created into the
    /// base track data
    /// </summary>
    /// <param name="action">Category code [e.g. battle]</param>
    public static void TrackQuest(string action)
    {
        // Entries left from an earlier action mean Apply was not called. The list is cleared and
        // this action is not tracked, so a new TrackQuest call is needed.
        if (BaseTrack.Count > 0)
        {
            Debug.LogError("Invalid Base Quest Tracking: Previous Data Exists");
            BaseTrack.Clear();
        }
        else
        {
            // The action must contain a dot; the part after the first dot is the category, e.g.
            // "base.battle" gives "battle". Without a dot, indexing [1] throws.
            string questCategoryType = action.Split('.')[1];

            foreach (KeyValuePair<string, BaseUserSelf.QuestActive> item in User.getUserQuestData())
            {
                BaseUserSelf.QuestActive quest = item.Value;
                if (quest == null)
                    continue;

                string questID = quest.questID;
                BaseSystemQuestData questData = SysQuest.getSystemQuestDataById(questID);
                // Only quests the user has reached by level and that have at least one condition
                // of this category become candidates.
                if (IsQuestValid(questData, questCategoryType))
                    BaseTrack.Add(new BaseQuestTrack(questID, questCategoryType, questData));
            }
        }
    }

    /// <summary>
    /// To be called within the action context after tracking has been performed.
    /// This step is used to finalize the checking process per context available.
    /// Should be executed before the Apply step.
    /// </summary>
    public static void Filter(string subcondCode, object value)
    {
        // Each call narrows candidates by one sub-condition code. Example: a condition with
        // subcond {"min_level": 5} and Filter("min_level", 3) gives 3 >= 5 false, so that
        // condition becomes 0/INVALID for the rest of this action. A track with no condition
        // passing in this call is removed.
        for (int i = 0; i < BaseTrack.Count; i++)
        {
            BaseQuestTrack trackData = BaseTrack[i];
            bool isTracking = false;

            BaseSystemQuestData quest = trackData.questData;
            int length = trackData.questData.conditions.Count;
            for (int j = 0; j < length; j++)
            {
                BaseSystemQuestData.QuestCondition condition = quest.conditions[j];
                if (trackData.updateState[j] != BaseQuestTrack.STATE_INVALID)
                {
                    bool isValid = true;
                    // A condition that does not list this code is left valid, so unrelated filters
                    // do not exclude it.
                    if (condition.subcond.Count > 0 &&
                        condition.subcond.ContainsKey(subcondCode))
                    {
                        // The first four characters choose the comparison. min_ and max_ compare
                        // as ints, so value must be a boxed int; any other code compares the
                        // string forms.
                        string subcondCommand = subcondCode.Substring(0, 4);
                        switch (subcondCommand)
                        {
                            case "min_": isValid = (int)value >= (int)condition.subcond[subcondCode] ? true : false; break;
                            case "max_": isValid = (int)value <= (int)condition.subcond[subcondCode] ? true : false; break;
                            default: isValid = value.ToString().Equals(condition.subcond[subcondCode].ToString()); break;
                        }
                    }

                    if (isValid)
                    {
                        isTracking = true;
                        // When the code is the condition's tracking key, the passed value becomes
                        // the amount, e.g. Filter("kills", 7) sets 7 and state VALUE. Later
                        // non-tracking filters leave that 7 in place instead of resetting it to 1.
                        if (condition.tracking.Equals(subcondCode))
                        {
                            trackData.updateValue[j] = (int)value;
                            trackData.updateState[j] = BaseQuestTrack.STATE_VALUE;
                        }
                        else if (trackData.updateState[j] != BaseQuestTrack.STATE_VALUE)
                        {
                            trackData.updateValue[j] = 1;
                        }
                    }
                    else
                    {
                        trackData.updateValue[j] = 0;
                        trackData.updateState[j] = BaseQuestTrack.STATE_INVALID;
                    }
                }

                Debug.Log("Quest Filter [" + quest.questID + "] - Idx [" + j + "] - Value [" + trackData.updateValue[j] + "] - State [" + trackData.updateState[j] + "]");
            }

            // The index is stepped back after removal so the next element, shifted into slot i, is
            // not skipped.
            if (!isTracking)
            {
                BaseTrack.Remove(trackData);
                i--;
            }
        }
    }

    /// <summary>
    /// Keeps only candidates with this quest ID, dropping every other track.
    /// </summary>
    public static void FilterID(string questID)
    {
        for (int i = 0; i < BaseTrack.Count; i++)
        {
            BaseQuestTrack trackData = BaseTrack[i];
            if (!trackData.questID.Equals(questID))
            {
                BaseTrack.Remove(trackData);
                i--;
            }
        }
    }

    /// <summary>
    /// Apply changes to quest through out base track
    /// </summary>
    public static void Apply()
    {
        // Progress is written first and the list cleared afterwards, so the next TrackQuest starts
        // without the leftover-data error.
        foreach (BaseQuestTrack thisTrack in BaseTrack)
            UpdateQuestProgress(thisTrack);

        BaseTrack.Clear();
    }

    /// <summary>
    /// Reports the IDs still in BaseTrack, so it reflects filtering only when called before Apply.
    /// </summary>
    public static List<string> GetTrackedQuests()
    {
        List<string> tracked = new List<string>();
        foreach (BaseQuestTrack thisTrack in BaseTrack)
            tracked.Add(thisTrack.questID);

        return tracked;
    }

    public static void Hold()
    {
        // Stores a reference to the same list object, not a copy.
        HoldTrack = BaseTrack;
    }

    public static void ResetHold()
    {
        // A new list of copied tracks replaces BaseTrack, letting the held candidates be filtered
        // again from the saved state.
        BaseTrack = new List<BaseQuestTrack>();
        foreach (BaseQuestTrack thisTrack in HoldTrack)
            BaseTrack.Add(new BaseQuestTrack(thisTrack));
    }

    public static void Release()
    {
        HoldTrack = null;
    }

    #region Internals

    /// <summary>
    /// Checks if the quest is at valid status based on the current conditions
    /// </summary>
    /// <param name="questData">Data to be checked</param>
    /// <param name="category">Base Track Category</param>
    private static bool IsQuestValid(BaseSystemQuestData questData, string category)
    {
        if (User.level >= questData.minLevel)
        {
            foreach (BaseSystemQuestData.QuestCondition curr in questData.conditions)
            {
                if (category.Equals(curr.category))
                    return true;
            }
        }

        return false;
    }

    private static void UpdateQuestProgress(BaseQuestTrack trackData)
    {
        // Makes sure a user-side active entry exists before counting. If none could be created,
        // UpdateTaskProgress finds no match and nothing changes.
        PrepareActiveQuestData(trackData.questData);

        string questID = trackData.questID;
        for (int i = 0; i < trackData.updateValue.Length; i++)
        {
            // Only positive amounts are written, so invalid conditions holding 0 are skipped.
            int amount = trackData.updateValue[i];
            if (amount > 0)
                UpdateTaskProgress(questID, i, amount, 0);
        }
    }

    private static string GetCurrCityQuestSpot(BaseSystemQuestCityData cityData, string questID)
    {
        // Searches each spot's linear list and then its side list, returning the first spot code
        // that holds the quest, or empty when no spot in the city lists it.
        foreach (KeyValuePair<string, BaseSystemQuestCityData.SpotData> item in cityData.spotsData)
        {
            string spotCode = item.Key;
            BaseSystemQuestCityData.SpotData spotData = item.Value;

            foreach (string curr in spotData.linear)
            {
                if (curr.Equals(questID))
                    return spotCode;
            }

            foreach (string curr in spotData.side)
            {
                if (curr.Equals(questID))
                    return spotCode;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Checks if the selected quest exists in the current active data
    /// </summary>
    /// <param name="cityID">City Identity</param>
    /// <param name="questID">Quest Identity</param>
    private static bool IsQuestInProgress(string cityID, string questID)
    {
        // Creating the city entry first keeps the indexer below from failing for a city with no
        // progress yet.
        CheckForCityProgressData(cityID);
        BaseUserSelf.QuestCity cityData = User.progress[cityID];
        foreach (BaseUserSelf.QuestActive curr in cityData.active)
        {
            if (curr.questID.Equals(questID))
                return true;
        }

        return false;
    }

    private static void UpdateTaskProgress(string questID, int idx, int amount, int updateMode)
    {
        string currCityID = User.currCityID;
        foreach (BaseUserSelf.QuestActive quest in User.progress[currCityID].active)
        {
            if (quest.questID.Equals(questID))
            {
                BaseUserSelf.QuestCondition task = quest.conditions[idx];
                // Completed conditions are left alone. In additive mode the sum is clamped to
                // target: current 3, target 5, amount 4 gives 5.
                if (task.current < task.target)
                {
                    if (updateMode == 0)
                        task.current = Mathf.Clamp(task.current + amount, 0, task.target);
                    else
                        task.current = amount;
                }
                // Stops at the first active entry with this ID.
                break;
            }
        }
    }

    /// <summary>
    /// Checks city data before using the quest system
    /// </summary>
    /// <param name="cityID">Any data within the UserSelf</param>
    private static void CheckForCityProgressData(string cityID)
    {
        if (!User.progress.ContainsKey(cityID))
        {
            // A new city entry gets an empty active list and one empty spot record for each of
            // these seven codes.
            string[] LIST_SPOTS = { "A", "B", "C", "D", "E", "F", "G" };
            BaseUserSelf.QuestCity thisCity = new BaseUserSelf.QuestCity();
            thisCity.spotsData = new Dictionary<string, BaseUserSelf.QuestSpot>();
            thisCity.active = new List<BaseUserSelf.QuestActive>();
            User.progress.Add(cityID, thisCity);

            foreach (string curr in LIST_SPOTS)
                thisCity.spotsData.Add(curr, new BaseUserSelf.QuestSpot());
        }
    }

    /// <summary>
    /// Checks if quest exist, if not will configure a new set of data.
    /// </summary>
    /// <param name="questData">Quest Information</param>
    private static void PrepareActiveQuestData(BaseSystemQuestData questData)
    {
        string currCityID = User.currCityID;
        string questID = questData.questID;
        BaseSystemQuestCityData cityData = SysQuest.getSystemQuestCityDataById(currCityID);
        if (!IsQuestInProgress(currCityID, questID))
        {
            // Before anything should always check if there's already valid active quest data
            CheckForCityProgressData(currCityID);

            // Condition adding...
            List<BaseUserSelf.QuestCondition> questConditions = new List<BaseUserSelf.QuestCondition>();
            int length = questData.conditions.Count;
            for (int i = 0; i < length; i++)
            {
                BaseUserSelf.QuestCondition condition = new BaseUserSelf.QuestCondition();
                condition.current = 0;
                // Each new condition starts at 0 toward the system target, in the same order as
                // the system conditions, so indexes match the track arrays.
                condition.target = questData.conditions[i].target;
                questConditions.Add(condition);
            }

            string spotID = GetCurrCityQuestSpot(cityData, questID);
            // A quest not placed on any spot in the current city is never added as active, so its
            // progress is dropped.
            if (string.IsNullOrEmpty(spotID))
                return;

            // Save active quest data prepared
            BaseUserSelf.QuestActive active = new BaseUserSelf.QuestActive();
            active.questID = questID;
            active.spot = spotID;
            // The type is "linear" when the chosen spot's linear list has the quest, else "side".
            active.type = cityData.spotsData[spotID].linear.Contains(questID) ? "linear" : "side";
            active.conditions = questConditions;

            User.progress[currCityID].active.Add(active);
        }
    }

    #endregion
}
