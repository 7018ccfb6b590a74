/*
 * Binds a league row and its group header label from the child hierarchy by fixed names, and hands
 * that label to registerToUtilLocalizer.
 */
using UnityEngine;

public class CompItemContainer : MonoBehaviour
{

	public CompItemLeague		groupItem;
	public UILabel				groupLabel;

	[ContextMenu("InitFind")]
	public void InitFind()
	{
		this.groupItem = this.transform.Find("Content Club").GetComponent<CompItemLeague>();
		this.groupLabel = this.transform.Find("Block Header").Find("Label Grup").GetComponent<UILabel>();
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		groupLabel.registerToUtilLocalizer(false);
	}

}
