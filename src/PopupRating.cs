/*
 * Handles the store rating prompt and its reward claim. The static CheckRatePopupReward asks the
 * server for the rating reward only when no reward has been recorded and the player's rating flag
 * is set; otherwise it runs the callback at once. Choosing rate now opens the platform's store
 * page and, if the player has not yet rated, waits for the app to resume before hiding the popup
 * and running the check. The server reply is claimed, stamped as rated and shown in a
 * single-reward popup that carries the pending callback.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class PopupRating : MonoBehaviour {
    public Transform container;

    private bool checkRewardRateNow = false;

    /// <summary>
    /// Held statically between the request and its reply; it is handed to the rewards popup and
    /// then cleared.
    /// </summary>
    public static EventDelegate.Callback OnComplete;

    public static void CheckRatePopupReward(EventDelegate.Callback onComplete) {
        bool hasRate = UserSelf.GetInstance().extraData.extraRewards.storeRating > 0;
        bool userWantRate = UserPersistence.GetInstance().general.hasRating;
        // hasRating is read as the player's wish to rate, and a non-zero storeRating means the
        // reward has already been taken.
        if (!hasRate && userWantRate != false) {
            OnComplete = onComplete;
            ProfileRequestHandler.ClaimRateReward(OnGetRateReward);
        } else {
            if (onComplete != null) {
                onComplete();
            }
        }
    }

    private static void OnGetRateReward(string type, JObject content) {
        BaseReward rewards = content["rewardsdata"].ToObject<BaseReward>();
        BaseUserSelf.UserEquipment[] newEquip = content["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
        BaseUserSelf.UserCard[] newCards = content["newcards"].ToObject<BaseUserSelf.UserCard[]>();

        BaseUserSelf.AddExperienceReturnData expResult;
        BaseUserSelf.AddExperienceReturnData repResult;
        UserSelf self = UserSelf.GetInstance();
        // Storing the current timestamp makes storeRating positive, so later checks skip the
        // claim.
        self.extraData.extraRewards.storeRating =  UtilTime.GetCurrentTimestamp();
        self.claimRewards(rewards, newCards, newEquip, out expResult, out repResult);

        UserPersistence.GetInstance().general.setHasRatingDelay(false);

        PopUpRewardSingle popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Rewards Single Item").GetComponent<PopUpRewardSingle>();
        popup.initialize(rewards, OnComplete);
        OnComplete = null;
    }

    void Awake() {
        UtilGeneral.ShowPrefabParticle3D("00 Prefab/Vfx_Particles/Vfx_popupreward_particle", transform);
        checkRewardRateNow = false;
    }

    /// <summary>
    /// Returning from the store app arrives as pause false; the check runs only then, and only
    /// once.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (checkRewardRateNow) {
            Debug.Log("Rating PAUSE [" + pauseStatus + "]");
            if (!pauseStatus) {
                checkRewardRateNow = false;
                this.hide();

                PopupRating.CheckRatePopupReward(null);
            }
        }
    }

    public void later() {
        UserPersistence.GetInstance().general.setDelayShowRating();
        this.hide();
    }

    public void never() {
        UserPersistence.GetInstance().general.setDisableShowRating();
        this.hide();
    }

    public void rateNow() {
        UserPersistence.GetInstance().general.setDisableShowRating();

        bool hasRate = UserSelf.GetInstance().extraData.extraRewards.storeRating > 0;
        if (!hasRate) {
            // With no reward taken yet, a resume check is armed and the popup stays open until
            // then.
            UserPersistence.GetInstance().general.setHasRatingDelay(true);
            checkRewardRateNow = true;
        } else {
            this.hide();
        }    

        string platform = UtilTextFormat.GetPlatformString();
        string url = SystemConfig.GetInstance().configStartup.appStoreUrl[platform];
        Debug.Log("Open Url : " + url);
        Application.OpenURL(url);
    }

    private void hide() {
        this.gameObject.SetActive(false);
        GameObject.Destroy(this.gameObject);
    }
}
