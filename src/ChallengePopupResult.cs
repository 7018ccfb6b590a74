/*
 * Fills a win/loss result popup for a finished challenge and, when OK is pressed, hides itself,
 * runs the stored callback and destroys itself. The condition block appears only when a reduction
 * is reported. Experience always uses the plus colour. Fame switches to the minus colour and a
 * penalty title on a loss.
 */
using UnityEngine;

public class ChallengePopupResult : MonoBehaviour {
	public ChallengeScreen screen;
	public UISprite titleSprite;
	public UILabel oppNameLabel;
	public GameObject condObject;
	public UILabel condInfoLabel;
	public UILabel condPrevLabel;
	public UILabel condCurrLabel;
	public UILabel expLabel;
	public UILabel fameLabel;
	public UILabel fameTitleLabel;
	public UILabel challengeTypeLabel;
	public UITextureSwitcher challengeTypeTexture;
	private EventDelegate.Callback okCallback;
	public void show (bool winResult, int repChange, int expGain, bool isCondReduced, int condChangeVal, int newCond, string oppName, string challengeType, EventDelegate.Callback callback) {
		okCallback = callback;
		this.gameObject.SetActive(true);
		if (winResult) {
			titleSprite.spriteName = "challenge_title_win_01";
		} else {
			titleSprite.spriteName = "challenge_title_lost_01";
		}
		oppNameLabel.text = oppName;
		challengeTypeTexture.loadTexture(string.Format("challenge_image_{0}",challengeType));
		string challengeTypeName = Localization.Get(string.Format("0401 Type - Name {0}", challengeType));
		challengeTypeLabel.text = challengeTypeName;
		UtilColor utilColor = UtilColor.GetInstance();
		// On a win the reduced condition is the opponent's; on a loss it is the player's.
		if (isCondReduced) {
			string msg = utilColor.colorResultPlus;
			if (winResult) {
				msg += Localization.Get("0401 Popup Result - Opponent Condition");
			} else {
				msg += Localization.Get("0401 Popup Result - Player Condition");
			}
			int realCondChange = Mathf.Abs(condChangeVal);
			// The earlier value is rebuilt from the new one: newCond 70 with condChangeVal -15
			// gives realCondChange 15 and prevCond 85. The sign of condChangeVal is ignored.
			int prevCond = newCond+realCondChange;
			condObject.SetActive(true);
			// msg is a colour prefix followed by a localized format string whose {0} receives the
			// coloured amount.
			condInfoLabel.text = string.Format(
				msg,
				utilColor.colorCondValue+UtilTextFormat.FormatNumber(realCondChange)
			);
			condPrevLabel.text = utilColor.colorCondValue+UtilTextFormat.FormatNumber(prevCond);
			condCurrLabel.text = utilColor.colorCondValue+UtilTextFormat.FormatNumber(newCond);
		} else {
			condObject.SetActive(false);
		}
		if (winResult) {
			expLabel.text = utilColor.colorResultPlus+UtilTextFormat.FormatNumber(expGain);
			fameLabel.text = utilColor.colorResultPlus+UtilTextFormat.FormatNumber(repChange);
			fameTitleLabel.text = Localization.Get("0401 Popup Result - Label Fame");
		} else {
			expLabel.text = utilColor.colorResultPlus+UtilTextFormat.FormatNumber(expGain);
			fameLabel.text = utilColor.colorResultMinus+UtilTextFormat.FormatNumber(repChange);
			fameTitleLabel.text = Localization.Get("0401 Popup Result - Label Penalty");
		}
	}
	public void OkPressed () {
		this.gameObject.SetActive(false);
		// The callback is optional; the popup is destroyed either way.
		if (okCallback != null) {
			okCallback();
		}
		Destroy(this.gameObject);
	}
}
