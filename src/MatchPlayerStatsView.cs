using UnityEngine;

/// <summary>
/// Inspector-wired references for the player ratings tab of the match popup; MatchPlayerStats reads
/// them when binding.
/// </summary>
public class MatchPlayerStatsView : MonoBehaviour {

	public Transform containerPlayer;
	public MatchBlockPlayerRatingView blockPlayerRatingView;

	public UILabel labelPerformanceName;
	public UILabel labelPerformanceSaves;
	public UILabel labelPerformancePasses;
	public UILabel labelPerformanceShots;
	public UILabel labelPerformanceTackles;
	public UILabel labelPerformanceFoul;
	public UILabel labelPerformanceAssists;
	public UILabel labelPerformanceRating;

}
