/*
 * Root of the premium screen. Awake turns off device sleep, which OnDestroy turns back on. It also
 * registers for submenu changes, caches the persistence, limited package and starter product data,
 * and hides footer content 0 until the main menu shows it. Submenu changes set the footer action
 * button and the method name that doAction invokes. refresh recomputes the special-offer badge and
 * updates the footer, and the loading-overlay helpers serve the item purchases.
 */
using System;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class PremiumScreen : MonoBehaviour
{
	public PremiumMenuShopMain menuShopMain;
	public GeneralFooter footer;

	[HideInInspector] public SubMenuManager submenuManager;
	[HideInInspector] public SubMenuMain subMenuMain;

	/// <summary>
	/// Name of a method on this component that doAction runs; it is null when the current submenu
	/// has no action.
	/// </summary>
	private string actionCallbackName;
	private PopUpLoadingOverlay loadingPopup;
	public UserPersistence.UserPremium premiumPersistence;
	public BaseLimitedPackage limitedPackage;
	public BaseSystemConfig.ConfigPremiumShop.DataProductIAP starterPackage;

	public UISprite newNotifSpecial;

	void Awake()
	{
		UtilGeneral.SetEnableSleep(false); // force disable sleep on this screen

		submenuManager = SubMenuManager.GetInstance();
		subMenuMain = SubMenuMain.GetThis();
		submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);

		premiumPersistence = UserPersistence.GetInstance().premium;
		limitedPackage = SystemConfig.GetInstance().limitedPackage;

		BaseSystemConfig.ConfigPremiumShop premiumShopConf = SystemConfig.GetInstance().config.confPremiumShop;
		starterPackage = premiumShopConf.getDataProductIAP(premiumShopConf.starterPackage.product_id);

		footer.setActionEvent(doAction);
		footer.getFooterContent(0).SetActive(false);
	}

	void Start()
	{
		refresh();
	}

	public void refresh()
	{
		// update notification
		adjustNotification();

		footer.updateFooter();
	}

	void OnDestroy()
	{
		UtilGeneral.SetEnableSleep(true);
	}

	public void onSubmenuChange(SubMenuItem currSubmenu)
	{
		if (currSubmenu == null)
		{
			return;
		}

		if ( string.IsNullOrEmpty(currSubmenu.actionName) )
		{
			actionCallbackName = null;
			footer.hideAction();
		}
		else
		{
			actionCallbackName = currSubmenu.actionCallback;
			footer.showActionLocalize(currSubmenu.actionName, currSubmenu.actionName2);
		}
	}

	public void doAction()
	{
		if ( ! string.IsNullOrEmpty(actionCallbackName) )
		{
			// Invoke looks the method up by name on this MonoBehaviour, so actionCallback must
			// name a PremiumScreen method.
			Invoke(actionCallbackName, 0f);
		}
	}

	public void showLoadingOverlay(string text)
	{
		// Each call creates a new overlay, and only the latest one is kept for closePopupLoading
		// to close.
		loadingPopup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Loading Overlay").GetComponent<PopUpLoadingOverlay>();
		loadingPopup.show(text);
	}

	public void closePopupLoading()
	{
		if (loadingPopup != null)
		{
			loadingPopup.Close();
		}
	}

	private void adjustNotification()
	{
		int lastSeenSpecialOffer = premiumPersistence.lastSeenSpecialOffer;
		string lastSeenPackageId = premiumPersistence.lastLimitedPackageId;

		// The badge shows when a limited package exists whose id differs from the stored one, or
		// when no visit time was ever stored (0); otherwise it is hidden.
		bool limitedPackageIsNew = limitedPackage != null && ! lastSeenPackageId.Equals(limitedPackage.packageId);

		if (limitedPackageIsNew)
		{
			newNotifSpecial.gameObject.SetActive(true);
		}
		else if (lastSeenSpecialOffer == 0) // if user never visited special offers then always show notification
		{
			newNotifSpecial.gameObject.SetActive(true);
		}
		else
		{
			newNotifSpecial.gameObject.SetActive(false);
		}
	}

	public int getLimitedPackageTimeLeft()
	{
		if (limitedPackage == null)
		{
			return 0;
		}
		// Negative after timeEnd; isActivePackage treats only a positive result as active.
		return limitedPackage.timeEnd - UtilTime.GetCurrentTimestamp();
	}

	public bool isActivePackage()
	{
		bool detect = limitedPackage != null && getLimitedPackageTimeLeft() > 0;
		return detect;
	}
}
