/*
 * Holds the rules popup's widgets: the templates and scroll container for the format list, three
 * fixed blocks for cup qualifications, and a none block. CompetitionPopup calls refreshContent
 * before building the list and stores each row it creates in excessBlock. InitFind and
 * TransferUtilLocalizer are editor context menu commands that fill the references by child name
 * and register the labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompetitionPopupRules : MonoBehaviour
{
	public UILabel compNameLabel;
	public UITextureSwitcher compLogoTexture;
	public UILabel rulesTitleBlock;
	public CompItemRules rulesContentBlock;
	
	public Transform contentContainer;
	public UIWidget contentWidget;
	public UIScrollView contentScroll;
	public GameObject[] contentBlock;
	public UILabel[] titleLabel;
	public UILabel[] contentLabel;
	public GameObject noneBlock;
	
	/// <summary>
	/// Holds the rows created at run time for the current rules list.
	/// </summary>
	[HideInInspector]
	public List<GameObject> excessBlock;
	
	
	// ======================================================================================== //
	// INITIALIZATION
	
	public void refreshContent()
	{
		// Destroys the rows of the previous build, then starts an empty list. A null list is
		// skipped.
		if(excessBlock != null)
		{
			foreach(GameObject temp in excessBlock)
			{
				Destroy(temp);
			}
		}
		
		excessBlock = new List<GameObject>();
	}

	[ContextMenu("InitFind")]
	public void InitFind()
	{
		compNameLabel = transform.Find("Block Header").Find("Label Comepetition Name").GetComponent<UILabel>();
		compLogoTexture = transform.Find("Block Header").Find("Texture Logo Competition").GetComponent<UITextureSwitcher>();

		contentScroll = transform.Find("Container Content").Find("Content 1 - Competition Formats").Find("Scroll View").GetComponent<UIScrollView>();
		contentContainer = transform.Find("Container Content").Find("Content 1 - Competition Formats").Find("Scroll View").Find("Container");
		contentWidget = contentContainer.GetComponent<UIWidget>();
		rulesTitleBlock = contentContainer.Find("Label Submenu Title").GetComponent<UILabel>();
		rulesContentBlock = contentContainer.Find("Block Label Content").GetComponent<CompItemRules>();
	
		Transform container = transform.Find("Container Content").Find("Content 3 - Cup Qualifications").Find("Content");
		
		// There are exactly three qualification blocks, named 1 to 3, matching the three slots
		// that CompetitionPopup fills or hides.
		contentBlock = new GameObject[3];
		
		contentLabel = new UILabel[3];
		titleLabel = new UILabel[3];
		
		for(int index = 0; index < 3; index++)
		{
			Transform block = container.Find("Block Label Content " + (index + 1));
			contentBlock[index] = block.gameObject;
			
			contentLabel[index] = block.Find("Label Content").GetComponent<UILabel>();
			titleLabel[index] = block.Find("Label Title").GetComponent<UILabel>();
		}
		
		noneBlock = container.Find("Block Label Content None").gameObject;
	}
	
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		compNameLabel.registerToUtilLocalizer(false);
		
		for(int i = 0; i < 3; i++)
		{
			contentLabel[i].registerToUtilLocalizer(false);
			titleLabel[i].registerToUtilLocalizer(false);
		}
		
		rulesTitleBlock.registerToUtilLocalizer(false);
		rulesContentBlock.TransferUtilLocalizer();
	}
}
