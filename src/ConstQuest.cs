/// <summary>
/// Defines quest constants: integer quest states, two update modes, two quest type names, category
/// strings naming player actions, and condition key strings. States take values 0 through 3, for
/// none, activated, completed and claimed. Category and condition values are lowercase text and do
/// not always match their constant names.
/// </summary>
public class ConstQuest {
    //Quest States
    public const int STATE_NONE = 0;
    public const int STATE_ACTIVATED = 1;
    public const int STATE_COMPLETED = 2;
    public const int STATE_CLAIMED = 3;
    /// <summary>
    /// Update modes reuse 0 and 1, the same values as STATE_NONE and STATE_ACTIVATED, so an int
    /// alone cannot tell a mode from a state.
    /// </summary>
    public const int UPDATE_INC = 0;
    public const int UPDATE_SET = 1;

    public const string TYPE_LINEAR = "linear";
    public const string TYPE_SIDE = "side";

    public const string CAT_DOREGEN						= "doregeneration";
	public const string CAT_USESPORTSLAB				= "usesportslab";
	public const string CAT_USESKILLCARD				= "useskillcard";
	public const string CAT_ADDCARDEXP					= "addcardexp";
	/// <summary>
	/// The value carries a do prefix that the constant name lacks, as do both challenge entries.
	/// </summary>
	public const string CAT_EVOLVECARD					= "doevolvecard";
	public const string CAT_USEEQUIPMENT				= "useequipment";
	public const string CAT_REPAIREQUIPMENT				= "repairequipment";
	public const string CAT_FUSEEQUIPMENT				= "fuseequipment";
	public const string CAT_DOTRAINSTATS				= "dotrainstats";
	public const string CAT_USECONSUMABLE				= "useconsumable";
	public const string CAT_WATCHMATCH					= "watchmatch";
	public const string CAT_STARTSIDEJOB				= "startsidejob";
	public const string CAT_CHECKCOMPLETEDSIDEJOBS		= "checkcompletedsidejobs";
	public const string CAT_SUBMITINTERVIEWANSWER		= "submitinterviewanswer";
	public const string CAT_SUGGESTCLUBFORMATIONLINEUP	= "suggestclubformationlineup";
	public const string CAT_DOSIGNCONTRACTRAISESALARY	= "dosigncontractraisesalary";
	public const string CAT_SETSHIRTNUMBERSELF			= "setshirtnumberself";
	public const string CAT_BUYSHOPEQUIPMENTS			= "buyshopequipments";
	/// <summary>
	/// NPC and PVP appear only in the names; the values are doquestchallenge and dochallenge.
	/// </summary>
	public const string CAT_CHALLENGENPC 				= "doquestchallenge";
	public const string CAT_CHALLENGEPVP 				= "dochallenge";
	public const string CAT_CLAIMREWARDS				= "claimrewards";

	/// <summary>
	/// Condition keys mix plain words with snake case, and several values are shortened or reworded
	/// from the name, such as firstclubwatch here.
	/// </summary>
	public const string COND_FIRSTWATCH					= "firstclubwatch";
	public const string COND_ITEMID						= "item_id";
	public const string COND_LEVEL						= "level";
	public const string COND_RANK						= "rank";
	public const string COND_WINRESULT					= "win_result";
	public const string COND_CATEGORY					= "category";
	public const string COND_GRADE						= "grade";
	public const string COND_NAME						= "name";
	public const string COND_INCSTAT					= "inc_stat";
	public const string COND_PREMIUM					= "premium";
	public const string COND_PERSONAL					= "personal";
	public const string COND_NEWRANK					= "get_rank";
	public const string COND_TARGETSLOT					= "target_slot";
	public const string COND_MAXLEVEL					= "to_maxlvl";
	public const string COND_ISLEVELUP					= "is_lvlup";
	public const string COND_CODE						= "code";
	public const string COND_SCORE						= "score";
	public const string COND_RWDCASH					= "rwd_cash";
	public const string COND_RWDEXP						= "rwd_exp";
	/// <summary>
	/// The key text is rwd_reputation, not fame; likewise COND_NEWRANK is get_rank, COND_MAXLEVEL
	/// is to_maxlvl and COND_ISLEVELUP is is_lvlup.
	/// </summary>
	public const string COND_RWDFAME					= "rwd_reputation";
	public const string COND_LOAD						= "load";
	public const string COND_RAISED						= "raised";
	public const string COND_NUMBER						= "number";
	public const string COND_EQPLEVEL					= "equiplevel";
	public const string COND_CASH						= "cash";
	public const string COND_CHALLENGE					= "challenge";
	public const string COND_LEVELUPCOUNT				= "lvlupcount";
	public const string COND_DURABILITY					= "durability";
	public const string COND_DEFAULT					= "default";
}
