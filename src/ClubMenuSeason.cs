/*
 * Shows the current season's club record and a list of member stats rows that can be sorted and
 * clicked. Awake sets the twelve sort orders in their cycle order, starting with player name.
 * Every enable, refresh and sort change runs adjustSeasonStats, which sorts the members with
 * UtilSort, writes the season totals and rebuilds the rows. Clicking a row opens that member's
 * profile.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClubMenuSeason : MonoBehaviour {
	/// <summary>
	/// Vertical spacing in pixels between stats rows.
	/// </summary>
	private const int ITEM_HEIGHT = 50;

	public ClubScreen screen;
	public UILabel sortLabel;
	public UILabel seasonLabel;
	public UILabel recMatchLabel;
	public UILabel recWinLabel;
	public UILabel recDrawLabel;
	public UILabel recLoseLabel;
	public UILabel recGoalLabel;
	public UILabel recConcdLabel;
	public UILabel recGdiffLabel;
	public Transform playerStatsContainer;
	public List<ClubItemPlayerStats> playerStatsList;

	UserSelf user;
	string selectedMemberID;
	UtilSort.TYPE_SORT sortType;

	bool isInit;
	UtilSort.TYPE_SORT[] sortAvailable;

	void Awake(){
		user = UserSelf.GetInstance();

		sortType = UtilSort.TYPE_SORT.PLAYER_NAME;
		sortAvailable = new UtilSort.TYPE_SORT[]{UtilSort.TYPE_SORT.PLAYER_NAME,
			UtilSort.TYPE_SORT.REC_POS,
			UtilSort.TYPE_SORT.STAT_APPS,
			UtilSort.TYPE_SORT.STAT_YCARD,
			UtilSort.TYPE_SORT.STAT_RCARD,
			UtilSort.TYPE_SORT.STAT_GOAL,
			UtilSort.TYPE_SORT.STAT_ASSIST,
			UtilSort.TYPE_SORT.STAT_TACKLE,
			UtilSort.TYPE_SORT.STAT_SAVE,
			UtilSort.TYPE_SORT.STAT_CLEANSHEET,
			UtilSort.TYPE_SORT.STAT_MOM,
			UtilSort.TYPE_SORT.STAT_AVGRATING};

        isInit = true;
	}

	void OnEnable(){
		refresh();
	}

	/// <summary>
	/// Sets the sort label for the current order and then sorts the club's member list in place, so
	/// the rows that follow use that order.
	/// </summary>
	void adjustSort(){
		if(!isInit){
			return;
		}
		BaseClubData clubData = user.clubData;
		
		switch(sortType){
		case UtilSort.TYPE_SORT.PLAYER_NAME:
			sortLabel.text = Localization.Get("1101 Sort - Player Name");
			break;
		case UtilSort.TYPE_SORT.REC_POS:
			sortLabel.text = Localization.Get("1101 Sort - Rec Pos");
			break;
		case UtilSort.TYPE_SORT.STAT_APPS:
			sortLabel.text = Localization.Get("1101 Sort - Appearances");
			break;
		case UtilSort.TYPE_SORT.STAT_YCARD:
			sortLabel.text = Localization.Get("1101 Sort - Yellow Cards");
			break;
		case UtilSort.TYPE_SORT.STAT_RCARD:
			sortLabel.text = Localization.Get("1101 Sort - Red Cards");
			break;
		case UtilSort.TYPE_SORT.STAT_GOAL:
			sortLabel.text = Localization.Get("1101 Sort - Goals");
			break;
		case UtilSort.TYPE_SORT.STAT_ASSIST:
			sortLabel.text = Localization.Get("1101 Sort - Assists");
			break;
		case UtilSort.TYPE_SORT.STAT_TACKLE:
			sortLabel.text = Localization.Get("1101 Sort - Tackle");
			break;
		case UtilSort.TYPE_SORT.STAT_SAVE:
			sortLabel.text = Localization.Get("1101 Sort - Save");
			break;
		case UtilSort.TYPE_SORT.STAT_CLEANSHEET:
			sortLabel.text = Localization.Get("1101 Sort - Clean Sheet");
			break;
		case UtilSort.TYPE_SORT.STAT_MOM:
			sortLabel.text = Localization.Get("1101 Sort - MoM");
			break;
		case UtilSort.TYPE_SORT.STAT_AVGRATING:
			sortLabel.text = Localization.Get("1101 Sort - Avg Ratings");
			break;
		default:
			break;
		}

		UtilSort.SortClubMember(clubData, sortType);
	}
	
	void adjustSeasonStats(){
		if(!isInit || user.clubData == null){
			return;
		}
		adjustSort();
		BaseClubData clubData = user.clubData;
		// Clears the selection each time, so a profile opens only from a click made after the
		// rebuild.
		selectedMemberID = string.Empty;
		
		seasonLabel.text = UtilTextFormat.GetSeasonString(clubData.seasonID);
		recMatchLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.play);
		recWinLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.win);
		recDrawLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.draw);
		recLoseLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.lose);
		recGoalLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.goal);
		recConcdLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.conceded);
		// Season goal difference, for example 12 scored and 15 conceded gives -3.
		recGdiffLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.goal - clubData.historySeason.conceded);
	
		// Clones start at the current row count, so only missing rows are added; playerStatsList
		// must hold at least one row to clone from.
		int i = playerStatsList.Count;
		for(;i < clubData.numMembers; i++){
			ClubItemPlayerStats item = UtilGeneral.ShowPrefab(playerStatsList[0].gameObject, playerStatsContainer).GetComponent<ClubItemPlayerStats>();
			playerStatsList.Add(item);
		}
		for(i = 0;i < clubData.numMembers; i++){
			playerStatsList[i].gameObject.SetActive(true);
			// Rows are positioned on every rebuild rather than only when cloned; row 3, for
			// example, sits at y = -150.
			playerStatsList[i].transform.localPosition = new Vector3(0f, i * -ITEM_HEIGHT);
			playerStatsList[i].setPlayerData(clubData.memberData[clubData.members[i]]);
			playerStatsList[i].refresh();
		}

		// Leftover rows from a larger member list are hidden, not destroyed, so they can be
		// reused.
		for(;i < playerStatsList.Count; i++){
			playerStatsList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Meant as a row button's click handler: the pressed button must carry a ClubItemPlayerStats,
	/// whose memberID picks the profile.
	/// </summary>
	public void onClick(){
		UIButton pressedButton = UIButton.current;
		ClubItemPlayerStats item = pressedButton.GetComponent<ClubItemPlayerStats>();
		selectedMemberID = item.memberID;
		viewPlayerDetail();
	}
	
	public void refresh(){
		adjustSeasonStats();
	}
	
	/// <summary>
	/// Steps to the next order in sortAvailable and wraps from average rating back to player name.
	/// </summary>
	public void sortItem(){
		int selectedIndex = UtilGeneral.GetArrayIndex<UtilSort.TYPE_SORT>(sortAvailable, sortType);
		int sortIndex = (selectedIndex + 1) % sortAvailable.Length;
		sortType = sortAvailable[sortIndex];
		adjustSeasonStats();
	}

	void viewPlayerDetail(){
		// Does nothing when no member has been picked.
		if(!string.IsNullOrEmpty(selectedMemberID)){
			UserDataGetter.GetInstance().viewOtherProfile(selectedMemberID);
		}
	}
}
