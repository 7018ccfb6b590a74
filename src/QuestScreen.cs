/*
 * Drives the quest screen: it routes the footer action button to a method chosen by the active
 * submenu, runs reward claims, city changes and NPC challenges through request handlers, and
 * chains the follow-up popups. Start must run first, since it fetches the singletons the other
 * methods use and registers the submenu, footer and match callbacks. Reward and challenge flows
 * are split across callbacks that pass data through fields: claimRewardCallback stores experience
 * and fame results for showChainLevelup, and viewPreview and the challenge request callbacks fill
 * challengeQuest and challengeEndData before onChallengeEndComplete reads them.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class QuestScreen : MonoBehaviour {

	// sub menu
	public QuestMenuMain menuMain;
	public QuestMenuCity menuCity;
	public QuestMenuDetails menuDetails;

	public ChallengeMenuChallenge menuChallenge;
	public ChallengeMenuMatch menuMatch;

	public QuestPopupInfo popupInfo;
	public GameObject compactMenuObject;
	public GeneralFooter footer;
	[HideInInspector] public SubMenuManager submenuManager;
	[HideInInspector] public SubMenuMain subMenuMain;

	/// <summary>
	/// Name of the method doAction calls; it comes from the active submenu's actionCallback or from
	/// setActionCallback, and is null when the submenu has no action.
	/// </summary>
	private string actionCallbackName;
	
	// data
	private QuestAction action;
	private SystemQuest systemQuest;
	
	/// <summary>
	/// Level-up results from the last reward claim; showChainLevelup clears each one as it shows
	/// its popup, so every pass through the chain moves on to the next step.
	/// </summary>
	private BaseUserSelf.AddExperienceReturnData addExpRetData = null;
	private BaseUserSelf.AddExperienceReturnData addRepRetData = null;
	
	public ButtonSFXAttacher sfxAttacher;

	public UITextureSwitcher background;

	void Start () {
		submenuManager = SubMenuManager.GetInstance();
		subMenuMain = SubMenuMain.GetThis();

		user = UserSelf.GetInstance();
		userPersistence = UserPersistence.GetInstance();

		action = QuestAction.GetInstance();
		systemQuest = SystemQuest.GetInstance();
		
		menuCity.setCityList(systemQuest.getSystemQuestCityData());
		
		submenuManager.setOnSubmenuChangeCallback (this, new SubMenuManager.OnSubmenuChange(onSubmenuChange));

		refreshBG();
		footer.setActionEvent(new EventDelegate.Callback(doAction));
		// Match end events: a normal finish sends the challenge request, the completion handler
		// shows the result, and auto skip sends the request behind a skip popup.
		menuMatch.setOnChallengeEnd(new EventDelegate.Callback(onChallengeEndStart), new EventDelegate.Callback(onChallengeEndComplete), new EventDelegate.Callback(onChallengeSkipAuto));
	}

	public void refreshBG () {
		string bgName = string.Empty;
		string curCity = user.currCityID;
		// Cities without a listed background leave bgName empty.
		if (curCity != null) { switch (curCity) {
		case "CTY0001": bgName = "quest_background_main_01"; break;
		case "CTY0002": bgName = "quest_background_main_02"; break;
		}}
		background.loadTexture(bgName);
	}
	
	public void setActionCallback (string funcName)
	{
		actionCallbackName = funcName;
	}

	/*************************** M A I N ***************************/
	private UserSelf user;
	private UserPersistence userPersistence;
	
	private BaseSystemQuestData challengeQuest = null;
	private JObject challengeEndData = null;	
	private BaseUserSelf.AddExperienceReturnData challengeExpData = null;

	public void showCutscene (string cutsceneID, EventDelegate.Callback onFinish)
	{
		// The cutscene is marked watched before it plays, so each one shows once; with no ID or
		// one already watched, onFinish runs straight away.
		if (!string.IsNullOrEmpty(cutsceneID) && !userPersistence.quest.isCutsceneWatched(cutsceneID)) {
			userPersistence.quest.setCutsceneWatched(cutsceneID);
			popupInfo.showCutscene(cutsceneID, onFinish);
		} else {
			if (onFinish != null)
				onFinish();
		}
	}
	
	public void onSubmenuChange (SubMenuItem currSubmenu)
	{
		if (currSubmenu == null)
			return;
		
		if (string.IsNullOrEmpty(currSubmenu.actionName)) {
			actionCallbackName = null;
			footer.hideAction();
		}
		else {
			// Clears any lock left from the main submenu before the new action is shown.
			if (footer.nextLock.isLocked)
				footer.nextLock.forceLock(false);
			
			actionCallbackName = currSubmenu.actionCallback;
			footer.showActionLocalize(currSubmenu.actionName,currSubmenu.actionName2);
			if (currSubmenu == menuMain.GetComponent<SubMenuItem>()) {
				// On the main submenu the city-change action stays behind the quest_changecity
				// lock, showing the lock label instead of enabling the button.
				footer.nextLock.setLock("quest_changecity");
				if (footer.nextLock.isLocked) {
					footer.nextLabelLock.text = Localization.Get("0501 Main - Action Lock");
				}
				else{
					footer.enableAction();
				}
			}
			else if (currSubmenu == menuCity.GetComponent<SubMenuItem>()) {
				footer.disableAction();
			}			
			else {
				footer.enableAction();
			}
		}		
	}
	
	public void doAction()
	{
		if(!string.IsNullOrEmpty(actionCallbackName))
		{
			// Unity's Invoke calls a method of this component by name, which lets private methods
			// such as chooseCity and doChallenge serve as footer actions.
			Invoke(actionCallbackName, 0.0f);
		}
	}

	private void changeCity()
	{
		menuCity.setCityList(systemQuest.getSystemQuestCityData());

		var activation = GetComponent<ChangeSubMenu>();
		activation.Go();
	}
	
	public void claimReward()
	{
		QuestRequestHandler.ClaimRewards (menuDetails.getQuestId(), claimRewardCallback);
	}
	
	
	private void claimRewardCallback (string type, JObject result)
	{
		string cityID = (string) result["cityid"];
		BaseUserSelf.QuestCity newCityProgress = result["cityprogress"].ToObject<BaseUserSelf.QuestCity>();
		BaseReward rewardsData = result["rewardsdata"].ToObject<BaseReward>();
		BaseUserSelf.UserEquipment[] newEquipments = result["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
		BaseUserSelf.UserCard[] newCards = result["newcards"].ToObject<BaseUserSelf.UserCard[]>();
		
		// Fills addExpRetData and addRepRetData, which checkChainBranch and showChainLevelup read
		// after the reward popup closes.
		user.claimRewards(rewardsData, newCards, newEquipments, out addExpRetData, out addRepRetData);
		user.syncCityProgress(cityID, newCityProgress);

		// Resetting the viewed flag makes QuestSpot show the New icon again for this quest.
		userPersistence.quest.setQuestViewed(menuDetails.getQuestId(), false);
		
		user.modifySpirit( (int) result["spiritincr"] );

		popupInfo.showReward(rewardsData);

		userPersistence.tutorial.setIntroGoalsDone( UtilTutorial.INTRO_GOALS_COMPLETE_QUEST );
	}
	
	public void revertSubmenu()
	{
		SubMenuManager.GetInstance().gotoSubMenuLevel(1);
		SubMenuMain.GetThis().adjustSubMenuIndicator();
	}
	
	public void claimRewardClose ()
	{
		revertSubmenu();
		popupInfo.hide();
		footer.updateFooter();

		string questID = menuDetails.getQuestId();
		string cutsceneID = SystemQuest.GetInstance().getSystemQuestDataById(questID).sceneEnd;
		// The quest's end cutscene, if it has one not yet seen, plays before the level-up or
		// rating chain.
		showCutscene(cutsceneID, new EventDelegate.Callback( checkChainBranch ));
	}

	void checkChainBranch ()
	{
		popupInfo.hide();

		bool flagRate = userPersistence.general.isShowRating();		
		bool flagFameLevel = addRepRetData != null && addRepRetData.achievenewlevel;
		bool flagLvlUp = addExpRetData != null && addExpRetData.achievenewlevel;
		bool flagContractInvite = PopupContractInvite.IsRequirementCompleted();

		// Level-up and contract popups come first; the rating prompt is considered only when none
		// apply, and then only after at least one login and while storeRating is still 0.
		if (flagFameLevel || flagLvlUp || flagContractInvite)
			showChainLevelup();
		else if (flagRate) {
			bool canShowRate = UserSelf.GetInstance().extraData.dailyLogin.loginCount > 0;
			bool isRated = UserSelf.GetInstance().extraData.extraRewards.storeRating > 0;
			if (canShowRate && !isRated)
				UtilGeneral.ShowPrefab ("00 Prefab/Popups/Popup Rate");
		}
	}

	void showChainLevelup ()
	{
		// Fame level first, then player level, then the contract invite; each popup calls back
		// here after its field has been cleared.
		if (addRepRetData != null && addRepRetData.achievenewlevel) {
			BaseUserSelf.AddExperienceReturnData _exp = addRepRetData;
			addRepRetData = null;

			PopupFameLevelUp.ShowFameLevelUpChain(_exp, new EventDelegate.Callback( showChainLevelup ));
		} else if (addExpRetData != null && addExpRetData.achievenewlevel) {
			// directUnlock is true only when no contract invite will follow.
			bool directUnlock = !PopupContractInvite.IsRequirementCompleted();
			BaseUserSelf.AddExperienceReturnData _exp = addExpRetData;
			addExpRetData = null;

			LevelUpPopup.ShowLevelUpChain(_exp, new EventDelegate.Callback( showChainLevelup ), directUnlock);
		} else {
			PopupContractInvite.HandleCompletedRequirement();
		}
	}

	private void chooseCity()
	{
		// Cash is checked here before the confirmation popup; doChangeCity checks again through
		// the error code that action.changeCity returns.
		if (user.cash < menuCity.getSelectedCity().transferCost) {
			GeneralPopup.ShowErrorLocalize("0000 Error - Title", "0000 Error - Cash", "0000 Confirmation - OK");
		} else {
			popupInfo.showChangeCity(menuCity.getSelectedCity().cityName);
		}
	}
	
	public void doChangeCity ()
	{
		BaseSystemQuestCityData selectedCity = menuCity.getSelectedCity ();
		string cityID = selectedCity.cityID;

		JObject result = action.changeCity(cityID);

		string error = (string)result["error"];
		// The #0 case plays the flight animation, $cash reports too little cash, and any other
		// code opens the relogin popup with that code as its text.
		switch(error)
		{
		case "#0": 
			popupInfo.showFlightAnimation (); 
			break;
		case "$cash":
			GeneralPopup.ShowErrorLocalize("0000 Error - Title", "0000 Error - Cash", "0000 Confirmation - OK");
			break;
		default:
			MainLoader.ShowReloginPopup (Localization.Get("0000 Error - Title"), error);
			break;
		}
	}
	
	public void changeCitySuccess ()
	{
		submenuManager.gotoSubMenuLevel(1);
		subMenuMain.adjustSubMenuIndicator();
		refreshBG();
		footer.updateFooter();
	}

	public void npcChallenge ()	
	{
		UtilGeneral.UpdateCharData (user);
		// viewPreview runs as the refresh callback and sets challengeQuest, which the challenge
		// end handlers need.
		ChallengeDataGetter.GetInstance().refreshPlayersData(viewPreview);
	}
	
	public void viewPreview (bool isRefresh)	
	{
		challengeQuest = SystemQuest.GetInstance().getSystemQuestDataById (menuDetails.getQuestId());

		// Only the first condition is read; its subcond must hold challenge and npc_id keys.
		var hashNpc = challengeQuest.conditions [0].subcond;
		string challenge_id = (string) hashNpc["challenge"];
		string npc_id = (string) hashNpc["npc_id"];

		var NPCData = SystemNPCData.GetInstance();
		BaseUserNpc npc = NPCData.getSystemNPCDataById (npc_id);

		menuChallenge.setData(challengeQuest.costEnergy, user, npc, challenge_id, UtilRandomizer.GetInstance().mainRandomizer, true);
		
		SubMenuItem challengeSubmenu = menuChallenge.GetComponent<SubMenuItem>();
		submenuManager.activeSubMenu (challengeSubmenu);
		subMenuMain.adjustSubMenuIndicator(challengeSubmenu.subMenuName);
	}
	
	private void doChallenge ()
	{
		menuChallenge.doChallenge ();
	}

	private void onChallengeEndStart () {		
		// The response goes to onChallengeRequest, which stores it in challengeEndData and lets
		// the match menu finish loading.
		QuestRequestHandler.DoQuestChallenge(menuDetails.getQuestId(), menuMatch.getTurnActions(), onChallengeRequest);
	}

	private void onChallengeSkipAuto () {
		menuMatch.showPopupSkip(onChallengeSkipComplete);
		// Here the response goes to the skip popup's handler instead; onChallengeSkipComplete,
		// handed to that popup, stores the data and finishes the challenge when called.
		QuestRequestHandler.DoQuestChallenge(menuDetails.getQuestId(), menuMatch.getTurnActions(), menuMatch.popupSkipAuto.onComplete);
	}

	private void onChallengeRequest (string type, JObject data) {		
		challengeEndData = data;
		menuMatch.setLoadComplete ();
	}

	private void onChallengeSkipComplete (string type, JObject data) {		
		challengeEndData = data;
		menuMatch.hidePopup ();
		onChallengeEndComplete ();
	}
	
	private void onChallengeEndComplete () {
		JObject result = challengeEndData;

		bool WinResult = (bool) result["winresult"];
		int resultCondition = (int) result["resultself"]["condition"];

		//-- update data
		ChallengeDataGetter.GetInstance().syncRefreshTime(result);
		user.syncDataWithJSON("custom_challenge", result["selfSyncData"]);
		// A nonzero condition in the result marks the player clumsy; lastConditionDifference then
		// takes the user's condition as synced just above, otherwise 0.
		bool isClumsy = (resultCondition != 0);
		int lastConditionDifference = (isClumsy) ? user.condition : 0; 

		//-- Show Win/Lose popup
		BaseUserNpc npc = SystemNPCData.GetInstance().getSystemNPCDataById(challengeQuest.conditions[0].subcond["npc_id"].ToString() );
		BaseUserSelf.QuestCondition condition = user.getQuestProgress(challengeQuest.questID) [0];
		// When the quest's first condition reaches its target the popup leads to claimReward,
		// otherwise to another challenge: 3 of 3 claims, 2 of 3 calls npcChallenge.
		EventDelegate.Callback nextStep = (condition.current == condition.target) ? new EventDelegate.Callback(claimReward) : new EventDelegate.Callback(npcChallenge);
		if (WinResult) {
			popupInfo.showChallengeWin(npc.nameFirst, condition.current, condition.target, nextStep);
		} else {
			popupInfo.showChallengeLose(npc.nameFirst, isClumsy, resultCondition, lastConditionDifference, nextStep);
		}
		footer.updateFooter();
	}
}
