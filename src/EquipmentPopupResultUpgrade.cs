/*
 * Shows a successful upgrade: the equipment name, the card used and the large detail view. The
 * single increased stat is passed to adjustEquipmentFuse as a one-item list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentPopupResultUpgrade : MonoBehaviour {

	public EquipmentDetailLarge equipDetail;
	public UILabel equipNameLabel;
	public UILabel cardNameLabel;

	public void show (BaseUserSelf.UserEquipment equipment, string statInc, string cardName) {
		equipNameLabel.text = equipment.name;
		cardNameLabel.text = cardName;

		List<string> incStats = new List<string>();
		incStats.Add(statInc);

		equipDetail.setEquipment(equipment, false);
		equipDetail.adjustEquipmentFuse(incStats);
	}

}
