/*
 * Shows the generation and level before and after regeneration, then checks the configured minimum
 * level and sends the request. On the reply it syncs user data, refreshes the home screen and
 * hands the rewards to the reward subpopup. setInfo has to run before the callback, because the
 * callback uses the home screen that setInfo stores.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class RegenerationPopupIntro : MonoBehaviour
{
	// Inspector Variables
	public RegenerationPopup regenPopup;
	public UILabel prevGenLabel;
	public UILabel prevLvlLabel;
	public UILabel nextGenLabel;
	public UILabel nextLvlLabel;
	
	// Instance Variables
	private HomeScreen homeScreen;
	
	public void setInfo(HomeScreen screen)
	{
		homeScreen = screen;
		UserSelf userData = UserSelf.GetInstance();
		
		string genText = Localization.Get ("0000 General - Generation");
		string levelText = Localization.Get ("0009 Intro - Label Level");
		
		prevGenLabel.text = string.Format(genText, UtilTextFormat.FormatNumber(userData.generation));
		prevLvlLabel.text = string.Format(levelText, UtilTextFormat.FormatNumber(userData.level));
		
		nextGenLabel.text = string.Format(genText, UtilTextFormat.FormatNumber(userData.generation + 1));
		nextLvlLabel.text = string.Format(levelText, UtilTextFormat.FormatNumber(1));
	}
	
	public void doRegeneration()
	{
		UserSelf userData = UserSelf.GetInstance();
		BaseSystemConfig systemData = SystemConfig.GetInstance().config;
		
		// Below the configured regeneration level, only an error popup is shown and no request is
		// sent.
		if (userData.level < systemData.confCharExp.regenLvl)
		{
			GeneralPopup.ShowErrorLocalize("0000 Error - Title", "0009 Error - Level", "0000 Confirmation - OK");
			return;
		}
		
		UtilAnalytics.TrackFunnelActionNewUser3("Regeneration");
		ProfileRequestHandler.DoRegeneration(doRegenerationCallback);
	}
	
	public void doRegenerationCallback(string type, JObject result)
	{
		UserSelf data = UserSelf.GetInstance();
		// Character data and consumables are synced before the screen refresh and the reward
		// popup, so both read the updated values.
		data.syncDataWithJSON("chardata", result["userchardata"]);
		data.syncDataWithJSON("consumables", result["userconsumables"]);
		
		BaseReward reward = result["regenrewards"].ToObject<BaseReward>();
		
		homeScreen.refresh();
		HomeScreen.CheckTopMenuNotification();
		
		regenPopup.showReward(reward, data.generation);
		
		UtilAchievement.UpdateAchievement(ConfigAchievement.Achievements.THE_NEW_LEGACY);
		UtilAchievement.UpdateAchievement(ConfigAchievement.Achievements.DESCENDANT_OF_THE_STAR);
	}
}
