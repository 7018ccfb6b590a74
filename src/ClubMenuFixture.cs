using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The club's fixture list; the footer action watches the picked match once it is live or ended.
/// </summary>
public class ClubMenuFixture : MonoBehaviour
{
	private const int ITEM_HEIGHT = 50;

	public ClubScreen screen;
	public Transform fixtureContainer;
	public List<ClubItemFixture> fixtureList;

	private BaseCompetitionData.ClubFixturesData selectedFixture;

	void OnEnable()
	{
		refresh();
	}

	public void refresh()
	{
		UserSelf user = UserSelf.GetInstance();
		string clubID = user.clubDetails.clubID;
		ClubFixtureGetter getter = ClubFixtureGetter.GetInstance();
		List<BaseCompetitionData.ClubFixturesData> fixtures = getter.getFixtures();
		Dictionary<string, string> clubName = getter.getClubName();

		selectedFixture = null;
		screen.footer.disableAction();

		// Rows are cloned from the first row, so the list needs one row in the scene.
		for (int i = fixtureList.Count; i < fixtures.Count; i++)
		{
			fixtureList.Add(UtilGeneral.ShowPrefab(fixtureList[0].gameObject, fixtureContainer).GetComponent<ClubItemFixture>());
		}

		int index = 0;
		for (; index < fixtures.Count; index++)
		{
			BaseCompetitionData.ClubFixturesData fixture = fixtures[index];
			bool isHome = fixture.clubHome.Equals(clubID);
			string oppClubID = isHome ? fixture.clubAway : fixture.clubHome;

			ClubItemFixture item = fixtureList[index];
			item.gameObject.SetActive(true);
			item.transform.localPosition = new Vector3(0, index * -ITEM_HEIGHT, 0);
			item.setFixtureData(fixture, clubName[oppClubID], isHome);
			item.refresh();

			UIToggle toggle = item.GetComponent<UIToggle>();
			toggle.optionCanBeNone = true;
			toggle.value = false;
			toggle.optionCanBeNone = false;
		}
		for (; index < fixtureList.Count; index++)
		{
			fixtureList[index].gameObject.SetActive(false);
		}

		fixtureContainer.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	public void onItemSelect()
	{
		if (UIToggle.current.value)
		{
			selectedFixture = UIToggle.current.GetComponent<ClubItemFixture>().getFixtureData();
			// live is -1 before kick-off, 0 while playing and 1 once ended; only the last two can
			// be watched.
			if (selectedFixture.live > UtilCompetition.LIVE_NONE)
			{
				screen.footer.enableAction();
			}
			else
			{
				screen.footer.disableAction();
			}
		}
	}

	public void watchMatch()
	{
		if (selectedFixture == null || selectedFixture.live <= UtilCompetition.LIVE_NONE)
		{
			return;
		}

		UserSelf user = UserSelf.GetInstance();
		// An ended match is set up as a replay.
		MatchController.SetUpMatchComp(user.userID, user.clubDetails.clubID, selectedFixture.hashID, selectedFixture.live == UtilCompetition.LIVE_UPDATED);
		ChangeScene.Go("1012 Match Screen");
	}
}
