/*
 * Main premium menu. Its tab toggles show the matching content, and it keeps the sponsor footer
 * visible only while the menu is enabled. Start checks whether the store is ready, either showing
 * a notice or resolving pending purchases.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class PremiumMenuShopMain : MonoBehaviour
{
	public PremiumScreen screen;

	public List<UIToggle> listToggles;
	public List<GameObject> listContents;

	private PremiumFooterSponsor footerSponsor;

	public void onToggleChange()
	{
		var activeToggle = UIToggle.current;
		// listToggles and listContents are paired by index, so the toggle that fired must be in
		// listToggles.
		int index = listToggles.IndexOf(activeToggle);
		listContents[index].SetActive(activeToggle.value);
	}

	void OnEnable()
	{
		// On the first enable, which comes before Start, footerSponsor is still null, so Start
		// does the first activation.
		if (footerSponsor == null)
		{
			return;
		}
		footerSponsor.gameObject.SetActive(true);
	}

	void OnDisable()
	{
		if (footerSponsor == null)
		{
			return;
		}
		footerSponsor.gameObject.SetActive(false);
	}

	void Start()
	{
		if (footerSponsor == null)
		{
			// Footer content 0 is the sponsor panel that PremiumScreen.Awake hid; this menu shows
			// it.
			footerSponsor = screen.footer.getFooterContent(0).GetComponent<PremiumFooterSponsor>();
			footerSponsor.gameObject.SetActive(true);
		}

		// Pending purchases are resolved only when the IAP controller is ready; otherwise the
		// player gets a notice popup.
		if (! IAPController.Instance.IsReady)
		{
			MainLoader.ShowSystemPopup(
				Localization.Get("0000 Notice - Title"), 
				Localization.Get("1901 Premium - Products Not Ready"), 
				Localization.Get("0000 Confirmation - OK"),
				null
			);
		}
		else
		{
			IAPController.Instance.resolvePendingPurchases();
		}
	}
}
