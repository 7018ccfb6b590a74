using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Singleton holding the player's club fixtures for the season, with the names of the clubs and
/// competitions they mention, as synced from the home and club hub data.
/// </summary>
public class ClubFixtureGetter
{
    private static ClubFixtureGetter Instance;

    private int seasonEnd;
    private Dictionary<string, string> clubName;
    private Dictionary<string, string> compFullname;
    private List<BaseCompetitionData.ClubFixturesData> fixtures;

    public ClubFixtureGetter()
    {
        seasonEnd = 0;
        clubName = new Dictionary<string, string>();
        compFullname = new Dictionary<string, string>();
        fixtures = new List<BaseCompetitionData.ClubFixturesData>();
    }

    public static ClubFixtureGetter GetInstance()
    {
        if( Instance == null )
        {
            Instance = new ClubFixtureGetter();
        }
        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    /// <summary>
    /// data holds "end_season" (timestamp), "club_name" and "comp_fullname" (name by id) and
    /// "fixtures_data" (the fixtures); each sync replaces what was held.
    /// </summary>
    public void syncClubFixtures( JToken data )
    {
        seasonEnd = (int)data["end_season"];
        clubName = data["club_name"].ToObject<Dictionary<string, string>>();
        compFullname = data["comp_fullname"].ToObject<Dictionary<string, string>>();
        fixtures = data["fixtures_data"].ToObject<List<BaseCompetitionData.ClubFixturesData>>();
    }

    /// <summary>
    /// The held list itself, so callers that sort it sort the cache.
    /// </summary>
    public List<BaseCompetitionData.ClubFixturesData> getFixtures()
    {
        return fixtures;
    }

    public Dictionary<string, string> getClubName()
    {
        return clubName;
    }

    /// <summary>
    /// Empty for a club the fixtures do not mention.
    /// </summary>
    public string getClubName( string clubID )
    {
        string name;
        return clubName.TryGetValue( clubID, out name ) ? name : string.Empty;
    }

    public Dictionary<string, string> getCompFullname()
    {
        return compFullname;
    }

    /// <summary>
    /// Timestamp of the season's end; 0 before the first sync.
    /// </summary>
    public int getSeasonEnd()
    {
        return seasonEnd;
    }
}
