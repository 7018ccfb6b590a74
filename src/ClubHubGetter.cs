/*
 * Keeps the club hub's formation data fresh as a singleton. updateClubData requests the hub data
 * only when forced or when isUpdateTime finds the cache stale. The reply is split between the
 * shared club data and fixture getters and this class's own probable formation and suggestion.
 * syncDetailsData stamps lastUpdate and may set an earlier forced refresh time tied to the
 * upcoming match.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class ClubHubGetter
{
    private const int UPDATE_DELAY = 300;

    private static ClubHubGetter Instance;

    private UserSelf user;

    private ClubDataGetter clubDataGetter;
    private ClubFixtureGetter clubFixtureGetter;

    private int lastUpdate;
    private int forceUpdateTime;

    private BaseFormationProbable clubProbable;
    private BaseFormationSuggest selfSuggestion;

    private EventDelegate.Callback onSyncComplete;

    public ClubHubGetter()
    {
        user = UserSelf.GetInstance();

        clubDataGetter = ClubDataGetter.GetInstance();
        clubFixtureGetter = ClubFixtureGetter.GetInstance();

        lastUpdate = 0;
        // int.MaxValue turns off the forced-refresh condition until syncDetailsData sets a real
        // time.
        forceUpdateTime = int.MaxValue;

        clubProbable = null;
        selfSuggestion = null;

        onSyncComplete = null;
    }

    public static ClubHubGetter GetInstance()
    {
        if( Instance == null )
        {
            Instance = new ClubHubGetter();
        }

        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }


    public BaseFormationProbable getClubProbable()
    {
        return clubProbable;
    }

    public BaseFormationSuggest getSelfSuggest()
    {
        return selfSuggestion;
    }


    public bool isUpdateTime( int currTime )
    {
        // Either condition triggers a refresh; with lastUpdate 1000 and UPDATE_DELAY 300, a
        // timestamp of 1301 is stale while 1300 is not.
        return forceUpdateTime < currTime || lastUpdate + UPDATE_DELAY < currTime;
    }


    public void updateClubData( EventDelegate.Callback onComplete )
    {
        updateClubData( onComplete, false );
    }


    public void updateClubData( EventDelegate.Callback onComplete, bool force )
    {
        int currTime = UtilTime.GetCurrentTimestamp();
        bool isUpdateTime = force || this.isUpdateTime(currTime);

        if( isUpdateTime )
        {
            // A later call made before the reply arrives replaces this callback, so only the
            // latest caller is notified.
            onSyncComplete = onComplete;

            ClubRequestHandler.GetUserClubHubData( onGetClubData );
        }
        else if( onComplete != null )
        {
            onComplete();
        }
    }

    private void onGetClubData( string type, Newtonsoft.Json.Linq.JObject content )
    {
        clubDataGetter.syncMultipleClubsDataWithJSON( content["arrClubsData"] );
        clubFixtureGetter.syncClubFixtures( content["clubfixture"] );
        syncDetailsData( content );

        if( onSyncComplete != null )
        {
            onSyncComplete();
            onSyncComplete = null;
        }
    }


    public void syncDetailsData( JObject content )
    {
        clubProbable = content["clubprobable"].ToObject<BaseFormationProbable>();
        selfSuggestion = content["selfsuggestion"].ToObject<BaseFormationSuggest>();
        
        // A suggestion without a matchID is replaced by the default suggestion for the user's club
        // type.
        if( selfSuggestion.matchID == null )
        {
            selfSuggestion = BaseFormationSuggest.GetDefault( UtilClub.GetClubType(user.clubDetails.clubID) );
        }

        clubProbable.cleanData( user.clubData );
        selfSuggestion.cleanData( user.clubData );

        // Reset first, so that a reply with no match, or one cached after the cutoff, drops any
        // earlier forced time.
        forceUpdateTime = int.MaxValue;
        if( !string.IsNullOrEmpty( clubProbable.matchID ) )
        {
            int delayMatch = SystemConfig.GetInstance().config.confPreMatch.end;
            int forceTime = clubProbable.matchTime - delayMatch;
            
            // With matchTime 5000 and a configured pre-match end of 600, forceTime is 4400. If the
            // cached data dates from 4400 or earlier, the hub refreshes once the clock passes
            // 4400; otherwise only the regular delay applies.
            if( clubProbable.cacheTime <= forceTime )
            {
                forceUpdateTime = forceTime;
            }
        }

        lastUpdate = UtilTime.GetCurrentTimestamp();
    }
}
