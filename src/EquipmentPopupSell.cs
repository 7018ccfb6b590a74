/*
 * Shows the total sell price of a list of equipment and sells them. The price is recomputed on
 * setEquipments and on enable once Awake has run. sellEquipments sends the list through
 * EquipmentAction. On a "#0" error code, it clears the main menu's selection and sell list and
 * refreshes the menus and the footer.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentPopupSell : MonoBehaviour {

	public EquipmentScreen screen;

	public UILabel sellPriceLabel;

	private EquipmentAction action;

	private List<BaseUserSelf.UserEquipment> mEquipments;

	private bool isInit = false;

	void Awake () {
		action = EquipmentAction.GetInstance();

		isInit = true;
	}

	void OnEnable () {
		adjustPrice();
	}

	private void adjustPrice () {
		// A null list shows no price; the label keeps whatever it held before.
		if (!isInit || mEquipments == null) return;

		int price = action.getSellPrice(mEquipments);
		sellPriceLabel.text = UtilTextFormat.FormatNumber(price);
	}

	public void setEquipments (List<BaseUserSelf.UserEquipment> equipments) {
		mEquipments = equipments;
		adjustPrice();
	}

	public void sellEquipments () {
		JObject resultSell = action.sellEquipments(mEquipments);
		if ((string)resultSell["error"] == "#0") {
			screen.menuMain.resetSelected();
			screen.menuMain.resetSell();
			screen.menuMain.setDetailEquipment();
			screen.menuMain.refresh();
			screen.menuDetail.refresh();
			screen.footer.updateFooter();
		}
		else {
			Debug.LogWarning(resultSell["error"]);
		}
	}
}
