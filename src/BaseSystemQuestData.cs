using System.Collections.Generic;

/// <summary>
/// One entry of the startup content's "questdata" list: {"questID":"...","type":"...",
/// "texName":"...","minLevel":1,"costEnergy":5,"recPos":["ST"],"sceneStart":"<cutscene id>",
/// "sceneEnd":"<cutscene id>","rewards":{BaseReward},"conditions":[{"category":"...",
/// "tracking":"<subcond code>","target":3,"subcond":{"grade":3}}]}.
/// </summary>
public class BaseSystemQuestData
{
	public string questID;
	public string type;
	public string texName;
	public int minLevel;
	public int costEnergy;
	public List<string> recPos;
	public string sceneStart;
	public string sceneEnd;
	public BaseReward rewards;
	public List<QuestCondition> conditions;

	public class QuestCondition
	{
		/// <summary>
		/// The tracked action without its base, e.g. "buyshopequipments" for
		/// "premium.buyshopequipments".
		/// </summary>
		public string category;
		/// <summary>
		/// The subcondition whose filter value counts as progress instead of 1.
		/// </summary>
		public string tracking;
		public int target;
		public Dictionary<string, object> subcond;
	}
}
