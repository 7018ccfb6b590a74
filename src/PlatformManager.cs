using UnityEngine;

/// <summary>
/// Base for platform services; every virtual here throws, so a platform that does not override a
/// member fails loudly when it is called.
/// </summary>
public class PlatformManager
{
    public string authId { get; protected set; }

    public bool hasAuthenticated { get; protected set; }

    public string deviceToken { get; protected set; }

    public bool hasRegisteredDeviceToken { get; protected set; }

    /// <summary>
    /// Any object that has inherited <code>PlatformManager</code> should implement
    /// <code>hasReject</code> so that the intent of reject is clear and the logic 
    /// to override does not accidentally disrupt the intent of this loose-link
    /// sign off method.
    /// </summary>
    public bool hasReject { get; protected set; }

    /// <summary>
    /// Authenticates a local device to a remote server
    /// </summary>
    public virtual void auth(MonoBehaviour context, EventDelegate.Callback onSuccessCallback, EventDelegate.Callback onFailedCallback)
    {
        // Throws rather than calling onFailedCallback, so callers must catch or use a subclass
        // that overrides this.
        throw new System.Exception("Authentication Call Failed");
    }

    public virtual void registerDeviceToken(MonoBehaviour context,
        EventDelegate.Callback onSuccessCallback, EventDelegate.Callback onFailedCallback)
    {
        throw new System.Exception("Token Call Failed");
    }

    public virtual void loadAchievements(EventDelegate.Callback onSuccessCallback, EventDelegate.Callback onFailedCallback, bool showAchievement)
    {
        throw new System.Exception("Load Achievements Failed");
    }

    public virtual void showAchievements(EventDelegate.Callback onSuccessCallback, EventDelegate.Callback onFailedCallback)
    {
        throw new System.Exception("Show Achievements Failed");
    }

    public virtual void updateAchievement(string achievementId)
    {
        throw new System.Exception("Update Achievement is not impelemented");
    }

    /// <summary>
    /// Always returns AndroidManager.Instance; no other platform is selected here.
    /// </summary>
    public static PlatformManager GetInstance()
    {
        return AndroidManager.Instance;
    }

    #region IAP

    /// <summary>
    /// Only subclasses can set these flags; the base class never changes them.
    /// </summary>
    public bool isIAPReady { get; protected set; }
    public bool isProcessingIAP { get; protected set; }

    public delegate void PurchaseCallback(IAPController.PurchaseData purchaseData);
    public delegate void ResolveCallback(IAPController.PurchaseData purchaseData);

    /// <summary>
    /// Initial Method to be run for IAP
    /// Platform generally should contact store here to initate offline transaction
    /// At completion, should call onComplete callback
    /// </summary>
    public virtual void initStore(EventDelegate.Callback onInitCallback)
    {
        // The base throws instead of invoking onInitCallback, so a caller waiting on that callback
        // never gets it unless a subclass overrides this.
        throw new System.Exception("IAP Not Initiated - SKIP");
    }

    /// <summary>
    /// Used to add items to the platform level product entity in the manager
    /// Required by IAPController to configure client to purchase quest
    /// </summary>
    public virtual void addIAPProduct(BaseSystemConfig.ConfigPremiumShop.DataProductIAP productData)
    {
        throw new System.Exception("IAP Not Implemented - SKIP");
    }

    /// <summary>
    /// Used to register a purchase for the intended product
    /// onComplete callback should return the PurchaseData.
    /// </summary>
    public virtual void purchase(BaseSystemConfig.ConfigPremiumShop.DataProductIAP productData, PurchaseCallback onComplete)
    {
        throw new System.Exception("Buy IAP Not Implemented - SKIP");
    }

    /// <summary>
    /// Used to register a consume for the intended PurchaseData
    /// Currently when consume fails, there's no popup shown. 
    /// Have to keep this consistent with the WebStore First Buy flow, as it relies on actual consume callbacks
    /// We use this as a workaround for consumes invoked in beginPlay
    /// </summary>
    public virtual void consume(IAPController.PurchaseData purchase, EventDelegate.Callback onComplete)
    {
        throw new System.Exception("Consume IAP Not Implemented - SKIP");
    }

    /// <summary>
    /// Resolve consumption of ALL stored Platform level IAP Products
    /// When a product is resolved. 
    /// Callback onComplete maps to the PurchaseData which the Resolve is handling.
    /// The array that contains the output list is at IAPController.PurchaseData
    /// This array length relates to the PendingConsumeData List.
    /// Resolve Process should fail when array length cannot match
    /// </summary>
    public virtual void resolveTransaction(ResolveCallback onComplete)
    {
        throw new System.Exception("Resolve Transaction Not Implemented - SKIP");
    }

    public virtual string getLocalizedPrice(string productId)
    {
        throw new System.Exception("Get Localized Price is not implemented - SKIP");
    }

    /// <summary>
    /// Returns the same instance as GetInstance, so auth and IAP state live on one object.
    /// </summary>
    public static PlatformManager GetIAPInstance()
    {
        return AndroidManager.Instance;
    }

    #endregion
}
