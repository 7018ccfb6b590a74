/*
 * Holds fame leaderboards as a singleton and fills in missing rank ranges on demand. getRankRange
 * answers at once when every requested rank is cached; otherwise it sends a request and counts it
 * in getDataCount. syncRankData merges each reply into the leaderboard with the matching category.
 * When the count reaches zero, it fires the stored callback once and resets the batch state.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class FameLeaderboardGetter
{
    public delegate void OnRankRangeCompleted( bool renewed, JToken tokenLeaderboard );

    private static FameLeaderboardGetter Instance;

    private List<BaseLeaderboardData> leaderboardData;
    private OnRankRangeCompleted onComplete;
    /// <summary>
    /// Number of rank requests still waiting for a reply; all of them share the single onComplete.
    /// </summary>
    private int getDataCount;
    private bool delayedRenew;
    private JToken delayedToken;

    public FameLeaderboardGetter()
    {
        leaderboardData = new List<BaseLeaderboardData>();
        onComplete = null;
        getDataCount = 0;
        delayedRenew = false;
        delayedToken = null;
    }

    public static FameLeaderboardGetter GetInstance()
    {
        if( Instance == null )
        {
            Instance = new FameLeaderboardGetter();
        }
        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    public List<BaseLeaderboardData> getLeaderboardData()
    {
        return leaderboardData;
    }

    public void syncLeaderboardData( JToken data )
    {
        leaderboardData = data.ToObject<List<BaseLeaderboardData>>();
        foreach( var leaderboard in leaderboardData )
        {
            leaderboard.adjustData();
        }
    }

    public void getRankRange( BaseLeaderboardData leaderboard, int startRank, int endRank, OnRankRangeCompleted onGetRankComplete )
    {
        bool foundData = true;

        // Both bounds are inclusive, so ranks 1 to 10 need all ten entries present in rankDataList
        // for the request to be skipped.
        for( int rank = startRank; rank <= endRank; ++rank )
        {
            if( leaderboard.rankDataList[rank] == null )
            {
                foundData = false;
                break;
            }
        }

        if( foundData )
        {
            onGetRankComplete(false,null);
        }
        else
        {
            // Each call replaces onComplete, so when several requests overlap, only the last
            // caller is notified.
            onComplete = onGetRankComplete;
            getDataCount++;
            ProfileRequestHandler.GetLeaderboardRank( leaderboard.categoryType, startRank, endRank, syncRankData );
        }
    }

    public void syncRankData( string type, JObject data )
    {
        // Once any reply in the batch reports new data, later replies are not merged, and the
        // final callback gets renewed true with that reply's leaderboard token.
        if( !delayedRenew )
        {
            bool updated = (bool)data["newdata"];
            if( updated )
            {
                delayedRenew = true;
                delayedToken = data["leaderboard"];
            }
            else
            {
                List<BaseLeaderboardData.FameRank> rankList = data["ranklist"].ToObject<List<BaseLeaderboardData.FameRank>>();
                int categoryType = (int)data["categorytype"];

                foreach( var leaderboard in leaderboardData )
                {
                    if( leaderboard.categoryType.Equals( categoryType ) )
                    {
                        leaderboard.registerDataRange( rankList );
                    }
                }
            }
        }

        if( --getDataCount <= 0 )
        {
            onComplete( delayedRenew, delayedToken );
            onComplete = null;

            delayedRenew = false;
            delayedToken = null;
            getDataCount = 0;
        }
    }
}
