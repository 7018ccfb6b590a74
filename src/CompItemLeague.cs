/*
 * Holds the widgets of one league-table row: position, standing and info icons, club logo, a
 * status marker block and eight stat labels. InitFind resolves them by fixed child names. Some sit
 * directly under the root, the marker parts sit under "Block Marker", and the name and stat labels
 * sit under "Content Label". TransferUtilLocalizer then registers every label.
 */
using UnityEngine;

public class CompItemLeague : MonoBehaviour
{

	public UIButton				itemButton;
	public UILabel				positionLabel;
	public UISprite				standingSprite;
	public UISprite				infoSprite;
	public UITextureSwitcher	logoTexture;
	public GameObject			markerBlock;
	public UISprite				marker1Sprite;
	public UISprite				marker2Sprite;
	public UILabel				markerLabel;
	public UILabel				clubNameLabel;
	public UILabel				statMatchLabel;
	public UILabel				statWinLabel;
	public UILabel				statDrawLabel;
	public UILabel				statLoseLabel;
	public UILabel   			statGoalLabel;
	public UILabel   			statCncdLabel;
	public UILabel   			statGDiffLabel;
	public UILabel   			statPointLabel;

	[ContextMenu("InitFind")]
	public void InitFind()
	{
		this.itemButton = this.GetComponent<UIButton>();
		// The position label sits under "Content Label" like the stats, not on the root like the
		// icons.
		this.positionLabel = this.transform.Find("Content Label").Find("Label Position").GetComponent<UILabel>();
		this.standingSprite = this.transform.Find("Icon Standing").GetComponent<UISprite>();
		this.infoSprite = this.transform.Find("Icon Info").GetComponent<UISprite>();
		this.logoTexture = this.transform.Find("Texture Logo Club").GetComponent<UITextureSwitcher>();
		this.markerBlock = this.transform.Find("Block Marker").gameObject;
		// markerBlock must be assigned first, because the three marker lookups search under it.
		this.marker1Sprite = this.markerBlock.transform.Find("Block Color").GetComponent<UISprite>();
		// This "Block Marker" is a second object of that name nested inside markerBlock, not
		// markerBlock itself.
		this.marker2Sprite = this.markerBlock.transform.Find("Block Marker").GetComponent<UISprite>();
		this.markerLabel = this.markerBlock.transform.Find("Label Status").GetComponent<UILabel>();

		// Shared parent for the club name and the eight stat labels.
		Transform parentTrans = this.transform.Find("Content Label");

		this.clubNameLabel = parentTrans.Find("Label Club Name").GetComponent<UILabel>();
		this.statMatchLabel = parentTrans.Find("Label Stats Match").GetComponent<UILabel>();
		this.statWinLabel = parentTrans.Find("Label Stats Win").GetComponent<UILabel>();
		this.statDrawLabel = parentTrans.Find("Label Stats Draw").GetComponent<UILabel>();
		this.statLoseLabel = parentTrans.Find("Label Stats Lose").GetComponent<UILabel>();
		this.statGoalLabel = parentTrans.Find("Label Stats Goal").GetComponent<UILabel>();
		this.statCncdLabel = parentTrans.Find("Label Stats Conceded").GetComponent<UILabel>();
		this.statGDiffLabel = parentTrans.Find("Label Stats Goal Diff").GetComponent<UILabel>();
		this.statPointLabel = parentTrans.Find("Label Stats Point").GetComponent<UILabel>();
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		// All eleven UILabel fields are registered; the sprites, texture, button and marker block
		// are not.
		positionLabel.registerToUtilLocalizer(false);
		markerLabel.registerToUtilLocalizer(false);
		clubNameLabel.registerToUtilLocalizer(false);
		statMatchLabel.registerToUtilLocalizer(false);
		statWinLabel.registerToUtilLocalizer(false);
		statDrawLabel.registerToUtilLocalizer(false);
		statLoseLabel.registerToUtilLocalizer(false);
		statGoalLabel.registerToUtilLocalizer(false);
		statCncdLabel.registerToUtilLocalizer(false);
		statGDiffLabel.registerToUtilLocalizer(false);
		statPointLabel.registerToUtilLocalizer(false);
	}

}
