/*
 * Shows a failed upgrade: the name, the durability before and after the failure, and the equipment
 * detail view.
 */
using UnityEngine;

public class EquipmentPopupResultFail : MonoBehaviour {

	public EquipmentDetailMedium equipDetail;
	public UILabel nameLabel;
	public UILabel prevDurrLabel;
	public UILabel currDurrLabel;

	public void show (BaseUserSelf.UserEquipment equipment, int durDec) {
		nameLabel.text = equipment.name;
		// The previous value is rebuilt by adding durDec back to the current durability; e.g. 30
		// now with 10 lost shows 40.
		prevDurrLabel.text = string.Format(Localization.Get("0000 General - Value Limit"),
			UtilTextFormat.FormatNumber(equipment.durability+durDec),
			UtilTextFormat.FormatNumber(equipment.maxDurr));
		currDurrLabel.text = string.Format(Localization.Get("0000 General - Value Limit"),
			UtilTextFormat.FormatNumber(equipment.durability),
			UtilTextFormat.FormatNumber(equipment.maxDurr));

		equipDetail.setEquipment(equipment, false);
		equipDetail.refresh();
	}

}
