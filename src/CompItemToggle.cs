/*
 * Holds toggleCount submenu toggles, each with two title labels: one directly inside the button
 * and one inside its "Block Toggle" child.
 */
using UnityEngine;

public class CompItemToggle : MonoBehaviour
{

	public int 	  toggleCount;

	public UIToggle[] 	roundToggles;
	public UILabel[]	title1Label;
	public UILabel[]	title2Label;

	[ContextMenu("InitFind")]
	public void InitFind()
	{
		this.roundToggles = new UIToggle[toggleCount];
		this.title1Label = new UILabel[toggleCount];
		this.title2Label = new UILabel[toggleCount];

		for ( int index = 0; index < toggleCount; index++)
		{
			// Children are numbered from 1, so a toggleCount of 3 expects "Btn Submenu 1" through
			// "Btn Submenu 3".
			string name = "Btn Submenu " + (index + 1);

			this.roundToggles[index] = this.transform.Find(name).GetComponent<UIToggle>();
			this.title1Label[index] = this.transform.Find(name).Find("Label Button Title").GetComponent<UILabel>();
			this.title2Label[index] = this.transform.Find(name).Find("Block Toggle").Find("Label Button Title").GetComponent<UILabel>();
		}
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		// Assumes InitFind ran with the current toggleCount; a toggleCount larger than the arrays'
		// length throws.
		for ( int index = 0; index < toggleCount; index++)
		{
			title1Label[index].registerToUtilLocalizer(false);
			title2Label[index].registerToUtilLocalizer(false);
		}
	}

}
