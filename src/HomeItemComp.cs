/*
 * Fills the home competition card: a six-row league standing around the user's club, up to two cup
 * status rows, and the time left in the season. setItem hides the league row and standing first,
 * and shows them only when the club's first competition has data and a standing for the club. Cup
 * rows take the remaining slots out of three. The context-menu methods fill the row arrays from
 * the scene hierarchy and register the labels with UtilLocalizer.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeItemComp : MonoBehaviour {
	public UILabel[] clubRankLabel;
	public UILabel[] clubNameLabel;
	public UILabel[] clubPointLabel;
	public UITextureSwitcher[] clubLogoTexture;
	
	// max. 3
	public UILabel[] compStatLabel;
	// max. 3
	public UITextureSwitcher[] compLogoTexture;
	
	// endweek day
	public UILabel seasonEndLabel;
	
	public GameObject blockStanding;
	
	/// <summary>
	/// Editor helper that rebuilds the four six-entry row arrays by finding Block Club 1 to 6 under
	/// the nested Block Fixtures path.
	/// </summary>
	[ContextMenu("InitFind")]
	public void InitFind() {
		this.clubRankLabel = new UILabel[6];
		this.clubNameLabel = new UILabel[6];
		this.clubPointLabel = new UILabel[6];
		this.clubLogoTexture = new UITextureSwitcher[6];
		
		for (int i = 0; i < 6; i++) {
			Transform blockClub = this.transform.Find("Block Fixtures").Find("Block Fixtures").Find("Block Club " + (i + 1));
			
			this.clubRankLabel[i] = blockClub.Find("Content/Label Sort").GetComponent<UILabel>();
			this.clubNameLabel[i] = blockClub.Find("Content/Label Name Club").GetComponent<UILabel>();
			this.clubPointLabel[i] = blockClub.Find("Content/Label Skor Club").GetComponent<UILabel>();
			this.clubLogoTexture[i] = blockClub.Find("Content/Texture Logo Club").GetComponent<UITextureSwitcher>();
		}
	}
	
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer() {
		foreach (UILabel u in this.clubRankLabel) u.registerToUtilLocalizer(false);
		foreach (UILabel u in this.clubNameLabel) u.registerToUtilLocalizer(false);
		foreach (UILabel u in this.clubPointLabel) u.registerToUtilLocalizer(false);
		
		foreach (UILabel u in this.compStatLabel) u.registerToUtilLocalizer(false);
		
		this.seasonEndLabel.registerToUtilLocalizer(false);
	}
	
	public void setItem() {
		UserSelf user = UserSelf.GetInstance();
		CompFixtureGetter compGetter = CompFixtureGetter.GetInstance();
		
		this.compStatLabel[0].gameObject.SetActive(false);
		this.compLogoTexture[0].gameObject.SetActive(false);
		this.blockStanding.SetActive(false);
		
		// comp standing
		BaseCompetitionData dataLeague = null;
		// The first listed competition is taken as the league; with none listed, compIDLeague
		// stays empty and no standing is shown.
		string compIDLeague = (user.clubData.competitions.Count <= 0) ? string.Empty : user.clubData.competitions[0].compID;
		if (!string.IsNullOrEmpty(compIDLeague)) {
			string selfClubID = user.clubDetails.clubID;
			dataLeague = compGetter.getCompDataByCompID(compIDLeague);
			if (dataLeague != null) {
				// find standing for self club
				BaseCompetitionData.GroupStanding standing = null;
				foreach (KeyValuePair<string, BaseCompetitionData.GroupStanding> kvp in dataLeague.clubStanding) {
					if (kvp.Key.Equals(selfClubID)) {
						standing = kvp.Value;
					}
				}
				
				// set standing block
				if (standing != null) {
					// Rows are indexed by zero-based rank, and only ranks up to lastRank are
					// drawn. When the user's club ranks lower, the last row shows the user's club
					// instead. For 10 clubs with self rank 8, limit is 6 and lastRank 5, so row 5
					// shows the user's club as 9 in the self colour.
					int limit = Mathf.Min(6, dataLeague.clubStanding.Count);
					int lastRank = limit - 1;
					int selfRank = standing.rank;
					
					foreach (KeyValuePair<string, BaseCompetitionData.GroupStanding> kvp in dataLeague.clubStanding) {
						string displayClubID = kvp.Key;
						int displayRank = kvp.Value.rank;
		
						if (displayRank <= lastRank) {
							// display values
							int displayRankText = displayRank + 1;
							int pointText = kvp.Value.point;
							Color color = Color.white;
			
							// special case, display club self
							if (displayRank == lastRank && selfRank > lastRank) {
								displayRankText = selfRank + 1;
								displayClubID = selfClubID;
								pointText = standing.point;
								color = UtilColor.GetInstance().colorClubSelf;
							}
			
							this.clubRankLabel[displayRank].text = UtilTextFormat.FormatNumber(displayRankText);
							// The name is looked up by the club ID being shown, including the
							// substituted self ID.
							this.clubNameLabel[displayRank].text = dataLeague.clubName[displayClubID];
							this.clubPointLabel[displayRank].text = UtilTextFormat.FormatNumber(pointText);
			
							this.clubRankLabel[displayRank].color = color;
							this.clubNameLabel[displayRank].color = color;
							this.clubPointLabel[displayRank].color = color;
		
							this.clubLogoTexture[displayRank].loadTexture("logo_" + displayClubID);
						}
					}
		
					// show block standing
					this.blockStanding.SetActive(true);
					this.compStatLabel[0].gameObject.SetActive(true);
					this.compLogoTexture[0].gameObject.SetActive(true);
					
					this.compStatLabel[0].text = dataLeague.name;
					this.compLogoTexture[0].loadTexture(UtilCompetition.GetCompLogo(dataLeague.compID));
				}
			}
		}
		
		// event block
		int compIndex = 1;
		foreach (KeyValuePair<string, BaseCompetitionData> kvp in compGetter.getClubComp()) {
			BaseCompetitionData competition = kvp.Value;
			// Skips the competition already shown as the league and any competition whose type is
			// not CUP.
			if (dataLeague == competition || !competition.compType.Equals("CUP")) {
				continue;
			}
			
			string inCoLocalization = string.Empty;
			// Elimination takes priority; otherwise the group-stage round shows the group text and
			// any other round shows the final text.
			if (competition.clubState.eliminated) {
				inCoLocalization = "0201 Comp Cup - Out";
			} else if (competition.clubState.state.Equals("CompRound GStage")) {
				inCoLocalization = "0201 Comp Cup - Group";
			} else {
				inCoLocalization = "0201 Comp Cup - Final";
			}
			
			this.compStatLabel[compIndex].gameObject.SetActive(true);
			this.compLogoTexture[compIndex].gameObject.SetActive(true);
			
			this.compStatLabel[compIndex].text = Localization.Get(inCoLocalization);
			this.compLogoTexture[compIndex].loadTexture(UtilCompetition.GetCompLogo(competition.compID));
			
			if (++compIndex >= 3) break;
		}
		
		// hide if comp event less than comp logo size
		for (; compIndex < 3; compIndex++) {
			this.compStatLabel[compIndex].gameObject.SetActive(false);
			this.compLogoTexture[compIndex].gameObject.SetActive(false);
		}
		
		// finally, set season end
		int seasonEnd = ClubFixtureGetter.GetInstance().getSeasonEnd();
		int timeLeft = seasonEnd - UtilTime.GetCurrentTimestamp();
		this.seasonEndLabel.text = UtilTime.GetFormattedTimeLeft(timeLeft, UtilTime.TimeFormat.TIMELEFT_DAY);
	}
}
