/*
 * Presents the limited package offer. ShowPopup creates the prefab and immediately calls show,
 * which binds the buttons, loads the package data and starts the image download. Update then
 * refreshes the countdown whenever the timestamp changes and disables purchase after the end time.
 * Buying deducts gold locally before the request is sent. The server reply is turned into rewards,
 * claimed into the user state and shown, after which the popup closes and runs the stored
 * callback.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class PopupLimitedPackage : MonoBehaviour {
    /// <summary>
    /// Static, and overwritten on every ShowPopup call, including with null.
    /// </summary>
    private static EventDelegate.Callback OnFinished;

    public UITexture texture;
    public UIButton btnPurchase;
    public UIButton btnLater;
    public UILabel labelCost;
    public UILabel labelTimeLeft;

    private BaseLimitedPackage packageData;
    private UserSelf userData;
    /// <summary>
    /// Last timestamp used for the countdown, so the labels update only when the second changes.
    /// </summary>
    private int lastTick;

    public static void ShowPopup(EventDelegate.Callback onFinished) {
        OnFinished = onFinished;

        GameObject obj = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Limited Package");
        PopupLimitedPackage popup = obj.GetComponent<PopupLimitedPackage>();
        popup.show();
    }

    private void show() {
        EventDelegate.Set(btnPurchase.onClick, this.doPurchase);
        EventDelegate.Set(btnLater.onClick, this.close);

        this.packageData = SystemConfig.GetInstance().limitedPackage;
        this.userData = UserSelf.GetInstance();

        this.labelCost.text = UtilTextFormat.FormatNumber(this.packageData.cost);
        // Left empty until the first Update fills it in.
        this.labelTimeLeft.text = string.Empty;
        StartCoroutine(DiskAssetsManager.LoadDownloadTexture(texture, this.packageData.img));
    }

    private void Update() {
        int now = UtilTime.GetCurrentTimestamp();
        if (now != this.lastTick) {
            this.lastTick = now;
            // For example, timeEnd 1000 at now 940 leaves 60 seconds; 0 or less counts as expired.
            int secondLeft = this.packageData.timeEnd - now;
            if (secondLeft <= 0) {
                // Premium package already end
                this.btnPurchase.isEnabled = false;
                this.labelTimeLeft.text = Localization.Get("1901 Premium - Limited Package Expired");
            } else {
                // Package is still available
                this.labelTimeLeft.text = 
                    string.Format(Localization.Get("0000 General - Time Left"),
                    UtilTime.GetFormattedTimeLeft(secondLeft, UtilTime.TimeFormat.TIMELEFT));
            }
        }
    }

    private void close() {
        if (OnFinished != null) {
            OnFinished();
        }
        GameObject.Destroy(this.gameObject);
    }

    private void doPurchase() {
        // Without enough gold, a cost popup shows the shortfall and no request is sent.
        if (this.userData.gold < this.packageData.cost) {
            GeneralPopupCostNotEnough notEnough = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();
            notEnough.setDataGeneral(GeneralPopupCostNotEnough.CostType.Gold, this.packageData.cost, this.userData.gold);
        } else {
            // local modification
            this.userData.modifyGold(-this.packageData.cost, "Limited Package");

            // request
            PremiumRequestHandler.BuyLimitedPackage(this.packageData.packageId, onPurchaseComplete);
        }
    }

    private void onPurchaseComplete(string actType, JObject retData) {
        // The reply must carry contents, newequipments and newcards; each is converted before the
        // rewards are claimed.
        BaseReward rewards = retData["contents"].ToObject<BaseReward>();
        BaseUserSelf.UserEquipment[] newEquip = retData["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
        BaseUserSelf.UserCard[] newCards = retData["newcards"].ToObject<BaseUserSelf.UserCard[]>();

        BaseUserSelf.AddExperienceReturnData expResult;
        BaseUserSelf.AddExperienceReturnData repResult;
        UserSelf.GetInstance().claimRewards(rewards, newCards, newEquip, out expResult, out repResult);
        
        // The rewards popup gets no callback; the stored callback runs from close instead.
        UtilGeneral.ShowPopupRewardsGeneral(rewards, null);
        
        this.close();
    }
}
