// J27 options and account transfer: sound settings, the transfer code, restoring an account with a
// code at the title, and binding a guest account to the platform account.
using UnityEngine;
using Xunit;

public class OptionsTests : GameTest {
    /// <summary>
    /// Builds the popup inactive and gives storeIcons an empty array, since Parts.Build fills only
    /// object and component fields and leaves arrays null. It then activates the popup and runs one
    /// frame so its start-up code fills the controls from the saved sound settings.
    /// </summary>
    private static PopupOptionsMenuOption ShowOptions() {
        PopupOptionsMenuOption options = Parts.Build<PopupOptionsMenuOption>(false);
        options.storeIcons = new UISprite[0];
        options.gameObject.SetActive(true);
        EngineHost.RunFrame();
        return options;
    }

    /// <summary>
    /// Hangs a new UILabel object under the button: Parts.Build fills only the component's public
    /// fields, so a label nested inside a button has to be added by hand.
    /// </summary>
    private static void AddLabel(Component button) {
        new GameObject("Label").AddComponent<UILabel>().transform.parent = button.transform;
    }

    [Fact]
    public void SliderMutesTheMusicAndTheTransferButtonGetsACode() {
        LogIn();
        // The close button of the registered transfer-code prefab gets its label before any copy
        // is made, so every popup instantiated from it carries the label.
        AddLabel(Parts.Prefab<PopupGenerateTransferCode>("00 Prefab/Popups/Popup Generate Transfer Code").btnClose);
        PopupOptionsMenuOption options = ShowOptions();
        // A slider value of 0.005 must count as silent: it switches the music toggle on and marks
        // the saved music setting muted.
        options.bgmSlider.value = 0.005f;
        Assert.True(options.bgmToggle.value);
        Assert.True(UserPersistence.GetInstance().soundSetting.isBgmMuted());
        // The reverse direction: turning the effects toggle on mutes the saved setting and drags
        // the effects slider to 0.
        options.sfxToggle.value = true;
        Assert.True(UserPersistence.GetInstance().soundSetting.isSfxMuted());
        Assert.Equal(0f, options.sfxSlider.value);

        // A real click opens the transfer popup, so it is found in the scene rather than built
        // here; its name label must show the user's full name.
        UICamera.Click(options.btnTransfer.gameObject);
        PopupGenerateTransferCode popup = Object.FindObjectOfType<PopupGenerateTransferCode>();
        Assert.Equal(UserSelf.GetInstance().getFullName(), popup.labelNameContent.text);
        UICamera.Click(popup.btnGenerateCode.gameObject);
        // Generating the code is a server round trip, so frames run until the result panel shows.
        // The code shown comes from the served reply, and the confirmation panel must be hidden by
        // then.
        RunUntil(() => popup.menuResultCode.activeSelf);
        Assert.Equal("TRF7K2M9Q4", popup.labelCode.text);
        Assert.False(popup.menuConfirmation.activeSelf);
    }

    [Fact]
    public void ARestoreCodeIsRetriedOnATakenGuidRefusedWhenInvalidAndRestoresTheAccount() {
        // The same limit info the passing start-up test uses. Both popups are registered as
        // prefabs before the splash scene loads, so the title screen can instantiate them.
        ServeStartup(LimitInfo(0));
        Parts.Prefab<PopupInputTransferCode>("00 Prefab/Popups/PopUp Input Transfer Code");
        Parts.Prefab<PopupConfirmLoadExistingAccount>("00 Prefab/Popups/PopUp Load Existing Bind Account");
        Application.LoadLevel("0101 Splash Screen");
        RunUntil(() => Scenes.TitleAsksForTap);
        UICamera.Click(Scenes.Loading.btnRestore.gameObject);
        RunUntil(() => Object.FindObjectOfType<PopupInputTransferCode>() != null);
        PopupInputTransferCode input = Object.FindObjectOfType<PopupInputTransferCode>();
        input.inputCode.value = "TRF7K2M9Q4";

        // The first reply carries error #5101, which must end in the popup with the invalid-code
        // text.
        Parts.Serve("login/login_checktransfercodefromanotherplatform", "{\"error\":\"#5101\"}");
        UICamera.Click(input.btnLoad.gameObject);
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal(Localization.Get("0102 Restore Code - Info Not Valid"), Scenes.Loader.infoLabel.text);
        Scenes.Loader.hideSystemPopup();

        // Error #5001 must not show a popup; the test expects the check to be sent again instead.
        // While this answer stays in place, no confirmation may appear within the 50 frames run
        // below.
        Parts.Serve("login/login_checktransfercodefromanotherplatform", "{\"error\":\"#5001\"}");
        UICamera.Click(input.btnLoad.gameObject);
        // A condition that is never true makes RunUntil simply run its 50-frame limit.
        EngineHost.RunUntil(() => false, 50);
        Assert.False(Scenes.Loader.systemPopup.activeSelf);
        Assert.Null(Object.FindObjectOfType<PopupConfirmLoadExistingAccount>());
        // Removing the override lets the next retry get the shipped answer. After that the
        // confirmation popup appears with a fame of 340, and the input popup has been destroyed,
        // which Unity's object truth test reports as false.
        System.IO.File.Delete(System.IO.Path.Combine(GameServer.OverrideDir, "login", "login_checktransfercodefromanotherplatform.json"));
        RunUntil(() => Object.FindObjectOfType<PopupConfirmLoadExistingAccount>() != null);
        PopupConfirmLoadExistingAccount confirm = Object.FindObjectOfType<PopupConfirmLoadExistingAccount>();
        Assert.Equal("340", confirm.labelFame.text);
        Assert.False(input);

        // Calling loadData directly skips the confirm button. Success must show the restore text,
        // store the restored user id and clear the device's guest flag.
        confirm.loadData();
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal(Localization.Get("0102 Restore Data - Info Success"), Scenes.Loader.infoLabel.text);
        Assert.Equal("USR1000001", UserPersistence.GetUserID());
        Assert.False(UserPersistence.GetDeviceInstance().guest);
    }

    [Fact]
    public void BindingAGuestToAnAccountBoundElsewhereFailsAndOtherwiseConnects() {
        ServeStartup(LimitInfo(0));
        // The patched login reply marks the device as a guest, which is what makes the options
        // menu show the connect button.
        Parts.Patch("login/login_standard", login => login["ret_data"]["useraccount"]["device"]["guest"] = true);
        LogIn(); // an account played as a guest
        PopupOptionsMenuOption options = ShowOptions();
        Assert.True(options.btnConnect.gameObject.activeSelf);

        // A #5003 answer must surface as the bind-failed title and leave the device a guest.
        Parts.Serve("actions/profile.bindguestaccount", "{\"error\":\"#5003\"}");
        UICamera.Click(options.btnConnect.gameObject);
        RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        Assert.Equal("ACCOUNT BIND FAILED", Scenes.Loader.titleLabel.text);
        Assert.True(UserPersistence.GetDeviceInstance().guest);
        Scenes.Loader.hideSystemPopup();

        // With the override removed, the shipped bind reply is served: the connected marker shows,
        // the button hides, and the device stops being a guest with authId GPLAYER0001.
        System.IO.File.Delete(System.IO.Path.Combine(GameServer.OverrideDir, "actions", "profile.bindguestaccount.json"));
        UICamera.Click(options.btnConnect.gameObject);
        RunUntil(() => options.connected.activeSelf);
        Assert.False(options.btnConnect.gameObject.activeSelf);
        Assert.False(UserPersistence.GetDeviceInstance().guest);
        Assert.Equal("GPLAYER0001", UserPersistence.GetDeviceInstance().authId);
    }

    [Fact]
    public void OpeningTheOptionsKeepsAMutedVolume() {
        LogIn();
        // Saves music at volume 0.6 and muted. Opening the options must keep the mute, and it must
        // not overwrite the stored 0.6 with the slider's value.
        UserPersistence.GetInstance().soundSetting.setBgm(0.6f, true);
        PopupOptionsMenuOption options = ShowOptions();
        Assert.True(options.bgmToggle.value);
        Assert.True(UserPersistence.GetInstance().soundSetting.isBgmMuted());
        Assert.Equal(0.6f, UserPersistence.GetInstance().soundSetting.getBgmVolume(false));
    }
}
