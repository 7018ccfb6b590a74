using System.Collections.Generic;

/// <summary>
/// One entry of the startup content's "questcitydata" list: {"cityID":"...","cityName":"...",
/// "transferCost":1000,"spotsData":{"<spot>":{"linear":["q1","q2"],"side":["q3"]}}}. The linear
/// quests of a spot are played in list order.
/// </summary>
public class BaseSystemQuestCityData
{
	public string cityID;
	public string cityName;
	public int transferCost;
	public Dictionary<string, SpotData> spotsData;

	public class SpotData
	{
		public List<string> linear;
		public List<string> side;
	}
}
