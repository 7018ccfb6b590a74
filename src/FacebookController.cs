using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

/// <summary>
/// Single shared Facebook wrapper, created on first access through Instance; the constructor is
/// private, so Instance is the only way to get one.
/// </summary>
public class FacebookController {

	public delegate void LoginCallback(FBResult result);
	public delegate void FbfunctionCallback(FBResult result);


	
	// instance
	private static FacebookController _instance;
	
	// loading state vars
	private bool _isInit;
	private bool _isLogin;
	private bool _isUserInfoLoaded;
	private bool _isFriendsInfoLoaded;

	public static FacebookController Instance {
		get {
			if (_instance == null) {
				_instance = new FacebookController ();
			}
			
			return _instance;
		}
	}
	
	public bool isInit {
		get{ return _isInit; }
	}
	
	public bool isLogin {
		get{ return _isLogin; }
	}
	
	public bool isUserInfoLoaded{
		get { return _isUserInfoLoaded; }
	}

	public bool isFriendsInfoLoaded{
		get { return _isFriendsInfoLoaded; }
	}
	
	//delegate and events declaration

	private EventDelegate.Callback initCallback;
	public LoginCallback onLoginCallback;
	public EventDelegate.Callback onLoadFriendsCallback;




	public List<BaseFbUserData> friendList;
	public List<string> fbidList;

	public string fbid;

	//constructor
	private FacebookController ()
	{
		friendList = new List<BaseFbUserData> ();
		fbidList = new List<string> ();
		fbid = string.Empty;
	}
	
	//instance management and initialization

	
	public void init (EventDelegate.Callback _onInitComplete)
	{
		if (!isInit) {
			initCallback = _onInitComplete;
			// The callback is stored before FB.Init so that onInit can invoke it when the SDK
			// reports completion.
			FB.Init (onInit);
		}
	}
	
	
	void onInit ()
	{
		_isInit = true;
		if (initCallback != null)
			initCallback ();
	}
	
	//login/logout using facebook sdk
	
	/// <summary>
	/// Logins the specified callback using Facebook.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void login (LoginCallback _onLoginCallback)
	{
		// Stored in a field, so a second login before the first completes replaces it and only the
		// latest caller is notified.
		onLoginCallback = _onLoginCallback;
		FB.Login ("public_profile,email,user_friends", onFbLogin);
	}
	
	/// <summary>
	/// Ons the fb login.
	/// </summary>
	/// <param name="result">Result.</param>
	public void onFbLogin (FBResult result)
	{
		// if login fine, login state becomes true
		if (!String.IsNullOrEmpty (result.Error)) {
			//Error Handling
			_isLogin = false;
			Debug.Log ("Error " + result.Error);
		} else if (!FB.IsLoggedIn) {
			_isLogin = false;
			Debug.Log ("Login cancelled by Player");
		} else {
			_isLogin = true;
			// Missing "user_id" makes the indexer return null and ToString throw.
			JObject jsonObject = JsonConvert.DeserializeObject<JObject> (result.Text);
			fbid = jsonObject ["user_id"].ToString ();
		}
		
		// execute callback whatever result
		if (onLoginCallback != null)
			onLoginCallback (result);
	
	}
	

	/// <summary>
	///  This function loads all app friends. Friends are those friends that uses game. 
	///	Function Retrieves information about the friends that play the current app.
	/// </summary>
	/// <param name="_onLoadFriendsCallback">Callback function.</param>
	public void loadAllAppFriends (EventDelegate.Callback _onLoadFriendsCallback)
	{
		onLoadFriendsCallback = _onLoadFriendsCallback;
		if (isLogin) {
			// Both lists are cleared here, not per page, because ParseFriendData appends every
			// page to them.
			fbidList.Clear ();
			friendList.Clear (); 
			FB.API ("/me/friends?limit=25&fields=first_name,id,last_name,name,link,locale,location", Facebook.HttpMethod.GET, friendsDataCallBack);
		} else {
			// The callback still fires when not logged in, so callers must check
			// isFriendsInfoLoaded.
			_isFriendsInfoLoaded = false;
			Debug.LogWarning ("Auth user before loadin data, fail event generated");
			if (onLoadFriendsCallback != null)
				onLoadFriendsCallback ();
		}
	}
	
	private void friendsDataCallBack (FBResult result)
	{
		// On error the result is only logged and the friends callback is not invoked.
		if (!String.IsNullOrEmpty (result.Error)) {
			Debug.Log (result.Error);
		} else {
			ParseFriendData (result.Text);
		}
	}
	
	private void ParseFriendData (string fbResultText)
	{
		// Set on the first parsed page, before later pages have arrived.
		_isFriendsInfoLoaded = true;
		JObject jsonObject = (JObject)JsonConvert.DeserializeObject (fbResultText);
		Debug.Log (fbResultText);
		if (jsonObject ["data"] != null) {
			List<BaseFbUserData> usersData = jsonObject ["data"].ToObject<List<BaseFbUserData>> ();
			int count = 0;
			foreach (BaseFbUserData userData in usersData) {
				count++;
				friendList.Add (userData);
				fbidList.Add (userData.id);
			}
			usersData.Clear ();
			// A page with fewer than 25 entries is the last one. For example, 60 friends arrive as
			// 25, 25 and 10.
			if (count < 25 || jsonObject ["paging"] ["cursors"] ["after"] == null) {
				if (onLoadFriendsCallback != null) {
					onLoadFriendsCallback ();
					// Cleared so that the callback fires only once per load.
					onLoadFriendsCallback = null; 
				}
				return;
			} else {
				string after = jsonObject ["paging"] ["cursors"] ["after"].ToString ();
				// Requests the next page after the cursor. Results keep accumulating through the
				// same handler.
				FB.API ("/me/friends?limit=25&fields=first_name,id,last_name,name,link,locale,location&after=" + after, Facebook.HttpMethod.GET, friendsDataCallBack);
			}
		} else if (onLoadFriendsCallback != null) {
			onLoadFriendsCallback ();
			onLoadFriendsCallback = null; 
		}
	}
	
	
	
	/// <summary>
	///  This function is used to send invite through facebook. 
	///	It's opens a pop-up window that calls user to invite friends
	/// </summary>
	/// <param name="message">message that user sends to other people.</param>
	/// <param name="onAppRequestCallback">Callback function.</param>
	public void appRequest (string message, Facebook.FacebookDelegate onAppRequestCallback)
	{
		FB.AppRequest (message, null, null, null, null, "", "", onAppRequestCallback);
	}
	
	/// <summary>
	///  This function is used to send invite through facebook. 
	///	It's opens a pop-up window that calls user to invite friends
	/// </summary>
	/// <param name="message">message that user sends to other people.</param>
	/// <param name="onAppRequestCallback">Callback function.</param>
	public void appRequest (string message, bool exclude_app_user, Facebook.FacebookDelegate onAppRequestCallback)
	{
		if (exclude_app_user) {
			List<object> filters = new List<object> ();
			// Limits the invite dialog to friends who do not use the app.
			filters.Add ("app_non_users");
			FB.AppRequest (message, null, filters, null, null, "", "", onAppRequestCallback);
		} else {
			FB.AppRequest (message, null, null, null, null, "", "", onAppRequestCallback);
		}
	}
	


	//logout of fb
	public void logout ()
	{
		// Only the login flag is reset. fbid and the friend lists keep their values.
		_isLogin = false;
		FB.Logout ();
	}

}
