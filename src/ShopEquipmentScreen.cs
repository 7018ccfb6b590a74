/*
 * Coordinates the equipment shop: each submenu change sets the footer action label and the name of
 * the method that doAction then calls by name. confirmBuy reads the offer stored by menuMain and
 * shows the confirmation popup, and buyEquipment sends that same offer to the server. On success
 * the returned inventory entry is added to the user, the gold or cash balance is replaced by the
 * returned amount, and footer, quests and an achievement are updated.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ShopEquipmentScreen : MonoBehaviour
{
	private const string ITEM_EXPIRE_TITLE = "ITEM EXPIRED";
	private const string ITEM_EXPIRE_FORMAT = "Item has been expired";
	
	public ShopEquipMenuShop menuMain;
	public ShopEquipPopupConfirmation popupConfirmation;
	public GeneralFooter footer;
	
	[HideInInspector]
	public SubMenuManager submenuManager;
	[HideInInspector]
	public SubMenuMain subMenuMain;
	
	private BaseSystemEquipment selectedEquip;
	private string actionCallbackName;

	void Start ()
	{
		submenuManager = SubMenuManager.GetInstance ();
		subMenuMain = SubMenuMain.GetThis ();
		submenuManager.setOnSubmenuChangeCallback (this, onSubmenuChange);
		
		footer.setActionEvent (doAction);
	}

	public void onSubmenuChange (SubMenuItem currSubmenu)
	{
		// A null submenu leaves the current action unchanged.
		if (currSubmenu == null) return;
		
		if (String.IsNullOrEmpty (currSubmenu.actionName))
		{
			actionCallbackName = null;
			footer.hideAction ();
		}
		else
		{
			actionCallbackName = currSubmenu.actionCallback;
			footer.showActionLocalize (currSubmenu.actionName, currSubmenu.actionName2);
		}
	}
	
	public void confirmBuy ()
	{
		selectedEquip = SystemEquipment.GetInstance().getEquipmentById(menuMain.itemData.itemID);

		popupConfirmation.showConfirmBuy (selectedEquip.name);
	}
	
	public void buyEquipment ()
	{
		PremiumRequestHandler.BuyShopEquipments (menuMain.contentID, menuMain.itemData.itemID, menuMain.itemData.grade, onBuyComplete);
	}
	
	private void onBuyComplete (string type, JObject data)
	{
		// Error #7026 closes the popup and reports the offer as expired; nothing else changes.
		if ((string)data["error"] == "#7026")
		{
			popupConfirmation.hide();
			GeneralPopup.ShowErrorPopup(string.Format(ITEM_EXPIRE_TITLE), string.Format(ITEM_EXPIRE_FORMAT), Localization.Get("0000 Confirmation - OK"));
		}
		else
		{
			JToken invData = data["invData"];
			bool isPremium = (bool) data["premium"];
			int currAmount = (int) data["currAmount"];
			int totalPrice = (int) data["totalPrice"];
	
			// Only cash purchases count toward the cash quest filter; gold purchases pass 0.
			QuestChecker.Filter ("cash", isPremium ? 0 : totalPrice);
			QuestChecker.Apply ();

			BaseUserSelf.UserEquipment equip = invData.ToObject<BaseUserSelf.UserEquipment> ();       
			UserSelf user = UserSelf.GetInstance ();
			user.addEquipment (equip);
		
			if (isPremium)
			{
				user.gold = currAmount;
	            UtilAnalytics.TrackSpendings("spendsGold", totalPrice, string.Format("Fashion Outlet - {0}", equip.itemID));
			}
			else
			{
				user.cash = currAmount;
			}
	
			popupConfirmation.hide ();
			footer.updateFooter ();
			
			UtilAchievement.UpdateAchievement(ConfigAchievement.Achievements.SHOPPING_SPREE);
		}
	}
	
	public void doAction ()
	{
		if (!string.IsNullOrEmpty (actionCallbackName))
		{
			// Calls the method with that name on this component through Unity's Invoke, so the
			// method must exist here.
			Invoke (actionCallbackName, 0);
		}
	}
}
