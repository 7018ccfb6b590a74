/*
 * Caches overviews of other users and opens their profile popup, fetching from the server only
 * when the user is missing or the cached copy is older than DELAY. Fetch times are kept per user
 * in userLastUpdate, separately from the list, and mUserID remembers which user the pending fetch
 * is for.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class UserDataGetter {

    private const int DELAY = 3600;

    private static UserDataGetter Instance;

    private List<BaseUserOverview> listUserOther;
    private string mUserID;
    private Dictionary<string, int> userLastUpdate;
        

    public UserDataGetter()
    {
        listUserOther = new List<BaseUserOverview>();
        userLastUpdate = new Dictionary<string, int>();
        mUserID = string.Empty;
    }
    #region STATIC FUNCTION
    public static UserDataGetter GetInstance()
    {
        if (Instance == null) Instance = new UserDataGetter();
        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    #endregion

    /// <summary>
    /// A user counts as fresh only if cached and fetched within DELAY; for example, a user fetched
    /// at 1000 is returned up to 4600 and gives null from 4601. Users loaded through
    /// syncUserOtherWithJSON have no fetch time, so they read as stale.
    /// </summary>
    public BaseUserOverview checkUserOther(string userID) {
        int currTimestamp = UtilTime.GetCurrentTimestamp ();
        BaseUserOverview user = getUserOtherById (userID);
        bool isok = true;
        if (user == null) {
            isok = false;
        } else {
            if (this.userLastUpdate.ContainsKey (userID)) {
                if (this.userLastUpdate [userID] + DELAY < currTimestamp) {
                    isok = false;
                }
            } else {
                isok = false;
            }
        }
        if (isok) {
            return user;
        }
        return null;
    }

    public void viewOtherProfile(string userID) {
        BaseUserOverview user = this.checkUserOther (userID);
        if (user != null) {
            this.onGetDataOther (user);
        } else {
            int currTimestamp = UtilTime.GetCurrentTimestamp ();
            // The fetch time is stamped when the request is sent, not when its reply arrives.
            this.userLastUpdate [userID] = currTimestamp;

            // Only one pending user id is kept, and the callback ignores replies once it has been
            // cleared.
            this.mUserID = userID;
            ProfileRequestHandler.GetDataUsers (userID, new ActionRequest.RequestCallback (getDataUserCallback));
        }
    }

    private void onGetDataOther(BaseUserOverview userOther) {
        GameObject popUp = UtilGeneral.ShowPrefab ("00 Prefab/Popups/Popup Profile - Root");
        ProfilePopup pf = popUp.GetComponent<ProfilePopup> ();
        pf.setType (ProfilePopup.PROFILE_TYPE.OTHER);
        pf.setUser (userOther);
    }

    private void getDataUserCallback(string type, JObject content) {
        if (!string.IsNullOrEmpty (mUserID)) {
            syncPartialUserOtherWithJSON (content ["arrusersdata"]);
            this.onGetDataOther (getUserOtherById (mUserID));
            mUserID = string.Empty;
        }
    }

    public void syncUserOtherWithJSON(string jsondata) {
        this.listUserOther = JsonConvert.DeserializeObject<List<BaseUserOverview>>(jsondata);
    }

    /// <summary>
    /// Merges by userID: a match replaces the cached entry in place, and anything else is appended.
    /// Only entries present before the merge (maxCount) are searched.
    /// </summary>
    public void syncPartialUserOtherWithJSON(JToken jsondata) {
        List<BaseUserOverview> tmpList = new List<BaseUserOverview>();
        foreach (JToken jsonUser in jsondata)
        {
            BaseUserOverview user = jsonUser.ToObject<BaseUserOverview>();
            tmpList.Add (user);
        }
        int maxCount = listUserOther.Count;
        foreach (BaseUserOverview user in tmpList)
        {
            bool isModify = false;
            for (int i = 0; i < maxCount; ++i)
            {
                if (listUserOther[i].userID == user.userID)
                {
                    isModify = true;
                    listUserOther[i] = user;
                    break;
                }
            }

            if (!isModify)
            {
                listUserOther.Add(user);
            }
        }
    }

    public void addUserOther(BaseUserOverview baseUserOther) {
        listUserOther.Add (baseUserOther);
    }

    public void removeUserOther(BaseUserOverview baseUserOther) {
        listUserOther.Remove (baseUserOther);
    }

    /// <summary>
    /// An id that is not cached passes null to Remove.
    /// </summary>
    public void removeUserOtherById(string id) {
        BaseUserOverview user = this.getUserOtherById (id);
        this.removeUserOther (user);
    }

    public BaseUserOverview getUserOtherById(string id) {
        foreach(BaseUserOverview user in listUserOther)
        {
            if (user.userID == id)
            {
                return user;
            }
        }
        return null;
    }

}
