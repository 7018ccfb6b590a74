/*
 * Holds a club's data as stored values: identity, competition and season ids, rank and reputation,
 * member ids and per-member data, pending transfers, formation, shirt numbers, all-time and season
 * records, trophies, jersey colours and competitions. Nested classes give the shape of each
 * sub-record. The class computes nothing, and every property just reads or writes its backing
 * field. Many values have two properties over one field: a write-only snake_case setter and a
 * camelCase property. Either name sets the value, but only the camelCase one reads it.
 */
using System.Collections.Generic;

public class BaseClubData {
	/// <summary>
	/// One pending transfer entry, holding a user id and a status string; user_id and userID write
	/// the same field.
	/// </summary>
	public class ClubPendingTransfer {
		private string _userID;
		private string _status;

		public string user_id { set { _userID = value; } }
		public string userID { get { return _userID; } set { _userID = value; } }
		public string status { get { return _status; } set { _status = value; } }
	}

	/// <summary>
	/// Match tallies for a club; no member derives one count from another, so nothing here keeps
	/// play equal to win plus draw plus lose.
	/// </summary>
	public class ClubHistory {
		private int _play;
		private int _win;
		private int _lose;
		private int _draw;
		private int _conceded;
		private int _goal;

		public int play { get { return _play; } set { _play = value; } }
		public int win { get { return _win; } set { _win = value; } }
		public int lose { get { return _lose; } set { _lose = value; } }
		public int draw { get { return _draw; } set { _draw = value; } }
		public int conceded { get { return _conceded; } set { _conceded = value; } }
		public int goal { get { return _goal; } set { _goal = value; } }
	}

	/// <summary>
	/// Adds nothing to BaseClubTrophy, so a trophy in a club's list has exactly that class's
	/// fields.
	/// </summary>
	public class ClubTrophy : BaseClubTrophy {
	}

	public class ClubJersey {
		private ClubJerseyColor _home;
		private ClubJerseyColor _away;

		public ClubJerseyColor home { get { return _home; } set { _home = value; } }
		public ClubJerseyColor away { get { return _away; } set { _away = value; } }
	}

	/// <summary>
	/// One kit's colours: a code string and three integer lists, stored as given with no length or
	/// range check.
	/// </summary>
	public class ClubJerseyColor {
		private string _code;
		private List<int> _shirts;
		private List<int> _shorts;
		private List<int> _number;

		public string code { get { return _code; } set { _code = value; } }
		public List<int> shirts { get { return _shirts; } set { _shirts = value; } }
		public List<int> shorts { get { return _shorts; } set { _shorts = value; } }
		public List<int> number { get { return _number; } set { _number = value; } }
	}

	/// <summary>
	/// A competition the club takes part in, with its state and an eliminated flag; comp_id and
	/// comp_fullname write the same fields that compID and compFullname read.
	/// </summary>
	public class ClubCompetition {
		private string _compID;
		private string _compFullname;
		private string _state;
		private bool _eliminated;

		public string comp_id { set { _compID = value; } }
		public string compID { get { return _compID; } set { _compID = value; } }
		public string comp_fullname { set { _compFullname = value; } }
		public string compFullname { get { return _compFullname; } set { _compFullname = value; } }
		public string state { get { return _state; } set { _state = value; } }
		public bool eliminated { get { return _eliminated; } set { _eliminated = value; } }
	}

	/// <summary>
	/// Fixed string values for club and competition types; nothing in this class checks stored
	/// strings against them.
	/// </summary>
	public const string CLUB_TYPE_PRO = "PRO";
	public const string CLUB_TYPE_AMT = "AMT";

	public const string COMP_TYPE_LEAGUE = "LEAGUE";
	public const string COMP_TYPE_AMATEUR = "AMATEUR";
	public const string COMP_TYPE_CUP = "CUP";
	private string _clubID;
	private string _name;
	private string _compID;
	private string _groupID;
	private string _compFullname;
	private string _seasonID;
	private int _rank;
	private int _reputation;
	private int _numMembers;
	private int _numContract;
	/// <summary>
	/// BaseFormationData.cleanData tests lineup ids against this list and then indexes memberData
	/// with each id it finds here. Any member id that can appear in a lineup therefore needs a
	/// memberData entry, or that lookup throws KeyNotFoundException.
	/// </summary>
	private List<string> _members;
	private List<ClubPendingTransfer> _pendingTransfer;
	private string _formation;
	/// <summary>
	/// Maps a member id to a shirt number; BaseClubMatch rebuilds it whenever its lineup is set.
	/// </summary>
	private Dictionary<string, int> _shirtNumbers;
	private ClubHistory _historyAll;
	private ClubHistory _historySeason;
	private List<ClubTrophy> _trophies;
	private ClubJersey _jerseyColors;
	private List<ClubCompetition> _competitions;
	private Dictionary<string, BaseUserClub> _memberData;

	/// <summary>
	/// club_id only sets and reads go through clubID; every snake_case property below follows the
	/// same pairing.
	/// </summary>
	public string club_id { set { _clubID = value; } }
	public string clubID { get { return _clubID; } set { _clubID = value; } }
	public string name { get { return _name; } set { _name = value; } }
	public string comp_id { set { _compID = value; } }
	public string compID { get { return _compID; } set { _compID = value; } }
	public string group_id { set { _groupID = value; } }
	public string groupID { get { return _groupID; } set { _groupID = value; } }
	public string comp_fullname { set { _compFullname = value; } }
	public string compFullname { get { return _compFullname; } set { _compFullname = value; } }
	public string season_id { set { _seasonID = value; } }
	public string seasonID { get { return _seasonID; } set { _seasonID = value; } }
	public int rank { get { return _rank; } set { _rank = value; } }
	public int reputation { get { return _reputation; } set { _reputation = value; } }
	public int num_members { set { _numMembers = value; } }
	/// <summary>
	/// Stored apart from members, so it is not recomputed from members.Count and the two can
	/// differ.
	/// </summary>
	public int numMembers { get { return _numMembers; } set { _numMembers = value; } }
	public int num_contract { set { _numContract = value; } }
	public int numContract { get { return _numContract; } set { _numContract = value; } }
	public List<string> members { get { return _members; } set { _members = value; } }
	public List<ClubPendingTransfer> pending_transfer { set { _pendingTransfer = value; } }
	public List<ClubPendingTransfer> pendingTransfer { get { return _pendingTransfer; } set { _pendingTransfer = value; } }
	public string formation { get { return _formation; } set { _formation = value; } }
	public Dictionary<string, int> shirt_numbers { set { _shirtNumbers = value; } }
	public Dictionary<string, int> shirtNumbers { get { return _shirtNumbers; } set { _shirtNumbers = value; } }
	public ClubHistory history_all { set { _historyAll = value; } }
	public ClubHistory historyAll { get { return _historyAll; } set { _historyAll = value; } }
	public ClubHistory history_season { set { _historySeason = value; } }
	public ClubHistory historySeason { get { return _historySeason; } set { _historySeason = value; } }
	public List<ClubTrophy> trophies { get { return _trophies; } set { _trophies = value; } }
	public ClubJersey jersey_colors { set { _jerseyColors = value; } }
	public ClubJersey jerseyColors { get { return _jerseyColors; } set { _jerseyColors = value; } }
	public List<ClubCompetition> competitions { get { return _competitions; } set { _competitions = value; } }
	public Dictionary<string, BaseUserClub> member_data { set { _memberData = value; } }
	public Dictionary<string, BaseUserClub> memberData { get { return _memberData; } set { _memberData = value; } }
}
