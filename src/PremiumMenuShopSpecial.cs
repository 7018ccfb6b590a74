/*
 * Special offers tab. It fills its two fixed item slots with the starter and limited packages and
 * records that the offers were seen while the new badge is showing. It then refreshes the screen
 * so the badge and footer update.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class PremiumMenuShopSpecial : MonoBehaviour
{
	public PremiumScreen screen;

	public List<PremiumSpecialShopItem> products;

	void OnEnable()
	{
		refresh();
	}

	public void refresh()
	{
		// products needs at least two entries: slot 0 for the starter package, slot 1 for the
		// limited one.
		products[0].setData(PremiumSpecialShopItem.STARTER_PACKAGE_TYPE);
		products[1].setData(PremiumSpecialShopItem.LIMITED_PACKAGE_TYPE);

		adjustNotificationSpecialOffers();
		screen.refresh();
	}

	private void adjustNotificationSpecialOffers()
	{
		// Visit data is stored only while the badge is visible; after that,
		// PremiumScreen.adjustNotification hides the badge because the stored time is nonzero and
		// the package id matches.
		if ( screen.newNotifSpecial.gameObject.activeInHierarchy )
		{
			if (screen.limitedPackage != null)
			{
				screen.premiumPersistence.setLastLimitedPackageId(screen.limitedPackage.packageId);
				screen.premiumPersistence.setLastSeenSpecialOffer(UtilTime.GetCurrentTimestamp());
			}
			else
			{
				screen.premiumPersistence.setLastSeenSpecialOffer(UtilTime.GetCurrentTimestamp());
			}
		}
	}

	void Update()
	{
	}

	public void onPurchaseComplete()
	{
		refresh();
	}
}
