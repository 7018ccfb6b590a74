// J01 start-up and login, and the build's limit check refusing an expired build.
using System;
using UnityEngine;
using Xunit;

public class StartupTests : GameTest {
    [Fact]
    public void FirstStartCreatesTheUserAndTheNextStartLogsInWithItsId() {
        // LimitInfo(0) is served as a limit that does not stop the build, unlike the second test's
        // limit one minute in the past.
        ServeStartup(LimitInfo(0));
        StartAndTap();
        RunUntil(() => Application.loadedLevelName == "0106 Downloading Screen");
        // A first start has no saved id, so a new user is created. It has a USR id stored in
        // persistence and a guest authId starting with "g", and the next scene is registration.
        Assert.Equal("0104 Registration Screen", DiskAssetsDownloadScreen.NextScene);
        string userId = UserAccount.GetInstance().userID;
        Assert.StartsWith("USR", userId);
        Assert.Equal(userId, UserPersistence.GetUserID());
        Assert.StartsWith("g", UserPersistence.GetDeviceInstance().authId);

        // The restart keeps the saved id. Login finds the same user, already at the home phase of
        // the intro, so the next scene is home with that user's name and cash.
        ResetGame();
        ServeStartup(LimitInfo(0));
        StartAndTap();
        RunUntil(() => Application.loadedLevelName == "0106 Downloading Screen");
        Assert.Equal("0201 Home Screen", DiskAssetsDownloadScreen.NextScene);
        Assert.Equal(userId, UserAccount.GetInstance().userID);
        Assert.Equal(UtilTutorial.PHASE_HOME, UserAccount.GetInstance().introPhase);
        Assert.Equal("Leo", UserSelf.GetInstance().nameFirst);
        Assert.Equal(12500, UserSelf.GetInstance().cash);
    }

    [Fact]
    public void ExpiredTimeLimitShowsTheNoticeAndSendsNoRequest() {
        // The limit ended 60 s before now.
        ServeStartup(LimitInfo(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60));
        UserPersistence.SetUserIDAndGUID("USR1000001", "0123456789abcdef");
        StartAndTap();
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal(Localization.Get("0000 Notice - Limited Time"), Scenes.Loader.infoLabel.text);

        // In 300 frames no profile data may arrive, and the game must stay on the loading screen.
        Assert.False(EngineHost.RunUntil(() => UserSelf.GetInstance().nameFirst != null, 300));
        Assert.Equal("0103 Loading Screen", Application.loadedLevelName);
    }
}
