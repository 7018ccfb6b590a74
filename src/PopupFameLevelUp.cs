/*
 * Shows one popup for each fame level gained since the last level the player saw, which is stored
 * in UserPersistence. HandleUnshownLevelup sets how many levels are pending and starts
 * ShowLevelUp. Each popup is given ShowLevelUp as its finish callback, so closing one opens the
 * next until the count runs out and ChainEnd is called.
 */
using UnityEngine;

public class PopupFameLevelUp : MonoBehaviour
{
	public static bool HoldCheck;

	private static int ChainCount;

	private static EventDelegate.Callback ChainEnd;

	public UILabel targetLabel;

	public UILabel titleLabel;

	public UILabel descLabel;

	public UITextureSwitcher iconTexture;

	private EventDelegate.Callback onFinished;

	public static void Reset()
	{
		HoldCheck = false;
		ChainCount = 0;
		ChainEnd = null;
	}

	public static bool HandleUnshownLevelup()
	{
		return HandleUnshownLevelup(null);
	}

	public static bool HandleUnshownLevelup(EventDelegate.Callback onEnd)
	{
		if (!HoldCheck)
		{
			int fameLevel = UserSelf.GetInstance().fameLevel;
			int lastFameLevelup = UserPersistence.GetInstance().other.lastFameLevelup;
			if (lastFameLevelup < fameLevel)
			{
				ChainCount = fameLevel - lastFameLevelup;
				ChainEnd = onEnd;
				ShowLevelUp();
				return true;
			}
		}
		return false;
	}

	public static void ShowFameLevelUpChain(BaseUserSelf.AddExperienceReturnData addExpRetData, EventDelegate.Callback onEnd)
	{
		if (!HandleUnshownLevelup(onEnd))
		{
			// With no pending fame level, onEnd runs at once and must not be null.
			onEnd.Invoke();
		}
	}

	private static void ShowLevelUp()
	{
		HoldCheck = true;
		if (--ChainCount >= 0)
		{
			GameObject gameObject = UtilGeneral.ShowPrefab("00 Prefab/Popups/PopUp Fame Unlocked");
			PopupFameLevelUp component = gameObject.GetComponent<PopupFameLevelUp>();
			// The pre-decremented count gives levels in rising order: last seen 2 and fame 5 set
			// the count to 3, which gives levels 3, 4 and 5, and then -1 ends the chain.
			int newLevel = UserSelf.GetInstance().fameLevel - ChainCount;
			component.show(newLevel, ShowLevelUp);
		}
		else
		{
			HoldCheck = false;
			if (ChainEnd != null)
			{
				ChainEnd();
			}
		}
	}

	public void show(int newLevel, EventDelegate.Callback callback)
	{
		onFinished = callback;
		// The target is looked up with the fame level itself as the index.
		int fameTarget = SystemConfig.GetInstance().config.confFameProgress.fameTarget[newLevel];
		string title = Localization.Get(string.Format("0000 Fame - Title {0}", newLevel));
		string description = string.Format(Localization.Get("0000 Fame - Description"), title);
		targetLabel.text = UtilTextFormat.FormatNumber((long)fameTarget);
		titleLabel.text = title;
		descLabel.text = description;
		UtilGeneral.SetFameTexture(iconTexture, newLevel);
		// Each shown level is saved, so HandleUnshownLevelup can resume from it if the chain is
		// cut short.
		UserPersistence.GetInstance().other.setLastFameLevelup(newLevel);
	}

	public void close()
	{
		if (onFinished != null)
		{
			onFinished();
		}
		PopupDestroy component = GetComponent<PopupDestroy>();
		component.Hide();
	}
}
