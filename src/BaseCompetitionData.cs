/*
 * Holds a competition's data as stored values: identity and type, club names, fixtures, club and
 * player standings, prizes, best-player awards, cup qualification rules, sub-groups, cup records,
 * rounds and colours. Nested classes give the shape of each entry. Most values use two properties
 * over one field: a write-only snake_case setter and a get-only camelCase property. They can be
 * written only under the snake_case name and read only under the camelCase one. The one conversion
 * is color_comp, which turns integer arrays into Unity Color values.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseCompetitionData {
	/// <summary>
	/// A named sub-group with its own standings and match total. These start as null and 0 until
	/// their snake_case setters run, so readers must handle a null clubStanding.
	/// </summary>
	public class SubGroup {
		public string name;
		private Dictionary<string, GroupStanding> _clubStanding = null;
		private int _matchTotal = 0;

		public Dictionary<string, GroupStanding> clubStanding { get { return this._clubStanding; } }
		public Dictionary<string, GroupStanding> club_standing { set { this._clubStanding = value; } }
		public int matchTotal { get { return this._matchTotal; } }
		public int match_total { set { this._matchTotal = value; } }
	}

	public const int CODE_LIVE = 0;

	private string _name;
	private string _compType;
	private string _compID;
	private string _groupID;
	private int _rank;
	private int _matchTotal;

	private Dictionary<string, string> _clubName;
	private List<FixturesData> _fixtures;
	private Dictionary<string, PlayerStanding[]> _playerStanding;
	private List<CompetitionPrizeList> _prizeList;
	private List<CompetitionBestPlayer> _bestPlayer;
	private Dictionary<string, int> _baseRule;
	private List<CompetitionQualification> _cupQualification;
	private Dictionary<string, GroupStanding> _clubStanding;
	private string[] _qualifiedData;
	private int _promotionCount;
	private int _relegationCount;
	private List<SubGroup> _subGroup;
	private ClubState _clubState;
	/// <summary>
	/// A list of lists of cup entries; the class fixes no meaning or length for either level.
	/// </summary>
	private List<List<CupRecord>> _cupRecord;
	private int _currentRound;
	private List<string> _roundName;
	private List<int> _finalDates;
	/// <summary>
	/// Filled only through color_comp, which stores whatever UtilColor.GetCompetitionColor returns
	/// for the given arrays.
	/// </summary>
	private Color[] _colorComp;

	/// <summary>
	/// Code that builds this object must use the snake_case names, because the camelCase properties
	/// from here on have no setter.
	/// </summary>
	public Dictionary<string, GroupStanding> clubStanding { get { return this._clubStanding; } }
	public Dictionary<string, GroupStanding> club_standing { set { this._clubStanding = value; } }
	public int promotionCount { get { return this._promotionCount; } }
	public int promotion_count { set { this._promotionCount = value; } }
	public int relegationCount { get { return this._relegationCount; } }
	public int relegation_count { set { this._relegationCount = value; } }
	public string[] qualifiedData { get { return this._qualifiedData; } }
	public string[] qualified_data { set { this._qualifiedData = value; } }
	public List<SubGroup> subGroup { get { return this._subGroup; } }
	public List<SubGroup> sub_group { set { this._subGroup = value; } }
	public ClubState clubState { get { return this._clubState; } }
	public ClubState club_state { set { this._clubState = value; } }
	public List<List<CupRecord>> cupRecord { get { return this._cupRecord; } }
	public List<List<CupRecord>> cup_record { set { this._cupRecord = value; } }
	public int currentRound { get { return this._currentRound; } }
	public int current_round { set { this._currentRound = value; } }
	public List<string> roundName { get { return this._roundName; } }
	public List<string> round_name { set { this._roundName = value; } }
	public List<int> finalDates { get { return this._finalDates; } }
	public List<int> final_dates { set { this._finalDates = value; } }
	public Color[] colorComp { get { return this._colorComp; } }
	/// <summary>
	/// Converts on write: the int[][] value is not kept, only the Color[] result, so it cannot be
	/// read back as integers.
	/// </summary>
	public int[][] color_comp { set { this._colorComp = UtilColor.GetCompetitionColor(value); } }

	/// <summary>
	/// name, rank and fixtures have ordinary read-write properties, unlike the split pairs around
	/// them.
	/// </summary>
	public string name { get { return this._name; } set { this._name = value; } }
	public string compType { get { return this._compType; } }
	public string comp_type { set { this._compType = value; } }
	public string compID { get { return this._compID; } }
	public string comp_id { set { this._compID = value; } }
	public string groupID { get { return this._groupID; } }
	public string group_id { set { this._groupID = value; } }
	public int rank { get { return this._rank; } set { this._rank = value; } }
	public int matchTotal { get { return this._matchTotal; } }
	public int match_total { set { this._matchTotal = value; } }

	public Dictionary<string, string> clubName { get { return this._clubName; } }
	public Dictionary<string, string> club_name { set { this._clubName = value; } }
	public List<FixturesData> fixtures { get { return this._fixtures; } set { this._fixtures = value; } }
	public Dictionary<string, PlayerStanding[]> playerStanding { get { return this._playerStanding; } }
	public Dictionary<string, PlayerStanding[]> player_standing { set { this._playerStanding = value; } }
	public List<CompetitionPrizeList> prizeList { get { return this._prizeList; } }
	public List<CompetitionPrizeList> prize_list { set { this._prizeList = value; } }
	public List<CompetitionBestPlayer> bestPlayer { get { return this._bestPlayer; } }
	public List<CompetitionBestPlayer> best_player { set { this._bestPlayer = value; } }
	public Dictionary<string, int> baseRule { get { return this._baseRule; } }
	public Dictionary<string, int> base_rule { set { this._baseRule = value; } }
	public List<CompetitionQualification> cupQualification { get { return this._cupQualification; } }
	public List<CompetitionQualification> cup_qualification { set { this._cupQualification = value; } }

	/// <summary>
	/// One fixture: home and away club, live value, scores, penalty winner and timestamp. Only live
	/// and timestamp can be both read and written under one name.
	/// </summary>
	public class FixturesData {
		private string _hashID;
		private string _clubHome;
		private string _clubAway;
		private int _live;
		private int _scoreHome;
		private int _scoreAway;
		private int _penaltyWinner;
		private int _timestamp;

		public string hashID { get { return this._hashID; } }
		public string hash_id { set { this._hashID = value; } }
		public string clubHome { get { return this._clubHome; } }
		public string club_home { set { this._clubHome = value; } }
		public string clubAway { get { return this._clubAway; } }
		public string club_away { set { this._clubAway = value; } }
		public int live { get { return this._live; } set { this._live = value; } }
		public int scoreHome { get { return this._scoreHome; } }
		public int score_home { set { this._scoreHome = value; } }
		public int scoreAway { get { return this._scoreAway; } }
		public int score_away { set { this._scoreAway = value; } }
		public int penaltyWinner { get { return this._penaltyWinner; } }
		public int penalty_winner { set { this._penaltyWinner = value; } }
		public int timestamp { get { return this._timestamp; } set { this._timestamp = value; } }
	}

	/// <summary>
	/// A fixture that also carries match, competition and group ids, each with a snake_case setter
	/// and a read-write camelCase property over one field.
	/// </summary>
	public class ClubFixturesData : FixturesData {
		private string _matchID;
		private string _compID;
		private string _groupID;

		public string match_id { set { this._matchID = value; } }
		public string matchID { get { return this._matchID; } set { this._matchID = value; } }
		public string comp_id { set { this._compID = value; } }
		public string compID { get { return this._compID; } set { this._compID = value; } }
		public string group_id { set { this._groupID = value; } }
		public string groupID { get { return this._groupID; } set { this._groupID = value; } }
	}

	/// <summary>
	/// One club's row in a table. The counts are public fields, while match count, goal difference
	/// and last rank are written through snake_case setters and read through get-only properties.
	/// </summary>
	public class GroupStanding {
		private int _matchCount;
		private int _goalDiff;
		private int _lastRank;
		public int win;
		public int draw;
		public int lose;
		public int goal;
		public int conceded;
		public int point;
		public int rank;

		public int matchCount { get { return this._matchCount; } }
		public int match_count { set { this._matchCount = value; } }
		/// <summary>
		/// Returns the value written to goal_diff. It is not computed from goal and conceded, so
		/// the two can disagree if only one side is updated.
		/// </summary>
		public int goalDiff { get { return this._goalDiff; } }
		public int goal_diff { set { this._goalDiff = value; } }
		public int lastRank { get { return this._lastRank; } }
		public int last_rank { set { this._lastRank = value; } }
	}

	/// <summary>
	/// One player's entry in a standings list: rank, name, club and a double value, plus user id
	/// and last rank behind split properties.
	/// </summary>
	public class PlayerStanding {
		public int rank;
		public string name;
		public string club;
		public double value;
		private string _userID;
		private int _lastRank;

		public string userID { get { return this._userID; } }
		public string user_id { set { this._userID = value; } }
		public int lastRank { get { return this._lastRank; } }
		public int last_rank { set { this._lastRank = value; } }
	}

	/// <summary>
	/// The club's own state in this competition, held in two public fields.
	/// </summary>
	public class ClubState {
		public bool eliminated;
		public string state;
	}

	/// <summary>
	/// A cup tie with split properties for clubs, scores and penalty winner, and a public live
	/// field.
	/// </summary>
	public class CupRecord {
		private string _clubHome;
		private string _clubAway;
		private int _scoreHome;
		private int _scoreAway;
		private int _penaltyWinner;

		public int live;
		public string clubHome { get { return this._clubHome; } }
		public string club_home { set { this._clubHome = value; } }
		public string clubAway { get { return this._clubAway; } }
		public string club_away { set { this._clubAway = value; } }
		public int scoreHome { get { return this._scoreHome; } }
		public int score_home { set { this._scoreHome = value; } }
		public int scoreAway { get { return this._scoreAway; } }
		public int score_away { set { this._scoreAway = value; } }
		public int penaltyWinner { get { return this._penaltyWinner; } }
		public int penalty_winner { set { this._penaltyWinner = value; } }
	}

	/// <summary>
	/// A prize tied to a rank range, stored as given with no check on its length or order.
	/// </summary>
	public class CompetitionPrizeList {
		private int[] _rankRange;
		public BaseReward prize;

		public int[] rankRange { get { return this._rankRange; } }
		public int[] rank_range { set { this._rankRange = value; } }
	}

	public class CompetitionBestPlayer {
		public string type;
		public BaseReward prize;
	}

	/// <summary>
	/// Qualification target and source. Each snake_case setter writes the same public field as its
	/// camelCase name, so both names can write and the field reads; rank has only its public field.
	/// </summary>
	public class CompetitionQualification {
		public string targetId;
		public string targetComp;
		public string targetRound;
		public bool targetNext;
		public string sourceRound;
		public int[] rank;

		public string target_id { set { this.targetId = value; } }
		public string target_comp { set { this.targetComp = value; } }
		public string target_round { set { this.targetRound = value; } }
		public bool target_next { set { this.targetNext = value; } }
		public string source_round { set { this.sourceRound = value; } }
	}

	/// <summary>
	/// Press conference record with answers and the latest equipment per key; every member is a
	/// public snake_case field with no alias or logic.
	/// </summary>
	public class PressConference {
		public class AnswerData {
			public string user_id;
			public string name_last;
			public string question_code;
			public string answer;
			public string side;
			public int incr_spirit;
			public int time;
			public BaseUser.UserAvatar avatar;
		}

		public string match_id;
		public string club_home;
		public string club_away;
		public int timestamp;

		public List<AnswerData> answers;
		public Dictionary<string, BaseUser.UserEquipped> latest_equip;
	}
}
