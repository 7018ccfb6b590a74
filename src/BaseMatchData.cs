/// <summary>
/// Records of a match file shared by the match views: competition, man of the match, player looks
/// and substitutions.
/// </summary>
public class BaseMatchData
{
	/// <summary>
	/// roundName is a localization key; a matchCount above 0 is shown with it.
	/// </summary>
	public class MatchCompDetail
	{
		public string compId;
		public string compFullname;
		public string roundName;
		public int matchCount;
	}

	/// <summary>
	/// clubId is the side, 0 for home and 1 for away.
	/// </summary>
	public class MatchMomData
	{
		public int clubId;
		public string userId;
	}

	/// <summary>
	/// Avatar parts and the skill cards the player brought, by card id.
	/// </summary>
	public class MatchPlayerVisual
	{
		public int head;
		public int skincolor;
		public int hair;
		public int haircolor;
		public string shoes;
		public string[] cards = new string[0];
	}

	/// <summary>
	/// from is the pitch slot left, to the lineup index of the player coming on.
	/// </summary>
	public class MatchSubsData
	{
		public int from;
		public int to;
	}
}
