using System.Collections.Generic;

/// <summary>
/// One entry of the startup content's "sponsors" list: {"sponsorID":"...","name":"...",
/// "logo":"<texture>","background":"<texture or empty>","overlayColor":[r,g,b],"rating":3,
/// "cost":100,"fameProgress":2,"cooldown":24,"maxClaim":10,"rewards":{BaseReward}}. cost is in
/// reputation, cooldown in hours between claims, and a negative maxClaim means no limit.
/// </summary>
public class BaseSponsorData
{
	public string sponsorID;
	public string name;
	public string logo;
	public string background;
	public List<int> overlayColor;
	public int rating;
	public int cost;
	public int fameProgress;
	public int cooldown;
	public int maxClaim;
	public BaseReward rewards;
}
