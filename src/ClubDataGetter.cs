using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Singleton cache of club records by club id, filled from the server's replies. Every sync hands
/// the player's own club record to UserSelf, so user.clubData follows the cache.
/// </summary>
public class ClubDataGetter
{
    public delegate void GetterCallback( BaseClubData clubData );

    private static ClubDataGetter Instance;

    private Dictionary<string, BaseClubData> clubsData;

    private string requestClubID;
    private GetterCallback onGetterCallback;

    public ClubDataGetter()
    {
        clubsData = new Dictionary<string, BaseClubData>();

        requestClubID = null;
        onGetterCallback = null;
    }

    public static ClubDataGetter GetInstance()
    {
        if( Instance == null )
        {
            Instance = new ClubDataGetter();
        }
        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Null when the club is not cached.
    /// </summary>
    public BaseClubData getClubDataById( string clubID )
    {
        BaseClubData clubData = null;
        clubsData.TryGetValue( clubID, out clubData );
        return clubData;
    }

    /// <summary>
    /// A cached club is handed back at once; otherwise it is fetched with club.getdataclub, and the
    /// callback gets null when the reply does not hold it. Only one pending callback is kept.
    /// </summary>
    public void getClubDataPro( string clubID, GetterCallback callback )
    {
        BaseClubData clubData = getClubDataById( clubID );
        if( clubData != null )
        {
            callback( clubData );
        }
        else
        {
            requestClubID = clubID;
            onGetterCallback = callback;
            ClubRequestHandler.GetDataClub( clubID, onGetDataClub );
        }
    }

    private void onGetDataClub( string type, JObject content )
    {
        syncMultipleClubsDataWithJSON( content["arrclubsdata"] );

        if( onGetterCallback != null )
        {
            GetterCallback callback = onGetterCallback;
            // Cleared first so each callback fires at most once.
            onGetterCallback = null;
            callback( getClubDataById( requestClubID ) );
        }
    }

    public void syncOneClubDataWithJSON( JToken data )
    {
        addClubData( data.ToObject<BaseClubData>() );
        UserSelf.GetInstance().syncSelfClubData();
    }

    /// <summary>
    /// data is an array of club records.
    /// </summary>
    public void syncMultipleClubsDataWithJSON( JToken data )
    {
        foreach( JToken club in data )
        {
            addClubData( club.ToObject<BaseClubData>() );
        }
        UserSelf.GetInstance().syncSelfClubData();
    }

    private void addClubData( BaseClubData clubData )
    {
        clubsData[clubData.clubID] = clubData;
    }
}
