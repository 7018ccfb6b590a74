using System.Collections.Generic;

/// <summary>
/// The challenge list the server sends ("challengeData"): the opponents on offer and the club of
/// the user's next match, which may be challenged shortly before that match.
/// </summary>
public class BaseChallengeData
{
	public List<BaseUserChallenge> opponents = new List<BaseUserChallenge>();
	public VsNextMatch vsnextmatch = new VsNextMatch();

	/// <summary>
	/// An empty clubID means there is no next match.
	/// </summary>
	public class VsNextMatch
	{
		public string clubID;
		public string name;
		public int matchtime;
	}
}
