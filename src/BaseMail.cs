using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// One mail: {"collID":"...","senderID":"...","custom":false,"title":"...","content":"...",
/// "timestamp":0,"expire":0,"dataList":{"club":"..."}}. A custom mail carries its own title and
/// content; otherwise content is the key of a localized title and text whose {#name} marks are
/// filled from dataList. read is kept on the device, not sent by the server.
/// </summary>
public class BaseMail
{
	public string collID;
	public string senderID;
	public bool custom;
	public string title;
	public string content;
	public int timestamp;
	public int expire;
	public Dictionary<string, JToken> dataList = new Dictionary<string, JToken>();
	public bool read;

	/// <summary>
	/// The values for the {#name} marks, each as text.
	/// </summary>
	public Dictionary<string, string> getLocalization()
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach (KeyValuePair<string, JToken> pair in dataList)
		{
			values[pair.Key] = pair.Value.ToString();
		}
		return values;
	}
}
