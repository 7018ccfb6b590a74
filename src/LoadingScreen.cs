/*
 * Drives the title and loading screen through a fixed sequence of stages held in progressID, with
 * checkLoading as the single dispatcher that sets up each stage's UI and starts its work. Startup
 * content is downloaded by a coroutine, then parsed on a worker thread into the System singletons.
 * The worker hands its result back by setting callback, which Update runs on the main thread. The
 * later stages run in order through asynchronous callbacks: platform sign-in, push-token
 * registration and billing setup, then the tap-to-start title, login, optional user data, and
 * finally the scene change.
 */
using UnityEngine;
using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;

public class LoadingScreen : MonoBehaviour {

    /// <summary>
    /// Stage ids in the order the flow visits them; each is handled by one case of checkLoading,
    /// and LOADING_USERDATA can be skipped.
    /// </summary>
    private const int LOADING_STARTUPCONTENT = 0;
    private const int INIT_PLATFORM = 1;
    private const int START_TITLE = 2;
    private const int LOADING_LOGIN = 3;
    private const int LOADING_USERDATA = 4;
    private const int LOADING_FINISH = 5;

    private const string RESTORE_ACCOUNT_TITLE = "RESTORE ACCOUNT";
    private const string RESTORE_ACCOUNT_REJECT_CONTENT = "To restore your account, please restart your apps and  sign in to a GameCenter account";
    private const string BTN_RESTART = "RESTART";
    private const string BTN_LATER = "LATER";

    

    public TextAsset PublicKeyRSA;
    public UISprite loadingBar;
    public UILabel labelPercent;
    public UILabel labelStart;
    public UILabel labelInfo;
    public UILabel labelVersion;
    public UILabel labelBGM;
    public UILabel labelRestoreAccount;
    public UIToggle bgmToggle;
    public UIButton btnRestore;

    [HideInInspector]
    public bool isDebugMatchReady = false;

    /// <summary>
    /// Set from the decompression worker thread and run once by Update on the main thread, so Unity
    /// objects are only touched from the main thread.
    /// </summary>
    private EventDelegate.Callback callback = null;
    private byte[] bytesData;
    private JObject startupContent;

    // System Un-loadable
    private SystemConfig systemConfig;
    private SystemConsumable systemConsumable;
    private SystemEquipment systemEquipment;
    private SystemCard systemCard;
    private SystemToken systemTokens;
    private SystemQuest systemQuest;
    private SystemNPCData systemNPCData;
    private SystemCutsceneData systemCutscene;
    private SystemLoginRewards systemLoginRewards;
    private SystemSponsor systemSponsor;
    private SystemMatchNPC systemMatchNPC;
    private bool isBgmMuted;
    private UIPlayTween startTweener;
    /// <summary>
    /// Current stage; callbacks assign the next stage here before calling checkLoading, and retry
    /// paths call checkLoading again without changing it so the same stage reruns.
    /// </summary>
    private int progressID = 0;
    /// <summary>
    /// True from the tap until startProcess runs 0.6 seconds later; backLoading ignores the back
    /// button while it is set.
    /// </summary>
    private bool isTweening = false;
    private bool isStarted = false;
    /// <summary>
    /// Becomes true once login starts and switches backLoading from backStackCheck to
    /// processBackstack.
    /// </summary>
    private bool isProcessing = false;
    /// <summary>
    /// Keeps nextScreen from being started twice if LOADING_FINISH is dispatched again.
    /// </summary>
    private bool isFinished = false;
    /// <summary>
    /// Scene chosen in progressLoginComplete and read by nextScreen.
    /// </summary>
    private string nextLevel;
    private UserAccount userAccount;
    private UserPersistence userPersistence;
    private string[] timezoneLocalize;
    private PlatformManager platformManager;

    /// <summary>
    /// Caches every singleton, wires UI events and resets the bar and labels before the flow
    /// starts. The restore button stays disabled until the START_TITLE stage and is only shown when
    /// RESTORE_ENABLED.
    /// </summary>
    void Start() {
        UtilAnalytics.TrackFunnelActionIntro("Title");

        // Prepare Systems
        userAccount = UserAccount.GetInstance();
        userPersistence = UserPersistence.GetInstance();

        systemConfig = SystemConfig.GetInstance();
        systemConsumable = SystemConsumable.GetInstance();
        systemEquipment = SystemEquipment.GetInstance();
        systemCard = SystemCard.GetInstance();
        systemTokens = SystemToken.GetInstance();
        systemQuest = SystemQuest.GetInstance();
        systemNPCData = SystemNPCData.GetInstance();
        systemCutscene = SystemCutsceneData.GetInstance();
        systemLoginRewards = SystemLoginRewards.GetInstance();
        systemSponsor = SystemSponsor.GetInstance();
        systemMatchNPC = SystemMatchNPC.GetInstance();

        platformManager = PlatformManager.GetInstance();

        EventDelegate.Set(bgmToggle.onChange, onBGMToggle);
        EventDelegate.Set(btnRestore.onClick, checkCanRestore);
        BackSubMenu.OverrideBackButton(backLoading);

        UtilGeneral.SetEnableSleep(false);

        // The RSA key and URL getter are set up here, before the first request in delayInitialFlow
        // needs them.
        UtilGeneral.PublicKeyRSA = PublicKeyRSA.text;
        UtilUrlGetter.Initialize();

        labelInfo.gameObject.SetActive(false);
        labelStart.gameObject.SetActive(false);

        labelVersion.text = string.Format(Localization.Get("0000 Version - Info"), "v1.0.29");

        labelRestoreAccount.text = Localization.Get("0103 Restore Account");
        btnRestore.isEnabled = false;

        loadingBar.fillAmount = 0;
        labelPercent.text = string.Empty;
        // The toggle's value means muted, so true shows the toggle on while the music is off.
        bgmToggle.value = isBgmMuted = userPersistence.soundSetting.isBgmMuted();

        btnRestore.gameObject.SetActive(ConfigBuild.RESTORE_ENABLED);

        StartCoroutine(delayInitialFlow());
    }

    /// <summary>
    /// Runs a callback posted by the worker thread at most once: it is cleared right after it runs.
    /// </summary>
    void Update() {
        // Async Callback start processing
        if (callback != null) {
            callback();
            callback = null;
        }
    }

    /// <summary>
    /// Entry point for the tap at the title. isStarted makes every later call a no-op. It plays
    /// tween group 1 on the start label and delays startProcess by 0.6 s so the tween can finish
    /// first.
    /// </summary>
    public void triggerStartProcess() {
        if (isStarted) {
            return;
        }
        isStarted = true;
        isTweening = true;
        if (ConfigBuild.RESTORE_ENABLED) {
            btnRestore.isEnabled = false;
        }

        startTweener.tweenGroup = 1;
        startTweener.Play(true);

        Invoke("startProcess", 0.6f);
    }

    // BGM Toggle callback
    private void onBGMToggle() {
        isBgmMuted = UIToggle.current.value;
        if (userPersistence.soundSetting.bgmMute != isBgmMuted) {
            userPersistence.soundSetting.setBgmMute(isBgmMuted);
        }
        BGMControl.SetVolume(!isBgmMuted ? userPersistence.soundSetting.getBgmVolume() : 0F);
        string labelString = !isBgmMuted ? "0103 Bgm On" : "0103 Bgm Off";
        labelBGM.text = Localization.Get(labelString);
    }

    #region Restore Account
    /// <summary>
    /// The player counts as having no platform account if the device has no stored authId, the
    /// platform manager has no authId, or the device is marked as guest. In that case it shows the
    /// reject popup if sign-in was already refused, otherwise it tries sign-in first; with an
    /// account it goes straight to the transfer code popup.
    /// </summary>
    private void checkCanRestore() {
        bool hasNoPlatformAccount = string.IsNullOrEmpty(UserPersistence.GetDeviceInstance().authId)
            || (string.IsNullOrEmpty(platformManager.authId)
            || UserPersistence.GetDeviceInstance().guest);

        if (hasNoPlatformAccount) {
            if (platformManager.hasReject) {
                showPopupHasRejected();
            } else {
                MainLoader.ShowLoading(true, true);
                platformManager.auth(this, onPlatformAuth, onPlatformAuthRejected);
            }
        } else {
            openRestoreCodePopup();
        }
    }

    /// <summary>
    /// Only hides the loading overlay; the restore flow stops here.
    /// </summary>
    private void onPlatformAuthRejected() {
        MainLoader.ShowLoading(true, false);
    }

    private void onPlatformAuth() {
        MainLoader.ShowLoading(true, false);
        openRestoreCodePopup();
    }

    private void openRestoreCodePopup() {
        UtilGeneral.ShowPrefab("00 Prefab/Popups/PopUp Input Transfer Code");
    }

    /// <summary>
    /// string.Format with no arguments returns the constant text unchanged. Accept calls
    /// Application.Quit and the other button has no action.
    /// </summary>
    private void showPopupHasRejected() {
        GameObject obj = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation");
        var popup = obj.GetComponent<GeneralPopupConfirmation>();
        popup.activateLayoutAcceptCancel(
            string.Format(RESTORE_ACCOUNT_TITLE),
            string.Format(RESTORE_ACCOUNT_REJECT_CONTENT),
            Application.Quit,
            null);

        popup.setLayoutAcceptCancelBtnText(
            string.Format(BTN_RESTART),
            string.Format(BTN_LATER)
        );
    }
    #endregion

    #region Initial Loading Flow

    /// <summary>
    /// Each case updates the labels and bar, then starts that stage's asynchronous work, whose
    /// callback sets the next progressID and calls back into this method.
    /// </summary>
    private void checkLoading() {
        Debug.Log("Loading progress: " + progressID);

        switch (progressID) {
            case LOADING_STARTUPCONTENT:
                labelInfo.gameObject.SetActive(true);
                labelStart.gameObject.SetActive(false);
                labelInfo.text = Localization.Get("0101 Info - Startup Content");
                labelPercent.text = string.Empty;
                loadingBar.fillAmount = 0F;

                retryStartupContentRequest();
                break;
            case INIT_PLATFORM:
                // With PLATFORM_CHECK_SKIP, sign-in, push registration and billing are bypassed
                // and the title shows at once.
                if (ConfigBuild.PLATFORM_CHECK_SKIP) {
                    initTapToStart();
                } else {
                    connectPlatform();
                }
                break;
            case START_TITLE:
                labelInfo.gameObject.SetActive(false);
                labelStart.gameObject.SetActive(true);
                labelInfo.text = Localization.Get("0101 Title - Info Preparing");
                labelStart.text = Localization.Get("0101 Title - Tap To Start");
                startTweener = labelStart.gameObject.GetComponent<UIPlayTween>();
                if (ConfigBuild.RESTORE_ENABLED) {
                    btnRestore.isEnabled = true;
                }
                loadingBar.fillAmount = 0F;

                // Tween group 0 is the start label's idle animation; triggerStartProcess switches
                // to group 1.
                startTweener.tweenGroup = 0;
                startTweener.Play(true);

                // systemMemorySize is in megabytes; the low-memory notice is shown once, since
                // setLimitRamShown stores the flag when the player confirms.
                if (UnityEngine.SystemInfo.systemMemorySize < 800 && !userPersistence.general.isLimitRamShown) {
                    MainLoader.ShowSystemPopup(Localization.Get("0000 Confirmation - Title"), Localization.Get("0000 Confirmation - Info Memory Under"), Localization.Get("0000 Confirmation - OK"), setLimitRamShown);
                }
                break;
            case LOADING_LOGIN:
                labelPercent.text = Localization.Get("0101 Info - Login");
                loadingBar.fillAmount = 0.5F;

                // An empty userID leads to account creation, as a platform-linked user if the
                // device holds an authId, else as a guest; otherwise a normal login is done.
                if (string.IsNullOrEmpty(userAccount.userID)) {
                    // New User
                    if (!string.IsNullOrEmpty(UserPersistence.GetDeviceInstance().authId)) {
                        Debug.Log("Login Create New User");
                        LoginRequestHandler.LoginCreateNewUser(onLoginComplete);
                    }else{
                        Debug.Log("Login Create Guest");
                        LoginRequestHandler.LoginCreateGuest(onLoginComplete);
                    }
                } else {
                    LoginRequestHandler.LoginStandard(onLoginComplete);
                }
                break;
            case LOADING_USERDATA:
                labelPercent.text = Localization.Get("0101 Info - User Data");
                loadingBar.fillAmount = 0.7F;

                ProfileRequestHandler.GetUserSelfAllData(true, onLoadUserSelfDataComplete, true);

                break;
            case LOADING_FINISH:
                labelPercent.text = Localization.Get("0101 Info - Finished");
                loadingBar.fillAmount = 1F;

                if (!isFinished) {
                    isFinished = true;
                    StartCoroutine(nextScreen());
                }
                break;
        }
    }

    /// <summary>
    /// Waits until any active GeneralTransition object is hidden, or one frame if there is none,
    /// before starting the first stage.
    /// </summary>
    private IEnumerator delayInitialFlow() {
        GeneralTransition transitionComponent = FindObjectOfType<GeneralTransition>();
        GameObject transition = transitionComponent != null ? transitionComponent.gameObject : null;
        if (transition == null) {
            yield return null;
        } else {
            while (transition.activeSelf) {
                yield return null;
            }
        }

        progressID = LOADING_STARTUPCONTENT;
        checkLoading();
    }

    /// <summary>
    /// Runs by Invoke from triggerStartProcess and moves from the title to the login stage.
    /// </summary>
    private void startProcess() {
        progressID = LOADING_LOGIN;
        isTweening = false;
        isProcessing = true;
        labelStart.gameObject.SetActive(false);
        labelInfo.gameObject.SetActive(true);

        checkLoading();
    }

    private void setLimitRamShown() {
        userPersistence.general.setLimitRamShown(true);
    }

    #endregion

    /// <summary>
    /// The final step of the platform path; when billing setup completes it calls initTapToStart,
    /// which shows the title.
    /// </summary>
    private void initializeIAP()
    {
        labelInfo.text = Localization.Get("0101 Title - Info Init Billing");
        loadingBar.fillAmount = 0.8F;
        IAPController.Instance.initialize(initTapToStart);
    }

    /// <summary>
    /// Compares the local disk assets version with the one in the startup config for this platform.
    /// If the local one is older, it routes through the download scene with nextLevel as its
    /// follow-up; otherwise it loads external textures and localization first, then opens
    /// nextLevel.
    /// </summary>
    private IEnumerator nextScreen() {
        string platform = UtilTextFormat.GetPlatformString();
        int latestVersion = systemConfig.configStartup.diskAssets[platform].version;
        if (DiskAssetsManager.GetDiskAssetsVersion() < latestVersion) {
            yield return new WaitForSeconds(1F);
            DiskAssetsDownloadScreen.NextScene = nextLevel;
            SceneManager.GetInstance().gotoScene("0106 Downloading Screen", false);
        } else {
            yield return new WaitForSeconds(0.5F);
            yield return StartCoroutine(ExternalAtlasManager.GetInstance().loadExternalTextures());
            yield return StartCoroutine(DiskAssetsManager.LoadResourceLocalization());
            SceneManager.GetInstance().gotoScene(nextLevel, false);
        }
    }

    #region Startup Requests

    private void retryStartupContentRequest() {
        StartCoroutine(startupContentRequest());
    }

    /// <summary>
    /// Polls the request each frame for up to 30 s of frame time, stopping early on completion or
    /// error.
    /// </summary>
    private IEnumerator startupContentRequest() {
        string url = UtilUrlGetter.GetStartupUrl();
        using (WWW connection = new WWW(url)) {
            Debug.Log("Startup Content request started");
            
            float countdownTimeout = 30F;
            while (!connection.isDone && string.IsNullOrEmpty(connection.error) && countdownTimeout > 0F) {
                countdownTimeout -= Time.deltaTime;
                yield return null;
            }

            // A timeout or error with IPv6 on turns IPv6 off and retries once; because the flag is
            // now false, a second failure reaches the retry popup.
            if (countdownTimeout < 0 || !string.IsNullOrEmpty(connection.error)) {
                // Handle ipv6 failures
                if (UtilUrlGetter.UseTargetIPv6) {
                    Debug.LogWarning ("[iOS] : Falling back from ipv6 : " + connection.error);
                    UtilUrlGetter.UseTargetIPv6 = false;
                    this.retryStartupContentRequest ();
                    yield break;
                } else {
                    MainLoader.ShowSystemPopup(
                        Localization.Get("0000 Error - Title"),
                        Localization.Get("0000 Error - Loader Retry"),
                        Localization.Get("0000 Confirmation - Retry"),
                        retryStartupContentRequest);
                }
            } else {
                Debug.Log("Startup Content request completed, decompressing...");
                bytesData = connection.bytes;
                // The timezone strings are looked up here on the main thread so the worker only
                // formats them.
                timezoneLocalize = new string[] { Localization.Get("0000 Game - Timezone"), Localization.Get("0000 General - Increase"), Localization.Get("0000 General - Decrease") };

                Thread myThread = new Thread(decompressStartupContentRequest);
                myThread.Start();
            }
            connection.Dispose();
        }
    }

    /// <summary>
    /// Runs on a worker thread. It parses the gzip JSON and feeds each section into its System
    /// singleton, then posts startupContentCheck or, on any exception, onStartupDecompressError
    /// through callback. A missing key or a wrong type in any section ends up in the catch block.
    /// </summary>
    private void decompressStartupContentRequest() {
        try {
            startupContent = JsonConvert.DeserializeObject<JObject>(UtilGzip.GetPlainText(bytesData));
            // Clearing bytesData marks that parsing succeeded; the catch block uses this to choose
            // whether to log the raw text or the parsed object.
            bytesData = null;

            systemConfig.syncSystemConfigWithJSON(startupContent["configgamepublic"]);
            systemConfig.syncConfigStartupWithJToken(startupContent["configstartup"]);
            systemConfig.syncLimitedPackageData(startupContent["limitedpackage"]);
            systemConsumable.syncSystemConsumableWithJSON(startupContent["gameconsumables"]);
            systemEquipment.syncSystemEquipmentWithJSON(startupContent["gameequipments"]);
            systemCard.syncSystemCardWithJSON(startupContent["cards"]);
            systemTokens.syncSystemTokensWithJSON(startupContent["tokens"]);
            systemQuest.syncSystemQuestDataWithJSON(startupContent["questdata"]);
            systemQuest.syncSystemQuestCityDataWithJSON(startupContent["questcitydata"]);
            systemNPCData.syncSystemNPCDataWithJSON(startupContent["npcdata"]);
            systemCutscene.syncSystemCutsceneWithJSON(startupContent["questcutscene"]);
            systemLoginRewards.syncSystemLoginWithJSON(startupContent["loginrewardsdata"]);
            systemSponsor.syncSystemSponsorDataWithJSON(startupContent["sponsors"]);
            systemMatchNPC.syncNPCDataWithJSON(startupContent["matchnpcdata"]);
            systemMatchNPC.syncNPCClubWithJSON(startupContent["matchnpcclub"]);
            SystemShopEquipments.GetInstance().syncSystemShopWithJSON(startupContent["shopequipments"]);

            // One hour is 36e9 ticks of 100 ns. For UTC+7 the difference is 7 × 36e9 ticks, giving
            // 7, and the local offset is stored as 25200 seconds. Math.Round rounds a half to
            // even, so a 5.5-hour offset becomes 6.
            int diffHours = (int)Math.Round((DateTime.Now.Ticks - DateTime.UtcNow.Ticks) / 36e9);
            UtilTime.SetSrvTimezoneSeconds((int)startupContent["conftimezone"]["addseconds"]);
            UtilTime.SetLclTimezoneSeconds(diffHours * 3600);
            UtilTime.SetStrTimezone(string.Format(timezoneLocalize[0], UtilGeneral.GetDiffValue(diffHours, timezoneLocalize[1], timezoneLocalize[2])));

            UtilGeneral.SetContractFame((int)startupContent["mincontractfame"]);

            callback = startupContentCheck;
        } catch (Exception e) {
            Debug.LogError("[ERROR] decompressStartupContentRequest\n" + e.Message + "\n" + e.StackTrace);
            if(bytesData != null)
            {
                Debug.LogError("JSON String\n" + UtilGzip.GetPlainText(bytesData)); 
            }
            else if(startupContent != null)
            {
                Debug.LogError("JSON String\n" + startupContent.ToString());
            }
            callback = onStartupDecompressError;
        }
    }

    private void onStartupDecompressError() {
        MainLoader.ShowReloginPopup(Localization.Get("0000 Error - Title"),
                string.Format(Localization.Get("0000 Error - Info"), "#9002"));
    }

    /// <summary>
    /// Runs on the main thread through Update. A build version in the config above 29 for this
    /// platform blocks with the update popup, and maintenance blocks with a quit popup. Otherwise
    /// it stores the IPv6 choice and any apps limit info, frees the parsed JSON and moves on to
    /// INIT_PLATFORM.
    /// </summary>
    private void startupContentCheck() {
        string platform = UtilTextFormat.GetPlatformString();
        if (29 < systemConfig.configStartup.buildVersions[platform]) {
            loadingBar.fillAmount = 1F;
            labelPercent.text = Localization.Get("0101 Info - Outdated");
            MainLoader.ShowSystemPopupBlocking(Localization.Get("0000 New Version Popup - Title"), Localization.Get("0000 New Version Popup - Message"), Localization.Get("0000 Confirmation - Update"), UtilGeneral.OpenStoreUrl);
        } else if (systemConfig.configStartup.isMaintenance) {
            loadingBar.fillAmount = 1F;
            labelPercent.text = Localization.Get("0101 Info - Maintenance");
            MainLoader.ShowSystemPopupBlocking(Localization.Get("0000 App Maintenance - Title"), Localization.Get("0000 App Maintenance - Message"), Localization.Get("0000 Confirmation - OK"), Application.Quit);
        } else {
            bool configUseTargetIPv6 = systemConfig.configStartup.useTargetIPv6[platform]; 
            UserPersistence.SetTargetIPv6(configUseTargetIPv6);
            UtilUrlGetter.UseTargetIPv6 = configUseTargetIPv6;

            if (startupContent["appslimitinfo"].HasValues || !string.IsNullOrEmpty((string)startupContent["appslimitinfo"])){
                UserPersistence.SaveAppsLimitInfo((string)startupContent["appslimitinfo"]);
            }
            startupContent = null;

            progressID = INIT_PLATFORM;
            checkLoading();
        }
    }

    #endregion

    /// <summary>
    /// Back input is ignored while the start tween plays and during the platform stage.
    /// </summary>
    private void backLoading() {
        if (isTweening || progressID == INIT_PLATFORM) {
            return;
        }

        if (!isProcessing) {
            BackSubMenu.GetInstance().backStackCheck();
        } else {
            BackSubMenu.GetInstance().processBackstack();
        }
    }

    #region Request Callback

    /// <summary>
    /// error is a result code where "#0" means success. Ban, binding, version, relogin and
    /// signature codes each show a blocking popup. Any other code clears userID and reruns the
    /// login stage, which then takes the account-creation path.
    /// </summary>
    private void onLoginComplete(string retType, JObject data, string error) {
        Debug.Log("retype"+retType);
        switch (error) {
            case "#0":
                // A new user whose response has character data gets the load-account popup; this
                // branch does not advance progressID itself.
                if (retType.Equals("login_createnewuser") && data["userchardata"] != null) {
                    GameObject obj = UtilGeneral.ShowPrefab("00 Prefab/Popups/PopUp Load Account");
                    PopupLoadAccount popup = obj.GetComponent<PopupLoadAccount>();
                    popup.setCharacterData(data["userchardata"].ToObject<BaseUserAccount>());
                }else{
                    progressLoginComplete();
                }
                break;
            case "#5101":
                string title = (string)data["bantitle"];
                string info = (string)data["baninfo"];
                    MainLoader.ShowSystemPopupBlocking(title, info, Localization.Get("0000 Confirmation - OK"), Application.Quit);
                break;
            case "#5007":
                string serviceName = getServiceName();
                MainLoader.ShowSystemPopupBlocking(
                    "Account Binding Failed",
                    string.Format("Unable to authenticate your {0} Account, please restart apps.", serviceName),
                    Localization.Get("0000 Confirmation - OK"), Application.Quit);
                break;
            case "#5005":
                MainLoader.ShowSystemPopupBlocking(Localization.Get("0000 New Version Popup - Title"), Localization.Get("0000 New Version Popup - Message"), Localization.Get("0000 Confirmation - Update"), UtilGeneral.OpenStoreUrl);
                break;
            case "#5006":
                MainLoader.ShowReloginPopup(Localization.Get("0000 Error - Title"), 
                    string.Format(Localization.Get("0000 Error - Info"), error));
                break;
            case "#2002":
            MainLoader.ShowSystemPopupBlocking(Localization.Get("0000 Error - Title"), Localization.Get("0000 Error - Verify Signature"), Localization.Get("0000 Confirmation - OK"), Application.Quit);
                break;
            default:
            Debug.Log(error + " " + retType);
            userAccount.userID = string.Empty;
            checkLoading();
            break;
        }
    }

    /// <summary>
    /// A non-empty introPhase means user data is loaded before finishing; otherwise the flow goes
    /// straight to LOADING_FINISH.
    /// </summary>
    private void progressLoginComplete() {
        nextLevel = UtilTutorial.GetNextIntroScene();
        progressID = !string.IsNullOrEmpty(userAccount.introPhase) ? LOADING_USERDATA : LOADING_FINISH;
        checkLoading();
    }

    /// <summary>
    /// The response arguments are ignored; finishing the request is enough to advance.
    /// </summary>
    private void onLoadUserSelfDataComplete(string type, JObject retData) {
        progressID = LOADING_FINISH;
        checkLoading();
    }

    #endregion

    private void initTapToStart() {
        progressID = START_TITLE;
        checkLoading();
    }

    private string getServiceName() {
        return "Google Play";
    }

    /// <summary>
    /// Clears the stored authId and push token, so a retry through checkLoading signs in again from
    /// scratch.
    /// </summary>
    private void handlePlatformConnectError() {
        UserPersistence.GetDeviceInstance().setAuthId(string.Empty);
        UserPersistence.GetDeviceInstance().setPushToken(string.Empty);
        string serviceName = getServiceName();
        MainLoader.ShowSystemPopup("Connection Failed",
            string.Format("Can't connect to {0}, please try again.", serviceName),
            Localization.Get("0000 Confirmation - Retry"), checkLoading);
    }

    #region Platform Authentication

    /// <summary>
    /// With no stored authId it signs in; with an authId but no push token it registers the token;
    /// with both stored it goes straight to billing. Each path ends in initializeIAP.
    /// </summary>
    private void connectPlatform() {

        Debug.Log("Trying to connect to Platform");
        if (string.IsNullOrEmpty(UserPersistence.GetDeviceInstance().authId)) {
            labelInfo.text = Localization.Get("0101 Title - Info Connect Account");
            loadingBar.fillAmount = 0.2F;

            platformManager.auth(this, onAuthConnect, onAuthFailed);
            
        } else if (string.IsNullOrEmpty(UserPersistence.GetDeviceInstance().pushToken)) {
            registerDeviceToken();
        } else {
            initializeIAP();
        }
    }

    /// <summary>
    /// Stores the platform id and clears the guest flag; the id is what checkCanRestore and the
    /// login stage later check.
    /// </summary>
    private void onAuthConnect() {
        Debug.Log("Auth ID " + platformManager.authId);
        // Save platform user id
        UserPersistence.GetDeviceInstance().setAuthId(platformManager.authId);
        UserPersistence.GetDeviceInstance().setGuest(false);
        registerDeviceToken();
    }

    /// <summary>
    /// Marks the device as guest and lets the guest popup continue the same chain with
    /// registerDeviceToken.
    /// </summary>
    private void onAuthFailed() {
        Debug.Log("Auth Failed");
        UserPersistence.GetDeviceInstance().setGuest(true);
        GameObject obj = UtilGeneral.ShowPrefab("00 Prefab/Popups/PopUp Play as Guest");
        PopupPlayAsGuest popup = obj.GetComponent<PopupPlayAsGuest>();
        popup.activate(registerDeviceToken);
    }

    #endregion

    #region Register Push Notif

    private void registerDeviceToken() {
        labelInfo.text = Localization.Get("0101 Title - Info Register Push Notif");
        loadingBar.fillAmount = 0.4f;

        startRegisterDeviceToken();
    }

    private void startRegisterDeviceToken()
    {
        // initializeIAP is the failure callback too, so a failed registration still continues to
        // billing without saving a token.
        platformManager.registerDeviceToken(this, onDeviceTokenRegistered, initializeIAP);
    }

    private void onDeviceTokenRegistered()
    {
        Debug.Log("Device Token Registerd");
        // Save device token
        UserPersistence.GetDeviceInstance().setPushToken(platformManager.deviceToken);

        initializeIAP();
    }
    #endregion
}
