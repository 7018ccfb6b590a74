// LoadingScreen's branches: an outdated build or maintenance stops at the startup content, and each
// login error code the title handles stops with its popup.
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each case writes one reply file and loads the splash scene. It runs frames until the loader's
/// system popup is up, tapping the title's start label first when the title asks for a tap instead.
/// The popup's title and info labels are then checked against the case's texts, and the game must
/// stay on the loading scene.
/// </summary>
public class LoadingTests : GameTest {
    [Theory]
    [InlineData("startup.json", "{\"configstartup\":{\"buildVersions\":{\"Android\":30}}}", "0000 New Version Popup - Title", "0000 New Version Popup - Message")]
    [InlineData("startup.json", "{\"configstartup\":{\"isMaintenance\":true}}", "0000 App Maintenance - Title", "0000 App Maintenance - Message")]
    [InlineData("login/login_standard.json", "{\"error\":\"#5101\",\"ret_data\":{\"bantitle\":\"Banned\",\"baninfo\":\"Cheating\"}}", "Banned", "Cheating")]
    [InlineData("login/login_standard.json", "{\"error\":\"#5005\",\"ret_data\":{}}", "0000 New Version Popup - Title", "0000 New Version Popup - Message")]
    [InlineData("login/login_standard.json", "{\"error\":\"#5006\",\"ret_data\":{}}", "0000 Error - Title", "0000 Error - Info")]
    [InlineData("login/login_standard.json", "{\"error\":\"#2002\",\"ret_data\":{}}", "0000 Error - Title", "0000 Error - Verify Signature")]
    public void TheTitleStopsWithThePopupOfItsCase(string file, string reply, string title, string info) {
        ServeStartup(LimitInfo(0));
        UserPersistence.SetUserIDAndGUID("USR1000001", "0123456789abcdef");
        // Startup cases merge their keys into the startup file already served from the override
        // folder, so the rest of that file is kept; login cases replace the whole reply.
        if (file == "startup.json") {
            JObject startup = JObject.Parse(File.ReadAllText(Path.Combine(GameServer.OverrideDir, file)));
            startup.Merge(JObject.Parse(reply));
            reply = startup.ToString();
        }
        ReplyFiles.Write(file, reply);

        Application.LoadLevel("0101 Splash Screen");
        // && binds before ||, so the wait ends once the loader exists with its popup up, or once
        // the title waits for a tap.
        RunUntil(() => Scenes.Loader && Scenes.Loader.systemPopup.activeSelf || Scenes.TitleAsksForTap);
        if (!Scenes.Loader.systemPopup.activeSelf) UICamera.Click(Scenes.Loading.labelStart.gameObject);
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal(Localization.Get(title), Scenes.Loader.titleLabel.text);
        // Only the #5006 text has a place for its code.
        Assert.Equal(string.Format(Localization.Get(info), "#5006"), Scenes.Loader.infoLabel.text);

        // A further 200-step run must never see the user's first name set. Because && binds first,
        // the title asking for a tap fails only the startup cases.
        Assert.False(EngineHost.RunUntil(() => UserSelf.GetInstance().nameFirst != null || Scenes.TitleAsksForTap && file == "startup.json", 200));
        Assert.Equal("0103 Loading Screen", Application.loadedLevelName);
    }
}
