/*
 * Holds one prize row: a position label and three reward containers, each with a label, the third
 * also with an icon. InitFind wires them by fixed child names.
 */
using UnityEngine;

public class CompItemPrize : MonoBehaviour
{

	public UILabel		positionLabel;
	public GameObject	reward1Container;
	public UILabel		reward1Label;
	public GameObject	reward2Container;
	public UILabel		reward2Label;
	public GameObject	reward3Container;
	public UILabel		reward3Label;
	public UISprite		reward3Sprite;

	[ContextMenu("InitFind")]
	public void InitFind()
	{
		// Each reward label is named "Label Rewards" inside its own numbered container, so only
		// the container name tells them apart.
		this.positionLabel = this.transform.Find("Container Winner").Find("Label Position").GetComponent<UILabel>();
		this.reward1Container = this.transform.Find("Container Rewards 1").gameObject;
		this.reward1Label = this.transform.Find("Container Rewards 1").Find("Label Rewards").GetComponent<UILabel>();
		this.reward2Container = this.transform.Find("Container Rewards 2").gameObject;
		this.reward2Label = this.transform.Find("Container Rewards 2").Find("Label Rewards").GetComponent<UILabel>();
		this.reward3Container = this.transform.Find("Container Rewards 3").gameObject;
		this.reward3Label = this.transform.Find("Container Rewards 3").Find("Label Rewards").GetComponent<UILabel>();
		this.reward3Sprite = this.transform.Find("Container Rewards 3").Find("Icon Rewards").GetComponent<UISprite>();
	}

	/// <summary>
	/// This has no ContextMenu attribute, so it is not offered in the Inspector menu; it registers
	/// the four labels but not the reward icon.
	/// </summary>
	public void TransferUtilLocalizer()
	{
		positionLabel.registerToUtilLocalizer(false);
		reward1Label.registerToUtilLocalizer(false);
		reward2Label.registerToUtilLocalizer(false);
		reward3Label.registerToUtilLocalizer(false);
	}

}
