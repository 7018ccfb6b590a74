/*
 * Shows the recovered amount in a label through the shared number formatter.
 */
using UnityEngine;

public class PopupRecoveryResult : MonoBehaviour
{
	public UILabel labelAmount;
	
	public void setInfo(int amount)
	{
		labelAmount.text = UtilTextFormat.FormatNumber(amount);
	}
}
