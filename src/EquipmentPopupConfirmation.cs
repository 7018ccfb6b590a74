using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the equipment sell and repair popups and the progress popups of repair and fuse.
/// </summary>
public class EquipmentPopupConfirmation : BaseMultiPopupControl
{
	public EquipmentPopupSell popupSell;
	public EquipmentPopupRepair popupRepair;
	public EquipmentPopupRepairResult popupRepairResult;
	public EquipmentPopupProgressionRepair popupProgressionRepair;
	public GeneralPopupSideProgress popupProgressionFuse;

	void Awake()
	{
		registerPopup(popupSell.gameObject);
		registerPopup(popupRepair.gameObject);
		registerPopup(popupRepairResult.gameObject);
		registerPopup(popupProgressionRepair.gameObject);
		registerPopup(popupProgressionFuse.gameObject);
	}

	/// <summary>
	/// A single item is wrapped in a one-item list so selling goes through one path.
	/// </summary>
	public void showSell(BaseUserSelf.UserEquipment equipment)
	{
		List<BaseUserSelf.UserEquipment> equipments = new List<BaseUserSelf.UserEquipment>();
		equipments.Add(equipment);

		showSell(equipments);
	}

	public void showSell(List<BaseUserSelf.UserEquipment> equipments)
	{
		show(popupSell.gameObject);
		popupSell.setEquipments(equipments);
	}

	public void showRepair(BaseUserSelf.UserEquipment equipment)
	{
		show(popupRepair.gameObject);
		popupRepair.setEquip(equipment);
	}

	public void showRepairResult(BaseUserSelf.UserEquipment equipment)
	{
		show(popupRepairResult.gameObject);
		popupRepairResult.show(equipment);
	}

	public void showProgressionRepair(BaseUserSelf.UserEquipment equipment, EventDelegate.Callback onFinish)
	{
		show(popupProgressionRepair.gameObject);
		popupProgressionRepair.show(equipment, onFinish);
	}

	/// <summary>
	/// Returns the side popup's completion callback; the fuse request is handed this so its reply
	/// goes through the progress popup before onFinish runs.
	/// </summary>
	public ActionRequest.RequestCallback showProgressionFuse(ActionRequest.RequestCallback onFinish)
	{
		show(popupProgressionFuse.gameObject);
		popupProgressionFuse.showSidePopup(onFinish);
		return popupProgressionFuse.onComplete;
	}
}
