/*
 * Holds the references to the statistics panel's labels, logos, possession sprites, row template
 * and event containers that MatchStatistic.bindView reads. Only the scroll containers and loading
 * icons are filled by InitFind; every other field is left as it is.
 */
using UnityEngine;

public class MatchStatisticView : MonoBehaviour
{
    public UISprite spriteBPoss;
    /// <summary>
    /// Row template that MatchStatistic reuses as its first home row and clones for every other
    /// row.
    /// </summary>
    public MatchBaseStatsObjectView baseStatObjectView;

    public UILabel labelCompetition;
    public UITextureSwitcher logoCompetition;
    public UISprite spriteBPossBackground;
    public UISprite spriteBPossForeground;

    /// <summary>
    /// Parent of the home event rows. Its UIWidget is resized per row, and its own parent must
    /// carry the UIScrollView whose scrollbars MatchStatistic refreshes.
    /// </summary>
    public GameObject containerStatHome;
    public UITextureSwitcher logoClubHome;
    public UILabel labelHomeRating;
    public UILabel labelHomeBest;
    public UILabel labelHomeShot;
    public UILabel labelHomeSOT;
    public UILabel labelHomeFoul;
    public UILabel labelHomeYCard;
    public UILabel labelHomeRCard;
    public UILabel labelHomePComp;
    public UILabel labelHomeCorner;
    public UILabel labelHomeOffside;
    public UILabel labelHomeBPoss;

    public GameObject containerStatAway;
    public UITextureSwitcher logoClubAway;
    public UILabel labelAwayRating;
    public UILabel labelAwayBest;
    public UILabel labelAwayShot;
    public UILabel labelAwaySOT;
    public UILabel labelAwayFoul;
    public UILabel labelAwayYCard;
    public UILabel labelAwayRCard;
    public UILabel labelAwayPComp;
    public UILabel labelAwayCorner;
    public UILabel labelAwayOffside;
    public UILabel labelAwayBPoss;

    public GameObject containerScrollHome;
    public GameObject containerScrollAway;
    public GameObject iconLoadingHome;
    public GameObject iconLoadingAway;


    [ContextMenu("InitFind")]
    public void InitFind()
    {
        containerScrollHome = transform.Find("Block Match Stats - Home").Find("List Event : Home").gameObject;
        containerScrollAway = transform.Find("Block Match Stats - Away").Find("List Event : Away").gameObject;
        iconLoadingHome = transform.Find("Block Match Stats - Home").Find("Icon Loading").gameObject;
        iconLoadingAway = transform.Find("Block Match Stats - Away").Find("Icon Loading").gameObject;
    }
}
