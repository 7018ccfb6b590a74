// UserPersistence and UserAccount through PlayerPrefs: changes go up with the next self-data request
// and come back after a restart; a guid the server already knows is replaced and the login starts over.
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class PersistenceTests : GameTest {
    [Fact]
    public void ChangedPersistenceIsSentWithTheNextSelfDataRequestAndReadBackAfterARestart() {
        LogIn();
        UserPersistence persistence = UserPersistence.GetInstance();
        // setIntroGoalsDone answers true when it records 1 and false for 3 right after. The
        // restart below still reads 1, so the refused call stored nothing.
        Assert.True(persistence.tutorial.setIntroGoalsDone(1));
        Assert.False(persistence.tutorial.setIntroGoalsDone(3));
        persistence.quest.setCutsceneWatched("SCNQ0001");
        persistence.soundSetting.setBgmMute(true);
        UserPersistence.GetDeviceInstance().setPushToken("token-1");
        // Each of the four setters above must have marked the persistence as changed.
        Assert.True(UserPersistence.IsPersistanceChange());

        JObject reply = null;
        // The flag stays set while the request is in flight. It clears only once the reply has
        // arrived and the request queue is idle, showing that the changes went up with that
        // request.
        ProfileRequestHandler.GetUserSelfAllData(true, (type, data) => reply = data);
        Assert.True(UserPersistence.IsPersistanceChange());
        RunUntil(() => reply != null && ActionRequest.GetInstance().isRequestDataReady());
        Assert.False(UserPersistence.IsPersistanceChange());

        // ResetGame restarts the game over the same saved preferences, so every value checked
        // below must come back from storage.
        ResetGame();
        persistence = UserPersistence.GetInstance();
        Assert.Equal(1, persistence.tutorial.introGoalsDone);
        Assert.True(persistence.quest.isCutsceneWatched("SCNQ0001"));
        Assert.True(persistence.soundSetting.isBgmMuted());
        Assert.Equal("token-1", UserPersistence.GetDeviceInstance().pushToken);
        Assert.Equal("USR1000001", UserAccount.GetInstance().userID);
    }

    [Fact]
    public void AGuidTheServerAlreadyKnowsIsReplacedAndTheLoginStartsOverAsANewUser() {
        ServeStartup(LimitInfo(0));
        UserPersistence.SetUserIDAndGUID("USR1000001", "0123456789abcdef");
        // The login answers #5001 for the stored guid. The game must then make a new guid and user
        // id and start over as a new user, heading for registration after the download screen.
        ReplyFiles.Write("login/login_standard.json", "{\"error\":\"#5001\",\"ret_data\":{}}");
        StartAndTap();
        RunUntil(() => Application.loadedLevelName == "0106 Downloading Screen");
        Assert.Equal("0104 Registration Screen", DiskAssetsDownloadScreen.NextScene);
        string guid = UserAccount.GetInstance().guid, userId = UserAccount.GetInstance().userID;
        Assert.NotEqual("0123456789abcdef", guid);
        Assert.NotEqual("USR1000001", userId);

        // After a restart the new id and guid are the pair that was saved.
        ResetGame();
        Assert.Equal(new[] { userId, guid }, new[] { UserAccount.GetInstance().userID, UserAccount.GetInstance().guid });
    }

    [Fact]
    public void OverlappingProfileRequestsEachAnswerTheirOwnCaller() {
        LogIn();
        RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
        string selfType = null, hubType = null;
        // Both requests are sent before either answers, and each callback must receive its own
        // action type rather than the other's.
        ProfileRequestHandler.GetUserSelfAllData(false, (type, data) => selfType = type, true);
        ProfileRequestHandler.GetUserHomeHubData(false, false, (type, data) => hubType = type);
        RunUntil(() => selfType != null && hubType != null);
        Assert.Equal("profile.getuserselfalldata", selfType);
        Assert.Equal("profile.getuserhomehubdata", hubType);
    }
}
