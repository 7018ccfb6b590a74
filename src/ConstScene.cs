/// <summary>
/// Names scenes with strings that begin with a four-digit code, and numbers a subset of screens in
/// the nested SceneID enum.
/// </summary>
public class ConstScene {

    public const string SPLASH = "0101 Splash Screen";
    public const string LOADING = "0103 Loading Screen";
    public const string CREATEAVATAR = "0104 Registration Screen";
    public const string TRANSITION = "0105 Scene Transition";
    public const string DOWNLOADING = "0106 Downloading Screen";

    /// <summary>
    /// The constants are not in code order: HOME is 0201, while CONTRACT, listed next, is 1401.
    /// </summary>
    public const string HOME = "0201 Home Screen";
    public const string CONTRACT = "1401 Contract Screen";
    public const string CLUB = "1101 Club Screen";
    public const string MATCH = "1012 Match Screen";
    public const string COMPETITION = "1201 Competition Screen";
    public const string PREVIEW = "1014 Preview Match";
    public const string PRESS_CONFERENCE = "1013 Press Conference";
	public const string FRIENDLY_MATCH = "1601 Friendly Match";
    public const string QUEST = "0501 Quest Screen";
    public const string TRAINING = "0301 Training Screen";
    public const string CHALLENGE = "0401 Challenge Screen";
    public const string CARD = "0801 Skill Card Screen";
    public const string LOTTERY = "0601 Lottery Screen";
    public const string EQUIPMENT = "0701 Equipment Screen";
    public const string CONSUMABLES = "2401 Goods Screen";
    public const string GIFTBOX = "2301 Gift Box Screen";
    public const string PREMIUM = "1901 Premiums";
    public const string SHOP_EQUIP = "1301 Shop Equipment Screen";
    public const string SIDEJOB = "1501 Sidejob Screen";
    public const string FAME = "0901 Fame Screen";
	public const string INTRO_COMICPANELS = "4001 Story Cutscene";
	public const string INTRO_LEVELUP = "4003 Introduction Level Up";
	public const string INTRO_CUTSCENE = "4004 Introduction Cutscene";


	/// <summary>
	/// Only CUSTOM and HOME are set explicitly; the rest count up by one, so TRAINING is 2 and
	/// FRIENDLY_MATCH is 21, and inserting a member shifts every later value.
	/// </summary>
	public enum SceneID{
		CUSTOM = 0,
		HOME = 1,
		TRAINING,
		CHALLENGE,
		QUEST,
		LOTTERY,
		CARD,
		PREVIEW,
		MATCH,
		CLUB,
		PREMIUM,
		EQUIPMENT,
		CONSUMABLES,
		COMPETITION,
		CONTRACT,
		GIFTBOX,
		SHOP_EQUIP,
		SIDEJOB,
		PRESS_CONFERENCE,
		/// <summary>
		/// The enum splits fame into status and leaderboard, while only a single FAME scene string
		/// exists, and CUSTOM has no scene string.
		/// </summary>
		FAME_STATUS,
		FAME_LEADERBOARD,
		FRIENDLY_MATCH,
	}
}
