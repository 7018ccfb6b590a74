/*
 * Lets a club member build a suggested formation and lineup for the club's next match, then send
 * it. On first enable it loads the member's stored suggestion and decides whether suggesting is
 * still open. If the stored suggestion is for a different match, a club default replaces it. Each
 * edit (sort order, formation pick, dragging a member jersey from the list onto a pitch slot)
 * changes selectedSuggestion in place and then calls refresh, which redraws the footer action, the
 * member list and the pitch jerseys in that order. Submitting posts the suggestion, and the reply
 * handler calls reset to reload everything. Update keeps the footer cooldown text ticking.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class ClubMenuSuggest : MonoBehaviour {
	
	public ClubScreen screen;
	public ClubGuidingSuggestLineup guideDragJersey;
	public GuidingArrow guideSubmit;
	
	public Transform containerItem;
	/// <summary>
	/// Row pool; itemList[0] is the template cloned when more rows are needed, so at least one
	/// entry must exist.
	/// </summary>
	public List<ClubItemLineup> itemList;
	/// <summary>
	/// Vertical row spacing in local units: row i sits at y = -75 * i, so row 3 is at -225.
	/// </summary>
	private const int ITEM_HEIGHT = 75;
	
	public UILabel sortLabel;
	
	public UIButton profileButton;
	
	public UIButton prevDetailsButton;
	public GameObject prevInfoBlock;
	
	public UIButton formationButton;
	public UILabel formationLabel;
	public List<JerseyDragDropContainer> jerseyList;
	
	public ClubPopupTooltip tooltip;
	public UILabel suggestDisableLabel;
	
    private UserSelf user;
    private UserPersistence.UserTutorial tutorial;
	private BaseSystemConfig.ConfigProClub confClub;
	/// <summary>
	/// Member whose row toggle is on; it survives list rebuilds so the same row is ticked again,
	/// and viewPlayerDetail uses it.
	/// </summary>
	private string selectedMemberID;
	/// <summary>
	/// Working copy being edited. Lineup slot i matches jerseyList[i] and role string i, and slots
	/// 0 and 11 use away colours.
	/// </summary>
	private BaseFormationSuggest selectedSuggestion;
	private UtilSort.TYPE_SORT sortType;
	private UtilSort.TYPE_SORT[] sortAvailable;
	
	private bool isInit;
	private bool isDragStarted;
	
	/// <summary>
	/// Set only in initializeData and gates both the formation button and jersey dragging.
	/// </summary>
	private bool suggestEnabled;
	/// <summary>
	/// Set by any edit to the suggestion; the submit action is enabled only when this is true and
	/// no cooldown runs.
	/// </summary>
	private bool footerEnabled;
	/// <summary>
	/// Timestamp at which the cooldown ends, or 0 when none is running; updateActionTime does
	/// nothing while it is 0.
	/// </summary>
	private int nextSuggestTime;
	private int suggestInterval;

    private bool isGuidingFormation;
	
	#region Public Method - Basic
	
	void Awake() {
		user = UserSelf.GetInstance();
        tutorial = UserPersistence.GetInstance().tutorial;
		sortType = UtilSort.TYPE_SORT.PLAYER_NAME;
		sortAvailable = new UtilSort.TYPE_SORT[] {UtilSort.TYPE_SORT.PLAYER_NAME,
												  UtilSort.TYPE_SORT.REC_POS,
												  UtilSort.TYPE_SORT.SHIRT_NUMBER};
	}
	
	/// <summary>
	/// initializeData runs only once until reset clears isInit. The drag hint shows only while the
	/// intro goal is pending, and the goal is marked done right away, so later enables skip it.
	/// Footer content 0 is shown here and hidden again in OnDisable.
	/// </summary>
	void OnEnable() {
		if (!isInit) {
			initializeData();
			isInit = true;
		}

        if (tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_FORMATION)) {
            isGuidingFormation = true;

            guideDragJersey.gameObject.SetActive(true);
            guideDragJersey.label.text = Localization.Get("0000 Guiding - Club Suggest Drag Jersey");
            guideDragJersey.playIdle();

            tutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_FORMATION);
        }
        else {
            isGuidingFormation = false;

            guideDragJersey.gameObject.SetActive(false);
        }
		
		refresh(true);
		
		screen.footer.getFooterContent(0).SetActive(true);
	}
	
	void OnDisable() {
		GameObject footerMainContent = screen.footer.getFooterContent(0);
		if (footerMainContent != null) {
			footerMainContent.SetActive(false);
		}
	}
	
	void Update() {
		updateActionTime();
	}
	
	/// <summary>
	/// Clearing isInit makes the OnEnable call rerun initializeData, which rereads the stored
	/// suggestion and the match state.
	/// </summary>
	public void reset() {
		isInit = false;
		OnEnable();
	}
	
	private void initializeData() {
		confClub = UtilClub.GetConfClub(user.clubDetails.clubID);
		suggestInterval = confClub.intervalSuggest;
		
		BaseCompetitionData.ClubFixturesData nextMatch = user.getNextMatch();
		// Starts from a copy of the stored suggestion so edits work on a separate object.
		selectedSuggestion = new BaseFormationSuggest(ClubHubGetter.GetInstance().getSelfSuggest());
		
		int currStamp = UtilTime.GetCurrentTimestamp();
		int suggestEnd = SystemConfig.GetInstance().config.confPreMatch.end;
		bool noMatch = nextMatch == null || string.IsNullOrEmpty(nextMatch.matchID);
		// noMatch short-circuits before nextMatch.timestamp is read. Example: kickoff 10000 with a
		// pre-match end of 600 keeps suggesting open while the current time is below 9400.
		suggestEnabled = (!noMatch) && (currStamp < nextMatch.timestamp - suggestEnd);
		if (suggestEnabled) {
			// The previous-details button is offered only when the stored suggestion belongs to
			// another match, because one for this match is already loaded.
			prevDetailsButton.isEnabled = !string.IsNullOrEmpty(selectedSuggestion.matchID) &&
										  !selectedSuggestion.matchID.Equals(nextMatch.matchID);
			formationButton.isEnabled = true;
			formationButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
			suggestDisableLabel.gameObject.SetActive(false);
		}
		else {
			prevDetailsButton.isEnabled = false;
			formationButton.isEnabled = false;
			formationButton.GetComponent<UIButtonMulti>().UpdateColor(false, true);
			suggestDisableLabel.gameObject.SetActive(true);
			if (noMatch) {
				suggestDisableLabel.text = Localization.Get("1101 Suggest - No Match");
			}
			else {
				suggestDisableLabel.text = Localization.Get("1101 Suggest - Bus Left");
			}
		}
		// Keeps a stored suggestion for the next match so it can be edited. Otherwise it takes the
		// club-type default, stamped with the next match ID or an empty ID when there is no match.
		if (noMatch || !selectedSuggestion.matchID.Equals(nextMatch.matchID)) {			
			selectedSuggestion = BaseFormationSuggest.GetDefault(UtilClub.GetClubType(user.clubDetails.clubID));

            if (noMatch) {
                selectedSuggestion.matchID = string.Empty;
            }
            else {
                selectedSuggestion.matchID = nextMatch.matchID;
            }
		}
		// Nothing is edited yet, so submit starts disabled.
		footerEnabled = false;
	}
	
	/// <summary>
	/// Runs every frame. While the cooldown lasts it shows the remaining time; once it expires,
	/// adjustAction sets nextSuggestTime back to 0 and restores the plain action.
	/// </summary>
	public void updateActionTime() {
		if (nextSuggestTime > 0) {
			int currTime = UtilTime.GetCurrentTimestamp();
			if (currTime < nextSuggestTime) {
				screen.footer.showAction(Localization.Get("1101 Suggest - Action Name"), 
										 string.Format(Localization.Get("1101 Suggest - Action Cooldown"), UtilTextFormat.FormatNumber(nextSuggestTime - currTime)));
			}
			else {
				adjustAction();
			}
		}
	}
	
	/// <summary>
	/// adjustList returns early before initialization, but adjustAction and adjustDetails always
	/// run.
	/// </summary>
	public void refresh(bool resetPosition) {
		adjustAction();
		adjustList(resetPosition);		
		adjustDetails();
	}
	#endregion
	
	#region Private Method - Adjust
	private void adjustSort() {
		if (!isInit) {
			return;
		}
		BaseClubData clubData = user.clubData;
		switch(sortType) {
		case UtilSort.TYPE_SORT.PLAYER_NAME:
			sortLabel.text = Localization.Get("1101 Sort - Player Name");
			break;
		case UtilSort.TYPE_SORT.REC_POS:
			sortLabel.text = Localization.Get("1101 Sort - Rec Pos");
			break;
		case UtilSort.TYPE_SORT.SHIRT_NUMBER:
			sortLabel.text = Localization.Get("1101 Sort - Shirt Number");
			break;
		}
		// Sorts the club data in place, so the member order adjustList reads follows sortType.
		UtilSort.SortClubMember(clubData, sortType);
	}
	
	private void adjustAction() {
		int currTime = UtilTime.GetCurrentTimestamp();
		// A timestamp of 0 means no cooldown. Example: stamped at 1000 with an interval of 300,
		// any time before 1300 sets nextSuggestTime to 1300 and disables the action.
		if (selectedSuggestion.timestamp > 0 && selectedSuggestion.timestamp + suggestInterval > currTime) {
			nextSuggestTime = selectedSuggestion.timestamp + suggestInterval;
			
			// Shows the countdown text now instead of waiting for the next Update.
			updateActionTime();
			
			screen.footer.disableAction();
		}
		else {
			nextSuggestTime = 0;
			
			screen.footer.showAction(Localization.Get("1101 Suggest - Action Name"), string.Empty);
			if (footerEnabled) {
				screen.footer.enableAction();
			}
			else {
				screen.footer.disableAction();
			}
		}
	}
	
	private void adjustList(bool resetPosition) {
		if (!isInit) {
			return;
		}
		
		adjustSort();
		
		profileButton.isEnabled = false;
		profileButton.GetComponent<UIButtonMulti>().UpdateColor(false, true);
		
		user.updateMemberInjury();
		BaseClubData clubData = user.clubData;
		string[] positionArray = UtilCompetition.GetRoleStrings(selectedSuggestion.formation);
		
		int i;
		
		// Grouped toggles refuse to turn all off, so optionCanBeNone is set briefly to clear every
		// pooled row, then restored.
		for (i = 0; i < itemList.Count; i++) {
			itemList[i].toggle.optionCanBeNone = true;
			itemList[i].toggle.value = false;
			itemList[i].toggle.optionCanBeNone = false;
		}
		// i continues from the pool size, cloning rows until there is one per member.
		for (; i < clubData.numMembers; i++) {
			GameObject itemPrefab = UtilGeneral.ShowPrefab(itemList[0].gameObject, containerItem);
			ClubItemLineup itemScript = itemPrefab.GetComponent<ClubItemLineup>();
			itemList.Add(itemScript);
		}
		for (i = 0; i < clubData.numMembers; i++) {
			ClubItemLineup itemScript = itemList[i];
			itemScript.gameObject.SetActive(true);
			
            BaseClubData.ClubJerseyColor jerseyColor = clubData.jerseyColors.home;
			string memberID = clubData.members[i];
			int shirtNumber = clubData.shirtNumbers[memberID];
			BaseUserClub memberData = clubData.memberData[memberID];
			
			// Lineup position gives both the role label and the colour. A member not in the lineup
			// gets index -1 and an empty role.
			int index = selectedSuggestion.lineup.IndexOf(memberID);
			string positionStr = string.Empty;
			if ((index >= 0) && (index < positionArray.Length)) {
				positionStr = positionArray[index];
			}
			// Same away-colour rule for slots 0 and 11 as adjustDetails.
			if ((index == 0) || (index == 11)) {
				jerseyColor = clubData.jerseyColors.away;
			}
			
			itemScript.transform.localPosition = new Vector3(0, i * -ITEM_HEIGHT);
			itemScript.setPlayerData(memberData, shirtNumber, positionStr, jerseyColor);
			itemScript.setOnPress(onJerseyPress);
			itemScript.setOnRelease(onJerseyRelease);
			itemScript.setOnDrag(onJerseyDrag);
			itemScript.setOnDrop(onJerseyDrop);
			itemScript.refresh();
			
			if (memberID.Equals(selectedMemberID)) {
				itemScript.toggle.value = true;
			}
			
			BaseSystemConfig.ConfigInjury confInjury = SystemConfig.GetInstance().config.confInjury;
			// A row can be dragged only while suggesting is open, the injury state is below the
			// lineup ban threshold and the member has no card ban.
			bool dragEnabled = (suggestEnabled &&
								(memberData.injury.state < confInjury.banStateLineup) &&
								(memberData.compCards.ban == 0));
			itemScript.jersey.GetComponent<JerseyDragDropItem>().dragEnabled = dragEnabled;
		}
		// Hides pooled rows left over from a larger member count.
		for (; i < itemList.Count; i++) {
			itemList[i].gameObject.SetActive(false);
		}
		if (resetPosition) {
			containerItem.parent.GetComponent<UIScrollView>().ResetPosition();
		}
	}
	
	/// <summary>
	/// Moves each pitch container to the formation position with the same index and fills it from
	/// that lineup slot. An empty slot hides the jersey. Containers past the formation's positions
	/// keep their old place.
	/// </summary>
	public void adjustDetails() {
		BaseClubData clubData = user.clubData;
		string formation = selectedSuggestion.formation;
		formationLabel.text = formation;
		
		Vector3[] posSquad = UtilCompetition.GetFormationPosition(formation);
		string[] posString = UtilCompetition.GetRoleStrings(formation);
		
		for(int i = 0; i < jerseyList.Count; i++) {
			ClubItemJersey itemScript = jerseyList[i].GetComponent<ClubItemJersey>();
			if (i < posSquad.Length) {
				jerseyList[i].transform.localPosition = posSquad[i];
			}
			
			string memberID = selectedSuggestion.lineup[i];
			if (!string.IsNullOrEmpty(memberID)) {
				BaseClubData.ClubJerseyColor jerseyColors = ((i == 0) || (i == 11)) ?
															 clubData.jerseyColors.away :
															 clubData.jerseyColors.home;
				int finalShirtNumber = clubData.shirtNumbers[memberID];
				string role = posString[i];
                // Any state above -1 marks the jersey injured; -1 means fit, as in the tooltip.
                bool injured = clubData.memberData[memberID].injury.state > - 1;
				itemScript.setJerseyData(jerseyColors.shirts, jerseyColors.number, finalShirtNumber, role, injured);
				itemScript.refresh();
			}
			else {
				itemScript.hideJersey();
			}
		}
	}
	#endregion
	
	#region Private Method - Action
	/// <summary>
	/// Copies formation and lineup from the stored suggestion but keeps the current match ID. The
	/// lineup is copied into a new list, so later drops change only the working copy.
	/// </summary>
	public void setPreviousDetails() {
		BaseFormationSuggest prevSuggestion = ClubHubGetter.GetInstance().getSelfSuggest();
        selectedSuggestion.formation = prevSuggestion.formation;
        selectedSuggestion.lineup = new List<string>(prevSuggestion.lineup);
        footerEnabled = true;
		refresh(true);
	}
	
	/// <summary>
	/// Cycles name, recommended position, shirt number, then wraps: index 2 becomes (2 + 1) % 3 =
	/// 0.
	/// </summary>
	public void sortItem() {
		int index = UtilGeneral.GetArrayIndex(sortAvailable, sortType);
		index = (index + 1) % (sortAvailable.Length);
		sortType = sortAvailable[index];
		adjustList(true);
	}
	
	public void onItemSelect() {
		// Only a toggle turning on records a member; turning off leaves the selection and profile
		// button unchanged.
		if (UIToggle.current.value){
			selectedMemberID = UIToggle.current.GetComponent<ClubItemLineup>().memberID;
			profileButton.isEnabled = true;
			profileButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
		}
	}
	
	public void viewPlayerDetail() {
		if (!string.IsNullOrEmpty(selectedMemberID)) {
			UserDataGetter.GetInstance().viewOtherProfile(selectedMemberID);
		}
	}
	
	private void onJerseyPress(ClubItemLineup clubItemLineup) {
		string memberID = clubItemLineup.memberID;
		BaseClubData clubData = user.clubData;
		BaseUserClub memberData = clubData.memberData[memberID];
		int shirtNumber = clubData.shirtNumbers[memberID];
		tooltip.show(memberData, shirtNumber);

        if (isGuidingFormation) {
            guideDragJersey.playDragged();
        }
	}
	
	private void onJerseyRelease(ClubItemLineup clubItemLineup) {
		tooltip.hide();
        // A release with no drag returns the hint to idle; a drag's end is handled in
        // onJerseyDrop.
        if (!isDragStarted && guideDragJersey.gameObject.activeSelf) {
            guideDragJersey.playIdle();
        }
	}
	
	private void onJerseyDrag(ClubItemLineup clubItemLineup) {
		isDragStarted = true;
	}
	
	/// <summary>
	/// Dropping on a pitch slot clears the member's old slot first, so no member holds two slots.
	/// Whoever held the target slot is overwritten and leaves the lineup. Example: a member in slot
	/// 3 dropped on slot 7 leaves slot 3 empty. A null target removes the member from the lineup.
	/// </summary>
	private void onJerseyDrop(ClubItemLineup item, JerseyDragDropContainer dropon) {
		isDragStarted = false;
		
		bool changed = false;
		List<string> lineup = selectedSuggestion.lineup;
		string memberID = item.memberID;
		
		if (dropon != null) {
			int index = jerseyList.IndexOf(dropon);
			// Containers past the lineup length are ignored.
			if (index < lineup.Count) {
				int prevIndex = lineup.IndexOf(memberID);
				if (prevIndex != -1) {
					lineup[prevIndex] = string.Empty;
				}
				lineup[index] = memberID;
				changed = true;

                // The first drop made while the drag hint shows swaps it for the submit arrow and
                // ends the guidance.
                if (guideDragJersey.gameObject.activeSelf) {
                    guideDragJersey.gameObject.SetActive(false);
                    guideSubmit.gameObject.SetActive(true);
                    isGuidingFormation = false;
                }
                else {
                    guideSubmit.gameObject.SetActive(false);
                }
			}
		}
		else {
			int prevIndex = lineup.IndexOf(memberID);
			if (prevIndex != -1) {
				lineup[prevIndex] = string.Empty;
				changed = true;
			}

            if (guideDragJersey.gameObject.activeSelf) {
                guideDragJersey.playIdle();
            }
		}
		tooltip.hide();
		
		if (changed) {
			footerEnabled = true;
		}
		// false keeps the list scroll position after the drop.
		refresh(false);
	}
	
	/// <summary>
	/// The popup reports the picked index back through setFormation.
	/// </summary>
	public void showPopupFormation() {
		screen.popupFormation.show(confClub.formations,
								   confClub.formations.IndexOf(selectedSuggestion.formation),
								   setFormation);
	}
	
	/// <summary>
	/// Lineup slots are kept, so each member takes the new formation's role at the same index.
	/// </summary>
	private void setFormation(int selectedIndex) {
		string selectedFormation = confClub.formations[selectedIndex];
		selectedSuggestion.formation = selectedFormation;
		footerEnabled = true;
		refresh(false);
	}
	#endregion
	
	#region Public Method - Request
	public void doSuggestClubFormationLineup() {
		UtilAnalytics.TrackFunnelActionNewUser("SuggestLineup");

	    if (guideSubmit.gameObject.activeSelf) {
	        guideSubmit.gameObject.SetActive(false);
	    }

		ClubRequestHandler.SuggestClubFormationLineup(selectedSuggestion, onSuggestComplete);
	}
	
	/// <summary>
	/// Error #7014 shows a failure popup. Any other reply is synced into the club hub and counts
	/// toward the achievement. Either way, reset reruns initializeData, which rereads the stored
	/// suggestion.
	/// </summary>
	private void onSuggestComplete(string type, JObject content) {
		JToken errorToken = null;
		if (content.TryGetValue("error", out errorToken) &&
			(errorToken != null) && (errorToken.ToString().Equals("#7014"))) {
			GeneralPopup.ShowErrorPopup(Localization.Get("1101 Suggest - Failed Title"),
										Localization.Get("1101 Suggest - Failed Info"),
										Localization.Get("0000 Confirmation - OK"));
		}
		else {
			ClubHubGetter.GetInstance().syncDetailsData(content);

            UtilAchievement.UpdateAchievement(ConfigAchievement.Achievements.ASSISTANT_MANAGER);
		}		
		reset();
	}
	#endregion
}
