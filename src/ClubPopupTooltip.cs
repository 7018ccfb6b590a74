/*
 * Popup card for one club member. show fills it entirely from the member data and system config:
 * avatar, shirt number, level and generation, condition and spirit bars, recommended positions,
 * stats, cards, injury state and an optional suggestion count. hide only deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClubPopupTooltip : MonoBehaviour {
	public AvatarItem avatar;
	public UILabel shirtNumberLabel;
	public UILabel nameLabel;
	
	public UILabel lvlGenLabel;
	
	public UISprite condSprite;
	public UISprite spiritSprite;
	
	public List<UISprite> recposLabel;
	
	public List<UILabel> statsLabel;
	
	public  GameObject[] yellowCardObject;
    public  GameObject redCardObject;
    public  GameObject banObject;
	
	public GameObject blockInjuryNone;
	public GameObject blockInjuryState;
	public UILabel injuryStateLabel;
	public UILabel recoveryLabel;
	
	public GameObject blockSuggest;
	public UILabel suggestCountLabel;
	
	/// <summary>
	/// A count of -1 hides the suggestion block.
	/// </summary>
	public void show(BaseUserClub user, int shirtNumber) {
		show(user, shirtNumber, -1);
	}
	
	public void show(BaseUserClub user, int shirtNumber, int suggestCount) {
		BaseSystemConfig config = SystemConfig.GetInstance().config;
		gameObject.SetActive(true);
		
		// Basic
		avatar.setAvatar(user.avatar);
		avatar.refresh();
		shirtNumberLabel.text = UtilTextFormat.FormatNumber(shirtNumber);
		nameLabel.text = user.getShortName();
		
		lvlGenLabel.text = string.Format(Localization.Get("0000 General - Level Gen"),
										  UtilTextFormat.FormatNumber(user.level),
										  UtilTextFormat.FormatNumber(user.generation));
		
		// Condition (bar), Spirit (bar)
		condSprite.fillAmount = ((float)user.condition / config.confCondition.max);
		spiritSprite.fillAmount = ((float)user.spirit / config.confSpirit.max);
		
		// Rec Pos
		recposLabel[0].spriteName = string.Format("general_icon_pos_{0}", user.recPos[0].ToLower());
		Vector3 recposPos = recposLabel[0].transform.localPosition;
		// One recommended position is centred and the second icon hidden; with two, the first
		// shifts left by 16 to make room.
		if (user.recPos.Count == 1) {
			recposPos.x = 0;
			recposLabel[1].gameObject.SetActive(false);
		}
		else {
			recposPos.x = -16;
			recposLabel[1].gameObject.SetActive(true);
			recposLabel[1].spriteName = string.Format("general_icon_pos_{0}", user.recPos[1].ToLower());
		}
		recposLabel[0].transform.localPosition = recposPos;
		
		string[] statsStr = BaseStats.StatString;
		BaseStats statsBase = user.getTotalStats(false);
		
		int i;
		// Hides every stat row, then shows one row per entry in BaseStats.StatString, each
		// prefixed with the stat colour string.
		for (i = 0; i < statsLabel.Count; i++) {
			statsLabel[i].transform.parent.gameObject.SetActive(false);
		}
		for (i = 0; i < statsStr.Length; i++) {
			string statStr = statsStr[i];
			statsLabel[i].transform.parent.gameObject.SetActive(true);
			statsLabel[i].text = UtilColor.GetInstance().colorStatOther + UtilTextFormat.FormatNumber(statsBase[statStr]);
		}
		
		int yellowCard = user.compCards.yellow;
		int redCard = user.compCards.red;
        int ban = user.compCards.ban;
		// One icon per yellow card: 2 yellows light icons 0 and 1.
		for (int k = 0; k < yellowCardObject.Length; k++) {
            yellowCardObject[k].SetActive(k < yellowCard);
		}
        redCardObject.SetActive(redCard > 0);
        banObject.SetActive(ban > 0);
		
		// State -1 means no injury.
		if (user.injury.state == -1) {
			blockInjuryNone.SetActive(true);
			blockInjuryState.SetActive(false);
		}
		else {
			blockInjuryNone.SetActive(false);
			blockInjuryState.SetActive(true);
			injuryStateLabel.text = Localization.Get(string.Format("0000 Injury Type {0}", user.injury.type));
			int timeLeft = user.injury.recovery - UtilTime.GetCurrentTimestamp();
			// A recovery time already passed shows the "soon" text instead of a negative
			// countdown.
			if (timeLeft <= 0) {
				recoveryLabel.text = Localization.Get("1101 Injury - Soon");
			}
			else {
				string leftString = Localization.Get("1101 Injury - Left");
				recoveryLabel.text = string.Format(leftString, UtilTime.GetFormattedTimeLeft(timeLeft,
																		  					  UtilTime.TimeFormat.TIMELEFT));
			}
		}
		
		if (suggestCount >= 0) {
			blockSuggest.SetActive(true);
			suggestCountLabel.text = string.Format(Localization.Get("1101 Formation - Suggest Position"),
												   UtilTextFormat.FormatNumber(suggestCount));
		}
		else {
			blockSuggest.SetActive(false);
		}
	}
	
	public void hide() {
		gameObject.SetActive(false);
	}
}
