/*
 * Shows the club's main menu: logo, name, the next opponent, the formation-suggestion status and
 * the pre-match button, plus routing for transfer-offer and raise-salary actions. Awake caches the
 * shared singletons and marks the join-club intro goal done, and every enable calls refresh.
 * refresh hides the next-match widgets, then asks ClubHubGetter to update club data with
 * onSyncClub as the callback, which fills the widgets once data is in. The navigation methods only
 * choose which ClubScreen submenu or scene to open from the user's contract and negotiation state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClubMenuMain : MonoBehaviour {

	public ClubScreen screen;
	public GuidingArrow guideAccessSuggest;
	public UITextureSwitcher logoTexture;
	public UILabel nameLabel;
	public UILabel opponentLabel;
	public UILabel suggestLabel;
	public UISprite suggestSprite;
	public UIButton prematchButton;

	UserSelf user;
	UserPersistence persistence;
	ClubHubGetter getter;
	BaseSystemConfig systemConfig;
	/// <summary>
	/// Set only at the end of Awake; refresh does nothing until it is true.
	/// </summary>
	bool isInit;

	void Awake(){
		user = UserSelf.GetInstance();
		persistence = UserPersistence.GetInstance();

		getter = ClubHubGetter.GetInstance();
		systemConfig = SystemConfig.GetInstance().config;

        isInit = true;

		persistence.tutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_JOIN_CLUB);
	}

	void OnEnable(){
		refresh();
	}

	public void refresh(){
		if(isInit){
            // Hides the match widgets first so that old values stay hidden until onSyncClub turns
            // them back on.
            disableNextMatch();
			getter.updateClubData(new EventDelegate.Callback(onSyncClub));

			if(persistence.tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_FORMATION)){
				guideAccessSuggest.gameObject.SetActive(true);
				guideAccessSuggest.label.text = Localization.Get("0000 Guiding - Club Suggest Access");
			} else {
				guideAccessSuggest.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// With no contract ID the offer submenu opens with its selection cleared and the indicator
	/// realigned; with one, the indirect summary opens instead.
	/// </summary>
	public void gotoTransferOffer(){
		UserSelf user = UserSelf.GetInstance();
		if(string.IsNullOrEmpty(user.contract.contractID)){
			screen.menuOffer.clearSelected();
			SubMenuItem subMenu = screen.menuOffer.GetComponent<SubMenuItem>();
			screen.submenuManager.activeSubMenu(subMenu);
			screen.submenuMain.adjustSubMenuIndicator();
		}else{
			screen.gotoIndirectSummary();
		}
	}

	/// <summary>
	/// Checks run in order, so the first match wins: a non-PRO club gets the amateur notice; a PRO
	/// club with a contract ID gets the raise-invalid summary; then a non-zero raised value shows
	/// the salary summary; then a "failed" negotiation shows the failure screen; otherwise the
	/// contract menu opens with "doSignContractRaiseSalary" as its action.
	/// </summary>
	public void gotoRaiseSalary(){
		screen.footer.enableAction();
		SubMenuItem subMenu;
		string clubType = UtilClub.GetClubType(user.clubDetails.clubID);

		if(clubType.Equals("PRO")){
			BaseUserSelf.UserNegotiation negotiation = user.getNegotiation(user.clubDetails.clubID);
			if(!string.IsNullOrEmpty(user.contract.contractID)){
				screen.menuSummary.setType(ContractMenuSummary.SCREEN_TYPE.RAISE_INVALID);
				subMenu = screen.menuSummary.GetComponent<SubMenuItem>();
				screen.gotoSubmenu(subMenu);
			}else if(user.clubDetails.raised != 0){
				screen.gotoSalarySummary();
			}else if(negotiation != null && negotiation.status == "failed"){
				screen.gotoNegotiationFailed();
			}else{
				screen.menuContract.setClub(user.clubData);
				subMenu = screen.menuContract.GetComponent<SubMenuItem>();
				subMenu.actionCallback = "doSignContractRaiseSalary";
				screen.gotoSubmenu(subMenu);
			}
		}else{
			screen.menuSummary.setType(ContractMenuSummary.SCREEN_TYPE.RAISE_AMATEUR);
			subMenu = screen.menuSummary.GetComponent<SubMenuItem>();
			screen.gotoSubmenu(subMenu);
		}
	}

	/// <summary>
	/// Does nothing when there is no next match.
	/// </summary>
	public void gotoPreMatch(){
		BaseCompetitionData.ClubFixturesData data = user.getNextMatch();
		if(data != null) {
			PreviewScreen.SetMatch(data);
			ChangeScene.Go("1014 Preview Match");
		}
		data = null;
	}

	void onSyncClub(){
		BaseClubData clubData = user.clubData;
		logoTexture.loadTexture(UtilClub.GetClubLogo(clubData.clubID));
		nameLabel.text = clubData.name;

		// preStart and preEnd are offsets before kick-off that bound the pre-match window.
		int preStart = systemConfig.confPreMatch.start;
		int preEnd = systemConfig.confPreMatch.end;
		BaseCompetitionData.ClubFixturesData nextMatch = user.getNextMatch();
		Dictionary<string, string> clubName = ClubFixtureGetter.GetInstance().getClubName();
		if(nextMatch != null) {
			opponentLabel.gameObject.SetActive(true);
			suggestLabel.gameObject.SetActive(true);

			int currentTS = UtilTime.GetCurrentTimestamp();
			bool isPreMatch = false;
			bool isMatchOver = true;
			// Example with kick-off 10000, preStart 3600 and preEnd 600: before 6400 neither flag
			// changes from its start; between 6400 and 9400 isPreMatch is set; from 9400 on
			// isMatchOver stays true.
			if(currentTS < nextMatch.timestamp - preEnd){
				isMatchOver = false;
				if(currentTS > nextMatch.timestamp - preStart){
					isPreMatch = true;
				}
			}

			// The opponent is whichever side is not this club; its ID must be a key in the name
			// map or the indexer throws.
			string clubID = clubData.clubID == nextMatch.clubHome ? nextMatch.clubAway : nextMatch.clubHome;
			string opponentName = clubName[clubID];
			opponentLabel.text = string.Format(Localization.Get("1101 Main - Label vs"), opponentName);

			BaseFormationSuggest data = getter.getSelfSuggest();
			// An empty matchID means there is no stored suggestion, so the club type's default is
			// used.
			if(string.IsNullOrEmpty(data.matchID)){
				data = BaseFormationSuggest.GetDefault(UtilClub.GetClubType(clubData.clubID));
			}

			UtilColor utilColor = UtilColor.GetInstance();
			if(isMatchOver){
				suggestLabel.gameObject.SetActive(false);
			} else if(data.matchID.Equals(nextMatch.matchID)){
				suggestLabel.text = Localization.Get("1101 Main - Suggest Complete");
				suggestSprite.color = utilColor.colorSuggestComplete;
			} else {
				suggestLabel.text = Localization.Get("1101 Main - Suggest Time");
				suggestSprite.color = utilColor.colorSuggestWaiting;
			}
			// The button shows inside the pre-match window and after it closes, but not before it
			// opens.
			prematchButton.gameObject.SetActive(isPreMatch || isMatchOver);

			// The popup appears once per match: PrematchNotifView records the match it was shown
			// for, and it is skipped once the suggestion already matches this match.
			if(isPreMatch && !data.matchID.Equals(nextMatch.matchID) && !ClubScreen.PrematchNotifView.Equals(nextMatch.matchID)) {
				GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
				popup.activateLayoutAccept(Localization.Get("1101 Main - Suggest Info Title"), string.Format(Localization.Get("1101 Main - Suggest Info Description"), opponentName), null);
				popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
				ClubScreen.PrematchNotifView = nextMatch.matchID;
			}
		}else{
            disableNextMatch();
		}
	}

    void disableNextMatch() {
        prematchButton.gameObject.SetActive(false);
        opponentLabel.gameObject.SetActive(false);
        suggestLabel.gameObject.SetActive(false);
    }

}
