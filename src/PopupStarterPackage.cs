/*
 * Offers the starter package in-app purchase. ShowPopup stores a finish callback, opens the prefab
 * and calls show, which wires the buttons, shows the localized price and loads the product image.
 * Purchase opens a loading overlay and starts the store purchase, passing closeAll as its
 * callback. Later closes directly. Closing runs the stored callback and destroys the popup.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class PopupStarterPackage : MonoBehaviour {
    
    /// <summary>
    /// Static, so a second ShowPopup replaces the callback stored by an earlier one.
    /// </summary>
    private static EventDelegate.Callback OnFinished;

    public UITexture texture;
    public UIButton btnPurchase;
    public UIButton btnLater;
    public UILabel labelCost;

    private PopUpLoadingOverlay loadingPopup;

    private BaseSystemConfig.ConfigPremiumShop.DataProductIAP productData;

    public static void ShowPopup(EventDelegate.Callback onFinished) {
        OnFinished      = onFinished;
        PopupStarterPackage popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Starter Package").GetComponent<PopupStarterPackage>();
        popup.show();
    }

    private void show() {
        EventDelegate.Set(btnPurchase.onClick, doPurchase);
        EventDelegate.Set(btnLater.onClick   , close);

        BaseSystemConfig.ConfigPremiumShop configPremium = SystemConfig.GetInstance().config.confPremiumShop;
        // The product is found by the starter package's product_id in the premium shop config.
        // Price and image both come from it.
        productData            = configPremium.getDataProductIAP(configPremium.starterPackage.product_id);
        labelCost.text         = IAPController.Instance.getLocalizedPrice(productData.product_id);


        // The coroutine runs on this popup, so it stops if the popup is destroyed first.
        StartCoroutine(DiskAssetsManager.LoadDownloadTexture(texture, productData.image_file));
    }


    public void showLoadingOverlay(string text) {
        loadingPopup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Loading Overlay").GetComponent<PopUpLoadingOverlay>();
        loadingPopup.show(text);
    }

    /// <summary>
    /// Does nothing if no overlay was opened.
    /// </summary>
    public void closePopupLoading() {
        if (loadingPopup != null) {
            loadingPopup.Close();
        }
    }

    private void closeAll() {
        closePopupLoading();
        close();
    }

    private void close() {
        if (OnFinished != null) {
            OnFinished();
        }
        Destroy(this.gameObject);
    }

    private void doPurchase() {
        
        string store = Localization.Get("1901 Premium - Android");
        showLoadingOverlay(string.Format(Localization.Get("1901 Premium - Loading IAP"), store));
        // closeAll is handed to IAPController so that the overlay and the popup both close when it
        // calls back.
        IAPController.Instance.doPurchase(productData.product_id, null, closeAll);

    }
}
