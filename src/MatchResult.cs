/// <summary>
/// The user's performance in a match and the rewards it earned, shown by the performance and win
/// bonus popups.
/// </summary>
public class MatchResult
{
	public int goalCount;
	public int assistCount;
	public int tackleCount;
	public int saveCount;
	public double rating;
	public bool cleanSheet;
	public bool mom;

	public int cashGoal;
	public int cashAssist;
	public int cashTackle;
	public int cashSave;
	public int cashRating;
	public int cashCSheet;
	public int cashMom;

	public int cashTotal;
	public int expTotal;
	public int fameTotal;
}
