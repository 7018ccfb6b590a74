/*
 * Keeps one shared store of NPC clubs and NPC user data, each list filled from JSON by its own
 * sync method and then searched by id. Both lists stay null until their sync runs, so lookups must
 * come after that sync.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SystemMatchNPC
{
    private static SystemMatchNPC Instance;
    List<BaseClubMatch> listNPCClub;
    List<BaseUserMatchNpc> listNPCData;

    public SystemMatchNPC()
    {
        
    }

    /**
     * Lay instance cua he thong
     */
    public static SystemMatchNPC GetInstance()
    {
        if (Instance == null)
        {
            Instance = new SystemMatchNPC();
        }
        return Instance;
    }

    /**
     * Huy tất cả giá trị trong hệ thống
     */
    public static void Destroy()
    {
        Instance = null;
    }
    public BaseUserMatchNpc getNPCDataById(string npcID)
    {
        // Linear scan that returns the first entry whose userID equals npcID, or null when none
        // matches.
        foreach(BaseUserMatchNpc item in listNPCData){
            if (item.userID.Equals(npcID))
            {
                return item;
            }
        }
        return null;
    }
    public BaseClubMatch getNPCClubById(string clubID) 
    {
        foreach (BaseClubMatch item in listNPCClub)
        {
            if (item.clubID.Equals(clubID))
            {
                return item;
            }
        }
        return null;
    }
    //=============SYNC
    public void syncNPCClubWithJSON(JToken jsondata)
    {
        listNPCClub = jsondata.ToObject<List<BaseClubMatch>>();
    }
    public void syncNPCDataWithJSON(JToken jsondata) 
    {
        // Rebuilt from scratch on each sync rather than appended to.
        listNPCData = new List<BaseUserMatchNpc>();
        List<JToken> aJSonReceived = jsondata.ToObject<List<JToken>>();

        // Entries are converted one at a time so syncRecPos runs on each before it is stored.
        foreach (JToken item in aJSonReceived)
        {
            BaseUserMatchNpc itemToAdd = item.ToObject<BaseUserMatchNpc>();
            itemToAdd.syncRecPos();
            listNPCData.Add(itemToAdd);
        }
    }
}
