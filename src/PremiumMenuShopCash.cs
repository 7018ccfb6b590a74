/*
 * Builds the cash shop row from config and applies completed cash purchases. On each enable and
 * after each completed purchase, it destroys the earlier copies and clones the hidden template
 * once per configured product, up to three, in one horizontal row. onPurchaseComplete reads the
 * server response, deducts gold, adds cash and shows a rewards popup with the footer update as its
 * callback, then rebuilds the row.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class PremiumMenuShopCash : MonoBehaviour
{
	private const int MAX_PRODUCTS                      = 3;

	public PremiumScreen screen;
	public PremiumCashShopItem baseItem;
	private List<PremiumCashShopItem> products;

	void Awake()
	{
		products = new List<PremiumCashShopItem>();
		// The template stays hidden so only the clones show; each clone is activated only after
		// setData has filled it.
		baseItem.gameObject.SetActive(false); // default setting
	}

	void OnEnable()
	{
		refresh();
	}

	public void refresh()
	{
		products.ForEach(delegate(PremiumCashShopItem child) {
			Destroy(child.gameObject);
		});
		// Clearing after Destroy keeps the list from holding destroyed items between rebuilds.
		products.Clear();

		BaseSystemConfig.ConfigPremiumShop premiumShopConf = SystemConfig.GetInstance().config.confPremiumShop;

		int i = 0;
		Vector3 defaultPos = baseItem.transform.localPosition;

		foreach(BaseSystemConfig.ConfigPremiumShop.DataProductCash config in premiumShopConf.storeProductsCash)
		{
			if (i >= MAX_PRODUCTS)
			{
				break;
			}

			// Items are spaced 300 units apart; the third one sits at the template's x plus 600.
			float posX = defaultPos.x + (i * 300);
			Vector3 newPos = new Vector3(posX, defaultPos.y, 0);

			PremiumCashShopItem child = UtilGeneral.ShowPrefab(baseItem.gameObject, transform, newPos).GetComponent<PremiumCashShopItem>();

			child.setData(config);
			child.gameObject.SetActive(true);

			products.Add(child);

			++i;
		}
	}

	public void onPurchaseComplete(string type, JObject retData)
	{
		// The response must carry productId, costGold and contents.
		string productId        = (string) retData["productId"];
		int costGold            = (int) retData["costGold"];
		BaseReward contents     = retData["contents"].ToObject<BaseReward>();

		UserSelf usObj = UserSelf.GetInstance();
		usObj.modifyGold(-costGold, string.Format("Buy Store Cash - {0}", productId));
		usObj.modifyCash(contents.cash);

		UtilGeneral.ShowPopupRewardsGeneral(contents, screen.footer.updateFooter);

		refresh();
	}
}
