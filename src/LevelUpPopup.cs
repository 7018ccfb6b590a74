/*
 * Shows level-up popups one at a time from a static queue of reached levels, then hands off to
 * feature-unlock popups or to an end callback. PrepareQueueData fills the queue and passes newly
 * unlocked features to UnlockPopup. ShowLevelUp takes the front level into a new popup prefab, and
 * each popup's close calls ShowLevelUp again, so the chain moves on as the player dismisses
 * popups. HoldCheck marks a running chain, and Reset must run first because it is what creates the
 * queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelUpPopup : MonoBehaviour
{
	public static bool HoldCheck;

	/// <summary>
	/// When set, the end of the chain opens the queued unlock popups and passes ChainEnd to them
	/// instead of calling it here.
	/// </summary>
	private static bool DirectUnlock;

	private static List<int> LevelUpQueue;

	private static EventDelegate.Callback ChainEnd;

	public LevelUpPopupIntro introPopup;

	public static void Reset()
	{
		HoldCheck = false;
		LevelUpQueue = new List<int>();
		DirectUnlock = false;
		ChainEnd = null;
	}

	/// <summary>
	/// Resumes levels left in the queue with no end callback and no unlock hand-off; returns true
	/// only if a chain started.
	/// </summary>
	public static bool HandleUnshownLevelUp()
	{
		if (!HoldCheck && LevelUpQueue.Count > 0)
		{
			DirectUnlock = false;
			ChainEnd = null;
			ShowLevelUp();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Queues levels and unlocked features without showing them, so HandleUnshownLevelUp can show
	/// them later.
	/// </summary>
	public static void QueueLevelUpChain(BaseUserSelf.AddExperienceReturnData addExpRetData)
	{
		if (addExpRetData != null && addExpRetData.achievenewlevel)
		{
			PrepareQueueData(addExpRetData);
		}
	}

	public static void ShowLevelUpChain(BaseUserSelf.AddExperienceReturnData addExpRetData, EventDelegate.Callback onEnd)
	{
		ShowLevelUpChain(addExpRetData, onEnd, true);
	}

	public static void ShowLevelUpChain(BaseUserSelf.AddExperienceReturnData addExpRetData, EventDelegate.Callback onEnd, bool directUnlock)
	{
		if (addExpRetData != null && addExpRetData.achievenewlevel)
		{
			PrepareQueueData(addExpRetData);
			DirectUnlock = directUnlock;
			ChainEnd = onEnd;
			ShowLevelUp();
		}
		else
		{
			// With no new level, onEnd runs at once, so it must not be null here.
			onEnd();
		}
	}

	private static void PrepareQueueData(BaseUserSelf.AddExperienceReturnData addExpRetData)
	{
		UserSelf instance = UserSelf.GetInstance();
		int levelinc = addExpRetData.levelinc;
		List<string> unlockedFeatures = new List<string>();
		for (int offset = levelinc; offset > 0; offset--)
		{
			// Counts back from the current level, which must already include the gain: level 7
			// with levelinc 3 queues 5, 6 and 7.
			int level = instance.level + 1 - offset;
			LevelUpQueue.Add(level);
			unlockedFeatures.AddRange(instance.getUnlockedFeature(level));
		}
		if (unlockedFeatures.Count > 0)
		{
			UnlockPopup.QueueUnlockedFeature(unlockedFeatures);
		}
	}

	private static void ShowLevelUp()
	{
		if (LevelUpQueue.Count > 0)
		{
			// While true, HandleUnshownLevelUp will not start a second chain.
			HoldCheck = true;
			GameObject gameObject = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Level up - Root");
			LevelUpPopup component = gameObject.GetComponent<LevelUpPopup>();
			int level = LevelUpQueue[0];
			LevelUpQueue.RemoveAt(0);
			// Only the listed levels report a funnel event; other levels show the popup without
			// one.
			switch (level)
			{
			case 3:
				UtilAnalytics.TrackFunnelActionNewUser3("Level3");
				break;
			case 4:
				UtilAnalytics.TrackFunnelActionNewUser3("Level4");
				break;
			case 5:
				UtilAnalytics.TrackFunnelActionNewUser3("Level5");
				break;
			case 6:
				UtilAnalytics.TrackFunnelActionNewUser3("Level6");
				break;
			case 7:
				UtilAnalytics.TrackFunnelActionNewUser3("Level7");
				break;
			case 11:
				UtilAnalytics.TrackFunnelActionNewUser3("Level11");
				break;
			case 20:
				UtilAnalytics.TrackFunnelActionNewUser3("Level20");
				break;
			case 35:
				UtilAnalytics.TrackFunnelActionNewUser3("Level35");
				break;
			}
			component.show(level);
		}
		else
		{
			HoldCheck = false;
			UtilAchievement.UpdateAchievement(ConfigAchievement.Achievements.DECENT_PLAYER);
			if (DirectUnlock)
			{
				UnlockPopup.ShowUnlockedFeature(ChainEnd);
			}
			else if (ChainEnd != null)
			{
				// The callback is cleared before it is called, so it cannot run twice and a
				// callback that starts another chain keeps its own ChainEnd.
				EventDelegate.Callback chainEnd = ChainEnd;
				ChainEnd = null;
				chainEnd();
			}
		}
	}

	public void show(int newLevel)
	{
		BaseSystemConfig config = SystemConfig.GetInstance().config;
		int limitLvlinc = config.confActivity.training.limitLvlinc;
		int lvlupTp = config.confCharExp.lvlupTp;
		int amountLevel = config.confActivity.challenge.rulesStamina.amountLevel;
		introPopup.setValue(newLevel, limitLvlinc, lvlupTp, amountLevel);
		introPopup.gameObject.SetActive(true);
		UtilGeneral.ShowPrefabParticle3D("00 Prefab/Vfx_Particles/Vfx_popupreward_particle", base.transform);
	}

	public void close()
	{
		// Moves the chain on to the next popup, or to its end, before this popup hides.
		ShowLevelUp();
		PopupDestroy component = GetComponent<PopupDestroy>();
		component.Hide();
	}
}
