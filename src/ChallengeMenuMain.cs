/*
 * Runs the challenge main menu. It fetches the challenge list, lays out one toggle per opponent in
 * a two-column grid, and shows one of three panels: the club of an imminent league match, the
 * user's next fixture, or a no-opponent panel. Choosing an opponent stores it as selectedData and
 * enables the footer action, plus the profile button for human opponents. showChallenge refreshes
 * player data, then passes the selection, the configured energy cost and an opponent-seeded random
 * source to the challenge preview submenu. Tutorial guide arrows move from the select step to the
 * challenge step as the user proceeds.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeMenuMain : MonoBehaviour {
	private const int ROW_COUNT = 2;
	private const int ITEM_WIDTH = 440;
	private const int ITEM_HEIGHT = 160;
	public ChallengeScreen screen;
	
	public GameObject oppClubContainer;
	public GameObject oppNextContainer;
	public GameObject oppNoneContainer;
	
	public UITextureSwitcher oppClubLogoTexture;
	public UILabel oppClubNameLabel;
	public UILabel oppClubInfoLabel;
	
	public UITextureSwitcher oppNextLogoTexture;
	public UILabel oppNextNameLabel;
	public GameObject oppNoneInfoLabel;
	
	public UIScrollView opponentScrollView;
	public Transform opponentContainer;
	public GameObject noOpponent;
	
	public UILabel challengeTypeLabel;
	public UIButton detailButton;

	public GameObject baseObject;
	public GameObject loadingObject;
	
	public List<ChallengeItemOpponent> opponentList;
	
	public UIWidget containerWidget;
	
	public GuidingArrow guideSelect;
	public GuidingArrow guideChallenge;
	
	private UserSelf user;
	private BaseSystemConfig systemConfig;
	private ChallengeDataGetter challengeGetter;
	private UserDataGetter userGetter;

	private BaseUserChallenge selectedData;
	private BaseChallengeData challengeData;
	
	private string nextMatchClubID;
	private bool nextMatchValid;
	private UserPersistence.UserTutorial tutorial;
	private bool isInit;
	
	private void Awake() {
		user = UserSelf.GetInstance();
		systemConfig = SystemConfig.GetInstance().config;
		challengeGetter = ChallengeDataGetter.GetInstance();
		userGetter = UserDataGetter.GetInstance();
		
		oppClubContainer.SetActive(false);
		oppNextContainer.SetActive(false);
		oppNoneContainer.SetActive(false);

		tutorial = UserPersistence.GetInstance().tutorial;
		// The guide state is decided once, in Awake; without the PvP intro goal both arrows stay
		// hidden.
		if(tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_DO_CHALLENGE_PVP)) {
			guideSelect.gameObject.SetActive(true);
			guideChallenge.gameObject.SetActive(false);
		}
		else {
			guideSelect.gameObject.SetActive(false);
			guideChallenge.gameObject.SetActive(false);
		}
		
		isInit = true;
	}
	
	private void OnEnable() {
		screen.footer.showCurrency(0);
		refresh();
	}

	/// <summary>
	/// Every refresh shows the loading panel and requests the list again; onGetDataChallenge swaps
	/// the panels back.
	/// </summary>
	public void refresh() {
		loadingObject.SetActive(true);
		baseObject.SetActive(false);
		
		challengeTypeLabel.text = Localization.Get(string.Format("0401 Type - Name {0}", user.challenge.setType));
		
		challengeGetter.getChallengeList(onGetDataChallenge);
	}
	
	private void onGetDataChallenge(BaseChallengeData data) {
		// A result that arrives after the menu was deactivated is ignored, and challengeData is
		// left unchanged.
		if(this.gameObject.activeSelf) {
			loadingObject.SetActive(false);
			baseObject.SetActive(true);
			
			challengeData = data;
			reloadOpponent();
		}
	}

	public void reloadOpponent() {
		adjustOpponentList();
		adjustOpponent();
	}

	private void adjustOpponentList() {
		if(!isInit)
			return;
		
		opponentScrollView.ResetPosition();

		// logic as in the log list: element 0 is the template and clones are added only when
		// the list is shorter than the opponents.
		for(int i=opponentList.Count; i<challengeData.opponents.Count; i++) {
			ChallengeItemOpponent item = UtilGeneral.ShowPrefab(opponentList[0].gameObject, opponentContainer)
				.GetComponent<ChallengeItemOpponent>();
			opponentList.Add(item);
		}

		int j = 0;
		for(; j < challengeData.opponents.Count; j++) {
			opponentList[j].gameObject.SetActive(true);
			// Places items in a two-column grid: index 3 lands at x = 440, y = -160.
			opponentList[j].transform.localPosition = new Vector3((j% ROW_COUNT) * ITEM_WIDTH, (j/ROW_COUNT) * -ITEM_HEIGHT);
		}
		for(; j<opponentList.Count; j++) {
			opponentList[j].gameObject.SetActive(false);
		}
		
		// The row count rounds up and the height has a floor of 426. Five opponents give three
		// rows and a height of 480; one or two give 160, which is raised to 426.
		int numRow = Mathf.CeilToInt(challengeData.opponents.Count / (float)ROW_COUNT);
		int contentHeight = ITEM_HEIGHT * numRow;
		
		containerWidget.height = Mathf.Max(contentHeight, 426);
		opponentScrollView.ResetPosition();
	}

	private void adjustOpponent() {
		if(!isInit)
			return;

		int currTime = UtilTime.GetCurrentTimestamp();
		// The league-match window runs from matchtime minus confPreMatch.start to matchtime minus
		// confPreMatch.end. With matchtime 10000, start 3600 and end 600, it is open from 6400 to
		// 9400 inclusive, and 9400 is the time shown.
		int contStart = challengeData.vsnextmatch.matchtime - SystemConfig.GetInstance().config.confPreMatch.start;
		int contEnd = challengeData.vsnextmatch.matchtime - SystemConfig.GetInstance().config.confPreMatch.end;
		// Any earlier selection is dropped, since the opponent toggles are all cleared below.
		selectedData = null;
		
		nextMatchClubID = challengeData.vsnextmatch.clubID;
		nextMatchValid = 
			!string.IsNullOrEmpty(nextMatchClubID) && 
			currTime >= contStart &&
			currTime <= contEnd;
		
		if(nextMatchValid) {
			string txtLabel = Localization.Get("0401 Main - Opponent Club Info");
			oppClubContainer.SetActive(true);
			oppNextContainer.SetActive(false);
			oppNoneContainer.SetActive(false);

			oppClubLogoTexture.loadTexture(UtilClub.GetClubLogo(nextMatchClubID));
			oppClubNameLabel.text = challengeData.vsnextmatch.name;
			oppClubInfoLabel.text = string.Format(txtLabel, 
				UtilTime.GetFormattedLocalTime(contEnd, UtilTime.TimeFormat.HOURMINUTE));
		}
		else {
			oppClubContainer.SetActive(false);
			
			BaseCompetitionData.ClubFixturesData nextMatch = user.getNextMatchNonActive();
			
			if(nextMatch == null) {
				oppNextContainer.SetActive(false);
				oppNoneContainer.SetActive(true);

				// The extra info label appears only when the user has no club.
				if(string.IsNullOrEmpty(user.clubDetails.clubID)) {
					oppNoneInfoLabel.SetActive(true);
				}
				else {
					oppNoneInfoLabel.SetActive(false);
				}
			}
			else {
				oppNextContainer.SetActive(true);
				oppNoneContainer.SetActive(false);

				// The opponent is the away club when the user's club is at home, otherwise the
				// home club.
				bool isHomeMatch = user.clubDetails.clubID == nextMatch.clubHome;
				string opponentClubId = isHomeMatch? nextMatch.clubAway : nextMatch.clubHome;
				string txtOppNext = ClubFixtureGetter.GetInstance().getClubName(opponentClubId);
							
				oppNextLogoTexture.loadTexture(UtilClub.GetClubLogo(opponentClubId));
				oppNextNameLabel.text = txtOppNext;
			}
		}
		
		for(int i=0; i<challengeData.opponents.Count; i++) {
			opponentList[i].setOpponentData(challengeData.opponents[i]);
			opponentList[i].refresh();
			
			UIToggle toggle = opponentList[i].GetComponent<UIToggle>();
			// EventDelegate.Set replaces earlier handlers, so repeated reloads do not stack
			// callbacks.
			EventDelegate.Set(toggle.onChange, onToggleChange);
			// The none option is allowed briefly so each toggle can be cleared, then disallowed
			// again.
			toggle.optionCanBeNone = true;
			toggle.value = false;
			toggle.optionCanBeNone = false;
		}
		
		if(challengeData.opponents.Count > 0) {
			noOpponent.SetActive(false);
		}
		else {
			noOpponent.SetActive(true);
		}
		
		opponentScrollView.UpdateScrollbars(true);
		
		// After a reload nothing is selected, so both the profile button and the footer action
		// start disabled.
		detailButton.isEnabled = false;
		screen.footer.disableAction();
	}

	public bool isOpponentClub(string clubID) {
		// Matches only while the league-match window is open.
		return nextMatchValid && nextMatchClubID.Equals(clubID);
	}
	
	private void onToggleChange() {
		// Only the toggle being switched on updates the selection; switching off is ignored.
		if(UIToggle.current.value) {
			ChallengeItemOpponent item = UIToggle.current.GetComponent<ChallengeItemOpponent>();
			selectedData = item.getOpponentData();
			
			if(selectedData.ishuman) {
				detailButton.isEnabled = true;
			}
			else {
				detailButton.isEnabled = false;
			}
			
			screen.footer.enableAction();

			if(guideSelect.gameObject.activeSelf) {
				guideSelect.gameObject.SetActive(false);
				guideChallenge.gameObject.SetActive(true);
			}
		}
	}

	public void showProfile() {
		if(selectedData != null) {
			userGetter.viewOtherProfile(selectedData.userID);
		}
	}
	
	/// <summary>
	/// Needs the refresh.
	/// </summary>
	/// <returns><c>true</c>, if opponent's training is done or opponent condition/card changes, <c>false</c> otherwise.</returns>
	public bool needRefresh() {
		// Requires a selection, and only human opponents can report changes. The checks return at
		// the first difference found.
		if(selectedData.ishuman) {
			int timestamp = UtilTime.GetCurrentTimestamp();
			
			int opponentTraining = selectedData.training.trainExpire;
			// True when the opponent's training expired after the data was fetched and before now.
			if(opponentTraining > selectedData.fetchtime && opponentTraining < timestamp) {
				return true;
			}
			
			int oldOppCond = selectedData.condition;
			// The card index is the last slot in the unbroken run of active slots from slot 0, or
			// -1 if slot 0 is inactive. For example, active, active, inactive, active gives 1.
			int oldOppCard = -1;
			for(int i=0; i<selectedData.cardSlots.Count; i++) {
				if(selectedData.cardSlots[i].active) {
					oldOppCard = i;
				}
				else {
					break;
				}
			}
			
			// Updates selectedData in place for the current time, so the condition and card values
			// before and after can be compared.
			selectedData.checkAtMatchDataRetrieval(timestamp);
			
			if(selectedData.condition != oldOppCond) {
				return true;
			}
			
			int newOppCard = -1;
			for(int i=0; i<selectedData.cardSlots.Count; i++) {
				if(selectedData.cardSlots[i].active) {
					newOppCard = i;
				}
				else {
					break;
				}
			}
			
			if(oldOppCard != newOppCard) {
				return true;
			}
		}
		
		return false;
	}
	
	public void showChallenge() {
		if(selectedData != null) {
			UtilGeneral.UpdateCharData(user);
			
			// viewPreview runs after the player data refresh and is told whether the data was
			// refreshed.
			challengeGetter.refreshPlayersData(viewPreview);
		}
	}

	private void viewPreview(bool isRefresh) {
		if(guideChallenge.gameObject.activeSelf) {
			guideChallenge.gameObject.SetActive(false);
		}
		
		if(isRefresh) {
			// A refreshed selection is looked up again by userID so the preview uses the new data.
			selectedData = challengeGetter.getSpecificChallengeData(selectedData.userID);
		}
		int cost = systemConfig.confActivity.challenge.costEnergy;
		// The preview uses the opponent's own challenge type and a randomizer seeded from the
		// opponent's randseed, and it is never built as an NPC challenge here.
		screen.menuChallenge.setData(cost, user, selectedData, selectedData.challenge.setType, 
			UtilRandomizer.GetNewFSRandomInstance(selectedData.randseed, 0), false);
		
		SubMenuItem subMenu = screen.menuChallenge.GetComponent<SubMenuItem>();
		screen.submenuManager.activeSubMenu(subMenu);
		screen.subMenuMain.adjustSubMenuIndicator();
	}
}
