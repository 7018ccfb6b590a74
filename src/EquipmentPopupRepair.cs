/*
 * Drives the repair popup, which shows an equipment's current durability, the full durability it
 * will reach and the gold cost. repairEquipment checks gold against the cost that adjustRepair
 * computed, then shows a progression popup. Only when that popup finishes is the repair sent
 * through EquipmentAction. On success, it refreshes the footer and each equipment view that is
 * active.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class EquipmentPopupRepair : MonoBehaviour {

	public EquipmentScreen screen;
	public EquipmentPopupConfirmation popupConfirmation;

	public EquipmentDetailMedium detailEquip;
	public UILabel nameLabel;
	public UILabel prevDurLabel;
	public UILabel nextDurLabel;
	public UILabel costLabel;

	private EquipmentAction action;

	private BaseUserSelf.UserEquipment mEquip;

	private bool isInit = false;
	/// <summary>
	/// Cached by adjustRepair and read by repairEquipment, so the gold check uses the value on the
	/// label; it stays 0 until adjustRepair has run with an equipment.
	/// </summary>
	private int costGold;

	void Awake () {
		action = EquipmentAction.GetInstance();

		isInit = true;
	}

	void OnEnable () {
		refresh();
	}

	private void adjustRepair () {
		if (!isInit || mEquip == null) return;

		costGold = action.getRepairCost(mEquip);

		detailEquip.setEquipment(mEquip);
		detailEquip.refresh();

		nameLabel.text = mEquip.name;
		prevDurLabel.text = string.Format(Localization.Get("0000 General - Value Limit"),
			UtilTextFormat.FormatNumber(mEquip.durability),
			UtilTextFormat.FormatNumber(mEquip.maxDurr));
		// After a repair durability equals the maximum, so both sides of this label show maxDurr.
		nextDurLabel.text = string.Format(Localization.Get("0000 General - Value Limit"),
			UtilTextFormat.FormatNumber(mEquip.maxDurr),
			UtilTextFormat.FormatNumber(mEquip.maxDurr));
		costLabel.text = UtilTextFormat.FormatNumber(costGold);
	}

	public void setEquip (BaseUserSelf.UserEquipment equip) {
		mEquip = equip;
		refresh();
	}

	public void refresh () {
		adjustRepair();
	}

	public void repairEquipment () {
		screen.popupConfirmation.hide();
		
		int gold = UserSelf.GetInstance().gold;
		// E.g. 500 gold against a 600 cost opens the not-enough popup with both amounts instead of
		// repairing.
		if (gold >= costGold) {
			screen.popupConfirmation.showProgressionRepair(mEquip, onProgressionFinished);
		}
		else {
			GameObject popupPrefab = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough");
			GeneralPopupCostNotEnough popup = popupPrefab.GetComponent<GeneralPopupCostNotEnough>();
			popup.setDataGeneral(GeneralPopupCostNotEnough.CostType.Gold, costGold, gold);
		}
	}

	private void onProgressionFinished () {
		JObject resultRepair = action.repairEquipment(mEquip.itemID, mEquip.uidx);
		// A result whose error field is "#0" counts as success; any other value is only logged and
		// no view changes.
		if ((string)resultRepair["error"] == "#0") {
			popupConfirmation.hide();
			screen.popupConfirmation.showRepairResult(mEquip);

			screen.footer.updateFooter();

			// Only views that are showing are refreshed here; the fuse popup also redraws itself
			// in its own OnEnable.
			if (screen.menuMain.gameObject.activeSelf) screen.menuMain.refresh();
			if (screen.menuDetail.gameObject.activeSelf) screen.menuDetail.refresh();
			if (screen.popupResult.popupFuse.gameObject.activeSelf) screen.popupResult.popupFuse.refresh();
		}
		else {
			Debug.LogWarning(resultRepair["error"]);
		}
	}
}
