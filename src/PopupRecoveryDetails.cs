/*
 * Fills a purchase-confirmation popup with an amount, a gold cost and the player's current gold.
 * It then switches the buy button, icon, question mark and info text between a buyable state and a
 * nothing-to-buy state.
 */
using UnityEngine;

public class PopupRecoveryDetails : MonoBehaviour
{
	public GameObject icon;
	public GameObject labelQuestion;
	public UILabel labelInfo;
	public UILabel labelAmount;
	public UILabel labelCost;
	public UILabel labelCurrent;
	public UIButton btnBuy;
	
	public void setInfo(int amount, int cost, bool forceDisable)
	{
		// An amount of zero or less leaves the label blank rather than printing 0.
		labelAmount.text = (amount > 0) ? UtilTextFormat.FormatNumber(amount) : string.Empty;
		labelCost.text = (cost > 0) ? UtilTextFormat.FormatNumber(cost) : Localization.Get("0000 General - None");
		labelCurrent.text = UtilTextFormat.FormatNumber(UserSelf.GetInstance().gold);
		
		// Adjust according to actual cost
		if (cost <= 0)
		{
			// A cost of zero or less disables buying whatever forceDisable says, and shows the
			// at-max message.
			btnBuy.isEnabled = false;
			icon.SetActive(false);
			labelQuestion.SetActive(false);
			labelInfo.text = Localization.Get("0201 Popup Refill Condition - Info At Max");
		}
		else
		{
			// Only a positive cost reaches here, so forceDisable decides the button alone.
			btnBuy.isEnabled = !forceDisable;
			icon.SetActive(true);
			labelQuestion.SetActive(true);
			labelInfo.text = Localization.Get("0201 Popup Refill - Info Confirm");
		}
	}
}
