/*
 * Binds a title label and a content label from the children "Label Title" and "Label Content", and
 * passes both to registerToUtilLocalizer.
 */
using UnityEngine;

public class CompItemRules : MonoBehaviour
{

	public UILabel titleLabel;
	public UILabel contentLabel;
	
	[ContextMenu("InitFind")]
	public void InitFind()
	{
		this.titleLabel = this.transform.Find("Label Title").GetComponent<UILabel>();
		this.contentLabel = this.transform.Find("Label Content").GetComponent<UILabel>();
	}


	public void TransferUtilLocalizer()
	{
		titleLabel.registerToUtilLocalizer(false);
		contentLabel.registerToUtilLocalizer(false);
	}

}
