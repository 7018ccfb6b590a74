/*
 * Holds the card definitions as a lazy singleton: syncSystemCardWithJSON swaps in a whole new
 * list, and getCardById scans it in order, returning the first card whose itemID matches, or null
 * when none does or nothing was synced.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SystemCard
{
	private static SystemCard Instance;
	
	private List<BaseSystemCard> listCards;
	
	public SystemCard ()
	{
		listCards = new List<BaseSystemCard>();
	}
	
	public static SystemCard GetInstance()
	{
		if (Instance == null)
		{
			Instance = new SystemCard();
		}
		
		return Instance;
	}
	
	public static void Destroy()
	{
		Instance = null;
	}
	
	/// <summary>
	/// Replaces the whole list with the startup content's "cards".
	/// </summary>
	public void syncSystemCardWithJSON(JToken jsondata)
	{
		listCards = jsondata.ToObject<List<BaseSystemCard>>();
	}
	
	public BaseSystemCard getCardById(string id)
	{
		foreach (BaseSystemCard baseCard in listCards)
		{
			if (baseCard.itemID == id)
			{
				return baseCard;
			}
		}
		return null;
	}
}
