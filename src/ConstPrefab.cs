/*
 * Collects slash-separated asset paths, each starting with a top folder named 00 Prefab. They
 * cover content blocks, help and quest content, tooltips, item tiles, shirt labels, popups,
 * currency animations, mannequin and model parts, a particle effect, and newspaper or news popups.
 * Constants are grouped by the subfolder in their path and hold no logic, so callers read a path
 * and hand it on. No path has a file extension. Two entries end with a slash and name folders
 * rather than single assets.
 */
using UnityEngine;

/// <summary>
/// Every member is a const, so code reads them through the class name and never needs an instance.
/// </summary>
public class ConstPrefab {
    public const string HELP_BUTTON = "00 Prefab/Block Content/Block Button Help";
    public const string CONTRACT_OFFER = "00 Prefab/Block Content/Block Contract Offer";
    public const string CLUB_PLAYERSTATS = "00 Prefab/Block Content/Block Player Stats";
    public const string TODO_CONTENT = "00 Prefab/Block Content/Block Todo List";
    public const string TODO_ROUTINE = "00 Prefab/Block Content/Block Todo List - Routine Quest";
    public const string TROPHY_BLOCK = "00 Prefab/Block Content/Block Trophy";
    /// <summary>
    /// This folder prefix ends in a slash, so appending an asset name gives a full path:
    /// HELP_FOLDER + Help Content - Navigation equals HELP_NAVIGATION.
    /// </summary>
    public const string HELP_FOLDER = "00 Prefab/Help Contents/";
    public const string HELP_NAVIGATION = "00 Prefab/Help Contents/Help Content - Navigation";
    /// <summary>
    /// This is also a folder prefix ending in a slash; its name says city while the folder is Quest
    /// Contents.
    /// </summary>
    public const string QUEST_CITY = "00 Prefab/Quest Contents/";
    /// <summary>
    /// There is one tooltip per item kind, for cards, equipment and consumables, the same three
    /// kinds named by the lottery categories.
    /// </summary>
    public const string CARD_TOOLTIP = "00 Prefab/Tooltip/Tooltip Card";
    public const string EQUIP_TOOLTIP = "00 Prefab/Tooltip/Tooltip Equipment";
    public const string GOODS_TOOLTIP = "00 Prefab/Tooltip/Tooltip Consumables";
    
    /// <summary>
    /// Equipment and cards each have Medium and Large tiles, and cards add a Match tile, while
    /// consumables have a single tile.
    /// </summary>
    public const string BLOCK_EQUIP = "00 Prefab/Item/Block Item Equip Medium";
    public const string BLOCK_EQUIP_LARGE = "00 Prefab/Item/Block Item Equip Large";
    public const string BLOCK_CARD = "00 Prefab/Item/Block Item Card Medium";
    public const string BLOCK_CARD_LARGE = "00 Prefab/Item/Block Item Card Large";
    public const string BLOCK_CARD_MATCH = "00 Prefab/Item/Block Item Card Match";
    /// <summary>
    /// The name says GOODS while the path says Consumables.
    /// </summary>
    public const string BLOCK_GOODS = "00 Prefab/Item/Block Item Consumables";
   
    /// <summary>
    /// Shirt name and number appear twice: here as texture labels and again as 3D Model entries.
    /// </summary>
    public const string TEXTURE_NAME = "00 Prefab/Texture Label/Texture Shirt Name";
    public const string TEXTURE_NUMBER = "00 Prefab/Texture Label/Texture Shirt Number";

    public const string CHALLENGE_RESULT = "00 Prefab/Popups/Popup Challenge Result";
    public const string CLUB_MINI = "00 Prefab/Popups/Popup Club Mini - Content";
    /// <summary>
    /// Three confirmation popups share one base name, with Quit and Regeneration variants.
    /// </summary>
    public const string CONFIRMATION = "00 Prefab/Popups/Popup Confirmation";
    public const string CONFIRM_QUIT = "00 Prefab/Popups/Popup Confirmation Quit";
    public const string REGENERATION = "00 Prefab/Popups/Popup Confirmation Regeneration";
    /// <summary>
    /// This path lives one folder deeper, in Popup Newspaper, alongside the sponsorship and season
    /// newspaper entries.
    /// </summary>
    public const string CONTRACT_NEWSPAPER = "00 Prefab/Popups/Popup Newspaper/Popup Newspaper Transfer News";
    public const string CONTRACT_INVITE = "00 Prefab/Popups/Popup Contract Invite";
    public const string CONTRACT_RESULT = "00 Prefab/Popups/Popup Contract Summary";
    public const string COST_NOT_ENOUGH = "00 Prefab/Popups/Popup Cost Not Enough";
    public const string HOME_DAILY_LOGIN = "00 Prefab/Popups/Popup Daily Login";
    public const string HOME_DAILY_PLAY = "00 Prefab/Popups/Popup Daily Play Reward";
    public const string HOME_DAILY_SALARY = "00 Prefab/Popups/Popup Daily Salary";
    /// <summary>
    /// This segment is spelled PopUp with a capital U, as are the transfer code input, both load
    /// account entries and play as guest, while the other popups use Popup.
    /// </summary>
    public const string FAME_LEVEL_UP = "00 Prefab/Popups/PopUp Fame Unlocked";
    public const string FEATURE_UNLOCK = "00 Prefab/Popups/Popup Feature Unlock";
    public const string HELP = "00 Prefab/Popups/Popup General - Help";
    public const string TODO = "00 Prefab/Popups/Popup General - Todo List";
    public const string GENERATE_TRANSFER_CODE = "00 Prefab/Popups/Popup Generate Transfer Code";
    public const string INPUT_TRANSFER_CODE = "00 Prefab/Popups/PopUp Input Transfer Code";
    public const string LEVEL_UP = "00 Prefab/Popups/Popup Level up - Root";
    public const string LOAD_EXISTING_BIND_ACCOUNT = "00 Prefab/Popups/PopUp Load Existing Bind Account";
    public const string LOAD_ACCOUNT = "00 Prefab/Popups/PopUp Load Account";
    public const string MAIL = "00 Prefab/Popups/Popup Mail";
    public const string MATCH_STATISTIC = "00 Prefab/Popups/Popup Match Statistic";
    public const string OPTION = "00 Prefab/Popups/Popup Options";
    public const string PROFILE = "00 Prefab/Popups/Popup Profile - Root";
    public const string HOME_RECOVERY = "00 Prefab/Popups/Popup Recovery";
    public const string ROUTINE_RESULT = "00 Prefab/Popups/Popup Routine Quest";
    public const string SHOP_RESTOCK = "00 Prefab/Popups/Popup Shop Restocked";
    public const string SIDEJOB_RESULT = "00 Prefab/Popups/Popup Side Job";
    public const string SPIRIT_INFO = "00 Prefab/Popups/Popup Spirit Info";
    public const string HOME_TUTORIAL = "00 Prefab/Popups/Popup Tutorial";
    public const string STARTER_PACKAGE = "00 Prefab/Popups/Popup Starter Package";
    public const string LIMITED_PACKAGE = "00 Prefab/Popups/Popup Limited Package";
    public const string REWARDS_GENERAL = "00 Prefab/Popups/Popup Rewards General";
    public const string STORE_RATING = "00 Prefab/Popups/Popup Rate";
    public const string SPONSOR_MENU = "00 Prefab/Popups/Popup Sponsor Giveaway"; 
    public const string SPONSOR_CONFIRMATION = "00 Prefab/Popups/Popup Sponsor Confirmation";
    public const string REWARD_SINGLE = "00 Prefab/Popups/Popup Rewards Single Item";
    public const string OVERLAY_LOADING = "00 Prefab/Popups/Popup Loading Overlay";
    public const string FAME_STAKE = "00 Prefab/Popups/Popup Fame Stake";
    public const string REWARD_TUTORIAL = "00 Prefab/Popups/Popup Rewards Tutorial";
    public const string PLAY_AS_GUEST = "00 Prefab/Popups/PopUp Play as Guest";
    /// <summary>
    /// Three currency animations sit under General: minus, plus, and a plus variant for training.
    /// </summary>
    public const string CURRENCY_MINUS = "00 Prefab/General/General - Currency Animation Minus";
    public const string CURRENCY_PLUS = "00 Prefab/General/General - Currency Animation Plus";
    public const string CURRENCY_PLUS_TRAINING = "00 Prefab/General/General - Currency Animation Training";

    public const string TRAINING_TIMER = "00 Prefab/Shared/Training Timer";
    /// <summary>
    /// The mannequin base and model are separate assets in the Shared folder.
    /// </summary>
    public const string MANNEQUIN_BASE = "00 Prefab/Shared/Mannequin - Base";
    public const string MANNEQUIN_MODEL = "00 Prefab/Shared/Mannequin - Model";

    public const string MODEL_SHIRTNAME = "00 Prefab/3D Model/Shirt Name";
    public const string MODEL_SHIRTNUMBER = "00 Prefab/3D Model/Shirt Number";
	/// <summary>
	/// The effects folder and asset use underscores, unlike the space-separated names elsewhere.
	/// </summary>
	public const string VFX_PARTICLE_REWARD = "00 Prefab/Vfx_Particles/Vfx_popupreward_particle";

	public const string NEWSPAPER_SPONSOR = "00 Prefab/Popups/Popup Newspaper/Popup Newspaper Sponsorship";
	/// <summary>
	/// Despite the NEWS prefix, this path and the three general news popups below sit directly in
	/// Popups, not in the Popup Newspaper subfolder.
	/// </summary>
	public const string NEWS_COMP_POS = "00 Prefab/Popups/Popup Winner Rewards";
    public const string NEWS_GENERAL_LARGE = "00 Prefab/Popups/Popup Latest Updates";
    public const string NEWS_GENERAL_CHARA = "00 Prefab/Popups/Popup News Character";
    public const string NEWS_GENERAL_POSTER = "00 Prefab/Popups/Popup News Poster";

	/// <summary>
	/// The season, league and cup newspapers all share the Popup Newspaper subfolder.
	/// </summary>
	public const string NEWS_SEASON_END = "00 Prefab/Popups/Popup Newspaper/Popup Newspaper Season Winners";
	public const string NEWS_SEASON_START = "00 Prefab/Popups/Popup Newspaper/Popup Newspaper New Amateur Season";
	public const string NEWS_LEAGUE_GENERAL = "00 Prefab/Popups/Popup Newspaper/Popup Newspaper Top of the League";
	public const string NEWS_CUP_GENERAL = "00 Prefab/Popups/Popup Newspaper/Popup Newspaper End Season Trophy";
	public const string NEWS_CUP_CHAMPIONS = "00 Prefab/Popups/Popup Newspaper/Popup Newspaper Champion Winners";


}
