/*
 * Caches friend data fetched through FriendRequestHandler and runs the friend search,
 * send-request, unfriend and Facebook-connect flows, reporting results in confirmation popups. A
 * lazily created singleton holds dictionaries of friend details, club names and opponent setup
 * details. syncFriendData replaces these dictionaries wholesale from a server payload, and
 * syncNPCData then puts back the configured default NPC. Each asynchronous request stores its
 * caller's callback in one field per kind, which the response handler invokes once and then
 * clears. Local checks run before each request, and server error codes become messages through
 * sendRequestError. After a change, screenRefresh or screenLoadFriendData updates the profile
 * popup and, unless nonscreenMode is set, the FriendScreen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Newtonsoft.Json.Linq;

public class FriendGetter
{
    /// <summary>
    /// Seconds, compared against UtilTime.GetCurrentTimestamp: with lastUpdate 1000, isUpdateTime
    /// turns true at timestamp 1300.
    /// </summary>
    const int UPDATE_DELAY = 5 * 60; // 5 minute delay to reload

    private const string TITLE_INFO_FORMAT = "Search Info";
    /// <summary>
    /// Popup texts; among them only CONFIRMATION_FORMAT and FACEBOOK_ERROR contain a {0}
    /// placeholder, so the rest pass through string.Format unchanged.
    /// </summary>
    private const string FRIEND_REQUEST_TITLE_FORMAT = "Friend Request";
    private const string DATA_NOT_FOUND_FORMAT = "Could not find any player";
    private const string ERROR_INPUT_NAME_FORMAT = "You must enter the correct fullname";
    private const string SELF_FORMAT = "You can't request friend to yourself";
    private const string ALREADY_FRIEND_FORMAT = "This player is already on your friend list";
    private const string FRIEND_LIMIT_FORMAT = "You have too many request at the moment";
    private const string FRIEND_LIST_FULL = "Your friend list is full, please clear a space before sending a friend request";
    private const string FRIEND_CANNOT_RECEIVE_FORMAT = "This player have too many friend request";
    private const string ALREADY_REQUEST_FORMAT = "You already have this player on your request list";
    private const string OUTDATED_REMOVE_FORMAT = "This player is no longer your friend";
    private const string CONFIRMATION_FORMAT = "Are you sure to unfriend with {0}?";
    private const string FACEBOOK_CONNECT_TITLE_FORMAT = "Facebook Connect";
    private const string FACEBOOK_ERROR = "Error: {0}";
    private const string FACEBOOK_LOGIN_CANCELED = "Facebook Login Has Been Canceled";
    private const string FACEBOOK_LOAD_FRIEND_ERROR = "Failed to Get Facebook Friends";

    /// <summary>
    /// Receives the BaseUserInfo parsed from the search response's "data" field.
    /// </summary>
    public delegate void SearchNameCallback(BaseUserInfo userData);
    public delegate void SetupRequestCallback(FriendSetupDetail setupDetail);

    /// <summary>
    /// Built by Json.NET from the "detail" token; the write-only snake_case properties let keys
    /// such as user_id fill the camelCase fields.
    /// </summary>
    public class FriendSetupDetail
    {
        public string userID;
        public BaseFormationData matchSetup;
        public BaseClubData clubData;

        public string user_id { set { userID = value; } }
        public BaseFormationData match_setup { set { matchSetup = value; } }
        public BaseClubData club_data { set { clubData = value; } }
    }

    /// <summary>
    /// Parsed from the optional "facebook_rewards" token; isFacebookRewardsExists looks only at
    /// arrRewards.
    /// </summary>
    public class FacebookFriendReward
    {
        public List<int> arrFriendNumber;
        public List<BaseReward> arrRewards;

        public BaseUserSelf.UserEquipment[] newEquipments;
        public BaseUserSelf.UserCard[] newCards;
    }

    //////////////////////////////////////////////////////////////////////////
    private static FriendGetter Instance;
    /// <summary>
    /// Null whenever the last synced payload carried no facebook_rewards.
    /// </summary>
    private FacebookFriendReward facebookReward;
    /// <summary>
    /// Keyed by user ID; replaced on each sync, then added to by syncNPCData and
    /// onSendRequestCompleted.
    /// </summary>
    private Dictionary<string, BaseUserFriend> friendDetailData;
    /// <summary>
    /// Club ID to club name; replaced on sync, merged into by syncNameAdditional.
    /// </summary>
    private Dictionary<string, string> clubNameData;
    /// <summary>
    /// Never cleared, so once a target's setup is fetched it is served from here for the life of
    /// the instance.
    /// </summary>
    private Dictionary<string, FriendSetupDetail> setupDetailData;
    private UserSelf user;
    
    /// <summary>
    /// Only one pending callback of each kind is held; a second call before the response arrives
    /// replaces the first.
    /// </summary>
    private EventDelegate.Callback  onGetDataComplete;
    private SetupRequestCallback    onGetDetailComplete;
    private SearchNameCallback      onSearchComplete;

    /// <summary>
    /// Set by unfriendConfirmation and read by doRemoveFriend when the popup's accept button fires.
    /// </summary>
    private string                  unfriendID;
    /// <summary>
    /// True when a send or unfriend started without a FriendScreen instance; screenRefresh and
    /// screenLoadFriendData then skip the screen.
    /// </summary>
    private bool                    nonscreenMode;

    /// <summary>
    /// Zero makes isUpdateTime true, so the first GetFriendsData always fetches.
    /// </summary>
    private int                     lastUpdate;

    /// <summary>
    /// Read once here; Destroy followed by GetInstance rereads it.
    /// </summary>
    private BaseSystemConfig.ConfigFriends confFriends;

    /// <summary>
    /// Needs UserSelf and SystemConfig to be available. The NPC entry is only added by the first
    /// sync, not here.
    /// </summary>
    private FriendGetter()
    {
        friendDetailData    = new Dictionary<string, BaseUserFriend>();
        clubNameData        = new Dictionary<string, string>();
        setupDetailData     = new Dictionary<string, FriendSetupDetail>();
        user                = UserSelf.GetInstance();

        onGetDataComplete   = null;
        onGetDetailComplete = null;
        onSearchComplete    = null;

        unfriendID          = string.Empty;
        nonscreenMode       = false;

        lastUpdate          = 0;

        confFriends         = SystemConfig.GetInstance().config.confFriends;
    }

    public static FriendGetter GetInstance()
    {
        // Created on first use; every later call returns the same instance until Destroy.
        if (Instance == null) Instance = new FriendGetter();
        return Instance;
    }

    public static void Destroy()
    {
        // Drops the cached instance; the next GetInstance starts with empty caches and lastUpdate
        // 0.
        Instance = null;
    }

    public void invalidate()
    {
        // Forces the next GetFriendsData to fetch, whatever the age of the data.
        lastUpdate = 0;
    }

    public bool isFacebookRewardsExists()
    {
        return facebookReward != null && facebookReward.arrRewards != null && facebookReward.arrRewards.Count > 0;
    }

    public FacebookFriendReward getFacebookRewards()
    {
        return facebookReward;
    }


    public BaseUserFriend getFriendDetails(string userID)
    {
        // Dictionary indexer: throws KeyNotFoundException for an ID not loaded.
        return friendDetailData[userID];
    }

    public string getClubNameAdditional(string clubID)
    {
        // Same as getFriendDetails: an unknown club ID throws rather than returning null.
        return clubNameData[clubID];
    }

    public bool isUpdateTime()
    {
        return UtilTime.GetCurrentTimestamp() >= (lastUpdate + UPDATE_DELAY);
    }

    /// <summary>
    /// When the data is fresh, the callback runs synchronously before returning. A null callback is
    /// allowed on both paths.
    /// </summary>
    public void GetFriendsData(EventDelegate.Callback callback)
    {
        if (isUpdateTime())
        {
            onGetDataComplete = callback;
            FriendRequestHandler.GetFriendData(onFriendLoaded);
        }
        else
        {
            if(callback != null) callback();
        }
    }

    private void onFriendLoaded(string type, JObject data)
    {
        syncFriendData(data);

        // Invoked before clearing; the callback runs after syncFriendData has stamped lastUpdate,
        // so calling GetFriendsData from it will not fetch again.
        if (onGetDataComplete != null)
        {
            onGetDataComplete();
            onGetDataComplete = null;
        }
    }

    /// <summary>
    /// A cache hit calls back synchronously; a miss stores the callback for getDataSetupCallback.
    /// </summary>
    public void getSetupDetail(string targetID, SetupRequestCallback callback)
    {
        if (setupDetailData.ContainsKey(targetID))
        {
            callback(setupDetailData[targetID]);
        }
        else
        { 
            onGetDetailComplete = callback;
            FriendRequestHandler.GetSetupDetail(targetID, getDataSetupCallback);
        }
    }

    private void getDataSetupCallback(string type, JObject data)
    {
        // Cached under the userID in the response, not under the requested targetID.
        FriendSetupDetail detail = data["detail"].ToObject<FriendSetupDetail>();
        setupDetailData[detail.userID] = detail;

        if (onGetDetailComplete != null )
        {
            onGetDetailComplete(detail);
            onGetDetailComplete = null;
        }
    }

    /// <summary>
    /// Order matters: the replaced friendDetailData lacks the NPC, so syncNPCData must run after
    /// the assignments. lastUpdate is stamped last, only after every step has run.
    /// </summary>
    public void syncFriendData(JToken data)
    {
        user.syncDataWithJSON("userfriends", data["userfriends"]);
        friendDetailData = data["frienddetaildata"].ToObject<Dictionary<string, BaseUserFriend>>();
        clubNameData = data["clubnamedata"].ToObject<Dictionary<string, string>>();

        syncNPCData();

        if (data["facebook_rewards"] != null)
        {
            facebookReward = data["facebook_rewards"].ToObject<FacebookFriendReward>();
        }
        else
        {
            facebookReward = null;
        }

        lastUpdate = UtilTime.GetCurrentTimestamp();
    }

    /// <summary>
    /// Gets the NPC data to be opponent.
    /// </summary>
    /// <returns>The NPC data.</returns>
    public BaseUserFriend getNpcUser()
    {
        // Throws KeyNotFoundException until syncNPCData has run at least once, which happens
        // inside syncFriendData.
        return friendDetailData[confFriends.matchDefaultNPC];
    }

    public BaseClubData getNpcClub()
    {
        // Reads straight from SystemMatchNPC rather than from the local caches, so it works before
        // any sync.
        return SystemMatchNPC.GetInstance().getNPCClubById(confFriends.matchDefaultClub);
    }

    /// <summary>
    /// Syncs the NPC data.
    /// </summary>
    public void syncNPCData()
    {
        // Both IDs come from configuration, so every sync reinserts the same NPC.
        string npcUserID = confFriends.matchDefaultNPC;
        string npcClubID = confFriends.matchDefaultClub;
        
        SystemMatchNPC npcList = SystemMatchNPC.GetInstance();
        
        BaseUserMatchNpc npcUser    = npcList.getNPCDataById(npcUserID);
        BaseClubMatch    npcClub    = npcList.getNPCClubById(npcClubID);
        
        BaseUserFriend npc = new BaseUserFriend(npcUser, npcClub);
        
        //Replace or add the NPC to the map friend data
        friendDetailData[npcUserID] = npc;
        // Overwrites any server-supplied entry with the same key.
        clubNameData[npcClubID] = npcClub.name;
    }

    public void syncNameAdditional(JToken data)
    {
        // Merges rather than replaces: existing keys are overwritten and all other entries are
        // kept.
        Dictionary<string, string> clubIDName = data.ToObject<Dictionary<string, string>>();

        foreach(KeyValuePair<string, string> kvp in clubIDName)
        {
            clubNameData[kvp.Key] = kvp.Value;
        }

    }

    public void doSearchName(string name, SearchNameCallback callback)
    {
        // Search triggers no screen refresh, so the mode left by an earlier send or unfriend is
        // reset.
        nonscreenMode = false;

        if (sendRequestBaseCheck())
        {
            string first = string.Empty;
            string last = string.Empty;

            char[] delimiters = { ' ' };
            // "  john  SMITH " gives ["john", "SMITH"]; "John Paul Smith" gives three parts and
            // fails the two-part rule.
            string[] parts = name.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

            bool isValid = parts.Length == 2;

            bool nameDif = true;
            bool friendDif = true;

            //check validity of the name
            if (isValid)
            {
                // Each part must be 2 to 10 ASCII letters; digits, accents and hyphens fail.
                string nameRegEx = "^[a-zA-Z]{2,10}$";

                first = parts[0];
                last = parts[1];

                //first name doesn't starts with number
                isValid = Regex.IsMatch(first, nameRegEx) && Regex.IsMatch(last, nameRegEx);
                if (isValid)
                {
                    UserSelf user = UserSelf.GetInstance();

                    // Normalizes case, as "jOHN" to "John", before the case-sensitive comparisons
                    // with the user's own name and friend names below.
                    first = first[0].ToString().ToUpper() + first.Substring(1).ToLower();
                    last = last[0].ToString().ToUpper() + last.Substring(1).ToLower();

                    // False only when both parts equal the user's own names, which is reported as
                    // a self-request.
                    nameDif = !user.nameFirst.Equals(first) || !user.nameLast.Equals(last);
                    if (nameDif)
                    {
                        string fullName = string.Format("{0} {1}", first, last);
                        friendDif = !user.isFriendByName(fullName);
                    }
                }
            }

            // The first failing rule wins: bad format (#7021), then self (#7025), then already a
            // friend (#7022).
            if (!isValid)
            {
                sendRequestError("#7021");
            }
            else if (!nameDif)
            {
                sendRequestError("#7025");
            }
            else if (!friendDif)
            {
                sendRequestError("#7022");
            }
            else
            {
                onSearchComplete = callback;
                FriendRequestHandler.SearchFriendRequest(first, last, onSearchNameComplete);
            }
        }
    }

    /// <summary>
    /// On an error the stored callback is left in place, and the code is mapped to a popup such as
    /// "#3002" for no match.
    /// </summary>
    public void onSearchNameComplete(string type, JObject data)
    {
        if (data["error"] != null)
        {
            string errorID = (string)data["error"];
            sendRequestError(errorID);
        }
        else
        {
            onSearchComplete(data["data"].ToObject<BaseUserInfo>());
            onSearchComplete = null;
        }
    }

    /// <summary>
    /// Sends a friend request.
    /// </summary>
    /// <param name="userID">User identifier.</param>
    public void doSendRequest(string userID)
    {
        // Sending from outside the friend screen, as from a profile popup, later limits refreshes
        // to that popup.
        nonscreenMode = FriendScreen.GetInstance() == null;
        if (sendRequestCheck(userID))
        {
            FriendRequestHandler.SendFriendRequest(userID, onSendRequestCompleted);
        }
    }

    public bool sendRequestBaseCheck()
    {
        // Pending requests in both directions share one limit; Facebook friends do not count
        // toward friendLimit. With a limit of 20, 12 received plus 8 sent gives 20 and fails with
        // #7019.
        int reqCount = user.userFriends.receivedRequest.Count + user.userFriends.sentRequest.Count;
        int friendCount = user.userFriends.friendList.Count - user.userFriends.facebookFriends.Count;

        // Each failing check shows its own popup, so callers only need to stop on false.
        if (reqCount >= confFriends.friendRequestLimit)
        {
            sendRequestError("#7019");
            return false;
        }

        if (friendCount >= confFriends.friendLimit)
        {
            sendRequestError("#7018");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checked in order: base limits, self, a request received from or sent to this ID (both
    /// #7017), then an existing friend.
    /// </summary>
    public bool sendRequestCheck(string userID)
    {
        if (sendRequestBaseCheck())
        {
            //Cant send Friend request to self
            if (user.userID.Equals(userID))
            {
                sendRequestError("#7025");
                return false;
            }

            //if the user received request from this id, show information
            if (user.isRcvdReqExists(userID))
            {
                sendRequestError("#7017");
                return false;
            }

            if (user.isSentReqExists(userID))
            {
                sendRequestError("#7017");
                return false;
            }

            if (user.isFriend(userID))
            {
                sendRequestError("#7022");
                return false;
            }

            return true;
        }

        else
        {
            return false;
        }
    }

    /// <summary>
    /// Opens a friend request error.
    /// </summary>
    /// <param name="errorType">Error type.</param>
    public void sendRequestError(string errorType)
    {
        sendRequestError(errorType, null);
    }

    /// <summary>
    /// Codes not listed leave the message empty, but the popup still shows with its title. Every
    /// call also closes the profile popup.
    /// </summary>
    public void sendRequestError(string errorType, EventDelegate.Callback onConfirm)
    {
        string title = FRIEND_REQUEST_TITLE_FORMAT;
        string message = string.Empty;

        switch (errorType)
        {
            case "#7025":
                message = SELF_FORMAT;
                break;

            case "#3002":
                message = DATA_NOT_FOUND_FORMAT;
                break;

            case "#7019":
                message = FRIEND_LIMIT_FORMAT;
                break;

            case "#7018":
                message = FRIEND_LIST_FULL;
                break;

            case "#7017":
                message = ALREADY_REQUEST_FORMAT;
                break;
                
            case "#7022":
                message = ALREADY_FRIEND_FORMAT;
                break;

            case "#7020":
                message = FRIEND_CANNOT_RECEIVE_FORMAT;
                break;

            case "#7021":
                message = ERROR_INPUT_NAME_FORMAT;
                break;
        }

        GeneralPopupConfirmation popup = UtilGeneral
            .ShowPrefab("00 Prefab/Popups/Popup Confirmation")
            .GetComponent<GeneralPopupConfirmation>();

        // onConfirm may be null, in which case OK only dismisses the popup.
        popup.activateLayoutAccept(string.Format(title), string.Format(message), onConfirm);
        popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
        profileClose();
    }

    /// <summary>
    /// #7017 means local request lists are out of date, so pressing OK reloads friend data.
    /// </summary>
    public void onSendRequestCompleted(string type, JObject data)
    {
        if (data["error"] != null)
        {
            string errorId = (string)data["error"];
            if (errorId == "#7017")
            {
                sendRequestError(errorId, screenLoadFriendData);
            }
            else
            {
                sendRequestError(errorId);
            }
        }
        else
        {
            // Records the request locally and caches the target's details so the screens can show
            // them without another fetch.
            user.addToSentRequest((string)data["sentid"]);
            BaseUserFriend friendDetail = data["frienddetail"].ToObject<BaseUserFriend>();
            friendDetailData[friendDetail.userID] = friendDetail;
            screenRefresh();
        }
    }

    /// <summary>
    /// Asks for confirmation before removing from friend list.
    /// </summary>
    /// <param name="userID">User identifier.</param>
    public void unfriendConfirmation(string userID, string name)
    {
        // name is used only in the confirmation text; userID is kept for the request sent on
        // accept.
        nonscreenMode = FriendScreen.GetInstance() == null;
    
        unfriendID = userID;
        GeneralPopupConfirmation popup = UtilGeneral
            .ShowPrefab("00 Prefab/Popups/Popup Confirmation")
            .GetComponent<GeneralPopupConfirmation>();

        // Accept starts the removal; cancel has no handler, so nothing changes.
        popup.activateLayoutAcceptCancel(
            Localization.Get("0000 Confirmation - Title"), 
            string.Format(CONFIRMATION_FORMAT, name),
            doRemoveFriend, null);

        popup.setLayoutAcceptCancelBtnText(Localization.Get("0000 Confirmation - Yes"), Localization.Get("0000 Confirmation - Cancel"));
        profileClose();
    }

    private void doRemoveFriend()
    {
        FriendRequestHandler.RemoveFriendRequest(unfriendID, onRemoveFriendComplete);
    }

    /// <summary>
    /// Only #7017, meaning the friend was already removed, shows a popup; its OK reloads friend
    /// data. Other error codes show nothing.
    /// </summary>
    private void onRemoveFriendComplete(string type, JObject data)
    {
        if (data["error"] != null)
        {
            string error = data["error"].ToString();
            if (error == "#7017")
            {
                GeneralPopupConfirmation popup = UtilGeneral
                    .ShowPrefab("00 Prefab/Popups/Popup Confirmation")
                    .GetComponent<GeneralPopupConfirmation>();
                popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
                popup.activateLayoutAccept(string.Format(FRIEND_REQUEST_TITLE_FORMAT), string.Format(OUTDATED_REMOVE_FORMAT), 
                    screenLoadFriendData);
            }
        }
        else
        {
            //Remove from friend list
            user.deleteFromFriendList((string)data["removed_id"]);
            screenRefresh();
        }
    }

    /// <summary>
    /// When not logged in, login runs first, and onFacebookLogin continues to the same friend load.
    /// </summary>
    public void doFacebookConnect()
    {
        if (FacebookController.Instance.isLogin)
        {
            FacebookController.Instance.loadAllAppFriends(onFacebookFriendLoaded);
        }
        else
        {
            FacebookController.Instance.login(onFacebookLogin);
        }
    }

    public void doUnlinkFacebook()
    {
        // Uses the fbid stored on the user's social data, not the one held by FacebookController.
        FriendRequestHandler.UnlinkFacebookRequest(UserSelf.GetInstance().extraData.social.fbid,
            screenFacebookUnlinkComplete);
    }

    /// <summary>
    /// An error string, an empty fbid (taken as a cancel) or success; only success continues to
    /// loading friends.
    /// </summary>
    private void onFacebookLogin(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            GeneralPopupConfirmation popup = UtilGeneral
                    .ShowPrefab("00 Prefab/Popups/Popup Confirmation")
                    .GetComponent<GeneralPopupConfirmation>();
            popup.activateLayoutAccept(string.Format(FACEBOOK_CONNECT_TITLE_FORMAT), string.Format(FACEBOOK_ERROR, result.Error), null);
            popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
        }
        else if( string.IsNullOrEmpty(FacebookController.Instance.fbid))
        {
            GeneralPopupConfirmation popup = UtilGeneral
                    .ShowPrefab("00 Prefab/Popups/Popup Confirmation")
                    .GetComponent<GeneralPopupConfirmation>();
            popup.activateLayoutAccept(string.Format(FACEBOOK_CONNECT_TITLE_FORMAT), string.Format(FACEBOOK_LOGIN_CANCELED), null);
            popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
        }
        else
        {
            FacebookController.Instance.loadAllAppFriends(onFacebookFriendLoaded);
        }
    }

    /// <summary>
    /// Called without arguments; success is read from FacebookController.isFriendsInfoLoaded.
    /// </summary>
    private void onFacebookFriendLoaded()
    {
        if (!FacebookController.Instance.isFriendsInfoLoaded)
        {
            GeneralPopupConfirmation popup = UtilGeneral
                .ShowPrefab("00 Prefab/Popups/Popup Confirmation")
                .GetComponent<GeneralPopupConfirmation>();
            popup.activateLayoutAccept(string.Format(FACEBOOK_CONNECT_TITLE_FORMAT), string.Format(FACEBOOK_LOAD_FRIEND_ERROR), null);
            popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
        }
        else
        {
            // Sends the user's fbid and the loaded friend IDs; FriendScreen handles the reply.
            FriendRequestHandler.SetFacebookFriendRequest(
                FacebookController.Instance.fbid,
                FacebookController.Instance.fbidList,
                screenFacebookComplete);
        }
    }

    private void profileClose()
    {
        ProfilePopup.Close();
    }

    /// <summary>
    /// The profile overview refreshes whenever it is open; the friend screen refreshes only when
    /// the action started there.
    /// </summary>
    private void screenRefresh()
    {
        ProfilePopupOverview overview = ProfilePopup.GetOverview();
        if (overview != null)
        {
            overview.refresh();
        }

        if (!nonscreenMode)
        {
            FriendScreen.GetInstance().refreshCurrentMenu();
        }
    }

    /// <summary>
    /// Without a screen, fetches only base friend data and marks the full cache stale for the next
    /// GetFriendsData.
    /// </summary>
    private void screenLoadFriendData()
    {
        if (nonscreenMode)
        {
            FriendRequestHandler.GetBaseFriendData(onBaseDataLoaded);
        }
        else
        {
            FriendScreen.GetInstance().forceLoadFriends();
        }
    }

    private void onBaseDataLoaded(string type, JObject data)
    {
        // Updates only the user's friend lists; the detail and club-name caches wait for the next
        // full load.
        user.syncDataWithJSON("userfriends", data["userfriends"]);
        invalidate();
    }

    /// <summary>
    /// Forwards the unlink response to FriendScreen.
    /// </summary>
    private void screenFacebookUnlinkComplete(string type, JObject data)
    {
        FriendScreen.GetInstance().onUnlinkFacebook(type, data);
    }

    /// <summary>
    /// Forwards the Facebook friend response to FriendScreen.
    /// </summary>
    private void screenFacebookComplete(string type, JObject data)
    {
        FriendScreen.GetInstance().onFacebookFriendGet(type, data);
    }
}
