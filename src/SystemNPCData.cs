/*
 * Holds the shared list of NPC records, typed as BaseUserNpc and keyed by userID. Sync rebuilds
 * the list from a JSON array, and add and remove edit it afterwards.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SystemNPCData
{
	private static SystemNPCData Instance;
	
	private List<BaseUserNpc> listSystemNPCData;
	
	public SystemNPCData ()
	{
		listSystemNPCData = new List<BaseUserNpc>();
	}
	
	public static SystemNPCData GetInstance()
	{
		if (Instance == null)
		{
			Instance = new SystemNPCData();
		}
		
		return Instance;
	}
	
	public static void Destroy()
	{
		Instance = null;
	}
	
	public void syncSystemNPCDataWithJSON(JToken jsondata)
	{	
		// Reads the array as raw tokens and converts each one separately, so the list keeps the
		// array's order.
		List<JToken> tokens = jsondata.ToObject<List<JToken>>();

		// The new list is stored before any conversion, so if one element throws, the list keeps
		// only the elements converted before it.
		listSystemNPCData = new List<BaseUserNpc>();
		
		foreach(JToken token in tokens)
		{
			BaseUserNpc baseUserNpc = token.ToObject<BaseUserNpc>();
			listSystemNPCData.Add(baseUserNpc);
		}
	}
	
	public void addSystemNPCData(BaseUserNpc baseSystemNPCData)
	{
		listSystemNPCData.Add(baseSystemNPCData);
	}
	
	public void removeSystemNPCData(BaseUserNpc baseSystemNPCData)
	{
		listSystemNPCData.Remove(baseSystemNPCData);
	}
	
	public void removeSystemNPCDataById(string id)
	{
		BaseUserNpc baseSystemNPCData = getSystemNPCDataById(id);
		removeSystemNPCData(baseSystemNPCData);
	}
	
	public BaseUserNpc getSystemNPCDataById(string id)
	{
		foreach (BaseUserNpc baseSystemNPCData in listSystemNPCData)
		{
			if (baseSystemNPCData.userID == id)
			{
				return baseSystemNPCData;
			}
		}
		return null;
	}
}
