/*
 * Shows one real-money product that grants gold and starts the store purchase on click. setData
 * takes the gold amounts and the first-purchase modifier from the gold config by product id, and
 * the price text from the IAP controller. The first-purchase badge shows only when the player has
 * not bought this product. A purchase puts a loading overlay on the screen and hands the results
 * to the gold menu and the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class PremiumGoldShopItem : MonoBehaviour
{
	public PremiumMenuShopGold menuShopGold;

	public UILabel baseamountLabel;
	public UILabel bonusLabel;
	public UILabel priceLabel;
	public UILabel firstPurchaseLabel;
	public GameObject firstTimeContainer;
	public UITextureSwitcher textureImage;
	public UIButton btnPurchase;
	public UIButton blockButton;

	private BaseSystemConfig.ConfigPremiumShop.DataProductIAP productData;

	public void setData(BaseSystemConfig.ConfigPremiumShop.DataProductIAP data)
	{
		productData = data;

		Dictionary<string, BaseSystemConfig.GoldPremiumIAPData> dict = SystemConfig.GetInstance().config.confGold;

		// product_id must be a key in confGold, because the dictionary indexer throws on a missing
		// key.
		baseamountLabel.text = UtilTextFormat.FormatNumber(dict[productData.product_id].baseAmount);

		bonusLabel.text = dict[productData.product_id].baseFree <= 0 ? string.Empty : string.Format(Localization.Get("1901 Premium - Bonus Gold"), UtilTextFormat.FormatNumber(dict[productData.product_id].baseFree));

		priceLabel.text = IAPController.Instance.getLocalizedPrice(productData.product_id);

		textureImage.loadTexture(productData.image_file);

		// The badge depends on the player's purchase history, so it stays current only if setData
		// runs again after a purchase, which the gold menu's rebuild does.
		if (! UserSelf.GetInstance().hasPurchased(productData.product_id) )
		{
			firstTimeContainer.SetActive(true);
			firstPurchaseLabel.text = string.Format(Localization.Get("1901 Premium - First Buy"), dict[productData.product_id].firstBuyModifier);
		}
		else
		{
			firstTimeContainer.SetActive(false);
		}

		EventDelegate.Set(btnPurchase.onClick, doPurchase);
		EventDelegate.Set(blockButton.onClick, doPurchase);
	}

	private void doPurchase()
	{
		string platform = Localization.Get("1901 Premium - Android");
		menuShopGold.screen.showLoadingOverlay(string.Format(Localization.Get("1901 Premium - Loading IAP"), platform));
		// Completion goes to menuShopGold.onPurchaseComplete, and the screen's closePopupLoading
		// is passed so the controller can remove the overlay shown above.
		IAPController.Instance.doPurchase(productData.product_id, menuShopGold.onPurchaseComplete, menuShopGold.screen.closePopupLoading);
	}
}
