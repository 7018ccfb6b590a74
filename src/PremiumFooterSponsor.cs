/*
 * Footer panel for the player's active sponsor. It shows the claims left and the sponsor logo,
 * plus either a cooldown countdown with a progress bar or a claimable state. A static Instance
 * lets other code call UpdateSponsorData on the live panel, and Reset clears it. Awake caches the
 * sponsor data before the first updateUI, and Update redraws every frame. A click either opens the
 * sponsor menu popup during cooldown or sends a claim request. The claim callback applies the
 * rewards, syncs the sponsor data and shows a reward popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class PremiumFooterSponsor : MonoBehaviour
{
	/// <summary>
	/// The state values are also indexes into listStateSponsor: entry 0 must be the cooldown view
	/// and entry 1 the claim view.
	/// </summary>
	private const int STATE_COOLDOWN                    = 0;
	private const int STATE_CLAIM                       = 1;

  /// <summary>
  /// Points to the most recently awakened panel.
  /// </summary>
  private static PremiumFooterSponsor Instance;

	public UILabel cooldownLabel;
	public List<UILabel> listClaimRemainingLabel;
	public List<GameObject> listStateSponsor;
  public UISprite progressFill;
  public List<UITextureSwitcher> listSponsorLogo;

	private UserSelf userData;
	private int state;

	private BaseUserSelf.QuestSponsor activeSponsor;
	private BaseSponsorData activeSponsorData;

  public static void Reset()
  {
	Instance = null;
  }

  public static void UpdateSponsorData()
  {
	// Does nothing when no panel has registered itself or Reset has cleared it.
	if (Instance != null && Instance.gameObject != null)
	{
	  Instance.updateSponsorData();
	}
  }

	void Awake()
	{
		Instance = this;

		userData = UserSelf.GetInstance();
		// The sponsor fields must be cached before updateUI, which reads activeSponsor.totalClaim
		// and activeSponsorData.cooldown.
		updateSponsorData();
		updateUI();

		if (PopUpSponsorMenu.IsShowImmediate)
		{
		  PopUpSponsorMenu.ShowPopup(updateSponsorData);
		}
	}

	void Update()
	{
		updateUI();
	}

	public void updateSponsorData()
	{
		activeSponsor = userData.sponsor;
		activeSponsorData = userData.getActiveDetail();
	}

	public void updateUI()
	{
		int maxClaim = userData.getActiveDetail().maxClaim;
		int totalClaim = activeSponsor.totalClaim;
		string claimText;

    // A negative maxClaim shows the localized none text instead of a number; otherwise, for
    // example, maxClaim 5 and totalClaim 2 show 3.
    if (maxClaim < 0)
    {
      claimText = Localization.Get("0000 General - None");
    }
    else
    {
      int claimRemaining = maxClaim - totalClaim;
      claimText = UtilTextFormat.FormatNumber(claimRemaining);
    }

    foreach(var label in listClaimRemainingLabel)
    {
      label.text = claimText;
    }

		BaseSponsorData data = SystemSponsor.GetInstance().GetSponsorById(userData.sponsor.activeSponsor);
    foreach (var slogo in listSponsorLogo)
    {
      slogo.loadTexture(data.logo);
    }

		// set state
		int cooldown = userData.calculateRemainingTime();
		if(cooldown <= 0)
		{
			state = STATE_CLAIM;
		}
		else
		{
			state = STATE_COOLDOWN;
		}

		// actual update
		for(int i=0; i<2; ++i)
		{
			// Turns on exactly one of the first two state views, so listStateSponsor needs at
			// least two entries.
			listStateSponsor[i].SetActive(state == i);
		}

		// cooldown update
    if(state == STATE_COOLDOWN)
    {
      string timer_format = UtilTime.GetFormattedTimeLeft(cooldown, UtilTime.TimeFormat.TIMELEFT_HOURMINUTE);
      cooldownLabel.text = string.Format(Localization.Get("0201 Sponsor - Cooldown Title"), timer_format);

      // The configured cooldown is in hours and is converted to seconds; for example, 2 hours
      // gives 7200, and 1800 seconds left gives a fill of 0.75. A cooldown of zero or less shows a
      // full bar. In the claim state, the label and the fill keep their last values.
      int cd_sec = activeSponsorData.cooldown*3600;
      if(cd_sec > 0)
        progressFill.fillAmount = (float)(cd_sec - cooldown) / (float)cd_sec;
      else
        progressFill.fillAmount = 1f;
    }
	}

	public void sponsorButtonOnClick()
	{
		if(state == STATE_COOLDOWN)
		{
      PopUpSponsorMenu.ShowPopup(updateSponsorData);
		}
		else if(state == STATE_CLAIM)
		{
			QuestRequestHandler.ClaimSponsorReward(sponsorClaimRewardCallback);
		}
	}

	void sponsorClaimRewardCallback(string type, JObject retData)
	{
		// The response must carry rewardsdata, newequipments and newcards.
		BaseReward rewardData = retData["rewardsdata"].ToObject<BaseReward>();
		BaseUserSelf.UserEquipment[] equipments = retData["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
		BaseUserSelf.UserCard[] cards = retData["newcards"].ToObject<BaseUserSelf.UserCard[]>();

		BaseUserSelf.AddExperienceReturnData expData, repData;
		
		// Rewards are applied first; then the sponsor part of the response is synced and the
		// cached fields are reloaded, so the next updateUI sees the new claim count and cooldown.
		userData.claimRewards(rewardData, cards, equipments, out expData, out repData);

		userData.syncDataWithJSON("sponsor", retData);
		updateSponsorData();

    UtilGeneral.ShowPopupRewardSingle(rewardData, null, Localization.Get("0201 Sponsor - Reward Title"));
	}
}
