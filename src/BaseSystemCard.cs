/// <summary>
/// One entry of the startup content's "cards" list: {"itemID":"...","cardNo":1,"name":"...",
/// "description":"...","element":"...","rank":0,"duration":30,"cooldown":60,"evolve":"<next
/// itemID or empty>","stats":{...},"playstyle":{...}}. duration and cooldown are the level 1
/// values, in minutes.
/// </summary>
public class BaseSystemCard
{
	public string itemID;
	public int cardNo;
	public string name;
	public string description;
	public string element;
	public int rank;
	public int duration;
	public int cooldown;
	public string evolve;
	public BaseStats stats;
	public BasePlaystyle playstyle;

	/// <summary>
	/// Each level past the first adds the rank's confSkillCards.durationInc, as a level-up does.
	/// </summary>
	public int getDurationFromLevel(int level)
	{
		BaseSystemConfig.ConfigSkillCard config = SystemConfig.GetInstance().config.confSkillCards;
		return duration + config.durationInc[rank] * (level - 1);
	}

	/// <summary>
	/// Each level past the first takes off the rank's confSkillCards.cooldownDec, as a level-up
	/// does.
	/// </summary>
	public int getCooldownFromLevel(int level)
	{
		BaseSystemConfig.ConfigSkillCard config = SystemConfig.GetInstance().config.confSkillCards;
		return cooldown - config.cooldownDec[rank] * (level - 1);
	}
}
