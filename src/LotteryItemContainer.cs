/*
 * Collects every LotteryItemMachine under the child named "List Machines" into arrItemMachines,
 * run from the editor context menu, so that LotteryMenuMachine can fill the slots by index.
 */
using UnityEngine;

public class LotteryItemContainer : MonoBehaviour
{
	public LotteryItemMachine[] arrItemMachines;

	[ContextMenu("InitFind")]
	public void InitFind()
	{
		Transform _transform = transform.Find("List Machines");
		arrItemMachines = _transform.GetComponentsInChildren<LotteryItemMachine>();
	}
}
