using System.Collections.Generic;

/// <summary>
/// One finished challenge in the user's log ("pvplogs"). winresult is from the initiator's side;
/// initGains are the initiator's changes, oppGains the defender's.
/// </summary>
public class BaseChallengeLog
{
	public string challenge;
	public string initiator;
	public List<string> userIDs;
	public Dictionary<string, string> usernames;
	public bool winresult;
	public int timestamp;
	public ChallengeGains initGains = new ChallengeGains();
	public ChallengeGains oppGains = new ChallengeGains();

	public class ChallengeGains
	{
		public int exp;
		public int reputation;
		public int condition;
	}
}
