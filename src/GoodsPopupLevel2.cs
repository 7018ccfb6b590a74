/*
 * Holds the two second-level goods popups and switches between them through the base popup
 * control. The confirmation opens only for items whose category GoodsAction.validateCategory
 * accepts; for any other item nothing happens.
 */
using UnityEngine;

public class GoodsPopupLevel2 : BaseMultiPopupControl {
	
	//===============================================================	
	// Variable :
	
	// External Reference
	public GoodsPopupConfirmation popupConfirmation;
	public GoodsPopupResult popupResult;
	
	//===============================================================	
	// Unity Method :
	
	private void Awake(){	
		// Both popups must be registered before show can switch to them.
		registerPopup(popupConfirmation.gameObject);
		registerPopup(popupResult.gameObject);
	}
	
	//===============================================================	
	// Control Method :
	
	public void showConfirmation(BaseUserSelf.UserConsumable consumable){
		if(GoodsAction.GetInstance().validateCategory(consumable.itemID)){
			show(popupConfirmation.gameObject);
			// The popup is made visible before its content is filled.
			popupConfirmation.show(consumable);
		}
	}
	
	public void showResult(BaseSystemConsumable consumable){
		show(popupResult.gameObject);
		popupResult.show(consumable);
	}
}
