using UnityEngine;

/// <summary>
/// Pre-match screen for the club's next fixture: both clubs and the competition. The fixture is
/// handed on by SetMatch before the scene loads, and the preview is checked with
/// club.getprematchdata through MatchPreviewGetter.
/// </summary>
public class PreviewScreen : MonoBehaviour
{
	private static BaseCompetitionData.ClubFixturesData MatchData;

	public UITextureSwitcher logoClubHome;
	public UITextureSwitcher logoClubAway;
	public UILabel labelClubHome;
	public UILabel labelClubAway;
	public UITextureSwitcher logoComp;
	public GameObject blockContent;
	public GameObject blockLoading;

	public static void SetMatch(BaseCompetitionData.ClubFixturesData match)
	{
		MatchData = match;
	}

	public static void Reset()
	{
		MatchData = null;
	}

	void Start()
	{
		ClubFixtureGetter fixtureGetter = ClubFixtureGetter.GetInstance();
		logoClubHome.loadTexture(UtilClub.GetClubLogo(MatchData.clubHome));
		logoClubAway.loadTexture(UtilClub.GetClubLogo(MatchData.clubAway));
		labelClubHome.text = fixtureGetter.getClubName(MatchData.clubHome);
		labelClubAway.text = fixtureGetter.getClubName(MatchData.clubAway);
		logoComp.loadTexture(UtilCompetition.GetCompLogo(MatchData.compID));

		// The content stays hidden behind the loading view until the preview reply arrives.
		blockContent.SetActive(false);
		blockLoading.SetActive(true);
		MatchPreviewGetter.GetInstance().getMatchPreview(MatchData.matchID, onPreviewLoaded);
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
		blockContent.SetActive(true);
	}

	private void goBack()
	{
		SceneManager.GetInstance().gotoPreviousScene();
	}
}
