/*
 * Runs the daily-login sequence through static state: a play-reward popup, then a salary popup,
 * then each pending login-bonus event. The close callback of each popup re-enters ShowDailyLogin.
 * When nothing is left, it claims the login through the server if auto actions are enabled. It
 * then chains the fame and level-up popups before calling the completion callback. Because the
 * state is static, only one sequence can run at a time.
 */
using UnityEngine;

using Newtonsoft.Json.Linq;

public class DailyLoginHelper
{
	private static EventDelegate.Callback OnComplete;
	
	private static bool IsDailyPlay;
	private static bool IsDailySalary;
	private static bool IsDailyEvent;
	
	private static BaseUserSelf.AddExperienceReturnData addExpRetData;
	private static BaseUserSelf.AddExperienceReturnData addRepRetData;

	public static void Reset()
	{
		OnComplete = null;
		
		IsDailyPlay = false;
		IsDailySalary = false;
		IsDailyEvent = false;
		
		addExpRetData = null;
		addRepRetData = null;
	}
	
	/// <summary>
	/// When already claimed, onComplete runs at once and no state is stored.
	/// </summary>
	public static void CheckDailyLogin(EventDelegate.Callback onComplete, ref bool isClaimed)
	{
		BaseUserSelf.UserDailyLogin dailyData = UserSelf.GetInstance().extraData.dailyLogin;
		isClaimed = dailyData.claimed;
		
		if(isClaimed)
		{
			onComplete();
			return;
		}
		
		BaseSystemConfig.ConfigLogin configData = SystemConfig.GetInstance().config.confLogin;
		
		OnComplete = onComplete;
		
		IsDailyPlay = dailyData.playReward != null;
		IsDailySalary = dailyData.salary > 0;

		// Removes bonuses the user already has from the shared config list itself, and i-- keeps
		// the index on the next item. For example, [a, b, c] with b owned becomes [a, c].
		for(int i = 0; i < configData.loginBonus.Count; ++i)
		{
			string id = configData.loginBonus[i].bonusID;
			if(dailyData.loginBonuses.Contains(id))
			{
				configData.loginBonus.RemoveAt(i--);
			}
		}
		
		IsDailyEvent = configData.loginBonus.Count > 0;
		
		ShowDailyLogin();
	}

	private static void ShowDailyLogin()
	{
		if(IsDailyPlay)
		{
			ShowDailyPlay();
		}
		else if(IsDailySalary)
		{
			ShowDailySalary();
		}
		else if(IsDailyEvent)
		{
			ShowDailyEvent();
		}
		else
		{
			ClaimDailyLogin();
		}
	}
	
	private static void ShowDailyPlay()
	{
		// The flag is cleared first so the re-entry from the popup moves on to the next step.
		IsDailyPlay = false;
		
		GameObject playPopup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Daily Play Reward");
		DailyPlayRewardPopup script = playPopup.GetComponent<DailyPlayRewardPopup>();
		script.show(ShowDailyLogin);
	}
	
	private static void ShowDailySalary()
	{
		IsDailySalary = false;
		
		GameObject salaryPopup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Daily Salary");
		DailySalaryPopup script = salaryPopup.GetComponent<DailySalaryPopup>();
		script.show(ShowDailyLogin);
	}
	
	private static void ShowDailyEvent()
	{
		BaseSystemConfig.ConfigLogin configData = SystemConfig.GetInstance().config.confLogin;
		
		// Bonuses are used front first, and the event flag is cleared once the list is empty.
		BaseSystemConfig.LoginBonus loginBonus = configData.loginBonus[0];
		configData.loginBonus.RemoveAt(0);

		if(configData.loginBonus.Count == 0)
		{
			IsDailyEvent = false;
		}
		
		UtilGeneral.ShowPopupRewardsGeneral(loginBonus.rewards, ShowDailyLogin, loginBonus.title);
	}
	
	private static void ClaimDailyLogin()
	{
		if(ConfigBuild.AUTOACTION_ENABLED)
		{
			ProfileRequestHandler.ClaimDailyLogin(CompleteDailyLogin);
		}
		else
		{
			EndDailyLogin();
		}
	}
	
	private static void CompleteDailyLogin(string type, JObject content)
	{
		UserPersistence.GetInstance().tutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_NEXT_LOGIN);

		// The response must contain all three keys.
		BaseReward rewards = content["allrewardsdata"].ToObject<BaseReward>();
		BaseUserSelf.UserEquipment[] equipments = content["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
		BaseUserSelf.UserCard[] cards = content["newcards"].ToObject<BaseUserSelf.UserCard[]>();

		UserSelf user = UserSelf.GetInstance();
		user.extraData.dailyLogin.claimed = true;
		
		user.claimRewards(rewards, cards, equipments, out addExpRetData, out addRepRetData);
		EndDailyLogin();
	}

	private static void EndDailyLogin()
	{
		// Fame level-ups come before experience level-ups. Each result is nulled before its popup
		// so the re-entry moves on.
		if(addRepRetData != null && addRepRetData.achievenewlevel)
		{
			BaseUserSelf.AddExperienceReturnData retData = addRepRetData;
			addRepRetData = null;
			PopupFameLevelUp.ShowFameLevelUpChain(retData, EndDailyLogin);
		}
		else if(addExpRetData != null && addExpRetData.achievenewlevel)
		{
			BaseUserSelf.AddExperienceReturnData retData = addExpRetData;
			addExpRetData = null;
			LevelUpPopup.ShowLevelUpChain(retData, EndDailyLogin);
		}
		else
		{
			UtilAchievement.UpdateAchievement(ConfigAchievement.Achievements.COME_BACK_MISTER);
			// The callback is copied first because Reset clears it.
			EventDelegate.Callback complete = OnComplete;
			Reset();
			complete();
		}
	}
}
