/*
 * Runs the login handshake through the LoginRequest singleton. Each Login method stores its
 * caller's callback in the single static OnComplete and builds a payload of guid and device data,
 * plus a transfer code or user id. It then names OnLoginComplete as the handler. By error code and
 * action name, OnLoginComplete chooses to sync account, session, server time and random seed, save
 * a UserPersistence, or replace the GUID. It then forwards the same arguments to OnComplete. A
 * second login started before the first answers replaces the first caller's callback.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class LoginRequestHandler
{
	/// <summary>
	/// Each value is sent as the action name and compared again as retType in OnLoginComplete, so
	/// both uses must stay in step.
	/// </summary>
	public const string LOGIN_CREATENEWUSER = "login_createnewuser";
	public const string LOGIN_CREATEGUEST = "login_createguest";
	public const string LOGIN_RESTOREDATAFROMANOTHERPLATFORM = "login_restoredatafromanotherplatform";
	public const string LOGIN_STANDARD = "login_standard";
	public const string LOGIN_CHECKTRANSFERCODEFROMANOTHERPLATFORM = "login_checktransfercodefromanotherplatform";
	
	static LoginRequest.RequestCallback OnComplete;

	private class LoginCreateNewUserData : LoginRequest.ActData
	{
		public string guid;
		public UserAccount.DeviceData device;
	}
	
	private class LoginCreateGuestData : LoginRequest.ActData
	{
		public string guid;
		public UserAccount.DeviceData device;
	}

	/// <summary>
	/// Inherits guid and device from LoginCreateNewUserData and adds the transfer code; both
	/// transfer-code calls and the restore call use it.
	/// </summary>
	private class LoginRestoreReqData : LoginCreateNewUserData
	{
		public string code;
	}

	private class LoginStandardReqData : LoginCreateNewUserData
	{
		public string user_id;
	}

	/// <summary>
	/// Filled by Newtonsoft ToObject, which matches fields to JSON keys by name. A missing key
	/// leaves the initial value: no sesskey gives string.Empty, while device and chardata stay
	/// null.
	/// </summary>
	private class LoginResponseData
	{
		public class LoginUserAccount
		{
			public string user_id = string.Empty;
			public string guid = string.Empty;
			public int created;
			
			public UserAccount.DeviceData device;
			
			public string intro_phase = string.Empty;
		}
		
		public LoginUserAccount useraccount = new LoginUserAccount();
		public string sesskey = string.Empty;
		
		public int randseed;
		public int randcount;
		
		public int servertime;

		public BaseUser chardata;
	}

	#region LoginHandler
	public static void Reset()
	{
		OnComplete = null;
	}

	public static void LoginCreateNewUser (LoginRequest.RequestCallback cback)
	{
		OnComplete = cback;
		
		LoginCreateNewUserData reqData = new LoginCreateNewUserData();
		reqData.guid = UserAccount.GetInstance().guid;
		reqData.device = UtilGeneral.HelperGetDeviceData();

		LoginRequest.GetInstance().requestData(LOGIN_CREATENEWUSER, reqData, OnLoginComplete);
	}

	public static void LoginCreateGuest (LoginRequest.RequestCallback cback)
	{
		OnComplete = cback;

		LoginCreateGuestData reqData = new LoginCreateGuestData();
		reqData.guid = UserAccount.GetInstance().guid;
		// Guest login takes device data from HelperGetDeviceDataGuest rather than
		// HelperGetDeviceData; the payload shape matches the new-user one.
		reqData.device = UtilGeneral.HelperGetDeviceDataGuest();
	
		LoginRequest.GetInstance().requestData(LOGIN_CREATEGUEST, reqData, OnLoginComplete);
	}

	public static void LoginCheckTransferCodeFromAnotherPlatform (string transferCode, string newGuid, LoginRequest.RequestCallback cback)
	{
		OnComplete = cback;
		
		LoginRestoreReqData reqData = new LoginRestoreReqData();

		// The guid comes from newGuid, not UserAccount, and on success OnLoginComplete syncs
		// nothing for this action, so the caller gets the raw data.
		reqData.guid = newGuid;
		reqData.device = UtilGeneral.HelperGetDeviceData();
		reqData.code = transferCode;

		LoginRequest.GetInstance().requestData(LOGIN_CHECKTRANSFERCODEFROMANOTHERPLATFORM, reqData, OnLoginComplete);
	}

	// This is for DeviceLogin which needs its own set of device data.
	public static void LoginCheckTransferCodeFromAnotherPlatform (string transferCode, string newGuid, UserAccount.DeviceData deviceData, LoginRequest.RequestCallback cback)
	{
		OnComplete = cback;
		
		LoginRestoreReqData reqData = new LoginRestoreReqData();
		
		reqData.guid = newGuid;
		reqData.device = deviceData;
		reqData.code = transferCode;
		
		LoginRequest.GetInstance().requestData(LOGIN_CHECKTRANSFERCODEFROMANOTHERPLATFORM, reqData, OnLoginComplete);
	}
	
	public static void LoginRestoreDataFromAnotherPlatform (string transferCode, string newGuid, LoginRequest.RequestCallback cback)
	{
		OnComplete = cback;
		
		LoginRestoreReqData reqData = new LoginRestoreReqData();
		
		reqData.guid = newGuid;
		reqData.device = UtilGeneral.HelperGetDeviceData();
		reqData.code = transferCode;
		
		// On success only the returned persistence is saved; account fields and session are left
		// as they were.
		LoginRequest.GetInstance().requestData(LOGIN_RESTOREDATAFROMANOTHERPLATFORM, reqData, OnLoginComplete);
	}
	
	public static void LoginStandard (LoginRequest.RequestCallback cback)
	{
		OnComplete = cback;
		
		LoginStandardReqData reqData = new LoginStandardReqData();
		reqData.guid = UserAccount.GetInstance().guid;
		reqData.device = UtilGeneral.HelperGetDeviceData();
		// Both ids come from the current UserAccount. On success SyncAccountData runs with
		// saveData false, so they are not written to persistence again.
		reqData.user_id = UserAccount.GetInstance().userID;
		
		LoginRequest.GetInstance().requestData(LOGIN_STANDARD, reqData, OnLoginComplete);
	}

	private static void OnLoginComplete (string retType, JObject data, string error)
	{
		switch(error)
		{
		// #0 is the success code. The inner switch names which syncs run for each action, and the
		// transfer-code check matches no case, so it gets none.
		case "#0":
			switch(retType)
			{
			case LOGIN_CREATENEWUSER:
			case LOGIN_CREATEGUEST:
				// New accounts sync the account first, saving user id and GUID via saveData true,
				// and then save persistence.
				SyncAccountData(data, true);
				SyncUserPersistence(data);
				break;
				
			case LOGIN_STANDARD:
				SyncAccountData(data, false);
				break;
				
			case LOGIN_RESTOREDATAFROMANOTHERPLATFORM:
				SyncUserPersistence(data);
				break;
			}
			break;
			
		case "#5001":
			Debug.LogWarning("GUID already registered");
			switch(retType)
			{
			// The transfer-code flows use a GUID the caller supplied, so a clash leaves it alone;
			// every other action gets a fresh GUID from UserAccount.
			case LOGIN_CHECKTRANSFERCODEFROMANOTHERPLATFORM:
			case LOGIN_RESTOREDATAFROMANOTHERPLATFORM:
				break;
				
			default:
				// Generate new guid
				UserAccount.GetInstance().generateNewGuid();
				break;
			}
			break;
			
		default:
			Debug.LogWarning("Error : " + retType + " : " + error);
			break;
		}
		
		// Runs after any sync, so the caller sees the updated singletons; it runs for failures
		// too, with the same error string.
		if (OnComplete != null)
			OnComplete(retType, data, error);
	}
	
	private static void SyncAccountData (JObject data, bool saveData)
	{
		LoginResponseData loginData = data.ToObject<LoginResponseData>();
		
		UserAccount account = UserAccount.GetInstance();
		// userID must be set before setUserSession, which is passed account.userID. The response
		// guid is not copied, so SetUserIDAndGUID below saves the GUID the account already held.
		account.userID = loginData.useraccount.user_id;
		account.introPhase = loginData.useraccount.intro_phase;
		account.device = loginData.useraccount.device;
		
		UtilTime.SetServerTime(loginData.servertime);
		ActionRequest.GetInstance().setUserSession(account.userID, loginData.sesskey);
		UtilRandomizer.GetInstance().initialize(loginData.randseed, loginData.randcount);
		
		// An empty auth_id is skipped and never passed to setAuthId, while the guest flag is
		// passed every time.
		if (!string.IsNullOrEmpty(account.device.auth_id))
			UserPersistence.GetDeviceInstance().setAuthId(account.device.auth_id);
		UserPersistence.GetDeviceInstance().setGuest(account.device.guest);

		//If requested, save user id and guid
		if (saveData)
			UserPersistence.SetUserIDAndGUID(account.userID, account.guid);
	}
	
	private static void SyncUserPersistence (JObject data)
	{
		// A response without a userpersistence key yields a new UserPersistence(true), which is
		// then saved in its place.
		UserPersistence persistence = (data["userpersistence"] == null)? new UserPersistence(true) : data["userpersistence"].ToObject<UserPersistence>();
		persistence.savePersistence();
	}
	#endregion
}
