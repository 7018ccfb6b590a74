/*
 * Holds two shared tables read from JSON: quest definitions and per-city quest data. Each table is
 * replaced as a whole by its own sync method. Each lookup scans its list and returns the first
 * entry whose id equals the argument, or null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SystemQuest
{
    private static SystemQuest Instance;

    private List<BaseSystemQuestData> listSystemQuestData;
    private List<BaseSystemQuestCityData> listSystemQuestCityData;

    public SystemQuest()
    {
        listSystemQuestData = new List<BaseSystemQuestData>();
        listSystemQuestCityData = new List<BaseSystemQuestCityData>();
    }

    public static SystemQuest GetInstance()
    {
        if (Instance == null)
        {
            Instance = new SystemQuest();
        }

        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    public void syncSystemQuestDataWithJSON(JToken jsondata)
    {
        listSystemQuestData = jsondata.ToObject<List<BaseSystemQuestData>>();
    }

    public void syncSystemQuestCityDataWithJSON(JToken jsondata)
    {
        listSystemQuestCityData = jsondata.ToObject<List<BaseSystemQuestCityData>>();
    }

    public BaseSystemQuestData getSystemQuestDataById(string questID)
    {
        foreach (BaseSystemQuestData questData in listSystemQuestData)
        {
            // Equals is called on the stored id, so an entry with a null questID throws once the
            // scan reaches it; a null argument simply matches nothing.
            if (questData.questID.Equals(questID))
            {
                return questData;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the stored list itself, so a caller's changes show up in later lookups until the
    /// next sync replaces the list.
    /// </summary>
    public List<BaseSystemQuestCityData> getSystemQuestCityData()
    {
        return listSystemQuestCityData;
    }

    public BaseSystemQuestCityData getSystemQuestCityDataById(string cityID)
    {        
        foreach (BaseSystemQuestCityData cityData in listSystemQuestCityData)
        {
            if (cityData.cityID.Equals(cityID))
            {
                return cityData;
            }
        }
        return null;
    }
}
