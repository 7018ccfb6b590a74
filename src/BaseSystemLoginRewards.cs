using System.Collections.Generic;

/// <summary>
/// The startup content's "loginrewardsdata": {"slotRewards":[{"rwdType":"cash","bonusPerGen":0.1,
/// "reward":{BaseReward}}, ...]}, one entry per slot of the daily login grid.
/// </summary>
public class BaseSystemLoginRewards
{
	public List<RewardsInfo> slotRewards = new List<RewardsInfo>();

	public class RewardsInfo
	{
		/// <summary>
		/// One of the UtilReward TYPE_ values; it names the field of reward the slot shows.
		/// </summary>
		public string rwdType;
		public float bonusPerGen;
		public BaseReward reward;
	}
}
