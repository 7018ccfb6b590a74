/*
 * Adds a match id, times and counts to formation data; each snake_case property only sets its
 * matching public field, and BaseFormationData's copy constructor is not inherited.
 */
using System.Collections.Generic;

public class BaseFormationProbable : BaseFormationData {
	public string matchID;
	public int matchTime;
	public int cacheTime;
	public int formationCount;
	public List<int> lineupCount;

	public string match_id { set { matchID = value; } }
	public int match_time { set { matchTime = value; } }
	public int cache_time { set { cacheTime = value; } }
	public int formation_count { set { formationCount = value; } }
	public List<int> lineup_count { set { lineupCount = value; } }
}
