/*
 * Displays one lottery machine slot: its cost icon and amount, a new badge and, for equipment
 * machines, an info label. The editor context menus find the child widgets by name and register
 * the labels with UtilLocalizer. refresh redraws the slot from the data set by setMachine and runs
 * again on each enable.
 */
using UnityEngine;

public class LotteryItemMachine : MonoBehaviour
{
	public UILabel labelInfo;
	public UILabel labelCostAmount;
	public UISprite spriteCost;
	public GameObject iconNew;
	private BaseSystemLottery machineData;

	[ContextMenu("InitFind")]
	public void InitFind()
	{
		iconNew = transform.Find("Icon New").gameObject;
		Transform _tFooter = transform.Find("Block Footer");
		labelCostAmount = _tFooter.Find("Label Cost").GetComponent<UILabel>();
		spriteCost = _tFooter.Find("Icon Cost").GetComponent<UISprite>();
		// Not every slot prefab has a level label, so labelInfo may stay null.
		if(_tFooter.Find("Label Level") != null)
		{
			labelInfo = _tFooter.Find("Label Level").GetComponent<UILabel>();
		}
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer ()
	{
		if (labelInfo != null) {
			labelInfo.registerToUtilLocalizer(false);	
		}
		labelCostAmount.registerToUtilLocalizer(false);
	}
	
	private void OnEnable ()
	{
		refresh();
	}

	public void setMachine (BaseSystemLottery _machineData)
	{
		machineData = _machineData;
	}
	
	public BaseSystemLottery getMachine ()
	{
		return machineData;
	}

	public void refresh ()
	{
		// OnEnable can run before setMachine has been called.
		if (machineData == null) {
			return;
		}

		spriteCost.spriteName = LotteryScreen.GetCostSpriteName(machineData);
		labelCostAmount.text = UtilTextFormat.FormatNumber(machineData.costQty);
		iconNew.SetActive(machineData.isNew);

		if (machineData.category == "equipments" && labelInfo != null) {
			labelInfo.text = machineData.info;
		}
	}

}
