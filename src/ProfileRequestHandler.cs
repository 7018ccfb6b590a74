/*
 * Sends profile, training, account-binding, leaderboard, news and reward actions through the
 * ActionRequest singleton. Most methods pass the caller's callback straight through or queue with
 * addAction. The two self-data calls attach UserPersistence when it has changed and wrap the
 * callback with BindComplete. ProfileRequestComplete then syncs UserSelf or side-job results and
 * clears the persistence-change flag before the caller's callback runs. Quest-tracked actions
 * first give QuestChecker the action and any filters, then copy the tracked quest lists into the
 * payload.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Profile requests. OnComplete and CheckPersistence are shared statics; each self-data or home-hub
/// request restores its own callback and flag into them before its response is handled.
/// </summary>
public class ProfileRequestHandler
{
    private class RegisterNameRequest : ActionRequest.ActData
    {
        public string namefirst;
        public string namelast;
    }

    private class RegisterAvatarAndPosRequest : ActionRequest.ActData
    {
        public int head;
        public int skincolor;
        public int hair;
        public int haircolor;
        public string startpos;
    }

    /// <summary>
    /// QuestActData supplies trackquest and trackroutine, filled in DoTrainStats; randresults holds
    /// the caller's array itself.
    /// </summary>
    private class TrainingRequest : ActionRequest.QuestActData
    {
        public string trainingtype;
        public string workload;
        public int[] randresults;
    }

	private class UpdateIntroPhaseActData : ActionRequest.ActData
	{
		public string phase;
	}

    private class GetDataUserRequest : ActionRequest.ActData
    {
        /// <summary>
        /// GetDataUsers always sets this to 0.
        /// </summary>
        public int reqtype;
        public List<string> userids;
    }

    private class GetDataUserSelf : ActionRequest.ActData
    {
        public UserPersistence persistencedata;
    }

    /// <summary>
    /// Extends GetDataUserSelf so the home-hub request can carry persistencedata as well as its
    /// side-job fields.
    /// </summary>
    private class GetHomeHubData : GetDataUserSelf
    {
        public bool checksidejob;
        public bool checkroutine;
        public List<string> sidejobtrackquest;
        public List<string> sidejobtrackroutine;
    }

    private class LoadExistingBindAccountReqData : ActionRequest.ActData
    {
        public string authid;
        public string newguid;
        public UserAccount.DeviceData device;
    }

    private class GetLeaderboardRankReqData : ActionRequest.ActData
    {
        public int categorytype;
        public int startindex;
        public int endindex;
    }

    private class DoReadNewsReqData : ActionRequest.ActData
    {
        public List<string> collids;
    }

    private class BindAccountReqData : ActionRequest.ActData
    {
        public UserAccount.DeviceData device;
    }

    private static ActionRequest.RequestCallback OnComplete;
    /// <summary>
    /// True while the request being handled uploaded persistence; ProfileRequestComplete then
    /// clears the change flag and resets this to false.
    /// </summary>
    private static bool CheckPersistence;

    /// <summary>
    /// Drops the stored callback and flag; a response already bound through BindComplete still
    /// restores its own.
    /// </summary>
    public static void Reset()
    {
        OnComplete = null;
        CheckPersistence = false;
    }

    public static void RegisterName(string nameFirst, string nameLast, ActionRequest.RequestCallback cback)
    {
        RegisterNameRequest reqData = new RegisterNameRequest();
        reqData.namefirst = nameFirst;
        reqData.namelast = nameLast;
        ActionRequest.GetInstance().requestData("profile.registername", reqData, cback);
    }

    public static void CreateInitialAvatarAndPos(int head, int skinColor, int hair, int hairColor, string startPos, ActionRequest.RequestCallback cback)
    {
        RegisterAvatarAndPosRequest reqData = new RegisterAvatarAndPosRequest();
        reqData.head = head;
        reqData.skincolor = skinColor;
        reqData.hair = hair;
        reqData.haircolor = hairColor;
        reqData.startpos = startPos;

        ActionRequest.GetInstance().requestData("profile.createinitialavatarandpos", reqData, cback);
    }

    /// <summary>
    /// Track and the four filters come first, then both tracked lists are copied into the payload,
    /// then Apply runs, and only then is the action queued with addAction, which gives no callback.
    /// trainedStat and isPremium appear only in the filters.
    /// </summary>
    public static void DoTrainStats(string trainingType, string workLoad, int[] randResult, string trainedStat, bool isPremium)
    {
        TrainingRequest reqData = new TrainingRequest();
        reqData.trainingtype = trainingType;
        reqData.workload = workLoad;
        reqData.randresults = randResult;

        QuestChecker.Track("profile.dotrainstats");
        QuestChecker.Filter("name", trainingType);
        QuestChecker.Filter("load", workLoad);
        QuestChecker.Filter("inc_stat", trainedStat);
        QuestChecker.Filter("premium", (isPremium == false) ? "no" : "yes");

        reqData.trackquest = QuestBase.GetTrackedQuests();
        reqData.trackroutine = QuestRoutine.GetTrackedQuests();
        QuestChecker.Apply();

        ActionRequest.GetInstance().addAction("profile.dotrainstats", reqData);
    }

    #region Get UserSelf Data
    public static void GetUserSelfAllData(bool checkPersistanceUpdate, ActionRequest.RequestCallback cback)
    {
        // Without a sideLoading argument the request goes through requestData.
        GetUserSelfAllData(checkPersistanceUpdate, cback, false);
    }
    public static void GetUserSelfAllData(bool checkPersistanceUpdate, ActionRequest.RequestCallback cback, bool sideLoading)
    {
        // The BindComplete wrapper restores this value on response, so a later call that
        // overwrites it does not misroute this reply.
        OnComplete = cback;

        GetDataUserSelf reqData = new GetDataUserSelf();

        // Example: with checkPersistanceUpdate true and a pending change,
        // UserPersistence.GetInstance() is sent and true is bound, so the response clears the
        // change flag. If either condition is false, persistencedata is null and the flag stays as
        // it was.
        if (checkPersistanceUpdate == true && UserPersistence.IsPersistanceChange())
        {
            CheckPersistence = true;
            reqData.persistencedata = UserPersistence.GetInstance();
            Debug.Log("Uploading Persistence Data");
        }
        else
        {
            CheckPersistence = false;
            reqData.persistencedata = null;
        }

        // Only the channel differs: the same payload and the same BindComplete wrapper go to
        // requestSideData or requestData.
        if (sideLoading == true)
        {
            ActionRequest.GetInstance().requestSideData("profile.getuserselfalldata", reqData, BindComplete(cback, CheckPersistence));
        }
        else
        {
            ActionRequest.GetInstance().requestData("profile.getuserselfalldata", reqData, BindComplete(cback, CheckPersistence));
        }
    }

    public static void GetUserHomeHubData(bool checkSidejob, bool checkRoutine, ActionRequest.RequestCallback cback)
    {
        OnComplete = cback;

        GetHomeHubData reqData = new GetHomeHubData();
        reqData.checksidejob = checkSidejob;
        reqData.checkroutine = checkRoutine;

        // Unlike GetUserSelfAllData there is no switch to skip this check, so any pending
        // persistence change is uploaded.
        if (UserPersistence.IsPersistanceChange())
        {
            CheckPersistence = true;
            reqData.persistencedata = UserPersistence.GetInstance();
            Debug.Log("Uploading Persistence Data");
        }
        else
        {
            CheckPersistence = false;
            reqData.persistencedata = null;
        }

        // Only Track runs here, with no filters or Apply; the response handler reads
        // data["sidejob"] whether or not checkSidejob was true.
        if (checkSidejob == true)
        {
            QuestChecker.Track("sidejobs.checkcompletedsidejobs");
            reqData.sidejobtrackquest = QuestBase.GetTrackedQuests();
            reqData.sidejobtrackroutine = QuestRoutine.GetTrackedQuests();
        }

        ActionRequest.GetInstance().requestData("profile.getuserhomehubdata", reqData, BindComplete(cback, CheckPersistence));
    }

    public static void GetUserGifts(ActionRequest.RequestCallback cback)
    {
        ActionRequest.GetInstance().requestSideData("profile.getusergifts", null, cback);
    }

    public static void GetDataUsers(string userID, ActionRequest.RequestCallback callback)
    {
        GetDataUserRequest reqData = new GetDataUserRequest();
        // A single id is wrapped in a one-item list with reqtype 0.
        reqData.reqtype = 0;
        reqData.userids = new List<string>();
        reqData.userids.Add(userID);
        ActionRequest.GetInstance().requestData("profile.getdatausers", reqData, callback);
    }
    #endregion

    public static void DoRegeneration(ActionRequest.RequestCallback callback)
    {
        // Plain QuestActData: only trackquest is filled, and trackroutine is left unset.
        ActionRequest.QuestActData reqData = new ActionRequest.QuestActData();
		
        QuestChecker.Track("profile.doregeneration");
        reqData.trackquest = QuestBase.GetTrackedQuests();
        QuestChecker.Apply();
        
        ActionRequest.GetInstance().requestData("profile.doregeneration", reqData, callback);
    }


    // Bind account
    public static void BindGuestAccount(string authId, ActionRequest.RequestCallback callback)
    {
        BindAccountReqData reqData = new BindAccountReqData();
        reqData.device = UtilGeneral.HelperGetDeviceData();
        // auth_id is written onto the device data from HelperGetDeviceData before it is sent, so
        // the bind carries the given authId.
        reqData.device.auth_id = authId;

        ActionRequest.GetInstance().requestData("profile.bindguestaccount", reqData, callback);
    }

    // Load Existing Account (Called from options)
    public static void LoadExistingBindAccountFromOptions(string authId, string newGuid, ActionRequest.RequestCallback callback)
    {
        LoadExistingBindAccountReqData reqData = new LoadExistingBindAccountReqData();
        reqData.authid = authId;
        reqData.newguid = newGuid;
        // Sends the given authId and newGuid with this device's data from HelperGetDeviceData.
        reqData.device = UtilGeneral.HelperGetDeviceData();

        ActionRequest.GetInstance().requestData("profile.loadexistingbindaccountfromoptions", reqData, callback);
    }

    // Transfer Code
    public static void GenerateTransferCode(ActionRequest.RequestCallback callback)
    {
        ActionRequest.GetInstance().requestData("profile.generatetransfercode", new ActionRequest.ActData(), callback);
    }

    // Intro Phase
    public static void UpdateIntroPhase(string phase)
    {
        UpdateIntroPhaseActData reqData = new UpdateIntroPhaseActData();
        reqData.phase = phase;

        ActionRequest.GetInstance().addAction("profile.updateintrophase", reqData);
    }

    // Leaderboard
    public static void GetLeaderboardRank(int categoryType, int startIdx, int endIdx, ActionRequest.RequestCallback callback)
    {
        GetLeaderboardRankReqData reqData = new GetLeaderboardRankReqData();
        reqData.categorytype = categoryType;
        reqData.startindex = startIdx;
        reqData.endindex = endIdx;

        // Indices are passed as given with no range check here, and the request goes as side data.
        ActionRequest.GetInstance().requestSideData("profile.getleaderboardrank", reqData, callback);
    }

    public static void ClaimDailyLogin(ActionRequest.RequestCallback cback)
    {
        // These claim calls send null, not an empty ActData as GenerateTransferCode does.
        ActionRequest.GetInstance().requestData("profile.claimdailylogin", null, cback);
    }

    public static void ClaimRateReward(ActionRequest.RequestCallback cback)
    {
        ActionRequest.GetInstance().requestData("profile.claimratereward", null, cback);
    }

    public static void ClaimTutorialReward(ActionRequest.RequestCallback cback)
    {
        ActionRequest.GetInstance().requestData("profile.claimtutorialcomplete", null, cback);
    }

    // Do Read News
    public static void DoReadNews(List<string> collIds)
    {
        DoReadNewsReqData reqData = new DoReadNewsReqData();
        reqData.collids = collIds;
        // The caller's list is stored by reference and queued with addAction, so no callback
        // reports the result.
        ActionRequest.GetInstance().addAction("profile.doreadnews", reqData);
    }

    #region Response
    /// <summary>
    /// Example: call A uploads persistence, binding true. Call B then starts without an upload, so
    /// the statics now hold B's callback and false. When A's reply arrives, this closure puts back
    /// A's callback and true, so A's reply clears the change flag and reaches A, not B.
    /// </summary>
    private static ActionRequest.RequestCallback BindComplete(ActionRequest.RequestCallback cback, bool checkPersistence)
    {
        return (retType, data) =>
        {
            OnComplete = cback;
            CheckPersistence = checkPersistence;
            ProfileRequestComplete(retType, data);
        };
    }

    /// <summary>
    /// Only the two self-data actions get extra handling; any other retType goes straight to flag
    /// cleanup and the callback. It is reached only through BindComplete, which has just set
    /// OnComplete.
    /// </summary>
    private static void ProfileRequestComplete(string retType, JObject data)
    {
        switch (retType)
        {
            case "profile.getuserselfalldata":
                {
                    UserSelf.GetInstance().syncAllData(data);
                    // Achievements load only outside the editor and only while UtilAchievement
                    // reports them unloaded.
                    if (Application.isEditor == false && UtilAchievement.IsAchievementsLoaded == false)
                        PlatformManager.GetInstance().loadAchievements(null, null, false);

                    break;
                }
            case "profile.getuserhomehubdata":
                {
                    // The sidejob token is passed on as read; a missing key gives null from the
                    // JObject indexer.
                    JToken job = data["sidejob"];
                    SideJobsRequestHandler.HandleCompletedJobs(job);

                    break;
                }
            
            default:{ break;}
        }

        // Cleared after the sync above, so the change flag is reset only once the reply to the
        // request that carried the upload has been handled.
        if (CheckPersistence)
        {
            UserPersistence.SetPersistanceChange(false);
            CheckPersistence = false;
        }

        OnComplete(retType, data);
    }
    #endregion
}
