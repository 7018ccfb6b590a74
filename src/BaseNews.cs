using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// One news item, from the user's "news" collection or confNews.newsList: {"collID":"...",
/// "newsType":"general_small","content":"...","timestamp":0,"dataList":["title","OK"]}. What
/// dataList holds, and in what order, depends on newsType.
/// </summary>
public class BaseNews
{
	public string collID;
	public string newsType;
	public string content;
	public int timestamp;
	public List<JToken> dataList;
}
