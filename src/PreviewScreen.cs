using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pre-match screen for the club's next fixture: both clubs and the competition. The fixture is
/// handed on by SetMatch before the scene loads, and the preview is checked with
/// club.getprematchdata through MatchPreviewGetter.
/// </summary>
public class PreviewScreen : MonoBehaviour
{
	private static BaseCompetitionData.ClubFixturesData Fixture;

	public UITextureSwitcher logoClubHome;
	public UITextureSwitcher logoClubAway;
	public UILabel labelClubHome;
	public UILabel labelClubAway;
	public UITextureSwitcher logoComp;
	public UILabel labelMatchName;
	public UILabel labelMembersHome;
	public UILabel labelMembersAway;
	public GameObject blockContent;
	public GameObject blockLoading;

	public static void SetMatch(BaseCompetitionData.ClubFixturesData match)
	{
		Fixture = match;
	}

	public static void Reset()
	{
		Fixture = null;
	}

	void Start()
	{
		ClubFixtureGetter fixtureGetter = ClubFixtureGetter.GetInstance();
		logoClubHome.loadTexture(UtilClub.GetClubLogo(Fixture.clubHome));
		logoClubAway.loadTexture(UtilClub.GetClubLogo(Fixture.clubAway));
		labelClubHome.text = fixtureGetter.getClubName(Fixture.clubHome);
		labelClubAway.text = fixtureGetter.getClubName(Fixture.clubAway);
		logoComp.loadTexture(UtilCompetition.GetCompLogo(Fixture.compID));

		// The content stays hidden behind the loading view until the preview reply arrives.
		blockContent.SetActive(false);
		blockLoading.SetActive(true);
		MatchPreviewGetter.GetInstance().getMatchPreview(Fixture.matchID, onPreviewLoaded);
	}

	/// <summary>
	/// A preview the server refuses (#7015) is reported and the player is sent back.
	/// </summary>
	private void onPreviewLoaded()
	{
		blockLoading.SetActive(false);
		if (!MatchPreviewGetter.GetInstance().dataValid)
		{
			GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
			popup.activateLayoutAccept(Localization.Get("1014 Failed - Title"), Localization.Get("1014 Failed - Info"), goBack);
			popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
			return;
		}
		MatchPreview preview = MatchPreviewGetter.GetInstance().previewData;
		labelMatchName.text = string.Format(Localization.Get(ConstLocalization.PREVIEW_MATCHNAME), preview.matchName);
		labelMembersHome.text = getMembersText(preview.membersHome);
		labelMembersAway.text = getMembersText(preview.membersAway);
		blockContent.SetActive(true);
	}

	private static string getMembersText(List<string> members)
	{
		if (members.Count == 0) return Localization.Get(ConstLocalization.PREVIEW_NONE);
		return string.Format(Localization.Get(ConstLocalization.PREVIEW_MEMBERS), string.Join(", ", members.ToArray()));
	}

	private void goBack()
	{
		SceneManager.GetInstance().gotoPreviousScene();
	}
}
