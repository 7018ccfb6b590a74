/*
 * Fills the machine list for the selected category. refresh takes the configured machines of that
 * category and sorts them by machine. It shows only the container whose position matches the
 * category in LotteryScreen.ArrMachineCategories, then assigns the sorted machines to that
 * container's slots in order. Clicking a slot opens the screen's confirmation for that slot's
 * machine.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryMenuMachine : MonoBehaviour
{
	public LotteryScreen screen;
	public LotteryItemContainer[] arrContainerMachines;
	private string category;
	
	public void setCategory (string _category)
	{
		category = _category;
	}

	public void refresh ()
	{
		if(string.IsNullOrEmpty(category))
		{
			return;
		}
		
		List<BaseSystemLottery> machineList = SystemConfig.GetInstance().config.confLottery.machineList;
		List<BaseSystemLottery> sortMachineList = new List<BaseSystemLottery>();
		for (int i = 0; i < machineList.Count; i++) 
		{
			BaseSystemLottery temp = machineList[i];
			if(temp.category == category)
			{
				sortMachineList.Add (temp);
			}
		}
		sortMachineList.Sort((BaseSystemLottery a, BaseSystemLottery b) => {
			return a.machine.CompareTo(b.machine);
		});
		
		// Stays 0, the first container, if the category is not in ArrMachineCategories.
		int containerIndex = 0;
		for (int i = 0; i < LotteryScreen.ArrMachineCategories.Length; i++) 
		{
			string _category = LotteryScreen.ArrMachineCategories[i];
			if(_category == category)
			{
				containerIndex = i;
				break;
			}
		}
		
		for (int i = 0; i < arrContainerMachines.Length; i++) 
		{
			arrContainerMachines[i].gameObject.SetActive(i == containerIndex);
		}
		LotteryItemMachine[] arrListMachine = arrContainerMachines[containerIndex].arrItemMachines;
		
		for(int i= 0; i< arrListMachine.Length; i++)
		{
			LotteryItemMachine _itemMachine = arrListMachine[i];
			// Slots beyond the number of machines are hidden, and machines beyond the number of
			// slots are not shown.
			if(i < sortMachineList.Count)
			{
				_itemMachine.gameObject.SetActive(true);
				_itemMachine.setMachine(sortMachineList[i]);
				_itemMachine.refresh();
				
				UIButton _button = _itemMachine.GetComponent<UIButton>();
				// Set replaces the click handlers, so repeated refreshes do not stack calls.
				EventDelegate.Set(_button.onClick, chooseMachine);
			}
			else
			{
				_itemMachine.gameObject.SetActive(false);
			}
		}
	}

	private void OnEnable ()
	{
		refresh();
	}

	private void chooseMachine ()
	{
		// One handler serves every slot; the pressed button tells which machine was chosen.
		GameObject clickObj = UIButton.current.gameObject;
		LotteryItemMachine _itemMachine = clickObj.GetComponent<LotteryItemMachine>();
		BaseSystemLottery machineData = _itemMachine.getMachine();
		screen.showConfirmation(machineData);
	}
}
