using UnityEngine;

/// <summary>
/// Popup about another club, with info, season and trophy tabs that read the club from here.
/// </summary>
public class ClubMiniPopup : MonoBehaviour
{
	public ClubMiniPopupInfo menuInfo;
	public ClubMiniPopupSeason menuSeason;
	public ClubMiniPopupTrophy menuTrophy;

	private BaseClubData mClubData;

	public BaseClubData getClub()
	{
		return mClubData;
	}

	/// <summary>
	/// The club is set after the popup is created, so the open tab is refreshed here; the others
	/// refresh when enabled.
	/// </summary>
	public void setClub(BaseClubData clubData)
	{
		mClubData = clubData;

		if (menuInfo.gameObject.activeInHierarchy) menuInfo.refresh();
		if (menuSeason.gameObject.activeInHierarchy) menuSeason.refresh();
		if (menuTrophy.gameObject.activeInHierarchy) menuTrophy.refresh();
	}

	public void close()
	{
		Destroy(gameObject);
	}
}
