/*
 * Keeps a lazily created, shared list of consumable definitions. The list is replaced as a whole
 * from JSON and can then be edited item by item. Lookups scan it in order and match on itemID.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SystemConsumable
{
	private static SystemConsumable Instance;
	
	private List<BaseSystemConsumable> listConsumables;
	
	public SystemConsumable ()
	{
		listConsumables = new List<BaseSystemConsumable>();
	}
	
	public static SystemConsumable GetInstance()
	{
		if (Instance == null)
		{
			Instance = new SystemConsumable();
		}
		
		return Instance;
	}
	
	public static void Destroy()
	{
		Instance = null;
	}
	
	public void syncSystemConsumableWithJSON(JToken jsondata)
	{
		// Assigns a new list instead of filling the old one, so later adds go into the
		// deserialized list.
		listConsumables = jsondata.ToObject<List<BaseSystemConsumable>>();
	}
	
	public void addConsumable(BaseSystemConsumable baseConsumable)
	{
		listConsumables.Add(baseConsumable);
	}
	
	public void removeConsumable(BaseSystemConsumable baseConsumable)
	{
		listConsumables.Remove(baseConsumable);
	}
	
	/// <summary>
	/// An unknown id gives null, and removing null leaves the list unchanged; when ids repeat, only
	/// the first match is removed.
	/// </summary>
	public void removeConsumableById(string id)
	{
		BaseSystemConsumable baseConsumable = getConsumableById(id);
		removeConsumable(baseConsumable);
	}
	
	public BaseSystemConsumable getConsumableById(string id)
	{
		foreach (BaseSystemConsumable baseConsumable in listConsumables)
		{
			if (baseConsumable.itemID == id)
			{
				return baseConsumable;
			}
		}
		return null;
	}
}
