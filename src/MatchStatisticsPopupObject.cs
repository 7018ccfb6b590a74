/*
 * Groups the parts of the match statistics popup: paging controls, the scroll view and the
 * statistics, player, scenario and lineup views. MatchStatistic.bindView takes matchStatsView from
 * here.
 */
using UnityEngine;

public class MatchStatisticsPopupObject : MonoBehaviour
{
    public UIEventTrigger eventTrigger;
    public UIPlayTween tweener;
    public UIButton pagingLeft;
    public UIButton pagingRight;
    public UIToggle[] pagingToggle;
    public Transform scrollViewObject;
    public MatchStatisticView matchStatsView;
    public MatchPlayerStatsView playerStatsView;
    public MatchScenarioView scenarioView;
    public MatchLineupView lineupHomeView;
    public MatchLineupView lineupAwayView;
    public TweenPosition tweenPosition;
    public UIScrollView mainScroll;
    public UICenterOnChild centering;

    [ContextMenu("InitFind")]
    public void InitFind()
    {
        tweenPosition = transform.Find("Container Popup Content").GetComponent<TweenPosition>();
        mainScroll = scrollViewObject.GetComponent<UIScrollView>();
        centering = scrollViewObject.GetComponent<UICenterOnChild>();
    }
}
