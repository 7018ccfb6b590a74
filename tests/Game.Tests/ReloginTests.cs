// J30 day change, errors and relogin: the loader's relogin popup on a new server day, the retry popup
// of a failed connection and the relogin asked by a stale session key.
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class ReloginTests : GameTest {
    [Fact]
    public void ANewServerDayAsksForAReloginThatLogsInAgain() {
        LogIn();
        UtilTime.SetSrvTimezoneSeconds(UtilTime.ONE_DAY_SECS); // the server clock moves into the next day
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal(Localization.Get("0000 Relogin - Title"), Scenes.Loader.titleLabel.text);
        Assert.Equal(Localization.Get("0000 Relogin - Info"), Scenes.Loader.infoLabel.text);

        // Clearing nameFirst means the wait below can only end once a fresh login has filled it
        // again.
        UserSelf.GetInstance().nameFirst = null;
        // Clicking the popup's close starts the relogin, which returns to the title screen and
        // waits there for a tap.
        UICamera.Click(Scenes.Loader.tweenClose.gameObject);
        RunUntil(() => Scenes.TitleAsksForTap);
        UICamera.Click(Scenes.Loading.labelStart.gameObject);
        RunUntil(() => UserSelf.GetInstance().nameFirst != null && Application.loadedLevelName == "0106 Downloading Screen");
        // After the relogin the day difference is gone and the popup is closed.
        Assert.False(UtilTime.IsDiffDay());
        Assert.False(Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal("Leo", UserSelf.GetInstance().nameFirst);
    }

    [Fact]
    public void AFailedConnectionOffersRetryAndAStaleSessionKeyAsksForARelogin() {
        LogIn();
        RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
        // A reply that is not JSON counts as a failed connection: the retry popup shows, and the
        // request stays in flight.
        Parts.Serve("actions/mail.getusermails", "not json");
        JObject mails = null;
        MailRequestHandler.GetUserMails((type, data) => mails = data, true);
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal(Localization.Get("0000 Error - Loader Retry"), Scenes.Loader.infoLabel.text);
        Assert.False(ActionRequest.GetInstance().isRequestDataReady());

        // With the override removed, the retry started by the close click receives the shipped
        // mails.
        File.Delete(Path.Combine(GameServer.OverrideDir, "actions", "mail.getusermails.json"));
        UICamera.Click(Scenes.Loader.tweenClose.gameObject);
        RunUntil(() => mails != null);
        Assert.Equal("MAIL0001", (string)mails["usermails"][0]["collID"]);

        // #2003 must show the error text with the code in it, with the button labelled for a
        // relogin, and the callback never runs.
        Parts.Serve("actions/mail.getusermails", "{\"error\":\"#2003\"}");
        mails = null;
        MailRequestHandler.GetUserMails((type, data) => mails = data, true);
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal(string.Format(Localization.Get("0000 Error - Info"), "#2003"), Scenes.Loader.infoLabel.text);
        Assert.Contains("#2003", Scenes.Loader.infoLabel.text);
        Assert.Equal(Localization.Get("0000 Confirmation - Relogin"), Scenes.Loader.buttonLabel.text);
        Assert.Null(mails);
    }
}
