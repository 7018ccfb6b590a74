using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Singleton cache of the competitions the player's club takes part in, by competition id, synced
/// from the home hub data or fetched with competition.getdatacomp.
/// </summary>
public class CompFixtureGetter
{
    public delegate void GetterCallback( int lastUpdate );

    /// <summary>
    /// Minimum age of the cache before a fetch, in seconds.
    /// </summary>
    private const int UPDATE_DELAY = 300;

    /// <summary>
    /// The request type for the club's competitions with their full data.
    /// </summary>
    private const int REQTYPE_CLUBCOMP = 0;

    private static CompFixtureGetter Instance;

    private int lastUpdate;
    private Dictionary<string, BaseCompetitionData> clubComp;

    private GetterCallback onGetterCallback;

    public CompFixtureGetter()
    {
        lastUpdate = 0;
        clubComp = new Dictionary<string, BaseCompetitionData>();

        onGetterCallback = null;
    }

    public static CompFixtureGetter GetInstance()
    {
        if( Instance == null )
        {
            Instance = new CompFixtureGetter();
        }
        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    public Dictionary<string, BaseCompetitionData> getClubComp()
    {
        return clubComp;
    }

    /// <summary>
    /// Null when the competition is not held.
    /// </summary>
    public BaseCompetitionData getCompDataByCompID( string compID )
    {
        BaseCompetitionData compData = null;
        clubComp.TryGetValue( compID, out compData );
        return compData;
    }

    /// <summary>
    /// Fetches when the cache is over UPDATE_DELAY old; groupIds null asks for all of the club's
    /// competitions. The callback gets the time of the last sync. Only one pending callback is
    /// kept.
    /// </summary>
    public void getCompFixtures( List<string> groupIds, GetterCallback callback )
    {
        if( lastUpdate + UPDATE_DELAY < UtilTime.GetCurrentTimestamp() )
        {
            onGetterCallback = callback;
            CompetitionRequestHandler.GetDataCompetition( REQTYPE_CLUBCOMP, groupIds, onGetCompFixtures );
        }
        else if( callback != null )
        {
            callback( lastUpdate );
        }
    }

    private void onGetCompFixtures( string type, JObject content )
    {
        syncCompFixtures( content["compfixture"] );

        if( onGetterCallback != null )
        {
            GetterCallback callback = onGetterCallback;
            onGetterCallback = null;
            callback( lastUpdate );
        }
    }

    /// <summary>
    /// data is an array of competition records; it replaces what was held.
    /// </summary>
    public void syncCompFixtures( JToken data )
    {
        Dictionary<string, BaseCompetitionData> comps = new Dictionary<string, BaseCompetitionData>();
        foreach( JToken comp in data )
        {
            BaseCompetitionData compData = comp.ToObject<BaseCompetitionData>();
            comps[compData.compID] = compData;
        }
        clubComp = comps;

        lastUpdate = UtilTime.GetCurrentTimestamp();
    }
}
