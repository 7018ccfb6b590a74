/*
 * Shows queued home-screen news one popup at a time. HandleHomeNews takes the player's news,
 * sorted by type rank and then timestamp, plus the config's news, clears both sources, queues the
 * config items first and starts the queue. ShowHomeNewsQueue pops one item and opens its popup
 * with itself as the callback, so each invocation shows the next item. When the queue is empty, it
 * clears HoldCheck and, if auto actions are enabled, reports the collected read IDs. ReadedIds is
 * only created in Reset, so Reset must run before HandleHomeNews.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupHomeNews
{
    /// <summary>
    /// Items with this collID are stamped with the current time instead of being reported as read.
    /// </summary>
    private const string INTRUSIVE_NEWS = "customnews";

    public static bool HoldCheck = false;

    private static List<BaseNews> NewsQueue;
    private static List<string> ReadedIds;

    public static void Reset ()
    {
        HoldCheck = false;
        NewsQueue = new List<BaseNews> ();
        ReadedIds = new List<string> ();
    }

    public static bool HandleHomeNews ()
    {
        UserSelf userSelf = UserSelf.GetInstance ();
        BaseSystemConfig.ConfigNews confNews = SystemConfig.GetInstance ().config.confNews;

        // Does nothing while a round is showing or when both sources are empty. The return value
        // tells the caller whether a round started.
        if (!HoldCheck && (userSelf.collNews.Count > 0 || confNews.newsList.Count > 0))
        {
            // clone news from player data
            List<BaseNews> newsList = new List<BaseNews> ();
            if (userSelf.collNews.Count > 0)
            {
                newsList.AddRange (userSelf.collNews);
                newsList.Sort (CompareNews);

                // Emptied after copying, so the same items are not queued again on the next call.
                userSelf.collNews.Clear ();
            }

            // clone news from config
            List<BaseNews> customNewsList = new List<BaseNews> ();
            if (confNews.newsList.Count > 0)
            {
                customNewsList.AddRange (confNews.newsList);
                confNews.newsList.Clear ();
            }

            // combine news from config first
            NewsQueue = new List<BaseNews> ();
            NewsQueue.AddRange (customNewsList);
            NewsQueue.AddRange (newsList);

            ReadedIds.Clear ();
            ShowHomeNewsQueue ();
            return true;
        }
        return false;
    }

    private static int CompareNews (BaseNews a, BaseNews b)
    {
        int a_value = GetValue(a);
        int b_value = GetValue(b);

        if (a_value != b_value) {
            // Lower ranks come first, and equal ranks fall back to the smaller timestamp. For
            // example, a general_small item at any time precedes any competition_winner item.
            return a_value.CompareTo (b_value);
        } else {
            return a.timestamp.CompareTo (b.timestamp);
        }
    }

    /// <summary>
    /// Used only for sorting the player's news; unknown types get int.MaxValue and sort last.
    /// </summary>
    private static int GetValue(BaseNews newsData)
    {
        switch(newsData.newsType)
        {
        case "general_small":
        case "general_large":
        case "general_character":
        case "general_poster":
            return 0;
        case "competition_winner":
        case "competition_runnerup":
        case "competition_position":
            return 2;
        case "general_pro_winner":
            return 3;
        case "general_cup_winner":
            return 4;
        case "champion_cup_winner":
            return 5;
        case "season_amt_winner":
            return 6;
        case "season_amt_start":
            return 7;
        case "season_pro_winner":
            return 8;
        case "season_pro_start":
            return 9;
        }
        return int.MaxValue;
    }

    private static void ShowHomeNewsQueue ()
    {
        if (NewsQueue.Count > 0)
        {
            // Set before the popup opens, so HandleHomeNews ignores calls while this item is on
            // screen.
            HoldCheck = true;
            BaseNews newsData = NewsQueue [0];
            NewsQueue.RemoveAt (0);

            // Passes this method as the callback, so each time a popup invokes it, the next item
            // is shown.
            ShowHomeNews (newsData, ShowHomeNewsQueue);
        }
        else
        {
            HoldCheck = false;
            // IDs are sent in one batch only after the whole queue is done, then cleared so they
            // are sent once.
            if (ConfigBuild.AUTOACTION_ENABLED && ReadedIds.Count > 0)
            {
                ProfileRequestHandler.DoReadNews (ReadedIds);
                ReadedIds.Clear ();
            }
        }
    }

    private static void ShowHomeNews (BaseNews newsData, EventDelegate.Callback callback)
    {
        string collId = newsData.collID;
        if (collId.Equals (INTRUSIVE_NEWS)) {
            newsData.timestamp = UtilTime.GetCurrentTimestamp ();
        } else {
            ReadedIds.Add (collId);
        }

        switch(newsData.newsType)
        {
        case "general_small":
            ShowGeneralSmall (newsData, callback);
            break;
        case "general_large":
            PopupNewsGeneralLarge.Show (newsData, callback);
            break;
        case "general_character":
            PopupNewsGeneralCharacter.Show (newsData, callback);
            break;
        case "general_poster":
            PopupNewsGeneralPoster.Show (newsData, callback);
            break;
        case "season_pro_winner":
        case "season_amt_winner":
            PopupNewsSeasonEnd.Show (newsData, callback);
            break;
        case "competition_winner":
        case "competition_runnerup":
        case "competition_position":
            PopupNewsCompPos.Show (newsData, callback);
            break;
        case "season_amt_start":
        case "season_pro_start":
            PopupNewsSeasonStart.show (newsData, callback);
            break;
        case "general_pro_winner":
            PopupNewsLeagueGeneral.Show (newsData, callback);
            break;
        case "general_cup_winner":
            PopupNewsCupGeneral.Show (newsData, callback);
            break;
        case "champion_cup_winner":
            PopupNewsCupChampions.Show (newsData, callback);
            break;
        // Unknown types take back their read mark and call the callback directly, so the queue
        // moves on without a popup.
        default:
            ReadedIds.Remove (newsData.collID);
            Debug.LogError ("Unknown News Type : " + newsData.newsType);
            callback ();
            break;
        }
    }

    private static void ShowGeneralSmall (BaseNews newsData, EventDelegate.Callback callback)
    {
        GeneralPopupConfirmation generalPopupConfirmation = UtilGeneral.ShowPrefab ("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation> ();
        // dataList entries are read as strings: entry 0 is passed along with the content and
        // callback, and entry 1 sets the accept button text.
        generalPopupConfirmation.activateLayoutAccept ((string)newsData.dataList [0], newsData.content, callback);
        generalPopupConfirmation.setLayoutAcceptBtnText ((string)newsData.dataList [1]);
    }
}
