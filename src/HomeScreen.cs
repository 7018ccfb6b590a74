/*
 * Drives the home screen. Awake registers a single live instance, and static entry points forward
 * to its instance methods only while that instance and its GameObject exist. Start gathers the
 * active scroll menus, marks features the player has never opened, and loads a background for the
 * time of day. It then fills club, fixture and friendly data and runs a fixed chain of startup
 * popups. Each popup step gets nextChainPopup as its continuation, and only when the chain ends
 * are the guiding arrows laid out, the input overlay hidden and per-second fixture updates turned
 * on. Update does its refresh work once per change of the current timestamp, not once per frame,
 * and holdToggle keeps quick-link toggles and scroll centering from triggering each other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeScreen : MonoBehaviour
{
	#region NONLOCALIZED
	/// <summary>
	/// Has one format slot, filled by checkFriendMatchCounter with the configured limit minus the
	/// used count; for example, a limit of 5 and a counter of 2 gives "3 Matches Left".
	/// </summary>
	const string FRIENDLY_REMAINING_LEFT = "{0} Matches Left";
	#endregion

	/// <summary>
	/// Holds the instance from the latest Awake and is cleared by Reset; every static entry point
	/// tests it and its gameObject first, so calls made while no home screen exists are dropped,
	/// not queued.
	/// </summary>
	static HomeScreen Instance;

	// state management
	public static HomeScrollMenu.Menu NextFocusTab;
	/// <summary>
	/// Holds spirit changes waiting to be animated: CheckAfterAnimation appends win gains as
	/// positive values and match stamina costs as negative ones. Reset allocates the list;
	/// CheckAfterAnimation reads its Count.
	/// </summary>
	public static List<int> PoolVisualDiffSpirit;

	public HomeHeader header;
	public HomeTopMenu topMenu;
	public HomeBlockIntroGoals blockIntroGoals;

	public MannequinModel charModel;
	public UITextureSwitcher bgTexture;
	public GameObject actionOverlayBlock;

	// guide arrow
	public GuidingArrow guideQuest;
	public GuidingArrow guideTraining;
	public GuidingArrow guideSportslab;
	public GuidingArrow guideSkillcard;
	public GuidingArrow guideContract;
	public GuidingArrow guideClub;
	public GuidingArrow guideLevel;
	public GuidingArrow guidePVP;
	public GuidingArrow guideFriendmatch;
	public GuidingArrow guideSidejob;
	public GuidingArrow guideTodo;
	public GuidingArrow guideMatch;

	// ui scroll menu
	public UIScrollView scrollMenu;
	/// <summary>
	/// Cached from scrollMenu in Awake; focusOnMenu centers through it, and its onCenter callback
	/// keeps the quick-link toggles in step.
	/// </summary>
	UICenterOnChild scrollCentering;
	/// <summary>
	/// Filled in Start with only the menus that are active and not NONE; every lookup by menu type
	/// stops at the first match, so only the first entry of each type is ever used.
	/// </summary>
	List<HomeScrollMenu> homeMenus;

	// fame progress
	public UILabel fameTitleLabel;
	public UILabel fameCurrentLabel;
	public UILabel fameTargetLabel;
	public UITextureSwitcher fameIconTexture;
	public UISprite fameProgressSprite;

	// club and competition
	public GameObject blockHasClub;
	public GameObject blockNoClub;
	public UITextureSwitcher clubLogoTexture;
	public UILabel clubNameLabel;
	public UILabel compFullnameLabel;
	public UILabel positionLabel;

	// indicator new
	public UILabel questCityLabel;

	public UISprite friendDataNewSprite;
	public UISprite friendMatchNewSprite;
	public UISprite matchNewSprite;

	public UISprite trainingNewSprite;
	public UISprite giftNewSprite;
	public UISprite questRewardNewSprite;
	public UISprite questDataNewSprite;

	// menu item
	public HomeItemMatch itemMatch;
	public HomeItemComp itemComp;
	public HomeItemLeaderboard itemLeaderboard;

	// menu new
	public GameObject blockNewContract;
	public GameObject blockNewCompetition;
	public GameObject blockNewClub;
	public GameObject blockNewFriendly;
	public GameObject blockNewChallenge;
	public GameObject blockNewSidejob;
	public GameObject blockNewShop;

	// feature lock
	public FeatureLock clubButton;
	public FeatureLock contractButton;
	public FeatureLock competitionButton;
	public FeatureLock friendlyButton;
	public FeatureLock challengeButton;
	public FeatureLock sidejobButton;
	public FeatureLock shopequipButton;
	public FeatureLock premiumButton;

	public HomeSponsorMenu sponsorMenu;

	public UILabel friendMatchRemainLabel;

	UserSelf user;
	UserPersistence persistence;
	BaseSystemConfig systemConfig;
	HomeHubGetter homeGetter;
	/// <summary>
	/// Set at the end of Awake; refresh returns early until then.
	/// </summary>
	bool isInit;

	// variable for updating screen timer
	string matchID;
	int matchPhase;
	/// <summary>
	/// Timestamp handed each second to homeGetter.updateHomeData; it is int.MaxValue when no next
	/// fixture change is known.
	/// </summary>
	int fixtureUpdateTime;
	/// <summary>
	/// The last timestamp Update acted on; it starts at -1 so the first frame always runs the
	/// update.
	/// </summary>
	int lastTick;

	/// <summary>
	/// Passed by ref into the daily login step; the starter and limited package popups appear only
	/// when it ends up false.
	/// </summary>
	bool dailyLoginClaimed;
	/// <summary>
	/// False while the startup popup chain runs; Update pushes the fixture countdown to homeGetter
	/// only once it is true.
	/// </summary>
	bool isEndStartPopup;
	/// <summary>
	/// While true, updateToggle ignores toggle events. It stays true from Awake to the end of
	/// Start, and onCenter sets it briefly, so toggles that code changes don't re-center the scroll
	/// view.
	/// </summary>
	bool holdToggle;

	/// <summary>
	/// GameObject of the GeneralTransition found in Awake; the delay coroutines poll it until it
	/// turns inactive.
	/// </summary>
	GameObject transition;

	/// <summary>
	/// Position of the next step in homeChainEvent; startInitialPopup resets it to 0.
	/// </summary>
	int chainIndex;
	EventDelegate.Callback[] homeChainEvent;

	/// <summary>
	/// Clears static state: it drops the registered instance, cancels any pending tab focus and
	/// replaces the spirit queue with an empty list.
	/// </summary>
	public static void Reset() {
		Instance = null;
		NextFocusTab = HomeScrollMenu.Menu.NONE;
		PoolVisualDiffSpirit = new List<int>();
	}

	/*
	 * STATE MANAGEMENT
	 */
	public static void FocusMenu(HomeScrollMenu.Menu menu)
	{
		if (Instance != null && Instance.gameObject != null) {
			Instance.focusOnMenu(menu);
		}
	}

	/*
	 * PUSH NOTIFICATION
	 */
	public static void CheckContentNotification() {
		if (Instance != null && Instance.gameObject != null) {
			Instance.checkNotification();
		}
	}

	public static void CheckTopMenuNotification() {
		if (Instance != null && Instance.gameObject != null) {
			Instance.topMenu.updateNotification();
		}
	}

	public static void CheckFixtures() {
		if (Instance != null && Instance.gameObject != null) {
			// The club fixtures update before the competition item.
			Instance.checkClubFixtures();
			Instance.checkCompFixtures();
		}
	}

	public static void CheckFame() {
		if (Instance != null && Instance.gameObject != null) {
			Instance.checkFame();
		}
	}

	/// <summary>
	/// Takes one of two paths, depending on whether the intro goals block is showing. If it is
	/// hidden, the method queues spirit changes and plays them once the transition ends. If it is
	/// showing, the method plays the new-guide visual only when homeGetter reports new guiding,
	/// updating the guiding counter first.
	/// </summary>
	public static void CheckAfterAnimation(int counterSpiritIncr, int counterGuidingProgress) {
		if (Instance != null && Instance.gameObject != null) {
			UserPersistence persistence = UserPersistence.GetInstance();

			if (!Instance.blockIntroGoals.gameObject.activeSelf) {
				// Starts true when earlier entries are still queued, so they are replayed even if
				// this call adds nothing.
				bool exists = PoolVisualDiffSpirit.Count > 0;

				// spirit from win
				if (counterSpiritIncr > 0) {
					exists = true;
					PoolVisualDiffSpirit.Add(counterSpiritIncr);
					// Resets the counter so the same win gain is not queued again on a later call.
					HomeHubGetter.GetInstance().resetSpiritIncrCounter();
				}

				// spirit from match stamina
				BaseUserSelf.UserSpiritReduce spiritReduce = UserSelf.GetInstance().spiritReduce;
				// Each match id is shown once: a reduce of 3 for a match queues -3 and stores its
				// id in persistence, so a second call with the same id adds nothing.
				if (!string.IsNullOrEmpty(spiritReduce.match_id) &&
				    persistence.general.lastMatchIdReduceDiffShown != spiritReduce.match_id) {
					exists = true;
					PoolVisualDiffSpirit.Add(-spiritReduce.amount);
					persistence.general.setLastMatchIdSpiritDiffShown(spiritReduce.match_id);
				}

				if (exists) {
					Instance.StartCoroutine(Instance.delayPlaySpiritDiff());
				}
			} else {
				HomeHubGetter homeGetter = HomeHubGetter.GetInstance();
				if (homeGetter.isGuidingNew()) {
					homeGetter.setCounterGuiding();
					Instance.StartCoroutine(Instance.delayPlayNewGuide());
				}
			}
		}
	}

	public static void CheckGuidingMatch() {
		if (Instance != null && Instance.gameObject != null) {
			Instance.checkGuidingMatch();
		}
	}

	public static void CheckCharaAnimation() {
		if (Instance != null && Instance.gameObject != null) {
			Instance.checkCharaAnimation();
		}
	}

	public static void AdjustGuidingSystem() {
		if (Instance != null && Instance.gameObject != null) {
			Instance.adjustGuidingSystem();
		}
	}

	void Awake()
	{
		Instance = this;

		user = UserSelf.GetInstance();
		persistence = UserPersistence.GetInstance();
		systemConfig = SystemConfig.GetInstance().config;
		homeGetter = HomeHubGetter.GetInstance();

		// Starts true, so the package popups stay skipped unless the daily login step sets it to
		// false.
		dailyLoginClaimed = true;
		isEndStartPopup = false;
		holdToggle = true;

		// Expects a GeneralTransition in the scene; the delay coroutines depend on this reference.
		transition = FindObjectOfType<GeneralTransition>().gameObject;
		scrollCentering = scrollMenu.GetComponent<UICenterOnChild>();
		// No fixture deadline is known until checkClubFixtures sets one.
		fixtureUpdateTime = int.MaxValue;
		lastTick = -1;

		chainIndex = 0;
		// Steps run in this order, each only after the previous one calls nextChainPopup, directly
		// or when its popup closes. The two package steps read the dailyLoginClaimed value left by
		// checkDailyLogin. A step that never continues leaves the chain stalled with
		// actionOverlayBlock still blocking input.
		homeChainEvent = new EventDelegate.Callback[] {
			checkTutorialPopup,
			checkDailyLogin,
			checkStarterPackage,
			checkLimitedPackage,
			checkInfoNews,
			checkRateReward,
			checkIntroGoalsCompletion,
		};

		isInit = true;
	}

	void Start()
	{
		// setup screen tracking
		UtilGeneral.SetEnableSleep(true);
		UtilAnalytics.TrackFunnelActionIntro("Home");
		UtilAnalytics.TrackFunnelActionNewUser("Home");
		UtilAnalytics.TrackFunnelActionNewUser3("Home");
		UtilAnalytics.CheckDateChange();
		UtilLocalNotifications.HasReachedHome = true;

		// setup ui scroll menu
		scrollCentering.onCenter = onCenter;
		homeMenus = new List<HomeScrollMenu>();
		HomeScrollMenu[] uiMenus = scrollMenu.GetComponentsInChildren<HomeScrollMenu>();
		for (int i = 0, length = uiMenus.Length; i < length; i++) {
			HomeScrollMenu menu = uiMenus[i];
			// The label comes from the key "0201 Menu - " plus the enum name; for example,
			// ACTIVITY gives the key "0201 Menu - ACTIVITY".
			if (menu.gameObject.activeSelf && menu.currMenu != HomeScrollMenu.Menu.NONE) {
				menu.quickLink.labelMenu.text = Localization.Get("0201 Menu - " + menu.currMenu.ToString());
				homeMenus.Add(menu);
			}
		}

		// set data new
		initNewData();

		// get background
		UtilTime.DayTime time = UtilTime.GetDayTime();
		// Morning and evening have their own backgrounds; every other day time falls through to
		// the night texture.
		switch (time) {
		case UtilTime.DayTime.MORNING:
			bgTexture.loadTexture("home_morning");
			break;
		case UtilTime.DayTime.EVENING:
			bgTexture.loadTexture("home_evening");
			break;
		default:
			bgTexture.loadTexture("home_night");
			break;
		}

		// Runs after homeMenus and the new-feature blocks are set up, because checkNotification
		// and checkFeatureLock read both.
		startInitialCheck();
		
		// Only from here on do user toggle taps move the scroll view.
		holdToggle = false;

		Debug.Log("countRatingDelay " + UserPersistence.GetInstance().general.countRatingDelay);
	}

	void Update() {
		// The per-second work below runs only when the timestamp changes.
		int currTick = UtilTime.GetCurrentTimestamp();
		if (lastTick != currTick) {
			lastTick = currTick;

			// update match count down counter
			if (isEndStartPopup) {
				// fixtureUpdateTime comes from checkClubFixtures; it is withheld until the startup
				// popups are done.
				homeGetter.updateHomeData(fixtureUpdateTime);
			}

			// update header time
			header.updateScreen();

			topMenu.updateData();
			itemMatch.updateTimeLeft();
			sponsorMenu.updateUI();
			itemLeaderboard.updateSwitchLeaderboard();
		}
	}

	/// <summary>
	/// Turns each "new" sprite on or off and collects the categories that have something new, then
	/// marks those quick links. A category may be added more than once because only Contains is
	/// checked. The MATCH quick link is left alone, since checkClubFixtures sets it.
	/// </summary>
	public void checkNotification()
	{
		UserPersistence.UserFriend friend = UserPersistence.GetInstance().friend;
		List<HomeScrollMenu.Menu> menusWithNotif = new List<HomeScrollMenu.Menu>();
		/*
		 * SCROLLVIEW ITEM NOTIFICATIONS
		 */
		if (user.getLastFriendTime() > friend.lastSeenFriend ||
		    user.getLastRequestTime() > friend.lastSeenRequest) {
			friendDataNewSprite.gameObject.SetActive(true);
			menusWithNotif.Add(HomeScrollMenu.Menu.COMPETITION);
		} else {
			friendDataNewSprite.gameObject.SetActive(false);
		}

		if (user.getLastHistoryTime() > friend.lastSeenHistory ||
			!user.userFriends.matchQueue.queueState.Equals("NONE")) {
			friendMatchNewSprite.gameObject.SetActive(true);
			menusWithNotif.Add(HomeScrollMenu.Menu.COMPETITION);
		} else {
			friendMatchNewSprite.gameObject.SetActive(false);
		}

		// Unspent training shows as new; for example, 5 points against 3 progress leaves 2, which
		// is above zero.
		if (user.trainPoints - user.training.trainProgress > 0) {
			trainingNewSprite.gameObject.SetActive(true);
			menusWithNotif.Add(HomeScrollMenu.Menu.ACTIVITY);
		} else {
			trainingNewSprite.gameObject.SetActive(false);
		}

		// quest city reward and data
		int cityQuestUnclaimed = user.getQuestCityUnclaimed();
		if (cityQuestUnclaimed > 0) {
			questRewardNewSprite.gameObject.SetActive(true);
			menusWithNotif.Add(HomeScrollMenu.Menu.ACTIVITY);
		} else {
			questRewardNewSprite.gameObject.SetActive(false);
		}

		int cityQuestNew = user.getQuestCityNew();
		if (cityQuestNew > 0) {
			questDataNewSprite.gameObject.SetActive(true);
			menusWithNotif.Add(HomeScrollMenu.Menu.ACTIVITY);
		} else {
			questDataNewSprite.gameObject.SetActive(false);
		}

		if (user.collGifts.Count > 0) {
			giftNewSprite.gameObject.SetActive(true);
			menusWithNotif.Add(HomeScrollMenu.Menu.ACTIVITY);
		} else {
			giftNewSprite.gameObject.SetActive(false);
		}

		// The new-feature blocks, set in initNewData and trimmed by checkFeatureLock, also mark
		// their category.
		if (blockNewContract.activeSelf ||
			blockNewCompetition.activeSelf ||
			blockNewClub.activeSelf ||
			blockNewFriendly.activeSelf) {
			menusWithNotif.Add(HomeScrollMenu.Menu.COMPETITION);
		}
		
		if (blockNewChallenge.activeSelf || blockNewSidejob.activeSelf) {
			menusWithNotif.Add(HomeScrollMenu.Menu.ACTIVITY);
		}
		
		if (blockNewShop.activeSelf) {
			menusWithNotif.Add(HomeScrollMenu.Menu.OTHERS);
		}
		
		/*
		 * QUICK LINKS NOTIFICATIONS
		 */
		for (int i = 0, length = homeMenus.Count; i < length; i++) {
			HomeScrollMenu menu = homeMenus[i];
			if (menu.currMenu != HomeScrollMenu.Menu.MATCH) {
				menu.quickLink.isNew = menusWithNotif.Contains(menu.currMenu);
			}
		}
	}

	/// <summary>
	/// Shows the fame level, reputation and progress toward the next level's target. For example,
	/// at level 2 with fameTarget[2] = 100, fameTarget[3] = 300 and reputation 200, the fill is
	/// (200-100)/(300-100) = 0.5.
	/// </summary>
	public void checkFame()
	{
		BaseSystemConfig.ConfigFameProgress config = systemConfig.confFameProgress;
		int reputation = user.reputation;
		int currLvl = user.fameLevel;
		// At or above maxLvl the target is 0, which selects the full bar with an empty target
		// label; a configured target of 0 takes the same branch.
		int currTarget = currLvl >= config.maxLvl ? 0 : config.fameTarget[currLvl + 1];

		fameTitleLabel.text = Localization.Get(string.Format("0000 Fame - Title {0}", currLvl));
		fameCurrentLabel.text = UtilTextFormat.FormatNumber(reputation);
		UtilGeneral.SetFameTexture(fameIconTexture, currLvl);
		
		if (currTarget > 0) {
			int currBottom = config.fameTarget[currLvl];
			float progress = (float)(reputation - currBottom) / (float)(currTarget - currBottom); 
			
			fameTargetLabel.text = string.Format(Localization.Get("0201 Fame - Next"), UtilTextFormat.FormatNumber(currTarget));
			fameProgressSprite.fillAmount = progress;
		} else {
			fameTargetLabel.text = string.Empty;
			fameProgressSprite.fillAmount = 1f;
		}
		// The leaderboard item is refreshed together with fame.
		itemLeaderboard.setItem();
	}

	/// <summary>
	/// With a next match, stores its id and phase, computes when the display must next change, and
	/// fills itemMatch with club names. Without one, it shows the next season start instead.
	/// Afterwards the MATCH quick link is marked new only for a live match not yet watched.
	/// </summary>
	public void checkClubFixtures()
	{
		BaseCompetitionData.ClubFixturesData nextMatch = user.getNextMatch();
		int currTime = UtilTime.GetCurrentTimestamp();
		bool exists = nextMatch != null;
		string notifSpriteName = string.Empty;
		ClubFixtureGetter fixtureProxy;

		if (exists) {
			fixtureProxy = ClubFixtureGetter.GetInstance();

			// timer variable
			matchID = nextMatch.matchID;
			matchPhase = UtilCompetition.GetFixturePhase(currTime, nextMatch);
			fixtureUpdateTime = UtilCompetition.GetFixtureNext(currTime, matchPhase, nextMatch);
			int[] range = UtilCompetition.GetFixtureRange(currTime, matchPhase, nextMatch);

			// fix fixture name
			string userClubId = user.clubDetails.clubID;
			string userClubName = user.clubDetails.name;
			// The user's own club takes its name from clubDetails; any other club's name is looked
			// up through the fixture getter.
			string clubHome = userClubId == nextMatch.clubHome ? userClubName :
				fixtureProxy.getClubName(nextMatch.clubHome);
			string clubAway = userClubId == nextMatch.clubAway ? userClubName :
				fixtureProxy.getClubName(nextMatch.clubAway);

			// setting
			itemMatch.setData(nextMatch, clubHome, clubAway, matchPhase, range);
			if (matchPhase == UtilCompetition.PHASE_LIVE && !persistence.matches.isMatchWatched(nextMatch.hashID)) {
				notifSpriteName = "icon_notif_live";
			}
		} else {
			matchID = string.Empty;
			matchPhase = UtilCompetition.PHASE_NONE;
			fixtureUpdateTime = ClubFixtureGetter.GetInstance().getSeasonEnd();
			// The season end has already passed, so no deadline is set and the next season is
			// shown as -1.
			if (fixtureUpdateTime < currTime) {
				// reseting midway
				fixtureUpdateTime = int.MaxValue;
				itemMatch.setNextSeason(-1);
			} else {
				itemMatch.setNextSeason(fixtureUpdateTime);
			}
		}
		topMenu.updateNotification();

		// zone refresh
		itemMatch.refresh();
		itemMatch.updateTimeLeft();

		// menu notif
		matchNewSprite.gameObject.SetActive(false);
		bool menuNotif = false;
		if (!string.IsNullOrEmpty(notifSpriteName)) {
			matchNewSprite.spriteName = notifSpriteName;
			matchNewSprite.gameObject.SetActive(true);
			menuNotif = true;
		}

		// Only the MATCH quick link is updated here; checkNotification skips that one.
		for (int i = 0, length = homeMenus.Count; i < length; i++) {
			HomeScrollMenu item = homeMenus[i];
			if (item.currMenu == HomeScrollMenu.Menu.MATCH) {
				item.quickLink.isNew = menuNotif;
				break;
			}
		}
	}

	public void checkCompFixtures()
	{
		// checkUserClub activates itemComp only for users in a club.
		if (itemComp.gameObject.activeSelf) {
			itemComp.setItem();
		}
	}

	public void checkFriendMatchCounter()
	{
		// The remaining count is the configured limit minus the matches already used.
		int limitMatch = SystemConfig.GetInstance().config.confFriends.matchCountLimit;
		int counter = UserSelf.GetInstance().userFriends.matchCounter;
		
		int remain = limitMatch - counter;
		friendMatchRemainLabel.text = string.Format(FRIENDLY_REMAINING_LEFT, remain);
	}

	/// <summary>
	/// Polls once per frame until the transition object is inactive, then plays the spirit change
	/// on the top menu.
	/// </summary>
	public IEnumerator delayPlaySpiritDiff() {
		while (transition.activeSelf) {
			yield return null;
		}
		topMenu.showVisualDiffSpirit();
	}

	/// <summary>
	/// Same wait as delayPlaySpiritDiff, then plays the new-guide visual.
	/// </summary>
	public IEnumerator delayPlayNewGuide() {
		while (transition.activeSelf) {
			yield return null;
		}
		topMenu.showVisualNewGuide();
	}

	/* PRIVATE */
	void initNewData() {
		// Each block stays visible until persistence records that screen as opened; the club block
		// also needs a club id. checkFeatureLock later hides the blocks for locked features.
		UserPersistence.UserFeature feat = persistence.feature;
		blockNewClub.SetActive(!feat.isFeatureAccessed("1101 Club Screen") && !string.IsNullOrEmpty(user.clubDetails.clubID));
		blockNewContract.SetActive(!feat.isFeatureAccessed("1401 Contract Screen"));
		blockNewCompetition.SetActive(!feat.isFeatureAccessed("1201 Competition Screen"));
		blockNewFriendly.SetActive(!feat.isFeatureAccessed("1601 Friendly Match"));
		blockNewChallenge.SetActive(!feat.isFeatureAccessed("0401 Challenge Screen"));
		blockNewSidejob.SetActive(!feat.isFeatureAccessed("1501 Sidejob Screen"));
		blockNewShop.SetActive(!feat.isFeatureAccessed("1301 Shop Equipment Screen"));
	}
	
	/// <summary>
	/// checkUserClub runs first because it sets the active state of itemComp and the contract
	/// button, which checkCompFixtures and checkFeatureLock read. checkClubFixtures sets matchPhase
	/// before adjustPageIndicator reads it one frame later.
	/// </summary>
	void startInitialCheck() {
		checkUserClub();
		checkClubFixtures();
		checkCompFixtures();
		checkFriendMatchCounter();
		// Guiding arrows, the goals block, the sponsor menu and the spirit container stay hidden
		// during the popups; endInitialPopup restores them through adjustGuidingSystem.
		disableGuiding();
		startInitialPopup();

		refresh();
		StartCoroutine(adjustPageIndicator());
	}

	/// <summary>
	/// Hides all twelve guiding arrows and both parts of the intro-goals/sponsor pair, leaving a
	/// blank state for adjustGuidingSystem to fill.
	/// </summary>
	public void disableGuiding() {
		guideQuest.gameObject.SetActive(false);
		guideTraining.gameObject.SetActive(false);
		guideSportslab.gameObject.SetActive(false);
		guideSkillcard.gameObject.SetActive(false);
		guideContract.gameObject.SetActive(false);
		guideClub.gameObject.SetActive(false);
		guideLevel.gameObject.SetActive(false);
		guidePVP.gameObject.SetActive(false);
		guideFriendmatch.gameObject.SetActive(false);
		guideSidejob.gameObject.SetActive(false);
		guideTodo.gameObject.SetActive(false);
		guideMatch.gameObject.SetActive(false);

		blockIntroGoals.gameObject.SetActive(false);
		sponsorMenu.gameObject.SetActive(false);
		topMenu.spiritContainer.SetActive(false);
	}
	
	/// <summary>
	/// Resets the guiding state, then either shows the intro goals block with the next goal's task
	/// and arrow, or shows the sponsor menu and spirit. Separately, it shows the match arrow for
	/// club members until that action is recorded.
	/// </summary>
	public void adjustGuidingSystem() {
		disableGuiding();
		UtilGeneral.CheckGuidingProgress();

		// intro goals task and guiding
		if (!persistence.tutorial.introGoalsComplete) {
			setActiveBlockWhatToDo(true);

			// introGoalsDone counts finished goals, so the goal in progress is the next number.
			int currDone = persistence.tutorial.introGoalsDone + 1;
			blockIntroGoals.labelInfo.text = Localization.Get("0000 Intro Goals - Info");

			string task = string.Empty;
			switch (currDone) {
			case UtilTutorial.INTRO_GOALS_COMPLETE_QUEST:
				task = "Complete a Quest";
				break;
			case UtilTutorial.INTRO_GOALS_TRAIN_CHARACTER:
				task = "Train Your Character";
				break;
			case UtilTutorial.INTRO_GOALS_USE_SPORTS_LAB:
				task = "Try Using the Sports Lab";
				break;
			case UtilTutorial.INTRO_GOALS_USE_SKILL_CARD:
				task = "Activate Your Skill Card";
				break;
			case UtilTutorial.INTRO_GOALS_JOIN_CLUB:
				task = "Join a Football Club";
				break;
			case UtilTutorial.INTRO_GOALS_FORMATION:
				task = "Check Your Club Formation";
				break;
			case UtilTutorial.INTRO_GOALS_LEVEL7:
				task = "Reach Level 7";
				break;
			case UtilTutorial.INTRO_GOALS_DO_CHALLENGE_PVP:
				task = "Duel a player in \"Challenge PVP\"";
				break;
			case UtilTutorial.INTRO_GOALS_LEVEL8:
				task = "Reach Level 8";
				break;
			case UtilTutorial.INTRO_GOALS_DO_FRIENDLY_MATCH:
				task = "Initiate a Friendly Match";
				break;
			case UtilTutorial.INTRO_GOALS_LEVEL11:
				task = "Reach Level 11";
				break;
			case UtilTutorial.INTRO_GOALS_DO_SIDE_JOB:
				task = "Try Doing a Side Job";
				break;
			case UtilTutorial.INTRO_GOALS_OPEN_TO_DO:
				task = "Check Your \"To Do List\"";
				break;
			case UtilTutorial.INTRO_GOALS_NEXT_LOGIN:
				task = "Collect Your Salary Tomorrow";
				break;
			// An unknown goal number logs a warning and leaves the task text empty.
			default:
				Debug.LogWarning("Invalid Intro Goals Done [" + currDone + "]");
				break;
			}
			blockIntroGoals.labelTask.text = task;

			// Goal 14 has no arrow on purpose, and the level goals (7, 9 and 11) share the level arrow.
			switch (persistence.tutorial.introGoalsDone + 1) {
			case UtilTutorial.INTRO_GOALS_COMPLETE_QUEST:
				guideQuest.gameObject.SetActive(true);
				guideQuest.label.text = Localization.Get("0000 Guiding - Quest First Home");
				break;
			case UtilTutorial.INTRO_GOALS_TRAIN_CHARACTER:
				guideTraining.gameObject.SetActive(true);
				break;
			case UtilTutorial.INTRO_GOALS_USE_SPORTS_LAB:
				guideSportslab.gameObject.SetActive(true);
				break;
			case UtilTutorial.INTRO_GOALS_USE_SKILL_CARD:
				guideSkillcard.gameObject.SetActive(true);
				break;
			case UtilTutorial.INTRO_GOALS_JOIN_CLUB:
				guideContract.gameObject.SetActive(true);
				break;
			case UtilTutorial.INTRO_GOALS_FORMATION:
				guideClub.gameObject.SetActive(true);
				break;
			case UtilTutorial.INTRO_GOALS_LEVEL7:
			case UtilTutorial.INTRO_GOALS_LEVEL8:
			case UtilTutorial.INTRO_GOALS_LEVEL11:
				guideLevel.gameObject.SetActive(true);
				break;
			case UtilTutorial.INTRO_GOALS_DO_CHALLENGE_PVP:
				guidePVP.gameObject.SetActive(true);
				break;
			case UtilTutorial.INTRO_GOALS_DO_FRIENDLY_MATCH:
				guideFriendmatch.gameObject.SetActive(true);
				break;
			case UtilTutorial.INTRO_GOALS_DO_SIDE_JOB:
				guideSidejob.gameObject.SetActive(true);
				break;
			case UtilTutorial.INTRO_GOALS_OPEN_TO_DO:
				guideTodo.gameObject.SetActive(true);
				break;
			}

			// While homeGetter reports new guiding, the block's animation object stays hidden;
			// CheckAfterAnimation then plays the new-guide visual once the transition ends.
			if (homeGetter.isGuidingNew()) {
				blockIntroGoals.blockAnim.SetActive(false);
			}
		} else {
			setActiveBlockWhatToDo(false);
		}

		// match fixtures guiding
		if (!persistence.tutorial.actionGuidingMatch && !string.IsNullOrEmpty(user.clubDetails.clubID)) {
			guideMatch.gameObject.SetActive(true);
			guideMatch.label.text = Localization.Get("0000 Guiding - Home Match");
		}
	}

	/// <summary>
	/// Shows either the intro goals block or the sponsor menu and spirit container, never both.
	/// </summary>
	void setActiveBlockWhatToDo(bool value) {
		if (value) {
			blockIntroGoals.gameObject.SetActive(true);
			sponsorMenu.gameObject.SetActive(false);
			topMenu.spiritContainer.SetActive(false);
		} else {
			blockIntroGoals.gameObject.SetActive(false);
			sponsorMenu.gameObject.SetActive(true);
			topMenu.spiritContainer.SetActive(true);
		}
	}

	void checkFeatureLock() {
		// always check premium before other feature
		premiumButton.forceLock(!ConfigBuild.PREMIUM_ENABLED);

		// and remove notification too
		if (!contractButton.gameObject.activeSelf || contractButton.isLocked) {
			// The contract and competition blocks are also cleared when their button is inactive;
			// checkUserClub hides the contract button for club members.
			blockNewContract.SetActive(false);
		}
		
		if (!competitionButton.gameObject.activeSelf || competitionButton.isLocked) {
			blockNewCompetition.SetActive(false);
		}
		
		if (clubButton.isLocked) {
			blockNewClub.SetActive(false);
		}
		
		if (friendlyButton.isLocked) {
			blockNewFriendly.SetActive(false);
		}
		
		if (challengeButton.isLocked) {
			blockNewChallenge.SetActive(false);
		}

		if (sidejobButton.isLocked) {
			blockNewSidejob.SetActive(false);
		}
		
		if (shopequipButton.isLocked) {
			blockNewShop.SetActive(false);
		}
	}

	/*
	 * INITIAL POPUP CHAIN
	 */
	void startInitialPopup() {
		// The overlay blocks input until endInitialPopup; isEndStartPopup withholds fixture
		// updates until then.
		isEndStartPopup = false;
		actionOverlayBlock.SetActive(true);
		chainIndex = 0;
		nextChainPopup();
	}

	/// <summary>
	/// A step that continues synchronously calls back in here at once, so skipped steps run within
	/// the same call.
	/// </summary>
	void nextChainPopup() {
		if (chainIndex < homeChainEvent.Length) {
			Debug.Log("Home Chain Event [" + homeChainEvent[chainIndex].Method.Name + "]");

			// go to the next chain after callback invoke
			homeChainEvent[chainIndex++].Invoke();
		} else {
			Debug.Log("Home Chain Event END");
			endInitialPopup();
		}
	}

	/// <summary>
	/// Runs once the last step continues: it lays out guiding, then releases input and starts
	/// fixture updates.
	/// </summary>
	void endInitialPopup() {
		adjustGuidingSystem();

		actionOverlayBlock.SetActive(false);
		isEndStartPopup = true;
	}

	void checkTutorialPopup() {
		PopupTutorialHome.ShowPopup(nextChainPopup);
	}

	void checkDailyLogin() {
		// Passed by ref so the helper can set the flag before the package steps read it.
		DailyLoginHelper.CheckDailyLogin(nextChainPopup, ref dailyLoginClaimed);
	}

	void checkStarterPackage() {
		string activeStarterPackageId = systemConfig.confPremiumShop.activeStarterPackageId;
		// The starter offer needs an unclaimed daily login, a configured package id and no earlier
		// purchase of that package.
		if (!dailyLoginClaimed && !string.IsNullOrEmpty(activeStarterPackageId) &&
		    !user.hasPurchased(activeStarterPackageId)) {
			PopupStarterPackage.ShowPopup(nextChainPopup);
		} else {
			nextChainPopup();
		}
	}

	void checkLimitedPackage() {
		if (!dailyLoginClaimed && SystemConfig.GetInstance().limitedPackage != null) {
			PopupLimitedPackage.ShowPopup(nextChainPopup);
		} else {
			nextChainPopup();
		}
	}

	void checkInfoNews() {
		// Shown only to club members with pending news; the flag is cleared and the news marked
		// read, so it appears once and the chain resumes when the popup hides.
		if (!string.IsNullOrEmpty(user.clubDetails.clubID) && user.infoNews.exists) {
			GameObject popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Newspaper/Popup Newspaper Transfer News");
			NewspaperPopup popupNews = popup.GetComponent<NewspaperPopup>();
			popupNews.setData(user.infoNews.timestamp, NewspaperPopup.NewsType.JoinClub);
			popupNews.addHide(nextChainPopup);
			user.infoNews.exists = false;
			ClubRequestHandler.ReadJoinClubNews();
		} else {
			nextChainPopup();
		}
	}

	void checkRateReward() {
		PopupRating.CheckRatePopupReward(nextChainPopup);
	}

	void checkIntroGoalsCompletion() {
		PopupTutorialComplete.CheckTutorialComplete(nextChainPopup);
	}

	// for home specifically
	void checkUserClub() {
		bool exists = false;
		if (!string.IsNullOrEmpty(user.clubDetails.clubID)) {
			// club exists
			exists = true;
			BaseClubData userClub = user.clubData;
			
			clubNameLabel.text = userClub.name;
			compFullnameLabel.text = userClub.compFullname;
			clubLogoTexture.loadTexture(UtilClub.GetClubLogo(userClub.clubID));
			blockHasClub.SetActive(true);
			blockNoClub.SetActive(false);
			
			if (userClub.competitions != null && userClub.competitions.Count > 0)
			{
				positionLabel.text = Localization.Get(userClub.competitions[0].state);
			}
			else {
				positionLabel.text = string.Empty;
			}
		} else {
			// player is free agent
			bool clubFeature = user.isFeatureLocked("club");
			if (!clubFeature) {
				clubNameLabel.text = string.Empty;
				compFullnameLabel.text = string.Empty;
				positionLabel.text = string.Empty;
				clubLogoTexture.loadTexture("logo_FreeAgent");
				blockHasClub.SetActive(false);
				blockNoClub.SetActive(true);
				itemMatch.clearData();

				itemMatch.refresh();
			}
		}

		itemComp.gameObject.SetActive(exists);
		contractButton.gameObject.SetActive(!exists);
	}
	
	public void refresh()
	{
		if (!isInit) {
			return;
		}

		// update avatar visual
		charModel.changeAvatar(user.avatar);
		charModel.changeEquip(user.equipments);
		// The idle animation is chosen only when no animation set is playing, so a running set is
		// not cut off.
		if (!charModel.isAnimationSetPlaying()) {
			checkCharaAnimation();
		}
		
		// update indicator
		questCityLabel.text = user.currCityName;
		
		// feature lock
		checkFeatureLock();
		
		// notification
		checkNotification();
		
		// fame progress
		checkFame();

		// change team lock when match in 
		if (!clubButton.isLocked) {
			// When the feature is unlocked, the club button works only for users who have a club
			// id.
			clubButton.buttonActive.isEnabled = !string.IsNullOrEmpty(user.clubDetails.clubID);
		}

		// to print time
		header.updateScreen();
	}

	/// <summary>
	/// A negative injury state plays the juggling set, 0 to 6 selects custom cycle 4, and 7 or more
	/// selects custom cycle 5.
	/// </summary>
	public void checkCharaAnimation() {
		// avatar set animation
		int recovery = user.injury.state;
		if (recovery < 0) {
			charModel.cycleSetSpecial("animation_juggling");
		} else if (recovery < 7) {
			charModel.cycleAnimationCustom(4);
		} else {
			charModel.cycleAnimationCustom(5);
		}
	}

	/// <summary>
	/// Waits one frame, then chooses the tab to center. A pending NextFocusTab wins and is
	/// consumed; next comes the tab for an unfinished intro goal. Otherwise MATCH is focused when
	/// this match's phase has not been seen, and ACTIVITY when it has.
	/// </summary>
	IEnumerator adjustPageIndicator() {
		yield return null;

		bool isDefault = true;
		UserPersistence.UserTutorial tutorial = UserPersistence.GetInstance().tutorial;
		if (NextFocusTab != HomeScrollMenu.Menu.NONE) {
			isDefault = false;
			focusOnMenu(NextFocusTab);
			NextFocusTab = HomeScrollMenu.Menu.NONE;
		} else if (!tutorial.introGoalsComplete) {
			isDefault = false;
			UtilGeneral.CheckGuidingProgress();

			switch (tutorial.introGoalsDone + 1) {
			case UtilTutorial.INTRO_GOALS_COMPLETE_QUEST:
			case UtilTutorial.INTRO_GOALS_TRAIN_CHARACTER:
			case UtilTutorial.INTRO_GOALS_LEVEL7:
			case UtilTutorial.INTRO_GOALS_DO_CHALLENGE_PVP:
			case UtilTutorial.INTRO_GOALS_LEVEL8:
			case UtilTutorial.INTRO_GOALS_LEVEL11:
			case UtilTutorial.INTRO_GOALS_DO_SIDE_JOB:
				focusOnMenu(HomeScrollMenu.Menu.ACTIVITY);
				break;
			case UtilTutorial.INTRO_GOALS_USE_SPORTS_LAB:
				focusOnMenu(HomeScrollMenu.Menu.OTHERS);
				break;
			case UtilTutorial.INTRO_GOALS_USE_SKILL_CARD:
				focusOnMenu(HomeScrollMenu.Menu.INVENTORY);
				break;
			case UtilTutorial.INTRO_GOALS_JOIN_CLUB:
			case UtilTutorial.INTRO_GOALS_FORMATION:
			case UtilTutorial.INTRO_GOALS_DO_FRIENDLY_MATCH:
				focusOnMenu(HomeScrollMenu.Menu.COMPETITION);
				break;
			case UtilTutorial.INTRO_GOALS_OPEN_TO_DO:
			case UtilTutorial.INTRO_GOALS_NEXT_LOGIN:
			default:
				isDefault = true;
				break;
			}

		}

		if (isDefault) {
			// Phases are folded into stages so each stage of a match draws focus once. For
			// example, the first visit during a live match finds stage 3 new, stores it and
			// focuses MATCH; later visits in that stage go to ACTIVITY, and phases not listed map
			// to -1.
			int convertedPhase;
			switch (matchPhase) {
			case UtilCompetition.PHASE_PREPARATION:
				convertedPhase = 1;
				break;
			case UtilCompetition.PHASE_WAIT:
			case UtilCompetition.PHASE_PREPARING:
			case UtilCompetition.PHASE_POSTPONED:
				convertedPhase = 2;
				break;
			case UtilCompetition.PHASE_LIVE:
				convertedPhase = 3;
				break;
			default:
				convertedPhase = -1;
				break;
			}

			if (persistence.general.isNewHomeMatch(matchID, convertedPhase)) {
				persistence.general.setNewHomeMatch(matchID, convertedPhase);
				focusOnMenu(HomeScrollMenu.Menu.MATCH);
			} else {
				focusOnMenu(HomeScrollMenu.Menu.ACTIVITY);
			}
		}
	}

	/// <summary>
	/// Reacts only to a toggle turning on, outside holdToggle, and centers the menu whose quick
	/// link owns that toggle.
	/// </summary>
	public void updateToggle() {
		if (!holdToggle && UIToggle.current.value) {
			for (int i = 0, length = homeMenus.Count; i < length; i++) {
				HomeScrollMenu menu = homeMenus[i];
				if (menu.quickLink.toggle == UIToggle.current) {
					focusOnMenu(menu.currMenu);
					break;
				}
			}
		}
	}

	/// <summary>
	/// A menu type that is not in homeMenus does nothing.
	/// </summary>
	public void focusOnMenu(HomeScrollMenu.Menu menu) {
		for (int i = 0, length = homeMenus.Count; i < length; i++) {
			HomeScrollMenu findMenu = homeMenus[i];
			if (findMenu.currMenu == menu) {
				scrollCentering.CenterOn(findMenu.transform);
				break;
			}
		}
	}

	/// <summary>
	/// Selects the centered menu's quick link and deselects all others. holdToggle is raised around
	/// the toggle change so updateToggle does not re-center.
	/// </summary>
	void onCenter(GameObject centeredObject) {
		for (int i = 0, length = homeMenus.Count; i < length; i++) {
			HomeScrollMenu menu = homeMenus[i];
			if (menu.gameObject == centeredObject) {
				holdToggle = true;
				menu.quickLink.toggle.value = true;
				menu.quickLink.isSelected = true;
				holdToggle = false;
			} else {
				menu.quickLink.isSelected = false;
			}
		}
	}

	/// <summary>
	/// Runs only while the match arrow is visible: it hides the arrow and records the action in
	/// persistence.
	/// </summary>
	void checkGuidingMatch() {
		if (guideMatch.gameObject.activeSelf) {
			guideMatch.gameObject.SetActive(false);
			persistence.tutorial.setGuidingMatchAction(true);
		}
	}
}
