// J20 match preview and match: the preview of the club's next fixture (and its refusal, #7015), a
// user's match file fetched from the server and played to the final whistle; MatchData.parseFSM,
// MatchField and MatchStatistic on a small match file.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the preview and match screens against replies the tests set up: ReplyFiles stubs server
/// actions and writes files under the local server, and waits are keyed on Answered for an action
/// or on screen state. Frames are advanced by RunUntil or by bounded RunFrame loops, so a screen
/// that never gets there fails the asserts instead of hanging. OpenMatch builds a bare
/// MatchController, adds the child views, components and assets it needs, and activates it last.
/// PlayToTheEnd chains ServeMatch, OpenMatch, the Ready wait and startMatch. Tests that edit
/// scenarioData start from ShippedMatch, a fresh parse of the shipped match_001 file.
/// </summary>
public class MatchTests : LoggedInTest {
    private static UserSelf user { get { return UserSelf.GetInstance(); } }

    /// <summary>The match screen as its scene holds it, started for a user's match file.</summary>
    private static MatchController OpenMatch(string filename) {
        // Reset runs before the user and file are set, so it can't clear that setup.
        MatchController.Reset();
        MatchController.SetUpMatchUser(user.userID, filename, false);
        // Blank prefabs registered under these paths exist before the controller is built and
        // activated.
        Blank.Prefab<UtilTextureLabel>("00 Prefab/Texture Label/Texture Shirt Number");
        Blank.Prefab<UtilTextureLabel>("00 Prefab/Texture Label/Texture Shirt Name");
        Blank.Prefab<Transform>("00 Prefab/Vfx_Particles/Vfx_popupreward_particle");
        MatchController match = Blank.Of<MatchController>(3);
        // Fourteen button views a side, indexed by slot; the substitution test reads slot 5.
        match.content.buttonsHome = Blank.Children<MatchButtonsView>(match.content, 14);
        match.content.buttonsAway = Blank.Children<MatchButtonsView>(match.content, 14);
        MatchStatisticView stats = match.popupStatistic.matchStatsView;
        // Bare test objects lack the NGUI widget, scroll view and sprite components these views
        // work on, so each is added by hand.
        stats.containerStatHome.AddComponent<UIWidget>();
        stats.containerStatAway.AddComponent<UIWidget>();
        stats.gameObject.AddComponent<UIScrollView>();
        match.popupStatistic.playerStatsView.containerPlayer.gameObject.AddComponent<UIWidget>();
        match.popupStatistic.playerStatsView.gameObject.AddComponent<UIScrollView>();
        match.popupStatistic.playerStatsView.blockPlayerRatingView.iconEvent.AddComponent<UISprite>();
        match.popupStatistic.playerStatsView.blockPlayerRatingView.iconSubs.AddComponent<UISprite>();
        foreach (MatchLineupView lineup in new[] { match.popupStatistic.lineupHomeView, match.popupStatistic.lineupAwayView }) {
            lineup.jerseys = Blank.Children<ClubItemJersey>(lineup, 16);
            // NGUI's UICamera finds clickable objects through colliders, so each jersey gets one.
            foreach (ClubItemJersey jersey in lineup.jerseys) jersey.gameObject.AddComponent<BoxCollider>();
            lineup.container.gameObject.AddComponent<UIWidget>();
            lineup.gameObject.AddComponent<UIScrollView>();
        }
        // One shared TextAsset holding an empty JSON array stands in for all five cutscene assets,
        // so no cutscene entries are read.
        match.scene.cutscene2dList = match.scene.cutscene2dData = match.scene.cutscene3dList
            = match.scene.cutscene3dConvert = match.scene.cutscene3dBase = new TextAsset("[]");
        // Activated only after all the wiring above, so its startup sees the views and assets in
        // place.
        match.gameObject.SetActive(true);
        return match;
    }

    [Fact]
    public void PreviewShowsTheNextFixtureThenAMatchFileIsFetchedAndPlayedToTheEnd() {
        BaseCompetitionData.ClubFixturesData next = user.getNextMatch();
        // The fixture is handed over before the preview is built and activated.
        PreviewScreen.SetMatch(next);
        PreviewScreen preview = Blank.Of<PreviewScreen>(1);
        preview.gameObject.SetActive(true);
        // One answered club.getprematchdata request is awaited, then the content block shown with
        // the loading block hidden.
        RunUntil(() => Answered("club.getprematchdata") == 1 && preview.blockContent.activeSelf && !preview.blockLoading.activeSelf);
        Assert.Equal(ClubFixtureGetter.GetInstance().getClubName(next.clubHome), preview.labelClubHome.text);
        Assert.Equal(ClubFixtureGetter.GetInstance().getClubName(next.clubAway), preview.labelClubAway.text);
        Assert.True(MatchPreviewGetter.GetInstance().dataValid);
        Assert.Equal(string.Format(Localization.Get("1014 Preview - Match Name"), "Regional League - Round 1"), preview.labelMatchName.text);
        Assert.Equal(string.Format(Localization.Get("1014 Preview - Members"), "Leo Hart"), preview.labelMembersHome.text);
        Assert.Equal(Localization.Get("1014 Preview - None"), preview.labelMembersAway.text);

        MatchController match = OpenMatch("match_001");
        // The match file is ready once its url came back and the start button shows without the
        // loading block.
        RunUntil(() => Answered("profile.watchmatchstandard") == 1 && match.popupStart.buttonStartMatch.activeSelf
            && !match.popupStart.loadingBlock.activeSelf);
        Assert.Equal("Riverside FC", match.header.labelClubHome.text);
        Assert.Equal("Northgate Athletic", match.header.labelClubAway.text);
        MatchStatisticView stats = match.popupStatistic.matchStatsView;
        Assert.False(stats.iconLoadingHome.activeSelf || stats.iconLoadingAway.activeSelf
            || match.popupStatistic.lineupHomeView.iconLoading.activeSelf || match.popupStatistic.lineupAwayView.iconLoading.activeSelf);

        // Paused at half time (turn 2300, 25 turns a frame): the home side held the ball for 1950
        // of the 2301 turns played, on top of the count's starting 1 against 0.
        match.startMatch();
        // At most 100 one-second frames, stopping when the report reads half time.
        for (int frame = 0; frame < 100 && match.footer.labelReport.text != Localization.Get("1012 Report - Half Time"); frame++) EngineHost.RunFrame(1f);
        match.togglePause();
        EngineHost.RunFrame(1f);
        // 1951 / 2302 is about 0.8475, shown as 85 percent home and 15 away; the fill amount is
        // checked to four decimals.
        Assert.Equal(string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(85)), stats.labelHomeBPoss.text);
        Assert.Equal(string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(15)), stats.labelAwayBPoss.text);
        Assert.Equal(1951f / 2302f, stats.spriteBPoss.fillAmount, 4);

        match.togglePause();
        match.toggleSpeed();
        match.toggleSpeed();
        // Unpaused and the speed toggled twice, up to 200 more frames must reach the post-match
        // block.
        for (int frame = 0; frame < 200 && !match.content.blockPostMatch.activeSelf; frame++) EngineHost.RunFrame(1f);
        Assert.True(match.content.blockPostMatch.activeSelf);
        Assert.Equal(new[] { 2, 0 }, match.getScore());
        Assert.Equal(string.Format(Localization.Get("0000 General - Score"), 2, 0), match.header.labelScore.text);
        Assert.Equal(Localization.Get("1012 Report - Full Time"), match.footer.labelReport.text);
        Assert.Equal("2", match.popupStatistic.matchStatsView.labelHomeSOT.text);
        Assert.Equal("1", match.popupStatistic.matchStatsView.labelAwayYCard.text);
        // The user played up front for the home side and scored once.
        Assert.True(match.popupPerformanceReward.gameObject.activeSelf);
        MatchPerformanceReward popup = match.popupPerformanceReward;
        Assert.Equal("1", popup.perfGoalLabel.text);
        // His rewards as the match file gives them; a line he earned nothing on reads None.
        string none = Localization.Get("0000 General - None");
        // The total is the sum of the cash lines: 500 + 300 + 200 + 150 + 400 = 1550, the only
        // value put through FormatNumber.
        Assert.Equal(new[] { "500", "300", none, none, "200", "150", "400", UtilTextFormat.FormatNumber(1550L), "120", "15" },
            new[] { popup.cashGoalLabel, popup.cashAssistLabel, popup.cashTackleLabel, popup.cashSaveLabel, popup.cashRatingLabel,
                popup.cashCSheetLabel, popup.cashMomLabel, popup.cashRewardLabel, popup.expRewardLabel, popup.fameRewardLabel }.Select(label => label.text));
    }

    /// <summary>The server's url of a match file of this test's own.</summary>
    private static void ServeMatch(string name, JObject file) {
        // The action answers #0 with a url under the local server's matches folder; with a null
        // file nothing is written there, so fetching the url fails.
        ReplyFiles.Action("profile.watchmatchstandard", "#0", "{\"url\":\"http://127.0.0.1:18080/matches/" + name + ".json\"}");
        if (file != null) ReplyFiles.Write("matches/" + name + ".json", file.ToString());
    }

    private static JObject ShippedMatch() {
        // Parsed anew on each call, so a test can change its copy without touching the others.
        return JObject.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data", "matches", "match_001.json")));
    }

    private static bool Ready(MatchController match) {
        return match.popupStart.buttonStartMatch.activeSelf && !match.popupStart.loadingBlock.activeSelf;
    }

    /// <summary>This test's own match file served, opened, started and played until the post-match block shows.</summary>
    private static MatchController PlayToTheEnd(string name, JObject file) {
        // Only 50 frames are allowed; callers check the post-match block themselves when they
        // depend on it.
        ServeMatch(name, file);
        MatchController match = OpenMatch(name);
        RunUntil(() => Ready(match));
        match.startMatch();
        for (int frame = 0; frame < 50 && !match.content.blockPostMatch.activeSelf; frame++) EngineHost.RunFrame(1f);
        return match;
    }

    [Fact]
    public void PreviewRefusedIsReportedAndShowsNoContent() {
        // The refusal code is served for the preview request, and a confirmation prefab is
        // registered so the refusal has a popup to open.
        ReplyFiles.Action("club.getprematchdata", "#7015");
        Blank.Prefab<GeneralPopupConfirmation>("00 Prefab/Popups/Popup Confirmation");
        PreviewScreen.SetMatch(user.getNextMatch());
        PreviewScreen preview = Blank.Of<PreviewScreen>(1);
        preview.gameObject.SetActive(true);
        // The wait is on the popup appearing, as the preview shows no block to wait on.
        RunUntil(() => Object.FindObjectOfType<GeneralPopupConfirmation>() != null);
        Assert.Equal(Localization.Get("1014 Failed - Title"), Object.FindObjectOfType<GeneralPopupConfirmation>().title1Label.text);
        Assert.False(MatchPreviewGetter.GetInstance().dataValid);
        Assert.False(preview.blockContent.activeSelf);
        Assert.False(preview.blockLoading.activeSelf);
    }

    [Fact]
    public void MatchFileNotThereYetCanBeFetchedAgain() {
        // The url is served but no file is behind it, so the fetch ends on the connection error
        // text.
        ServeMatch("match_late", null);
        MatchController match = OpenMatch("match_late");
        RunUntil(() => match.popupStart.loadingLabel.text == Localization.Get("1012 Loading - Error Connection"));
        Assert.True(match.popupStart.buttonError2.activeSelf);
        Assert.False(match.popupStart.buttonError1.activeSelf);

        // The file now exists at the same url; the retry must ask the action a second time, hence
        // two answers.
        ServeMatch("match_late", ShippedMatch());
        match.retryConnection();
        RunUntil(() => Ready(match));
        Assert.Equal(2, Answered("profile.watchmatchstandard"));
        Assert.Equal("Northgate Athletic", match.header.labelClubAway.text);
    }

    [Fact]
    public void SubstituteSubstitutedThenScoringIsCreditedToWhoIsOnThePitch() {
        // A small match: lineup 12 replaces the starter in slot 5, is replaced in turn by lineup 13,
        // who then scores from slot 5.
        JObject file = ShippedMatch();
        file["scenarioData"] = JArray.Parse("[{\"turn\":0,\"text\":\"1012 Report - Kick Off\"},"
            + "{\"turn\":100,\"events\":[{\"type\":\"substitution\",\"values\":[0,5,12]}]},"
            + "{\"turn\":200,\"events\":[{\"type\":\"substitution\",\"values\":[0,5,13]}]},"
            + "{\"turn\":300,\"events\":[{\"type\":\"goal\",\"values\":[0,5]}]},"
            + "{\"turn\":400,\"text\":\"1012 Report - Full Time\"}]");
        MatchController match = PlayToTheEnd("match_small", file);

        // Rows are read top to bottom by their y position. The first substitution lists lineup 5
        // then 12, the second 12 then 13, and the goal 13, giving five rows.
        JArray names = (JArray)file["matchNameHome"];
        string[] timeline = match.popupStatistic.matchStatsView.containerStatHome.GetComponentsInChildren<MatchBaseStatsObjectView>()
            .OrderByDescending(row => row.transform.localPosition.y).Select(row => row.labelName.text).ToArray();
        Assert.Equal(new[] { (string)names[5], (string)names[12], (string)names[12], (string)names[13], (string)names[13] }, timeline);
        // Slot 5's button shows the shirt number of lineup 13, the last to come on there.
        Assert.Equal(UtilTextFormat.FormatNumber((int)file["shirtNumberHome"][13]), match.content.buttonsHome[5].labelNumber.text);
    }

    [Fact]
    public void MomentsOfTheFinalFrameAreListedOnce() {
        JObject file = ShippedMatch();
        // At 25 turns a frame, as the half-time comment in the first test gives, kick-off, both
        // goals and full time all fall within the first frame.
        file["scenarioData"] = JArray.Parse("[{\"turn\":0,\"text\":\"1012 Report - Kick Off\"},"
            + "{\"turn\":10,\"events\":[{\"type\":\"goal\",\"values\":[0,9]}]},"
            + "{\"turn\":15,\"events\":[{\"type\":\"goal\",\"values\":[0,10]}]},"
            + "{\"turn\":20,\"text\":\"1012 Report - Full Time\"}]");
        MatchController match = PlayToTheEnd("match_last", file);
        Assert.True(match.content.blockPostMatch.activeSelf);
        // Exactly one row per goal, none listed twice.
        Assert.Equal(2, match.popupStatistic.matchStatsView.containerStatHome.GetComponentsInChildren<MatchBaseStatsObjectView>().Length);
    }
}
