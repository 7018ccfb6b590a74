/*
 * Holds the live state of a match screen (11 home and 11 away player positions, the ball position,
 * score, penalty score, round and clock) and writes it into the NGUI header and field widgets. The
 * constructor takes the first entry of each MatchData position track. bindView must run next,
 * because the update methods write to labels and button objects that it captures. After that,
 * updateKancingPosition places the buttons whenever positionUpdated is false. setTime, the score,
 * substitution, red-card and injury methods change single widgets as match events arrive, and
 * endMatch overwrites the header with the final result data.
 */
using UnityEngine;

public class MatchField {

	/// <summary>
	/// updateKancingPosition multiplies data coordinates by this value; bindView places the buttons
	/// at the unscaled positions.
	/// </summary>
	private const float FIELD_SCALE = 1.288f;

	private MatchData data;

	public Vector3[] positionHome;
	public Vector3[] positionAway;
	public Vector3 positionBall;
	public float[][] currMoveHome;
	public float[][] currMoveAway;
	public float[] currMoveBall;

	private int scoreHome;
	private int scoreAway;
	private int penaltyScoreHome;
	private int penaltyScoreAway;
	/// <summary>
	/// Runs from 1 to 5; setTime and endMatch set it, and 5 is the penalty round, which also shows
	/// penaltyObject.
	/// </summary>
	private int round;
	private string time;

	private UILabel scoreLabel;
	private UILabel roundLabel;
	private UILabel timeLabel;
	private UILabel penaltyHomeLabel;
	private UILabel penaltyAwayLabel;

	/// <summary>
	/// Field buttons indexed by lineup slot 0–10; slot 0 gets the keeper colours. redCard can swap
	/// entries, so an index names a slot and not a fixed object.
	/// </summary>
	public GameObject[] kancingHome;
	public GameObject[] kancingAway;
	private GameObject kancingBall;
	private Transform highlightObject;
	private GameObject penaltyObject;
	/// <summary>
	/// The three bench buttons taken from buttonsHome/buttonsAway indices 11–13. They stay hidden
	/// until setSubsHome or setSubsAway shows them in order.
	/// </summary>
	private GameObject[] subsObjectHome;
	private GameObject[] subsObjectAway;

	/// <summary>
	/// Index of the next free bench button, raised by setSubs and reset by cleanSubs; the arrays
	/// hold three, so at most three setSubs calls per side may run between resets.
	/// </summary>
	private int subsCountHome;
	private int subsCountAway;

	/// <summary>
	/// When true, updateKancingPosition does nothing; it sets this flag itself after copying the
	/// positions.
	/// </summary>
	public bool positionUpdated;
	public bool binded;

	/// <summary>
	/// Requires posHome, posAway and posBall to have a first frame with at least x and y; z is
	/// always 0.
	/// </summary>
	public MatchField (MatchData mData)
	{
		data = mData;
		binded = false;
		positionUpdated = false;

		scoreHome = 0;
		scoreAway = 0;
		round = 1;
		time = "00:00";

		positionHome = new Vector3[11];
		positionAway = new Vector3[11];
		currMoveHome = new float[11][];
		currMoveAway = new float[11][];
		kancingHome = new GameObject[11];
		kancingAway = new GameObject[11];

		subsCountHome = 0;
		subsCountAway = 0;

		for (var i = 0; i < 11; i++) {
			positionHome[i] = new Vector3(data.posHome[i][0][0], data.posHome[i][0][1], 0);
			positionAway[i] = new Vector3(data.posAway[i][0][0], data.posAway[i][0][1], 0);

			currMoveHome[i] = new float[2];
			currMoveAway[i] = new float[2];
		}
		positionBall = new Vector3(data.posBall[0][0], data.posBall[0][1], 0);
		currMoveBall = new float[2];
	}

	/**
	 * Bind view from content and header
	 */
	public void bindView(MatchHeaderView header, MatchContentView content) {
		// These labels and the penalty object are kept so the update methods can change them
		// later.
		scoreLabel = header.labelScore;
		roundLabel = header.labelRound;
		timeLabel = header.labelTime;
		penaltyObject = header.penaltyObject;
		penaltyHomeLabel = header.labelPenaltyHome;
		penaltyAwayLabel = header.labelPenaltyAway;

		// setup header info
		header.logoClubHome.loadTexture(UtilClub.GetClubLogo(data.clubHome.clubId));
		header.labelClubHome.text = data.clubHome.clubName;
		header.spriteBackgroundHome.color = data.colorShirtHome;
		header.spriteForeground1Home.color = data.colorShortHome;
		header.spriteForeground2Home.color = data.colorShortHome;

		header.logoClubAway.loadTexture(UtilClub.GetClubLogo(data.clubAway.clubId));
		header.labelClubAway.text = data.clubAway.clubName;
		header.spriteBackgroundAway.color = data.colorShirtAway;
		header.spriteForeground1Away.color = data.colorShortAway;
		header.spriteForeground2Away.color = data.colorShortAway;

		highlightObject = content.buttonHighlight;

		//setup content info
		content.textureField.loadTexture(string.Format("match_bg_{0}", data.matchField.bg));
		// An empty or null pattern name turns the pattern texture off. Otherwise it loads
		// "match_pattern_" plus that name.
		if (string.IsNullOrEmpty(data.matchField.pattern)) {
			content.texturePattern.setEnableTexture(false);
		} else {
			content.texturePattern.setEnableTexture(true);
			content.texturePattern.loadTexture(string.Format("match_pattern_{0}", data.matchField.pattern));
		}

		// For each slot, the injury icon shows when the slot's lineup member id is a key in the
		// injury map, and the subs icons start hidden.
		for (var i = 0; i < 11; i++) {
			MatchButtonsView matchButtonHomeView = content.buttonsHome[i].GetComponent<MatchButtonsView>();
			matchButtonHomeView.iconInjury.SetActive(data.playerInjuryHome.ContainsKey(data.lineupHome[i]));
			matchButtonHomeView.iconSubsIn.SetActive(false);
			matchButtonHomeView.iconSubsOut.SetActive(false);
			matchButtonHomeView.spriteShirt.color = i == 0 ? data.colorShirtHomeKeeper : data.colorShirtHome;
			matchButtonHomeView.spriteShorts.color = data.colorShortHome;
			matchButtonHomeView.labelNumber.color = i == 0 ? data.colorNumberHomeKeeper : data.colorNumberHome;
			matchButtonHomeView.labelNumber.text = UtilTextFormat.FormatNumber(data.shirtNumberHome[i]);
			matchButtonHomeView.spriteShadow.spriteName = string.Format("icon_kancing_shadow_{0}", data.matchField.shadow);
			// Uses the unscaled position; FIELD_SCALE is applied only in updateKancingPosition.
			matchButtonHomeView.transform.localPosition = positionHome[i];
			kancingHome[i] = matchButtonHomeView.gameObject;

			MatchButtonsView matchButtonAwayView = content.buttonsAway[i].GetComponent<MatchButtonsView>();
			matchButtonAwayView.iconInjury.SetActive(data.playerInjuryAway.ContainsKey(data.lineupAway[i]));
			matchButtonAwayView.iconSubsIn.SetActive(false);
			matchButtonAwayView.iconSubsOut.SetActive(false);
			matchButtonAwayView.spriteShirt.color = i == 0 ? data.colorShirtAwayKeeper : data.colorShirtAway;
			matchButtonAwayView.spriteShorts.color = data.colorShortAway;
			matchButtonAwayView.labelNumber.color = i == 0 ? data.colorNumberAwayKeeper : data.colorNumberAway;
			matchButtonAwayView.labelNumber.text = UtilTextFormat.FormatNumber(data.shirtNumberAway[i]);
			matchButtonAwayView.spriteShadow.spriteName = string.Format("icon_kancing_shadow_{0}", data.matchField.shadow);
			matchButtonAwayView.transform.localPosition = positionAway[i];
			kancingAway[i] = matchButtonAwayView.gameObject;

			// Home is checked before away for each slot. Because setHighlight moves a single
			// object, the last match found keeps the highlight.
			if (data.lineupHome[i].Equals(data.userId)) {
				setHighlight(matchButtonHomeView.transform);
			} else if (data.lineupAway[i].Equals(data.userId)) {
				setHighlight(matchButtonAwayView.transform);
			}

			matchButtonHomeView = null;
			matchButtonAwayView = null;
		}

		// Bench buttons are hidden, take the outfield colours rather than the keeper ones, and get
		// no number until setSubs fills one in.
		subsObjectHome = new GameObject[3];
		subsObjectAway = new GameObject[3];
		for (var i = 0; i < 3; i++) {
			MatchButtonsView matchButtonHomeView = content.buttonsHome[i+11].GetComponent<MatchButtonsView>();
			matchButtonHomeView.gameObject.SetActive(false);
			matchButtonHomeView.iconInjury.SetActive(false);
			matchButtonHomeView.iconSubsIn.SetActive(false);
			matchButtonHomeView.iconSubsOut.SetActive(false);
			matchButtonHomeView.spriteShirt.color = data.colorShirtHome;
			matchButtonHomeView.spriteShorts.color = data.colorShortHome;
			matchButtonHomeView.labelNumber.color = data.colorNumberHome;
			matchButtonHomeView.spriteShadow.spriteName = string.Format("icon_kancing_shadow_{0}", data.matchField.shadow);
			subsObjectHome[i] = matchButtonHomeView.gameObject;

			MatchButtonsView matchButtonAwayView = content.buttonsAway[i+11].GetComponent<MatchButtonsView>();
			matchButtonAwayView.gameObject.SetActive(false);
			matchButtonAwayView.iconInjury.SetActive(false);
			matchButtonAwayView.iconSubsIn.SetActive(false);
			matchButtonAwayView.iconSubsOut.SetActive(false);
			matchButtonAwayView.spriteShirt.color = data.colorShirtAway;
			matchButtonAwayView.spriteShorts.color = data.colorShortAway;
			matchButtonAwayView.labelNumber.color = data.colorNumberAway;
			matchButtonAwayView.spriteShadow.spriteName = string.Format("icon_kancing_shadow_{0}", data.matchField.shadow);
			subsObjectAway[i] = matchButtonAwayView.gameObject;

			matchButtonHomeView = null;
			matchButtonAwayView = null;
		}

		kancingBall = content.buttonBall;
		kancingBall.transform.localPosition = positionBall;

		// setup view info
		updateScore();
		updatePenaltyScore();
		updateRound();
		updateTime();
		toggleBlockPenalty(round == 5);

		binded = true;
	}

	/// <summary>
	/// Shows the next free bench button as the incoming player: sData.to indexes the shirt number
	/// and lineup arrays, and the post-increment means the first call uses bench button 0. The
	/// field button at slot sData.from then gets the subs-out icon.
	/// </summary>
	public void setSubsHome(BaseMatchData.MatchSubsData sData) {
		var subsIdx = sData.to;
		var subsCount = this.subsCountHome++;
		var matchButtonsView = this.subsObjectHome[subsCount].GetComponent<MatchButtonsView>();
		matchButtonsView.labelNumber.text = UtilTextFormat.FormatNumber(data.shirtNumberHome[subsIdx]);
		matchButtonsView.iconInjury.SetActive(data.playerInjuryHome.ContainsKey(data.lineupHome[subsIdx]));
		matchButtonsView.iconSubsIn.SetActive(true);
		matchButtonsView.gameObject.SetActive(true);

		if (data.isActivePlayer(0, subsIdx)) {
			setHighlight(matchButtonsView.transform);
		}

		GameObject kancingObject = kancingHome[sData.from];
		kancingObject.GetComponent<MatchButtonsView>().iconSubsOut.SetActive(true);
	}

	/// <summary>
	/// Same steps as setSubsHome for the away side, with team index 1 passed to isActivePlayer.
	/// </summary>
	public void setSubsAway(BaseMatchData.MatchSubsData sData) {
		var subsIdx = sData.to;
		var subsCount = this.subsCountAway++;
		var matchButtonsView = this.subsObjectAway[subsCount].GetComponent<MatchButtonsView>();
		matchButtonsView.labelNumber.text = UtilTextFormat.FormatNumber(data.shirtNumberAway[subsIdx]);
		matchButtonsView.iconInjury.SetActive(data.playerInjuryAway.ContainsKey(data.lineupAway[subsIdx]));
		matchButtonsView.iconSubsIn.SetActive(true);
		matchButtonsView.gameObject.SetActive(true);

		if (data.isActivePlayer(1, subsIdx)) {
			setHighlight(matchButtonsView.transform);
		}

		GameObject kancingObject = kancingAway[sData.from];
		kancingObject.GetComponent<MatchButtonsView>().iconSubsOut.SetActive(true);
	}

	/// <summary>
	/// Hides all six bench buttons and resets both counters so the next setSubs calls start again
	/// at bench button 0.
	/// </summary>
	public void cleanSubs() {
		for (int i = 0; i < 3; ++i) {
			subsObjectHome[i].SetActive(false);
			subsObjectAway[i].SetActive(false);
		}

		subsCountHome = 0;
		subsCountAway = 0;
	}

	/// <summary>
	/// Only one highlight object exists, so each call moves it. Reparenting and then resetting the
	/// local position and scale centres it on the new button at unit scale, whatever its previous
	/// parent was.
	/// </summary>
	private void setHighlight(Transform kancing) {
		highlightObject.gameObject.SetActive(true);
		highlightObject.parent = kancing;
		highlightObject.localPosition = Vector3.zero;
		highlightObject.localScale = Vector3.one;
	}

	public void toggleBlockPenalty(bool active) {
		penaltyObject.SetActive(active);
	}

	/// <summary>
	/// rData[0] is the team (0 home, anything else away), rData[1] the field slot, and the optional
	/// rData[2] a second slot. The slot's button is hidden. With a second slot, the two button
	/// entries and the two memberIndex entries that map to those slots are swapped. Without one,
	/// the member mapped to rData[1] is set to -1. Example: for rData {0, 4} the home button at
	/// slot 4 is hidden, and the memberIndexHome entry holding 4 becomes -1.
	/// </summary>
	public void redCard(int[] rData) {
		if (rData[0] == 0) {
			// home player red card
			kancingHome[rData[1]].SetActive(false);
			var memberHomeIdx = UtilGeneral.GetArrayIndex<int>(data.memberIndexHome, rData[1]);
			if (rData.Length > 2 && rData[2] != -1) {
				// lineup player red card
				var memberHomeSubsIdx = UtilGeneral.GetArrayIndex<int>(data.memberIndexHome, rData[2]);
				var kancingObject = kancingHome[rData[1]];
				kancingHome[rData[1]] = kancingHome[rData[2]];
				kancingHome[rData[2]] = kancingObject;

				var memberId = data.memberIndexHome[memberHomeIdx];
				data.memberIndexHome[memberHomeIdx] = data.memberIndexHome[memberHomeSubsIdx];
				data.memberIndexHome[memberHomeSubsIdx] = memberId;
			} else {
				data.memberIndexHome[memberHomeIdx] = -1;
			}
		} else {
			kancingAway[rData[1]].SetActive(false);
			// away player red card
			var memberAwayIdx = UtilGeneral.GetArrayIndex<int>(data.memberIndexAway, rData[1]);
			if (rData.Length > 2 && rData[2] != -1) {
				// lineup player red card
				var memberAwaySubsIdx = UtilGeneral.GetArrayIndex<int>(data.memberIndexAway, rData[2]);
				var kancingObject = kancingAway[rData[1]];
				kancingAway[rData[1]] = kancingAway[rData[2]];
					kancingAway[rData[2]] = kancingObject;

				var memberId = data.memberIndexAway[memberAwayIdx];
				data.memberIndexAway[memberAwayIdx] = data.memberIndexAway[memberAwaySubsIdx];
				data.memberIndexAway[memberAwaySubsIdx] = memberId;
			} else {
				data.memberIndexAway[memberAwayIdx] = -1;
			}
		}
	}

	/// <summary>
	/// Any index other than 0 counts as away. The label does not change until updateScore is
	/// called.
	/// </summary>
	public void addScore(int clubIndex) {
		if (clubIndex == 0) {
			++ scoreHome;
		} else {
			++ scoreAway;
		}
	}

	public void addPenaltyScore(int clubIndex) {
		if (clubIndex == 0) {
			++ penaltyScoreHome;
		} else {
			++ penaltyScoreAway;
		}
	}

	/// <summary>
	/// The localized format takes home then away, each formatted by FormatNumber.
	/// </summary>
	public void updateScore() {
		scoreLabel.text = string.Format(Localization.Get("0000 General - Score"), UtilTextFormat.FormatNumber(scoreHome), UtilTextFormat.FormatNumber(scoreAway));
	}

	public void updatePenaltyScore() {
		penaltyHomeLabel.text = UtilTextFormat.FormatNumber(penaltyScoreHome);
		penaltyAwayLabel.text = UtilTextFormat.FormatNumber(penaltyScoreAway);
	}

	/// <summary>
	/// turn is zero-based, so realTurn is turn + 1. The round changes only when realTurn lands
	/// exactly on a boundary: 2250 plus first-half injury time, then 4500 and 5250 for extra time,
	/// then 6000 for penalties, each plus all earlier injury times. Example: with injuryTime[0] =
	/// 30, turn 2279 gives realTurn 2280 and round 2. Past the penalty boundary the clock is held
	/// at that boundary.
	/// </summary>
	public void setTime(int turn) {
		var realTurn = turn + 1;
		if (realTurn == 0) {
			round = 1;
			updateRound();
		} else if (realTurn == 2250 + data.injuryTime[0]) {
			if (MatchControlSwitcher.IsIntroMatch) UtilAnalytics.TrackFunnelActionIntroMatch("HalfTime");
			round = 2;
			updateRound();
		} else if (data.extended && realTurn == 4500 + data.injuryTime[0] + data.injuryTime[1]) {
			round = 3;
			updateRound();
		} else if (data.extended && realTurn == 5250 + data.injuryTime[0] + data.injuryTime[1] + data.injuryTime[2]) {
			round = 4;
			updateRound();
		} else if (data.penalty && realTurn == 6000 + data.injuryTime[0] + data.injuryTime[1] + data.injuryTime[2] + data.injuryTime[3]) {
			round = 5;
			updateRound();
			toggleBlockPenalty(true);
		} else if (data.penalty && realTurn > 6000 + data.injuryTime[0] + data.injuryTime[1] + data.injuryTime[2] + data.injuryTime[3]) {
			// wait for endMatch
			realTurn = 6000 + data.injuryTime[0] + data.injuryTime[1] + data.injuryTime[2] + data.injuryTime[3];
		}

		// Only the clock text is rebuilt on every call; the round label changes only in the
		// branches above.
		time = UtilCompetition.GetMatchTime(data, realTurn, true);

		updateTime();
	}

	private void updateTime() {
		timeLabel.text = time;
	}

	private void updateRound() {
		roundLabel.text = Localization.Get(string.Format("1012 Field - Round {0}", round));
	}

	/// <summary>
	/// Moves all 22 player buttons and the ball to their scaled positions; the dirty flag limits
	/// this to once per reset of positionUpdated.
	/// </summary>
	public void updateKancingPosition() {
		if (!positionUpdated) {
			for (var i = 0; i < 11; i++) {
				kancingHome[i].transform.localPosition = positionHome[i] * FIELD_SCALE;
				kancingAway[i].transform.localPosition = positionAway[i] * FIELD_SCALE;
			}
			kancingBall.transform.localPosition = positionBall * FIELD_SCALE;
			positionUpdated = true;
		}
	}

	/// <summary>
	/// injuryData[0] is the team (0 home, other away) and injuryData[1] the field slot whose button
	/// gets the icon.
	/// </summary>
	public void addInjuryMark(int[] injuryData) {
		var teamIndex = injuryData[0];
		var memberIndex = injuryData[1];

		if (teamIndex == 0) {
			kancingHome[memberIndex].GetComponent<MatchButtonsView>().iconInjury.SetActive(true);
		} else {
			kancingAway[memberIndex].GetComponent<MatchButtonsView>().iconInjury.SetActive(true);
		}
	}

	public void removeInjuryMark(int[] injuryData) {
		var teamIndex = injuryData[0];
		var memberIndex = injuryData[1];

		if (teamIndex == 0) {
			kancingHome[memberIndex].GetComponent<MatchButtonsView>().iconInjury.SetActive(false);
		} else {
			kancingAway[memberIndex].GetComponent<MatchButtonsView>().iconInjury.SetActive(false);
		}
	}

	/// <summary>
	/// sData holds the team, the field slot and the incoming member index. The slot keeps its
	/// button, which now shows the incoming player's shirt number and has its subs icons cleared.
	/// </summary>
	public void substitution(int[] sData) {
		var teamIndex = sData[0];
		var memberIndex = sData[1];
		var memberSubsIndex = sData[2];
		if (teamIndex == 0) {
			// The outgoing entry (the lineup member now in the slot) becomes -1 and the incoming
			// entry points at the slot it now fills.
			var memberOutIdx = UtilGeneral.GetArrayIndex<int>(data.memberIndexHome, memberIndex);
			data.memberIndexHome[memberOutIdx] = -1;
			data.memberIndexHome[memberSubsIndex] = memberIndex;
			MatchButtonsView matchButtonsView = kancingHome[memberIndex].GetComponent<MatchButtonsView>();
			matchButtonsView.labelNumber.text = UtilTextFormat.FormatNumber(data.shirtNumberHome[memberSubsIndex]);
			matchButtonsView.iconSubsIn.SetActive(false);
			matchButtonsView.iconSubsOut.SetActive(false);
			// The highlight is hidden first and then set, so if the incoming player is the active
			// one, the highlight ends on this button.
			if (data.isActivePlayer(teamIndex, memberOutIdx)) {
				highlightObject.gameObject.SetActive(false);
			}
			if (data.isActivePlayer(teamIndex, sData[2])) {
				setHighlight(matchButtonsView.transform);
			}
		} else {
			var memberOutIdx = UtilGeneral.GetArrayIndex<int>(data.memberIndexAway, memberIndex);
			data.memberIndexAway[memberOutIdx] = -1;
			data.memberIndexAway[memberSubsIndex] = memberIndex;
			MatchButtonsView matchButtonsView = kancingAway[memberIndex].GetComponent<MatchButtonsView>();
			matchButtonsView.labelNumber.text = UtilTextFormat.FormatNumber(data.shirtNumberAway[memberSubsIndex]);
			matchButtonsView.iconSubsIn.SetActive(false);
			matchButtonsView.iconSubsOut.SetActive(false);
			if (data.isActivePlayer(teamIndex, memberOutIdx)) {
				highlightObject.gameObject.SetActive(false);
			}
			if (data.isActivePlayer(teamIndex, sData[2])) {
				setHighlight(matchButtonsView.transform);
			}
		}

		// Reads sData[0] and sData[1] as team and slot, so the slot's injury icon is cleared for
		// the incoming player.
		removeInjuryMark(sData);

	}

	/// <summary>
	/// Returns a new array on each call, home first.
	/// </summary>
	public int[] getScore() {
		return new int[]{ scoreHome, scoreAway };
	}

	/// <summary>
	/// setTime sets the final clock from the last scenario turn. The scores and round are then
	/// overwritten from the end data: round 5 with penalties, 4 with extra time, otherwise 2.
	/// </summary>
	public void endMatch() {
		setTime(data.endData.lastScenario.turn);
		scoreHome = data.endData.scoreHome;
		scoreAway = data.endData.scoreAway;
		updateScore();
		if (data.penalty) {
			round = 5;
			penaltyObject.SetActive(true);
			penaltyScoreHome = data.endData.penaltyHome;
			penaltyScoreAway = data.endData.penaltyAway;
			updatePenaltyScore();
		} else if (data.extended) {
			round = 4;
		} else {
			round = 2;
		}
		updateRound();
		if (data.penalty) {
			toggleBlockPenalty(true);
		}
		
	}

	/// <summary>
	/// A drawn score falls back to penalties, and equal penalties return false for both sides.
	/// Example: 2–2 with penalties 4–3 gives true ^ false = true for club 0, and false ^ false =
	/// false for club 1.
	/// </summary>
	public bool isWinner(int clubIdx) {
		if (scoreHome == scoreAway) {
			if (penaltyScoreHome == penaltyScoreAway) {
				return false;
			} else {
				return (clubIdx == 0) ^ (penaltyScoreHome < penaltyScoreAway);
			}
		} else {
			return (clubIdx == 0) ^ (scoreHome < scoreAway);
		}
	}
}
