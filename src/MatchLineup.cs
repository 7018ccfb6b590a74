/*
 * Fills both lineup panels of the match statistics popup from MatchData. Each side gets a club
 * header, a 16-row list of names, shirt numbers and role icons, and 16 jerseys, of which the first
 * 11 are placed at formation positions. bindView is the only method that does the work.
 */
using UnityEngine;

public class MatchLineup {

	private MatchData data;

	public MatchLineup (MatchData mData)
	{
		data = mData;
	}

	public void bindView(MatchStatisticsPopupObject popupContent) {
		MatchLineupView viewHome = popupContent.lineupHomeView;
		viewHome.labelClubFormation.text = data.clubHome.formation;
		viewHome.labelClubName.text = data.clubHome.clubName;
		viewHome.logoClub.loadTexture(UtilClub.GetClubLogo(data.clubHome.clubId));

		// A negative rank leaves the position line empty; otherwise the rank and competition name
		// fill the localized format.
		if (data.clubHome.clubRank >= 0) {
			var rankStr = UtilCompetition.GetRankString(data.clubHome.clubRank);
			var compDetail = UtilCompetition.GetCompName(data.compDetail);
			viewHome.labelClubPosition.text = string.Format(Localization.Get("1012 Lineup - Position"), rankStr, compDetail);
		} else {
			viewHome.labelClubPosition.text = string.Empty;
		}

		MatchLineupView viewAway = popupContent.lineupAwayView;
		viewAway.labelClubFormation.text = data.clubAway.formation;
		viewAway.labelClubName.text = data.clubAway.clubName;
		viewAway.logoClub.loadTexture(UtilClub.GetClubLogo(data.clubAway.clubId));

		if (data.clubAway.clubRank >= 0) {
			var rankStr = UtilCompetition.GetRankString(data.clubAway.clubRank);
			var compDetail = UtilCompetition.GetCompName(data.compDetail);
			viewAway.labelClubPosition.text = string.Format(Localization.Get("1012 Lineup - Position"), rankStr, compDetail);
		} else {
			viewAway.labelClubPosition.text = string.Empty;
		}

		// Role strings and shirt data are read by lineup index up to 15, and formation positions
		// up to 10.
		var positionHome = UtilCompetition.GetRoleStrings(data.clubHome.formation);
		var positionAway = UtilCompetition.GetRoleStrings(data.clubAway.formation);
		Vector3[] formationPositionHome = UtilCompetition.GetFormationPosition(data.clubHome.formation);
		Vector3[] formationPositionAway = UtilCompetition.GetFormationPosition(data.clubAway.formation);

		// The home row template is used as row 0. Rows 1–15 and all 16 away rows are clones placed
		// 50 units lower per row; for example, row 3 sits at y = -150.
		var memberListBaseStatsObject = viewHome.statsLineupView.gameObject;
		for (int i = 0; i < 16; ++i) // i from 0 to 15
		{
			var containerPosition = new Vector3(0, -50 * i, 0);
			var containerBaseStatsObject = (i == 0) ? memberListBaseStatsObject : 
				UtilGeneral.ShowPrefab(memberListBaseStatsObject, viewHome.container, containerPosition); 
			
			containerBaseStatsObject.SetActive(true);
			
			var memberListBaseStatsView = containerBaseStatsObject.GetComponent<MatchLineupBaseStatsView>();
			memberListBaseStatsView.labelName.text = data.matchNameHome[i];
			memberListBaseStatsView.labelNumber.text = UtilTextFormat.FormatNumber(data.shirtNumberHome[i]);
			memberListBaseStatsView.iconPosition.spriteName = string.Format("general_icon_pos_{0}", positionHome[i]);

			// Away rows are cloned from the home template into the away container.
			var memberListBaseStatsObjectAwayClub = UtilGeneral.ShowPrefab(memberListBaseStatsObject, viewAway.container, containerPosition);
			
			memberListBaseStatsObjectAwayClub.SetActive(true);
			
			var memberListBaseStatsAwayClubView = memberListBaseStatsObjectAwayClub.GetComponent<MatchLineupBaseStatsView>();
			memberListBaseStatsAwayClubView.labelName.text = data.matchNameAway[i];
			memberListBaseStatsAwayClubView.labelNumber.text = UtilTextFormat.FormatNumber(data.shirtNumberAway[i]);
			memberListBaseStatsAwayClubView.iconPosition.spriteName = string.Format("general_icon_pos_{0}", positionAway[i]);
		}

		for (int i = 0; i < 16; ++i) {
			// Indices 0 and 11 take the keeper colours.
			var isKeeper = i == 0 || i == 11;
			var homeJersey = viewHome.jerseys[i];
			homeJersey.jerseyBaseSprite.color = !isKeeper ? data.colorShirtHome : data.colorShirtHomeKeeper;
			homeJersey.shirtLabel.color = !isKeeper ? data.colorNumberHome : data.colorNumberHomeKeeper;
			homeJersey.shirtLabel.text = UtilTextFormat.FormatNumber(data.shirtNumberHome[i]);
			homeJersey.lineupPosSprite.spriteName = string.Format("general_icon_pos_{0}", positionHome[i]);
			// Each jersey's BoxCollider is disabled here.
			homeJersey.GetComponent<BoxCollider>().enabled = false;

			var awayJersey = viewAway.jerseys[i];
			awayJersey.jerseyBaseSprite.color = !isKeeper ? data.colorShirtAway : data.colorShirtAwayKeeper;
			awayJersey.shirtLabel.color = !isKeeper ? data.colorNumberAway : data.colorNumberAwayKeeper;
			awayJersey.shirtLabel.text = UtilTextFormat.FormatNumber(data.shirtNumberAway[i]);
			awayJersey.lineupPosSprite.spriteName = string.Format("general_icon_pos_{0}", positionAway[i]);
			awayJersey.GetComponent<BoxCollider>().enabled = false;

			// Jerseys 11–15 keep their prefab positions; only the starting 11 move to the
			// formation.
			if (i >= 11) continue;
			homeJersey.transform.localPosition = formationPositionHome[i];
			awayJersey.transform.localPosition = formationPositionAway[i];
		}

        // ui refresh =/
        viewHome.container.GetComponent<UIWidget>().height = 800;
        NGUITools.UpdateWidgetCollider(viewHome.container.gameObject);
        viewHome.container.parent.GetComponent<UIScrollView>().UpdateScrollbars(true);
		viewHome.container.parent.GetComponent<UIScrollView>().UpdatePosition();
        viewAway.container.GetComponent<UIWidget>().height = 800;
        NGUITools.UpdateWidgetCollider(viewAway.container.gameObject);
        viewAway.container.parent.GetComponent<UIScrollView>().UpdateScrollbars(true);
		viewAway.container.parent.GetComponent<UIScrollView>().UpdatePosition();
	}
}
