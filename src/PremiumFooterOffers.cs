/*
 * Shows footer buttons for the starter package and for a limited package, and counts down the
 * limited package's remaining time. refresh decides which buttons are visible from config and the
 * player's purchases; it runs on every enable and again whenever either offer popup calls back.
 * Update rewrites the countdown label only when the timestamp changes and hides the limited button
 * once its time is used up.
 */
using UnityEngine;

public class PremiumFooterOffers : MonoBehaviour
{
	public UIButton btnStarterPackage;
	public UIButton btnLimitedPackage;
	public UILabel labelTimeLimitedPackage;

	/// <summary>
	/// Optional callback run at the end of every refresh; a null value is skipped.
	/// </summary>
	public EventDelegate.Callback onRefresh;

	private BaseLimitedPackage packageData;
	/// <summary>
	/// Timestamp last handled by Update, so the label is rebuilt only when the timestamp value
	/// changes and not on every frame.
	/// </summary>
	private int lastTick;

	void Awake()
	{
		EventDelegate.Set(btnStarterPackage.onClick, showOfferStarterPackage);

		EventDelegate.Set(btnLimitedPackage.onClick, showOfferLimitedPackage);
	}

	void OnEnable()
	{
		refresh();
	}

	void Update()
	{
		if (btnLimitedPackage.gameObject.activeSelf)
		{
			int timenow = UtilTime.GetCurrentTimestamp();
			if (timenow != lastTick)
			{
				lastTick = timenow;
				int remainingTime = getLimitedPackageTimeLeft();
				if (remainingTime <= 0)
				{
					btnLimitedPackage.gameObject.SetActive(false);
				}
				else
				{
					labelTimeLimitedPackage.text = UtilTime.GetFormattedTimeLeft(remainingTime, UtilTime.TimeFormat.TIMELEFT);
				}
			}
		}
	}

	private void refresh()
	{
		UserSelf userself = UserSelf.GetInstance();

		BaseSystemConfig.ConfigPremiumShop premiumShopConf = SystemConfig.GetInstance().config.confPremiumShop;

		string starterPackageId = premiumShopConf.activeStarterPackageId;

		packageData = SystemConfig.GetInstance().limitedPackage;
		labelTimeLimitedPackage.text = string.Empty;

		// The starter button needs a configured package id that the player has not purchased yet.
		btnStarterPackage.gameObject.SetActive(!string.IsNullOrEmpty(starterPackageId) && !userself.hasPurchased(starterPackageId));
		btnLimitedPackage.gameObject.SetActive(packageData != null && getLimitedPackageTimeLeft() > 0);

		if (onRefresh != null)
		{
			onRefresh();
		}
	}

	private int getLimitedPackageTimeLeft()
	{
		if (packageData == null)
		{
			return 0;
		}
		// Example: timeEnd 1000 and now 940 give 60; the result goes negative after timeEnd, and
		// refresh and Update treat zero or less as expired.
		return packageData.timeEnd - UtilTime.GetCurrentTimestamp();
	}

	private void showOfferStarterPackage()
	{
		PopupStarterPackage.ShowPopup(refresh);
	}

	private void showOfferLimitedPackage()
	{
		PopupLimitedPackage.ShowPopup(refresh);
	}
}
