/*
 * Opens the repair progression popup with the given callback and then fills its equipment detail
 * view.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class EquipmentPopupProgressionRepair : GeneralPopupProgression {

	public EquipmentDetailMedium equipDetail;

	public void show (BaseUserSelf.UserEquipment equip, EventDelegate.Callback callback) {
		showPopup(callback);

		equipDetail.setEquipment(equip);
		equipDetail.refresh();
	}
}
