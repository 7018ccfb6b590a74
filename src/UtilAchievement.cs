/// <summary>
/// Forwards achievement updates to the platform manager.
/// </summary>
public class UtilAchievement
{
	/// <summary>
	/// Set once the platform's achievement list has been loaded and adjusted; Reset clears it so
	/// the next full sync loads it again.
	/// </summary>
	public static bool IsAchievementsLoaded;

	public static void Reset()
	{
		IsAchievementsLoaded = false;
	}

	public static void UpdateAchievement(string achievementId)
	{
		PlatformManager.GetInstance().updateAchievement(achievementId);
	}
}
