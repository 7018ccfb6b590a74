/*
 * Shows the outcome of a repair: the equipment detail view, its name and its durability as current
 * over maximum.
 */
using UnityEngine;

public class EquipmentPopupRepairResult : MonoBehaviour {

	public EquipmentDetailMedium detailEquip;
	public UILabel nameLabel;
	public UILabel durrLabel;

	public void show (BaseUserSelf.UserEquipment equipment) {
		detailEquip.setEquipment(equipment);
		detailEquip.refresh();

		nameLabel.text = equipment.name;
		durrLabel.text = string.Format(Localization.Get("0000 General - Value Limit"),
			UtilTextFormat.FormatNumber(equipment.durability),
			UtilTextFormat.FormatNumber(equipment.maxDurr));
	}

}
