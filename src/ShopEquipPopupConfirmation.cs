/*
 * Shows the one registered buy-confirmation popup with the equipment name, after hiding any popup
 * already shown.
 */
using UnityEngine;

public class ShopEquipPopupConfirmation : BaseMultiPopupControl
{
	public ShopEquipmentScreen screen;
	public GameObject popupConfirmBuy;
	public UILabel nameLabel;
	
	void Awake ()
	{
		registerPopup (popupConfirmBuy);
	}
	
	public void showConfirmBuy (string equipName)
	{
		hideImmediate ();
		
		nameLabel.text = equipName;
		show (popupConfirmBuy);
	}
}
