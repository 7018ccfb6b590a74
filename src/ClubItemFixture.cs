/*
 * Renders one club fixture row: the date, the opponent's logo and name, home or away, a VS or
 * score text, and a coloured status label. setFixtureData stores the fixture, the opponent's
 * display name and the home flag. refresh, which also runs on OnEnable, builds all the text from
 * fixture.live and does nothing until a fixture is set. InitFind is an editor context-menu helper
 * that wires the fields from children under "Content".
 */
using UnityEngine;

public class ClubItemFixture : MonoBehaviour {
	public UILabel dateLabel;
	public UITextureSwitcher oppLogoTexture;
	public UILabel oppNameLabel;
	public UILabel venueLabel;
	public UILabel resultLabel;
	public UILabel statusLabel;
	private BaseCompetitionData.ClubFixturesData mFixture;
	private	string mOppositionName;
	private	bool mIsHome;
	[ContextMenu("InitFind")]
	public void InitFind () {
		// Expects these exact child names under "Content"; a missing child makes Find return null
		// and the following GetComponent call throws.
		Transform t = transform.Find("Content");
		dateLabel = t.Find("Label Date").GetComponent<UILabel>();
		oppLogoTexture = t.Find("Texture Logo Club").GetComponent<UITextureSwitcher>();
		oppNameLabel = t.Find("Label Name Club").GetComponent<UILabel>();
		venueLabel = t.Find("Label Venue").GetComponent<UILabel>();
		resultLabel = t.Find("Label Skor Club").GetComponent<UILabel>();
		statusLabel = t.Find("Label Status").GetComponent<UILabel>();
	}
	void OnEnable () {
		this.refresh();
	}
	public BaseCompetitionData.ClubFixturesData getFixtureData () {
		return this.mFixture;
	}
	public void setFixtureData (BaseCompetitionData.ClubFixturesData fixture, string oppositionName, bool isHome) {
		this.mFixture = fixture;
		this.mOppositionName = oppositionName;
		this.mIsHome = isHome;
	}
	public void refresh () {
		if (this.mFixture == null) {
			return;
		}
		string labelVersus = Localization.Get("1101 Fixture - Label VS");
		string labelLive = Localization.Get("1101 Fixture - Label Live");
		string	labelDelayed = Localization.Get("1101 Fixture - Label Delayed");
		string	labelPrepare = Localization.Get("1101 Fixture - Label Prepare");
		string	labelEnded = Localization.Get("1101 Fixture - Label Ended");
		string	labelHome = Localization.Get("1101 Fixture - Label Home");
		string	labelAway = Localization.Get("1101 Fixture - Label Away");
		UtilColor util = UtilColor.GetInstance();
		string	status = string.Empty;
		string statusText = string.Empty;
		Color statusColor = Color.white;
		switch (this.mFixture.live) {
			case UtilCompetition.LIVE_NONE:	 //Pre-Match
				status = labelVersus;
				int timeCurr = UtilTime.GetCurrentTimestamp();
				// Before kickoff there is no status text. After it, Prepare shows for
				// postponePrepare time units and Delayed after that: with a timestamp of 1000 and
				// a period of 600, a time of 1300 gives Prepare and 1700 gives Delayed.
				if (timeCurr>this.mFixture.timestamp) {
					int postPeriod = SystemConfig.GetInstance().config.confPreMatch.postponePrepare;
					if (timeCurr<this.mFixture.timestamp+postPeriod) {
						statusText = labelPrepare;
						statusColor = util.colorPrepare;
					} else {
						statusText = labelDelayed;
						statusColor = util.colorDelayed;
					}
				}
				break;
			case UtilCompetition.LIVE_ACTIVE:	//Live Match
				status = labelVersus;
				statusText = labelLive;
				statusColor	= util.colorLive;
				break;
			case UtilCompetition.LIVE_UPDATED:	//After Match
				util = UtilColor.GetInstance();
				int teamHome = this.mFixture.scoreHome;
				int teamAway = this.mFixture.scoreAway;
				int teamSelf;
				int teamOpp;

				if(this.mIsHome) {
					teamSelf = teamHome;
					teamOpp = teamAway;
				}
				else {
					teamSelf = teamAway;
					teamOpp = teamHome;
				}

				string resultColor;
				string messageKey;

				if(teamHome == teamAway) {
					resultColor = util.colorClubDraw;
					messageKey = "1101 Fixture - Match Score Draw";
				}
				else if(this.mIsHome == (teamHome > teamAway)) {
					resultColor = util.colorClubWin;
					messageKey = "1101 Fixture - Match Score Win";
				}
				else {
					resultColor = util.colorClubLose;
					messageKey = "1101 Fixture - Match Score Lose";
				}

				// The format receives the colour, then this club's score, then the opponent's, so
				// an away side losing 1-2 on the home scoreboard sees 1 before 2.
				status = string.Format(Localization.Get(messageKey), resultColor, UtilTextFormat.FormatNumber((long)teamSelf), UtilTextFormat.FormatNumber((long)teamOpp));

				statusText = labelEnded;
				statusColor = util.colorEnded;
				break;
		}
		string oppClubName;
		// The logo comes from the other side's club code, while the name label uses the
		// mOppositionName passed in.
		oppClubName = (this.mIsHome)? this.mFixture.clubAway: this.mFixture.clubHome;
		this.dateLabel.text = UtilTime.GetFormattedLocalTime(this.mFixture.timestamp, UtilTime.TimeFormat.DAY_ALL_WITHOUT_YEAR); 
		this.oppLogoTexture.loadTexture(UtilClub.GetClubLogo(oppClubName));
		this.oppNameLabel.text = this.mOppositionName;
		this.venueLabel.text = (this.mIsHome)? labelHome: labelAway;
		this.resultLabel.text = status;
		this.statusLabel.text = statusText;
		this.statusLabel.color = statusColor;
	}
}
