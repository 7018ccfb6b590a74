/*
 * Keeps one shared list of sponsor data. Each JSON sync replaces the list, and it is read whole or
 * searched by sponsor id.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

public class SystemSponsor
{
    private static SystemSponsor instance;
    private List<BaseSponsorData> listSponsorData;

    private SystemSponsor()
    {
        listSponsorData = new List<BaseSponsorData>();
    }

    public static SystemSponsor GetInstance()
    {
        if (instance == null)
        {
            instance = new SystemSponsor();
        }
        return instance;
    }

    public static void Destroy()
    {
        instance = null;
    }
    /// <summary>
    /// Returns the stored list itself, so a caller's changes show up in later lookups.
    /// </summary>
    public List<BaseSponsorData> GetListSponsor()
    {
        return this.listSponsorData;
    }
    public BaseSponsorData GetSponsorById(string sponsorId)
    {
        BaseSponsorData sponsor = null;
        foreach (BaseSponsorData data in listSponsorData)
        {
            // string.Compare is case-sensitive here. The first match ends the loop, and null comes
            // back when nothing matches, including before any sync.
            if (string.Compare(data.sponsorID, sponsorId) == 0)
            {
                sponsor = data;
                break;
            }
        }
        return sponsor;
    }
    public void syncSystemSponsorDataWithJSON(JToken jsondata)
    {
        listSponsorData = jsondata.ToObject<List<BaseSponsorData>>();
    }
}
