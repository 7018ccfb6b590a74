/*
 * Keeps running home and away match statistics plus a timeline of events, and writes them into a
 * MatchStatisticView found inside a popup. addStatistic queues event rows as four-string arrays:
 * side, icon sprite, player name and time. updateStatistic, polled by the caller, refreshes the
 * number labels when they are marked dirty and turns queued rows into UI objects through
 * processQueue. Rows that are drawn move to processedStats, so bindView can requeue them all when
 * a new view is bound. releaseBind drops every view reference. endMatch overwrites the figures
 * with the final server data and queues any events not yet seen.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MatchStatistic
{
    /// <summary>
    /// Event type codes; addStatistic receives them as its type argument and endMatch reads them
    /// from each final event's stat.
    /// </summary>
    public const int STATS_GOAL = 0;
    public const int STATS_YCARD = 1;
    public const int STATS_RCARD = 2;
    public const int STATS_INJURY = 3;
    public const int STATS_SUBS_IN = 4;
    public const int STATS_SUBS_OUT = 5;
    public const int STATS_PENALTYGOAL = 6;
    public const int STATS_PENALTYFAIL = 7;

    MatchData data;

    public int homeShot;
    public int homeSOT;
    public int homeFoul;
    public int homeYCard;
    public int homeRCard;
    public int homePComp;
    public int homeCorner;
    public int homeOffside;
    public int homeBPoss;
    public double homeRating;
    public string homeBest;

    public int awayShot;
    public int awaySOT;
    public int awayFoul;
    public int awayYCard;
    public int awayRCard;
    public int awayPComp;
    public int awayCorner;
    public int awayOffside;
    public int awayBPoss;
    public double awayRating;
    public string awayBest;

    /// <summary>
    /// Number of event rows already drawn per side; they set both the vertical slot of the next row
    /// and the list height.
    /// </summary>
    public int countStatHome = 0;
    public int countStatAway = 0;

    UIWidget homeWidget;
    UIWidget awayWidget;
    /// <summary>
    /// False means the labels are out of date; viewUpdate clears it and updateStatistic sets it
    /// after redrawing.
    /// </summary>
    bool updated;

    UILabel homeRatingLabel;
    UILabel homeBestLabel;
    UILabel homeShotLabel;
    UILabel homeSOTLabel;
    UILabel homeFoulLabel;
    UILabel homeYCardLabel;
    UILabel homeRCardLabel;
    UILabel homePCompLabel;
    UILabel homeCornerLabel;
    UILabel homeOffsideLabel;
    UILabel homeBPossLabel;

    UILabel awayRatingLabel;
    UILabel awayBestLabel;
    UILabel awayShotLabel;
    UILabel awaySOTLabel;
    UILabel awayFoulLabel;
    UILabel awayYCardLabel;
    UILabel awayRCardLabel;
    UILabel awayPCompLabel;
    UILabel awayCornerLabel;
    UILabel awayOffsideLabel;
    UILabel awayBPossLabel;

    UISprite bPossSprite;

    GameObject statHomeContainer;
    GameObject statAwayContainer;
    GameObject baseStat;

    /// <summary>
    /// Rows already turned into UI objects, kept so a later bindView can redraw them in a new view.
    /// </summary>
    List<string[]> processedStats;
    /// <summary>
    /// Rows waiting to be drawn; they are drawn only while a view is bound.
    /// </summary>
    List<string[]> statsQueue;
    /// <summary>
    /// True between bindView and releaseBind; both update methods do nothing while it is false.
    /// </summary>
    bool binded;

    public MatchStatistic(MatchData mData)
    {
        data = mData;
        homeShot = 0;
        homeSOT = 0;
        homeFoul = 0;
        homeYCard = 0;
        homeRCard = 0;
        homePComp = 0;
        homeCorner = 0;
        homeOffside = 0;
        // Home starts at 1 and away at 0, so the possession total is never zero before the first
        // real figures arrive.
        homeBPoss = 1;
        homeRating = 6;
        homeBest = Localization.Get("0000 General - None");

        awayShot = 0;
        awaySOT = 0;
        awayFoul = 0;
        awayYCard = 0;
        awayRCard = 0;
        awayPComp = 0;
        awayCorner = 0;
        awayOffside = 0;
        awayBPoss = 0;
        awayRating = 6;
        awayBest = Localization.Get("0000 General - None");

        updated = true;
        binded = false;
        // -1 cannot be the sum of possession counts, so updateBallPossession does not skip its
        // first comparison.
        lastBPossTotal = -1;

        processedStats = new List<string[]>();
        statsQueue = new List<string[]>();
    }

    /// <summary>
    /// Clears every UI reference so a closed popup is not written to; the statistics and both row
    /// lists are kept for the next bindView.
    /// </summary>
    public void releaseBind()
    {
        binded = false;

        homeRatingLabel = null;
        homeBestLabel = null;
        homeShotLabel = null;
        homeSOTLabel = null;
        homeFoulLabel = null;
        homeYCardLabel = null;
        homeRCardLabel = null;
        homePCompLabel = null;
        homeCornerLabel = null;
        homeOffsideLabel = null;
        homeBPossLabel = null;

        awayRatingLabel = null;
        awayBestLabel = null;
        awayShotLabel = null;
        awaySOTLabel = null;
        awayFoulLabel = null;
        awayYCardLabel = null;
        awayRCardLabel = null;
        awayPCompLabel = null;
        awayCornerLabel = null;
        awayOffsideLabel = null;
        awayBPossLabel = null;

        bPossSprite = null;

        statHomeContainer = null;
        statAwayContainer = null;
        baseStat = null;

        homeWidget = null;
        awayWidget = null;
    }

    /// <summary>
    /// Caches all labels, containers and widgets from the popup's statistics view and loads the
    /// club and competition logos. It shows possession as 50/50 until real figures are drawn, and
    /// marks the labels dirty.
    /// </summary>
    public void bindView(MatchStatisticsPopupObject popupContent)
    {
        MatchStatisticView matchStatsView = popupContent.matchStatsView;

        homeRatingLabel = matchStatsView.labelHomeRating;
        homeBestLabel = matchStatsView.labelHomeBest;
        homeShotLabel = matchStatsView.labelHomeShot;
        homeSOTLabel = matchStatsView.labelHomeSOT;
        homeFoulLabel = matchStatsView.labelHomeFoul;
        homeYCardLabel = matchStatsView.labelHomeYCard;
        homeRCardLabel = matchStatsView.labelHomeRCard;
        homePCompLabel = matchStatsView.labelHomePComp;
        homeCornerLabel = matchStatsView.labelHomeCorner;
        homeOffsideLabel = matchStatsView.labelHomeOffside;
        homeBPossLabel = matchStatsView.labelHomeBPoss;
        statHomeContainer = matchStatsView.containerStatHome;
        homeWidget = statHomeContainer.GetComponent<UIWidget>();
        matchStatsView.logoClubHome.loadTexture(UtilClub.GetClubLogo(data.clubHome.clubId));

        awayRatingLabel = matchStatsView.labelAwayRating;
        awayBestLabel = matchStatsView.labelAwayBest;
        awayShotLabel = matchStatsView.labelAwayShot;
        awaySOTLabel = matchStatsView.labelAwaySOT;
        awayFoulLabel = matchStatsView.labelAwayFoul;
        awayYCardLabel = matchStatsView.labelAwayYCard;
        awayRCardLabel = matchStatsView.labelAwayRCard;
        awayPCompLabel = matchStatsView.labelAwayPComp;
        awayCornerLabel = matchStatsView.labelAwayCorner;
        awayOffsideLabel = matchStatsView.labelAwayOffside;
        awayBPossLabel = matchStatsView.labelAwayBPoss;
        statAwayContainer = matchStatsView.containerStatAway;
        awayWidget = statAwayContainer.GetComponent<UIWidget>();
        matchStatsView.logoClubAway.loadTexture(UtilClub.GetClubLogo(data.clubAway.clubId));

        bPossSprite = matchStatsView.spriteBPoss;

        baseStat = matchStatsView.baseStatObjectView.gameObject;
        // The row template is hidden until processQueue puts it to use as the first home row.
        baseStat.SetActive(false);

        readjustStatCollider();

        homeBPossLabel.text = string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(50));
        awayBPossLabel.text = string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(50));
        bPossSprite.fillAmount = 0.5f;

        matchStatsView.logoCompetition.loadTexture(UtilCompetition.GetCompLogo(data.compDetail.compId));
        matchStatsView.labelCompetition.text = UtilCompetition.GetCompName(data.compDetail);

        matchStatsView.spriteBPossForeground.color = data.colorShirtHome;
        matchStatsView.spriteBPossBackground.color = data.colorShirtAway;

        viewUpdate();

        binded = true;

        // Counts restart because the new view's containers are empty and every earlier row is
        // requeued below.
        countStatHome = 0;
        countStatAway = 0;

        // The old processed rows are placed ahead of the pending ones, so on the next
        // updateStatistic the new view redraws the full timeline in its original order.
        processedStats.AddRange(statsQueue);
        statsQueue = processedStats;
        processedStats = new List<string[]>();
    }

    public void viewUpdate()
    {
        updated = false;
    }

    /// <summary>
    /// Meant to be called repeatedly. It rewrites every label only when marked dirty, and it also
    /// drains the row queue on each call while bound.
    /// </summary>
    public void updateStatistic()
    {
        if (binded)
        {
            if (!updated)
            {
                // Gradient is turned off so the colour chosen from the rating value actually
                // shows.
                homeRatingLabel.applyGradient = false;
                homeRatingLabel.color = UtilCompetition.GetRatingColorTitle(homeRating, data);
                homeRatingLabel.text = UtilTextFormat.FormatNumber(homeRating, "n1");
                homeShotLabel.text = UtilTextFormat.FormatNumber(homeShot);
                homeSOTLabel.text = UtilTextFormat.FormatNumber(homeSOT);
                homeFoulLabel.text = UtilTextFormat.FormatNumber(homeFoul);
                homeYCardLabel.text = UtilTextFormat.FormatNumber(homeYCard);
                homeRCardLabel.text = UtilTextFormat.FormatNumber(homeRCard);
                homePCompLabel.text = UtilTextFormat.FormatNumber(homePComp);
                homeCornerLabel.text = UtilTextFormat.FormatNumber(homeCorner);
                homeOffsideLabel.text = UtilTextFormat.FormatNumber(homeOffside);
                homeBestLabel.text = homeBest;

                awayRatingLabel.applyGradient = false;
                awayRatingLabel.color = UtilCompetition.GetRatingColorTitle(awayRating, data);
                awayRatingLabel.text = UtilTextFormat.FormatNumber(awayRating, "n1");
                awayShotLabel.text = UtilTextFormat.FormatNumber(awayShot);
                awaySOTLabel.text = UtilTextFormat.FormatNumber(awaySOT);
                awayFoulLabel.text = UtilTextFormat.FormatNumber(awayFoul);
                awayYCardLabel.text = UtilTextFormat.FormatNumber(awayYCard);
                awayRCardLabel.text = UtilTextFormat.FormatNumber(awayRCard);
                awayPCompLabel.text = UtilTextFormat.FormatNumber(awayPComp);
                awayCornerLabel.text = UtilTextFormat.FormatNumber(awayCorner);
                awayOffsideLabel.text = UtilTextFormat.FormatNumber(awayOffside);
                awayBestLabel.text = awayBest;
                updated = true;
            }

            if (statsQueue.Count > 0)
            {
                processQueue();
            }
        }
    }

    int lastBPossTotal;
    /// <summary>
    /// Converts raw possession counts into two whole percentages that add up to 100, plus a fill
    /// ratio for the bar.
    /// </summary>
    public void updateBallPossession()
    {
        if (binded)
        {
            int total = homeBPoss + awayBPoss;

            if (lastBPossTotal != total)
            {
                double percHome = homeBPoss * 100.0 / total;
                int percHomePost;

                // The side above half rounds up and the other side gets the rest. Home 2 and away
                // 1 gives 66.67, rounded to 67, so away shows 33. Home 1 and away 2 gives 33.33,
                // floored to 33, so away shows 67.
                if (percHome > 50)
                {
                    percHomePost = (int)Math.Ceiling(percHome);
                }
                else
                {
                    percHomePost = (int)Math.Floor(percHome);
                }

                int percAway = 100 - percHomePost;

                homeBPossLabel.text = string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(percHomePost));
                awayBPossLabel.text = string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(percAway));
                // The bar uses the unrounded share, for example 0.6667, not the rounded label
                // value.
                bPossSprite.fillAmount = (float)percHome / 100f;
            }
        }
    }

    /// <summary>
    /// Builds a queued row from a live match event. sData[0] selects the side (0 is home). sData[1]
    /// holds the member index for most types, while substitute-in rows read sData[2]. An unknown
    /// type leaves the sprite empty and the index at -1.
    /// </summary>
    public void addStatistic(int type, int[] sData, int turn)
    {
        string spriteEvent = string.Empty;
        string playerEvent = string.Empty;
        int indexMem = -1;

        // The time text comes from the turn number through UtilCompetition.GetMatchTime.
        string rTime = UtilCompetition.GetMatchTime(data, turn, false);

        switch (type)
        {
            case STATS_GOAL:
                spriteEvent = "match_icon_goal_01";
                indexMem = sData[1];
                break;
            case STATS_YCARD:
                spriteEvent = "match_icon_yellow_card";
                indexMem = sData[1];
                break;
            case STATS_RCARD:
                spriteEvent = "match_icon_red_card_01";
                indexMem = sData[1];
                break;
            case STATS_INJURY:
                spriteEvent = "match_icon_injury_01";
                indexMem = sData[1];
                break;
            case STATS_SUBS_IN:
                spriteEvent = "match_icon_subs_in_01";
                indexMem = sData[2];
                break;
            case STATS_SUBS_OUT:
                spriteEvent = "match_icon_subs_out_01";
                indexMem = sData[1];
                break;
            case STATS_PENALTYGOAL:
                spriteEvent = "match_icon_penalty_goal_01";
                indexMem = sData[1];
                break;
            case STATS_PENALTYFAIL:
                spriteEvent = "match_icon_penalty_fail_01";
                indexMem = sData[1];
                break;
        }

        if (sData[0] == 0) 
        { 
            // home
            int indexPlayer = UtilGeneral.GetArrayIndex(data.memberIndexHome, indexMem);
            playerEvent = data.matchNameHome[indexPlayer];
            statsQueue.Add(new string[] {"HOME", spriteEvent, playerEvent, rTime});
        }
        else
        { 
            // away
            int indexPlayer = UtilGeneral.GetArrayIndex(data.memberIndexAway, indexMem);
            playerEvent = data.matchNameAway[indexPlayer];
            statsQueue.Add(new string[] {"AWAY", spriteEvent, playerEvent, rTime});
        }
    }

    /// <summary>
    /// Creates or reuses one row object per queued entry, places it in its side's container and
    /// fills its icon, name and time text.
    /// </summary>
    void processQueue()
    {
        foreach (string[] stat in statsQueue)
        {
            GameObject statObj = null;
            bool isHome = stat[0].Equals("HOME");
            int baseY = 0;

            Transform parentT = null;

            if (isHome)
            {
                // The post-increment puts rows 50 units apart, starting at 0; the third home row
                // goes to y = -100.
                baseY = -50 * countStatHome++;
                parentT = statHomeContainer.transform;
            }
            else
            {
                baseY = -50 * countStatAway++;
                parentT = statAwayContainer.transform;
            }

            // After the increment, a count of 1 means this is the first home row, which takes over
            // the hidden template itself. Every other row, home or away, is a new instance cloned
            // from it.
            if (countStatHome <= 1 && isHome)
            {
                statObj = baseStat;
            }
            else
            {
                statObj = (GameObject)GameObject.Instantiate(baseStat);
            }

            statObj.transform.parent = parentT;
            statObj.transform.localPosition = new Vector3(0, baseY, 0);
            statObj.transform.localScale = Vector3.one;
            statObj.SetActive(true);

            MatchBaseStatsObjectView statObjView = statObj.GetComponent<MatchBaseStatsObjectView>();
            statObjView.iconEvent.spriteName = stat[1];
            statObjView.labelName.text = stat[2];
            statObjView.labelTime.text = string.Format(Localization.Get("1012 Stats - Time"), stat[3]);

            processedStats.Add(stat);
        }

        // The queue is emptied only after the loop, because a list cannot change while foreach
        // runs over it.
        statsQueue.Clear();

        readjustStatCollider();
    }

    /// <summary>
    /// Sets each container's height to 50 units per row with a floor of 250, so 3 rows give 250 and
    /// 8 rows give 400. It then resizes the containers' colliders and refreshes the scrollbars of
    /// the scroll views that are their parents.
    /// </summary>
    public void readjustStatCollider()
    {
        homeWidget.height = Math.Max(250, countStatHome * 50);
        awayWidget.height = Math.Max(250, countStatAway * 50);

        NGUITools.UpdateWidgetCollider(homeWidget.GetComponent<BoxCollider>(), true);
        NGUITools.UpdateWidgetCollider(awayWidget.GetComponent<BoxCollider>(), true);

        homeWidget.transform.parent.GetComponent<UIScrollView>().UpdateScrollbars(true);
        awayWidget.transform.parent.GetComponent<UIScrollView>().UpdateScrollbars(true);
    }

    /// <summary>
    /// Names the best player from a man-of-the-match record: club id 0 means home, otherwise away,
    /// and the user id is looked up in that side's lineup to find the display name.
    /// </summary>
    public void setMOM(BaseMatchData.MatchMomData momData)
    {
        if (momData != null)
        {
            if (momData.clubId == 0)
            {
                // home
                int pos = data.lineupHome.IndexOf(momData.userId);
                homeBest = data.matchNameHome[pos];
            }
            else
            {
                int pos = data.lineupAway.IndexOf(momData.userId);
                awayBest = data.matchNameAway[pos];
            }

            viewUpdate();
        }
    }

    /// <summary>
    /// Looks up a user id in both lineups and sets the best player name only for the side that
    /// contains it. If neither lineup has it, nothing changes. It does not mark the labels dirty.
    /// </summary>
    public void setMOM2(string mom)
    {
        if (data.lineupHome.Contains(mom))
        {
            // home
            int pos = data.lineupHome.IndexOf(mom);
            homeBest = data.matchNameHome[pos];
        }
        else if (data.lineupAway.Contains(mom))
        {
            int pos = data.lineupAway.IndexOf(mom);
            awayBest = data.matchNameAway[pos];
        }
    }

    /// <summary>
    /// Replaces every running figure with the final figures from data.endData, then queues final
    /// events not yet shown and marks the labels dirty. Possession is updated here, but the bar
    /// changes only on the next updateBallPossession.
    /// </summary>
    public void endMatch()
    {
        homeRating = data.endData.homeStat.teamRating;
        homeBest = data.endData.homeStat.bestPerform;
        homeShot = data.endData.homeStat.shot;
        homeSOT = data.endData.homeStat.sot;
        homeFoul = data.endData.homeStat.foul;
        homeYCard = data.endData.homeStat.yellowCard;
        homeRCard = data.endData.homeStat.redCard;
        homePComp = data.endData.homeStat.passComp;
        homeCorner = data.endData.homeStat.corner;
        homeOffside = data.endData.homeStat.offside;
        homeBPoss = data.endData.homeStat.ballPoss;

        awayRating = data.endData.awayStat.teamRating;
        awayBest = data.endData.awayStat.bestPerform;
        awayShot = data.endData.awayStat.shot;
        awaySOT = data.endData.awayStat.sot;
        awayFoul = data.endData.awayStat.foul;
        awayYCard = data.endData.awayStat.yellowCard;
        awayRCard = data.endData.awayStat.redCard;
        awayPComp = data.endData.awayStat.passComp;
        awayCorner = data.endData.awayStat.corner;
        awayOffside = data.endData.awayStat.offside;
        awayBPoss = data.endData.awayStat.ballPoss;

        // This runs after bestPerform is copied, so a man-of-the-match found in a lineup overrides
        // that side's best player name.
        setMOM2(data.mom);

        // Rows still in the queue are counted per side, because they are neither drawn nor
        // included in countStatHome and countStatAway.
        int queuedHome = 0;
        int queuedAway = 0;
        foreach (string[] queued in statsQueue)
        {
            if (queued[0].Equals("HOME"))
            {
                queuedHome++;
            }
            else
            {
                queuedAway++;
            }
        }

        // Starting after the rows already drawn and the events still queued takes only the new
        // events; unknown stat codes give an empty sprite name.
        for (int i = countStatHome + queuedHome; i < data.endData.homeStat.events.Count; i++)
        {
            string sprite = string.Empty;
            string name = data.endData.homeStat.events[i].name;
            string time = data.endData.homeStat.events[i].time;

            switch (data.endData.homeStat.events[i].stat)
            {
                case STATS_GOAL:
                    sprite = "match_icon_goal_01";
                    break;
                case STATS_YCARD:
                    sprite = "match_icon_yellow_card";
                    break;
                case STATS_RCARD:
                    sprite = "match_icon_red_card_01";
                    break;
                case STATS_INJURY:
                    sprite = "match_icon_injury_01";
                    break;
                case STATS_SUBS_IN:
                    sprite = "match_icon_subs_in_01";
                    break;
                case STATS_SUBS_OUT:
                    sprite = "match_icon_subs_out_01";
                    break;
                case STATS_PENALTYGOAL:
                    sprite = "match_icon_penalty_goal_01";
                    break;
                case STATS_PENALTYFAIL:
                    sprite = "match_icon_penalty_fail_01";
                    break;
            }

            statsQueue.Add(new string[] { "HOME", sprite, name, time });
        }

        // Same for away events, starting after the away rows already drawn or queued.
        for (int i = countStatAway + queuedAway; i < data.endData.awayStat.events.Count; i++)
        {
            string sprite = string.Empty;
            string name = data.endData.awayStat.events[i].name;
            string time = data.endData.awayStat.events[i].time;

            switch (data.endData.awayStat.events[i].stat)
            {
                case STATS_GOAL:
                    sprite = "match_icon_goal_01";
                    break;
                case STATS_YCARD:
                    sprite = "match_icon_yellow_card";
                    break;
                case STATS_RCARD:
                    sprite = "match_icon_red_card_01";
                    break;
                case STATS_INJURY:
                    sprite = "match_icon_injury_01";
                    break;
                case STATS_SUBS_IN:
                    sprite = "match_icon_subs_in_01";
                    break;
                case STATS_SUBS_OUT:
                    sprite = "match_icon_subs_out_01";
                    break;
                case STATS_PENALTYGOAL:
                    sprite = "match_icon_penalty_goal_01";
                    break;
                case STATS_PENALTYFAIL:
                    sprite = "match_icon_penalty_fail_01";
                    break;
            }

            statsQueue.Add(new string[] { "AWAY", sprite, name, time });
        }

        viewUpdate();
    }
}
