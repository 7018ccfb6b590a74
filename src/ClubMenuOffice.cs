/*
 * Fills the club office screen with reputation, member count against the PRO member limit,
 * all-time match record with goal difference, the season label and one progression row per
 * competition. refresh does nothing until Awake has run or while there is no club data.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClubMenuOffice : MonoBehaviour {
	public ClubScreen screen;
	public UILabel fameLabel;
	public UILabel memberLabel;
	public UILabel recMatchLabel;
	public UILabel recWinLabel;
	public UILabel recDrawLabel;
	public UILabel recLoseLabel;
	public UILabel recGoalLabel;
	public UILabel recConcdLabel;
	public UILabel recGDiffLabel;
	public UILabel seasonLabel;
	public List<ClubItemProgression> seasonProgression;

	UserSelf user;
	BaseSystemConfig systemConfig;
	bool isInit;

	void Awake(){
		user = UserSelf.GetInstance();
		systemConfig = SystemConfig.GetInstance().config;
		isInit = true;
	}

	void OnEnable(){
		screen.footer.enableAction();
		refresh();
	}

	public void refresh(){
		BaseClubData clubData = user.clubData;
		if(!isInit || clubData == null){
			return;
		}
		BaseClubData.ClubHistory history = clubData.historyAll;

		// The limit always comes from confProClubs, whatever the club type.
		string memberLimit = string.Format(Localization.Get("0000 General - Value Limit"), UtilTextFormat.FormatNumber(clubData.numMembers), UtilTextFormat.FormatNumber(systemConfig.confProClubs.maxMembers));
		memberLabel.text = memberLimit;
		fameLabel.text = UtilTextFormat.FormatNumber(clubData.reputation);
		recMatchLabel.text = UtilTextFormat.FormatNumber(history.play);
		recWinLabel.text = UtilTextFormat.FormatNumber(history.win);
		recDrawLabel.text = UtilTextFormat.FormatNumber(history.draw);
		recLoseLabel.text = UtilTextFormat.FormatNumber(history.lose);
		recGoalLabel.text = UtilTextFormat.FormatNumber(history.goal);
		recConcdLabel.text = UtilTextFormat.FormatNumber(history.conceded);
		// Goal difference is computed here, for example 30 scored and 18 conceded gives 12.
		recGDiffLabel.text = UtilTextFormat.FormatNumber(history.goal - history.conceded);
		seasonLabel.text = UtilTextFormat.GetSeasonString(clubData.seasonID);

		int progressionLen = clubData.competitions.Count;
		// Each progression row is filled in order, and rows beyond the number of competitions are
		// given null; refresh runs on every row.
		for(int i = 0; i < seasonProgression.Count; i++){
			if(i < progressionLen){
				seasonProgression[i].setProgression(clubData.competitions[i]);
			}else{
				seasonProgression[i].setProgression(null);
			}
			seasonProgression[i].refresh();
		}
	}
}
