/*
 * Plain record whose virtual data setter discards the JToken unless a subclass overrides it.
 */
using Newtonsoft.Json.Linq;

public class BaseCollective {
	public string collID;
	public int timestamp;
	public int expire;
	public bool custom;
	public string content;

	public string coll_id { set { collID = value; } }
	public virtual JToken data { set {} }
}
