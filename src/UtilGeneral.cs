/*
 * Static helpers shared across the game. They cover teardown and reset of global state,
 * screen-sleep control, lookups into SystemConfig data, prefab instantiation and parenting, reward
 * and club popups, text templating, and intro-tutorial progress. The name-based ShowPrefab
 * overloads load from Resources and pass the loaded prefab to the GameObject-based overloads. The
 * popup helpers build on ShowPrefab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

public class UtilGeneral {
    public static string PublicKeyRSA;
    public static bool IsSystemNoticeShown;

    /// <summary>
    /// SleepEnabled records whether the device may sleep. SleepTimeoutValue keeps the
    /// Screen.sleepTimeout saved on disable so it can be restored. MinFame holds the value given to
    /// SetContractFame.
    /// </summary>
    static bool SleepEnabled;
    static int SleepTimeoutValue;
    static int MinFame;

    /// <summary>
    /// Calls Destroy on system data, user, manager, getter, action and utility classes in turn. For
    /// a singleton such as UtilRandomizer, this drops the instance so the next GetInstance builds a
    /// new one.
    /// </summary>
    public static void DestroyInstance() {
        SystemConfig.Destroy();
        SystemConsumable.Destroy();
        SystemEquipment.Destroy();
        SystemCard.Destroy();
        SystemToken.Destroy();
        SystemQuest.Destroy();
        SystemNPCData.Destroy();
        SystemCutsceneData.Destroy();
        SystemShopEquipments.Destroy();
        SystemLoginRewards.Destroy();

        UserAccount.Destroy();
        UserPersistence.Destroy();
        UserSelf.Destroy();

        SceneManager.Destroy();
        SubMenuManager.Destroy();

        ChallengeDataGetter.Destroy();
        ClubDataGetter.Destroy();
        ClubFixtureGetter.Destroy();
        ClubHubGetter.Destroy();
        CompFixtureGetter.Destroy();
        GiftGetter.Destroy();
        HomeHubGetter.Destroy();
        MailGetter.Destroy();
        MatchPreviewGetter.Destroy();
        PressConferenceGetter.Destroy();
        UserDataGetter.Destroy();
        FameLeaderboardGetter.Destroy();
        FriendGetter.Destroy();

        ChallengeAction.Destroy();
        ClubAction.Destroy();
        ContractAction.Destroy();
        EquipmentAction.Destroy();
        GoodsAction.Destroy();
        LotteryAction.Destroy();
        QuestAction.Destroy();
        SkillCardAction.Destroy();
        TrainingAction.Destroy();

        UtilColor.Destroy();
        UtilRandomizer.Destroy();

        Debug.Log("DESTROY INSTANCE");
    }

    /// <summary>
    /// Calls the static Reset of the listed request handlers, utilities, popups and screens,
    /// including this class's own Reset, then logs once all have run.
    /// </summary>
    public static void ResetInstance() {
        BackSubMenu.Reset();
        DiskAssetsManager.Reset();

        QuestBase.Reset();
        QuestRoutine.Reset();

        LoginRequestHandler.Reset();
        CardRequestHandler.Reset();
        ChallengeRequestHandler.Reset();
        EquipmentRequestHandler.Reset();
        ProfileRequestHandler.Reset();
        QuestRequestHandler.Reset();
        SideJobsRequestHandler.Reset();
        ClubRequestHandler.Reset();

        Reset();
        UtilAchievement.Reset();
        UtilLocalNotifications.Reset();
        UtilAnalytics.Reset();
        UtilSort.Reset();
        UtilTime.Reset();
        LevelUpPopup.Reset();
        UnlockPopup.Reset();
        PopupFameLevelUp.Reset();
        PopupContractInvite.Reset();
        PopupRoutineQuest.Reset();
        PopupShopRestock.Reset();
        PopupSidejob.Reset();
        PopupHomeNews.Reset();
        PopupSpiritInfo.Reset();
        MailPopup.Reset();
        HomeScreen.Reset();
        ClubScreen.Reset();

        DiskAssetsDownloadScreen.Reset();
        IntroCutsceneControl.Reset();

        MatchController.Reset();
        MatchControlSwitcher.Reset();
        HelpData.Reset();
        HelpPopup.Reset();
        PressConferenceScreen.Reset();
        PreviewScreen.Reset();
        FriendScreen.Reset();
        QuestMenuDetails.Reset();

        DailyLoginHelper.Reset();

        Debug.Log("RESET INSTANCE");
    }

    /// <summary>
    /// Sleep counts as enabled after a reset, so the first SetEnableSleep(false) captures the
    /// current timeout.
    /// </summary>
    public static void Reset() {
        PublicKeyRSA = string.Empty;
        IsSystemNoticeShown = false;
        SleepEnabled = true;
        SleepTimeoutValue = 0;
        MinFame = 0;
    }

    /// <summary>
    /// Acts only when the requested state differs from SleepEnabled. This guard keeps a second
    /// disable from overwriting the saved timeout with NeverSleep.
    /// </summary>
    public static void SetEnableSleep(bool enabled) {
        if(SleepEnabled != enabled) {
            if(enabled) {
                Screen.sleepTimeout = SleepTimeoutValue;
                Debug.Log("Enable Sleep");
            }
            else {
                // The current timeout is saved before forcing NeverSleep so the enable branch can
                // put it back.
                SleepTimeoutValue = Screen.sleepTimeout;
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Debug.Log("Disable Sleep");
            }
            SleepEnabled = enabled;
        }
    }

    public static void SetContractFame(int fame) {
        MinFame = fame;
    }

    public static int GetContractFame() {
        return MinFame;
    }

    /// <summary>
    /// Any index below zero, or at or past the count of configured injury types, gives "none". For
    /// example, 3 gives "none" when only three types exist.
    /// </summary>
    public static string GetInjuryIconName(int injuryType) {
        BaseSystemConfig.ConfigInjury config = SystemConfig.GetInstance().config.confInjury;
        if(injuryType >= 0 && injuryType < config.types.Count)
            return config.types[injuryType].code;
        else
            return "none";
    }

    public static string GetEquipmentCategory(string itemID) {
        // The category key is the single character at position 3 of the item ID, so "abcX..."
        // looks up "X". IDs shorter than four characters make Substring throw. A key missing from
        // the config gives an empty string.
        string categoryKey = itemID.Substring(3, 1);
        Dictionary<string, string> categories = SystemConfig.GetInstance().config.equipCategories;
        if(categories.ContainsKey(categoryKey))
            return categories[categoryKey];
        else
            return string.Empty;
    }

    public static string GetStoreIconSpriteName() {
        return "Google_Play_Games_icon";
    }

    public static string GetIconEquipment(int index) {
        // Valid indexes are 0 to 5, in the order head, shirt, shorts, socks, shoes, accessory,
        // which matches the string overload below.
        string[] icons = { "equipment_icon_head_01", "equipment_icon_shirt_01", "equipment_icon_short_01", "equipment_icon_socks_01", "equipment_icon_shoes_01", "equipment_icon_acc_01" };
        return icons[index];
    }

    public static string GetIconEquipment(string category) {
        int index = -1;
        switch(category) {
        case "head":
            index = 0;
            break;
        case "shirt":
            index = 1;
            break;
        case "shorts":
            index = 2;
            break;
        case "socks":
            index = 3;
            break;
        case "shoes":
            index = 4;
            break;
        case "acc":
            index = 5;
            break;
        }
        return GetIconEquipment(index);
    }

    /// <summary>
    /// Recursion through each child applies the layer to every descendant, not just direct
    /// children.
    /// </summary>
    public static void SetLayer(Transform obj, int layer) {
        obj.gameObject.layer = layer;
        foreach(Transform child in obj) {
            SetLayer(child, layer);
        }
    }

    /// <summary>
    /// Linear scan using each element's Equals; returns on the first match.
    /// </summary>
    public static bool ArrayContain<T>(T[] array, T target) {
        for(int i = 0; i < array.Length; i++) {
            if(array[i].Equals(target))
                return true;
        }
        return false;
    }
    /// <summary>
    /// Same Equals scan as ArrayContain. Returns the first matching index, or -1 when nothing
    /// matches or the array is empty.
    /// </summary>
    public static int GetArrayIndex<T>(T[] haystack, T needle) {
        for(int i = 0; i < haystack.Length; i++) {
            if(haystack[i].Equals(needle))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Scans from last to first and replaces the best only on a strictly greater value, so ties go
    /// to the highest index: {1, 5, 5} gives 2. An empty array gives -1.
    /// </summary>
    public static int GetMaxIndex(double[] array)
    {
        double max = Double.MinValue;
        int maxIndex = -1;

        for (int i = array.Length - 1; i >= 0; i--)
        {
            if (array[i] > max)
            {
                maxIndex = i;
                max = array[i];
            }
        }

        return maxIndex;
    }

    public static string GetGUID() {
        return Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// Replaces each {#key} placeholder with data[key]: "Score {#pts}" with pts = "12" becomes
    /// "Score 12". A missing key logs a warning with the whole text and becomes an empty string.
    /// </summary>
    public static string GetParsedValue(string rawText, Dictionary<string, string> data) {
        Regex rgx = new Regex("{#[^}]*}");
        return rgx.Replace(rawText, m => {
            string key = m.ToString();
            // Drops the leading "{#" and the trailing "}" to leave the bare key.
            key = key.Substring(2, key.Length - 3);
            if(!data.ContainsKey(key)) {
                Debug.LogWarning("Key Not Found | " + rawText);
                return string.Empty;
            }
            return data[key];
        });
    }

    /// <summary>
    /// Deletes every top-level file, then every subfolder with its contents, under
    /// persistentDataPath. Each delete has its own try, so an item that cannot be removed is
    /// skipped and the rest are still cleared.
    /// </summary>
    public static void ClearExtractedAssets() {
        string[] files = System.IO.Directory.GetFiles(Application.persistentDataPath, "*", System.IO.SearchOption.TopDirectoryOnly);
        foreach(string file in files) {
            try {
                System.IO.File.Delete(file);
            }
            catch(Exception) {
                //Do nothing
            }
        }
        string[] folders = System.IO.Directory.GetDirectories(Application.persistentDataPath);
        foreach(string folder in folders) {
            try {
                System.IO.Directory.Delete(folder, true);
            }
            catch(Exception) {
                //Do nothing
            }
        }
    }

    /// <summary>
    /// Keeps each fuse element whose listed stats include at least one above zero. For example, an
    /// element listing atk and spd, with atk 0 and spd 3, counts down from 2 to 1 and is included.
    /// With both at 0, it is left out.
    /// </summary>
    public static List<string> GetAllowedFuseElement(BaseStats equipmentStats) {
        List<string> resultList = new List<string>();
        foreach(KeyValuePair<string, List<string>> pair in SystemConfig.GetInstance().config.confEquipments.fuseElements) {
            int size = pair.Value.Count;
            for(int i = size - 1; i >= 0; i--) {
                if(equipmentStats[pair.Value[i]] <= 0)
                    size--;
            }
            if(size > 0)
                resultList.Add(pair.Key);
        }
        return resultList;
    }

    /// <summary>
    /// Rounds up after the percentage discount: price 999 with 15 off gives 85 * 999 / 100 =
    /// 849.15, returned as 850. discVal 0 returns the price, and 100 returns 0.
    /// </summary>
    public static int GetDiscountedPrice(int totalPrice, int discVal) {
        return (int) Mathf.Ceil((100 - discVal) * (float) totalPrice / 100.0f);
    }

    /// <summary>
    /// Instantiates with the prefab's own transform, and returns null when no prefab loads under
    /// that name.
    /// </summary>
    public static GameObject ShowPrefabParticle3D(string prefabName) {
        GameObject prefabObject = Resources.Load<GameObject>(prefabName);
        if(prefabObject == null)
            return null;

        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefabObject);
        return obj;
    }

    public static GameObject ShowPrefabParticle3D(string prefabName, Transform parent) {
        GameObject obj = ShowPrefabParticle3D(prefabName);
        // Assigning transform.parent keeps the world transform, which changes local scale under a
        // scaled parent. The scale is read first and written back so the particle keeps its prefab
        // scale.
        Vector3 trueScale = obj.transform.localScale;
        obj.transform.parent = parent;

        obj.transform.localScale = trueScale;
        return obj;
    }

    public static GameObject ShowPrefab(string prefabName) {
        GameObject prefabObject = Resources.Load<GameObject>(prefabName);
        if(prefabObject == null)
            return null;

        return ShowPrefab(prefabObject);
    }

    public static GameObject ShowPrefab(string prefabName, Transform parent, Vector3 position) {
        GameObject prefabObject = Resources.Load<GameObject>(prefabName);
        if(prefabObject == null)
            return null;

        return ShowPrefab(prefabObject, parent, position);
    }

    public static GameObject ShowPrefab(string prefabName, Transform parent) {
        return ShowPrefab(prefabName, parent, Vector3.zero);
    }

    public static GameObject ShowPrefab(GameObject prefabObject) {
        // Every instance starts at the world origin with no rotation and unit scale, whatever the
        // prefab itself held.
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefabObject, Vector3.zero, Quaternion.identity);
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    public static GameObject ShowPrefab(GameObject prefabObject, Transform parent, Vector3 position) {
        GameObject obj = ShowPrefab(prefabObject);
        // The parent's layer is copied to the whole instance when it differs, so layer-based
        // camera culling treats it like the parent.
        if(obj.layer != parent.gameObject.layer)
            SetLayer(obj.transform, parent.gameObject.layer);
        obj.transform.parent = parent;
        // Local position, rotation and scale are set after reparenting because assigning parent
        // keeps the world transform.
        obj.transform.localPosition = position;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    public static GameObject ShowPrefab(GameObject prefabObject, Transform parent) {
        return ShowPrefab(prefabObject, parent, Vector3.zero);
    }

    /**
     * Get device Data for user account.
     */
    public static UserAccount.DeviceData HelperGetDeviceData() {
        // Uses the three-argument constructor with the stored auth id and push token.
        // HelperGetDeviceDataGuest passes the same data plus true as the fourth argument.
        return new UserAccount.DeviceData(
            UtilTextFormat.GetPlatformString(),
            UserPersistence.GetDeviceInstance().authId,
            UserPersistence.GetDeviceInstance().pushToken
        );
    }

    public static UserAccount.DeviceData HelperGetDeviceData(string authId, string pushToken, bool guest) {
        return new UserAccount.DeviceData(UtilTextFormat.GetPlatformString(),
                    authId,
                    pushToken,
                    guest
			    	);
    }

    public static UserAccount.DeviceData HelperGetDeviceDataGuest() {
        return new UserAccount.DeviceData(UtilTextFormat.GetPlatformString(),
                    UserPersistence.GetDeviceInstance().authId,
                    UserPersistence.GetDeviceInstance().pushToken,
                    true
			    	);
    }

    public static void SetFameTexture(UITextureSwitcher texture, int fameLevel) {
        // Picks one badge per band of five levels: 1 to 5 use fame_rank_1 and 6 to 10 use
        // fame_rank_6. For example, 7 gives floor(6 / 5) * 5 + 1 = 6. The tint below uses the
        // exact level.
        int lv = Mathf.FloorToInt((fameLevel - 1.0f) / 5.0f) * 5 + 1;
        texture.loadTexture("fame_rank_" + lv);
        texture.GetComponent<UITexture>().color = UtilColor.GetFameIconColor(fameLevel);
    }

    public static string GetDiffValue(int amount) {
        // Chooses the template by sign, with zero counting as an increase, and fills it with the
        // formatted absolute value. So -250 gives the decrease text showing 250.
        string key = amount < 0 ? "0000 General - Decrease" : "0000 General - Increase";
        string displayValue = UtilTextFormat.FormatNumber(Mathf.Abs(amount));
        return string.Format(Localization.Get(key), displayValue);
    }

    public static string GetDiffValue(int amount, string incString, string decString) {
        string key = amount < 0 ? decString : incString;
        string displayValue = UtilTextFormat.FormatNumber(Mathf.Abs(amount));
        return string.Format(key, displayValue);
    }

    public static void OpenClubProfile(string clubId) {
        // The club is fetched through a callback, and the popup opens only inside it. A null
        // result shows nothing.
        ClubDataGetter.GetInstance().getClubDataPro(clubId, delegate(BaseClubData clubData) {
            if(clubData == null)
                return;
            ClubMiniPopup popup = ShowPrefab("00 Prefab/Popups/Popup Club Mini - Content").GetComponent<ClubMiniPopup>();
            popup.setClub(clubData);
        });
    }

    /// <summary>
    /// The short overloads pass an empty title. Each call instantiates a new unparented popup and
    /// hands it the rewards and the finish callback.
    /// </summary>
    public static void ShowPopupRewardsGeneral(BaseReward rewards, EventDelegate.Callback onFinished) {
        ShowPopupRewardsGeneral(rewards, onFinished, string.Empty);
    }
    public static void ShowPopupRewardsGeneral(BaseReward rewards, EventDelegate.Callback onFinished, string title) {
        PopupRewardGeneral popup = ShowPrefab("00 Prefab/Popups/Popup Rewards General").GetComponent<PopupRewardGeneral>();
        popup.initialize(rewards, onFinished, title);
    }

    public static void ShowPopupRewardSingle(BaseReward rewards, EventDelegate.Callback onFinished) {
        ShowPopupRewardSingle(rewards, onFinished, string.Empty);
    }
    public static void ShowPopupRewardSingle(BaseReward rewards, EventDelegate.Callback onFinished, string title) {
        PopUpRewardSingle popup = ShowPrefab("00 Prefab/Popups/Popup Rewards Single Item").GetComponent<PopUpRewardSingle>();
        popup.initialize(rewards, onFinished, title);
    }

    public static int GetTriangularValue(int n)
    {
        // Sum of 1 to n: 4 gives 5 * 4 / 2 = 10. Multiplying first keeps the division exact
        // because n(n + 1) is always even.
        return (n + 1) * n / 2;
    }

    public static string GetItemName(string itemID) {
        return Localization.Get("Item - " + itemID + " - Name");
    }

    public static string GetItemDescription(string itemID) {
        return Localization.Get("Item - " + itemID + " - Desc");
    }

    public static void UpdateCharData(BaseUserOverview user) {
        // One timestamp is shared so energy regeneration and card slots are checked against the
        // same moment.
        int currentTimestamp = UtilTime.GetCurrentTimestamp();
        user.checkEnergyCondRegen(currentTimestamp);
        user.checkCardSlots(currentTimestamp);
    }

    public static void OpenStoreUrl() {
        string platform = UtilTextFormat.GetPlatformString();
        string appStoreUrl = SystemConfig.GetInstance().configStartup.appStoreUrl[platform];
        try {
            Application.OpenURL(appStoreUrl);
        } catch(Exception) {
            appStoreUrl = appStoreUrl.Replace("market://details", "https://play.google.com/store/apps/details");
            Application.OpenURL(appStoreUrl);
        }
    }

    public static void CheckGuidingProgress() {
        UserSelf user = UserSelf.GetInstance();
        UserPersistence.UserTutorial userTutorial = UserPersistence.GetInstance().tutorial;
        bool changes;
        if(!userTutorial.introGoalsComplete) {
            // Each pass checks only the goal after introGoalsDone, and repeats while
            // setIntroGoalsDone reports a change. Several goals already met are therefore recorded
            // in order in one call. The loop stops at the first unmet goal, or at a number that
            // matches no case.
            do {
                changes = false;
                switch(userTutorial.introGoalsDone + 1) {
                    case UtilTutorial.INTRO_GOALS_JOIN_CLUB:
                        if(!string.IsNullOrEmpty(user.clubDetails.clubID))
                            changes = userTutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_JOIN_CLUB);
                        break;
                    case UtilTutorial.INTRO_GOALS_LEVEL7:
                        // A generation above 1 passes the level goals whatever the current level.
                        if(user.level >= 7 || user.generation > 1)
                            changes = userTutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_LEVEL7);
                        break;
                    case UtilTutorial.INTRO_GOALS_LEVEL8:
                        if(user.level >= 8 || user.generation > 1)
                            changes = userTutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_LEVEL8);
                        break;
                    case UtilTutorial.INTRO_GOALS_LEVEL11:
                        if(user.level >= 11 || user.generation > 1)
                            changes = userTutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_LEVEL11);
                        break;
                }
            } while(changes);
        }
    }
}
