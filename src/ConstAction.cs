/// <summary>
/// Holds the action identifiers as compile-time string constants, each a lowercase group, a dot and
/// an action name, such as "card.sellcards". The class has no methods or state, and other code
/// reads the fields directly. The group part of each value matches the heading comment above its
/// block, and the final block uses the friend prefix. Because C# copies const values into every
/// caller when it compiles, renaming a field leaves the string untouched. Changing a value only
/// reaches other assemblies once they are rebuilt.
/// </summary>
public class ConstAction {

    // Profile actions
    public const string PROFILE_REGISTERNAME              = "profile.registername";
    public const string PROFILE_CREATEINITIALAVATARANDPOS = "profile.createinitialavatarandpos";
    public const string PROFILE_DOTRAINSTATS              = "profile.dotrainstats";
    public const string PROFILE_GETUSERSELFALLDATA        = "profile.getuserselfalldata";
    /// <summary>
    /// This field has the same suffix as CLUB_GETUSERHOMEHUBDATA below, yet the two values differ
    /// ("profile.getuserhomehubdata" versus "club.getclubselfhubdata"), so the field name alone
    /// does not show which string it holds.
    /// </summary>
    public const string PROFILE_GETUSERHOMEHUBDATA        = "profile.getuserhomehubdata";
    public const string PROFILE_GETUSERGIFTS              = "profile.getusergifts";
    public const string PROFILE_GETDATAUSERS              = "profile.getdatausers";
    public const string PROFILE_DOREGENERATION            = "profile.doregeneration";
    public const string PROFILE_UPDATEINTROPHASE          = "profile.updateintrophase";
    public const string PROFILE_BINDGUESTACCOUNT          = "profile.bindguestaccount";
    public const string PROFILE_LOADEXISTINGBINDACCOUNTFROMOPTIONS = "profile.loadexistingbindaccountfromoptions";
    public const string PROFILE_GENERATETRANSFERCODE	  = "profile.generatetransfercode";
    public const string PROFILE_GETLEADERBOARDRANK        = "profile.getleaderboardrank";
    /// <summary>
    /// Kept apart from QUEST_WATCHMATCH by both prefix and action: this value is
    /// "profile.watchmatchstandard" while the quest one is "quest.watchmatch".
    /// </summary>
    public const string PROFILE_WATCHMATCHSTANDARD        = "profile.watchmatchstandard";
    public const string PROFILE_CLAIMDAILYLOGIN           = "profile.claimdailylogin";
    public const string PROFILE_CLAIMRATEREWARD           = "profile.claimratereward";
    /// <summary>
    /// The field name says REWARD but the value ends in "claimtutorialcomplete"; code that compares
    /// action strings only sees the value, so renaming the field is harmless while editing the
    /// value is not.
    /// </summary>
    public const string PROFILE_CLAIMTUTORIALREWARD       = "profile.claimtutorialcomplete";
    public const string PROFILE_DOREADNEWS                = "profile.doreadnews";
    
    // Card actions
    public const string CARD_USESKILLCARD                 = "card.useskillcard";
    public const string CARD_ADDCARDEXP                   = "card.addcardexp";
    public const string CARD_DOEVOLVECARD                 = "card.doevolvecard";
    public const string CARD_SELLCARDS                    = "card.sellcards";
    public const string CARD_EXPANDMAXCARDQTY             = "card.expandmaxcardqty";
    public const string CARD_UNLOCKCARDSLOT               = "card.unlockcardslot";
    
    // Equipment actions
    public const string EQUIPMENT_USEEQUIPMENT            = "equipment.useequipment";
    public const string EQUIPMENT_REMOVEEQUIPMENT         = "equipment.removeequipment";
    public const string EQUIPMENT_FUSEEQUIPMENT           = "equipment.fuseequipment";
    public const string EQUIPMENT_SELLEQUIPMENTS          = "equipment.sellequipments";
    public const string EQUIPMENT_REPAIREQUIPMENT         = "equipment.repairequipment";

    // Consumable actions
    public const string CONSUMABLE_USECONSUMABLE          = "consumable.useconsumable";
    public const string CONSUMABLE_CLAIMSINGLEGIFT        = "consumable.claimsinglegift";
    public const string CONSUMABLE_CLAIMALLGIFTS          = "consumable.claimallgifts";

    // Quest actions
    public const string QUEST_CHANGECITY                  = "quest.changecity";
    public const string QUEST_UPDATECURRACTIVESET         = "quest.updatecurractiveset";
    public const string QUEST_CLAIMREWARDS                = "quest.claimrewards";
    /// <summary>
    /// The value is "quest.doquestchallenge", which differs from "challenge.dochallenge" in both
    /// prefix and action, even though both field names end in DOCHALLENGE.
    /// </summary>
    public const string QUEST_DOCHALLENGE                 = "quest.doquestchallenge";
    public const string QUEST_WATCHMATCH                  = "quest.watchmatch";
    /// <summary>
    /// The value spells out "checkcompletedroutinequests", which is longer than the field name
    /// suggests.
    /// </summary>
    public const string QUEST_CHECKROUTINE                = "quest.checkcompletedroutinequests";
    /// <summary>
    /// The field name is singular but the value is plural: "quest.claimsponsorrewards".
    /// </summary>
    public const string QUEST_CLAIMSPONSORREWARD          = "quest.claimsponsorrewards";
    public const string QUEST_SELECTSPONSOR               = "quest.selectsponsor";
    public const string QUEST_CANCELSPONSOR               = "quest.cancelsponsor";

    // Club actions
    public const string CLUB_GETCONTRACTOFFERS            = "club.getcontractoffers";
    public const string CLUB_DONEGOTIATESALARY            = "club.donegotiatesalary";
    public const string CLUB_DOSIGNCONTRACTNEWCLUB        = "club.dosigncontractnewclub";
    public const string CLUB_DOSIGNCONTRACTRAISESALARY    = "club.dosigncontractraisesalary";
    public const string CLUB_GETDATACLUB                  = "club.getdataclub";
    public const string CLUB_GETCLUBFIXTURES              = "club.getclubfixtures";
    public const string CLUB_SETSHIRTNUMBERSELF           = "club.setshirtnumberself";
    public const string CLUB_GETPREMATCHDATA              = "club.getprematchdata";
    public const string CLUB_READJOINCLUBNEWS             = "club.readjoinclubnews";
    /// <summary>
    /// Despite the field name, the value is "club.getclubselfhubdata"; search for this string
    /// rather than the name it shares with the profile action.
    /// </summary>
    public const string CLUB_GETUSERHOMEHUBDATA           = "club.getclubselfhubdata";
    public const string CLUB_SUGGESTCLUBFORMATIONLINEUP   = "club.suggestclubformationlineup";

    // Challenge actions
    public const string CHALLENGE_GETCHALLENGELIST        = "challenge.getchallengelist";
    public const string CHALLENGE_GETCHALLENGELOGS        = "challenge.getchallengelogs";
    public const string CHALLENGE_DOCHALLENGE             = "challenge.dochallenge";
    public const string CHALLENGE_SETCHALLENGETYPE        = "challenge.setchallengetype";
    public const string CHALLENGE_REFRESHPLAYERSDATA      = "challenge.refreshplayersdata";

    // Mailbox actions
    public const string MAIL_GETUSERMAILS                 = "mail.getusermails";
    public const string MAIL_DELETESPECIFICMAIL           = "mail.deletespecificmail";

    // Premium
    public const string PREMIUM_REFILLENERGY              = "premium.refillenergy";
    public const string PREMIUM_REFILLCONDITION           = "premium.refillcondition";
    public const string PREMIUM_REFILLINJURY              = "premium.refillinjury";
    public const string PREMIUM_GETSHOPEQUIPMENTSDATA     = "premium.getshopequipmentsdata";
    public const string PREMIUM_BUYSHOPEQUIPMENTS         = "premium.buyshopequipments";
    public const string PREMIUM_USESPORTSLAB              = "premium.usesportslab";
    public const string PREMIUM_BUYLIMITEDPACKAGE         = "premium.buylimitedpackage";
    public const string PREMIUM_DOTRANSACTIONIAP          = "premium.dotransactioniap";
    public const string PREMIUM_BUYCASH                   = "premium.buycash";

    // SideJobs
    public const string SIDEJOBS_STARTDOJOB               = "sidejobs.startsidejob";
    /// <summary>
    /// Like the start action above, whose value is "sidejobs.startsidejob", this value repeats
    /// sidejob in the action part: "sidejobs.checkcompletedsidejobs".
    /// </summary>
    public const string SIDEJOBS_CHECKCOMPLETEDJOBS       = "sidejobs.checkcompletedsidejobs";
    
    // Competition
    public const string COMPETITION_GETCOMPDATA           = "competition.getdatacomp";
    /// <summary>
    /// The competition data action above holds "competition.getdatacomp", with its words in the
    /// opposite order to its field name.
    /// </summary>
    public const string COMPETITION_GETINTERVIEWDATA      = "competition.getinterviewdata";
    public const string COMPETITION_SUBMITINTERVIEWANSWER = "competition.submitinterviewanswer";

    /// <summary>
    /// The friend fields share the friend prefix in their values, and several values differ from
    /// their field names, as the lines below show.
    /// </summary>
    public const string FRIEND_SAVEFRIENDLYSETUP				= "friend.savefriendlysetup";
	public const string FRIEND_DOFRIENDLYMATCH					= "friend.dofriendlymatch";	
	public const string FRIEND_CHECKFRIENDLYMATCH				= "friend.checkfriendlymatch";
	public const string FRIEND_CLAIMFRIENDLYMATCH				= "friend.claimfriendlymatch";	
	public const string FRIEND_GETSETUPDETAIL					= "friend.getsetupdetail";
	/// <summary>
	/// The value is "friend.sendfriendrequest", with friend repeated in the action part.
	/// </summary>
	public const string FRIEND_SENDREQUEST						= "friend.sendfriendrequest";
	public const string FRIEND_ACCEPTREQUEST					= "friend.acceptfriendrequest";	
	public const string FRIEND_REJECTREQUEST					= "friend.rejectfriendrequest";
	public const string FRIEND_CANCELREQUEST					= "friend.cancelfriendrequest";
	/// <summary>
	/// The field is named as a request, but its value is "friend.removefriend", unlike the reject
	/// and cancel request values.
	/// </summary>
	public const string FRIEND_REMOVEREQUEST					= "friend.removefriend";
	/// <summary>
	/// The value is "friend.searchname", which is shorter than the field name.
	/// </summary>
	public const string FRIEND_SEARCHBYNAME						= "friend.searchname";
	public const string FRIEND_GETFRIENDDATA					= "friend.getfrienddata";
	public const string FRIEND_GETBASEFRIENDDATA				= "friend.getbasefrienddata";
	/// <summary>
	/// The value is "friend.setupfacebookfriendsdata", not a plain set action.
	/// </summary>
	public const string FRIEND_SETFACEBOOKFRIENDS				= "friend.setupfacebookfriendsdata";	
	/// <summary>
	/// The value uses the short form "friend.unlinkfb".
	/// </summary>
	public const string FRIEND_UNLINKFACEBOOK					= "friend.unlinkfb";	
}
