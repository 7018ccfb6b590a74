/// <summary>
/// The platform achievement ids the game updates, by name.
/// </summary>
public class ConfigAchievement
{
	public class Achievements
	{
		// Progress-based ones, recomputed from the player's club, level and generation by the
		// platform manager.
		public const string WELCOME_TO_PRO_LIFE = "CgkI-PGv3PANEAIQAQ";
		public const string DECENT_PLAYER = "CgkI-PGv3PANEAIQAg";
		public const string THE_NEW_LEGACY = "CgkI-PGv3PANEAIQBQ";
		public const string DESCENDANT_OF_THE_STAR = "CgkI-PGv3PANEAIQBg";

		// Unlocked directly.
		public const string NEW_KID_ON_THE_BLOCK = "CgkI-PGv3PANEAIQAw";
		public const string COME_BACK_MISTER = "CgkI-PGv3PANEAIQBA";
		public const string ASSISTANT_MANAGER = "CgkI-PGv3PANEAIQBw";
		public const string NEW_STAR_ON_THE_RISE = "CgkI-PGv3PANEAIQCA";
		public const string THE_FORTUNE_BOY = "CgkI-PGv3PANEAIQCQ";
		public const string SHOPPING_SPREE = "CgkI-PGv3PANEAIQCg";
		public const string POWER_UP = "CgkI-PGv3PANEAIQCw";
	}
}
