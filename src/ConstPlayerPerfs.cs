/// <summary>
/// Lists string keys in three groups, system, user and system save data, plus a target IPv6 key.
/// Every value is distinct lowercase snake case text.
/// </summary>
public class ConstPlayerPerfs {

    //System
    public const string IS_INIT = "is_init";
    public const string GUID = "guid";
    public const string USER_ID = "user_id";    
    //User
    public const string USER_TUTORIAL = "user_tutorial";
    public const string USER_QUEST = "user_quest";
    public const string USER_SOUND = "user_sound";
    /// <summary>
    /// The key text is user_maildata, longer than the constant name, so searches should match the
    /// value, not the name.
    /// </summary>
    public const string USER_MAIL = "user_maildata";
    public const string USER_MATCH = "user_match";
    public const string USER_FEATURE = "user_feature";
    public const string USER_OTHER = "user_other";
    public const string USER_DEVICE_BIND = "user_device_bind";
	public const string USER_DATA_IAP= "user_data_iap";
    public const string USER_FRIEND = "user_friend";
    public const string USER_PREMIUM = "user_premium";
    public const string USER_GENERAL = "user_general";
    

    // system savedata
    public const string PERSISTANCE_CHANGE = "persist_change";
    public const string ANALYTICS_DATA = "analytics_data";
    public const string APPS_LIMIT_INFO = "apps_limit_info";
   
    public const string TARGET_IPV6 = "target_ipv6";
}
