using UnityEngine;

/// <summary>
/// The scenario tab of the match popup; nothing reads its widgets, it is only held by
/// MatchStatisticsPopupObject.
/// </summary>
public class MatchScenarioView : MonoBehaviour {

}
