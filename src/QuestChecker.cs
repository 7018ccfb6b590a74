/*
 * Forwards each quest tracking step to both QuestBase and QuestRoutine, story quests first and
 * routines second. Callers thus drive both systems with one Reset, then Track, Filter and Apply
 * per action, plus Hold, ResetHold and Release for saving and restoring candidates.
 */
using UnityEngine;

/// <summary>
/// All types of status that can accept quest progress, 
/// should implemented to <code>QuestChecker</code> class 
/// </summary>
public class QuestChecker
{
    public static void Track(string action)
    {
        QuestBase.TrackQuest(action);
        QuestRoutine.TrackQuest(action);
    }

    public static void Filter(string subcond, object value)
    {
        QuestBase.Filter(subcond, value);
        QuestRoutine.Filter(subcond, value);
    }

    public static void Apply()
    {
        QuestBase.Apply();
        QuestRoutine.Apply();
    }

    public static void Reset()
    {
        QuestBase.Reset();
        QuestRoutine.Reset();
    }

    public static void Hold()
    {
        QuestBase.Hold();
        QuestRoutine.Hold();
    }

    public static void ResetHold()
    {
        QuestBase.ResetHold();
        QuestRoutine.ResetHold();
    }

    public static void Release()
    {
        QuestBase.Release();
        QuestRoutine.Release();
    }
}
