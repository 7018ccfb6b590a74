/*
 * Builds the sponsorship newspaper popup. showPopup creates it from a prefab and passes the
 * current time and a sponsor id to setData. setData looks up the sponsor and fills the headline,
 * the contract terms and the sponsor art. It also shows a single reward, whose icon and amount
 * depend on the reward type.
 */
using UnityEngine;

public class NewspaperSponsor : MonoBehaviour {
	public UILabel dateLabel;
	public UITextureSwitcher sponsorTexture;
	public UITextureSwitcher sponsorBackgroundTexture;
	public UISprite overlaySprite;
	public UILabel headlineTitleLabel;
	public UILabel headlineSubtitleLabel;
	public UIButton continueButton;
	public UILabel contractContent;

	//gift
	public UITextureSwitcher giftLogo;
	public UILabel amountLabel;

	public BaseSponsorData sponsorData;

	public static void showPopup(string _sponsorId)
	{
		// The popup is found through its NewspaperSponsor component on the new prefab instance.
		NewspaperSponsor popup = UtilGeneral.ShowPrefab ("00 Prefab/Popups/Popup Newspaper/Popup Newspaper Sponsorship").GetComponent<NewspaperSponsor>();
		popup.setData(UtilTime.GetCurrentTimestamp() , _sponsorId);
	}

	public void setData(int timestamp, string _sponsorId) {
		dateLabel.text = UtilTime.GetFormattedLocalTime(timestamp, UtilTime.TimeFormat.FULL_DAY_DATE_MONTH_YEAR);

		// The sponsor found here feeds every label and texture below, and stays readable through
		// the public field.
		sponsorData = SystemSponsor.GetInstance().GetSponsorById (_sponsorId);

		headlineTitleLabel.text = string.Format( Localization.Get("0201 Sponsor - Newspaper Headline Title"), UserSelf.GetInstance().getShortName());
		headlineSubtitleLabel.text = string.Format( Localization.Get("0201 Sponsor - Newspaper Headline Subtitle"), sponsorData.name);
		// Contract text gets the sponsor's cooldown and claim limit as its two format arguments.
		contractContent.text = string.Format(Localization.Get("0201 Sponsor - Newspaper Contract Content"), sponsorData.cooldown, sponsorData.maxClaim);

		//sprite reward 
		string rewardType = UtilReward.GetRewardType (sponsorData.rewards);

		//icon name | reward id
		string iconName = string.Empty;
		string reward_id = string.Empty;

		int reward_amount = 0;

		// A reward type that is not listed leaves the icon name empty and the amount at 0.
		switch (rewardType) {
		case "exp":
			iconName = "icon_xp";
			reward_amount = sponsorData.rewards.exp;
			break;
		case "cash":
			iconName = "icon_cash";
			reward_amount = sponsorData.rewards.cash;
			break;		
		case "gold":
			iconName = "icon_gold";
			reward_amount = sponsorData.rewards.gold;
			break;
		case "reputation":
			iconName = "icon_fame";
			reward_amount = sponsorData.rewards.reputation;
			break;
		case "tokens":
			iconName = "token";
			// For token and consumable rewards only the first list entry is shown, and its id
			// becomes part of the icon name.
			reward_amount = sponsorData.rewards.tokens [0].amount;
			reward_id = sponsorData.rewards.tokens[0].itemId;
			break;
		case "consumables":
			iconName = "consumables";
			reward_amount = sponsorData.rewards.consumables [0].amount;
			reward_id = sponsorData.rewards.consumables[0].itemId;
			break;
		}

		string logoPath = iconName;

		if (!string.IsNullOrEmpty (reward_id)) {
			// A token reward with id X gives the texture name "token_X". Rewards without an id use
			// the bare icon name.
			logoPath = string.Format ("{0}_{1}", logoPath, reward_id);
		}

		giftLogo.loadTexture (logoPath);
		amountLabel.text = string.Format (Localization.Get ("0201 Sponsor - Total Reward"), UtilTextFormat.FormatNumber (reward_amount));

		sponsorTexture.loadTexture (sponsorData.logo);
		// The background is only replaced when the sponsor names one; otherwise the prefab's
		// texture stays.
		if (!string.IsNullOrEmpty (sponsorData.background)) {
			sponsorBackgroundTexture.loadTexture (sponsorData.background);
		}

		// Tinting needs at least three color components.
		if (sponsorData.overlayColor != null && sponsorData.overlayColor.Count >= 3) {
			overlaySprite.color = UtilColor.GetSponsorColor (sponsorData.overlayColor);
		}
	}
	
	public void Close () {
		Destroy (gameObject);
	}
}
