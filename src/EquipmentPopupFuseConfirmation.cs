/*
 * Fills the fuse confirmation popup for one equipment with its detail view, name, durability and
 * the durability the next fuse would cost. From those numbers, adjustInfo picks one of three info
 * texts and decides whether the repair button can be used. Data arrives through setEquip and is
 * redrawn again each time the object is enabled. Both paths go through refresh into adjustInfo,
 * which does nothing until Awake has fetched the action singleton.
 */
using UnityEngine;

public class EquipmentPopupFuseConfirmation : MonoBehaviour {

	public EquipmentDetailMedium detailEquip;
	public UILabel nameLabel;
	public UILabel durrLabel;
	public UILabel durrLostLabel;
	public GameObject repairObject;
	public UILabel infoLabel;
	public UIButton repairButton;

	private EquipmentAction action;

	private BaseUserSelf.UserEquipment mEquip;

	/// <summary>
	/// Set in Awake; adjustInfo checks it because setEquip can be called on an object that has
	/// never been active, and so before Awake.
	/// </summary>
	private bool isInit = false;

	void Awake () {
		action = EquipmentAction.GetInstance();

		isInit = true;
	}

	void OnEnable () {
		refresh();
	}

	private void adjustInfo () {
		if (!isInit || mEquip == null) return;

		UtilColor utilColor = UtilColor.GetInstance();
		// The lost durability is looked up for the next slot, one past the used ones; e.g. with 2
		// used slots the value for slot 3 is shown.
		int durLost = action.getFuseDurabilityLost(mEquip.numUsedSlot + 1);

		detailEquip.setEquipment(mEquip);
		detailEquip.setUpgrade(true);
		detailEquip.refresh();

		nameLabel.text = mEquip.name;

		string currDurr = utilColor.colorDurrFull;
		if (mEquip.durability < mEquip.maxDurr) currDurr = utilColor.colorDurrValue;
		durrLabel.text = string.Format(Localization.Get("0000 General - Value Limit"),
			currDurr + UtilTextFormat.FormatNumber(mEquip.durability) + utilColor.colorDurrMax,
			UtilTextFormat.FormatNumber(mEquip.maxDurr));

		durrLostLabel.text = UtilTextFormat.FormatNumber(durLost);

		if (mEquip.durability < mEquip.maxDurr) {
			repairObject.SetActive(true);
			// If the fuse would bring durability to zero or below (e.g. 5 durability with 8 lost),
			// the destroy warning replaces the repair hint; the repair button is enabled in both
			// cases.
			if (mEquip.durability - durLost <= 0) {
				infoLabel.text = Localization.Get("0701 Popup Fuse Confirmation - Label Fuse Destroy");
				repairButton.isEnabled = true;
			}
			else {
				infoLabel.text = Localization.Get("0701 Popup Fuse Confirmation - Label Fuse Repair");
				repairButton.isEnabled = true;
			}
		}
		else {
			// At full durability there is nothing to repair, so the repair area is hidden and the
			// button disabled.
			repairObject.SetActive(false);
			infoLabel.text = Localization.Get("0701 Popup Fuse Confirmation - Label Fuse Max");
			repairButton.isEnabled = false;
		}
	}

	public void setEquip (BaseUserSelf.UserEquipment equip) {
		mEquip = equip;
		refresh();
	}

	public void refresh () {
		adjustInfo();
	}

}
