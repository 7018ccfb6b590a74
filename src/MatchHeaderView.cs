/*
 * Holds the header widgets that MatchField.bindView reads: score, round and clock labels, the
 * penalty block, the navigation bar, and each club's logo, name, penalty label and colour sprites.
 * InitFind, run from the component's context menu, looks up the navigation button under the child
 * "Button Statistic Match".
 */
using UnityEngine;

public class MatchHeaderView : MonoBehaviour {
	public UILabel labelScore;
	public UILabel labelRound;
	public UILabel labelTime;
	public GameObject penaltyObject;

	public MatchHeaderNavigationView viewNavigation;

	public UITextureSwitcher logoClubHome;
	public UILabel labelClubHome;
	public UILabel labelPenaltyHome;
	public UISprite spriteBackgroundHome;
	public UISprite spriteForeground1Home;
	public UISprite spriteForeground2Home;

	public UITextureSwitcher logoClubAway;
	public UILabel labelClubAway;
	public UILabel labelPenaltyAway;
	public UISprite spriteBackgroundAway;
	public UISprite spriteForeground1Away;
	public UISprite spriteForeground2Away;

	public UIButton buttonNavigation;

	[ContextMenu("InitFind")]
	public void InitFind () {

		buttonNavigation = transform.Find("Button Statistic Match").Find("Button Navigation").GetComponent<UIButton>();
		
	}

	
}
