/*
 * Tracks actions against the user's daily routine quests and adds the gathered amounts to their
 * stored progress. It follows the same static Reset, TrackQuest, Filter, Apply sequence as the
 * story quest tracker. Each routine has one category, one sub-condition map and one tracking key,
 * so a candidate holds a single value and state instead of per-condition arrays. Progress is
 * written only for routines that already have an entry in the user's routine progress map; no
 * entry is created here.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestRoutine
{
    #region Quest Tracking

    private static List<BaseRoutineTrack> HoldTrack;
    private static List<BaseRoutineTrack> BaseTrack;
    private static UserSelf User;

    public class BaseRoutineTrack
    {
        public const int STATE_NONE = 0;
        public const int STATE_INVALID = -1;
        public const int STATE_VALUE = 1;

        public string routineID;
        public int updateValue;
        public int updateState;
        public BaseUserSelf.QuestRoutineData routineData;

        /// <summary>
        /// A matching category starts at amount 1 and state NONE, any other category at 0 and
        /// INVALID. TrackQuest passes only routines whose category matches, so its candidates begin
        /// at 1.
        /// </summary>
        public BaseRoutineTrack(string routineid, string category, BaseUserSelf.QuestRoutineData data)
        {
            routineID = routineid;
            routineData = data;
            if (data.category.Equals(category))
            {
                updateValue = 1;
                updateState = STATE_NONE;
            }
            else
            {
                updateValue = 0;
                updateState = STATE_INVALID;
            }
        }

        /// <summary>
        /// Copies the two value fields and shares routineData. ResetHold uses it to rebuild
        /// BaseTrack from the held list.
        /// </summary>
        public BaseRoutineTrack(BaseRoutineTrack data)
        {
            routineID = data.routineID;
            routineData = data.routineData;
            updateValue = data.updateValue;
            updateState = data.updateState;
        }
    }

    #endregion

    public static void Reset()
    {
        HoldTrack = new List<BaseRoutineTrack>();
        BaseTrack = new List<BaseRoutineTrack>();
        User = UserSelf.GetInstance();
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
        // Leftover candidates mean the previous action was not applied. They are dropped and this
        // action is skipped.
        if (BaseTrack.Count > 0)
        {
            Debug.LogError("Invalid Base Routine Tracking: Previous Data Exists");
            BaseTrack.Clear();
        }
        else
        {
            // The category is the text after the first dot, e.g. "base.battle" gives "battle". An
            // action without a dot throws.
            string questCategoryType = action.Split('.')[1];

            foreach (BaseUserSelf.QuestRoutineData curr in User.routinequests.dailylist)
            {
                if (curr.category.Equals(questCategoryType))
                {
                    string routineID = curr.routineID;
                    BaseTrack.Add(new BaseRoutineTrack(routineID, questCategoryType, curr));
                }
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
        for (int i = 0; i < BaseTrack.Count; i++)
        {
            BaseRoutineTrack trackData = BaseTrack[i];
            bool isTracking = false;

            BaseUserSelf.QuestRoutineData routine = trackData.routineData;
            if (trackData.updateState != BaseRoutineTrack.STATE_INVALID)
            {
                bool isValid = true;
                // Routines that do not list this code stay valid. min_ and max_ codes compare as
                // ints, so value must be a boxed int; other codes compare string forms. Example:
                // subcond {"max_time": 60} with Filter("max_time", 45) passes.
                if (routine.subcond.Count > 0 &&
                    routine.subcond.ContainsKey(subcondCode))
                {
                    string subcondCommand = subcondCode.Substring(0, 4);
                    switch (subcondCommand)
                    {
                        case "min_": isValid = (int)value >= (int)routine.subcond[subcondCode] ? true : false; break;
                        case "max_": isValid = (int)value <= (int)routine.subcond[subcondCode] ? true : false; break;
                        default: isValid = value.ToString().Equals(routine.subcond[subcondCode].ToString()); break;
                    }
                }

                if (isValid)
                {
                    isTracking = true;
                    // The tracking key sets the amount from the value and locks it with state
                    // VALUE. Later passing filters then keep that amount instead of setting 1.
                    if (routine.tracking.Equals(subcondCode))
                    {
                        trackData.updateValue = (int)value;
                        trackData.updateState = BaseRoutineTrack.STATE_VALUE;
                    }
                    else if (trackData.updateState != BaseRoutineTrack.STATE_VALUE)
                    {
                        trackData.updateValue = 1;
                    }
                }
                else
                {
                    trackData.updateValue = 0;
                    trackData.updateState = BaseRoutineTrack.STATE_INVALID;
                }
            }

            Debug.Log("Routine Filter [" + routine.routineID + "] - Value [" + trackData.updateValue + "] - State [" + trackData.updateState + "]");

            // A routine that failed this or an earlier filter is removed. i is decremented so the
            // element shifted into slot i is still checked.
            if (!isTracking)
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
        foreach (BaseRoutineTrack thisTrack in BaseTrack)
            UpdateQuestProgress(thisTrack);

        BaseTrack.Clear();
    }

    public static List<string> GetTrackedQuests()
    {
        List<string> tracked = new List<string>();
        foreach (BaseRoutineTrack thisTrack in BaseTrack)
            tracked.Add(thisTrack.routineID);

        return tracked;
    }

    public static void Hold()
    {
        // Keeps a reference to the same list, not a copy.
        HoldTrack = BaseTrack;
    }

    public static void ResetHold()
    {
        BaseTrack = new List<BaseRoutineTrack>();
        foreach (BaseRoutineTrack thisTrack in HoldTrack)
            BaseTrack.Add(new BaseRoutineTrack(thisTrack));
    }

    public static void Release()
    {
        HoldTrack = null;
    }

    #region Quest Tracking

    private static void UpdateQuestProgress(BaseRoutineTrack trackData)
    {
        string questID = trackData.routineID;
        int amount = trackData.updateValue;
        // Non-positive amounts write nothing.
        if (amount > 0)
            UpdateTaskProgress(questID, amount, 0);
    }

    private static void UpdateTaskProgress(string routineID, int amount, int updateMode)
    {
        if (User.routinequests.progress.ContainsKey(routineID))
        {
            BaseUserSelf.QuestRoutineProgress task = User.routinequests.progress[routineID];
            // Completed routines stay unchanged. Otherwise the sum is clamped to target, e.g.
            // current 8, target 10, amount 5 gives 10.
            if (task.current < task.target)
            {
                if (updateMode == 0)
                    task.current = Mathf.Clamp(task.current + amount, 0, task.target);
                else
                    task.current = amount;
            }
        }
    }

    #endregion
}
