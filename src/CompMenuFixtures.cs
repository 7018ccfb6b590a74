/*
 * Lists the selected competition's fixtures in kickoff order with status, score, club names and
 * logos, and lets the user pick one to watch. On enable the selection is cleared, which disables
 * the footer action, and refresh fills one pooled row per fixture. refresh sorts the fixture list
 * itself, so a row's index equals its fixture's index, which toggle and watchMatch use to find the
 * fixture of the chosen row. watchMatch sets up the selected fixture's match and changes scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompMenuFixtures : MonoBehaviour
{
    public CompetitionScreen screen;

    // Window Fixtures
    public Transform fixtureContainer;
    public List<CompItemFixtures> fixturesBlock;

    [HideInInspector]
    public bool holdRefresh;
    /// <summary>
    /// Set while toggles are changed from code so toggle() ignores those events.
    /// </summary>
    bool holdToggle;

    void OnEnable()
    {
        GetComponent<SubMenuItem>().subMenuName = screen.compName;

        holdRefresh = false;
        holdToggle = false;
        releaseToggle();
        refresh();
    }

    /// <summary>
    /// Handles only the toggle being switched on. A fixture whose live value is above LIVE_NONE
    /// enables the footer action; any other disables it.
    /// </summary>
    public void toggle()
    {
        if (!holdToggle && UIToggle.current.value)
        {
            CompItemFixtures item = UIToggle.current.GetComponent<CompItemFixtures>();
            int index = fixturesBlock.IndexOf(item);

            if (screen.getSelectedCompData().fixtures[index].live > UtilCompetition.LIVE_NONE)
                screen.footer.enableAction();
            else
                screen.footer.disableAction();
        }
    }

    /// <summary>
    /// Uses the selected row's fixture; getIndex returns -1 when no row is selected. The last
    /// argument passes whether the fixture is LIVE_UPDATED.
    /// </summary>
    public void watchMatch()
    {
        int index = getIndex();
        BaseCompetitionData.FixturesData fix = screen.getSelectedCompData().fixtures[index];
        UserSelf user = UserSelf.GetInstance();
        MatchController.SetUpMatchComp(user.userID, user.clubDetails.clubID, fix.hashID, fix.live == UtilCompetition.LIVE_UPDATED);
        ChangeScene.Go("1012 Match Screen");
    }

    int getIndex()
    {
        for (int i = 0; i < fixturesBlock.Count; i++)
        {
            if (fixturesBlock[i].itemToggle.value)
                return i;
        }
        return -1;
    }

    public string getCompType()
    {
        BaseCompetitionData data = screen.getSelectedCompData();
        return data.compType;
    }

    /// <summary>
    /// optionCanBeNone is lifted per toggle so it can be switched off and then restored, so the
    /// user cannot later clear the selection.
    /// </summary>
    void releaseToggle()
    {
        holdToggle = true;
        for (int i = 0; i < fixturesBlock.Count; i++)
        {
            fixturesBlock[i].itemToggle.optionCanBeNone = true;
            fixturesBlock[i].itemToggle.value = false;
            fixturesBlock[i].itemToggle.optionCanBeNone = false;
        }
        holdToggle = false;
        screen.footer.disableAction();
    }

    void refresh()
    {
        screen.setCompPrize();

        BaseCompetitionData compData = screen.getSelectedCompData();
        holdToggle = true;
        // Rows are cloned from the first until there is one per fixture; spare rows are hidden
        // after the fill loop.
        int g = fixturesBlock.Count;
        for(; g < compData.fixtures.Count; g++)
        {
            CompItemFixtures copy = UtilGeneral.ShowPrefab(fixturesBlock[0].gameObject, fixtureContainer).GetComponent<CompItemFixtures>();
            fixturesBlock.Add(copy);
        }

        UtilColor c = UtilColor.GetInstance();
        string currentClubID = UserSelf.GetInstance().clubDetails.clubID;

        g = 0;
        // Sorted in place on the shared competition data, so fixture indexes match row indexes for
        // toggle and watchMatch.
        compData.fixtures.Sort(delegate(BaseCompetitionData.FixturesData x, BaseCompetitionData.FixturesData y)
        {
            return x.timestamp.CompareTo(y.timestamp);
        });
        foreach(var fix in compData.fixtures)
        {
            CompItemFixtures item = fixturesBlock[g];
            item.transform.localPosition = new Vector3(0, g * -50, 0f);

            string matchLabel = string.Empty;
            Color matchColor = Color.white;
            string scoreText = string.Empty;
            switch (fix.live)
            {
                // A fixture not yet live but past kickoff shows Prepare within postponePrepare of
                // its timestamp and Delayed after that; before kickoff no status is shown.
                // Example: kickoff 1000, postponePrepare 300: now 1200 gives Prepare, 1400 gives
                // Delayed.
                case UtilCompetition.LIVE_NONE:
                    int now = UtilTime.GetCurrentTimestamp();
                    if (now > fix.timestamp)
                    {
                        int prepareTime = SystemConfig.GetInstance().config.confPreMatch.postponePrepare;
                        if (now < fix.timestamp + prepareTime)
                        {
                            matchLabel = Localization.Get("1101 Fixture - Label Prepare");
                            matchColor = c.colorPrepare;
                        }
                        else
                        {
                            matchLabel = Localization.Get("1101 Fixture - Label Delayed");
                            matchColor = c.colorDelayed;
                        }
                    }

                    scoreText = Localization.Get("1101 Fixture - Label VS");
                    break;
                case UtilCompetition.LIVE_ACTIVE:
                    matchLabel = Localization.Get("1101 Fixture - Label Live");
                    matchColor = c.colorLive;

                    scoreText = Localization.Get("1101 Fixture - Label VS");
                    break;
                case UtilCompetition.LIVE_UPDATED:
                    matchLabel = Localization.Get("1101 Fixture - Label Ended");
                    matchColor = c.colorEnded;

                    // Only LIVE_UPDATED fixtures show a score; the other states show the VS text.
                    scoreText = string.Format(Localization.Get("0000 General - Score"),
                        UtilTextFormat.FormatNumber(fix.scoreHome), UtilTextFormat.FormatNumber(fix.scoreAway));
                    break;
            }

            item.statusLabel.text = matchLabel;
            item.statusLabel.color = matchColor;
            item.scoreLabel.text = scoreText;
            item.clubName1Label.text = compData.clubName[fix.clubHome];
            item.clubName2Label.text = compData.clubName[fix.clubAway];
            // The user's own club is highlighted on whichever side it plays.
            if (fix.clubHome.Equals(currentClubID))
            {
                item.clubName1Label.color = c.colorClubSelf;
            }
            else
            {
                item.clubName1Label.color = Color.white;
            }
            if (fix.clubAway.Equals(currentClubID))
            {
                item.clubName2Label.color = c.colorClubSelf;
            }
            else
            {
                item.clubName2Label.color = Color.white;
            }
            item.clubLogo1Texture.loadTexture(UtilClub.GetClubLogo(fix.clubHome));
            item.clubLogo2Texture.loadTexture(UtilClub.GetClubLogo(fix.clubAway));
            item.timeLabel.text = UtilTime.GetFormattedLocalTime(fix.timestamp, UtilTime.TimeFormat.HOURMINUTE);
            item.gameObject.SetActive(true);
            g++;
        }

        for(; g < fixturesBlock.Count; g++)
        {
            fixturesBlock[g].gameObject.SetActive(false);
        }

        fixtureContainer.parent.GetComponent<UIScrollView>().ResetPosition();
        holdToggle = false;
    }
}
