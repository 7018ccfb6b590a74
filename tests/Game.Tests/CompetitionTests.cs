// J19 competition: the club's competitions listed from the server and a league table opened; the
// rules the tables mark settled places and movement by, in a league and in a cup's groups.
using System.Linq;
using UnityEngine;
using Xunit;

public class CompetitionTests : LoggedInTest {
    /// <summary>The competition screen as its scene holds it, opened five minutes after the login's
    /// sync, run until the competition list is filled anew from the server.</summary>
    private static CompetitionScreen OpenScreen() {
        // One second past five minutes after the login, so opening the screen fetches the
        // competition list again; the first test counts that single request.
        UtilTime.SetServerTime(UtilTime.GetCurrentTimestamp() + 301);
        CompetitionScreen screen = Blank.Of<CompetitionScreen>(1);
        screen.footer = Blank.Footer();
        SubMenuMain breadcrumb = Blank.Of<SubMenuMain>();
        // The breadcrumb's main item is the main menu; the four other menus start hidden until a
        // competition is opened.
        breadcrumb.mainSubMenu = screen.menuMain.gameObject.AddComponent<SubMenuItem>();
        foreach (MonoBehaviour menu in new MonoBehaviour[] { screen.menuStanding, screen.menuCup, screen.menuFixtures, screen.menuPlayer }) {
            menu.gameObject.AddComponent<SubMenuItem>();
            menu.gameObject.SetActive(false);
        }
        screen.submenuExtend.navToggle = Blank.Children<UIToggle>(screen.submenuExtend, 3);

        CompMenuMain main = screen.menuMain;
        // Three of each, one per competition slot in the main menu; the third slot stays empty
        // with the login's data.
        main.labelName = Blank.Children<UILabel>(main, 3);
        main.labelStanding = Blank.Children<UILabel>(main, 3);
        main.spriteBG = Blank.Children<UISprite>(main, 3);
        main.spriteFG = Blank.Children<UISprite>(main, 3);
        main.textureLogo = Blank.Children<UITextureSwitcher>(main, 3);
        main.buttonBlock = Blank.Children<UIButton>(main, 3).ToList();

        screen.menuStanding.gameObject.AddComponent<UIScrollView>();
        // The standing menu gets one row to start with; the eight-club table in the first test is
        // counted over all rows under it.
        screen.menuStanding.standingBlock.Add(Row(screen.menuStanding.standingContainer));

        CompMenuCup cup = screen.menuCup;
        cup.gameObject.AddComponent<UIScrollView>();
        CompItemToggle tabs = Blank.Of<CompItemToggle>();
        tabs.transform.parent = cup.transform;
        tabs.toggleCount = 2;
        tabs.roundToggles = Blank.Children<UIToggle>(tabs, 2);
        tabs.title1Label = Blank.Children<UILabel>(tabs, 2);
        tabs.title2Label = Blank.Children<UILabel>(tabs, 2);
        cup.toggleMenu = new[] { tabs };
        // One group container with one row, which is also added to the cup's standing blocks.
        CompItemContainer group = Blank.Of<CompItemContainer>();
        group.transform.parent = cup.baseContainer;
        group.gameObject.SetActive(true);
        group.groupItem = Row(group.transform);
        cup.groupContainer.Add(group);
        cup.standingBlock.Add(group.groupItem);

        breadcrumb.gameObject.SetActive(true);
        screen.gameObject.SetActive(true);
        // The screen is ready once the first competition's name is shown and its submenu manager
        // has been set.
        RunUntil(() => !string.IsNullOrEmpty(main.labelName[0].text) && screen.submenuManager != null);
        return screen;
    }

    private static CompItemLeague Row(Transform parent) {
        CompItemLeague row = Blank.Of<CompItemLeague>(1);
        row.transform.parent = parent;
        row.gameObject.SetActive(true);
        return row;
    }

    private static CompItemLeague RowOf(MonoBehaviour menu, string clubName) {
        // First throws when no row shows that club's name, so a missing club fails the test.
        return menu.GetComponentsInChildren<CompItemLeague>().First(r => r.clubNameLabel.text == clubName);
    }

    private static string Arrow(CompItemLeague row) {
        // Null when the arrow sprite is hidden, so a club that has not moved can be asserted with
        // Assert.Null.
        return row.standingSprite.gameObject.activeSelf ? row.standingSprite.spriteName : null;
    }

    [Fact]
    public void CompetitionsAreListedAndTheLeagueTableOpens() {
        CompetitionScreen screen = OpenScreen();
        Assert.Equal(1, Answered("competition.getdatacomp"));
        Assert.Equal(new[] { "Regional League", "Regional Cup", "" }, screen.menuMain.labelName.Select(l => l.text));
        // The league slot shows the club's place with an ordinal suffix; the cup slot shows the
        // group stage.
        Assert.Equal(UtilTextFormat.GetNumberWithSuffix(2), screen.menuMain.labelStanding[0].text);
        Assert.Equal(Localization.Get("CompRound GStage"), screen.menuMain.labelStanding[1].text);
        // The third slot has no competition, so its button is disabled.
        Assert.False(screen.menuMain.buttonBlock[2].isEnabled);

        screen.viewFixture("CMP0001");
        CompItemLeague own = RowOf(screen.menuStanding, "Riverside FC");
        Assert.Equal("3", own.positionLabel.text);
        Assert.Equal("3", own.statPointLabel.text);
        // The own club is third with 3 points and has dropped a place since the last round.
        Assert.Equal("standing_icon_arrow_down_01", Arrow(own));
        Assert.Equal("1", RowOf(screen.menuStanding, "Eastbrook Rovers").positionLabel.text);
        Assert.Equal(8, screen.menuStanding.GetComponentsInChildren<CompItemLeague>().Length);
    }

    [Fact]
    public void LeagueTableMarksOnlySettledPlaces() {
        // Four clubs, one match left each, one promotion and one relegation place: the leader (13,
        // the others can reach 12 at most) is champion, the last (0, can reach 3) is relegated.
        ReplyFiles.Action("competition.getdatacomp", "#0", "{\"compfixture\":[{\"name\":\"Small League\",\"comp_type\":\"LEAGUE\",\"comp_id\":\"CMP0009\","
            + "\"group_id\":\"CMP0009_G1\",\"rank\":0,\"match_total\":6,\"promotion_count\":1,\"relegation_count\":1,\"qualified_data\":[],"
            + "\"club_name\":{\"AMT0001\":\"Riverside FC\",\"AMT0002\":\"Northgate Athletic\",\"AMT0003\":\"Eastbrook Rovers\",\"AMT0004\":\"Harbour Town\"},"
            + "\"club_standing\":{" + Standing("AMT0001", 0, 1, 13) + "," + Standing("AMT0002", 1, 0, 9) + ","
            + Standing("AMT0003", 2, 2, 4) + "," + Standing("AMT0004", 3, 3, 0) + "},\"color_comp\":[[1,2,3],[4,5,6],[7,8,9]]}]}");
        // Standings here take (club, rank, last rank, points), with ranks from 0: Riverside rose
        // from 1 to 0, Northgate fell from 0 to 1, and Eastbrook and Harbour kept their places.
        CompetitionScreen screen = OpenScreen();
        screen.viewFixture("CMP0009");

        CompItemLeague first = RowOf(screen.menuStanding, "Riverside FC");
        Assert.Equal("competition_icon_standing_champion_promoted", first.infoSprite.spriteName);
        Assert.Equal("standing_icon_arrow_up_01", Arrow(first));
        Assert.Equal("standing_icon_arrow_down_01", Arrow(RowOf(screen.menuStanding, "Northgate Athletic")));
        // Eastbrook, on 4, can reach 7 and cannot catch the leader, while Harbour can reach only
        // 3, so Eastbrook is neither promoted nor relegated.
        Assert.False(RowOf(screen.menuStanding, "Eastbrook Rovers").infoSprite.gameObject.activeSelf);
        CompItemLeague last = RowOf(screen.menuStanding, "Harbour Town");
        Assert.Equal("competition_icon_standing_relegated", last.infoSprite.spriteName);
        Assert.True(last.infoSprite.gameObject.activeSelf);
        // Harbour kept its last rank, so its relegated row shows no arrow.
        Assert.Null(Arrow(last));
    }

    [Fact]
    public void CupGroupsMarkQualifiedClubsAndMovementLikeTheLeague() {
        CompetitionScreen screen = OpenScreen();
        BaseCompetitionData cup = CompFixtureGetter.GetInstance().getCompDataByCompID("CUP0001");
        // Group A after its second match day: the leader wins again and Oakridge City climbs from 3rd.
        BaseCompetitionData.GroupStanding leader = cup.subGroup[0].clubStanding["AMT0001"];
        // 9 points from 3 matches settles the leader's qualification from its group.
        leader.point = 9;
        leader.match_count = 3;
        BaseCompetitionData.GroupStanding climber = cup.subGroup[0].clubStanding["AMT0007"];
        // Oakridge's last rank of 2 and Eastbrook's of 1 give them an up and a down arrow once the
        // table is redrawn from the new ranks.
        climber.last_rank = 2;
        BaseCompetitionData.GroupStanding faller = cup.subGroup[0].clubStanding["AMT0003"];
        faller.last_rank = 1;
        screen.viewFixture("CUP0001");

        CompItemLeague first = RowOf(screen.menuCup, "Riverside FC");
        Assert.Equal("competition_icon_standing_qualified", first.infoSprite.spriteName);
        Assert.True(first.infoSprite.gameObject.activeSelf);
        Assert.False(RowOf(screen.menuCup, "Oakridge City").infoSprite.gameObject.activeSelf);
        Assert.Equal("standing_icon_arrow_up_01", Arrow(RowOf(screen.menuCup, "Oakridge City")));
        Assert.Equal("standing_icon_arrow_down_01", Arrow(RowOf(screen.menuCup, "Eastbrook Rovers")));
        // The leader kept its place, so only the qualified mark shows on its row.
        Assert.Null(Arrow(first));
        // Eight named rows in the cup's groups, whatever empty rows are also present.
        Assert.Equal(8, screen.menuCup.GetComponentsInChildren<CompItemLeague>().Count(r => !string.IsNullOrEmpty(r.clubNameLabel.text)));
    }

    [Fact]
    public void FixturePhasesFollowTheClockAndAFixtureWithoutLiveStateIsPostponed() {
        // Pre-match window a day before kick-off, suggestions closed 600 s before, live for 1800 s,
        // a missing live state waits 300 s before counting as postponed.
        BaseCompetitionData.FixturesData fixture = new BaseCompetitionData.FixturesData { timestamp = 100000, live = UtilCompetition.LIVE_NONE };
        // One second before the day-long window the phase is still next match; at exactly 86400 s
        // before kick-off it is preparation.
        int[] at = { 100000 - 86401, 100000 - 86400, 100000 - 600, 100000, 100000 + 300, 100000 + 1800 };
        int[] phases = { UtilCompetition.PHASE_NEXTMATCH, UtilCompetition.PHASE_PREPARATION, UtilCompetition.PHASE_WAIT,
            UtilCompetition.PHASE_PREPARING, UtilCompetition.PHASE_POSTPONED, UtilCompetition.PHASE_UPDATED };
        Assert.Equal(phases, at.Select(t => UtilCompetition.GetFixturePhase(t, fixture)));
        // At 61 s after kick-off, still preparing, the next check falls at 120 s.
        Assert.Equal(100000 + 120, UtilCompetition.GetFixtureNext(100000 + 61, UtilCompetition.PHASE_PREPARING, fixture));
        // At 60 s after kick-off the next update is one minute later, at 120 s.
        Assert.Equal(100000 + 60 + 60, UtilCompetition.GetNextUpdateTime(100000 + 60, new[] { fixture }));

        fixture.live = UtilCompetition.LIVE_ACTIVE;
        Assert.Equal(UtilCompetition.PHASE_LIVE, UtilCompetition.GetFixturePhase(100000 + 300, fixture));
        // Live at 300 s, the next update waits until the 1800 s live window has ended, plus 30 s.
        Assert.Equal(100000 + 1800 + 30, UtilCompetition.GetNextUpdateTime(100000 + 300, new[] { fixture }));
    }

    private static string Standing(string club, int rank, int lastRank, int point) {
        // Only match count, last rank, points and rank are set; every other stat is 0, so ties and
        // goals play no part in the tables built from it.
        return "\"" + club + "\":{\"match_count\":5,\"goal_diff\":0,\"last_rank\":" + lastRank + ",\"win\":0,\"draw\":0,\"lose\":0,"
            + "\"goal\":0,\"conceded\":0,\"point\":" + point + ",\"rank\":" + rank + "}";
    }
}
