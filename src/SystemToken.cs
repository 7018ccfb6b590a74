/*
 * Keeps the shared list of BaseSystemToken entries. Sync replaces the list from a JSON array, the
 * key methods add, remove and find entries, and lookups match on itemID.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;


public class SystemToken
{
    private static SystemToken Instance;

    private List<BaseSystemToken> listTokens;

    public SystemToken()
    {
        listTokens = new List<BaseSystemToken>();
    }

    public static SystemToken GetInstance()
    {
        if (Instance == null)
        {
            Instance = new SystemToken();
        }

        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    public void syncSystemTokensWithJSON(JToken jsondata)
    {
        listTokens = jsondata.ToObject<List<BaseSystemToken>>();
    }

    public void addKey(BaseSystemToken baseKey)
    {
        listTokens.Add(baseKey);
    }

    public void removeKey(BaseSystemToken baseKey)
    {
        listTokens.Remove(baseKey);
    }

    public void removeKeyById(string id)
    {
        // getKeyById gives null for an unknown id, and removing null changes nothing; when ids
        // repeat, only the first match is removed.
        BaseSystemToken baseKey = getKeyById(id);
        removeKey(baseKey);
    }

    public BaseSystemToken getKeyById(string id)
    {
        foreach (BaseSystemToken baseKey in listTokens)
        {
            if (baseKey.itemID == id)
            {
                return baseKey;
            }
        }
        return null;
    }
}
