using System.Collections.Generic;

/// <summary>
/// The player's own formation and lineup proposal for a club match: {"matchID":"...",
/// "timestamp":0,"formation":"4-4-2","lineup":["<user id>","", ...]}. matchID is null when the
/// player has not suggested yet; timestamp is when the suggestion was sent.
/// </summary>
public class BaseFormationSuggest : BaseFormationData
{
	public string matchID;
	public int timestamp;

	public BaseFormationSuggest() {}

	/// <summary>
	/// Copies formation and lineup as BaseFormationData does, plus the match and time.
	/// </summary>
	public BaseFormationSuggest(BaseFormationSuggest source) : base(source)
	{
		this.matchID = source.matchID;
		this.timestamp = source.timestamp;
	}

	/// <summary>
	/// The club type's default formation with every lineup slot vacant, for no match yet (empty
	/// matchID).
	/// </summary>
	public static BaseFormationSuggest GetDefault(string clubType)
	{
		BaseSystemConfig config = SystemConfig.GetInstance().config;
		BaseSystemConfig.ConfigProClub confClub = clubType.Equals(BaseClubData.CLUB_TYPE_PRO) ? config.confProClubs : config.confAmtClubs;

		BaseFormationSuggest suggest = new BaseFormationSuggest();
		suggest.matchID = string.Empty;
		suggest.timestamp = 0;
		suggest.formation = confClub.defaultFormation;
		suggest.lineup = new List<string>();
		for (int i = 0; i < confClub.numLineup; i++)
		{
			suggest.lineup.Add(string.Empty);
		}
		return suggest;
	}
}
