using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json.Linq;

/// <summary>
/// Controller of the match screen. The match is set up statically before the scene loads
/// (SetUpMatchUser, SetUpMatchComp); Start fetches its match file, a worker thread parses it into
/// data, and Update then binds the views and plays the match turn by turn (50 turns a minute).
/// IntroMatchController derives from it and replaces the loading and end steps.
/// </summary>
public class MatchController : MonoBehaviour {

	/// <summary>
	/// state goes NONE, PARSING (file being fetched), PARSE_GZIP (parsing thread), then PARSED or
	/// one of the errors; the parsing thread only ever writes PARSED, ERROR_DATA (the file end was
	/// read) or ERROR_PACKAGE (it was not). Update takes PARSED to PREPARE and READY, startMatch
	/// to INTRO and PLAY; SCENE holds the clock while a cutscene plays.
	/// </summary>
	public const int STATE_NONE = 0;
	public const int STATE_PARSING = 1;
	public const int STATE_PARSE_GZIP = 2;
	public const int STATE_ERROR_CONNECTION = 3;
	public const int STATE_PARSED = 4;
	public const int STATE_PREPARE = 5;
	public const int STATE_READY = 6;
	public const int STATE_INTRO = 7;
	public const int STATE_PLAY = 8;
	public const int STATE_SCENE = 9;
	public const int STATE_ERROR_DATA = 10;
	public const int STATE_ERROR_PACKAGE = 11;
	public const int STATE_END = 12;
	public const int STATE_ERROR = 13;

	/// <summary>
	/// Turns played per second at each speed step; at the first step 90 minutes take three.
	/// </summary>
	private static readonly float[] TURN_SPEED = new float[] { 25f, 50f, 100f };
	private static readonly string[] ICON_SPEED = new string[] { "match_icon_speed_01", "match_icon_speed_02", "match_icon_speed_03" };
	private const string ICON_PLAY = "match_icon_play_01";
	private const string ICON_PAUSE = "match_icon_pause_01";
	private const string ICON_ANIMATION_ON = "match_icon_animation_on_01";
	private const string ICON_ANIMATION_OFF = "match_icon_animation_off_01";
	private const string PREFAB_SHIRT_NUMBER = "00 Prefab/Texture Label/Texture Shirt Number";
	private const string PREFAB_SHIRT_NAME = "00 Prefab/Texture Label/Texture Shirt Name";

	#region MATCH SET UP
	/// <summary>
	/// Static so the set-up survives the scene load; Reset clears it.
	/// </summary>
	public static string Filename;
	public static bool IsNewMatch;
	public static bool IsUserMatch;
	public static bool IsClaimRewards;
	// Set by IntroMatchController's set-up only; nothing reads them.
	public static int SetUpTime;
	public static BaseUserSelf.FriendMatchQueue PrevQueueData;
	public static string PlayerClubId;
	public static string PlayerUserId;

	public static void Reset() {
		Filename = string.Empty;
		IsNewMatch = false;
		IsUserMatch = false;
		IsClaimRewards = false;
		PlayerClubId = string.Empty;
		PlayerUserId = string.Empty;
	}

	/// <summary>
	/// A friendly match file of the user's. A new one is the queued match just played, whose
	/// rewards are claimed once it has been watched.
	/// </summary>
	public static void SetUpMatchUser(string userId, string filename, bool isNew) {
		IsNewMatch = isNew;
		IsUserMatch = true;
		IsClaimRewards = isNew;

		PlayerClubId = string.Empty;
		PlayerUserId = userId;

		Filename = filename;
	}

	/// <summary>
	/// A competition fixture by its hash; an ended one is watched as a replay, a live one as new.
	/// </summary>
	public static void SetUpMatchComp(string userId, string clubId, string matchHash, bool isEnded) {
		IsNewMatch = !isEnded;
		IsUserMatch = false;
		IsClaimRewards = false;

		PlayerClubId = clubId;
		PlayerUserId = userId;

		Filename = matchHash;
	}
	#endregion

	#region VARIABLES (UI)
	public MatchHeaderView header;
	public MatchHeaderNavigationView viewheaderNavi;
	public MatchContentView content;
	public MatchFooterView footer;
	public MatchStartView popupStart;
	public MatchStatisticsPopupObject popupStatistic;
	public MatchPerformanceReward popupPerformanceReward;
	public MatchWinBonus popupWinBonus;
	public MatchScene scene;
	#endregion

	protected MatchData data;
	protected MatchResult matchResult;
	protected byte[] bytesData;
	/// <summary>
	/// Written by the parsing thread, read by Update.
	/// </summary>
	protected volatile int state;
	protected bool hasBGMControl;

	private MatchField field;
	private MatchStatistic statistic;
	private MatchPlayerStats playerStats;

	private int speedIndex;
	private bool isPaused;
	private bool isAnimation;
	private bool isMenuOpen;
	private bool isStatisticOpen;

	private float playTime;
	private int currentTurn;
	private int scenarioIndex;
	private bool ratingApplied;
	private int[] keyHome;
	private int[] keyAway;
	private int keyBall;
	private int keyPossession;
	private List<int[]> pendingSubs;

	private Texture[][] shirtTexture;
	private int shirtTexturePending;

	private class WatchMatchRequest : ActionRequest.ActData {
		public string filename;
		public bool usermatch;
	}

	protected virtual void Start() {
		initialize();
		loadMatchFile();
	}

	/// <summary>
	/// Resets the screen to its loading view with an empty MatchData for the set-up player.
	/// </summary>
	protected void initialize() {
		hasBGMControl = (BGMControl.GetInstance() != null);
		if (hasBGMControl) BGMControl.GetInstance().stopBgm();
		UtilGeneral.SetEnableSleep(false);

		data = new MatchData(PlayerUserId, PlayerClubId);
		matchResult = new MatchResult();
		state = STATE_NONE;
		speedIndex = 0;
		isPaused = false;
		isAnimation = true;
		isMenuOpen = false;
		isStatisticOpen = false;

		// Only a replay can be skipped to its end.
		content.buttonSkipMatch.SetActive(!IsNewMatch);
		viewheaderNavi.buttonSkip.isEnabled = !IsNewMatch;
		content.blockPause.SetActive(false);
		content.blockSetting.SetActive(false);
		content.blockPostMatch.SetActive(false);
		content.blockError.SetActive(false);
		viewheaderNavi.iconPlayback.spriteName = ICON_PAUSE;
		viewheaderNavi.iconSpeed.spriteName = ICON_SPEED[speedIndex];
		content.iconSpeed.spriteName = ICON_SPEED[speedIndex];
		viewheaderNavi.iconAnimation.spriteName = ICON_ANIMATION_ON;
		popupPerformanceReward.gameObject.SetActive(false);
		popupWinBonus.gameObject.SetActive(false);

		showLoading();
	}

	/// <summary>
	/// Asks the server for the match file by name; its reply carries the file's url.
	/// </summary>
	private void loadMatchFile() {
		state = STATE_PARSING;

		WatchMatchRequest request = new WatchMatchRequest();
		request.filename = Filename;
		request.usermatch = IsUserMatch;
		ActionRequest.GetInstance().requestSideData("profile.watchmatchstandard", request, onWatchMatch);
	}

	private void onWatchMatch(string type, JObject result) {
		StartCoroutine(downloadMatchFile((string)result["url"]));
	}

	private IEnumerator downloadMatchFile(string url) {
		using (WWW connection = new WWW(url)) {
			yield return connection;

			if (!string.IsNullOrEmpty(connection.error)) {
				UtilError.LogMatch(UtilError.ERROR_MATCH_WWW, new Exception(connection.error));
				state = STATE_ERROR_CONNECTION;
				yield break;
			}
			bytesData = connection.bytes;
		}

		state = STATE_PARSE_GZIP;
		Thread parsingThread = new Thread(parseResult);
		parsingThread.Start();
	}

	/// <summary>
	/// Runs on a worker thread and reports through state: PARSED on success, ERROR_DATA if the file
	/// end was read and ERROR_PACKAGE if the file stopped short.
	/// </summary>
	protected virtual void parseResult() {
		int errorCode = STATE_PARSED;

		try {
			string plainText = UtilGzip.GetPlainText(bytesData);
			bytesData = null;
			data.parseFSM(plainText);
		} catch (Exception e) {
			UtilError.LogMatch(UtilError.ERROR_MATCH_DATA, e);
			errorCode = data.endPackage ? STATE_ERROR_DATA : STATE_ERROR_PACKAGE;
		}

		state = errorCode;
	}

	void Update() {
		switch (state) {
		case STATE_PARSED:
			state = STATE_PREPARE;
			prepareMatch();
			break;
		case STATE_ERROR_DATA:
		case STATE_ERROR_PACKAGE:
		case STATE_ERROR_CONNECTION:
			showError(state);
			state = STATE_ERROR;
			break;
		case STATE_PLAY:
			if (!isPaused) updatePlay();
			break;
		}

		if (statistic != null) {
			statistic.updateStatistic();
			statistic.updateBallPossession();
			playerStats.updatePlayerStatistic();
		}
	}

	#region LOADING
	private void showLoading() {
		popupStart.gameObject.SetActive(true);
		popupStart.loadingBlock.SetActive(true);
		popupStart.loadingLabel.text = Localization.Get("1012 Loading - Prepare");
		popupStart.tweenRotation.enabled = true;
		popupStart.buttonError1.SetActive(false);
		popupStart.buttonError2.SetActive(false);
		popupStart.buttonStartMatch.SetActive(false);
	}

	/// <summary>
	/// A file that could not be fetched or stopped short can be fetched again (button 2); a broken
	/// one can only be left (button 1).
	/// </summary>
	private void showError(int errorState) {
		bool canRetry = (errorState != STATE_ERROR_DATA);
		popupStart.loadingLabel.text = Localization.Get(canRetry ? "1012 Loading - Error Connection" : "1012 Loading - Error General");
		popupStart.tweenRotation.enabled = false;
		popupStart.buttonError1.SetActive(!canRetry);
		popupStart.buttonError2.SetActive(canRetry);
	}

	public void retryConnection() {
		data = new MatchData(PlayerUserId, PlayerClubId);
		showLoading();
		loadMatchFile();
	}

	/// <summary>
	/// Binds the parsed match to the field, statistics, lineup and cutscenes, then renders the
	/// shirt numbers and names the 3D players wear; the match is ready when the last one is made.
	/// </summary>
	private void prepareMatch() {
		try {
			field = new MatchField(data);
			field.bindView(header, content);
			statistic = new MatchStatistic(data);
			statistic.bindView(popupStatistic);
			playerStats = new MatchPlayerStats(data);
			playerStats.bindView(popupStatistic);
			new MatchLineup(data).bindView(popupStatistic);
			popupStatistic.matchStatsView.iconLoadingHome.SetActive(false);
			popupStatistic.matchStatsView.iconLoadingAway.SetActive(false);
			popupStatistic.lineupHomeView.iconLoading.SetActive(false);
			popupStatistic.lineupAwayView.iconLoading.SetActive(false);
			scene.setUp(this, data, onSceneEnd);
			scene.prepareCutscene();
		} catch (Exception e) {
			UtilError.LogMatch(UtilError.ERROR_MATCH_PREPARE, e);
			statistic = null;
			showError(STATE_ERROR_DATA);
			state = STATE_ERROR;
			return;
		}

		playTime = 0;
		currentTurn = -1;
		scenarioIndex = 0;
		ratingApplied = false;
		keyHome = new int[11];
		keyAway = new int[11];
		keyBall = 0;
		keyPossession = 0;
		pendingSubs = new List<int[]>();

		shirtTexture = new Texture[][] { new Texture[16], new Texture[16], new Texture[16], new Texture[16] };
		shirtTexturePending = 64;
		for (int i = 0; i < 16; i++) {
			// Slots 0 and 11 are the keepers, who wear their own number colour.
			bool isKeeper = (i == 0 || i == 11);
			Color colorHome = isKeeper ? data.colorNumberHomeKeeper : data.colorNumberHome;
			Color colorAway = isKeeper ? data.colorNumberAwayKeeper : data.colorNumberAway;
			createShirtTexture(0, i, PREFAB_SHIRT_NUMBER, data.shirtNumberHome[i].ToString(), colorHome);
			createShirtTexture(1, i, PREFAB_SHIRT_NUMBER, data.shirtNumberAway[i].ToString(), colorAway);
			createShirtTexture(2, i, PREFAB_SHIRT_NAME, data.shirtNameHome[i], colorHome);
			createShirtTexture(3, i, PREFAB_SHIRT_NAME, data.shirtNameAway[i], colorAway);
		}
	}

	private void createShirtTexture(int set, int index, string prefabName, string text, Color color) {
		UtilTextureLabel.CreateTextureLabel(prefabName, text, color, delegate(UtilTextureLabel creator, Texture texture) {
			shirtTexture[set][index] = texture;
			if (--shirtTexturePending == 0) {
				scene.setShirtTexture(shirtTexture);
				state = STATE_READY;
				popupStart.loadingBlock.SetActive(false);
				popupStart.buttonStartMatch.SetActive(true);
			}
		});
	}
	#endregion

	#region PLAYBACK
	/// <summary>
	/// Start button: plays the intro cutscene when animations are on, then kicks off.
	/// </summary>
	public void startMatch() {
		if (state != STATE_READY) return;

		toggleAnimationStart();
		popupStart.gameObject.SetActive(false);
		state = STATE_INTRO;
		if (isAnimation) {
			scene.playIntroScene(endIntro);
		} else {
			endIntro();
		}
	}

	protected virtual void endIntro() {
		startPlay();
	}

	protected void startPlay() {
		if (hasBGMControl) BGMControl.GetInstance().startMatchAmbience();
		state = STATE_PLAY;
	}

	/// <summary>
	/// Advances the clock, playing every turn up to it: the field clock, ratings, the possession
	/// count and the moments due. A moment with a cutscene stops the clock until the cutscene ends.
	/// </summary>
	private void updatePlay() {
		int lastTurn = data.endData.lastScenario.turn;
		playTime = Mathf.Min(playTime + Time.deltaTime * TURN_SPEED[speedIndex], lastTurn);

		while (currentTurn < (int)playTime) {
			currentTurn++;
			field.setTime(currentTurn);
			updateRating(currentTurn);
			while (keyPossession < data.possession.Length - 1 && data.possession[keyPossession + 1][0] <= currentTurn) keyPossession++;
			if (data.possession[keyPossession][1] == 0) statistic.homeBPoss++; else statistic.awayBPoss++;

			while (scenarioIndex < data.scenarioData.Count && data.scenarioData[scenarioIndex].turn <= currentTurn) {
				MatchData.Scenario scenario = data.scenarioData[scenarioIndex++];
				if (playScenario(scenario)) {
					playTime = currentTurn;
					updatePosition(playTime);
					return;
				}
			}
		}
		updatePosition(playTime);

		// The last moment is the final whistle.
		if (scenarioIndex >= data.scenarioData.Count) endMatch();
	}

	/// <summary>
	/// Applies one moment; returns true when it started a cutscene.
	/// </summary>
	private bool playScenario(MatchData.Scenario scenario) {
		applyPendingSubs();

		foreach (MatchData.ScenarioEvent scenarioEvent in scenario.events) {
			applyEvent(scenarioEvent, scenario.turn);
		}
		if (scenario.mom != null) {
			statistic.setMOM(scenario.mom);
			playerStats.setMOM(scenario.mom);
		}
		showReport(scenario);

		if (isAnimation && scenario.scene != -1) {
			// Set first: playScene calls back at once when it has no cutscene for the code.
			state = STATE_SCENE;
			scene.playScene(scenario.scene, scenario.sceneData);
			return state == STATE_SCENE;
		}
		return false;
	}

	private void onSceneEnd() {
		if (state != STATE_SCENE) return;
		state = STATE_PLAY;
	}

	/// <summary>
	/// Event values are side, pitch slot and, for a substitution, the lineup index coming on. The
	/// statistic and player codes are shared, and both look the player up before the field moves
	/// them (red card, substitution).
	/// </summary>
	private void applyEvent(MatchData.ScenarioEvent scenarioEvent, int turn) {
		int[] values = scenarioEvent.values;
		bool isHome = (values[0] == 0);

		switch (scenarioEvent.type) {
		case "goal":
			addStatistic(MatchStatistic.STATS_GOAL, values, turn);
			field.addScore(values[0]);
			field.updateScore();
			break;
		case "penaltygoal":
			addStatistic(MatchStatistic.STATS_PENALTYGOAL, values, turn);
			field.addPenaltyScore(values[0]);
			field.updatePenaltyScore();
			break;
		case "penaltyfail":
			addStatistic(MatchStatistic.STATS_PENALTYFAIL, values, turn);
			break;
		case "yellow":
			if (isHome) statistic.homeYCard++; else statistic.awayYCard++;
			addStatistic(MatchStatistic.STATS_YCARD, values, turn);
			break;
		case "red":
		case "yellowred":
			// A second yellow adds the red on top of the first, giving the yellow-red state.
			if (isHome) statistic.homeRCard++; else statistic.awayRCard++;
			addStatistic(MatchStatistic.STATS_RCARD, values, turn);
			field.redCard(values);
			break;
		case "injury":
			addStatistic(MatchStatistic.STATS_INJURY, values, turn);
			field.addInjuryMark(values);
			break;
		case "substitution":
			statistic.addStatistic(MatchStatistic.STATS_SUBS_OUT, values, turn);
			statistic.addStatistic(MatchStatistic.STATS_SUBS_IN, values, turn);
			playerStats.addStatistic(MatchStatistic.STATS_SUBS_OUT, values, turn);

			// The bench token is shown beside the player going off until the next moment.
			BaseMatchData.MatchSubsData subsData = new BaseMatchData.MatchSubsData();
			subsData.from = values[1];
			subsData.to = values[2];
			if (isHome) field.setSubsHome(subsData); else field.setSubsAway(subsData);
			pendingSubs.Add(values);
			break;
		case "shot":
			if (isHome) statistic.homeShot++; else statistic.awayShot++;
			break;
		case "sot":
			if (isHome) statistic.homeSOT++; else statistic.awaySOT++;
			break;
		case "foul":
			if (isHome) statistic.homeFoul++; else statistic.awayFoul++;
			break;
		case "corner":
			if (isHome) statistic.homeCorner++; else statistic.awayCorner++;
			break;
		case "offside":
			if (isHome) statistic.homeOffside++; else statistic.awayOffside++;
			break;
		}
		statistic.viewUpdate();
	}

	private void addStatistic(int code, int[] values, int turn) {
		statistic.addStatistic(code, values, turn);
		playerStats.addStatistic(code, values, turn);
	}

	private void applyPendingSubs() {
		if (pendingSubs.Count == 0) return;

		foreach (int[] values in pendingSubs) {
			field.substitution(values);
		}
		pendingSubs.Clear();
		field.cleanSubs();
	}

	/// <summary>
	/// Keeps ratingData[0] the snapshot in force, which MatchPlayerStats.updatePlayerRating reads.
	/// </summary>
	private void updateRating(int turn) {
		List<MatchData.RatingData> ratings = data.ratingData;
		bool changed = (!ratingApplied && ratings.Count > 0 && ratings[0].turn <= turn);
		while (ratings.Count > 1 && ratings[1].turn <= turn) {
			ratings.RemoveAt(0);
			changed = true;
		}
		if (!changed) return;

		ratingApplied = true;
		MatchData.RatingData rating = ratings[0];
		for (int i = 0; i < 16; i++) {
			playerStats.homeRating[i] = rating.ratingHome[i];
			playerStats.awayRating[i] = rating.ratingAway[i];
		}
		statistic.homeRating = UtilCompetition.GetAverageRating(rating.ratingHome);
		statistic.awayRating = UtilCompetition.GetAverageRating(rating.ratingAway);
		statistic.viewUpdate();
		playerStats.setAllStat();
		playerStats.updatePlayerRating();
	}

	private void showReport(MatchData.Scenario scenario) {
		if (string.IsNullOrEmpty(scenario.text)) return;

		// The report's {name} fields take the moment's values of the same name.
		string report = Localization.Get(scenario.text);
		if (scenario.data != null) {
			foreach (KeyValuePair<string, string> param in scenario.data) {
				report = report.Replace("{" + param.Key + "}", param.Value);
			}
		}
		footer.labelReport.text = report;
	}

	/// <summary>
	/// Each track holds keyframes [x, y, turn]; between two of them the token runs straight.
	/// </summary>
	private void updatePosition(float turn) {
		for (int i = 0; i < 11; i++) {
			field.positionHome[i] = getPosition(data.posHome[i], ref keyHome[i], turn);
			field.positionAway[i] = getPosition(data.posAway[i], ref keyAway[i], turn);
		}
		field.positionBall = getPosition(data.posBall, ref keyBall, turn);
		field.positionUpdated = false;
		field.updateKancingPosition();
	}

	private static Vector3 getPosition(float[][] track, ref int key, float turn) {
		while (key < track.Length - 1 && track[key + 1][2] <= turn) {
			key++;
		}
		float[] from = track[key];
		if (key == track.Length - 1 || turn <= from[2]) {
			return new Vector3(from[0], from[1], 0);
		}
		float[] to = track[key + 1];
		float t = (turn - from[2]) / (to[2] - from[2]);
		return new Vector3(from[0] + (to[0] - from[0]) * t, from[1] + (to[1] - from[1]) * t, 0);
	}

	public int[] getScore() {
		return field.getScore();
	}
	#endregion

	#region CONTROLS
	public void togglePause() {
		if (state != STATE_PLAY && state != STATE_SCENE) return;

		isPaused = !isPaused;
		content.blockPause.SetActive(isPaused);
		viewheaderNavi.iconPlayback.spriteName = isPaused ? ICON_PLAY : ICON_PAUSE;
	}

	public void toggleSpeed() {
		speedIndex = (speedIndex + 1) % TURN_SPEED.Length;
		viewheaderNavi.iconSpeed.spriteName = ICON_SPEED[speedIndex];
		content.iconSpeed.spriteName = ICON_SPEED[speedIndex];
	}

	public void toggleAnimation() {
		isAnimation = !isAnimation;
		viewheaderNavi.iconAnimation.spriteName = isAnimation ? ICON_ANIMATION_ON : ICON_ANIMATION_OFF;
	}

	/// <summary>
	/// The start popup's check option decides whether the cutscenes play.
	/// </summary>
	public void toggleAnimationStart() {
		isAnimation = popupStart.buttonCheck.value;
		viewheaderNavi.iconAnimation.spriteName = isAnimation ? ICON_ANIMATION_ON : ICON_ANIMATION_OFF;
	}

	public void toggleMenu() {
		isMenuOpen = !isMenuOpen;
		viewheaderNavi.tweener.Play(isMenuOpen);
		viewheaderNavi.openCollider.SetActive(isMenuOpen);
		content.blockSetting.SetActive(isMenuOpen);
	}

	public void toggleStatistic() {
		if (statistic == null) return;

		isStatisticOpen = !isStatisticOpen;
		popupStatistic.tweener.Play(isStatisticOpen);
		if (isStatisticOpen) {
			statistic.viewUpdate();
			playerStats.setAllStat();
		}
	}

	/// <summary>
	/// Closes the navigation menu and the statistics popup if open.
	/// </summary>
	protected void closeWidget() {
		if (isMenuOpen) toggleMenu();
		if (isStatisticOpen) toggleStatistic();
	}

	/// <summary>
	/// Jumps to the final whistle (skip button) and is also where a match played out ends.
	/// </summary>
	public void endMatch() {
		if (state != STATE_INTRO && state != STATE_PLAY && state != STATE_SCENE) return;

		if (state == STATE_INTRO) scene.skipIntro();
		state = STATE_END;

		applyPendingSubs();
		updatePosition(data.endData.lastScenario.turn);
		showReport(data.endData.lastScenario);
		field.endMatch();
		statistic.endMatch();
		statistic.updateBallPossession();
		playerStats.endMatch();

		showMatchEnd();
	}

	public void gotoHome() {
		if (hasBGMControl) {
			BGMControl.GetInstance().stopMatchAmbience();
			BGMControl.GetInstance().startBgm();
		}
		UtilGeneral.SetEnableSleep(true);

		if (!SceneManager.GetInstance().gotoPreviousScene()) {
			ChangeScene.Go("0201 Home Screen");
		}
	}
	#endregion

	#region MATCH END
	protected virtual void showMatchEnd() {
		if (hasBGMControl) BGMControl.GetInstance().stopMatchAmbience();

		content.blockPause.SetActive(false);
		content.blockSetting.SetActive(false);
		content.blockPostMatch.SetActive(true);
		content.buttonSkipMatch.SetActive(false);

		viewheaderNavi.buttonPlayback.isEnabled = false;
		viewheaderNavi.buttonSpeed.isEnabled = false;
		viewheaderNavi.buttonAnimation.isEnabled = false;
		viewheaderNavi.buttonSkip.isEnabled = false;

		processMatchResult();

		bool isPersonal = !string.IsNullOrEmpty(data.personalLineup);
		QuestRequestHandler.DoWatchMatch(isPersonal);
		if (IsClaimRewards) {
			IsClaimRewards = false;
			FriendRequestHandler.ClaimFriendlyMatch(onClaimFriendlyMatch);
		}

		// The performance popup is for a match the user played in.
		if (data.lineupHome.Contains(data.userId) || data.lineupAway.Contains(data.userId)) {
			showPerformanceRewards();
		}
		closeWidget();
	}

	private void onClaimFriendlyMatch(string type, JObject result) {
		UserSelf.GetInstance().syncDataWithJSON("userfriends", result["userfriends"]);
	}

	/// <summary>
	/// Reads the user's own figures from the final player stats, on top of his rewards in the match
	/// file; a user not in either lineup keeps an empty result.
	/// </summary>
	protected void processMatchResult() {
		matchResult = new MatchResult();

		int index = data.lineupHome.IndexOf(data.userId);
		bool isHome = (index >= 0);
		if (!isHome) index = data.lineupAway.IndexOf(data.userId);
		if (index < 0) return;
		MatchResult reward;
		if (data.matchReward.performance.TryGetValue(data.userId, out reward)) matchResult = reward;

		MatchData.PlayerStat stat = isHome ? data.endData.homePlayerStat[index] : data.endData.awayPlayerStat[index];
		matchResult.goalCount = stat.goalCount;
		matchResult.assistCount = stat.assist;
		matchResult.tackleCount = stat.tackle;
		matchResult.saveCount = stat.save;
		matchResult.rating = stat.rating;
		matchResult.cleanSheet = (isHome ? data.endData.scoreAway : data.endData.scoreHome) == 0;
		matchResult.mom = data.userId.Equals(data.mom);
	}

	public virtual void showPerformanceRewards() {
		popupPerformanceReward.gameObject.SetActive(true);
		popupPerformanceReward.setData(data, matchResult, showWinBonus);
	}

	/// <summary>
	/// The win bonus is shown only when the user's side won.
	/// </summary>
	public virtual void showWinBonus() {
		popupPerformanceReward.gameObject.SetActive(false);

		int side = data.personalLineup.Equals("AWAY") ? 1 : 0;
		if (field.isWinner(side) && data.matchReward.winbonus != null) {
			popupWinBonus.gameObject.SetActive(true);
			popupWinBonus.setData(data, matchResult, closeWinBonus);
		}
	}

	private void closeWinBonus() {
		popupWinBonus.gameObject.SetActive(false);
	}
	#endregion
}
