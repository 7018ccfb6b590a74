// J03 registration and J04 intro tutorial, for a new user through the title.
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class IntroTests : GameTest {
    /// <summary>
    /// No user id is saved, so after the title tap the downloading screen is set to go on to
    /// registration.
    /// </summary>
    private void FirstStart() {
        ServeStartup(LimitInfo(0));
        StartAndTap();
        RunUntil(() => Application.loadedLevelName == "0106 Downloading Screen");
        Assert.Equal("0104 Registration Screen", DiskAssetsDownloadScreen.NextScene);
    }

    [Fact]
    public void RegistrationSendsNameAvatarAndPositionThenLoadsTheUserAndGoesToTheCutscene() {
        FirstStart();
        JObject named = null, self = null;
        ProfileRequestHandler.RegisterName("Leo", "Hart", (type, data) => named = data);
        RunUntil(() => named != null);
        // A reply without an error key means the name was accepted.
        Assert.Null(named["error"]);

        // The user's full data is reloaded only from the avatar reply's callback, so self is set
        // after both replies.
        ProfileRequestHandler.CreateInitialAvatarAndPos(2, 2, 3, 4, "mid",
            (type, data) => ProfileRequestHandler.GetUserSelfAllData(false, (type2, data2) => self = data2));
        RunUntil(() => self != null);
        UserSelf user = UserSelf.GetInstance();
        Assert.Equal("Leo Hart", user.nameFirst + " " + user.nameLast);
        Assert.Equal(new[] { 2, 2, 3, 4 }, new[] { user.avatar.head, user.avatar.skincolor, user.avatar.hair, user.avatar.haircolor });
        Assert.Equal("mid", user.extraData.start_pos);

        // After the registration phase the next intro scene is the cutscene, which is set to its
        // coach talk.
        UserAccount.GetInstance().updateIntroPhase(UtilTutorial.PHASE_REGISTRATION);
        Assert.Equal("4004 Introduction Cutscene", UtilTutorial.GetNextIntroScene());
        Assert.Equal(IntroCutsceneControl.CUTSCENE_COACH_TALK, IntroCutsceneControl.CutsceneID);
    }

    [Fact]
    public void IntroPhasesGoForwardOnlyAndEachStepReachesTheServerWithTheNextRequest() {
        FirstStart();
        using (ServerLog log = new ServerLog()) {
            UserAccount account = UserAccount.GetInstance();
            account.updateIntroPhase(UtilTutorial.PHASE_REGISTRATION);
            // After the match intro phase, the next scene is level-up.
            account.updateIntroPhase(UtilTutorial.PHASE_MATCHINTRO);
            Assert.Equal("4003 Introduction Level Up", UtilTutorial.GetNextIntroScene());

            // As the level-up scene ends: the last phase, then the user's data, then the next scene.
            JObject self = null;
            account.updateIntroPhase(UtilTutorial.PHASE_HOME);
            ProfileRequestHandler.GetUserSelfAllData(false, (type, data) => self = data);
            RunUntil(() => self != null && ActionRequest.GetInstance().isRequestDataReady());
            // Phase updates are queued, not sent alone. All three reach the server batched with
            // the data request, which itself is asked once.
            Assert.Equal(3, log.Queued("profile.updateintrophase"));
            Assert.Equal(1, log.Asked("profile.getuserselfalldata"));
            Assert.Equal("0201 Home Screen", UtilTutorial.GetNextIntroScene());
            // The level comes from the reloaded user data.
            Assert.Equal(6, UserSelf.GetInstance().level);

            // An earlier phase is ignored: introPhase stays at home and no fourth update is
            // queued.
            account.updateIntroPhase(UtilTutorial.PHASE_MATCHINTRO);
            Assert.Equal(UtilTutorial.PHASE_HOME, account.introPhase);
            RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
            Assert.Equal(3, log.Queued("profile.updateintrophase"));
        }
    }
}
