/*
 * Fills and runs the popup that asks the player to confirm using a consumable. show draws the item
 * icon and, based on the system record, either a recovery sentence or one currency slot per
 * effect. useConsumable then calls GoodsAction. On success it switches to the result popup and
 * refreshes the goods list and the footer. show must run first, because useConsumable works on the
 * consumable it stored.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

public class GoodsPopupConfirmation : MonoBehaviour {

	//===============================================================	
	// Variable :
	
	// External Reference
	public GoodsScreen screen;
	
	// Component Reference
	public UILabel infoLabel;
	public List<GameObject> currencyList;
	public UILabel currencyLabel;
	public Transform containerIcon;
	private GoodsDetailMedium detailMedium;
	
	// Popup Data
	private BaseUserSelf.UserConsumable mConsumable;
	
	//===============================================================	
	// Instance Method :
	private void Awake(){
		// The icon block is created once under containerIcon and reused for every item shown.
		detailMedium = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", containerIcon).GetComponent<GoodsDetailMedium>();
	}
	
	//===============================================================	
	// Control Method :
	
	public void show(BaseUserSelf.UserConsumable consumable){
		// A null consumable leaves the popup unchanged.
		if(consumable==null){
			return;
		}
		mConsumable = consumable;
		detailMedium.setGoods(consumable);
		detailMedium.refresh();
		// Calling disableAction after refresh keeps the icon from reacting to clicks inside the
		// popup.
		detailMedium.disableAction();
		
		int i;
		// Hides every slot and the recover label; the branch below turns back on only what this
		// item uses.
		for(i=0; i<currencyList.Count; i++){
			currencyList[i].SetActive(false);
		}
		currencyLabel.gameObject.SetActive(false);
		
		string infoText = string.Empty;
		BaseSystemConsumable sysConsumable = SystemConsumable.GetInstance().getConsumableById(consumable.itemID);
		
		// Recover items carry "recover_value" and "recover_type" entries in effect. The type
		// number selects the localized injury state name: for example, type 2 reads the key "0000
		// Injury State 2".
		if(sysConsumable.category == "recover"){
			infoText = Localization.Get("2401 Popup Confirmation - Label Info Recover");
			int amount = sysConsumable.effect["recover_value"];
			int type = sysConsumable.effect["recover_type"];
			string typeText = Localization.Get(string.Format("0000 Injury State {0}", type));
			
			currencyLabel.gameObject.SetActive(true);
			currencyLabel.text = string.Format(Localization.Get("2401 Popup Confirmation - Effect Recover"), amount, typeText.ToLower());
		}else{
			infoText = Localization.Get("2401 Popup Confirmation - Label Info");
			
			i = 0;
			// Each effect entry fills the next currency slot in order, one slot per entry.
			foreach(KeyValuePair<string, int> pair in sysConsumable.effect){
				currencyList[i].SetActive(true);
				
				UISprite currencySprite = currencyList[i].transform.Find("Icon Currency").GetComponent<UISprite>();
				UILabel valueLabel = currencyList[i].transform.Find("Label Currency").GetComponent<UILabel>();
				
				switch(pair.Key){
				case "energy":
					currencySprite.spriteName = "home_icon_energy_01";
					break;
				case "condition":
					currencySprite.spriteName = "home_icon_cnd_01";
					break;
				}
				
				valueLabel.text = UtilTextFormat.FormatNumber(pair.Value);
				
				i++;
			}
		}
		
		// The localized info text receives the item name as its {0} argument.
		infoLabel.text = string.Format(infoText, consumable.name);
	}
	
	//===============================================================	
	// Button Callback :
	
	public void useConsumable(){
		if(mConsumable==null){
			return;
		}
		
		// Copies the injury state before use, so the screen can compare it with the state
		// afterwards.
		screen.injuryBefore = new BaseUser.UserInjury(UserSelf.GetInstance().injury);
		
		GoodsAction goodsAction = GoodsAction.GetInstance();
		JObject result = goodsAction.useConsumable(mConsumable.itemID);
		// Only the expected error code counts as success; any other value is logged and the popup
		// stays open.
		if((string) result["error"] == "#0"){
			BaseSystemConsumable sysConsumable = SystemConsumable.GetInstance().getConsumableById(mConsumable.itemID);
			
			screen.popupLevel2.hide();
			screen.popupLevel2.showResult(sysConsumable);
			screen.menuMain.refresh();
			screen.footer.updateFooter();
		}else{
			Debug.LogWarning(result["error"]);
		}
	}
}
