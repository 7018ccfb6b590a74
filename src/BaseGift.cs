using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// One gift of the user's "gifts" collection: {"collID":"...","rewardType":"custom_single",
/// "custom":false,"title":"...","content":"...","timestamp":0,"expire":0,"dataList":["..."],
/// "rewards":{BaseReward}}. A custom gift shows its own title and content; the others build them
/// from rewardType and dataList.
/// </summary>
public class BaseGift
{
	public string collID;
	public string rewardType;
	public bool custom;
	public string title;
	public string content;
	public int timestamp;
	public int expire;
	public List<JToken> dataList;
	public BaseReward rewards;
}
