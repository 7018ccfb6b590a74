/*
 * Holds references to the win and lose views of a challenge result popup, filled in by InitFind.
 * InitFind runs from the component's context menu in the Unity editor and finds each child object
 * by its exact name, so renaming a child breaks the lookup. The before, after and info labels all
 * come from the first condition block.
 */
using UnityEngine;

public class QuestPopupChallengeResult : MonoBehaviour {
	public GameObject winBlock;
	public GameObject loseBlock;
	public UIButton confirmButton;

	public UILabel winNameLabel;
	public UILabel winTaskLabel;
	
	public UILabel loseNameLabel;
	public GameObject cond1Block;
	public GameObject cond2Block;
	public UILabel condBeforeLabel;
	public UILabel condAfterLabel;
	public UILabel loseInfoLabel;

	[ContextMenu("InitFind")]
	public void InitFind(){
		winBlock = transform.Find("Content Result - Win").gameObject;
		loseBlock = transform.Find("Content Result - Lost").gameObject;
		confirmButton = transform.Find("Block Button").Find("Button Yes").GetComponent<UIButton>();
		
		winNameLabel = winBlock.transform.Find("Container Title").Find("Label Player Name").GetComponent<UILabel>();
		winTaskLabel = winBlock.transform.Find("Content Progress").Find("Label Task").GetComponent<UILabel>();
		
		loseNameLabel = loseBlock.transform.Find("Container Title").Find("Label Player Name").GetComponent<UILabel>();
		cond1Block = loseBlock.transform.Find("Content Condition 1").gameObject;
		cond2Block = loseBlock.transform.Find("Content Condition 2").gameObject;
		condBeforeLabel = cond1Block.transform.Find("Label Condition Before").GetComponent<UILabel>();
		condAfterLabel = cond1Block.transform.Find("Label Condition After").GetComponent<UILabel>();
		loseInfoLabel = cond1Block.transform.Find("Label Info").GetComponent<UILabel>();
	}
}
