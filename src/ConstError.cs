/// <summary>
/// Error codes the server returns, each as "#" followed by digits. The first digit groups the kind:
/// 1 is validation, 2 security, 3 database, 4 action dispatch, 5 login, 6 profile, 7 general
/// feature rules, 8 in-app purchase and 9 system. The "#0" code means success, so any other value
/// is an error.
/// </summary>
public class ConstError {

	public const string NO_ERROR			  = "#0";		// System - No Error
	
	// Validation errors
	public const string INCOMPLETE_DATA 	  = "#1001";	// Verification Error - Incomplete Data
	public const string INCORRECT_DATA 	      = "#1002";	// Verification Error - Incorrect Data
	public const string INCORRECT_RANDOM 	  = "#1003";	// Verification Error - Incorrect Random string
																// Should not be be happening since client is the one
																// who generate it.
																
	// Security errors
	public const string VERIFY_BATCH 		  = "#2001";	// Authorize Error - Batch verification invalid
	public const string VERIFY_SIG 			  = "#2002";	// Authorize Error - incorrect authenticator
	public const string VERIFY_SESSKEY 		  = "#2003";	// Authorize Error - incorrect session key
	public const string LOGIN_TIME_LIMIT	  = "#2004";	// Login Error - account still locked due to login attempt
	/// <summary>
	/// This one has no description; only the code value is given here.
	/// </summary>
	public const string SESSION_PREMATURE	  = "#2005";
	
	public const string MONGO_ERROR			  = "#3001";	// Server Error - MongoDB
	public const string DATA_NOT_FOUND		  = "#3002";	// FeatureActionSet Error - Requested retireved data from server is empty
	public const string MONGO_INVALID_COLL    = "#3003";    // MongoDB Error - Invalid DB Collection Access

	// Server side action error
	public const string ACT_UNKNOWN_LOGIN_TYPE = "#4001";	// FeatureActionSet Error - Trying to doLogin with unknown login type
	public const string ACT_FAILED			   = "#4002";	// FeatureActionSet Error - error in submitting feature action set
	public const string ACT_PAIR_FORMAT_WRONG  = "#4003";	// FeatureActionSet Error - on feature action being submitted, error means
																// that client sending action has wrong format.
	public const string ACT_UNKNOWN_MODULE     = "#4005";	// FeatureActionSet - on batch submission, on module being sent is wrong
	public const string ACT_UNKNOWN_ACTION     = "#4006";   // FeatureActionSet - on batch submission, on action being sent is wrong
	
	// Login
	public const string LOGIN_GUID_EXISTS 	  = "#5001";	// Login Error - generated guid already been used.
																// Theoretically it should not occure or
																// negligiable
	public const string BIND_EMAIL_USED		  = "#5002";	// Login Error - email already used
	public const string BIND_ACCOUNT_BINDED   = "#5003";	// Login Error - account already bind
	public const string BIND_WRONG_PASSWORD   = "#5004";	// Login Error - Wrong password when binding another account
															// with existing targetID
	public const string ACCOUNT_VERSION		  = "#5005";    // Login Error - Device not updated to latest version
	public const string ACCOUNT_INVALID       = "#5006";    // Login Error - Failure to get accountDetail
    public const string AUTHID_INVALID        = "#5007";    // Load Error : authID not in tblAccount
    /// <summary>
    /// This code sits outside the #500x run, at #5101.
    /// </summary>
    public const string ACCOUNT_BANNED        = "#5101";    // Account Banned

	// Profile
	public const string PROFILE_EXISTING_NAME = "#6001";	// Register name : name already existed.
															// client should provide a more specific error
															// to user.
	// GENERICS

	// not sufficient ETC_ - in other words, general purpose
	public const string ETC_DOLLAR_NOT_ENOUGH  = "#7001";	// FeatureActionSet Error - performing an action resulting in a fee
	                                                        // not enough dollars to afford it. 
																// A fee defined by a price with trigger=USING
	public const string ETC_GOLD_NOT_ENOUGH    = "#7002";	// FeatureActionSet Error - performing an action resulting in a fee
																// not enough gold to afford it. 
																// A fee defined by a price with trigger=USING
	public const string ETC_COST_NOT_ENOUGH    = "#7003";	// FeatureActionSet Error - performing an action resulting in a fee
																// not enough following targeted value:
																// ENERGY, CONDITION, TRAINING POINT
																// $energy, $condition, $trainpoint as ids in price table
	public const string ETC_TEAMUP_TIME		   = "#7005";	// FeatureActionSet Error - Time has passed for Team Up start
	public const string ETC_TEAMUP_EXISTS	   = "#7006";	// FeatureActionSet Error - Team Up feature – invite to a team to join
															// an existing team
	public const string ETC_CARD_LEVEL_MAX	   = "#7007";	// FeatureActionSet Error - Level of card already at maximum
	public const string ETC_GACHA_MACHINE	   = "#7008";   // FeatureActionSet Error - Gacha machine invalid
	public const string ETC_RAND_RESULT		   = "#7009";   // FeatureActionSet Error - Invalid result of random procedure
	public const string ETC_SIGNCONTRACT_FAIL  = "#7011";   // FeatureActionSet Error – dosigncontractnewclub, chance test failed.
	public const string ETC_CARD_QTY_OVER	   = "#7012";   // Card Qty for Equiping Card Board Reached Max.
    public const string ETC_FEATURE_LOCKED     = "#7013";   // Feature Unavailable
    public const string ETC_SUGGEST_TIME       = "#7014";   // Suggest reqest is invalid, less than SuggestTimeSpan
    public const string ETC_INVALID_PREMATCH   = "#7015";   // Prematch request invalid, either calling invalid opponent or does playerReq not exist

    public const string ETC_FRIEND_DATA_OUTDATED = "#7017";   // Friend setup data outdated, get base friend data again
    public const string ETC_FRIEND_LIST_MAX      = "#7018";   // Friend list reached maximum
    public const string ETC_FRIEND_REQUEST_MAX   = "#7019";   // Friend request reached maximum
    public const string ETC_FRIEND_CANNOT_RECEIVE_MAX   = "#7020";   // player cannot receive any new friend request
    public const string ETC_FRIEND_SEARCH_INVALID   = "#7021";   // friend search by name invalid
    public const string ETC_FRIEND_ALREADY_EXIST   = "#7022";   // by pass already exist
    public const string ETC_FRIEND_FB_ALREADY_BINDED   = "#7023";   // trying to re-bind facebook if facebookID already exist
    public const string ETC_FRIEND_FB_ID_CHANGED   = "#7024";   // bind new facebook, implicated friend list changes
    public const string ETC_FRIEND_SELF   = "#7025";   // try add itself as a friend

    public const string ETC_SHOP_EXPIRE        = "#7026";   // shop expired for equipment shop or good dealer shop

	// IAP
	public const string IAP_RECEIPT_VERIFY		= "#8001";	// FeatureActionSet Error - Failed to verify the receipt
	public const string IAP_UNKNOWN_PLATFORM		= "#8002";	// FeatureActionSet Error - unknown platform when verifying receipt
	public const string IAP_EXISTING_TRANSID		= "#8003";	// FeatureActionSet Error - transactionId has already been submitted
	public const string IAP_LIMITED_PURCHASE = "#8005";   // Limited Purchase Package - package expires or locked

    // System error
	public const string JSON_DECODE = "#9001"; // Cant even decode BBs into JSON block
    public const string THREAD_EXCEPTION = "#9002"; // Exception in thread, usually exception because of serializing wrong json


	// ========== the rest are Not Error======================
	
	public const string COST_ENERGY = "$energy";
	public const string COST_CONDITION = "$condition";
	public const string COST_TRAIN_POINT = "$trainpoint";
	/// <summary>
	/// Cash has a price id here, yet the shortage errors #7001 and #7002 cover dollars and gold
	/// rather than cash.
	/// </summary>
	public const string COST_CASH = "$cash";

	// training types to charge, in price action priceID="$traintype"
	// which will eventually point to either one of the three prices
	public const string TRAINING_TYPE = "$traintype";
}
