/*
 * Stores cutscene definitions built from a JSON array and looks them up by cutsceneId, returning
 * the first match or null.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SystemCutsceneData
{
	private static SystemCutsceneData Instance;

	private List<BaseSystemCutscene> listSystemCutscene;
	
	public SystemCutsceneData()
	{
		listSystemCutscene = new List<BaseSystemCutscene>();
	}
	
	public static SystemCutsceneData GetInstance()
	{
		if (Instance == null)
		{
			Instance = new SystemCutsceneData();
		}
		
		return Instance;
	}
	
	public static void Destroy()
	{
		Instance = null;
	}
	
	public void syncSystemCutsceneWithJSON( JToken jsondata )
	{
		listSystemCutscene.Clear();
		// Each array element is cast to JObject, so a non-object element throws partway through,
		// after the list has already been cleared.
		foreach (JObject data in jsondata)
		{
			listSystemCutscene.Add(new BaseSystemCutscene(data));
		}
	}
	
	public BaseSystemCutscene getSystemCutsceneById(string id)
	{
		foreach (BaseSystemCutscene cutsceneData in listSystemCutscene)
		{
			if (cutsceneData.cutsceneId == id)
			{
				return cutsceneData;
			}
		}
		return null;
	}
}
