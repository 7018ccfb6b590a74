/*
 * Holds one row's position, club, player-name, point and status labels plus standing-icon and
 * marker objects; nothing here assigns them, and TransferUtilLocalizer registers the five labels.
 */
using UnityEngine;

public class CompItemPlayer : MonoBehaviour
{

	public UILabel		positionLabel;
	public UILabel		clubNameLabel;
	public GameObject	standingIconBlock;
	public UILabel		playerNameLabel;
	public UILabel		pointLabel;
	public UILabel		statusLabel;
	public GameObject	markerBlock;

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		positionLabel.registerToUtilLocalizer(false);
		clubNameLabel.registerToUtilLocalizer(false);
		playerNameLabel.registerToUtilLocalizer(false);
		pointLabel.registerToUtilLocalizer(false);
		statusLabel.registerToUtilLocalizer(false);
	}

}
