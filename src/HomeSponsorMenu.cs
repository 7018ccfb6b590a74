/*
 * Drives the home screen's sponsor widget. It shows how many claims remain and either a cooldown
 * countdown or a claim state, and its button either opens the premiums scene or requests the
 * reward. Awake registers the component as the static instance, caches the user singleton and
 * draws the UI. The static UpdateSponsorData only refreshes the cached sponsor, so updateUI must
 * still be called to redraw. After a successful claim, the callback merges the server reply into
 * the user data and redraws.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class HomeSponsorMenu : MonoBehaviour {

	/// <summary>
	/// These values double as indexes into listStateSponsor: element 0 is the cooldown view and
	/// element 1 is the claim view.
	/// </summary>
	private const int STATE_COOLDOWN = 0;
	private const int STATE_CLAIM = 1;

	private static HomeSponsorMenu Instance;

	public static void Reset() {
		Instance = null;
	}

	public static void UpdateSponsorData() {
		if (Instance != null && Instance.gameObject != null) {
			Instance.updateSponsorData();
		}
	}

	public HomeScreen screen;

    public List<UILabel> listCooldownLabel;
    public List<UILabel> listClaimRemainingLabel;
    public List<GameObject> listStateSponsor;

	private UserSelf userData;
	private int state;
	private BaseUserSelf.QuestSponsor activeSponsor;

	public void Awake() {
		Instance = this;
		
		userData = UserSelf.GetInstance();
		
		updateSponsorData();
		
		updateUI();
	}

	public void updateSponsorData() {
		activeSponsor = userData.sponsor;
	}

	public void updateUI() {

		int maxClaim = userData.getActiveDetail().maxClaim;
		int currClaim = activeSponsor.totalClaim;
		string claimText;

		// A negative maxClaim shows the localized none text instead of a count. Otherwise, for
		// example, maxClaim 5 with totalClaim 2 shows 3.
		if (maxClaim < 0) {
			claimText = Localization.Get("0000 General - None");
		}
		else {
			int diff = maxClaim - currClaim;
			claimText = UtilTextFormat.FormatNumber(diff);
		}

        foreach (UILabel label in listClaimRemainingLabel) {
            label.text = claimText;
        }

		int cooldown = userData.calculateRemainingTime();
		if (cooldown <= 0) {
			state = STATE_CLAIM;
		}
		else {
			state = STATE_COOLDOWN;
		}

		// Only the view whose index equals state stays active, and only the first cooldown label
		// gets the countdown text.
		for (int i = 0; i < 2; ++i) {
			listStateSponsor[i].SetActive(state == i);
		}

		if (state == STATE_COOLDOWN) {
            string diffStr = UtilTime.GetFormattedTimeLeft(cooldown, UtilTime.TimeFormat.TIMELEFT_HOURMINUTE);
            listCooldownLabel[0].text = string.Format(Localization.Get("0201 Sponsor - Cooldown Title"), diffStr);

		}
	}

	public void SponsorButtonOnClick() {
		if (state == STATE_COOLDOWN) {
			PopUpSponsorMenu.setImmediateShow();
			SceneManager.GetInstance().gotoScene("1901 Premiums");
		}
		else if (state == STATE_CLAIM) {
            QuestRequestHandler.ClaimSponsorReward(sponsorClaimRewardCallback);
		}
	}

	/// <summary>
	/// Applies the rewards before syncing sponsor data, then refreshes activeSponsor and the UI.
	/// </summary>
	private void sponsorClaimRewardCallback(string type, JObject retData) {
		BaseReward reward = retData["rewardsdata"].ToObject<BaseReward>();
		BaseUserSelf.UserEquipment[] newEquipments = retData["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
		BaseUserSelf.UserCard[] newCards = retData["newcards"].ToObject<BaseUserSelf.UserCard[]>();

        BaseUserSelf.AddExperienceReturnData levelUp;
        BaseUserSelf.AddExperienceReturnData repUp;
        userData.claimRewards(reward, newCards, newEquipments, out levelUp, out repUp);
        userData.syncDataWithJSON("sponsor", retData);
		
		updateSponsorData();
		updateUI();

        UtilGeneral.ShowPopupRewardSingle(reward, null, Localization.Get("0201 Sponsor - Reward Title"));
	}
}
