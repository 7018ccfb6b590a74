/*
 * Main lottery menu with one button per machine category. refresh shows a category's new badge
 * when any configured machine in that category is marked new. A category click sets the machine
 * submenu's title and category, activates that submenu and refreshes the machine list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryMenuMain : MonoBehaviour
{
	public LotteryScreen screen;
	public List<UIButton> btnMachineCategories;
	public List<GameObject> machineNewBlock;
	
	private bool isInit;

	public void refresh ()
	{
		// Calls made before Awake has wired the buttons are ignored.
		if (!isInit) {
			return;
		}

		List<BaseSystemLottery> machineList = SystemConfig.GetInstance().config.confLottery.machineList;
		for (int i = 0; i < LotteryScreen.ArrMachineCategories.Length; i++) 
		{
			string _category = LotteryScreen.ArrMachineCategories[i];
			bool isNew = false;
			for (int j = 0; j < machineList.Count; j++) 
			{
				BaseSystemLottery _machine = machineList[j];
				if(_machine.category == _category && _machine.isNew)
				{
					isNew = true;
					break;
				}
			}
			
			// machineNewBlock is indexed in the same order as ArrMachineCategories.
			machineNewBlock[i].SetActive(isNew);
		}
	}

	private void Awake ()
	{
		for (int i = 0; i < btnMachineCategories.Count; i++) 
		{
			EventDelegate.Set(btnMachineCategories[i].onClick, chooseMachineCategory);
		}
		isInit = true;
	}
	
	private void OnEnable ()
	{
		refresh();
	} 

	private void chooseMachineCategory ()
	{
		UIButton _button = UIButton.current;
		// btnMachineCategories must be in the same order as ArrMachineCategories, because the
		// button's position picks the category.
		int index = btnMachineCategories.IndexOf(_button);
		string _category = LotteryScreen.ArrMachineCategories[index];
		
		SubMenuItem _subMenu = screen.menuMachine.GetComponent<SubMenuItem>();
		switch (_category) {
		case "cards":
			_subMenu.subMenuName = Localization.Get("0601 Card - Submenu Name");
			break;
		case "equipments":
			_subMenu.subMenuName = Localization.Get("0601 Equipment - Submenu Name");
			break;
		case "consumables":
			_subMenu.subMenuName = Localization.Get("0601 Consumable - Submenu Name");
			break;
		}
		
		// The category is set before the refresh below, which returns early while the category is
		// empty.
		screen.menuMachine.setCategory(_category);
		screen.submenuManager.activeSubMenu(_subMenu);
		screen.subMenuMain.adjustSubMenuIndicator ();
		screen.menuMachine.refresh();
	}
}
