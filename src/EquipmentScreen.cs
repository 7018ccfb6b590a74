/*
 * Coordinates the equipment screen: it holds the menus, popups and footer, switches submenus for
 * the fuse flow and routes the footer's action button. Each submenu change stores that submenu's
 * callback name, and doAction later calls the method with that name on this object through Invoke.
 * That route lets the footer reach the private methods here. The fuse flow runs from showMenuFuse
 * to the main card, then the materials, then the summary and the confirmation popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentScreen : MonoBehaviour {

	public EquipmentMenuMain menuMain;
	public EquipmentMenuDetail menuDetail;
	public EquipmentMenuFuseSummary menuFuseSummary;
	public EquipmentMenuFuse menuFuse;
	public EquipmentMenuMaterial menuMaterial;
	public EquipmentPopupConfirmation popupConfirmation;
	public EquipmentPopupResult popupResult;

	public GameObject content3D;

	public GeneralFooter footer;

	public MannequinModel charModel;

	[HideInInspector] public SubMenuManager submenuManager;
	[HideInInspector] public SubMenuMain submenuMain;

	/// <summary>
	/// Method name set by onSubmenuChange and called by doAction; null while the current submenu
	/// has no action.
	/// </summary>
	private string actionCallbackName;

	void Start () {
		submenuManager = SubMenuManager.GetInstance();
		submenuMain = SubMenuMain.GetThis();
		// Each submenu change comes back through onSubmenuChange, which keeps the footer action in
		// step with the active submenu.
		submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);

		footer.setActionEvent(doAction);
	}

	public void showMenuFuse (BaseUserSelf.UserEquipment equipment) {
		// Fusing needs at least one card that is available now and whose element is allowed by
		// this equipment's stats; a card with availTime still in the future does not count.
		int currTime = UtilTime.GetCurrentTimestamp();
		bool foundElement = false;
		UserSelf us = UserSelf.GetInstance();
		List<string> allowedElement = UtilGeneral.GetAllowedFuseElement(equipment.totalStats);
		for (int i=0;i<us.userCards.Count;i++) {
			if (us.userCards[i].availTime > currTime) continue;
			if (!allowedElement.Contains(us.userCards[i].element)) continue;

			foundElement = true;
			break;
		}

		if (!foundElement) {
			GeneralPopup.ShowErrorLocalize(
				"0000 Error - Title",
				"0701 Error - No Element",
				"0000 Confirmation - OK");
			return;
		}

		// Selection, the sell list, and any earlier fuse card and materials are cleared before the
		// new equipment is set, so the fuse menus start empty.
		menuMain.resetSelected();
		menuMain.resetSell();

		menuFuseSummary.clearFuseCard();
		menuFuseSummary.clearMaterials();

		menuFuse.clearFuseCard();
		menuFuseSummary.setEquipment(equipment);
		menuFuse.setEquipment(equipment);

		SubMenuItem subMenu = menuFuse.GetComponent<SubMenuItem>();
		submenuManager.activeSubMenu(subMenu);
		submenuMain.adjustSubMenuIndicator();
	}

	public void showMenuFuseAddMaterials (BaseUserSelf.UserEquipment equipment, BaseUserSelf.UserCard mainFuseCard, List<BaseUserSelf.UserCard> arrMaterials) {
		menuMaterial.setData(equipment, mainFuseCard, arrMaterials);

		SubMenuItem subMenu = menuMaterial.GetComponent<SubMenuItem>();
		submenuManager.activeSubMenu(subMenu);
		submenuMain.adjustSubMenuIndicator();
	}

	public void onSubmenuChange (SubMenuItem currSubmenu) {
		// A submenu without an action name clears the stored callback and hides the footer action,
		// so doAction then does nothing.
		if (currSubmenu == null) return;

		if (string.IsNullOrEmpty(currSubmenu.actionName)) {
			actionCallbackName = null;
			footer.hideAction();
		}
		else {
			// If the footer's back button is toggled, it is toggled back before the new action is
			// shown.
			UIButtonToggledExt backButton = footer.nextObject.GetComponent<UIButtonToggledExt>();
			if (backButton.isToggled) backButton.doToggle();

			actionCallbackName = currSubmenu.actionCallback;
			footer.showActionLocalize(currSubmenu.actionName, currSubmenu.actionName2);
		}
	}

	public void doAction () {
		if (!string.IsNullOrEmpty(actionCallbackName)) {
			// Invoke looks the method up by name on this component, so a callback name must match
			// a method here exactly; the 0 delay still runs it from Unity's invoke queue rather
			// than inside this call.
			Invoke(actionCallbackName, 0f);
		}
	}

	private void useEquipment () {
		menuMain.useEquipment();
	}

	private void removeEquipment () {
		menuMain.removeEquipment();
	}

	private void useEquipmentFromDetail () {
		menuMain.resetSell();
		menuDetail.useEquipment();
	}

	private void removeEquipmentFromDetail () {
		menuMain.resetSell();
		menuDetail.removeEquipment();
	}

	private void addMainFuseCard () {
		// The card picked in the fuse menu is copied into the summary before the summary submenu
		// is activated.
		menuFuseSummary.setFuseCard(menuFuse.getFuseCard());

		SubMenuItem subMenu = menuFuseSummary.GetComponent<SubMenuItem>();
		submenuManager.activeSubMenu(subMenu);
		submenuMain.adjustSubMenuIndicator();
	}

	private void addFuseMaterials () {
		menuFuseSummary.setMaterialsCard(menuMaterial.getMaterials());

		// After materials are chosen, the manager jumps to submenu level 2 instead of activating a
		// named submenu.
		submenuManager.gotoSubMenuLevel(2);
		submenuMain.adjustSubMenuIndicator();
	}

	private void showFuseConfirmation () {
		BaseUserSelf.UserEquipment equipment = menuFuseSummary.getFuseEquipment();
		// The cost is for the next slot, numUsedSlot + 1, with the equipment's level and grade,
		// and is paid in cash; too little cash shows an error and no popup.
		int cost = EquipmentAction.GetInstance().getFuseCost(equipment.numUsedSlot+1, equipment.equipLvl, equipment.grade);
		if (UserSelf.GetInstance().cash < cost) {
			GeneralPopup.ShowErrorLocalize(
				"0000 Error - Title",
				"0000 Error - Cash",
				"0000 Confirmation - OK");
			return;
		}

		popupResult.showFuseConfirmation(equipment);
	}

	public void fuseEquipment () {
		menuFuseSummary.fuseEquipment();
	}

	private void sellEquipments () {
		popupConfirmation.showSell(menuMain.getSellEquipments());
	}

	/// <summary>
	/// The three repair entry points differ only in where the equipment comes from: the main menu
	/// selection, the fuse summary or the detail menu.
	/// </summary>
	public void repairEquipment () {
		popupConfirmation.showRepair(menuMain.getSelectedEquipment());
	}

	public void repairFromFuse () {
		popupConfirmation.showRepair(menuFuseSummary.getFuseEquipment());
	}

	public void repairFromDetail () {
		popupConfirmation.showRepair(menuDetail.getSelectedEquipment());
	}

	public void sellFromDetail () {
		popupConfirmation.showSell(menuDetail.getSelectedEquipment());
	}

	public void moreEquipment () {
		ChangeScene.Go("1301 Shop Equipment Screen");
	}
}
