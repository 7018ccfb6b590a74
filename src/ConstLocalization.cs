/// <summary>
/// Holds compile-time string constants, each a fixed text key that mostly reads as a four-digit
/// group code, a section label, " - " and an item label, as in "0000 General - Level". There are no
/// methods, fields or state, only public const strings, which C# makes implicitly static and copies
/// into every calling assembly at compile time, so a changed value reaches dependants only after
/// they are rebuilt. Some values carry composite-format placeholders such as {0} and {1} that a
/// caller must fill, for example with string.Format, before the text is complete.
/// </summary>
public class ConstLocalization
{
	/// <summary>
	/// This key shares the group code of the GENERAL_ entries that follow but uses its own section
	/// text; the constant's name and its value are independent, so renaming one never changes the
	/// other.
	/// </summary>
	public const string GAME_TIMEZONE = "0000 Game - Timezone";

	/// <summary>
	/// The two separator keys differ only in the words Group and Decimal; any edit to spacing, case
	/// or hyphens yields a new string, which an ordinal string comparison in .NET would treat as a
	/// different key.
	/// </summary>
	public const string GENERAL_GROUP_SEPARATOR = "0000 General - Group Separator";

	public const string GENERAL_DECIMAL_SEPARATOR = "0000 General - Decimal Separator";

	public const string GENERAL_LEVEL = "0000 General - Level";

	/// <summary>
	/// GENERAL_GENERATION2 differs from this value only by a trailing " 2"; that digit is literal
	/// text in the item label, not a placeholder, so nothing is substituted into it.
	/// </summary>
	public const string GENERAL_GENERATION = "0000 General - Generation";

	public const string GENERAL_GENERATION2 = "0000 General - Generation 2";

	/// <summary>
	/// The name runs LEVELGEN together while the value reads "Level Gen" with a space; code that
	/// builds or compares keys must use the value, not a spelling derived from the name.
	/// </summary>
	public const string GENERAL_LEVELGEN = "0000 General - Level Gen";

	public const string GENERAL_FULLNAME = "0000 General - Full Name";

	public const string GENERAL_SHORTNAME = "0000 General - Short Name";

	public const string GENERAL_CONDITION = "0000 General - Condition";

	public const string GENERAL_TIMELEFT = "0000 General - Time Left";

	public const string GENERAL_VALUELIMIT = "0000 General - Value Limit";

	public const string GENERAL_INCREASE = "0000 General - Increase";

	public const string GENERAL_DECREASE = "0000 General - Decrease";

	public const string GENERAL_NONE = "0000 General - None";

	public const string GENERAL_PERCENT = "0000 General - Percent";

	public const string GENERAL_RANGE = "0000 General - Range";

	public const string GENERAL_SCORE = "0000 General - Score";

	public const string GENERAL_STAT = "0000 General - Stat";

	public const string GENERAL_SEPARATOR = "0000 General - Separator";

	/// <summary>
	/// As with the generation pair, GENERAL_NUMBER2 appends a literal " 2" to this value, and the
	/// two constants hold two separate, fixed keys.
	/// </summary>
	public const string GENERAL_NUMBER = "0000 General - Number";

	public const string GENERAL_NUMBER2 = "0000 General - Number 2";

	public const string GENERAL_QUOTE = "0000 General - Quote";

	public const string GENERAL_QUANTITY = "0000 General - Quantity";

	/// <summary>
	/// Four ordinal-suffix keys follow, one each for st, nd, rd and th; each value holds only the
	/// fixed suffix label, and this class leaves choosing among them to its callers.
	/// </summary>
	public const string GENERAL_SUFFIX_ST = "0000 General - Suffix st";

	public const string GENERAL_SUFFIX_ND = "0000 General - Suffix nd";

	public const string GENERAL_SUFFIX_RD = "0000 General - Suffix rd";

	public const string GENERAL_SUFFIX_TH = "0000 General - Suffix th";

	/// <summary>
	/// First value with a placeholder: string.Format(SKILL_NAME, 7) gives "0000 Skill - 7", the
	/// argument replacing the whole item label; calling string.Format with no arguments throws
	/// FormatException because index 0 has no match.
	/// </summary>
	public const string SKILL_NAME = "0000 Skill - {0}";

	public const string SKILL_SHOWEFFECT = "0000 Skill - Show Effect";

	/// <summary>
	/// The placeholder follows the word "Grade " inside the item label, so string.Format with 3
	/// gives "0000 Equipment - Grade 3".
	/// </summary>
	public const string EQUIPMENT_GRADE = "0000 Equipment - Grade {0}";

	public const string EQUIPMENT_SHOWGRADE = "0000 Equipment - Show Grade";

	/// <summary>
	/// Two placeholders separated only by a space and with no " - " separator; string.Format with
	/// "A" and "B" gives "0000 Playstyle A B", and passing just one argument throws FormatException
	/// because index 1 is unmatched.
	/// </summary>
	public const string PLAYSTYLE_NAME = "0000 Playstyle {0} {1}";

	public const string VERSION_INFO = "0000 Version - Info";

	public const string ERROR_TITLE = "0000 Error - Title";

	public const string ERROR_INFO = "0000 Error - Info";

	public const string ERROR_DISK_FULL = "0000 Error - Disk Full";

	public const string ERROR_LOADER_RETRY = "0000 Error - Loader Retry";

	public const string ERROR_CASH = "0000 Error - Cash";

	/// <summary>
	/// The name shortens the wording, but the value spells out "Verify Signature"; the value is
	/// what is stored and compared.
	/// </summary>
	public const string ERROR_VERIFY_SIG = "0000 Error - Verify Signature";

	public const string NOTICE_TITLE = "0000 Notice - Title";

	public const string NOTICE_LIMITED_TIME = "0000 Notice - Limited Time";

	public const string RELOGIN_TITLE = "0000 Relogin - Title";

	public const string RELOGIN_INFO = "0000 Relogin - Info";

	/// <summary>
	/// From here through CONFIRM_TITLE_WARNING the values share the "0000 Confirmation - " section
	/// text, so that grouping lives in the values themselves rather than in the CONFIRM_ name
	/// prefix.
	/// </summary>
	public const string CONFIRM_YES = "0000 Confirmation - Yes";

	public const string CONFIRM_NO = "0000 Confirmation - No";

	public const string CONFIRM_DONE = "0000 Confirmation - Done";

	public const string CONFIRM_CLOSE = "0000 Confirmation - Close";

	public const string CONFIRM_OK = "0000 Confirmation - OK";

	public const string CONFIRM_CANCEL = "0000 Confirmation - Cancel";

	public const string CONFIRM_ACCEPT = "0000 Confirmation - Accept";

	public const string CONFIRM_UPDATE = "0000 Confirmation - Update";

	public const string CONFIRM_RETRY = "0000 Confirmation - Retry";

	public const string CONFIRM_TITLE = "0000 Confirmation - Title";

	public const string CONFIRM_RELOGIN = "0000 Confirmation - Relogin";

	public const string CONFIRM_TITLE_SUCCESS = "0000 Confirmation - Title Success";

	public const string CONFIRM_TITLE_WARNING = "0000 Confirmation - Title Warning";

	/// <summary>
	/// These four CONFIRM_ keys use the section texts "App Maintenance" and "New Version Popup"
	/// with a Title and Message item each, so their values do not start with "0000 Confirmation"
	/// despite the shared name prefix.
	/// </summary>
	public const string CONFIRM_TITLE_MAINTENANCE = "0000 App Maintenance - Title";

	public const string CONFIRM_TITLE_NEW_VERSION = "0000 New Version Popup - Title";

	public const string CONFIRM_INFO_MAINTENANCE = "0000 App Maintenance - Message";

	public const string CONFIRM_INFO_NEW_VERSION = "0000 New Version Popup - Message";

	public const string CONFIRM_INFO_MEMORY_UNDER = "0000 Confirmation - Info Memory Under";

	/// <summary>
	/// The name contains INFO, yet the value's item label is "Title Congrats"; it sits under the
	/// Confirmation section like its neighbours.
	/// </summary>
	public const string CONFIRM_INFO_TITLE_CONGRATS = "0000 Confirmation - Title Congrats";

	/// <summary>
	/// These sort keys put " - " straight after the code with no section label and write the rest
	/// in upper case; the mixed-case sort keys further down, such as CARD_SORT_LEVEL, are therefore
	/// different strings even where the words match.
	/// </summary>
	public const string SORT_GRADE = "0000 - SORT GRADE";

	public const string SORT_LEVEL = "0000 - SORT LEVEL";

	public const string SORT_SLOT = "0000 - SORT SLOT";

	public const string SORT_NAME = "0000 - SORT NAME";

	/// <summary>
	/// INJURY_INFO has no " - " separator at all, while the two keys after it append a placeholder
	/// after a space, so INJURY_STATE filled with 2 gives "0000 Injury State 2".
	/// </summary>
	public const string INJURY_INFO = "0000 Injury Info";

	public const string INJURY_STATE = "0000 Injury State {0}";

	public const string INJURY_TYPE = "0000 Injury Type {0}";

	/// <summary>
	/// The COST_ keys use the section text "General Cost"; the two COST_ACTION_ values and the
	/// resource keys after them differ only in their item labels.
	/// </summary>
	public const string COST_TITLE = "0000 General Cost - Title";

	public const string COST_ACTION_ADD_GOLD = "0000 General Cost - Action Add Gold";

	public const string COST_ACTION_REFILL = "0000 General Cost - Action Refill";

	public const string COST_CASH = "0000 General Cost - Cash";

	public const string COST_GOLD = "0000 General Cost - Gold";

	public const string COST_ENERGY = "0000 General Cost - Energy";

	public const string COST_CONDITION = "0000 General Cost - Condition";

	public const string COST_TRAINING_POINT = "0000 General Cost - Training Point";

	public const string COST_TOKEN = "0000 General Cost - Token";

	public const string COST_FAME = "0000 General Cost - Fame";

	public const string COST_FAME_LEVEL = "0000 General Cost - Fame Level";

	public const string DAILY_START = "0000 Daily - Start";

	public const string DAILY_STOP = "0000 Daily - Stop";

	public const string DAILY_TITLE = "0000 Daily - Title";

	/// <summary>
	/// The placeholder is the entire item label, so string.Format with "Shop" gives "0000 Unlock
	/// Desc - Shop".
	/// </summary>
	public const string UNLOCK_DESC = "0000 Unlock Desc - {0}";

	/// <summary>
	/// The item label is lower case with an underscore right before the placeholder, so 1 gives
	/// "0000 Popup Spirit - tier_1"; SPIRIT_BONUS_STATS below is also lower case.
	/// </summary>
	public const string SPIRIT_TIER_BASEINFO = "0000 Popup Spirit - tier_{0}";

	public const string SPIRIT_BONUS_STATS = "0000 Popup Spirit - bonus stats";

	public const string COMPACT_NOCLUB = "0000 Compact - No Club";

	public const string COMPACT_JOINCLUB = "0000 Compact - Join Club";

	/// <summary>
	/// No group code here; the two placeholders sit between hyphens, so string.Format with "a" and
	/// "b" gives "Cutscene - a - b - Title", and CUTSCENE_TEXT takes the same pair to end in "Text"
	/// instead.
	/// </summary>
	public const string CUTSCENE_TITLE = "Cutscene - {0} - {1} - Title";

	public const string CUTSCENE_TEXT = "Cutscene - {0} - {1} - Text";

	public const string TODO_HEADER_ROUTINE = "0000 ToDo - Header Routine";

	public const string TODO_HEADER_MATCH = "0000 ToDo - Header Match";

	public const string TODO_HEADER_QUEST = "0000 ToDo - Header Quest";

	public const string TODO_HEADER_COUNT = "0000 ToDo - Header Count";

	public const string TODO_HEADER_NONE = "0000 ToDo - Header None";

	public const string TODO_MATCHLIVE_TITLE = "0000 ToDo - Match Live Title";

	public const string TODO_MATCHLIVE_NEXT = "0000 ToDo - Match Live Next";

	public const string TODO_MATCHLIVE_DELAYED = "0000 ToDo - Match Live Delayed";

	public const string TODO_MATCHLIVE_START = "0000 ToDo - Match Live Start";

	public const string TODO_MATCHLIVE_END = "0000 ToDo - Match Live End";

	public const string TODO_MATCHLIVE_WATCH = "0000 ToDo - Match Live Watch";

	public const string TODO_MATCHLIVE_FIXTURES = "0000 ToDo - Match Live Fixtures";

	public const string TODO_QUEST_START = "0000 ToDo - Quest Start";

	public const string TODO_QUEST_END = "0000 ToDo - Quest End";

	public const string TODO_QUEST_LINEAR = "0000 ToDo - Quest Linear";

	public const string TODO_QUEST_SIDE = "0000 ToDo - Quest Side";

	public const string TODO_QUEST_DETAILS = "0000 ToDo - Quest Details";

	/// <summary>
	/// The name ends in PROGRESS, while the value's item label is "Routine Status Progress".
	/// </summary>
	public const string TODO_ROUTINE_PROGRESS = "0000 ToDo - Routine Status Progress";

	/// <summary>
	/// The REWARDS_ keys share the "0000 Rewards - " section; each item label is fixed text with no
	/// placeholder.
	/// </summary>
	public const string REWARDS_FAME = "0000 Rewards - Fame";

	public const string REWARDS_EXP = "0000 Rewards - Exp";

	public const string REWARDS_CASH = "0000 Rewards - Cash";

	public const string REWARDS_GOLD = "0000 Rewards - Gold";

	public const string REWARDS_FROM_WOLFGANG = "0000 Rewards - Present from Wolfgang";

	/// <summary>
	/// The GUIDING_ keys from here through GUIDING_CHALLENGE_DAMAGED fall into runs sharing a
	/// middle phrase (Quest First, Club Suggest, Club Watch Match, Training, Sign Contract, Cards,
	/// Challenge), each with a fixed item label.
	/// </summary>
	public const string GUIDING_QUEST_FIRST_HOME = "0000 Guiding - Quest First Home";

	public const string GUIDING_QUEST_FIRST_CITY = "0000 Guiding - Quest First City";

	public const string GUIDING_QUEST_FIRST_DETAIL = "0000 Guiding - Quest First Detail";

	public const string GUIDING_CLUB_SUGGEST_ACCESS = "0000 Guiding - Club Suggest Access";

	public const string GUIDING_CLUB_SUGGEST_DRAG_JERSEY = "0000 Guiding - Club Suggest Drag Jersey";

	public const string GUIDING_CLUB_SUGGEST_SUBMIT = "0000 Guiding - Club Suggest Submit";

	public const string GUIDING_CLUB_WATCHMATCH_ACCESS = "0000 Guiding - Club Watch Match Access";

	public const string GUIDING_CLUB_WATCHMATCH_DO = "0000 Guiding - Club Watch Match Do";

	public const string GUIDING_TRAINING_SELECT = "0000 Guiding - Training Select";

	public const string GUIDING_TRAINING_DO = "0000 Guiding - Training Do";

	public const string GUIDING_TRAINING_WORKLOAD = "0000 Guiding - Training Workload";

	/// <summary>
	/// The name says CONTRACT, but each of these three values reads "Sign Contract" followed by the
	/// step label.
	/// </summary>
	public const string GUIDING_CONTRACT_OFFERLIST = "0000 Guiding - Sign Contract Offer List";

	public const string GUIDING_CONTRACT_NEGOTIATION = "0000 Guiding - Sign Contract Negotiation";

	public const string GUIDING_CONTRACT_FINALIZE = "0000 Guiding - Sign Contract Finalize";

	/// <summary>
	/// The name orders the words MATCH then HOME, while the value reads "Home Match".
	/// </summary>
	public const string GUIDING_MATCH_HOME = "0000 Guiding - Home Match";

	public const string GUIDING_CARDS_LIST = "0000 Guiding - Cards List";

	public const string GUIDING_CARDS_ACTIVATE = "0000 Guiding - Cards Activate";

	public const string GUIDING_CARDS_ACTIVE = "0000 Guiding - Cards Active";

	public const string GUIDING_CHALLENGE_PREVIEW = "0000 Guiding - Challenge Preview";

	public const string GUIDING_CHALLENGE_ACTION = "0000 Guiding - Challenge Action";

	public const string GUIDING_CHALLENGE_DAMAGED = "0000 Guiding - Challenge Damaged";

	/// <summary>
	/// INTRO_GOALS fills its whole item label from the placeholder, so 2 gives "0000 Intro Goals -
	/// 2"; the complete keys after it use the separate section text "Intro Goals Complete".
	/// </summary>
	public const string INTRO_GOALS = "0000 Intro Goals - {0}";

	public const string INTRO_GOALS_INFO = "0000 Intro Goals - Info";

	public const string INTRO_GOALS_LEVEL = "0000 Intro Goals - Level";

	public const string INTRO_GOALS_COMPLETE_TITLE = "0000 Intro Goals Complete - Title";

	public const string INTRO_GOALS_COMPLETE_DESC = "0000 Intro Goals Complete - Description";

	/// <summary>
	/// The first four MAIL_ keys keep the usual code-and-section form, and MAIL_SENDER_CONTENT adds
	/// a placeholder after "Sender ", so 4 gives "0000 Mail - Sender 4".
	/// </summary>
	public const string MAIL_TITLE_CODE = "0000 Mail - Title Code";

	public const string MAIL_SENDER_CODE = "0000 Mail - Sender Code";

	public const string MAIL_SENDER_CONTENT = "0000 Mail - Sender {0}";

	public const string MAIL_UNREAD = "0000 Mail - Unread";

	/// <summary>
	/// MAIL_TITLE_CONTENT and MAIL_CONTENT drop both the group code and the " - " separator, so 5
	/// gives "MailTitle 5" and "MailContent 5" respectively.
	/// </summary>
	public const string MAIL_TITLE_CONTENT = "MailTitle {0}";

	public const string MAIL_CONTENT = "MailContent {0}";

	/// <summary>
	/// The placeholder sits in the middle, so 12 gives "Item - 12 - Name"; ITEMS_DESCRIPTION ends
	/// in "Desc", not "Description".
	/// </summary>
	public const string ITEMS_NAME = "Item - {0} - Name";

	public const string ITEMS_DESCRIPTION = "Item - {0} - Desc";

	/// <summary>
	/// The quest keys have no group code and put the placeholder second, so the same argument
	/// serves title and description: 4 gives "Quest - 4 - Title" and "Quest - 4 - Desc".
	/// </summary>
	public const string QUEST_TITLE = "Quest - {0} - Title";

	public const string QUEST_DESC = "Quest - {0} - Desc";

	/// <summary>
	/// QUEST_TASK needs two arguments; string.Format with 4 and 2 gives "Quest - 4 - Task 2",
	/// matching the first argument of QUEST_TITLE and QUEST_DESC.
	/// </summary>
	public const string QUEST_TASK = "Quest - {0} - Task {1}";

	/// <summary>
	/// The routine keys follow the same shape as the quest keys, with the placeholder between
	/// "Routine - " and the item label.
	/// </summary>
	public const string ROUTINE_TITLE = "Routine - {0} - Title";

	public const string ROUTINE_SUBTITLE = "Routine - {0} - Subtitle";

	public const string NEWS_MOM = "0000 News Generic - MOM";

	public const string NEWS_TITLE = "0000 News Generic - Title";

	/// <summary>
	/// NEWS_TITLE2 appends "2" with no space, unlike GENERAL_GENERATION2, which uses " 2"; the two
	/// suffix styles are not interchangeable.
	/// </summary>
	public const string NEWS_TITLE2 = "0000 News Generic - Title2";

	public const string NEWS_COMP_STATE = "0000 News Comp - State";

	public const string NEWS_COMP_CLUB = "0000 News Comp - Club";

	public const string NEWS_CUPCHAMP_MAINTITLE = "0000 News Cup Champions - Main Title";

	public const string NEWS_CUPCHAMP_RESULT = "0000 News Cup Champions - Result";

	public const string NEWS_CUPGNRL_TITLE = "0000 News Cup General - Title";

	/// <summary>
	/// The name ends in SCOREW, while the value spells out "Score Winners"; NEWS_CUPGNRL_SCORE two
	/// lines down is a separate key.
	/// </summary>
	public const string NEWS_CUPGNRL_SCOREW = "0000 News Cup General - Score Winners";

	public const string NEWS_CUPGNRL_PENALTY = "0000 News Cup General - Penalty";

	public const string NEWS_CUPGNRL_DEFAULT = "0000 News Cup General - Default";

	public const string NEWS_CUPGNRL_SCORE = "0000 News Cup General - Score";

	/// <summary>
	/// The placeholder follows "Content ", so 3 gives "0000 News League - Content 3".
	/// </summary>
	public const string NEWS_LEAGUE_CONTENT = "0000 News League - Content {0}";

	/// <summary>
	/// The season-end keys use the section text "News End", not "Season End"; NEWS_SEASONEND_TOP
	/// fills its placeholder after "Top ", so 3 gives "0000 News End - Top 3".
	/// </summary>
	public const string NEWS_SEASONEND_WIN = "0000 News End - Win";

	public const string NEWS_SEASONEND_DRAW = "0000 News End - Draw";

	public const string NEWS_SEASONEND_LOSE = "0000 News End - Lose";

	public const string NEWS_SEASONEND_PTS = "0000 News End - Points";

	public const string NEWS_SEASONEND_TOP = "0000 News End - Top {0}";

	/// <summary>
	/// The season-start keys use the section text "News Start", and the PART name stands for the
	/// item label "Participant".
	/// </summary>
	public const string NEWS_SEASONSTART_LOWER = "0000 News Start - Lower";

	public const string NEWS_SEASONSTART_PLACE = "0000 News Start - Place";

	public const string NEWS_SEASONSTART_PART = "0000 News Start - Participant";

	/// <summary>
	/// The PROFILE_ keys use the code "0001" and have no section or " - " separator, just the code
	/// followed by a phrase.
	/// </summary>
	public const string PROFILE_MATCH_BAN = "0001 Match Ban";

	public const string PROFILE_MAX_CONDITION = "0001 Max Condition";

	public const string PROFILE_HOSPITALIZED = "0001 Hospitalized";

	public const string PROFILE_RECOVER_TIME = "0001 Recover In";

	/// <summary>
	/// The LEVELUP_ keys use code "0008" and the REGEN_ keys further down use "0009"; both use the
	/// section word "Intro", so the differing codes are what keep their values distinct.
	/// </summary>
	public const string LEVELUP_STATS = "0008 Intro - Label Stats";

	public const string LEVELUP_TRAINPOINT = "0008 Intro - Label Training Point";

	public const string LEVELUP_STAMINA = "0008 Intro - Label Stamina";

	/// <summary>
	/// The placeholder follows "Title ", so 2 gives "0000 Fame - Title 2"; FAMEUP_DESC has no
	/// placeholder.
	/// </summary>
	public const string FAMEUP_TITLE = "0000 Fame - Title {0}";

	public const string FAMEUP_DESC = "0000 Fame - Description";

	public const string REGEN_LEVEL = "0009 Intro - Label Level";

	public const string REGEN_ERROR_LEVEL = "0009 Error - Level";

	/// <summary>
	/// The loading keys mix two sections under code "0101", "Title" and "Info", and the BGM and
	/// restore keys further down switch to code "0103" with no section.
	/// </summary>
	public const string LOADING_TITLE_INFO_PREPARING = "0101 Title - Info Preparing";

	public const string LOADING_TITLE_INFO_CONNECT_ACCOUNT = "0101 Title - Info Connect Account";

	public const string LOADING_TITLE_INFO_REGISTER_PUSHNOTIF = "0101 Title - Info Register Push Notif";

	public const string LOADING_TITLE_INFO_INIT_BILLING = "0101 Title - Info Init Billing";

	public const string LOADING_TITLE_TAP_TO_START = "0101 Title - Tap To Start";

	public const string LOADING_STARTUPCONTENT = "0101 Info - Startup Content";

	public const string LOADING_LOGIN = "0101 Info - Login";

	public const string LOADING_USERDATA = "0101 Info - User Data";

	public const string LOADING_FINISHED = "0101 Info - Finished";

	public const string LOADING_MAINTENANCE = "0101 Info - Maintenance";

	public const string LOADING_OUTDATED = "0101 Info - Outdated";

	public const string LOADING_BGM_ON = "0103 Bgm On";

	public const string LOADING_BGM_OFF = "0103 Bgm Off";

	public const string LOADING_RESTORE_ACCOUNT = "0103 Restore Account";

	/// <summary>
	/// The options and restore keys use code "0102" although they sit between "0101" and "0103"
	/// entries; the order of the constants here does not follow their codes.
	/// </summary>
	public const string OPTIONS_CONTACTUS = "0102 Options - Contact Us";

	public const string RESTOREDATA_INFOSUCCESS = "0102 Restore Data - Info Success";

	public const string RESTORECODE_INFONOTVALID = "0102 Restore Code - Info Not Valid";

	/// <summary>
	/// The four positions each have a "Label" key and a matching "Desc" key with the same position
	/// word, so position text and description are always addressed as a pair.
	/// </summary>
	public const string REGIS_GOALKEEPER = "0104 Position - Label Goalkeeper";

	public const string REGIS_DEFENDER = "0104 Position - Label Defender";

	public const string REGIS_MIDFIELDER = "0104 Position - Label Midfielder";

	public const string REGIS_STRIKER = "0104 Position - Label Striker";

	public const string REGIS_GOALKEEPER_DESC = "0104 Position - Desc Goalkeeper";

	public const string REGIS_DEFENDER_DESC = "0104 Position - Desc Defender";

	public const string REGIS_MIDFIELDER_DESC = "0104 Position - Desc Midfielder";

	public const string REGIS_STRIKER_DESC = "0104 Position - Desc Striker";

	public const string REGIS_NEXT = "0104 Footer - Next";

	public const string REGIS_COMPLETE = "0104 Footer - Complete";

	public const string REGIS_ERROR_NAME = "0104 Error - Name Registered";

	/// <summary>
	/// The DOWNLOADING_ keys use code "0106"; DOWNLOADING_TIPS takes a placeholder after "Tips ",
	/// so 1 gives "0106 Downloading - Tips 1".
	/// </summary>
	public const string DOWNLOADING_FILE_NOT_FOUND = "0106 Downloading - File Not Found";

	public const string DOWNLOADING_SIZE = "0106 Downloading - Size";

	public const string DOWNLOADING_EXTRACT = "0106 Downloading - Extract";

	public const string DOWNLOADING_COMPLETE = "0106 Downloading - Complete";

	public const string DOWNLOADING_TIPS = "0106 Downloading - Tips {0}";

	/// <summary>
	/// The whole item label after "Menu - " comes from the placeholder, so "Shop" gives "0201 Menu
	/// - Shop".
	/// </summary>
	public const string HOME_MENU = "0201 Menu - {0}";

	public const string HOME_HEADER_LEVEL_MAX = "0201 Header - Level Max";

	public const string HOME_FAME_NEXT = "0201 Fame - Next";

	public const string HOME_COMP_RANK_MAX = "0201 Comp - Rank Max";

	public const string HOME_CUP_OUT = "0201 Comp Cup - Out";

	public const string HOME_CUP_GROUP = "0201 Comp Cup - Group";

	public const string HOME_CUP_FINAL = "0201 Comp Cup - Final";

	/// <summary>
	/// Two section texts appear here, "Match Desc" and "Match Desc2", the second with no space
	/// before its digit.
	/// </summary>
	public const string HOME_MATCHDESC_NEXTMATCH = "0201 Match Desc - Next Match";

	public const string HOME_MATCHDESC_PREPARATION = "0201 Match Desc - Preparation";

	public const string HOME_MATCHDESC_BUSLEAVE = "0201 Match Desc - Bus Leave";

	public const string HOME_MATCHDESC_KICKOFF = "0201 Match Desc - Kick Off";

	public const string HOME_MATCHDESC_POSTPONED = "0201 Match Desc - Postponed";

	public const string HOME_MATCHDESC_PREPARING = "0201 Match Desc - Preparing";

	public const string HOME_MATCHDESC2_NEXTSEASONTIME = "0201 Match Desc2 - Next Season Time";

	public const string HOME_MATCHDESC2_WAIT = "0201 Match Desc2 - Wait";

	/// <summary>
	/// The two refill keys differ in section text: the info-at-max key uses "Popup Refill
	/// Condition", while the confirm key uses "Popup Refill".
	/// </summary>
	public const string HOME_POPUP_REFILL_INFO_CONFIRM = "0201 Popup Refill - Info Confirm";

	public const string HOME_POPUP_REFILL_INFO_AT_MAX = "0201 Popup Refill Condition - Info At Max";

	public const string HOME_POPUP_ROUTINE_TITLE = "0201 Popup Routine - Title";

	public const string HOME_POPUP_REFILL_INJURY_CONFIRM_INFO = "0201 Popup Refill Injury - Confirmation Info";

	/// <summary>
	/// The HOME_SPONSOR_ and HOME_POPUP_SPONSOR_ keys all share the "0201 Sponsor - " section; the
	/// POPUP word in some names does not appear in any value.
	/// </summary>
	public const string HOME_SPONSOR_COOLDOWN_TITLE = "0201 Sponsor - Cooldown Title";

	public const string HOME_SPONSOR_COOLDOWN_ZERO = "0201 Sponsor - Cooldown Zero";

	public const string HOME_POPUP_SPONSOR_GIFT_LEFT = "0201 Sponsor - Gift Left";

	public const string HOME_POPUP_SPONSOR_GIFT_COOLDOWN = "0201 Sponsor - Gift Cooldown";

	public const string HOME_POPUP_SPONSOR_TOTAL_REWARD = "0201 Sponsor - Total Reward";

	public const string HOME_POPUP_SPONSOR_MAX_CLAIM = "0201 Sponsor - Max Claim Title";

	/// <summary>
	/// These two values carry a second " - " and a trailing literal digit, "Select Confirmation -
	/// 1" and "- 2"; the digits are fixed text, not placeholders.
	/// </summary>
	public const string HOME_POPUP_SPONSOR_SIGN_CONFIRMATION_1 = "0201 Sponsor - Select Confirmation - 1";

	public const string HOME_POPUP_SPONSOR_SIGN_CONFIRMATION_2 = "0201 Sponsor - Select Confirmation - 2";

	public const string HOME_POPUP_SPONSOR_CANCEL_CONFIRMATION = "0201 Sponsor - Cancel Confirmation";

	public const string HOME_POPUP_SPONSOR_CANCEL_RESULT_TITLE = "0201 Sponsor - Cancel Result Title";

	public const string HOME_POPUP_SPONSOR_CANCEL_RESULT_CONTENT = "0201 Sponsor - Cancel Result Content";

	public const string HOME_POPUP_SPONSOR_REWARD_TITLE = "0201 Sponsor - Reward Title";

	/// <summary>
	/// The NEWSPAPER_SPONSOR_ keys live under the "0201 Sponsor" section, not under the "1401
	/// Newspaper" section used by the other NEWSPAPER_ keys further down.
	/// </summary>
	public const string NEWSPAPER_SPONSOR_HEADLINE_TITLE = "0201 Sponsor - Newspaper Headline Title";

	public const string NEWSPAPER_SPONSOR_HEADLINE_SUBTITLE = "0201 Sponsor - Newspaper Headline Subtitle";

	public const string NEWSPAPER_SPONSOR_CONTRACT_CONTENT = "0201 Sponsor - Newspaper Contract Content";

	/// <summary>
	/// The three name keys take one placeholder each under different sections, Training, Weather
	/// and Workload, so 2 gives "0301 Training - Name 2" or "0301 Weather - Name 2".
	/// </summary>
	public const string TRAINING_NAME = "0301 Training - Name {0}";

	public const string TRAINING_WEATHER_NAME = "0301 Weather - Name {0}";

	public const string TRAINING_LOAD_NAME = "0301 Workload - Name {0}";

	public const string TRAINING_LOAD_INFO_NAME = "0301 Workload - Info Name";

	public const string TRAINING_LOAD_INFO_SET_TO = "0301 Workload - Info Set To";

	public const string TRAINING_LOAD_DESC = "0301 Workload - Description";

	public const string TRAINING_ANIM_STAT = "0301 Animation - Text Stat";

	public const string TRAINING_ANIM_TIME = "0301 Animation - Text Time";

	public const string TRAINING_ANIM_POTENTIAL = "0301 Animation - Text Potential";

	public const string TRAINING_ERROR_TYPE = "0301 Error - Type";

	/// <summary>
	/// The CHALLENGE_ keys use code "0401"; the name, action and description keys take the same
	/// single argument, so 2 gives "0401 Type - Name 2", "0401 Type - Action 2" and "0401 Type -
	/// Desc 2".
	/// </summary>
	public const string CHALLENGE_CLUB_INFO = "0401 Main - Opponent Club Info";

	public const string CHALLENGE_REQ_GEN = "0401 Type - Label Req Gen";

	public const string CHALLENGE_NAME = "0401 Type - Name {0}";

	public const string CHALLENGE_ACTION = "0401 Type - Action {0}";

	public const string CHALLENGE_TYPE_DESC = "0401 Type - Desc {0}";

	public const string CHALLENGE_WIN = "0401 Log - Win";

	public const string CHALLENGE_LOSE = "0401 Log - Lose";

	public const string CHALLENGE_ACTIVE = "0401 Log - Active";

	public const string CHALLENGE_PASSIVE = "0401 Log - Passive";

	/// <summary>
	/// The item label is "Label in type" in lower case apart from the first word.
	/// </summary>
	public const string CHALLENGE_IN_TYPE = "0401 Log - Label in type";

	public const string CHALLENGE_RESULT_PLAYER = "0401 Popup Result - Player Condition";

	public const string CHALLENGE_RESULT_OPPONENT = "0401 Popup Result - Opponent Condition";

	public const string CHALLENGE_RESULT_FAME = "0401 Popup Result - Label Fame";

	public const string CHALLENGE_RESULT_PENALTY = "0401 Popup Result - Label Penalty";

	public const string CHALLENGE_STAT = "0401 Challenge - Stat";

	public const string CHALLENGE_STAMINA_REDUCE = "0401 Challenge - Stamina Reduce";

	public const string CHALLENGE_STAMINA_RECOVER = "0401 Challenge - Stamina Recover";

	public const string CHALLENGE_STAMINA_VALUE = "0401 Challenge - Stamina Value";

	public const string CHALLENGE_TURN_VALUE = "0401 Challenge - Turn Value";

	public const string CHALLENGE_TURN_LEFT = "0401 Challenge - Turn Left";

	public const string CHALLENGE_SKILL_RECOVER = "0401 Challenge - Skill Recover";

	public const string CHALLENGE_SKILL_COST = "0401 Challenge - Skill Cost";

	public const string CHALLENGE_SKILL_INCREASE = "0401 Challenge - Skill Increase";

	public const string CHALLENGE_SKILL_DECREASE = "0401 Challenge - Skill Decrease";

	/// <summary>
	/// QUEST_ACTIONLOCK and QUEST_ACTION_LOCK differ by one underscore in the name but hold
	/// different values: "Main - Action Lock" is fixed, while "Details - Lock {0}" needs an
	/// argument.
	/// </summary>
	public const string QUEST_ACTIONLOCK = "0501 Main - Action Lock";

	public const string QUEST_STORYCOMPLETION = "0501 Main - Completion";

	public const string QUEST_GENERATION = "0501 City - Generation";

	public const string QUEST_DETAILS_DONE = "0501 Details - Done";

	public const string QUEST_ACTION_CLAIM = "0501 Details - Action Claim";

	/// <summary>
	/// The link and lock keys take their argument after a space, so 3 gives "0501 Details - Link
	/// 3".
	/// </summary>
	public const string QUEST_ACTION_LINK = "0501 Details - Link {0}";

	public const string QUEST_ACTION_LOCK = "0501 Details - Lock {0}";

	public const string QUEST_LOCK_JOINCLUB = "0501 Details - Club Lock";

	public const string QUEST_CONDREDUCE = "0501 Challenge - Condition Reduce";

	/// <summary>
	/// The name says FLIGHT, but both values sit under "City" with item labels "Confirm" and
	/// "Confirm Info".
	/// </summary>
	public const string QUEST_FLIGHT_TITLE = "0501 City - Confirm";

	public const string QUEST_FLIGHT_INFO = "0501 City - Confirm Info";

	/// <summary>
	/// The LOTTERY_ keys cover three kinds, Card, Equipment and Consumable, each with a "Submenu
	/// Name" key and a "Quick Link" key that share the kind as section text.
	/// </summary>
	public const string LOTTERY_CARD = "0601 Card - Submenu Name";

	public const string LOTTERY_EQUIPMENT = "0601 Equipment - Submenu Name";

	public const string LOTTERY_CONSUMABLE = "0601 Consumable - Submenu Name";

	public const string LOTTERY_LINK_CARD = "0601 Card - Quick Link";

	public const string LOTTERY_LINK_EQUIPMENT = "0601 Equipment - Quick Link";

	public const string LOTTERY_LINK_CONSUMABLE = "0601 Consumable - Quick Link";

	/// <summary>
	/// The EQUIPMENT_ keys here use code "0701", unlike EQUIPMENT_GRADE and EQUIPMENT_SHOWGRADE,
	/// which use "0000".
	/// </summary>
	public const string EQUIPMENT_MAIN_EQUIP = "0701 Main - Action Name Equip";

	public const string EQUIPMENT_MAIN_REMOVE = "0701 Main - Action Name Remove";

	public const string EQUIPMENT_MAIN_SELL = "0701 Main - Action Name Sell";

	public const string EQUIPMENT_TOTAL = "0701 Main - Total Equip";

	public const string EQUIPMENT_REQUIREMENT = "0701 General - Requirement";

	public const string EQUIPMENT_FUSE_DESTROY = "0701 Popup Fuse Confirmation - Label Fuse Destroy";

	public const string EQUIPMENT_FUSE_REPAIR = "0701 Popup Fuse Confirmation - Label Fuse Repair";

	public const string EQUIPMENT_FUSE_MAX = "0701 Popup Fuse Confirmation - Label Fuse Max";

	public const string EQUIPMENT_REQ_LVL = "0701 Popup Tooltip - Label Req Level";

	public const string EQUIPMENT_ERROR_NO_ELEMENT = "0701 Error - No Element";

	/// <summary>
	/// The value reads "Select Main Card" although the name places it among the equipment fuse
	/// keys.
	/// </summary>
	public const string EQUIPMENT_FUSE_SELECTMAINCARD = "0701 Fuse - Select Main Card";

	/// <summary>
	/// The CARD_ keys use code "0801"; the sort keys below share item words with the goods sort
	/// keys but stay distinct through their codes.
	/// </summary>
	public const string CARD_MAIN_ACTIVATE = "0801 Main - Action Name Activate";

	public const string CARD_MAIN_SELL = "0801 Main - Action Name Sell";

	public const string CARD_RANDOM_STAT = "0801 Levelup - Random Stat";

	public const string CARD_LEVEL_MAX = "0801 General - Label Max";

	public const string CARD_SORT_RANK = "0801 Sort - Rank";

	public const string CARD_SORT_LEVEL = "0801 Sort - Level";

	public const string CARD_SORT_ELEMENT = "0801 Sort - Element";

	public const string CARD_SORT_NAME = "0801 Sort - Name";

	public const string CARD_ERROR_NO_MATERIAL = "0801 Error - No Material";

	/// <summary>
	/// Expand and unlock-slot each come as four keys: confirm and success, each with a Title and an
	/// Info item label.
	/// </summary>
	public const string CARD_EXPAND_CONFIRM_TITLE = "0801 Expand Confirm - Title";

	public const string CARD_EXPAND_CONFIRM_INFO = "0801 Expand Confirm - Info";

	public const string CARD_EXPAND_SUCCESS_TITLE = "0801 Expand Success - Title";

	public const string CARD_EXPAND_SUCCESS_INFO = "0801 Expand Success - Info";

	public const string CARD_UNLOCKSLOT_CONFIRM_TITLE = "0801 Unlock Slot Confirm - Title";

	public const string CARD_UNLOCKSLOT_CONFIRM_INFO = "0801 Unlock Slot Confirm - Info";

	public const string CARD_UNLOCKSLOT_SUCCESS_TITLE = "0801 Unlock Slot Success - Title";

	public const string CARD_UNLOCKSLOT_SUCCESS_INFO = "0801 Unlock Slot Success - Info";

	public const string CARD_EVOLVE_CARDS_USED = "0801 Evolve - Cards Used";

	public const string FAME_ALLTIME = "0901 Fame - All";

	public const string FAME_LOCKED = "0901 Fame - Locked";

	public const string FAME_UPDATE_TITLE = "0901 Leaderboard - Update Title";

	public const string FAME_UPDATE_INFO = "0901 Leaderboard - Update Info";

	/// <summary>
	/// CLUB_VS ends in lower-case "vs" while CLUB_FIXTURE_VS ends in "VS"; the two values differ in
	/// both section text and case.
	/// </summary>
	public const string CLUB_VS = "1101 Main - Label vs";

	public const string CLUB_MAIN_SUGGEST_COMPLETE = "1101 Main - Suggest Complete";

	public const string CLUB_MAIN_SUGGEST_TIME = "1101 Main - Suggest Time";

	public const string CLUB_MAIN_SUGGEST_INFOTITLE = "1101 Main - Suggest Info Title";

	public const string CLUB_MAIN_SUGGEST_INFODESC = "1101 Main - Suggest Info Description";

	public const string CLUB_FIXTURE_VS = "1101 Fixture - Label VS";

	public const string CLUB_LIVE = "1101 Fixture - Label Live";

	public const string CLUB_DELAYED = "1101 Fixture - Label Delayed";

	public const string CLUB_PREPARE = "1101 Fixture - Label Prepare";

	public const string CLUB_ENDED = "1101 Fixture - Label Ended";

	public const string CLUB_HOME = "1101 Fixture - Label Home";

	public const string CLUB_AWAY = "1101 Fixture - Label Away";

	/// <summary>
	/// Win, lose and draw share the item prefix "Match Score", and only the last word changes.
	/// </summary>
	public const string CLUB_FIXTURE_WIN = "1101 Fixture - Match Score Win";

	public const string CLUB_FIXTURE_LOSE = "1101 Fixture - Match Score Lose";

	public const string CLUB_FIXTURE_DRAW = "1101 Fixture - Match Score Draw";

	public const string CLUB_TROPHY_TITLE = "1101 Trophy - Label Title";

	public const string CLUB_TROPHY_DESC = "1101 Trophy - Label Club Desc";

	public const string CLUB_TROPHY_PLAYER = "1101 Trophy - Label Player Desc";

	public const string CLUB_SEASON_ELIMINATED = "1101 Season Stats - Eliminated";

	/// <summary>
	/// The names say COUNT_FORM and COUNT_POS, but the values read "Suggest Formation" and "Suggest
	/// Position".
	/// </summary>
	public const string CLUB_FORMATION_COUNT_FORM = "1101 Formation - Suggest Formation";

	public const string CLUB_FORMATION_COUNT_POS = "1101 Formation - Suggest Position";

	public const string CLUB_FORMATION_UPDATE = "1101 Formation - Suggest Update";

	public const string CLUB_NUMBER_SHIRTNAME = "1101 Number - Shirt Name";

	public const string CLUB_NUMBER_SHIRTNUMBER = "1101 Number - Shirt Number";

	public const string CLUB_NUMBER_SAVE = "1101 Number - Save";

	public const string CLUB_NUMBER_UNAVAILABLE = "1101 Number - Unavailable";

	public const string CLUB_SUGGEST_NOMATCH = "1101 Suggest - No Match";

	public const string CLUB_SUGGEST_BUSLEFT = "1101 Suggest - Bus Left";

	public const string CLUB_SUGGEST_ACTION_NAME = "1101 Suggest - Action Name";

	public const string CLUB_SUGGEST_ACTION_TIME = "1101 Suggest - Action Cooldown";

	public const string CLUB_SUGGEST_FAILTITLE = "1101 Suggest - Failed Title";

	public const string CLUB_SUGGEST_FAILINFO = "1101 Suggest - Failed Info";

	public const string CLUB_INJURY_SOON = "1101 Injury - Soon";

	public const string CLUB_INJURY_LEFT = "1101 Injury - Left";

	/// <summary>
	/// The CLUB_SORT_ values spell out what the names shorten, for example YCARD gives "Yellow
	/// Cards" and CLNSHEET gives "Clean Sheet".
	/// </summary>
	public const string CLUB_SORT_NAME = "1101 Sort - Player Name";

	public const string CLUB_SORT_RECPOS = "1101 Sort - Rec Pos";

	public const string CLUB_SORT_NUMBER = "1101 Sort - Shirt Number";

	public const string CLUB_SORT_APPS = "1101 Sort - Appearances";

	public const string CLUB_SORT_YCARD = "1101 Sort - Yellow Cards";

	public const string CLUB_SORT_RCARD = "1101 Sort - Red Cards";

	public const string CLUB_SORT_GOAL = "1101 Sort - Goals";

	public const string CLUB_SORT_ASSIST = "1101 Sort - Assists";

	public const string CLUB_SORT_TACKLE = "1101 Sort - Tackle";

	public const string CLUB_SORT_SAVE = "1101 Sort - Save";

	public const string CLUB_SORT_CLNSHEET = "1101 Sort - Clean Sheet";

	public const string CLUB_SORT_MOM = "1101 Sort - MoM";

	public const string CLUB_SORT_AVGRATING = "1101 Sort - Avg Ratings";

	public const string SHOPEQUIP_TIMELEFT = "1301 Shop - Time Left";

	public const string SHOPEQUIP_PAGE = "1301 Shop - Page";

	/// <summary>
	/// No section label precedes "Situation"; the placeholder follows "Lv ", so 2 gives "1401
	/// Situation Lv 2", and the detail key with 2 and "A" gives "1401 Situation Lv 2 - A".
	/// </summary>
	public const string CONTRACT_NEGOTIATION_SITUATION = "1401 Situation Lv {0}";

	public const string CONTRACT_NEGOTIATION_DETAIL = "1401 Situation Lv {0} - {1}";

	public const string CONTRACT_OFFER_POSITION = "1401 Offer - Label Position";

	public const string CONTRACT_DEAR_PLAYER = "1401 Contract - Label Dear Player";

	public const string CONTRACT_TITLE_NEGOTIATION = "1401 Contract - Title Negotiation";

	public const string CONTRACT_TITLE_NON_NEGOTIATION = "1401 Contract - Title Non Negotiation";

	public const string CONTRACT_POPUP_RESULT_DIRECT = "1401 Popup Result - Direct Join";

	public const string CONTRACT_POPUP_RESULT_INFO = "1401 Popup Result - Info Join";

	public const string CONTRACT_POPUP_RESULT_RAISE = "1401 Popup Result - Raise Salary";

	/// <summary>
	/// The pro and amateur newspaper keys each have Title, Subtitle, Content1 and Content2, using
	/// the section texts "Newspaper Pro" and "Newspaper Amt".
	/// </summary>
	public const string CONTRACT_NEWS_PRO_TITLE = "1401 Newspaper Pro - Title";

	public const string CONTRACT_NEWS_PRO_SUBTITLE = "1401 Newspaper Pro - Subtitle";

	public const string CONTRACT_NEWS_PRO_CONTENT1 = "1401 Newspaper Pro - Content1";

	public const string CONTRACT_NEWS_PRO_CONTENT2 = "1401 Newspaper Pro - Content2";

	public const string CONTRACT_NEWS_AMT_TITLE = "1401 Newspaper Amt - Title";

	public const string CONTRACT_NEWS_AMT_SUBTITLE = "1401 Newspaper Amt - Subtitle";

	public const string CONTRACT_NEWS_AMT_CONTENT1 = "1401 Newspaper Amt - Content1";

	public const string CONTRACT_NEWS_AMT_CONTENT2 = "1401 Newspaper Amt - Content2";

	public const string CONTRACT_ERROR_NEGOTIATION = "1401 Error - Nego Failed";

	public const string CONTRACT_ERROR_CONTRACT = "1401 Error - Contract Failed";

	public const string CONTRACT_NEGOTIATION_PRO = "1401 Contract - Content Pro";

	public const string CONTRACT_NEGOTIATION_AMATEUR = "1401 Contract - Content Amateur";

	/// <summary>
	/// The name ends in RAISE, while the value reads "Content Renegotiation Open".
	/// </summary>
	public const string CONTRACT_NEGOTIATION_RAISE = "1401 Contract - Content Renegotiation Open";

	/// <summary>
	/// The summary keys cover six outcomes, Transfer, Failed, Reject, Success, Invalid and Amateur,
	/// each with Title, Content, InfoTitle and InfoDesc items, so every outcome is addressed by
	/// four keys of the same shape.
	/// </summary>
	public const string CONTRACT_SUMMARY_TITLE_TRANSFER = "1401 Summary - Title Transfer";

	public const string CONTRACT_SUMMARY_CONTENT_TRANSFER = "1401 Summary - Content Transfer";

	public const string CONTRACT_SUMMARY_INFOTITLE_TRANSFER = "1401 Summary - InfoTitle Transfer";

	public const string CONTRACT_SUMMARY_INFODESC_TRANSFER = "1401 Summary - InfoDesc Transfer";

	public const string CONTRACT_SUMMARY_TITLE_FAILED = "1401 Summary - Title Failed";

	public const string CONTRACT_SUMMARY_CONTENT_FAILED = "1401 Summary - Content Failed";

	public const string CONTRACT_SUMMARY_INFOTITLE_FAILED = "1401 Summary - InfoTitle Failed";

	public const string CONTRACT_SUMMARY_INFODESC_FAILED = "1401 Summary - InfoDesc Failed";

	public const string CONTRACT_SUMMARY_TITLE_REJECT = "1401 Summary - Title Reject";

	public const string CONTRACT_SUMMARY_CONTENT_REJECT = "1401 Summary - Content Reject";

	public const string CONTRACT_SUMMARY_INFOTITLE_REJECT = "1401 Summary - InfoTitle Reject";

	public const string CONTRACT_SUMMARY_INFODESC_REJECT = "1401 Summary - InfoDesc Reject";

	public const string CONTRACT_SUMMARY_TITLE_SUCCESS = "1401 Summary - Title Success";

	public const string CONTRACT_SUMMARY_CONTENT_SUCCESS = "1401 Summary - Content Success";

	public const string CONTRACT_SUMMARY_INFOTITLE_SUCCESS = "1401 Summary - InfoTitle Success";

	public const string CONTRACT_SUMMARY_INFODESC_SUCCESS = "1401 Summary - InfoDesc Success";

	public const string CONTRACT_SUMMARY_TITLE_INVALID = "1401 Summary - Title Invalid";

	public const string CONTRACT_SUMMARY_CONTENT_INVALID = "1401 Summary - Content Invalid";

	public const string CONTRACT_SUMMARY_INFOTITLE_INVALID = "1401 Summary - InfoTitle Invalid";

	public const string CONTRACT_SUMMARY_INFODESC_INVALID = "1401 Summary - InfoDesc Invalid";

	public const string CONTRACT_SUMMARY_TITLE_AMATEUR = "1401 Summary - Title Amateur";

	public const string CONTRACT_SUMMARY_CONTENT_AMATEUR = "1401 Summary - Content Amateur";

	public const string CONTRACT_SUMMARY_INFOTITLE_AMATEUR = "1401 Summary - InfoTitle Amateur";

	public const string CONTRACT_SUMMARY_INFODESC_AMATEUR = "1401 Summary - InfoDesc Amateur";

	public const string CONTRACT_CONFIRM_TITLE = "1401 Confirm - Title";

	public const string CONTRACT_CONFIRM_INFO = "1401 Confirm - Info";

	public const string NEWSPAPER_CLUB_PROMOTED_TEXT = "1401 Newspaper - Club Promotion Text";

	public const string NEWSPAPER_CLUB_RELEGATED_TEXT = "1401 Newspaper - Club Relegation Text";

	public const string NEWSPAPER_TOP_DIVISION_TEXT = "1401 Newspaper - Top Division Text";

	public const string NEWSPAPER_BOTTOM_DIVISION_TEXT = "1401 Newspaper - Bottom Division Text";

	public const string NEWSPAPER_CUP_NEXT_SEASON_TEXT = "1401 Newspaper - Cup Next Season";

	public const string NEWSPAPER_CUP_THIS_SEASON_TEXT = "1401 Newspaper - Cup This Season";

	public const string NEWSPAPER_PRO_HEADLINE_TEXT = "1401 Newspaper - Pro Headline";

	public const string NEWSPAPER_AMT_HEADLINE_TEXT = "1401 Newspaper - Amt Headline";

	/// <summary>
	/// The pro subtitle value reads "Pro Content", while the amateur counterpart below reads "Amt
	/// Headline Subtitle", so the two values do not mirror each other.
	/// </summary>
	public const string NEWSPAPER_PRO_HEADLINE_SUBTITLE = "1401 Newspaper - Pro Content";

	public const string NEWSPAPER_AMT_HEADLINE_SUBTITLE = "1401 Newspaper - Amt Headline Subtitle";

	public const string NEWSPAPER_ALL_CLUBS = "1401 Newspaper - All Club";

	/// <summary>
	/// The SIDEJOB_ keys mostly use code "1501", but SIDEJOB_ACTIVE_LEVEL and SIDEJOB_LOCKED use
	/// "1505"; the scoring, info and description keys take one placeholder each.
	/// </summary>
	public const string SIDEJOB_CONFIRMATION = "1501 Popup Confirmation - Label Info";

	public const string SIDEJOB_RESULT_RECORD = "1501 Popup Result - New Record";

	public const string SIDEJOB_RESULT_TITLE = "1501 Popup Result - Job Title";

	public const string SIDEJOB_RESULT_SCORING = "1501 Popup Result - Scoring {0}";

	public const string SIDEJOB_RESULT_INFO = "1501 Popup Result - Info {0}";

	public const string SIDEJOB_ACTIVE_RECORD = "1501 Content Active - Record";

	public const string SIDEJOB_ACTIVE_SCORING = "1501 Content Active - Scoring {0}";

	public const string SIDEJOB_ACTIVE_DESC = "1501 Content Active - Description {0}";

	public const string SIDEJOB_ACTIVE_LEVEL = "1505 Content Active - Level";

	/// <summary>
	/// Two placeholders separated by a space: string.Format with 3 and 5 gives "1501 Content
	/// Ongoing - Text 3 5", and a single argument throws FormatException.
	/// </summary>
	public const string SIDEJOB_ONGOING = "1501 Content Ongoing - Text {0} {1}";

	public const string SIDEJOB_LOCKED = "1505 Content Locked - Info";

	public const string SIDEJOB_NAME = "1501 Sidejob - Name {0}";

	/// <summary>
	/// The GIFT_ keys use code "2301"; GIFT_TITLE and GIFT_DETAIL_TOP take a placeholder, and
	/// GIFT_EXPIRE has no section or " - " separator.
	/// </summary>
	public const string GIFT_RECEIVEALL_TITLE = "2301 Popup Receive All - Title";

	public const string GIFT_RECEIVEALL_INFO = "2301 Popup Receive All - Label Info";

	public const string GIFT_RECEIVEALL_ACTION = "2301 Popup Receive All - Action";

	public const string GIFT_RESULT_TITLE = "2301 Popup Result - Title";

	public const string GIFT_RESULT_INFO = "2301 Popup Result - Label Info";

	public const string GIFT_TITLE = "2301 Gift Title - {0}";

	public const string GIFT_DETAIL_MATCH = "2301 Gift Detail - Match";

	public const string GIFT_DETAIL_PRIZE = "2301 Gift Detail - Prize";

	public const string GIFT_DETAIL_TOP = "2301 Gift Detail - Top {0}";

	public const string GIFT_EXPIRE = "2301 Gift Expire";

	/// <summary>
	/// GOODS_CONFIRMATION and GOODS_RESULT have the same item text as SIDEJOB_CONFIRMATION and
	/// GIFT_RESULT_INFO; only the leading codes, "2401" versus "1501" and "2301", keep them apart.
	/// </summary>
	public const string GOODS_CONFIRMATION = "2401 Popup Confirmation - Label Info";

	public const string GOODS_CONFIRM_INFO_RECOVER = "2401 Popup Confirmation - Label Info Recover";

	public const string GOODS_CONFIRM_EFFECT_RECOVER = "2401 Popup Confirmation - Effect Recover";

	public const string GOODS_RESULT = "2401 Popup Result - Label Info";

	public const string GOODS_RESULT_RECOVER_REDUCE = "2401 Popup Result - Recover Reduce";

	public const string GOODS_RESULT_RECOVER_INFO1 = "2401 Popup Result - Recover Info 1";

	public const string GOODS_RESULT_RECOVER_INFO2 = "2401 Popup Result - Recover Info 2";

	public const string GOODS_SORT_QUANTITY = "2401 Sort - Quantity";

	public const string GOODS_SORT_CATEGORY = "2401 Sort - Category";

	public const string GOODS_SORT_NAME = "2401 Sort - Name";

	public const string GOODS_INFO_FULL = "2401 Info - Full";

	public const string GOODS_INFO_REPLENISH = "2401 Info - Replenish";

	public const string GOODS_EFFECT_ENERGY = "2401 Effect - Energy";

	public const string GOODS_EFFECT_CONDITION = "2401 Effect - Condition";

	public const string GOODS_EFFECT_TWO = "2401 Effect - Two";

	/// <summary>
	/// The multiple-effect values put a space before the digit, "Multiple 1" and "Multiple 2"; the
	/// digits are literal.
	/// </summary>
	public const string GOODS_EFFECT_MULTIPLE1 = "2401 Effect - Multiple 1";

	public const string GOODS_EFFECT_MULTIPLE2 = "2401 Effect - Multiple 2";

	public const string GOODS_OUTDATED_TITLE = "2401 Outdated - Title";

	public const string GOODS_OUTDATED_INFO = "2401 Outdated - Info";

	/// <summary>
	/// These values carry two " - " separators, "Main - Invalid Injury - Title", so a value cannot
	/// be split into exactly three parts on that separator.
	/// </summary>
	public const string GOODS_INVALID_INJURY_TITLE = "2401 Main - Invalid Injury - Title";

	public const string GOODS_INVALID_INJURY_INFO = "2401 Main - Invalid Injury - Info";

	public const string INTRO_NEWSPAPER_TITLE = "4003 Newspaper - Title";

	public const string INTRO_NEWSPAPER_SUBTITLE = "4003 Newspaper - Subtitle";

	public const string INTRO_NEWSPAPER_CONTENT1 = "4003 Newspaper - Content1";

	public const string INTRO_NEWSPAPER_CONTENT2 = "4003 Newspaper - Content2";

	/// <summary>
	/// The COMP_ keys have no group code or " - " separator; each is a run-together word such as
	/// "CompSeason" followed by a space and a label.
	/// </summary>
	public const string COMP_SEASON_PRO = "CompSeason Pro";

	public const string COMP_SEASON_AMT = "CompSeason Amateur";

	public const string COMP_SEASONSHORT_PRO = "CompSeason Short Pro";

	public const string COMP_SEASONSHORT_AMT = "CompSeason Short Amateur";

	public const string COMP_POSNAME_WINNER = "CompPosName Winner";

	public const string COMP_POSNAME_RUNNER = "CompPosName Runner";

	public const string COMP_POSNAME_OTHER = "CompPosName Other";

	/// <summary>
	/// The name says GROUP_STAGE, but the value's label is "GStage".
	/// </summary>
	public const string COMP_GROUP_STAGE = "CompRound GStage";

	public const string COMP_FINAL_STAGE = "CompRound FinalStage";

	public const string COMP_WINNER = "CompRound Winner";

	public const string COMP_NAME_INTRO = "CompName Intro";

	public const string COMP_NAME_ROUND = "CompName Round";

	public const string COMP_ROUND_MATCHCOUNT = "CompRound MatchCount";

	/// <summary>
	/// The COMPETITION_ keys use code "1201"; COMPETITION_TOP_CATEGORY fills its placeholder after
	/// "Top Title - ", so "Goals" gives "1201 Top Title - Goals".
	/// </summary>
	public const string COMPETITION_SEASON_NUMBER = "1201 Competition - Season";

	public const string COMPETITION_SEASON_NONE = "1201 Competition - None";

	public const string COMPETITION_POS_OUT = "1201 Position - Out";

	public const string COMPETITION_POS_NONE = "1201 Position - None";

	public const string COMPETITION_PRIZE_COMP = "1201 Prize - Competition";

	public const string COMPETITION_PRIZE_INDIVIDUAL = "1201 Prize - Individual";

	public const string COMPETITION_TOP_PLAYER = "1201 Top Player - Status";

	public const string COMPETITION_TOP_CATEGORY = "1201 Top Title - {0}";

	public const string COMPETITION_TITLE_FORMAT = "1201 Rules Title - Format";

	public const string COMPETITION_TITLE_BENCH = "1201 Rules Title - Bench";

	public const string COMPETITION_TITLE_PARTICIPANT = "1201 Rules Title - Participant";

	public const string COMPETITION_TITLE_POINTS = "1201 Rules Title - Points";

	public const string COMPETITION_TITLE_WIN = "1201 Rules Title - Win";

	public const string COMPETITION_TITLE_PROMOTION = "1201 Rules Title - Promotion";

	public const string COMPETITION_TITLE_RELEGATION = "1201 Rules Title - Relegation";

	/// <summary>
	/// The rules descriptions split the format text into four keys (Cup, Group, Final and League),
	/// while the rules titles have a single Format key.
	/// </summary>
	public const string COMPETITION_DESC_FORMAT_CUP = "1201 Rules Desc - Cup Format";

	public const string COMPETITION_DESC_FORMAT_GROUP = "1201 Rules Desc - Group Format";

	public const string COMPETITION_DESC_FORMAT_FINAL = "1201 Rules Desc - Final Format";

	public const string COMPETITION_DESC_FORMAT_LEAGUE = "1201 Rules Desc - League Format";

	public const string COMPETITION_DESC_PARTICIPANT = "1201 Rules Desc - Participant";

	public const string COMPETITION_DESC_BENCH = "1201 Rules Desc - Bench";

	public const string COMPETITION_DESC_POINTS = "1201 Rules Desc - Points";

	public const string COMPETITION_DESC_WIN = "1201 Rules Desc - Win";

	public const string COMPETITION_DESC_NONE = "1201 Rules Desc - None";

	public const string COMPETITION_STATE_WINNER = "1201 State - Winner";

	public const string COMPETITION_STATE_QUALIFIED = "1201 State - Qualified";

	public const string COMPETITION_STANDING_CUP = "1201 Standing - Cup";

	/// <summary>
	/// The press-conference buttons come in Up and Bottom forms, with and without Cooldown;
	/// PRESSCONF_QUESTION puts its placeholder after "PressConf - ", so 2 gives "1013 PressConf -
	/// 2".
	/// </summary>
	public const string PRESSCONF_BUTTON_TAKE_QUESTION_UP = "1013 PressConf - Button Take Question Up";

	public const string PRESSCONF_BUTTON_TAKE_QUESTION_BOTTOM = "1013 PressConf - Button Take Question Bottom";

	public const string PRESSCONF_BUTTON_TAKE_QUESTION_COOLDOWN_UP = "1013 PressConf - Button Take Question Cooldown Up";

	public const string PRESSCONF_BUTTON_TAKE_QUESTION_COOLDOWN_BOTTOM = "1013 PressConf - Button Take Question Cooldown Bottom";

	public const string PRESSCONF_BUTTON_TAKE_QUESTION_CLOSED = "1013 PressConf - Button Take Question Closed";

	public const string PRESSCONF_INFO_TAP_ANSWER = "1013 PressConf - Info Tap to Answer";

	public const string PRESSCONF_POPUP_INFO_GAIN_SPIRIT = "1013 PressConf - Popup Success Info Gain Spirit";

	public const string PRESSCONF_POPUP_INFO_NO_SPIRIT = "1013 PressConf - Popup Success Info No Spirit";

	public const string PRESSCONF_QUESTION = "1013 PressConf - {0}";

	public const string PREVIEW_MATCHNAME = "1014 Preview - Match Name";

	public const string PREVIEW_NONE = "1014 Preview - None";

	public const string PREVIEW_MEMBERS = "1014 Preview - Members";

	public const string PREVIEW_FAILED_TITLE = "1014 Failed - Title";

	public const string PREVIEW_FAILED_INFO = "1014 Failed - Info";

	/// <summary>
	/// These four keys sit under "1014 Overview", and the three GENERAL_MATCH_RESULT_ values do not
	/// use the "0000 General" section that other GENERAL_ names use.
	/// </summary>
	public const string FAME_STAKE_MATCH_RESULT = "1014 Overview - Match Result";

	public const string GENERAL_MATCH_RESULT_DRAW = "1014 Overview - Draw";

	public const string GENERAL_MATCH_RESULT_WIN = "1014 Overview - Win";

	public const string GENERAL_MATCH_RESULT_LOSE = "1014 Overview - Lose";

	/// <summary>
	/// The PREMIUM_ keys use code "1901", and every item label is fixed text with no placeholder.
	/// </summary>
	public const string PREMIUM_PRODUCT_BONUS_GOLDS = "1901 Premium - Bonus Gold";

	public const string PREMIUM_PRODUCT_FIRST_TIME_GOLDS = "1901 Premium - First Buy";

	public const string PREMIUM_PRODUCT_NOT_READY = "1901 Premium - Products Not Ready";

	public const string PREMIUM_LIMITED_PACKAGE_EXPIRED = "1901 Premium - Limited Package Expired";

	public const string PREMIUM_CASH_CONFIRMATION = "1901 Premium - Confirmation Trade In";

	public const string PREMIUM_LOADING = "1901 Premium - Loading IAP";

	public const string MATCH_LOAD_ERROR_CONN = "1012 Loading - Error Connection";

	public const string MATCH_LOAD_ERROR_GENERAL = "1012 Loading - Error General";

	public const string MATCH_LOAD_PREPARE = "1012 Loading - Prepare";

	/// <summary>
	/// The placeholder follows "Round ", so 2 gives "1012 Field - Round 2".
	/// </summary>
	public const string MATCH_ROUND = "1012 Field - Round {0}";

	public const string MATCH_LINEUP_POSITION = "1012 Lineup - Position";

	public const string MATCH_STATS_YOU = "1012 Stats - You";

	public const string MATCH_STATS_MOM = "1012 Stats - Mom";

	public const string MATCH_STATS_TIME = "1012 Stats - Time";

	public const string MATCH_INTRO_COMPDISPLAY = "1012 Intro - Comp Display";

	public const string MATCH_SCENE_PLAYERNAME = "1012 Scene - Player Name";

	/// <summary>
	/// Within the PERFORMANCE_ names the values switch between "1012 Performance" and "1014
	/// Overview", so the name prefix does not tell which section a value is in.
	/// </summary>
	public const string PERFORMANCE_GIFT_INFO = "1012 Performance - Gift Reward Info";

	public const string PERFORMANCE_EXPIRATION_GIFT_INFO = "1012 Performance - Expiration Gift Info";

	public const string PERFORMANCE_PRIZE_TITLE_INTRO = "1014 Overview - Prize Title Intro";

	public const string PERFORMANCE_PRIZE_TITLE = "1014 Overview - Prize Title";

	public const string PERFORMANCE_PRIZE_DETAIL_INTRO = "1012 Performance - Prize Details Title Intro";

	public const string PERFORMANCE_PRIZE_DETAIL = "1012 Performance - Prize Details Title";

	public const string PERFORMANCE_REWARD_TITLE = "1014 Overview - Performance Bonus";

	public const string PERFORMANCE_YOUR_TITLE = "1014 Overview - Your Performance";

	public const string PERFORMANCE_DETAIL_TITLE = "1014 Overview - Your Performance Detail";

	/// <summary>
	/// The time keys give a short form for day, hour, minute and second, and a long form for day
	/// only.
	/// </summary>
	public const string TIME_TIMELEFT_SHORT_DAY = "0000 Time - Short Day";

	public const string TIME_TIMELEFT_SHORT_HOUR = "0000 Time - Short Hour";

	public const string TIME_TIMELEFT_SHORT_MINUTE = "0000 Time - Short Minute";

	public const string TIME_TIMELEFT_SHORT_SECOND = "0000 Time - Short Second";

	public const string TIME_TIMELEFT_LONG_DAY = "0000 Time - Long Day";

	/// <summary>
	/// This key has no group code and uses the section text "LocalNotification".
	/// </summary>
	public const string LOCALNOTIF_RECOVERENERGY = "LocalNotification - Recover Energy";

	/// <summary>
	/// The three store keys share the "1901 Premium - " section and differ only in the last word,
	/// which names the store platform or "Default".
	/// </summary>
	public const string PREMIUM_ANDROID_STORE = "1901 Premium - Android";

	public const string PREMIUM_IOS_STORE = "1901 Premium - IPhonePlayer";

	public const string PREMIUM_DEFAULT_STORE = "1901 Premium - Default";
}
