/*
 * Displays one card in the premium shop's special tab, either a starter pack priced in real money
 * or a time-limited pack priced in gold. setData stores the type and runs the matching setup
 * method, which reads the pack from parent.screen, shows or hides widgets by availability, and
 * starts an asynchronous thumbnail load. All three buttons go to onBuyClicked, which opens the
 * popup for the stored type with parent.refresh as its callback. For the limited type, Update
 * checks the expiry whenever the timestamp changes and reruns the setup once the end time is
 * reached.
 */
using UnityEngine;
using System;

/**
 * Class handling the tab item at premium shop "Special".
 **/
public class PremiumSpecialShopItem : MonoBehaviour {
	private const string END_TIME_STRING_FORMAT = "Offer last until : {0}";
	private const string CONFIRMATION_STARTER_PACKAGE_FORMAT = "Do you want to buy starter package for {0} ?";
	private const string CONFIRMATION_LIMITED_PACKAGE_FORMAT = "Do you want to buy limited package for {0} Gold?";
	public const int STARTER_PACKAGE_TYPE = 0;
	public const int LIMITED_PACKAGE_TYPE = 1;

	#region UCS fields
	public UITexture picture;
	public UILabel goldCostLabel;
	public UILabel realMoneyCostLabel;
	public UIButton purchaseButton;
	public UIButton purchaseWithGoldButton;
	public UIButton blockButton;
	public UILabel noOfferLabel;
	public UILabel timeRemainLabel;
	public UISprite loadingIcon;
	#endregion

	#region public fields
	public PremiumMenuShopSpecial parent;
	#endregion

	#region private fields
	private int expireTime;
	/// <summary>
	/// Defaults to 0, which equals STARTER_PACKAGE_TYPE, so an item whose setData was never called
	/// behaves as a starter card when clicked.
	/// </summary>
	private int type;
	/// <summary>
	/// Last timestamp seen by Update, so the expiry check runs at most once per timestamp change
	/// rather than once per frame.
	/// </summary>
	private int lastTick;
	private UserSelf userData;
	private bool isActive;
	#endregion

	/**
	 * Bind the buy action to the buttons
	 **/
	void Awake() {
		EventDelegate.Set(blockButton.onClick,new EventDelegate.Callback(onBuyClicked));
		EventDelegate.Set(purchaseButton.onClick,new EventDelegate.Callback(onBuyClicked));
		EventDelegate.Set(purchaseWithGoldButton.onClick,new EventDelegate.Callback(onBuyClicked));
	}

	/**
	 * Set self data based on the argument, 0 is for starter package, 1 for limited one
	 **/
	public void setData(int type) {
		// parent must be assigned before this call, because both setup methods read parent.screen.
		// A type other than 0 or 1 is stored but matches no case, so no widget is set up.
		this.type = type;
		userData = UserSelf.GetInstance();
		switch(type) {
			case STARTER_PACKAGE_TYPE: setStarterPackage();break;
			case LIMITED_PACKAGE_TYPE: setLimitedPackage();break;
		}
	}

	/**
	 * Set self data for starter package
	 **/
	public void setStarterPackage() {
		// check package time availability
		String product_id = parent.screen.starterPackage.product_id;
		// The offer is available only when the product id is non-empty and the user has not
		// already bought that product.
		isActive = !String.IsNullOrEmpty(product_id) && !userData.hasPurchased(product_id);

		// The gold widgets are hidden first because this pack is sold for real money. The purchase
		// button is shown before the branch, and the unavailable branch hides it again.
		purchaseWithGoldButton.gameObject.SetActive(false);
		purchaseWithGoldButton.isEnabled = false;

		goldCostLabel.gameObject.SetActive(false);
		timeRemainLabel.gameObject.SetActive(false);
		purchaseButton.gameObject.SetActive(true);

		//change item status according to package availability
		if(isActive) {
			noOfferLabel.gameObject.SetActive(false);
			realMoneyCostLabel.gameObject.SetActive(true);
			picture.gameObject.SetActive(true);
			purchaseButton.gameObject.SetActive(true);
			loadingIcon.gameObject.SetActive(true);

			blockButton.isEnabled = true;
			purchaseButton.isEnabled = true;
			// The price text comes from the store controller for this product id, so it appears in
			// the store's local currency format.
			realMoneyCostLabel.text = IAPController.Instance.getLocalizedPrice(product_id);

			// The thumbnail name puts "_thumb" before the last dot. For example, "pack.png" has
			// its dot at index 4 and becomes "pack_thumb.png"; "a.b.jpg" becomes "a.b_thumb.jpg".
			int indexDot = parent.screen.starterPackage.image_file.LastIndexOf(".");

			String fileExt = parent.screen.starterPackage.image_file.Substring(indexDot + 1);
			String fileName = parent.screen.starterPackage.image_file.Substring(0, indexDot);

			string thumbnailFormat = "{0}_thumb.{1}";

			String file = String.Format(thumbnailFormat, fileName, fileExt);
			Debug.Log("Thumbnail File " + file);
			// The coroutine runs on this MonoBehaviour, so the load stops if this object is
			// deactivated or destroyed.
			StartCoroutine(DiskAssetsManager.LoadDownloadTexture(picture, file));
		} else {
			noOfferLabel.gameObject.SetActive(true);
			realMoneyCostLabel.gameObject.SetActive(false);
			picture.gameObject.SetActive(false);
			purchaseButton.gameObject.SetActive(false);
			loadingIcon.gameObject.SetActive(false);
			blockButton.isEnabled = false;
			purchaseButton.isEnabled = false;
		}
	}

	/**
	 * Set self data for limited package
	 **/
	public void setLimitedPackage() {
		purchaseButton.gameObject.SetActive(false);
		purchaseButton.isEnabled = false;
		realMoneyCostLabel.gameObject.SetActive(false);

		BaseLimitedPackage package = parent.screen.limitedPackage;

		// Availability comes from the screen's check, not from comparing timeEnd here. expireTime
		// is updated only in the active branch.
		isActive = parent.screen.isActivePackage();

		if(isActive) {
			expireTime = package.timeEnd;

			noOfferLabel.gameObject.SetActive(false);
			picture.gameObject.SetActive(true);
			purchaseWithGoldButton.gameObject.SetActive(true);
			goldCostLabel.gameObject.SetActive(true);
			purchaseWithGoldButton.isEnabled = true;
			blockButton.isEnabled = true;
			timeRemainLabel.gameObject.SetActive(true);
			loadingIcon.gameObject.SetActive(true);
			goldCostLabel.text = UtilTextFormat.FormatNumber(package.cost);
			// The end moment is shown as a local date in day-month-year form, not as a countdown.
			timeRemainLabel.text = string.Format(END_TIME_STRING_FORMAT, UtilTime.GetFormattedLocalTime(expireTime, UtilTime.TimeFormat.DATE_MONTH_YEAR));

			int ind = package.img.LastIndexOf(".");

			String fileExt = package.img.Substring(ind + 1);
			String fileName = package.img.Substring(0, ind);

			string thumbnailFormat = "{0}_thumb.{1}";

			String file = String.Format(thumbnailFormat, fileName, fileExt);
			Debug.Log("Thumbnail File " + file);
			StartCoroutine(DiskAssetsManager.LoadDownloadTexture(picture, file));
		} else {
			noOfferLabel.gameObject.SetActive(true);
			picture.gameObject.SetActive(false);
			timeRemainLabel.gameObject.SetActive(false);
			purchaseWithGoldButton.gameObject.SetActive(false);
			loadingIcon.gameObject.SetActive(false);
			purchaseWithGoldButton.isEnabled = false;
			goldCostLabel.gameObject.SetActive(false);
			blockButton.isEnabled = false;
		}
	}

	/**
	 * Set buy button callback action
	 **/
	public void onBuyClicked() {
		// Blocking area, cash button and gold button all land here, so the popup opened depends
		// only on the stored type.
		switch(type) {
			case STARTER_PACKAGE_TYPE: showOfferStarterPackage();break;
			case LIMITED_PACKAGE_TYPE: showOfferLimitedPackage();break;
		}
	}

	private void showOfferStarterPackage() {
		// parent.refresh is handed to the popup as its callback so the tab can be rebuilt after
		// the popup acts.
		PopupStarterPackage.ShowPopup(new EventDelegate.Callback(parent.refresh));
	}

	private void showOfferLimitedPackage() {
		PopupLimitedPackage.ShowPopup(new EventDelegate.Callback(parent.refresh));
	}

	void Update() {
		switch(type) {
			case STARTER_PACKAGE_TYPE: break;
			case LIMITED_PACKAGE_TYPE:
				int currTime = UtilTime.GetCurrentTimestamp();
				if(currTime != lastTick) {
					lastTick = currTime;
					// Example: expireTime 1000 and current time 1000 give left 0, so
					// setLimitedPackage runs again and asks the screen whether the pack is still
					// active.
					int left = expireTime - currTime;
					if(left <= 0) {
						setLimitedPackage();
					}
				}
				break;
		}
	}
}
