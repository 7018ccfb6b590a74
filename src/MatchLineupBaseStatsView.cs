/*
 * One lineup list row, with role icon, player name and shirt number.
 */
using UnityEngine;

public class MatchLineupBaseStatsView : MonoBehaviour {
	public UISprite iconPosition;
	public UILabel labelName;
	public UILabel labelNumber;
}
