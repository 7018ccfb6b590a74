/*
 * Caches the challenge opponent list and its next-refresh timestamp as a singleton, and asks
 * ChallengeRequestHandler for new data only when the cache is empty or the refresh time has
 * passed. While a request is in flight, the caller's callback waits in a field. The matching
 * response handler stores the refresh time and the challenge data from the reply, then invokes and
 * clears that callback. Both reset and invalidateRefreshTime set the time to -1, so the next
 * refresh check sends a request.
 */
using UnityEngine;

using Newtonsoft.Json.Linq;


public class ChallengeDataGetter
{
    public delegate void GetterCallback( BaseChallengeData clubData );
    public delegate void RefreshCallback( bool isRefresh );

    private static ChallengeDataGetter Instance;

    private int nextRefreshTime;

    private BaseChallengeData challengeData;

    private GetterCallback onGetterCallback;
    private RefreshCallback onRefreshCallback;

    public ChallengeDataGetter()
    {
        reset();
    }

    public static ChallengeDataGetter GetInstance()
    {
        if( Instance == null )
        {
            Instance = new ChallengeDataGetter();
        }
        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    public void reset()
    {
        challengeData = null;
        nextRefreshTime = -1;
    }

    /// <summary>
    /// Requires challengeData to be loaded; every opponent whose userID matches gets the condition
    /// change and the new seed, not just the first.
    /// </summary>
    public void adjustOpponentData( string userID, int condChange, int newRandSeed )
    {
        foreach( var user in challengeData.opponents )
        {
            if( user.userID.Equals(userID) )
            {
                user.modifyCondition( condChange );
                user.randseed = newRandSeed;
            }
        }
    }

    public BaseUserChallenge getSpecificChallengeData( string userID )
    {
        foreach( var user in challengeData.opponents )
        {
            if( user.userID.Equals(userID) )
            {
                return user;
            }
        }
        return null;
    }

    public void invalidateChallengeData()
    {
        challengeData = null;
    }

    public void invalidateRefreshTime()
    {
        nextRefreshTime = -1;
    }

    public void syncChallengeData( JToken data )
    {
        challengeData = data["challengeData"].ToObject<BaseChallengeData>();
    }

    public void syncRefreshTime( JToken data )
    {
        nextRefreshTime = (int)data["nextRefresh"];
    }

    public void getChallengeList( GetterCallback callback )
    {
        // A cached list is returned synchronously only if it has at least one opponent; an empty
        // list counts as missing and triggers a fresh request.
        if( challengeData != null && challengeData.opponents.Count > 0 )
        {
            callback(challengeData);
        }
        else
        {
            // Only one pending callback is kept, so a second call made before the response arrives
            // replaces the first.
            onGetterCallback = callback;
            ChallengeRequestHandler.GetChallengeList( getChallengeListCallback );
        }
    }

    public void refreshPlayersData( RefreshCallback callback )
    {
        // With nextRefreshTime 1000, a current timestamp of 1001 sends a request, while 1000 or
        // earlier gets false and nothing is fetched.
        if( nextRefreshTime < UtilTime.GetCurrentTimestamp() )
        {
            onRefreshCallback = callback;
            ChallengeRequestHandler.RefreshPlayersData( refreshPlayerCallback );
        }
        else
        {
            callback(false);
        }
    }
    

    private void getChallengeListCallback( string type, JObject content )
    {
        syncRefreshTime( content );
        syncChallengeData( content );

        if( onGetterCallback != null )
        {
            onGetterCallback(challengeData);
            onGetterCallback = null;
        }
    }

    private void refreshPlayerCallback( string type, JObject content )
    {
        syncRefreshTime( content );
        syncChallengeData( content );

        // The refresh reply also carries the player's own data, which goes to UserSelf under the
        // "custom_challenge" key before the caller is told.
        UserSelf.GetInstance().syncDataWithJSON( "custom_challenge", content["selfSyncData"] );

        if( onRefreshCallback != null )
        {
            onRefreshCallback(true);
            onRefreshCallback = null;
        }
    }
}
