/*
 * Holds a prize popup's header widgets and its prize rows. InitFind, run from the editor context
 * menu, fills them by child name, creating prizeCount rows from "Block Prize 1" upward.
 * TransferUtilLocalizer registers the name label and passes each row its own transfer.
 */
using UnityEngine;

public class CompetitionPopupPrize : MonoBehaviour
{
	public int prizeCount;
	
	public UILabel compNameLabel;
	public UITextureSwitcher compLogoTexture;
	public CompItemPrize[] prizeList;
	
	[ContextMenu("InitFind")]
	public void InitFind()
	{
		compNameLabel = transform.Find("Block Header").Find("Label Comepetition Name").GetComponent<UILabel>();
		compLogoTexture = transform.Find("Block Header").Find("Texture Logo Competition").GetComponent<UITextureSwitcher>();
		
		prizeList = new CompItemPrize[prizeCount];
		for(int i = 0; i < prizeCount; i ++)
		{
			prizeList[i] = transform.Find("Container Prize").Find("Block Prize " + (i + 1)).GetComponent<CompItemPrize>();
		}
	}
	
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		compNameLabel.registerToUtilLocalizer(false);
		foreach(CompItemPrize prize in prizeList)
			prize.TransferUtilLocalizer();
	}
}
