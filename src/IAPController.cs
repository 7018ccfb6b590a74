/// <summary>
/// Coordinates in-app purchases between a platform store wrapper, the game server and local
/// persistence. initialize registers the products active for the current platform and marks the
/// controller ready once the store reports back. doPurchase asks the platform to buy, saves any
/// returned purchase as pending, and finalizeTransaction sends it to PremiumRequestHandler. On
/// server success the rewards are claimed and shown, the pending record is cleared and the purchase
/// is consumed; on error, a matching pending record is dropped. isProcessing lets only one purchase
/// or finalization run at a time, and resolvePendingPurchases retries a saved purchase or asks the
/// platform for unfinished ones.
/// </summary>
public class IAPController
{
    /// <summary>
    /// Carries purchase details from the platform wrapper to the server. orderId is what matches a
    /// pending record against the purchase being finalized.
    /// </summary>
    public class PurchaseData
    {
        public string platform;
        public string sku;
        public string orderId;
        public string receipt;
        public string signature;
        public string currency;
        public float price;

        public string version;

        public PurchaseData(string _platform, string _sku, string _orderId, string _receipt, string _signature, string _currency, float _price)
        {
            platform = _platform;
            sku = _sku;
            orderId = _orderId;
            receipt = _receipt;
            signature = _signature;
            currency = _currency;
            price = _price;
            version = "v1.0.29";
        }
    }

    private static IAPController _instance;

    private bool isReady;
    private bool isProcessing;

    private string platform;
    private BaseSystemConfig.ConfigPremiumShop confPremium;

    private EventDelegate.Callback initCallback;
    private EventDelegate.Callback onPurchaseComplete;
    private EventDelegate.Callback onLoadingStoreComplete;

    private PlatformManager platformManager;

    private IAPController()
    {
        platformManager = PlatformManager.GetIAPInstance(); 
    }

    public static IAPController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAPController();
            }
            return _instance;
        }
    }

    public bool IsReady
    {
        get
        {
            return isReady;
        }
    }

    public void initialize(EventDelegate.Callback _onInitComplete)
    {
        UnityEngine.Debug.Log("Initialize IAP Check");
        // A repeat call skips setup but still invokes the new callback through onInitComplete,
        // which re-reads the store's readiness.
        if (isReady)
        {
            UnityEngine.Debug.LogWarning("Initialize IAP Skip - Already Initialized");
            initCallback = _onInitComplete;
            onInitComplete();
        }
        else
        {
            UnityEngine.Debug.Log("Initialize IAP Start");
            initCallback = _onInitComplete;
            platform = UtilTextFormat.GetPlatformString();
            confPremium = SystemConfig.GetInstance().config.confPremiumShop;

            // A platform with no entry in activeProducts registers no products, but the store is
            // still initialized.
            if (confPremium.activeProducts.ContainsKey(platform))
            {
                UnityEngine.Debug.Log("Initialize IAP Product [" + platform + "]");
                foreach (string productId in confPremium.activeProducts[platform])
                {
                    BaseSystemConfig.ConfigPremiumShop.DataProductIAP dataProductIAP = confPremium.getDataProductIAP(productId);
                    if (dataProductIAP == null)
                    {
                        
                    }
                    else
                    {
                        platformManager.addIAPProduct(dataProductIAP);
                    }
                }
            }

            platformManager.initStore(onInitComplete);
        }
    }

    public void doPurchase(string productId, EventDelegate.Callback onComplete, EventDelegate.Callback _onLoadingOverlay)
    {
        onPurchaseComplete = onComplete;
        onLoadingStoreComplete = _onLoadingOverlay;
        // When the controller is not ready or is busy, the purchase is refused and the completion
        // callback runs at once.
        if (!isReady || isProcessing)
        {
            runPurchaseCallback();
        }
        else
        {
            isProcessing = true;
            BaseSystemConfig.ConfigPremiumShop.DataProductIAP dataProductIAP = confPremium.getDataProductIAP(productId);
            platformManager.purchase(dataProductIAP, onPlatformPurchase);
        }
    }

    private void onPlatformPurchase(PurchaseData purchaseData)
    {
        if(this.onLoadingStoreComplete != null)
        this.onLoadingStoreComplete();
        // isProcessing is cleared before finalizeTransaction, which would otherwise return early
        // on its own busy check.
        isProcessing = false;
        if (purchaseData != null)
        {
            // Saving the purchase first means that an interruption before the server answers
            // leaves it for resolvePendingPurchases to retry.
            UserPersistence.GetInstance().dataIAP.setPendingPurchase(purchaseData);
            finalizeTransaction(purchaseData);
        }
        else
        {
            runPurchaseCallback();
        }
    }

    private void runPurchaseCallback()
    {
        if (onPurchaseComplete != null)
        {
            // The callback is cleared before it runs, so a nested purchase can set a fresh one and
            // each stored callback fires at most once.
            EventDelegate.Callback callback = onPurchaseComplete;
            onPurchaseComplete = null;
            callback();
        }
    }

    public string getLocalizedPrice(string productId)
    {
        if (!isReady || isProcessing)
        {
            return null;
        }
        return platformManager.getLocalizedPrice(productId);
    }

    public void resolvePendingPurchases()
    {
        if (!isReady || isProcessing)
        {
            return;
        }

        UserPersistence.UserDataIAP dataIAP = UserPersistence.GetInstance().dataIAP;
        // A locally saved purchase is finalized first. The platform is asked for unfinished
        // transactions only when none is saved.
        if (dataIAP.pendingPurchase != null)
        {
            UnityEngine.Debug.Log("Pending data purchase price " + dataIAP.pendingPurchase.price);
            finalizeTransaction(dataIAP.pendingPurchase);
        }
        else
        {
            platformManager.resolveTransaction(onPlatformResolve);
        }
    }

    private void onPlatformResolve(PurchaseData purchaseData)
    {
        if (purchaseData != null)
        {
            finalizeTransaction(purchaseData);
        }
    }

    private void onInitComplete()
    {
        this.isReady = platformManager.isIAPReady;
        // initCallback is called without a null check, so initialize must have been given a
        // callback.
        this.initCallback();
        this.initCallback = null;
    }

    private void finalizeTransaction(PurchaseData purchaseData)
    {
        if (!isReady || isProcessing)
        {
            return;
        }

        UnityEngine.Debug.Log("finalize Transaction");

        isProcessing = true;

        PremiumRequestHandler.DoTransactionIAP(purchaseData, delegate (string action, Newtonsoft.Json.Linq.JObject retData)
        {
            isProcessing = false;
            
            UserPersistence.UserDataIAP dataIAP = UserPersistence.GetInstance().dataIAP;

            Newtonsoft.Json.Linq.JToken token;
            // The server reports failure through an error field. A saved pending purchase is
            // discarded only when its orderId matches this purchase.
            if (retData.TryGetValue("error", out token) && token != null)
            {
                UnityEngine.Debug.LogWarning("DoTransactionIAP Error : " + token);

                if (dataIAP.pendingPurchase != null && dataIAP.pendingPurchase.orderId == purchaseData.orderId)
                {
                    dataIAP.setPendingPurchase(null);
                }
                // Only error code #8003 leads to consuming the purchase on the platform; other
                // errors leave it unconsumed.
                if(token.ToString() == "#8003")
                    platformManager.consume(purchaseData, null);
                runPurchaseCallback();
            }
            else
            {
                UserSelf userSelf = UserSelf.GetInstance();
                // On success, the pending record is matched against the server's transactionId
                // rather than the orderId that was sent.
                string transactionId = (string)retData["transactionId"];
                BaseUserSelf.UserPurchasesData.DataFirstTimes newPurchase = retData["newpurchase"].ToObject<BaseUserSelf.UserPurchasesData.DataFirstTimes>();
                BaseReward rewardData = retData["contents"].ToObject<BaseReward>();
                BaseUserSelf.UserEquipment[] newEquip = retData["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
                BaseUserSelf.UserCard[] newCards = retData["newcards"].ToObject<BaseUserSelf.UserCard[]>();

                if (newPurchase != null)
                {
                    userSelf.purchasesData.firstTimes.Add(retData["newpurchase"].ToObject<BaseUserSelf.UserPurchasesData.DataFirstTimes>());
                }

                BaseUserSelf.AddExperienceReturnData retDataExp;
                BaseUserSelf.AddExperienceReturnData retDataRep;
                userSelf.claimRewards(rewardData, newCards, newEquip, out retDataExp, out retDataRep);
                // runPurchaseCallback is handed to the reward popup rather than called here, while
                // the pending record is cleared and the purchase consumed right away.
                UtilGeneral.ShowPopupRewardsGeneral(rewardData, runPurchaseCallback);
                
                if (dataIAP.pendingPurchase != null && dataIAP.pendingPurchase.orderId == transactionId)
                {
                    dataIAP.setPendingPurchase(null);
                }
                UtilAnalytics.TrackInAppPurchase(purchaseData, rewardData.gold, "GOOGLE");
                platformManager.consume(purchaseData, null);
            }
        });
    }
}
