/*
 * Options panel for sound settings and account binding. Awake binds the toggles and sliders to
 * handlers that write to the persisted sound settings and apply the volumes, and it binds the
 * transfer, connect and feedback buttons. OnEnable refreshes the controls from the stored state.
 * Each toggle or slider handler detaches its partner's handler while setting the partner's value,
 * so the two controls update each other without feeding back. Connecting authenticates through the
 * platform manager, binds the guest account on the server, stores the returned device data and
 * refreshes the connected indicator.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class PopupOptionsMenuOption : MonoBehaviour {
    /// <summary>
    /// Fixed English texts used by the account dialogs.
    /// </summary>
    private static string ACCOUNT_ALREADY_BINDED = "You cannot bind your save game to this account.";
    private static string ACCOUNT_ERROR_TITLE = "ACCOUNT BIND FAILED";
    private static string AUTHENTICATION_FAILED = "Authentication is Failed";
    private static string CONNECT_ACCOUNT_TITLE = "CONNECT ACCOUNT";
    private static string CONNECT_ACCOUNT_CONTENT = "Please restart your apps to connect your account";
    private static string BTN_RESTART = "RESTART";
    private static string BTN_LATER = "LATER";
    public UIToggle bgmToggle;
    public UISlider bgmSlider;
    public UIToggle sfxToggle;
    public UISlider sfxSlider;
    public UIButton btnTransfer;
    public GameObject connected;
    public UIButton btnConnect;
    public UISprite[] storeIcons;
    public UIButton btnFeedback;
    /// <summary>
    /// Persisted sound settings shared by all handlers. They are fetched in Awake, so refresh
    /// depends on Awake having run first.
    /// </summary>
    private UserPersistence.UserSound soundSetting;
    private string tempAuthId;
    private PlatformManager platformManager;

    private void Awake() {
        foreach (UISprite icon in storeIcons) {
            // Every store icon gets the same sprite name, the one for the current store.
            icon.spriteName = UtilGeneral.GetStoreIconSpriteName();
        }

        soundSetting = UserPersistence.GetInstance().soundSetting;

        EventDelegate.Set(bgmToggle.onChange, onBgmToggle);

        EventDelegate.Set(sfxToggle.onChange, onSfxToggle);

        EventDelegate.Set(bgmSlider.onChange, onBgmSlider);

        EventDelegate.Set(sfxSlider.onChange, onSfxSlider);

		EventDelegate.Set(btnTransfer.onClick, delegate() {
            UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Generate Transfer Code");
        });

        platformManager = PlatformManager.GetInstance();
        EventDelegate.Set(btnConnect.onClick, delegate() {
            platformConnect();
        });

        EventDelegate.Set(btnFeedback.onClick, delegate() {
            Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
		});
    }

    private void OnEnable() {
        this.refresh();
    }

    private void platformConnect() {
        // After the platform has rejected sign-in, the player is offered only a restart instead of
        // a new auth attempt.
        if (platformManager.hasReject) {
            showPopupHasRejected();
        } else {
            MainLoader.ShowLoading(true, true);
            platformManager.auth(this, onAuthSuccess, onAuthFailed);
        }
    }

    private void showPopupHasRejected() {
        GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
        popup.activateLayoutAcceptCancel(string.Format(CONNECT_ACCOUNT_TITLE),
                                        string.Format(CONNECT_ACCOUNT_CONTENT),
                                        delegate() {
                                        	// Accepting quits the app, and the player restarts it
                                        	// manually.
                                        	Application.Quit();
                                        });
        popup.setLayoutAcceptCancelBtnText(string.Format(BTN_RESTART), string.Format(BTN_LATER));
    }

    private void onAuthSuccess() {
        MainLoader.ShowLoading(true, false);
        // Binds the current save to the id the platform has just authenticated.
        ProfileRequestHandler.BindGuestAccount(platformManager.authId, onBindAccountCompleted);
    }

    private void onBindAccountCompleted(string type, JObject data) {
        string errorCode = (string) data["error"];
        // This error code shows the already-bound message and leaves the local account data
        // unchanged.
        if (errorCode == "#5003") {
            GeneralPopup.ShowErrorPopup(string.Format(ACCOUNT_ERROR_TITLE), string.Format(ACCOUNT_ALREADY_BINDED), Localization.Get("0000 Confirmation - OK"));
        } else {
            UserAccount userAccount = UserAccount.GetInstance();
            userAccount.device = data["device"].ToObject<UserAccount.DeviceData>();
            // The auth id and guest flag are persisted so that refresh and later launches see the
            // bound state.
            UserPersistence.GetDeviceInstance().setAuthId(userAccount.device.auth_id);
            UserPersistence.GetDeviceInstance().setGuest(userAccount.device.guest);

            // With guest now false, refresh hides the connect button and shows the connected mark.
            this.refresh();

            platformManager.loadAchievements(null, null, false);
        }
	}

	private void onAuthFailed() {
		MainLoader.ShowLoading(true, false);
        GeneralPopup.ShowErrorPopup(string.Format(ACCOUNT_ERROR_TITLE), string.Format(AUTHENTICATION_FAILED), Localization.Get("0000 Confirmation - OK"));
	}

    private void refresh() {
        // The slider handler is detached while its value is set, so loading the stored setting is
        // not written back as a user change.
        EventDelegate.Remove(bgmSlider.onChange, onBgmSlider);
        bgmSlider.value = soundSetting.getBgmVolume();
        EventDelegate.Set(bgmSlider.onChange, onBgmSlider);
        // A toggle value of true means muted.
        bgmToggle.value = soundSetting.isBgmMuted();
        EventDelegate.Remove(sfxSlider.onChange, onSfxSlider);
        sfxSlider.value = soundSetting.getSfxVolume();
        EventDelegate.Set(sfxSlider.onChange, onSfxSlider);
        sfxToggle.value = soundSetting.isSfxMuted();

        var isConnected = !UserPersistence.GetDeviceInstance().guest;
        connected.SetActive(isConnected);
        btnConnect.gameObject.SetActive(!isConnected);
    }

    private void onBgmToggle() {
        bool val = UIToggle.current.value;
        soundSetting.setBgmMute(val);

        // After muting or unmuting, the slider shows the stored volume again, with its handler
        // detached to avoid a loop.
        EventDelegate.Remove(bgmSlider.onChange, onBgmSlider);
        bgmSlider.value = soundSetting.getBgmVolume();
        EventDelegate.Set(bgmSlider.onChange, onBgmSlider);
        BGMControl.SetVolume(soundSetting.getBgmVolume());
    }

    private void onBgmSlider() {
        float val = UIProgressBar.current.value;
        EventDelegate.Remove(bgmToggle.onChange, onBgmToggle);
        // Values below 0.01 count as muted, so dragging to 0.005 turns the mute toggle on, and any
        // higher value turns it off.
        bool isMute = val < 0.01f;
        bgmToggle.value = isMute;
        EventDelegate.Set(bgmToggle.onChange, onBgmToggle);

        soundSetting.setBgm(val, isMute);
        BGMControl.SetVolume(soundSetting.getBgmVolume());
    }

    private void onSfxToggle() {
        bool val = UIToggle.current.value;
        soundSetting.setSfxMute(val);

        EventDelegate.Remove(sfxSlider.onChange, onSfxSlider);
        sfxSlider.value = soundSetting.getSfxVolume();
        EventDelegate.Set(sfxSlider.onChange, onSfxSlider);
        // SFX volume is applied through NGUI's global sound volume, while BGM volume goes through
        // BGMControl.
        NGUITools.soundVolume = soundSetting.getSfxVolume();
    }

    private void onSfxSlider() {
        float val = UIProgressBar.current.value;
        EventDelegate.Remove(sfxToggle.onChange, onSfxToggle);
        bool isMute = val < 0.01f;
        sfxToggle.value = isMute;
        EventDelegate.Set(sfxToggle.onChange, onSfxToggle);

        soundSetting.setSfx(val, isMute);
        NGUITools.soundVolume = soundSetting.getSfxVolume();
    }
}
