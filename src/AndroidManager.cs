/*
 * Implements the Android side of PlatformManager: Google Play sign-in, push-token registration,
 * achievements, and in-app billing. Sign-in, token and achievement requests share one
 * onSuccess/onFailed pair, so only one such request can be pending at a time, and a newer call
 * replaces the older pair. Each event handler subscribes before its request starts and
 * unsubscribes on its first result. Store setup runs as connect, then fetch product details, then
 * fire onInit. Purchase and consume each keep a single pending callback that is cleared before it
 * is invoked.
 */
using UnityEngine;





/// <summary>
/// Reached only through Instance, because the constructor is private, so every caller shares the
/// same pending callbacks and state flags.
/// </summary>
public class AndroidManager : PlatformManager
{	
	private static AndroidManager _Instance;
	
	// Auth & Device Token
	private EventDelegate.Callback onSuccess;
	private EventDelegate.Callback onFailed;

	// Store Initialization
	private EventDelegate.Callback onInit;
	
	// Purchase
	private PlatformManager.PurchaseCallback onPurchaseCallback;
	
	// Consume
	private EventDelegate.Callback onConsumeCallback;

	// Load Achievements
	private bool alsoShowAchievement;

	private AndroidManager()
	{
		authId = string.Empty;
		deviceToken = string.Empty;
		hasAuthenticated = false;
		hasRegisteredDeviceToken = false;
		hasReject = false;
		isIAPReady = false;
		isProcessingIAP = false;
	}

	public static AndroidManager Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = new AndroidManager();
			}
			return _Instance;
		}
	}

	//Auth & Register Device Token
	public override void auth(MonoBehaviour context, EventDelegate.Callback onSuccessCallback, EventDelegate.Callback onFailedCallback)
	{
		Debug.Log("Android Auth");
		onSuccess = onSuccessCallback;
		onFailed = onFailedCallback;
		// If not connected, the handler is attached before Connect so the result cannot be missed;
		// if connected, the answer is given at once from the current player's id.
		if(!GooglePlayConnection.CheckState())
		{
			GooglePlayConnection.ActionConnectionResultReceived += onAuthConnect;
			GooglePlayConnection.Instance.Connect();
		}
		else
		{
			if(GooglePlayManager.Instance.player != null && !string.IsNullOrEmpty(GooglePlayManager.Instance.player.playerId))
			{
				authId = GooglePlayManager.Instance.player.playerId;
				successCallback();
			}
			else
			{
				failedCallback();
			}
		}
	}

	private void onAuthConnect(GooglePlayConnectionResult result)
	{
		Debug.Log("Android Auth Success | " + result.IsSuccess);
		GooglePlayConnection.ActionConnectionResultReceived -= onAuthConnect;
		// Set even when the connection failed, so it records that an attempt finished rather than
		// that it succeeded.
		hasAuthenticated = true;


		if(result.IsSuccess)
		{
			if(GooglePlayManager.Instance.player != null && !string.IsNullOrEmpty(GooglePlayManager.Instance.player.playerId))
			{
				authId = GooglePlayManager.Instance.player.playerId;
				successCallback();
			}
			else
			{
				failedCallback();
			}
		}
		else
		{
			failedCallback();
		}
	}

	public override void registerDeviceToken(MonoBehaviour context, EventDelegate.Callback onSuccessCallback, EventDelegate.Callback onFailedCallback)
	{
		Debug.Log("Android Token");
		// Registration is attempted once per instance; after that, later calls report failure at
		// once and leave the shared callbacks untouched.
		if(!hasRegisteredDeviceToken)
		{
			onSuccess = onSuccessCallback;
			onFailed = onFailedCallback;
		
			GoogleCloudMessageService.Instance.InitPushNotifications();
			GoogleCloudMessageService.ActionCMDRegistrationResult += onDeviceTokenRegistered;
			GoogleCloudMessageService.Instance.RgisterDevice();
		}
		else
		{
			if(onFailedCallback != null)
			{
				onFailedCallback.Invoke();
			}
		}
	}

	private void onDeviceTokenRegistered(GP_GCM_RegistrationResult result) 
	{		
		Debug.Log("Android Token Success | " + result.IsSucceeded);
		GoogleCloudMessageService.ActionCMDRegistrationResult -= onDeviceTokenRegistered;
		// Set on failure too, so a failed registration is not retried through this method.
		hasRegisteredDeviceToken = true;
		
		if(result.IsSucceeded) 
		{
			Debug.Log("Token " + result.RegistrationDeviceId);
			deviceToken = result.RegistrationDeviceId;
			successCallback();
		}
		else
		{
			failedCallback();
		}
	}
	
	//Load/Update Achievements
	public override void loadAchievements(EventDelegate.Callback onSuccessCallback, EventDelegate.Callback onFailedCallback, bool showAchievement)
	{
		onSuccess = onSuccessCallback;
		onFailed = onFailedCallback;
		alsoShowAchievement = showAchievement;
		
		if(GooglePlayConnection.CheckState())
		{
			GooglePlayManager.ActionAchievementsLoaded += android_onAchievementsLoaded;
			GooglePlayManager.Instance.LoadAchievements();
		}
		else
		{
			// runCallback clears onSuccess/onFailed before invoking this delegate, so it restores
			// them; loadShowAchievementAfterAuth then checks the connection again. Auth failure
			// goes straight to the caller's onFailedCallback.
			auth(null, delegate { onSuccess = onSuccessCallback; onFailed = onFailedCallback; loadShowAchievementAfterAuth(); }, onFailedCallback);
		}
	}
	
	public override void showAchievements(EventDelegate.Callback onSuccessCallback, EventDelegate.Callback onFailedCallback)
	{
		onFailed = onFailedCallback;
		onSuccess = onSuccessCallback;
		
		if(GooglePlayConnection.CheckState())
		{
			GooglePlayManager.Instance.ShowAchievementsUI();
			// Success is reported as soon as the UI is requested, not when it closes.
			successCallback();
		}
		else
		{
			// Makes the post-auth load path finish in showAchievements.
			alsoShowAchievement = true;
			auth(null, delegate { onSuccess = onSuccessCallback; onFailed = onFailedCallback; loadShowAchievementAfterAuth(); }, onFailedCallback);
		}
    }
    
    private void loadShowAchievementAfterAuth()
    {
    	if(GooglePlayConnection.CheckState())
    	{
			// Connected now, so this takes the loading branch instead of authenticating again.
			loadAchievements(onSuccess, onFailed, alsoShowAchievement);
    	}
    	else
    	{
			failedCallback();
    	}
    }
    
    private void android_onAchievementsLoaded(GooglePlayResult result)
    {
		GooglePlayManager.ActionAchievementsLoaded -= android_onAchievementsLoaded;
	
		if(result.IsSucceeded)
		{
			Android_AdjustAchievements();
			if(alsoShowAchievement)
			{
				// Hands the same callbacks on; since the load succeeded while connected, this
				// shows the UI and reports success.
				showAchievements(onSuccess, onFailed);
			}
			else
			{
				successCallback();
			}
		}
		else
		{
			Debug.LogWarning("android_onAchievementsLoadedWithBinding Failed");
			failedCallback();
		}
    }
    
    public override void updateAchievement(string achievementId)
	{
		// Empty ids and a lost connection are ignored without any callback.
		if(string.IsNullOrEmpty(achievementId) || !GooglePlayConnection.CheckState())
		{
			return;
		}
		
		GPAchievement achievementData = GooglePlayManager.Instance.GetAchievement(achievementId);
		if (achievementData == null || achievementData.State == GPAchievementState.STATE_UNLOCKED)
		{
			return;
		}
		
		// The four listed ids are not unlocked directly; their progress is recomputed from user
		// data by Android_AdjustAchievements.
		switch(achievementId)
		{
		case "CgkI-PGv3PANEAIQAQ":
		case "CgkI-PGv3PANEAIQAg":
		case "CgkI-PGv3PANEAIQBQ":
		case "CgkI-PGv3PANEAIQBg":
			Android_AdjustAchievements();
			break;
		default:
			GooglePlayManager.Instance.UnlockAchievementById(achievementId);
			break;
		}
    }
    
    
    /// <summary>
    /// Brings the loaded, still-locked achievements in line with the user's profile; static, so it
    /// uses no instance callbacks.
    /// </summary>
    public static void Android_AdjustAchievements()
    {
		if(!GooglePlayConnection.CheckState())
		{
			return;
		}
		
		UtilAchievement.IsAchievementsLoaded = true;
		UserSelf userSelf = UserSelf.GetInstance();
		foreach(GPAchievement achieveData in GooglePlayManager.Instance.Achievements)
		{
			if(achieveData.State == GPAchievementState.STATE_UNLOCKED)
			{
				continue;
			}
		
			switch(achieveData.Id)
			{
			case "CgkI-PGv3PANEAIQAQ":
				if(!string.IsNullOrEmpty(userSelf.clubDetails.clubID))
				{
					GooglePlayManager.Instance.UnlockAchievementById(achieveData.Id); 
				}
				break;
			
			case "CgkI-PGv3PANEAIQAg":
				// Raises progress by the difference only, e.g. level 12 with CurrentSteps 9
				// increments by 3; a level at or below the steps changes nothing.
				if(userSelf.level > achieveData.CurrentSteps)
				{
					GooglePlayManager.Instance.IncrementAchievementById(achieveData.Id, userSelf.level - achieveData.CurrentSteps);
				}
				break;
			
			case "CgkI-PGv3PANEAIQBQ":				
			case "CgkI-PGv3PANEAIQBg":
				// Both ids track generation in the same way.
				if(userSelf.generation > achieveData.CurrentSteps)
				{
					GooglePlayManager.Instance.IncrementAchievementById(achieveData.Id, userSelf.generation - achieveData.CurrentSteps);
				}
				break;
			}
		}
    }
	
	// Callback
	private void successCallback()
	{
		runCallback(true);
	}
	
	private void failedCallback()
	{
		runCallback(false);
	}
	
	private void runCallback(bool success)
	{
		// Only the matching callback runs; both are cleared before it is invoked so the callback
		// can start a new request with its own callbacks without having them wiped.
		EventDelegate.Callback callBackType;
		if(success)
		{
			callBackType = onSuccess;
		}
		else
		{
			callBackType = onFailed;
		}
		
		onSuccess = null;
		onFailed = null;
		
		if(callBackType != null)
		{
			callBackType();
		}
	}
	
	
	
	//Store Initialization
	public override void initStore(EventDelegate.Callback onInitCallback)
	{
		// Already ready: answers at once and subscribes to nothing.
		if(isIAPReady)
		{
			if (onInitCallback != null)
			{
				onInitCallback.Invoke();
			}		
		}
		else
		{
			onInit = onInitCallback;
			// Only the setup and product handlers unsubscribe later; the purchase and consume
			// handlers stay attached for every later transaction.
			AndroidInAppPurchaseManager.ActionBillingSetupFinished += android_onStoreInit;
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += android_onInventoryRetrieved; 
			AndroidInAppPurchaseManager.ActionProductPurchased += android_onPurchaseComplete; 
			AndroidInAppPurchaseManager.ActionProductConsumed += android_onConsumeComplete; 
			AndroidInAppPurchaseManager.Client.Connect();
		}
	}

	private void android_onStoreInit(BillingResult result)
	{
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= android_onStoreInit;
		// On setup failure onInit still fires, with isIAPReady left false, so callers must check
		// readiness.
		if(!result.isSuccess)
		{
			onInitComplete();
			return;
		}
		AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
	}

	//Products retrieved
	private void android_onInventoryRetrieved (BillingResult result)
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= android_onInventoryRetrieved;
		// The store becomes ready only if product details were retrieved.
		isIAPReady = result.isSuccess;
		onInitComplete();
	}

	private void onInitComplete()
	{
		if(onInit != null)
		{
			// Cleared before invoking so the callback may call initStore again.
			EventDelegate.Callback callback = onInit;
			onInit = null;
			callback.Invoke();
		}
	}

	// Complete Purchase
	private void onPlatformPurchaseComplete(IAPController.PurchaseData purchaseData)
	{
		if(onPurchaseCallback != null)
		{
			PlatformManager.PurchaseCallback callback = onPurchaseCallback;
			onPurchaseCallback = null;
			callback(purchaseData);
		}
	}

	// Consume Complete
	private void onPlatformConsumeComplete()
	{
		if(onConsumeCallback != null)
		{
			EventDelegate.Callback callback = onConsumeCallback;
			onConsumeCallback = null;
			callback();
		}
	}

	//Purchase Complete
	private void android_onPurchaseComplete(BillingResult result) 
	{		
		// Cleared for any result, so the next purchase is accepted.
		isProcessingIAP = false;
		IAPController.PurchaseData purchaseData = null;
		string platformString = UtilTextFormat.GetPlatformString();
		
		if(result.isSuccess)
		{
			GooglePurchaseTemplate purchase = result.purchase;
			// Only a PURCHASED state yields data; any other result passes null, the same value a
			// refused purchase gets.
			if (purchase.state == GooglePurchaseState.PURCHASED)
			{
				GoogleProductTemplate product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(purchase.SKU);

				purchaseData = new IAPController.PurchaseData(
					platformString,
					purchase.SKU,
					purchase.orderId,
					purchase.originalJson,
					purchase.signature,
					product.PriceCurrencyCode,
					product.Price		
				);
			}
		}

		onPlatformPurchaseComplete(purchaseData);
	}

	//Consume Complete
	private void android_onConsumeComplete (BillingResult result)
	{
		if(result.isSuccess && result.purchase != null)
		{
			string orderId = result.purchase.orderId;
			// Walks backwards and removes the first purchase with the consumed orderId, so
			// resolveTransaction stops reporting it.
			for(int i = AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count - 1; i >= 0; --i)
			{
				GooglePurchaseTemplate purchase = AndroidInAppPurchaseManager.Client.Inventory.Purchases[i];
				if(purchase.orderId == orderId)
				{
					AndroidInAppPurchaseManager.Client.Inventory.Purchases.RemoveAt(i);
					break;
				}
			}
		}

		// Runs whether or not the consume succeeded.
		onPlatformConsumeComplete();
	}

	//Add products
	public override void addIAPProduct(BaseSystemConfig.ConfigPremiumShop.DataProductIAP productData)
	{
		// Products are keyed by android_sku here, the same key that purchase and getLocalizedPrice
		// use.
		AndroidInAppPurchaseManager.Client.AddProduct(productData.android_sku);
	}

	//Purchase
	public override void purchase(BaseSystemConfig.ConfigPremiumShop.DataProductIAP productData, PlatformManager.PurchaseCallback onComplete)
	{
		// Refused when the store is not ready or a purchase is still pending; the caller then gets
		// null at once.
		if(isIAPReady && !isProcessingIAP)
		{
			isProcessingIAP = true;
			onPurchaseCallback = onComplete;
			AndroidInAppPurchaseManager.Client.Purchase(productData.android_sku);
		}
		else
		{
			if(onComplete != null)
			{
				onComplete(null);
			}
		}
	}

	//Consume
	public override void consume(IAPController.PurchaseData purchase, EventDelegate.Callback onComplete)
	{
		// Only one consume callback is held; consumption is requested by SKU.
		onConsumeCallback = onComplete;
		AndroidInAppPurchaseManager.Client.Consume(purchase.sku);
	}

	//Local Price
	public override string getLocalizedPrice(string productId)
	{
		BaseSystemConfig.ConfigPremiumShop confPremiumShop = SystemConfig.GetInstance().config.confPremiumShop;
		// Maps the shop product id to its Android SKU through the system config.
		string sku = confPremiumShop.getDataProductIAP(productId).android_sku;
		GoogleProductTemplate product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(sku);
		return product.LocalizedPrice;
	}

	//Resolve Purchase
	public override void resolveTransaction(PlatformManager.ResolveCallback onComplete)
	{
		string platformString = UtilTextFormat.GetPlatformString();
		
		// Reports only the first PURCHASED entry; once it is consumed and removed, the next call
		// reaches the following one. With none, onComplete is never called.
		foreach(GooglePurchaseTemplate purchase in AndroidInAppPurchaseManager.Client.Inventory.Purchases)
		{
			if(purchase.state == GooglePurchaseState.PURCHASED)
			{
				GoogleProductTemplate product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(purchase.SKU);
				IAPController.PurchaseData purchaseData = new IAPController.PurchaseData(
					platformString,
					purchase.SKU,
					purchase.orderId,
					purchase.originalJson,
					purchase.signature,
					product.PriceCurrencyCode,
					product.Price		
				);
				
				if(onComplete != null)
				{
					onComplete(purchaseData);
				}
				break;
			}
		}
	}
}
