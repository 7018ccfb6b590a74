/*
 * Groups four result popups under one multi-popup control: fuse confirmation, upgrade success,
 * upgrade fail and upgrade broken. Each show method opens one registered popup, picks a
 * background, then hands the data to that popup. The fuse confirmation uses the transparent
 * background and the three results use the colored one. Hiding restores the transparent
 * background.
 */
using UnityEngine;

public class EquipmentPopupResult : BaseMultiPopupControl {

	public GameObject bgTransparant;
	public GameObject bgColor;

	public EquipmentPopupFuseConfirmation popupFuse;
	public EquipmentPopupResultUpgrade popupUpgrade;
	public EquipmentPopupResultFail popupFail;
	/// <summary>
	/// popupFail and popupBroken share one type; only their objects and the texts those objects
	/// carry differ.
	/// </summary>
	public EquipmentPopupResultFail popupBroken;

	/// <summary>
	/// Each popup object is registered here so that show can be called with it later.
	/// </summary>
	void Awake () {
		registerPopup(popupFuse.gameObject);
		registerPopup(popupUpgrade.gameObject);
		registerPopup(popupFail.gameObject);
		registerPopup(popupBroken.gameObject);
	}

	public void showFuseConfirmation (BaseUserSelf.UserEquipment equipment) {
		show(popupFuse.gameObject);

		bgTransparant.SetActive(true);
		bgColor.SetActive(false);

		popupFuse.setEquip(equipment);
	}

	public void showUpgrade (BaseUserSelf.UserEquipment equipment, string statInc, string cardName) {
		show(popupUpgrade.gameObject);

		bgTransparant.SetActive(false);
		bgColor.SetActive(true);

		popupUpgrade.show(equipment, statInc, cardName);
	}

	public void showUpgradeFail (BaseUserSelf.UserEquipment equipment, int durDec) {
		show(popupFail.gameObject);

		bgTransparant.SetActive(false);
		bgColor.SetActive(true);

		popupFail.show(equipment, durDec);
	}

	public void showUpgradeBroken (BaseUserSelf.UserEquipment equipment, int durDec) {
		show(popupBroken.gameObject);

		bgTransparant.SetActive(false);
		bgColor.SetActive(true);

		popupBroken.show(equipment, durDec);
	}

	protected override void hideImmediate () {
		base.hideImmediate();
		bgTransparant.SetActive(true);
		bgColor.SetActive(false);
	}
}
