using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// One match as read from its match file by parseFSM, for the match screen and its views.
///
/// Match file: one JSON object (plain or gzip) whose keys are the field names below. Time is in
/// turns, 50 a minute (2250 half time, 4500 full time, plus injuryTime[0..3] per period). Colors
/// are [r,g,b] 0-255. Per side: 16 entries in lineup*, matchName*, shirtName*, shirtNumber*,
/// *Visual (11 starters then 5 bench); pos* are 11 tracks (posBall one track) of keyframes
/// [x, y, turn] in turn order, the position between two keyframes running straight from one to the
/// next. possession lists [turn, side] in turn order: from that turn on, the side (0 home, 1 away)
/// holds the ball. scenarioData lists the match's moments in turn order, the last one the final whistle;
/// ratingData lists rating snapshots in turn order. endData holds the final figures.
/// </summary>
public class MatchData
{
	public string userId;
	/// <summary>"HOME" or "AWAY" when the match is the user's (by club or lineup), else empty.</summary>
	public string personalLineup;
	private string clubId;

	public int sceneRandomCode;
	public int[] injuryTime = new int[4];
	public bool extended;
	public bool penalty;
	/// <summary>Set once the end of the match file (its endData) is read.</summary>
	public bool endPackage;

	public FieldStyle matchField;
	public BaseMatchData.MatchCompDetail compDetail;
	public ClubInfo clubHome;
	public ClubInfo clubAway;

	public Color colorShirtHome = Color.white;
	public Color colorShortHome = Color.white;
	public Color colorNumberHome = Color.black;
	public Color colorShirtHomeKeeper = Color.white;
	public Color colorNumberHomeKeeper = Color.black;
	public Color colorShirtAway = Color.white;
	public Color colorShortAway = Color.white;
	public Color colorNumberAway = Color.black;
	public Color colorShirtAwayKeeper = Color.white;
	public Color colorNumberAwayKeeper = Color.black;

	// Fixed palette of the statistics: active/inactive player names, rating bands (plain, title,
	// gradient top and bottom) and condition bands.
	public Color colorEnable = Color.white;
	public Color colorDisable = new Color(0.5f, 0.5f, 0.5f);
	public Color colorRatingRed = new Color(1f, 0.3f, 0.3f);
	public Color colorRatingYellow = new Color(1f, 0.85f, 0.2f);
	public Color colorRatingWhite = Color.white;
	public Color colorRatingGreen = new Color(0.45f, 0.9f, 0.3f);
	public Color colorRatingBlue = new Color(0.3f, 0.7f, 1f);
	public Color colorRatingTitleRed = new Color(0.9f, 0.2f, 0.2f);
	public Color colorRatingTitleYellow = new Color(0.95f, 0.75f, 0.1f);
	public Color colorRatingTitleWhite = new Color(0.95f, 0.95f, 0.95f);
	public Color colorRatingTitleGreen = new Color(0.35f, 0.8f, 0.25f);
	public Color colorRatingTitleBlue = new Color(0.2f, 0.6f, 0.95f);
	public Color colorRatingTopRed = new Color(1f, 0.5f, 0.5f);
	public Color colorRatingTopYellow = new Color(1f, 0.95f, 0.5f);
	public Color colorRatingTopWhite = Color.white;
	public Color colorRatingTopGreen = new Color(0.65f, 1f, 0.5f);
	public Color colorRatingTopBlue = new Color(0.55f, 0.85f, 1f);
	public Color colorRatingBtmRed = new Color(0.7f, 0.1f, 0.1f);
	public Color colorRatingBtmYellow = new Color(0.85f, 0.6f, 0f);
	public Color colorRatingBtmWhite = new Color(0.75f, 0.75f, 0.75f);
	public Color colorRatingBtmGreen = new Color(0.2f, 0.6f, 0.1f);
	public Color colorRatingBtmBlue = new Color(0.1f, 0.4f, 0.8f);
	public Color colorConditionRed = new Color(0.9f, 0.2f, 0.2f);
	public Color colorConditionOrange = new Color(1f, 0.55f, 0.1f);
	public Color colorConditionYellow = new Color(1f, 0.85f, 0.2f);
	public Color colorConditionGreen = new Color(0.3f, 0.85f, 0.3f);

	public List<string> lineupHome = new List<string>();
	public List<string> lineupAway = new List<string>();
	public List<string> matchNameHome = new List<string>();
	public List<string> matchNameAway = new List<string>();
	public List<string> shirtNameHome = new List<string>();
	public List<string> shirtNameAway = new List<string>();
	public List<int> shirtNumberHome = new List<int>();
	public List<int> shirtNumberAway = new List<int>();
	public List<BaseMatchData.MatchPlayerVisual> homeVisual = new List<BaseMatchData.MatchPlayerVisual>();
	public List<BaseMatchData.MatchPlayerVisual> awayVisual = new List<BaseMatchData.MatchPlayerVisual>();
	/// <summary>Injury type by player id, for players who start the match injured.</summary>
	public Dictionary<string, int> playerInjuryHome = new Dictionary<string, int>();
	public Dictionary<string, int> playerInjuryAway = new Dictionary<string, int>();
	/// <summary>Pitch slot (0-10) of each lineup entry, -1 off the pitch; built by parseFSM.</summary>
	public int[] memberIndexHome;
	public int[] memberIndexAway;

	public float[][][] posHome;
	public float[][][] posAway;
	public float[][] posBall;
	public int[][] possession;

	public List<Scenario> scenarioData = new List<Scenario>();
	public List<RatingData> ratingData = new List<RatingData>();
	public EndData endData;
	/// <summary>Player id of the man of the match.</summary>
	public string mom;
	public MatchReward matchReward;
	public int rewardTime;

	/// <param name="playerUserId">The user watching, whose player is highlighted.</param>
	/// <param name="playerClubId">The user's club, which decides personalLineup.</param>
	public MatchData(string playerUserId, string playerClubId)
	{
		userId = playerUserId;
		clubId = playerClubId;
		personalLineup = string.Empty;
	}

	/// <summary>
	/// Whether lineup entry idx of side team (0 home, 1 away) is the user's player.
	/// </summary>
	public bool isActivePlayer(int team, int idx)
	{
		List<string> lineup = (team == 0) ? lineupHome : lineupAway;
		return idx >= 0 && idx < lineup.Count && lineup[idx].Equals(userId);
	}

	/// <summary>
	/// Reads a match file's text (see the class comment). Runs on the parsing thread.
	/// </summary>
	public void parseFSM(string text)
	{
		JObject file = JObject.Parse(text);

		sceneRandomCode = (int)file["sceneRandomCode"];
		injuryTime = file["injuryTime"].ToObject<int[]>();
		extended = (bool)file["extended"];
		penalty = (bool)file["penalty"];
		matchField = file["matchField"].ToObject<FieldStyle>();
		compDetail = file["compDetail"].ToObject<BaseMatchData.MatchCompDetail>();
		clubHome = file["clubHome"].ToObject<ClubInfo>();
		clubAway = file["clubAway"].ToObject<ClubInfo>();

		colorShirtHome = readColor(file, "colorShirtHome");
		colorShortHome = readColor(file, "colorShortHome");
		colorNumberHome = readColor(file, "colorNumberHome");
		colorShirtHomeKeeper = readColor(file, "colorShirtHomeKeeper");
		colorNumberHomeKeeper = readColor(file, "colorNumberHomeKeeper");
		colorShirtAway = readColor(file, "colorShirtAway");
		colorShortAway = readColor(file, "colorShortAway");
		colorNumberAway = readColor(file, "colorNumberAway");
		colorShirtAwayKeeper = readColor(file, "colorShirtAwayKeeper");
		colorNumberAwayKeeper = readColor(file, "colorNumberAwayKeeper");

		lineupHome = file["lineupHome"].ToObject<List<string>>();
		lineupAway = file["lineupAway"].ToObject<List<string>>();
		matchNameHome = file["matchNameHome"].ToObject<List<string>>();
		matchNameAway = file["matchNameAway"].ToObject<List<string>>();
		shirtNameHome = file["shirtNameHome"].ToObject<List<string>>();
		shirtNameAway = file["shirtNameAway"].ToObject<List<string>>();
		shirtNumberHome = file["shirtNumberHome"].ToObject<List<int>>();
		shirtNumberAway = file["shirtNumberAway"].ToObject<List<int>>();
		homeVisual = file["homeVisual"].ToObject<List<BaseMatchData.MatchPlayerVisual>>();
		awayVisual = file["awayVisual"].ToObject<List<BaseMatchData.MatchPlayerVisual>>();
		playerInjuryHome = file["playerInjuryHome"].ToObject<Dictionary<string, int>>();
		playerInjuryAway = file["playerInjuryAway"].ToObject<Dictionary<string, int>>();
		memberIndexHome = startingSlots(lineupHome.Count);
		memberIndexAway = startingSlots(lineupAway.Count);

		if ((!string.IsNullOrEmpty(clubId) && clubId.Equals(clubHome.clubId)) || lineupHome.Contains(userId)) {
			personalLineup = "HOME";
		} else if ((!string.IsNullOrEmpty(clubId) && clubId.Equals(clubAway.clubId)) || lineupAway.Contains(userId)) {
			personalLineup = "AWAY";
		}

		posHome = file["posHome"].ToObject<float[][][]>();
		posAway = file["posAway"].ToObject<float[][][]>();
		posBall = file["posBall"].ToObject<float[][]>();
		possession = file["possession"].ToObject<int[][]>();

		scenarioData = file["scenarioData"].ToObject<List<Scenario>>();
		ratingData = file["ratingData"].ToObject<List<RatingData>>();
		mom = (string)file["mom"];
		matchReward = file["matchReward"].ToObject<MatchReward>();
		rewardTime = (int)file["rewardTime"];

		endData = file["endData"].ToObject<EndData>();
		endData.lastScenario = scenarioData[scenarioData.Count - 1];
		endPackage = true;
	}

	private static Color readColor(JObject file, string key)
	{
		return UtilClub.GetJerseyColor(file[key].ToObject<List<int>>());
	}

	/// <summary>
	/// Slot i holds lineup member i: the 11 starters on the pitch, the bench (11 on) off it.
	/// </summary>
	private static int[] startingSlots(int count)
	{
		int[] slots = new int[count];
		for (int i = 0; i < count; i++) {
			slots[i] = i;
		}
		return slots;
	}

	/// <summary>
	/// Pitch look: background and pattern texture codes (empty pattern for none), token shadow.
	/// </summary>
	public class FieldStyle
	{
		public string bg;
		public string pattern;
		public string shadow;
	}

	/// <summary>
	/// clubRank is the league position from 0, -1 when not shown.
	/// </summary>
	public class ClubInfo
	{
		public string clubId;
		public string clubName;
		public string formation;
		public int clubRank = -1;
	}

	/// <summary>
	/// A moment of the match at turn: the cutscene scene code and its scene data (-1 for no
	/// scene), the report text key with its parameters, what happens, and the man of the match
	/// when it is named.
	/// </summary>
	public class Scenario
	{
		public int turn;
		public int scene = -1;
		public string[] sceneData = new string[0];
		public string text;
		public Dictionary<String, String> data;
		public List<ScenarioEvent> events = new List<ScenarioEvent>();
		public BaseMatchData.MatchMomData mom;
	}

	/// <summary>
	/// type is one of goal, penaltygoal, penaltyfail, yellow, red, yellowred, injury, substitution,
	/// shot, sot, foul, corner, offside; values are the int[] the match views take: side (0 home,
	/// 1 away), pitch slot, and for a substitution the lineup index coming on (a red card may add
	/// the slot swapped in).
	/// </summary>
	public class ScenarioEvent
	{
		public string type;
		public int[] values;
	}

	/// <summary>
	/// Player ratings by lineup index from turn on, 0 for none.
	/// </summary>
	public class RatingData
	{
		public int turn;
		public double[] ratingHome;
		public double[] ratingAway;
	}

	/// <summary>
	/// Final figures; lastScenario is the last entry of scenarioData.
	/// </summary>
	public class EndData
	{
		public int scoreHome;
		public int scoreAway;
		public int penaltyHome;
		public int penaltyAway;
		public List<PlayerStat> homePlayerStat;
		public List<PlayerStat> awayPlayerStat;
		public TeamStat homeStat;
		public TeamStat awayStat;
		public Scenario lastScenario;
	}

	/// <summary>
	/// cstate: 0 none, 1 yellow, 2 red, 3 yellow-red, plus 4 when injured; condition in percent
	/// (-1 for a player who did not play); subState: 0 none, 1 came on, 2 went off; subTime the
	/// shown substitution time.
	/// </summary>
	public class PlayerStat
	{
		public string name;
		public int cstate;
		public int condition;
		public int subState;
		public string subTime;
		public double rating;
		public int goalCount;
		public int assist;
		public int shot;
		public int pass;
		public int tackle;
		public int save;
		public int foul;
	}

	public class TeamStat
	{
		public double teamRating;
		public string bestPerform;
		public int shot;
		public int sot;
		public int foul;
		public int yellowCard;
		public int redCard;
		public int passComp;
		public int corner;
		public int offside;
		public int ballPoss;
		public List<StatEvent> events = new List<StatEvent>();
	}

	/// <summary>
	/// An event of the timeline: player name, minute ("26") and MatchStatistic's STATS_ code.
	/// </summary>
	public class StatEvent
	{
		public string name;
		public string time;
		public int stat;
	}

	/// <summary>
	/// The win bonus, and the performance rewards by user id of the users who played: the cash of
	/// each performance line and the cash, exp and fame totals.
	/// </summary>
	public class MatchReward
	{
		public BaseReward winbonus;
		public Dictionary<string, MatchResult> performance = new Dictionary<string, MatchResult>();
	}
}
