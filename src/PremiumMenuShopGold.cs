/*
 * Builds the grid of gold products for the current platform. On each enable and after each
 * completed purchase, it destroys the earlier clones and clones the hidden template for each
 * product id in the platform's active list. The starter package and ids without IAP data are
 * skipped, at most six items are placed, and rows hold three items each. Nothing is built when the
 * config has no list for the platform.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class PremiumMenuShopGold : MonoBehaviour
{
	private const int MAX_PRODUCTS                      = 6;

	public PremiumScreen screen;

	public PremiumGoldShopItem baseItem;
	private List<PremiumGoldShopItem> products;

	void Awake()
	{
		products = new List<PremiumGoldShopItem>();
		baseItem.gameObject.SetActive(false); // default setting
	}

	void OnEnable()
	{
		refresh();
	}

	public void refresh()
	{
		products.ForEach(delegate(PremiumGoldShopItem child) {
			Destroy(child.gameObject);
		});
		products.Clear();

		string platform = UtilTextFormat.GetPlatformString();
		BaseSystemConfig.ConfigPremiumShop premiumShopConf = SystemConfig.GetInstance().config.confPremiumShop;

		if ( ! premiumShopConf.activeProducts.ContainsKey(platform))
		{
			return;
		}

		int i = 0;
		Vector3 defaultPos = baseItem.transform.localPosition;

		foreach(string productId in premiumShopConf.activeProducts[platform])
		{
			// i counts only placed items, so skipped ids leave no gaps and the cap means six items
			// shown, not six ids read.
			if (i >= MAX_PRODUCTS)
			{
				break;
			}
			// starter package is not in this menu
			if (productId == premiumShopConf.starterPackage.product_id)
			{
				continue;
			}

			// Products without IAP data are skipped instead of shown empty.
			BaseSystemConfig.ConfigPremiumShop.DataProductIAP config = premiumShopConf.getDataProductIAP(productId);

			if (config == null)
			{
				continue;
			}

			// Three columns 271 apart and rows 221 lower each; for example, i = 4 gives column 1,
			// row 1, which is x + 271 and y − 221.
			float posX = defaultPos.x + (i % 3 * 271);
			float posY = defaultPos.y + (i / 3 * -221);
			Vector3 newPos = new Vector3(posX, posY, 0);

			PremiumGoldShopItem child = UtilGeneral.ShowPrefab(baseItem.gameObject, transform, newPos).GetComponent<PremiumGoldShopItem>();

			child.setData(config);
			child.gameObject.SetActive(true);

			products.Add(child);

			++i;
		}
	}

	/// <summary>
	/// Rebuilding after a purchase also refreshes each item's first-purchase badge.
	/// </summary>
	public void onPurchaseComplete()
	{
		refresh();
		screen.footer.updateFooter();
	}
}
