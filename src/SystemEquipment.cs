/*
 * Keeps the shared list of equipment definitions. A sync replaces the list from a JSON array, add
 * and remove edit it afterwards, and lookups return the first entry whose itemID matches.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SystemEquipment
{
	private static SystemEquipment Instance;
	
	private List<BaseSystemEquipment> listEquipments;
	
	public SystemEquipment ()
	{
		listEquipments = new List<BaseSystemEquipment>();
	}
	
	public static SystemEquipment GetInstance()
	{
		if (Instance == null)
		{
			Instance = new SystemEquipment();
		}
		
		return Instance;
	}
	
	public static void Destroy()
	{
		Instance = null;
	}
	
	public void syncSystemEquipmentWithJSON(JToken jsondata)
	{
		listEquipments = jsondata.ToObject<List<BaseSystemEquipment>>();
	}
	
	public void addEquipment(BaseSystemEquipment baseEquipment)
	{
		listEquipments.Add(baseEquipment);
	}
	
	public void removeEquipment(BaseSystemEquipment baseEquipment)
	{
		listEquipments.Remove(baseEquipment);
	}
	
	public void removeEquipmentById(string id)
	{
		BaseSystemEquipment baseEquipment = getEquipmentById(id);
		removeEquipment(baseEquipment);
	}
	
	/// <summary>
	/// Linear scan in list order that returns null when nothing matches; removeEquipmentById passes
	/// that null to List.Remove, which then changes nothing.
	/// </summary>
	public BaseSystemEquipment getEquipmentById(string id)
	{
		foreach (BaseSystemEquipment baseEquipment in listEquipments)
		{
			if (baseEquipment.itemID == id)
			{
				return baseEquipment;
			}
		}
		return null;
	}
}
