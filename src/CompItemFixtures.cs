/*
 * Holds the widgets of one fixture row: a toggle on the root, and status, score, time, club-name
 * and logo widgets under a "Content" child. InitFind wires them by fixed child names from the
 * Inspector context menu.
 */
using UnityEngine;

public class CompItemFixtures : MonoBehaviour
{

	public UIToggle				itemToggle;
	public UILabel				statusLabel;
	public UILabel   			scoreLabel;
	public UILabel   			timeLabel;
	public UILabel   			clubName1Label;
	public UILabel   			clubName2Label;
	public UITextureSwitcher	clubLogo1Texture;
	public UITextureSwitcher	clubLogo2Texture;


	[ContextMenu("InitFind")]
	public void InitFind()
	{
		this.itemToggle = this.GetComponent<UIToggle>();

		// Every lookup below goes through this child, so a missing or renamed "Content" makes Find
		// return null and the first GetComponent call throws.
		Transform parentTrans = this.transform.Find("Content");

		this.statusLabel = parentTrans.Find("Label Status").GetComponent<UILabel>();
		this.scoreLabel = parentTrans.Find("Label Skor Club").GetComponent<UILabel>();
		this.timeLabel = parentTrans.Find("Label Time").GetComponent<UILabel>();
		this.clubName1Label = parentTrans.Find("Label Name Club 1").GetComponent<UILabel>();
		this.clubName2Label = parentTrans.Find("Label Name Club 2").GetComponent<UILabel>();
		this.clubLogo1Texture = parentTrans.Find("Texture Logo Club 1").GetComponent<UITextureSwitcher>();
		this.clubLogo2Texture = parentTrans.Find("Texture Logo Club 2").GetComponent<UITextureSwitcher>();
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		// Only the five labels are registered; the toggle and the logo textures are left out.
		statusLabel.registerToUtilLocalizer(false);
		scoreLabel.registerToUtilLocalizer(false);
		timeLabel.registerToUtilLocalizer(false);
		clubName1Label.registerToUtilLocalizer(false);
		clubName2Label.registerToUtilLocalizer(false);
	}

}
