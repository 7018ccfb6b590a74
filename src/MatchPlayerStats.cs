/*
 * Keeps per-slot match state for both 16-slot lineups (card or injury state, condition,
 * substitution state and time, rating, goals, active flag) plus the performance figures of the
 * slot that data.isActivePlayer marks, and mirrors all of it onto a statistics popup. The
 * constructor seeds the arrays from MatchData. bindView clones one row per slot from a template,
 * and from then on the changes reach the UI. Match events (addStatistic, setMOM, setMOM2,
 * endMatch) write to the arrays and clear the updated flag. updatePlayerStatistic redraws every
 * row only when a view is bound and that flag is clear. releaseBind drops all view references
 * while the array state stays.
 */
using UnityEngine;

public class MatchPlayerStats {
	/// <summary>
	/// Card and injury codes add together: yellow 1, red 2, injury 4. An injured player (4) who is
	/// then booked becomes 5, CSTATE_INJURY_YELLOW. Two yellow events sum to 2, the same value as
	/// CSTATE_RED. A sum outside 1..7 matches no icon case in updatePlayerObject.
	/// </summary>
	const int CSTATE_NONE = 0;
	const int CSTATE_YELLOW = 1;
	const int CSTATE_RED = 2;
	const int CSTATE_YELLOWRED = 3;
	const int CSTATE_INJURY = 4;
	const int CSTATE_INJURY_YELLOW = 5;
	const int CSTATE_INJURY_RED = 6;
	const int CSTATE_INJURY_YELLOWRED = 7;
	
	
	const int SUBSTATE_NONE = 0;
	const int SUBSTATE_IN = 1;
	const int SUBSTATE_OUT = 2;
	
	/// <summary>
	/// addStatistic compares sData[0] with this value; any other value takes the away branch.
	/// </summary>
	const int CLUB_HOME = 0;
	
	/// <summary>
	/// Event type codes handled by addStatistic. A type not listed here falls through its switch
	/// and only marks the slot for redraw.
	/// </summary>
	const int EVENT_GOAL = 0;
	const int EVENT_YELLOW = 1;
	const int EVENT_RED = 2;
	const int EVENT_INJURY = 3;
	const int EVENT_SUBS = 5;
	
	MatchData data;
	
	/// <summary>
	/// Figures for the marked player's performance block. Only endMatch fills the counts.
	/// addStatistic and updatePlayerRating change only playerRating.
	/// </summary>
	public int playerSaves = 0;
	public int playerPasses = 0;
	public int playerShots = 0;
	public int playerTackles = 0;
	public int playerFoul = 0;
	public int playerAssist = 0;
	public double playerRating = 0;

	/// <summary>
	/// Each array is indexed by lineup slot 0..15, in the same order as data.lineupHome/lineupAway.
	/// Condition is a 0..1 fill fraction, and a negative value means "no data" and hides the bar.
	/// </summary>
	public int[] homeCStat = null;
	public int[] awayCStat = null;
	public float[] homeCondition = null;
	public float[] awayCondition = null;
	public int[] homeSubsState = null;
	public int[] awaySubsState = null;
	public string[] homeSubsTime = null;
	public string[] awaySubsTime = null;
	public double[] homeRating = null;
	public double[] awayRating = null;
	public int[] homeGoal = null;
	public int[] awayGoal = null;
	public bool[] homeActive = null;
	public bool[] awayActive = null;
	
	/// <summary>
	/// These references are null until bindView runs and again after releaseBind. Every method that
	/// writes to them checks binded first, except setDefaultPerformance, which bindView alone
	/// calls.
	/// </summary>
	UILabel performanceName;
	UILabel performanceSaves;
	UILabel performancePasses;
	UILabel performanceShots;
	UILabel performanceTackles;
	UILabel performanceFoul;
	UILabel performanceAssist;
	UILabel performanceRating;

	GameObject[] homePlayer;
	GameObject[] awayPlayer;
	
	/// <summary>
	/// updated == false means the arrays changed since the last redraw. binded says whether the row
	/// and label references are live.
	/// </summary>
	bool updated = true;
	bool binded = false;
	
	/// <summary>
	/// Slot index of the man of the match in each lineup; -1 means none.
	/// </summary>
	int homeMOM = -1;
	int awayMOM = -1;
	
	/// <summary>
	/// Colours are read from UtilColor once here and reused for every highlight.
	/// </summary>
	Color sigYou;
	Color sigMom;
	Color hlgYou;
	Color hlgMom;
	Color lblYou;
	Color lblMom;
	
	/// <summary>
	/// Precondition: data.lineupHome and data.lineupAway hold at least 16 ids. A player listed in
	/// the matching injury dictionary starts as CSTATE_INJURY. Slots 0..10 start active as the
	/// starting eleven.
	/// </summary>
	public MatchPlayerStats(MatchData mData) {
		UtilColor ucolor = UtilColor.GetInstance();
		sigYou = ucolor.colorMatchStatSigYou;
		sigMom = ucolor.colorMatchStatSigMom;
		hlgYou = ucolor.colorMatchStatHlgYou;
		hlgMom = ucolor.colorMatchStatHlgMom;
		lblYou = ucolor.colorMatchStatLblYou;
		lblMom = ucolor.colorMatchStatLblMom;
		data = mData;
		updated = true;
		binded = false;
		
		playerSaves = 0;
		playerPasses = 0;
		playerShots = 0;
		playerTackles = 0;
		playerFoul = 0;
		playerAssist = 0;
		playerRating = 0;
		
		homeCStat = new int[16];
		awayCStat = new int[16];
		homeCondition = new float[16];
		awayCondition = new float[16];
		homeSubsState = new int[16];
		awaySubsState = new int[16];
		homeSubsTime = new string[16];
		awaySubsTime = new string[16];
		homeRating = new double[16];
		awayRating = new double[16];
		homeGoal = new int[16];
		awayGoal = new int[16];
		homeActive = new bool[16];
		awayActive = new bool[16];
		binded = false;
		
		homeMOM = -1;
		awayMOM = -1;
		 
		string plrId;
		for( int i = 0; i < 16; i++){
			homeCStat[i] = CSTATE_NONE;
			awayCStat[i] = CSTATE_NONE;
			plrId = data.lineupHome[i];
			if( data.playerInjuryHome.ContainsKey(plrId)){
				homeCStat[i] = CSTATE_INJURY;
			}
			plrId = data.lineupAway[i];
			if( data.playerInjuryAway.ContainsKey(plrId)){
				awayCStat[i] = CSTATE_INJURY;
			}

			// -1 keeps every condition bar hidden until endMatch supplies real values.
			homeCondition[i] = -1.0f;
			awayCondition[i] = -1.0f;
			homeSubsState[i] = SUBSTATE_NONE;
			awaySubsState[i] = SUBSTATE_NONE;
			homeRating[i] = 0;
			awayRating[i] = 0;
			homeGoal[i] = 0;
			awayGoal[i] = 0;
			homeActive[i] = i < 11 ? true : false;
			awayActive[i] = i < 11 ? true : false;
		}
	}
	
	/// <summary>
	/// Only the view references are cleared. Later toggles and stat changes still update the
	/// arrays, and a new bindView redraws from them.
	/// </summary>
	public void releaseBind() {
		
		binded = false;
		
		performanceName = null;
		performanceSaves = null;
		performancePasses = null;
		performanceShots = null;
		performanceTackles = null;
		performanceFoul = null;
		performanceAssist = null;
		performanceRating = null;
		homePlayer = null;
		awayPlayer = null;
	}

	/// <summary>
	/// Needs a popup whose template row is still present, because the template is destroyed and
	/// nulled after cloning, so a second call on the same popup has nothing to clone. The "None"
	/// name set first stays if no marked slot qualifies.
	/// </summary>
	public void bindView(MatchStatisticsPopupObject popupContent) {
		binded = true;
		MatchPlayerStatsView playerStatsView = popupContent.playerStatsView;
		Transform playerContainer = playerStatsView.containerPlayer;
		performanceName = playerStatsView.labelPerformanceName;
		performanceSaves = playerStatsView.labelPerformanceSaves;
		performancePasses = playerStatsView.labelPerformancePasses;
		performanceShots = playerStatsView.labelPerformanceShots;
		performanceTackles = playerStatsView.labelPerformanceTackles;
		performanceFoul = playerStatsView.labelPerformanceFoul;
		performanceAssist = playerStatsView.labelPerformanceAssists;
		performanceRating = playerStatsView.labelPerformanceRating;
		performanceName.text = Localization.Get("0000 General - None");
		
		homePlayer = new GameObject[16];
		awayPlayer = new GameObject[16];
		bool defaultTagIsSet = false;
		for( int i = 0; i < 16; i++) {
		    // home
			GameObject homeObj = UtilGeneral.ShowPrefab(playerStatsView.blockPlayerRatingView.gameObject,playerContainer,new Vector3(-224f,i*-50,0));
			MatchBlockPlayerRatingView homeView = homeObj.GetComponent<MatchBlockPlayerRatingView>();
			homeView.labelNumber.text = UtilTextFormat.FormatNumber((long)data.shirtNumberHome[i]);
			homeView.labelName.text = data.matchNameHome[i];
			homePlayer[i] = homeObj;
			homeObj.SetActive(true);
			
			// away
			GameObject awayObj = UtilGeneral.ShowPrefab(playerStatsView.blockPlayerRatingView.gameObject,playerContainer,new Vector3(224f,i*-50,0));
			MatchBlockPlayerRatingView awayView = awayObj.GetComponent<MatchBlockPlayerRatingView>();
			awayView.labelNumber.text = UtilTextFormat.FormatNumber((long)data.shirtNumberAway[i]);
			awayView.labelName.text = data.matchNameAway[i];
			awayPlayer[i] = awayObj;
			awayObj.SetActive(true);
			
			// highlight performance
			bool isYou = false;
			MatchBlockPlayerRatingView youView = null;
			// A marked slot always gets the "You" highlight, but its name goes into the
			// performance block only if it is a starter or currently active. A marked bench slot
			// therefore leaves the defaults.
			if( data.isActivePlayer(0,i)) {
				if(i < 11 || homeActive[i]) {
					defaultTagIsSet = true;
					performanceName.text = data.matchNameHome[i];
				}
				isYou = true;
				youView = homeView;
			}else
			if( data.isActivePlayer(1,i)) {
				if(i < 11 || awayActive[i]) {
					defaultTagIsSet = true;
					performanceName.text = data.matchNameAway[i];
				}
				isYou = true;
				youView = awayView;
			}
			
			if( isYou) {
				youView.spriteSignature.gameObject.SetActive(true);
				youView.spriteSignature.color = sigYou;
				youView.spriteHighlight.gameObject.SetActive(true);
				youView.spriteHighlight.color = hlgYou;
				youView.labelPlayer.gameObject.SetActive(true);
				youView.labelPlayer.text = Localization.Get("1012 Stats - You");
				youView.labelPlayer.color = lblYou;
			}
			
			// Colours each name as enabled or disabled from the current active flags. These are
			// the same flags that the constructor or earlier events set.
			toggleHome(i,homeActive[i]);
			toggleAway(i,awayActive[i]);
		}
		
		GameObject.Destroy(playerStatsView.blockPlayerRatingView.gameObject);
		playerStatsView.blockPlayerRatingView = null;
		
		if(defaultTagIsSet) {
			setPerformance();
		}else{
			setDefaultPerformance();
		}
		
		// Clears updated so that the next updatePlayerStatistic draws the cloned rows' state.
		setAllStat();
		
		// 800 matches 16 rows at 50 units each. The collider and scroll view are then refreshed to
		// the new size.
		playerContainer.GetComponent<UIWidget>().height = 800;
		NGUITools.UpdateWidgetCollider(playerContainer.gameObject);
		playerContainer.parent.GetComponent<UIScrollView>().UpdateScrollbars(true);
		playerContainer.parent.GetComponent<UIScrollView>().UpdatePosition();
	}
	
	/// <summary>
	/// The flag is stored even when unbound, so bindView can colour the row later.
	/// </summary>
	public void toggleHome(int idx, bool enable) {
		if( binded) {
			Color labelColor = enable ? data.colorEnable : data.colorDisable;
			homePlayer[idx].GetComponent<MatchBlockPlayerRatingView>().labelName.color = labelColor;
		}
		homeActive[idx] = enable;
	}
	
	public void toggleAway(int idx, bool enable) {
		if( binded) {
			Color labelColor = enable ? data.colorEnable : data.colorDisable;
			awayPlayer[idx].GetComponent<MatchBlockPlayerRatingView>().labelName.color = labelColor;
		}
		awayActive[idx] = enable;
	}
	
	public void setAllStat() {
		updated = false;
	}
	
	/// <summary>
	/// If both indices are set, the home slot wins. For the user, the highlight uses the signature
	/// colour sigYou rather than hlgYou.
	/// </summary>
	void updateMOM() {
		if( binded) {
			if( homeMOM != -1 || awayMOM != -1) {
				GameObject momObj = null;
				bool isYou = false;
				if(homeMOM != -1) {
					momObj = homePlayer[homeMOM];
					isYou = data.lineupHome[homeMOM].Equals(data.userId);
				}else
				if(awayMOM != -1) {
					momObj = awayPlayer[awayMOM];
					isYou = data.lineupAway[awayMOM].Equals(data.userId);
				}
				MatchBlockPlayerRatingView momView = momObj.GetComponent<MatchBlockPlayerRatingView>();
				momView.iconMoM.SetActive(true);
				momView.spriteSignature.gameObject.SetActive(true);
				momView.spriteHighlight.gameObject.SetActive(true);
				momView.labelPlayer.gameObject.SetActive(true);
				if( isYou){
					momView.spriteSignature.color = sigYou;
					momView.spriteHighlight.color = sigYou;
					momView.labelPlayer.text = Localization.Get("1012 Stats - You");
					momView.labelPlayer.color = lblYou;
				}else{
					momView.spriteSignature.color = sigMom;
					momView.spriteHighlight.color = hlgMom;
					momView.labelPlayer.text = Localization.Get("1012 Stats - Mom");
					momView.labelPlayer.color = lblMom;
				}
			}
		}
	}
	
	/// <summary>
	/// clubId 0 means home, any other value means away. IndexOf returns -1 for an unknown id, which
	/// leaves that side without a man of the match. Setting one side does not reset the other.
	/// </summary>
	public void setMOM(BaseMatchData.MatchMomData momData) {
		if( momData != null) {
			if(momData.clubId == 0){
				int idx = data.lineupHome.IndexOf(momData.userId);
				homeMOM = idx;
			}else{
				int idx = data.lineupAway.IndexOf(momData.userId);
				awayMOM = idx;
			}
			updated = false;
		}
	}

	/// <summary>
	/// Checks home before away. An id found in neither leaves both indices unchanged, yet the rows
	/// are still marked for redraw.
	/// </summary>
	public void setMOM2(string mom) {
		if(data.lineupHome.Contains(mom)) {
			int idx = data.lineupHome.IndexOf(mom);
			homeMOM = idx;
		}else if(data.lineupAway.Contains(mom)) {
			int idx = data.lineupAway.IndexOf(mom);
			awayMOM = idx;
		}
		updated = false;
	}

	/// <summary>
	/// Rows are redrawn first and the MoM overlay after, so the MoM highlight is applied on top of
	/// each row's refreshed state.
	/// </summary>
	public void updatePlayerStatistic() {
		if(binded && !updated) {
			for( int i = 0; i < 16; i++) {
				updateHome(i);
				updateAway(i);
			}
			updateMOM();
			updated = true;
		}
	}
	
	/// <summary>
	/// idx is ignored; any change simply marks every row for the next full redraw.
	/// </summary>
	public void setHomePlayerStat(int idx) {
		updated = false;
	}
	
	public void setAwayPlayerStat(int idx) {
		updated = false;
	}
	
	/// <summary>
	/// Requires a bound view, because homePlayer is null before bindView and after releaseBind.
	/// </summary>
	public void updateHome(int idx) {
		updatePlayerObject(idx,
		                   homePlayer[idx],
		                   homeCStat,
		                   homeCondition,
		                   homeSubsState,
		                   homeSubsTime,
		                   homeRating,
		                   homeGoal
		                   );
	}
	
	public void updateAway(int idx) {
		updatePlayerObject(idx,
		                   awayPlayer[idx],
		                   awayCStat,
		                   awayCondition,
		                   awaySubsState,
		                   awaySubsTime,
		                   awayRating,
		                   awayGoal
		                   );
	}
	
	void setDefaultPerformance(){
		performanceSaves.text = Localization.Get("0000 General - None");
		performancePasses.text = Localization.Get("0000 General - None");
		performanceShots.text = Localization.Get("0000 General - None");
		performanceTackles.text = Localization.Get("0000 General - None");
		performanceFoul.text = Localization.Get("0000 General - None");
		performanceAssist.text = Localization.Get("0000 General - None");
		performanceRating.text = Localization.Get("0000 General - None");
	}

	/// <summary>
	/// applyGradient is switched off so that the plain colour from GetRatingColorTitle shows.
	/// </summary>
	public void setPerformance() {
		if( binded) {
			performanceSaves.text =  UtilTextFormat.FormatNumber((long)playerSaves);
			performancePasses.text = UtilTextFormat.FormatNumber((long)playerPasses);
			performanceShots.text =  UtilTextFormat.FormatNumber((long)playerShots);
			performanceTackles.text = UtilTextFormat.FormatNumber((long)playerTackles);
			performanceFoul.text =  UtilTextFormat.FormatNumber((long)playerFoul);
			performanceAssist.text = UtilTextFormat.FormatNumber((long)playerAssist);
			
			performanceRating.text = UtilTextFormat.FormatNumber((object)playerRating, "n1");
			performanceRating.applyGradient = false;
			performanceRating.color = UtilCompetition.GetRatingColorTitle(playerRating,data);
		}
	}

	/// <summary>
	/// sData[0] is the club, sData[1] a member index that GetArrayIndex maps to a lineup slot, and
	/// for substitutions sData[2] is the incoming member. Example: a yellow card for home slot 4
	/// moves homeCStat[4] from 0 to 1.
	/// </summary>
	public void addStatistic(int type, int[] sData, int turn) {
		int idx = -1;
		if(sData[0] == CLUB_HOME){
			idx = UtilGeneral.GetArrayIndex(data.memberIndexHome,sData[1]);
			switch(type) {
			case EVENT_GOAL:
				homeGoal[idx]++;
				break;
			case EVENT_YELLOW:
				homeCStat[idx] += CSTATE_YELLOW;
				break;
			case EVENT_INJURY:
				homeCStat[idx] += CSTATE_INJURY;
				break;
			case EVENT_RED:
				homeCStat[idx] += CSTATE_RED;
				break;
			// Here idx is the player who goes off and idxIn is the player who comes on. Both get
			// the same formatted match-time text.
			case EVENT_SUBS:
				int idxIn = UtilGeneral.GetArrayIndex(data.memberIndexHome,sData[2]);
				homeSubsState[idx] = SUBSTATE_OUT;
				homeSubsState[idxIn] = SUBSTATE_IN;
				string timeStr = UtilCompetition.GetMatchTime(data,turn,false);
				homeSubsTime[idx] = string.Format(Localization.Get("1012 Stats - Time"),timeStr);
				homeSubsTime[idxIn] = string.Format(Localization.Get("1012 Stats - Time"),timeStr);
				// A player coming on starts at rating 6.0, and the rows are recoloured so the
				// outgoing name dims and the incoming name lights up.
				homeRating[idxIn] = 6.0f;
				toggleHome(idx,false);
				toggleHome(idxIn,true);
				setHomePlayerStat(idxIn);
				
				// If the incoming player is the marked one, the performance block switches to them
				// with rating 6.0.
				if(data.isActivePlayer(0,idxIn)) {
					setPerformanceName(data.matchNameHome[idxIn]);
					playerRating = 6.0f;
					setPerformance();
				}
				break;
			}
			// Marks the rows dirty for every event type, including types that no case handles.
			setHomePlayerStat(idx);
		}else{
			idx = UtilGeneral.GetArrayIndex(data.memberIndexAway,sData[1]);
			switch(type) {
			case EVENT_GOAL:
				awayGoal[idx]++;
				break;
			case EVENT_YELLOW:
				awayCStat[idx] += CSTATE_YELLOW;
				break;
			case EVENT_INJURY:
				awayCStat[idx] += CSTATE_INJURY;
				break;
			case EVENT_RED:
				awayCStat[idx] += CSTATE_RED;
				break;
			case EVENT_SUBS:
				int idxIn = UtilGeneral.GetArrayIndex(data.memberIndexAway,sData[2]);
				awaySubsState[idx] = SUBSTATE_OUT;
				awaySubsState[idxIn] = SUBSTATE_IN;
				string timeStr = UtilCompetition.GetMatchTime(data,turn,false);
				awaySubsTime[idx] = string.Format(Localization.Get("1012 Stats - Time"),timeStr);
				awaySubsTime[idxIn] = string.Format(Localization.Get("1012 Stats - Time"),timeStr);
				awayRating[idxIn] = 6.0f;
				toggleAway(idx,false);
				toggleAway(idxIn,true);
				setAwayPlayerStat(idxIn);
				
				if(data.isActivePlayer(1,idxIn)) {
					setPerformanceName(data.matchNameAway[idxIn]);
					playerRating = 6.0f;
					setPerformance();
				}
				break;
			}
			setAwayPlayerStat(idx);
		}
	}

	/// <summary>
	/// Scans the slots in order and, at each index, checks home before away. It takes the first
	/// positive rating from ratingData[0] that belongs to the marked player. The local updated
	/// hides the field of the same name, so rows are not marked for redraw here.
	/// </summary>
	public void updatePlayerRating() {
		bool updated = false;
		for(int i = 0; i < 16; ++i) {
			if( data.ratingData[0].ratingHome[i] > 0 && data.isActivePlayer(0,i)){
				playerRating = data.ratingData[0].ratingHome[i];
				updated = true;
				break;
			}
			if( data.ratingData[0].ratingAway[i] > 0 && data.isActivePlayer(1,i)){
				playerRating = data.ratingData[0].ratingAway[i];
				updated = true;
				break;
			}
		}
		if(updated)
			setPerformance();
	}
	
	/// <summary>
	/// Replaces every slot's state with the final endData values. Condition arrives as a
	/// percentage, so 75 becomes 0.75.
	/// </summary>
	public void endMatch(){
		for(int i = 0; i < 16; i++){
			homeCStat[i] = data.endData.homePlayerStat[i].cstate;
			homeCondition[i] = ((float)data.endData.homePlayerStat[i].condition)/100.0f;
			homeSubsState[i] = data.endData.homePlayerStat[i].subState;
			homeSubsTime[i] = data.endData.homePlayerStat[i].subTime;
			homeRating[i] = data.endData.homePlayerStat[i].rating;
			homeGoal[i] = data.endData.homePlayerStat[i].goalCount;

			// Active is "starter" XOR "substituted". A starter who went off ends inactive, a bench
			// player who came on ends active, an unchanged starter stays active and an unused
			// bench player stays inactive.
			toggleHome(i,(i < 11) != (homeSubsState[i] != SUBSTATE_NONE));

			awayCStat[i] = data.endData.awayPlayerStat[i].cstate;
			awayCondition[i] = ((float)data.endData.awayPlayerStat[i].condition)/100.0f;
			awaySubsState[i] = data.endData.awayPlayerStat[i].subState;
			awaySubsTime[i] = data.endData.awayPlayerStat[i].subTime;
			awayRating[i] = data.endData.awayPlayerStat[i].rating;
			awayGoal[i] = data.endData.awayPlayerStat[i].goalCount;

			toggleAway(i,(i < 11) != (awaySubsState[i] != SUBSTATE_NONE));
			
			// Only the marked slot fills the performance block, including its name and all six
			// counts.
			if(data.isActivePlayer(0,i)) {
				setPerformanceName(data.endData.homePlayerStat[i].name);
				playerSaves = data.endData.homePlayerStat[i].save;
				playerPasses = data.endData.homePlayerStat[i].pass;
				playerShots = data.endData.homePlayerStat[i].shot;
				playerTackles = data.endData.homePlayerStat[i].tackle;
				playerFoul = data.endData.homePlayerStat[i].foul;
				playerAssist = data.endData.homePlayerStat[i].assist;
				playerRating = data.endData.homePlayerStat[i].rating;
				setPerformance();
			}else
			if(data.isActivePlayer(1,i)) {
				setPerformanceName(data.endData.awayPlayerStat[i].name);
				playerSaves = data.endData.awayPlayerStat[i].save;
				playerPasses = data.endData.awayPlayerStat[i].pass;
				playerShots = data.endData.awayPlayerStat[i].shot;
				playerTackles = data.endData.awayPlayerStat[i].tackle;
				playerFoul = data.endData.awayPlayerStat[i].foul;
				playerAssist = data.endData.awayPlayerStat[i].assist;
				playerRating = data.endData.awayPlayerStat[i].rating;
				setPerformance();
			}
		}
		
		// Sets the man of the match from data.mom, then forces an immediate redraw (a no-op when
		// unbound).
		setMOM2(data.mom);
		updated = false;
		updatePlayerStatistic();
	}
	
	void setPerformanceName(string name) {
		if(binded) {
			performanceName.text = name;
		}
	}
	
	/// <summary>
	/// Redraws one row from the given side's arrays.
	/// </summary>
	void updatePlayerObject(int idx,
	                        GameObject playerObject,
	                        int[] cState,
	                        float[] condition,
	                        int[] subsState,
	                        string[] subsTime,
	                        double[] rating,
	                        int[] goals
	                        ) {
		MatchBlockPlayerRatingView playerView = playerObject.GetComponent<MatchBlockPlayerRatingView>();
		if(cState[idx] == CSTATE_NONE) {
			playerView.iconEvent.SetActive(false);
		}else{
			string spriteIcon = string.Empty;
			switch(cState[idx]) {
			case CSTATE_YELLOW:
				spriteIcon = "match_icon_yellow_card";
				break;
			case CSTATE_RED:
				spriteIcon = "match_icon_red_card_01";
				break;
			case CSTATE_YELLOWRED:
				spriteIcon = "match_icon_accumulation_card_01";
				break;
			case CSTATE_INJURY:
				spriteIcon = "match_icon_injury_01";
				break;
			case CSTATE_INJURY_YELLOW:
				spriteIcon = "match_icon_injury_02";
				break;
			case CSTATE_INJURY_RED:
				spriteIcon = "match_icon_injury_03";
				break;
			case CSTATE_INJURY_YELLOWRED:
				spriteIcon = "match_icon_injury_04";
				break;
			}
			playerView.iconEvent.SetActive(true);
			playerView.iconEvent.GetComponent<UISprite>().spriteName = spriteIcon;
		}
		
		// A negative condition (the constructor's -1) hides the bar; otherwise the fill fraction
		// and its colour are both set from the value.
		if(condition[idx] < 0) {
			playerView.progressBar.SetActive(false);
		}else{
			playerView.progressBar.SetActive(true);
			playerView.spriteProgressBarForeground.fillAmount = condition[idx];
			playerView.spriteProgressBarForeground.color = UtilCompetition.GetConditionColor(condition[idx],data);
		}
		
		// A state other than IN or OUT still shows the time and the icon but keeps the previous
		// sprite.
		if(subsState[idx] == SUBSTATE_NONE) {
			playerView.iconSubs.SetActive(false);
			playerView.labelSubsTime.text = string.Empty;
		}else{
			playerView.iconSubs.SetActive(true);
			playerView.labelSubsTime.text = subsTime[idx];
			if(subsState[idx] == SUBSTATE_IN) {
				playerView.iconSubs.GetComponent<UISprite>().spriteName = "match_icon_subs_in_01";
			}else{
				if(subsState[idx] == SUBSTATE_OUT) {
					playerView.iconSubs.GetComponent<UISprite>().spriteName = "match_icon_subs_out_01";
				}
			}
		}
		
		// A zero rating or zero goal count leaves the text blank instead of showing "0".
		if(rating[idx] == 0) {
			playerView.labelRating.text =  string.Empty;
		}else{
			playerView.labelRating.text = UtilTextFormat.FormatNumber((object)rating[idx], "n1");
			playerView.labelRating.color = UtilCompetition.GetRatingColorBase(rating[idx],data);
		}
		
		if(goals[idx] == 0) {
			playerView.labelGoals.text = string.Empty;
		}else{
			playerView.labelGoals.text =  UtilTextFormat.FormatNumber((long)goals[idx]);
		}
	}
}
