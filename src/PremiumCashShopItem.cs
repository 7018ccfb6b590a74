/*
 * Shows one cash product that is bought with gold and runs its purchase flow. setData must be
 * called first, because it stores the product record that both click handlers read later. The
 * purchase button and the block button lead to the same gold check. Too little gold opens a
 * cost-not-enough popup; otherwise a confirmation popup opens, and only its accept path sends the
 * buy request, whose result goes to the owning cash menu.
 */
using UnityEngine;

public class PremiumCashShopItem : MonoBehaviour
{
	public PremiumMenuShopCash menuShopCash;

	public UILabel goldLabel;
	public UILabel cashLabel;
	public UILabel bonusLabel;
	public UITextureSwitcher textureImage;
	public UIButton btnPurchase;
	public UIButton blockButton;

	private BaseSystemConfig.ConfigPremiumShop.DataProductCash productData;

	public void setData(BaseSystemConfig.ConfigPremiumShop.DataProductCash data)
	{
		productData = data;

		goldLabel.text = UtilTextFormat.FormatNumber(productData.cost_gold);

		// The bonus label stays empty when base_free is zero or less, so only products with a
		// positive free amount show a bonus line.
		bonusLabel.text = productData.base_free <= 0 ? string.Empty : string.Format(Localization.Get("1901 Premium - Bonus Gold"), UtilTextFormat.FormatNumber(productData.base_free));

		cashLabel.text = UtilTextFormat.FormatNumber(productData.base_cash);

		textureImage.loadTexture(productData.image_file);

		// EventDelegate.Set replaces the existing handlers instead of adding to them, so calling
		// setData again on the same item still leaves one handler per button.
		EventDelegate.Set(btnPurchase.onClick, confirmPurchase);
		EventDelegate.Set(blockButton.onClick, confirmPurchase);
	}

	private void confirmPurchase()
	{
		UserSelf userself = UserSelf.GetInstance();

		// Gold is checked before any request is sent; for example, 50 gold against a cost_gold of
		// 80 opens the shortfall popup with 80 and 50.
		if (userself.gold < productData.cost_gold)
		{
			GeneralPopupCostNotEnough popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();

			popup.setDataGeneral(
				GeneralPopupCostNotEnough.CostType.Gold,
				productData.cost_gold,
				userself.gold
			);
		}
		else
		{
			GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();

			popup.activateLayoutAcceptCancel(
				Localization.Get("0000 Confirmation - Title"),
				string.Format(Localization.Get("1901 Premium - Confirmation Trade In"), UtilTextFormat.FormatNumber(productData.cost_gold), UtilTextFormat.FormatNumber(productData.cash)),
				doPurchase
			);

			popup.setLayoutAcceptCancelBtnText(Localization.Get("0000 Confirmation - Yes"), Localization.Get("0000 Confirmation - Cancel"));
		}
	}

	private void doPurchase()
	{
		// menuShopCash must be assigned, because its onPurchaseComplete applies the gold and cash
		// changes and rebuilds the product row.
		PremiumRequestHandler.BuyCash(productData.product_id, menuShopCash.onPurchaseComplete);
	}
}
