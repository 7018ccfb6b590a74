/*
 * Coordinates the challenge submenus, the footer action button and the end-of-match flow. On a
 * submenu change it stores that submenu's actionCallback name, and doAction calls it by name, so
 * the name must match a method on this component such as setChallengeType, showChallenge or
 * doChallenge. When a match ends, menuMatch calls onChallengeEndStart or onChallengeSkipAuto,
 * which send the server request. The stored response is then applied in onChallengeEndComplete,
 * which opens the result popup. onChallengeResult works through any level-up popups before
 * returning to the main menu.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class ChallengeScreen : MonoBehaviour {		
	public ChallengeMenuMain menuMain;
	public ChallengeMenuChallenge menuChallenge;
	public ChallengeMenuMatch menuMatch;
	public ChallengeMenuType menuType;
	public ChallengeMenuLog menuLog;
	public GeneralFooter footer;
	[HideInInspector]
	public SubMenuManager submenuManager;
	[HideInInspector]
	public SubMenuMain subMenuMain;
	private string actionCallbackName;
	private JObject challengeEndData;
	private BaseUserSelf.AddExperienceReturnData challengeExpData, challengeRepData;
	private void Awake () {
		// Clears cached challenge data each time the screen loads.
		ChallengeDataGetter.GetInstance().reset();
	}
	private void Start () {
		submenuManager = SubMenuManager.GetInstance();
		subMenuMain = SubMenuMain.GetThis();
		submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);
		footer.setActionEvent(doAction);
		// menuMatch calls these three handlers when a match starts ending, finishes ending, or is
		// skipped.
		menuMatch.setOnChallengeEnd(onChallengeEndStart, onChallengeEndComplete, onChallengeSkipAuto);
	}
	public void onSubmenuChange (SubMenuItem currSubmenu) {
		if (currSubmenu == null) {
			return;
		}
		if (string.IsNullOrEmpty(currSubmenu.actionName)) {
			// A null name makes doAction do nothing while the footer button is hidden.
			actionCallbackName = null;
			footer.hideAction();
		} else {
			actionCallbackName = currSubmenu.actionCallback;
			footer.showActionLocalize(currSubmenu.actionName, currSubmenu.actionName2);
		}
	}
	public void doAction () {
		if (!string.IsNullOrEmpty(actionCallbackName)) {
			// Finds the method by name on this component, which is how the private action methods
			// below are reached.
			Invoke(actionCallbackName, 0f);
		}
	}
	private void setChallengeType () {
		menuType.setChallengeType();
	}
	private void showChallenge () {
		menuMain.showChallenge();
	}
	private void doChallenge () {
		menuChallenge.doChallenge();
	}
	private void onChallengeEndStart () {
		ChallengeRequestHandler.DoChallenge(
			menuMatch.getOppVSData().userID,
			menuMatch.getChallengeType(),
			menuMatch.getTurnActions(),
			onChallengeRequest
		);
	}
	private void onChallengeSkipAuto () {
		// The request result goes to the skip popup's onComplete, while onChallengeSkipComplete is
		// the handler given to showPopupSkip.
		menuMatch.showPopupSkip(onChallengeSkipComplete);
		ChallengeRequestHandler.DoChallenge(
			menuMatch.getOppVSData().userID,
			menuMatch.getChallengeType(),
			menuMatch.getTurnActions(),
			menuMatch.popupSkipAuto.onComplete
		);
	}
	private void onChallengeRequest (string type, JObject data) {	
		// The response must be stored here before onChallengeEndComplete runs, because that method
		// reads challengeEndData rather than a parameter.
		challengeEndData = data;
		menuMatch.setLoadComplete();
	}
	private void onChallengeSkipComplete (string type, JObject data) {
		challengeEndData = data;
		menuMatch.hidePopup();
		onChallengeEndComplete();
	}
	private void onChallengeEndComplete () {
		Debug.Log("On Challenge Complete");
		JObject challengeReturn = challengeEndData;
		BaseChallengeSimulator.VSData oppVSData = menuMatch.getOppVSData();
		string challengeType = menuMatch.getChallengeType();
		UserSelf self = UserSelf.GetInstance();
		bool winResult = (bool) challengeReturn["winresult"];
		int repChange = (int) challengeReturn["resultself"]["reputation"];
		int expGain = (int) challengeReturn["resultself"]["exp"];
		int condChange = (int) challengeReturn["resultself"]["condition"];
		int spiritChange = (int) challengeReturn["spiritincr"];
		
		// The returned level data is kept so that onChallengeResult can show level-up popups after
		// the result popup closes.
		challengeExpData = self.addExperience(expGain);
		challengeRepData = self.modifyReputation(repChange);
		self.modifySpirit(spiritChange);
		self.syncDataWithJSON("custom_challenge", challengeReturn["selfSyncData"]);
		// When the server returns full challenge data it replaces the cache; otherwise only the
		// opponent's condition and random seed are patched.
		if (challengeReturn["challengeData"].HasValues) {
			ChallengeDataGetter.GetInstance().syncChallengeData(challengeReturn);
		} else {
			int oppCond = (int) challengeReturn["resultopponent"]["condition"];
			int oppSeed = (int) challengeReturn["resultopponent"]["randseed"];
			ChallengeDataGetter.GetInstance().adjustOpponentData(oppVSData.userID, oppCond, oppSeed);
		}
		ChallengeDataGetter.GetInstance().syncRefreshTime(challengeReturn);
		
		UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Challenge Result").GetComponent<ChallengePopupResult>().show(
			winResult, repChange, expGain,
			condChange != 0, condChange, self.condition,
			oppVSData.name,
			challengeType,
			onChallengeResult
		);
	}
	private void onChallengeResult () {
		// Runs again as each popup closes: the fame level-up first, then the experience level-up.
		// Each field is nulled before its popup opens so the next call moves on, and the last
		// branch clears all state and returns to the main challenge menu.
		if (challengeRepData != null && challengeRepData.achievenewlevel) {
			BaseUserSelf.AddExperienceReturnData tempData = challengeRepData;
			challengeRepData = null;
			PopupFameLevelUp.ShowFameLevelUpChain(tempData, onChallengeResult);
		} else if (challengeExpData != null && challengeExpData.achievenewlevel) {
			BaseUserSelf.AddExperienceReturnData tempData = challengeExpData;
			challengeExpData = null;
			LevelUpPopup.ShowLevelUpChain(tempData, onChallengeResult);
		} else {
			challengeEndData = null;
			challengeExpData = null;
			challengeRepData = null;
			
			SubMenuItem subMenu = menuMain.GetComponent<SubMenuItem>();
			submenuManager.activeSubMenu(subMenu);
			subMenuMain.adjustSubMenuIndicator();
		}
	}
}
