/*
 * Holds the lineup panel widgets that MatchLineup.bindView fills. InitFind, run from the
 * component's context menu, finds the scroll container and loading icon by child name.
 */
using UnityEngine;

public class MatchLineupView : MonoBehaviour {

	public Transform container;
	public MatchLineupBaseStatsView statsLineupView;
	public UITextureSwitcher logoClub;
	public UILabel labelClubFormation;
	public UILabel labelClubName;
	public UILabel labelClubPosition;
	public ClubItemJersey[] jerseys;

	public GameObject containerScroll;
	public GameObject iconLoading;

	[ContextMenu("InitFind")]
	public void InitFind () {

		containerScroll = transform.Find("Scroll View Line-up").gameObject;
		iconLoading = transform.Find("Block Line-up").Find("Icon Loading").gameObject;
	}
}
