/*
 * Turns competition and fixture data into display strings, asset names, colors, formation layouts
 * and refresh times. Rating and condition helpers pick a MatchData color by value band. The
 * fixture helpers share one timeline built from the fixture timestamp and the pre-match config.
 * GetFixturePhase places the current time on that timeline, and GetFixtureNext, GetFixtureRange
 * and GetNextUpdateTime use the phase to decide when the display must next refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//============================================================
// Competition helpers

public class UtilCompetition {

	// Comp Logos
	public const string LOGO_FANTASISTA		= "logo_fantasista";	// Zero Championship
	public const string LOGO_DEFAULT		= "logo_comp_default";	// Friendly Trophy
	public const string LOGO_EMPTY			= "logo_comp_empty";

	// Competition ID
	public const string ID_FRIENDLY = "FRIENDLY";
	
	// Fixture state Phases
	public const int PHASE_NONE          = -1;
	/// <summary>
	/// GetFixturePhase returns one of the values from 0 through 6 and never PHASE_NONE.
	/// GetFixtureNext and GetFixtureRange switch on these values.
	/// </summary>
	public const int PHASE_NEXTMATCH     = 0;
	public const int PHASE_PREPARATION   = 1;
	public const int PHASE_WAIT          = 2;
	public const int PHASE_LIVE          = 3;
	public const int PHASE_UPDATED       = 4;
	public const int PHASE_PREPARING	 = 5;
	public const int PHASE_POSTPONED     = 6;
	
	// Fixture Live States
	public const int LIVE_NONE		= -1;
	/// <summary>
	/// These are values of fixture.live. GetFixturePhase treats any value at or below LIVE_NONE as
	/// not started, while GetNextUpdateTimeSingle matches the three values exactly.
	/// </summary>
	public const int LIVE_ACTIVE    = 0;
	public const int LIVE_UPDATED	= 1;

	/// <summary>
	/// Every entry is summed, but only positive entries count toward the divisor, so zeros do not
	/// pull the average down: {6, 0, 8} gives 14 / 2 = 7.
	/// </summary>
	public static double GetAverageRating( double[] array ) {
		double ret = 0;
		int act = 0;
		for( int i=0; i<array.Length; i++ ) {
			ret += array[i];
			if( array[i] > 0 ) act++;
		}
		// With no positive entry, act is 0 and the result is 0.
		if( act == 0 ) return 0;
		return ret/(double)act;
	}

	/// <summary>
	/// Without a round name, the full name is returned unchanged. Otherwise the localized "CompName
	/// Round" pattern gets the full name and the localized round as its two arguments.
	/// </summary>
	public static string GetCompName( BaseMatchData.MatchCompDetail compDetail ) {
		if(string.IsNullOrEmpty( compDetail.roundName ) ) {
			return compDetail.compFullname;
		}
		return string.Format( Localization.Get("CompName Round"), compDetail.compFullname, Localization.Get( compDetail.roundName ) );
	}

	/// <summary>
	/// A positive matchCount adds the formatted count through the "CompRound MatchCount" pattern. A
	/// zero or negative count shows the localized round alone.
	/// </summary>
	public static string GetCompRound( BaseMatchData.MatchCompDetail compDetail ) {
		if(string.IsNullOrEmpty( compDetail.roundName ) ) {
			return string.Empty;
		}
		if( compDetail.matchCount > 0 ) {
			return string.Format( Localization.Get("CompRound MatchCount"), Localization.Get( compDetail.roundName ), UtilTextFormat.FormatNumber( compDetail.matchCount ) );
		}
		return Localization.Get( compDetail.roundName );
	}

	/// <summary>
	/// The exact matches are tested before the prefix rule, so their fixed logos win. For example,
	/// "CAL123" gives "logo_comp_CAL1", "CAL" gives "logo_comp_CAL", and null or empty gives an
	/// empty string.
	/// </summary>
	public static string GetCompLogo( string compID ) {
		if(!string.IsNullOrEmpty(compID)) {
			if(compID.Equals(LOGO_FANTASISTA))	return LOGO_FANTASISTA;
			if(compID.Equals(ID_FRIENDLY))      return LOGO_DEFAULT;
			// IDs starting with "CAL" share one logo per first four characters; shorter IDs use
			// the ID itself.
			if(compID.Length>=4 && compID.StartsWith("CAL", System.StringComparison.Ordinal)) {
				return string.Format("logo_comp_{0}",compID.Substring(0,4));
			} else {
				return string.Format("logo_comp_{0}",compID);
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// LEAGUE appends the group rank, so "L1" with rank 2 gives "L1_2". CUP returns the ID
	/// unchanged, and AMATEUR ignores the ID. Any other type, including null, gives an empty
	/// string.
	/// </summary>
	public static string GetTrophyCode(string compID, string compType, int groupRank) {
		switch( compType ) {
		case "LEAGUE":
			return string.Format("{0}_{1}", compID, groupRank);
		case "CUP":
			return compID;
		case "AMATEUR":
			return "CAL";
		}
		return string.Empty;
	}

	/// <summary>
	/// Same "CAL" grouping as the logo, but with no null or empty check.
	/// </summary>
	public static string GetCompBanner(string compID) {
		// Callers must pass a non-null ID. For example, "CAL42" gives "banner_comp_CAL4".
		if(compID.Length>=4 && compID.StartsWith("CAL", System.StringComparison.Ordinal)) {
			return string.Format("banner_comp_{0}",compID.Substring(0,4));
		} else {
			return string.Format("banner_comp_{0}",compID);
		}
	}
	
	/// <summary>
	/// rank is zero-based, so 0 passes 1 to the suffix formatter. A negative rank means there is no
	/// rank and gives an empty string.
	/// </summary>
	public static string GetRankString(int rank) {
		if(rank<0)     return string.Empty;
		return UtilTextFormat.GetNumberWithSuffix(rank+1);
	}

	/// <summary>
	/// The bands are half-open, so 6.0 picks white. The Title, GrTop and GrBtm helpers repeat these
	/// thresholds, so a band change must be made in all four. NaN fails every comparison and falls
	/// through to blue.
	/// </summary>
	public static Color GetRatingColorBase( double rating, MatchData data ) {
		if (rating < 4.0) {
			return data.colorRatingRed;
		} else if (rating < 6.0) {
			return data.colorRatingYellow;
		} else if (rating < 8.0) {
			return data.colorRatingWhite;
		} else if (rating < 10.0) {
			return data.colorRatingGreen;
		} else {
			return data.colorRatingBlue;
		}
	}

	public static Color GetRatingColorTitle( double rating, MatchData data ) {
		if (rating < 4.0) {
			return data.colorRatingTitleRed;
		} else if (rating < 6.0) {
			return data.colorRatingTitleYellow;
		} else if (rating < 8.0) {
			return data.colorRatingTitleWhite;
		} else if (rating < 10.0) {
			return data.colorRatingTitleGreen;
		} else {
			return data.colorRatingTitleBlue;
		}
	}

	public static Color GetRatingColorGrTop( double rating, MatchData data ) {
		if (rating < 4.0) {
			return data.colorRatingTopRed;
		} else if (rating < 6.0) {
			return data.colorRatingTopYellow;
		} else if (rating < 8.0) {
			return data.colorRatingTopWhite;
		} else if (rating < 10.0) {
			return data.colorRatingTopGreen;
		} else {
			return data.colorRatingTopBlue;
		}
	}

	public static Color GetRatingColorGrBtm( double rating, MatchData data ) {
		if (rating < 4.0) {
			return data.colorRatingBtmRed;
		} else if (rating < 6.0) {
			return data.colorRatingBtmYellow;
		} else if (rating < 8.0) {
			return data.colorRatingBtmWhite;
		} else if (rating < 10.0) {
			return data.colorRatingBtmGreen;
		} else {
			return data.colorRatingBtmBlue;
		}
	}

	/// <summary>
	/// For example, 0.6 gives yellow and 0.9 gives green.
	/// </summary>
	public static Color GetConditionColor( double condition, MatchData data ) {
		if( condition < 0.25 ) {
			return data.colorConditionRed;
		} else if( condition < 0.50 ) {
			return data.colorConditionOrange;
		} else if( condition < 0.80f ) {
			return data.colorConditionYellow;
		} else {
			return data.colorConditionGreen;
		}
	}

	//------------------------------------------------------------
	// Formation Role name strings

	public static string[] GetRoleStrings( string formation ) {
		// Each known formation yields 16 labels: 11 field roles starting with the keeper, then 5
		// substitute slots. An unknown formation still returns 16 empty entries, so callers can
		// index the same range. A new array is built on every call.
		switch( formation ) {
		case "4-4-2":
			return new string[] { "gk", "cb", "cb", "wb", "wb", "mf", "mf", "mw", "mw", "st", "st",
				"subs", "subs", "subs", "subs", "subs" };
		case "3-4-3":
			return new string[] { "gk", "cb", "cb", "cb", "mf", "mf", "mw", "mw", "st", "st", "st",
				"subs", "subs", "subs", "subs", "subs" };
		case "3-5-2":
			return new string[] { "gk", "cb", "cb", "cb", "mf", "mf", "mf", "mw", "mw", "st", "st",
				"subs", "subs", "subs", "subs", "subs" }; 
		case "4-3-3":
			return new string[] { "gk", "cb", "cb", "wb", "wb", "mf", "mf", "mf", "st", "st", "st",
				"subs", "subs", "subs", "subs", "subs" };
		case "5-3-2":
			return new string[] { "gk", "cb", "cb", "cb", "wb", "wb", "mf", "mf", "mf", "st", "st",
				"subs", "subs", "subs", "subs", "subs" };
		case "5-4-1":
			return new string[] { "gk", "cb", "cb", "cb", "wb", "wb", "mf", "mf", "mw", "mw", "st",
				"subs", "subs", "subs", "subs", "subs" };
		default:
			return new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 
				string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 
				string.Empty };
		}
	}
	
	//------------------------------------------------------------
	// Formation Positions
	
	public static Vector3[] GetFormationPosition( string formation ) {
		// Each formation gives 11 points, the same count as the field roles in GetRoleStrings. The
		// keeper is first at y = -101. An unknown formation gives zero vectors instead of null.
		switch( formation ) {
		case "4-4-2":
			return new Vector3[] { new Vector3(   0f, -101f, 0f),
				new Vector3( -44f,  -42f, 0f),
				new Vector3(  44f,  -43f, 0f),
				new Vector3(-125f,  -25f, 0f),
				new Vector3( 125f,  -25f, 0f),
				new Vector3( -44f,   36f, 0f),
				new Vector3(  44f,   36f, 0f),
				new Vector3(-125f,   60f, 0f),
				new Vector3( 125f,   60f, 0f),
				new Vector3( -44f,  119f, 0f),
				new Vector3(  44f,  119f, 0f) };
		case "3-4-3":
			return new Vector3[] { new Vector3(   0f, -101f, 0f),
				new Vector3( -94f,  -36f, 0f),
				new Vector3(   0f,  -36f, 0f),
				new Vector3(  94f,  -36f, 0f),
				new Vector3( -44f,   38f, 0f),
				new Vector3(  44f,   38f, 0f),
				new Vector3(-125f,   52f, 0f),
				new Vector3( 125f,   52f, 0f),
				new Vector3( -81f,  115f, 0f),
				new Vector3(   0f,  124f, 0f),
				new Vector3(  81f,  115f, 0f) };
		case "3-5-2":
			return new Vector3[] { new Vector3(	  0f, -101f, 0f),
				new Vector3( -94f,  -36f, 0f),
				new Vector3(   0f,  -36f, 0f),
				new Vector3(  94f,  -36f, 0f),
				new Vector3( -72f,   33f, 0f),
				new Vector3(   0f,   52f, 0f),
				new Vector3(  72f,   33f, 0f),
				new Vector3(-141f,   61f, 0f),
				new Vector3( 141f,   61f, 0f),
				new Vector3( -44f,  119f, 0f),
				new Vector3(  44f,  119f, 0f) };
		case "4-3-3":
			return new Vector3[] { new Vector3(   0f, -101f, 0f),
				new Vector3( -44f,  -48f, 0f),
				new Vector3(  44f,  -48f, 0f),
				new Vector3(-125f,  -36f, 0f),
				new Vector3( 125f,  -36f, 0f),
				new Vector3( -81f,   45f, 0f),
				new Vector3(   0f,   30f, 0f),
				new Vector3(  91f,   45f, 0f),
				new Vector3( -81f,  115f, 0f),
				new Vector3(   0f,  124f, 0f),
				new Vector3(  81f,  115f, 0f) };
		case "5-3-2":
			return new Vector3[] { new Vector3(   0f, -101f, 0f),
				new Vector3( -74f,  -43f, 0f),
				new Vector3(   0f,  -43f, 0f),
				new Vector3(  74f,  -43f, 0f),
				new Vector3(-144f,  -25f, 0f),
				new Vector3( 144f,  -25f, 0f),
				new Vector3( -88f,   49f, 0f),
				new Vector3(   0f,   30f, 0f),
				new Vector3(  88f,   49f, 0f),
				new Vector3( -44f,  119f, 0f),
				new Vector3(  44f,  119f, 0f) };
		case "5-4-1":
			return new Vector3[] { new Vector3(   0f, -101f, 0f),
				new Vector3( -74f,  -37f, 0f),
				new Vector3(   0f,  -37f, 0f),
				new Vector3(  74f,  -37f, 0f),
				new Vector3(-144f,  -20f, 0f),
				new Vector3( 144f,  -20f, 0f),
				new Vector3( -44f,   45f, 0f),
				new Vector3(  44f,   45f, 0f),
				new Vector3(-110f,   78f, 0f),
				new Vector3( 110f,   78f, 0f),
				new Vector3(   0f,  125f, 0f) };
		default:
			return new Vector3[] { new Vector3(   0f,    0f, 0f), 
				new Vector3(   0f,    0f, 0f), 
				new Vector3(   0f,    0f, 0f), 
				new Vector3(   0f,    0f, 0f), 
				new Vector3(   0f,    0f, 0f), 
				new Vector3(   0f,    0f, 0f),
				new Vector3(   0f,    0f, 0f), 
				new Vector3(   0f,    0f, 0f), 
				new Vector3(   0f,    0f, 0f), 
				new Vector3(   0f,    0f, 0f), 
				new Vector3(   0f,    0f, 0f) };
		}
	}
	
	//------------------------------------------------------------
	// Formation Positions

	public static Vector3[] GetFormationPositionIntro( string formation ) {
		// This is a second set of 11 points per formation, with coordinates different from
		// GetFormationPosition. An unknown formation again gives zero vectors.
		switch( formation ) {
		case "4-4-2":
			return new Vector3[] { new Vector3(  29f, -147f, 0),
				new Vector3( -60f,  -88f, 0),
				new Vector3( 113f,  -88f, 0),
				new Vector3(-139f,  -51f, 0),
				new Vector3( 192f,  -51f, 0),
				new Vector3( -24f,   14f, 0),
				new Vector3(  82f,   14f, 0),
				new Vector3(-117f,   73f, 0),
				new Vector3( 181f,   73f, 0),
				new Vector3( -33f,  153f, 0),
				new Vector3(  90f,  153f, 0) };
		case "3-4-3":
			return new Vector3[] { new Vector3(  29f, -147f, 0),
				new Vector3(-100f,  -73f, 0),
				new Vector3(  28f,  -60f, 0),
				new Vector3( 156f,  -73f, 0),
				new Vector3( -27f,   31f, 0),
				new Vector3(  82f,   32f, 0),
				new Vector3(-138f,   58f, 0),
				new Vector3( 191f,   58f, 0),
				new Vector3( -84f,  159f, 0),
				new Vector3(  29f,  170f, 0),
				new Vector3( 139f,  159f, 0) };
		case "3-5-2":
			return new Vector3[] { new Vector3(  29f, -147f, 0),
				new Vector3(-100f,  -73f, 0),
				new Vector3(  28f,  -60f, 0),
				new Vector3( 156f,  -73f, 0),
				new Vector3( -53f,   27f, 0),
				new Vector3(  31f,   80f, 0),
				new Vector3( 111f,   20f, 0),
				new Vector3(-133f,   91f, 0),
				new Vector3( 191f,   91f, 0),
				new Vector3( -32f,  170f, 0),
				new Vector3(  87f,  168f, 0) };
		case "4-3-3":
			return new Vector3[] { new Vector3(  29f, -147f, 0),
				new Vector3( -60f,  -88f, 0),
				new Vector3( 113f,  -88f, 0),
				new Vector3(-139f,  -51f, 0),
				new Vector3( 192f,  -51f, 0),
				new Vector3( -82f,   56f, 0),
				new Vector3(  27f,   32f, 0),
				new Vector3( 136f,   56f, 0),
				new Vector3( -84f,  159f, 0),
				new Vector3(  29f,  170f, 0),
				new Vector3( 139f,  159f, 0) };
		case "5-3-2":
			return new Vector3[] { new Vector3(  29f, -147f, 0),
				new Vector3( -60f,  -88f, 0),
				new Vector3(  28f,  -30f, 0),
				new Vector3( 113f,  -88f, 0),
				new Vector3(-139f,  -51f, 0),
				new Vector3( 192f,  -51f, 0),
				new Vector3( -80f,   76f, 0),
				new Vector3(  30f,   75f, 0),
				new Vector3( 140f,   76f, 0),
				new Vector3( -36f,  182f, 0),
				new Vector3(  85f,  182f, 0) };
		case "5-4-1":
			return new Vector3[] { new Vector3(  29f, -147f, 0),
				new Vector3( -60f,  -88f, 0),
				new Vector3(  28f,  -30f, 0),
				new Vector3( 113f,  -88f, 0),
				new Vector3(-139f,  -51f, 0),
				new Vector3( 192f,  -51f, 0),
				new Vector3( -27f,   76f, 0),
				new Vector3(  84f,   75f, 0),
				new Vector3(-124f,  102f, 0),
				new Vector3( 181f,  102f, 0),
				new Vector3(  29f,  182f, 0) };
		default:
			return new Vector3[] { new Vector3(   0f,    0f, 0), 
				new Vector3(   0f,    0f, 0), 
				new Vector3(   0f,    0f, 0), 
				new Vector3(   0f,    0f, 0), 
				new Vector3(   0f,    0f, 0), 
				new Vector3(   0f,    0f, 0),
				new Vector3(   0f,    0f, 0), 
				new Vector3(   0f,    0f, 0), 
				new Vector3(   0f,    0f, 0), 
				new Vector3(   0f,    0f, 0), 
				new Vector3(   0f,    0f, 0) };
		}
	}

	//------------------------------------------------------------
	// Match time

	public static string GetMatchTime( MatchData data, int t, bool showSeconds ) {
		// The later thresholds are tested first, so the largest applicable injury subtraction
		// wins. When not extended, only injuryTime[0] is read. For example, with injuryTime[0] =
		// 100, t = 2500 drops to 2400, which is shown as 48.
		int time = t;
		if( data.extended && time>=5250+data.injuryTime[0]+data.injuryTime[1]+data.injuryTime[2] ) {
			// Extended Match第３延長以降
			time -= data.injuryTime[0]+data.injuryTime[1]+data.injuryTime[2];
		} else if( data.extended && time>=4500+data.injuryTime[0]+data.injuryTime[1] ) {
			// Extended Match第２延長以降
			time -= data.injuryTime[0]+data.injuryTime[1];
		} else if( time>=2250+data.injuryTime[0] ) {
			// Halftime or Regular Play
			time -= data.injuryTime[0];
		}
		int min = time/50;
		if(showSeconds) {
			// With 50 units per minute, each unit is 1.2 seconds, so the seconds run from 0 to 58.
			// For example, 2275 with no injury time shows 45:30.
			int sec = time%50*6/5;
			return string.Format( "{0:00}:{1:00}", min, sec );
		} else {
			return min.ToString("00");
		}
	}




	//------------------------------------------------------------
	// Fixture and matches

	public static int GetFixturePhase( int currTime, BaseCompetitionData.FixturesData fixture ) {

		// Use shorthand
		BaseSystemConfig conf = SystemConfig.GetInstance().config;
		// The timeline runs ts - start, ts - end, ts, ts + liveend. With ts = 10000, start = 3600,
		// end = 600 and liveend = 7200: time 5000 is next match, 7000 is preparation, 9500 is
		// wait, 12000 is live, and 17200 or later is updated.
		int start	= conf.confPreMatch.start;
		int end		= conf.confPreMatch.end;
		int liveend	= conf.confPreMatch.liveend;

		int ts = fixture.timestamp;
		if( currTime<(ts-start) ) {
			return PHASE_NEXTMATCH;
		}
		if( currTime<(ts-end) ) {
			return PHASE_PREPARATION;
		}
		if( currTime<ts ) {
			return PHASE_WAIT;
		}
		// Live
		if( currTime<(ts+liveend) ) {
			// Once the current time passes ts with live still unset, the fixture is preparing
			// within postponePrepare of ts and postponed after that. For example, with
			// postponePrepare = 900, time 10500 is preparing and 11000 is postponed.
			if( fixture.live<=LIVE_NONE ) {
				int waitTime = conf.confPreMatch.postponePrepare;
				if( currTime<ts+waitTime ) {
					return PHASE_PREPARING;	// Prepare for postpone
				} else {
					return PHASE_POSTPONED;	// Is postponed
				}
			}
			return PHASE_LIVE;
		}
		// Match Concluded
		return PHASE_UPDATED;
	}

	public static int GetFixtureNext( int currTime, int phase, BaseCompetitionData.FixturesData fixture ) {

		// Use shorthand
		BaseSystemConfig conf = SystemConfig.GetInstance().config;
		int start	= conf.confPreMatch.start;
		int end		= conf.confPreMatch.end;
		int liveend	= conf.confPreMatch.liveend;

		int ts = fixture.timestamp;
		// Returns the next time the caller should recheck the fixture. PHASE_UPDATED and unknown
		// phases give -1.
		switch( phase ) {
		case PHASE_NEXTMATCH:
			return ts-start;
		case PHASE_PREPARATION:
			int t1 = ts-end;
			// Preparation ends early if the press conference getter's next update comes before ts
			// - end.
			int t2 = PressConferenceGetter.GetInstance().nextUpdateTime();
			if(t2<t1) t1 = t2;
			return t1;
		case PHASE_WAIT:
			return ts;
		case PHASE_PREPARING:
			// The loop steps from ts to the first multiple strictly after currTime. For example,
			// ts = 10000, postponeCheck = 300 and currTime = 10450 give 10600. postponeCheck must
			// be positive.
			int wait = conf.confPreMatch.postponeCheck;
			int timestamp = ts;
			while(timestamp<=currTime) {
				timestamp += wait;
			}
			return timestamp;
		case PHASE_LIVE:
		case PHASE_POSTPONED:
			return ts+liveend;
		}
		return -1;
	}
	
	public static int[] GetFixtureRange( int currTime, int phase, BaseCompetitionData.FixturesData fixture ) {
		
		// Use shorthand
		BaseSystemConfig conf = SystemConfig.GetInstance().config;
		int start	= conf.confPreMatch.start;
		int end		= conf.confPreMatch.end;
		int liveend	= conf.confPreMatch.liveend;
		
		int ts = fixture.timestamp;
		// Returns [from, to] for the phase, with -1 as an open start. PHASE_UPDATED and unknown
		// phases give null, so callers must check for it.
		switch( phase ) {
		case PHASE_NEXTMATCH:
			return new int[]{-1, ts-start};
		case PHASE_PREPARATION:
			return new int[]{ts-start, ts-end};
		case PHASE_WAIT:
			return new int[]{ts-end, ts};
		case PHASE_LIVE:
		case PHASE_PREPARING:
		case PHASE_POSTPONED:
			return new int[]{ts, ts+liveend};
		}
		return null;
	}

	//------------------------------------------------------------
	// Fixtures List Update time
	
	public static int GetNextUpdateTime( int currTime, IEnumerable<BaseCompetitionData.FixturesData> fixturesList ) {
		int nextUpdateTime = int.MaxValue;
		foreach(BaseCompetitionData.FixturesData fixture in fixturesList) {
			int phase = GetFixturePhase(currTime, fixture);
			// A single preparing or postponed fixture ends the scan and schedules a refresh
			// getterDelayPostpone after now.
			if(phase==PHASE_PREPARING || phase==PHASE_POSTPONED) {
				int delay = SystemConfig.GetInstance().config.confPreMatch.getterDelayPostpone;
				return currTime+delay;
			}
			int update = GetNextUpdateTimeSingle(fixture);
			// Only update times strictly after currTime count. An empty list, or one with no
			// future update, gives int.MaxValue.
			if( (update>currTime) && (update<nextUpdateTime) ) {
				nextUpdateTime = update;
			}
		}
		return nextUpdateTime;
	}
	
	public static int GetNextUpdateTimeSingle( BaseCompetitionData.FixturesData fixture ) {

		int liveend	= SystemConfig.GetInstance().config.confPreMatch.liveend;
		int delay	= SystemConfig.GetInstance().config.confPreMatch.getterDelayGeneral;
		
		int timestamp = int.MaxValue;
		// For example, ts = 10000, delay = 60 and liveend = 7200 give 10060 before the match and
		// 17260 while live. Any other live value keeps int.MaxValue.
		switch(fixture.live) {
		case LIVE_NONE: // Pre-Match
			timestamp = fixture.timestamp+delay;
			break;
		case LIVE_ACTIVE: // Live
			timestamp = fixture.timestamp+liveend+delay;
			break;
		case LIVE_UPDATED: // Past Match
			timestamp = int.MaxValue;
			break;
		}
		return timestamp;
	}
	
}
