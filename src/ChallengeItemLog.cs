/*
 * Renders one challenge log entry from the viewing user's side: win or loss with gradient colors,
 * the timestamp, the opponent's name, the challenge type, and up to three reward slots. setLogData
 * stores the entry and refresh rebuilds the labels. refresh also runs on OnEnable, but does
 * nothing until Awake has cached the user and set isInit. The reward set depends on who started
 * the challenge: the initiator sees experience, reputation and condition gains, and the other side
 * sees only condition.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeItemLog : MonoBehaviour
{
	public UILabel resultLabel;
	public UILabel dateLabel;
	public UILabel actionLabel;
	public UILabel typeLabel;
	public List<UISprite> rewardSprites;
	public List<UILabel> rewardLabels;
	UserSelf user;
	
	BaseChallengeLog mLog;
	
	bool isInit;

	#region INITIALIZATION
	
	/// <summary>
	/// Finds "Rewards 1" to "Rewards 3" in order, so the sprite and label lists hold three paired
	/// entries at matching indexes.
	/// </summary>
	[ContextMenu("InitFind")]
	public void InitFind() {
		Transform contentLabel 	= transform.Find("Content Label");
		Transform contentRewards 	= transform.Find("Content Rewards");
		resultLabel = contentLabel.Find("Label Result").GetComponent<UILabel>();
		dateLabel = contentLabel.Find("Label Date").GetComponent<UILabel>();
		actionLabel = contentLabel.Find("Label Action Challenge").GetComponent<UILabel>();
		typeLabel = contentLabel.Find("Label Type Challenge").GetComponent<UILabel>();
		rewardSprites = new List<UISprite>();
		rewardLabels = new List<UILabel>();
		for(int i=1;i<=3;i++) {
			Transform _rewardWrap = contentRewards.Find("Rewards " + i);
			rewardSprites.Add(_rewardWrap.Find("Icon Rewards").GetComponent<UISprite>());
			rewardLabels.Add(_rewardWrap.Find("Label Rewards").GetComponent<UILabel>());
		}
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer() {
		resultLabel.registerToUtilLocalizer(false);
		dateLabel.registerToUtilLocalizer(false);
		actionLabel.registerToUtilLocalizer(false);
		typeLabel.registerToUtilLocalizer(false);
		foreach(UILabel lbl in rewardLabels) {
			lbl.registerToUtilLocalizer(false);
		}
	}
	#endregion

	void Awake()
	{
		user = UserSelf.GetInstance();
		isInit = true;
	}
	
	void OnEnable()
	{
		refresh();
	}
	
	public void setLogData(BaseChallengeLog log)
	{
		mLog = log;
	}
	
	public void refresh()
	{
		// OnEnable can fire before a log is assigned, and user is only set in Awake, so refresh
		// exits until both are ready.
		if(!isInit || mLog == null) return;

		string colType = Localization.Get("0401 Log - Label in type");
		string colResult, formType;
		string nameType = string.Empty;

		// Assumes two participants: if the first ID is not the viewer it is the opponent,
		// otherwise the second ID is.
		string opponentID = mLog.userIDs[0] != user.userID ? mLog.userIDs[0] : mLog.userIDs[1];
		bool isYouAttacker = mLog.initiator == user.userID;
		// The comparison treats winresult as the initiator's outcome. An attacker with winresult
		// false loses; a defender with winresult false wins.
		bool isYourWin = isYouAttacker == mLog.winresult;
		
		List<string> rewardTypes = new List<string>();
		List<int> rewardValues = new List<int>();

		UtilColor msgCol = UtilColor.GetInstance();
		
		Color newColor1, newColor2;
		if(isYourWin){
			colResult = Localization.Get("0401 Log - Win");
			newColor1 = msgCol.colorWinGrad1;
			newColor2 = msgCol.colorWinGrad2;
		}
		else {
			colResult = Localization.Get("0401 Log - Lose");
			newColor1 = msgCol.colorLoseGrad1;
			newColor2 = msgCol.colorLoseGrad2;
		}
		if(isYouAttacker){
			formType = Localization.Get("0401 Log - Active");
			rewardTypes.Add("home_icon_xp_01");
			rewardTypes.Add("general_icon_fame_01");
			rewardTypes.Add("home_icon_cnd_01");
			rewardValues.Add(mLog.initGains.exp);
			rewardValues.Add(mLog.initGains.reputation);
			rewardValues.Add(mLog.initGains.condition);
		}
		else {
			formType = Localization.Get("0401 Log - Passive");
			rewardTypes.Add("home_icon_cnd_01");
			rewardValues.Add(mLog.oppGains.condition);
		}

		nameType = Localization.Get("0401 Type - Name " + mLog.challenge);
		
		// The first color goes to the bottom of the gradient and the second to the top.
		resultLabel.gradientBottom = newColor1;
		resultLabel.gradientTop = newColor2;
		resultLabel.text = colResult;
		dateLabel.text = UtilTime.GetFormattedLocalTime(mLog.timestamp, UtilTime.TimeFormat.FULL);
		// The opponent's display name is looked up in usernames by the opponent ID found above.
		actionLabel.text = string.Format(formType, mLog.usernames[opponentID]);
		typeLabel.text = string.Format(colType, nameType);
		
		// A slot is shown only if a reward exists at that index and its value is nonzero. Example:
		// a defender with condition -5 shows slot 0 with the minus prefix, and slots 1 and 2 are
		// hidden.
		for(int i=0; i<rewardSprites.Count; i++) {
			if(i < rewardValues.Count && rewardValues[i] != 0) {
				rewardSprites[i].gameObject.SetActive(true);
				rewardLabels[i].gameObject.SetActive(true);
				rewardSprites[i].spriteName = rewardTypes[i];
				// The plus or minus color value is prepended to the formatted number text.
				if(rewardValues[i] < 0) {
					rewardLabels[i].text = msgCol.colorLogMinus + UtilTextFormat.FormatNumber(rewardValues[i]);
				}
				else {
					rewardLabels[i].text = msgCol.colorLogPlus + UtilTextFormat.FormatNumber(rewardValues[i]);
				}
			}
			else {
				rewardSprites[i].gameObject.SetActive(false);
				rewardLabels[i].gameObject.SetActive(false);
			}
		}
	}
}
