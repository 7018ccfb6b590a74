/*
 * Queues signed game actions and data requests for one server endpoint and sends them one at a
 * time as batched form posts, each carrying every pending action alongside one request payload.
 * Requests come in three kinds: background batches from addAction, non-blocking side requests kept
 * in a FIFO, and one blocking front request, with `state` recording which is in flight and what
 * waits behind it. After each reply, startConnectionRoutine removes the sent actions, runs the
 * callback and calls nextConnection to pick the next send. A parallel timeout coroutine and
 * handleError turn failures into retry or relogin popups, and isErrorShown blocks new requests
 * until a retry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ActionRequest {

    private const int ERROR_NONE        = -1;
    private const int ERROR_JSON        = 0;
    private const int ERROR_TIMEOUT     = 1;
    private const int ERROR_DATA        = 2;
    private const int ERROR_CONNECTION  = 3;
    private const int ERROR_SESSKEY     = 4;

    /// <summary>
    /// The state names the request in flight. The compound states name a front request waiting
    /// behind it: FRONT_BACK waits on a background batch, and FRONT_SIDE waits on side requests,
    /// which all go before it.
    /// </summary>
    private const int STATE_STOP = -1;
    private const int STATE_IDLE = 0;
    private const int STATE_BACK = 1;
    private const int STATE_SIDE = 4;

    private const int STATE_FRONT = 3;
    private const int STATE_FRONT_BACK = 2;
    private const int STATE_FRONT_SIDE = 5;

    /// <summary>
    /// Timeouts decrement the budget before testing it for &gt; 0, so with a value of 1 the count
    /// goes 1 to 0 and the first timeout goes straight to the retry popup with no silent retry.
    /// </summary>
    public const int RETRY_COUNT = 1;

    /// <summary>
    /// Seconds, as passed to WaitForSeconds, before an unanswered connection is abandoned.
    /// </summary>
    public const float TIMEOUT_DUR = 30;

    private const string DEFAULT_RET_TYPE = "";
    private const string DEFAULT_REQ_DATA = "none";

    public delegate void RequestCallback(string type, JObject data);

    #region INSTANCE VARIABLE
    private static ActionRequest Instance;
    #endregion

    private string userID;
    private string sessKey;

    /// <summary>
    /// Signed action strings the server has not yet confirmed. Every batch sends the whole list,
    /// and only the first currentSend entries are removed on success, so actions added while a
    /// request is in flight go with the next one.
    /// </summary>
    private List<string> actionStack;

    private int state;
    private int numRetry;
    private bool isFront;
    private bool isErrorShown;

    /// <summary>
    /// currentSend counts the actions in the batch in flight; currentData and currentCallback keep
    /// its payload so a retry can resend it.
    /// </summary>
    private int currentSend;
    private string currentData;
    private RequestCallback currentCallback;

    /// <summary>
    /// Parallel FIFO lists in which index i of the data list belongs to index i of the callback
    /// list, so entries are added and removed from both together.
    /// </summary>
    private List<string> sideNextData;
    private List<RequestCallback> sideNextCallback;

    /// <summary>
    /// The single slot for a front request waiting behind a background or side request; requestData
    /// throws in the front states, so a filled slot is not overwritten by it.
    /// </summary>
    private string nextData;
    private RequestCallback nextCallback;

    /// <summary>
    /// Each coroutine stops the other: the connection stops the timeout when a reply arrives, and
    /// the timeout stops the connection when it fires first.
    /// </summary>
    private IEnumerator connectionRoutine;
    private IEnumerator timeoutRoutine;
    private IEnumerator holdRoutine;

    public ActionRequest()
    {
        this.reset();
    }
    #region STATIC FUNCTION
    /// <summary>
    /// Lazily created shared instance; Destroy only drops the reference, so the next GetInstance
    /// builds a fresh instance in the reset state.
    /// </summary>
    public static ActionRequest GetInstance()
    {
        if (Instance == null) Instance = new ActionRequest();
        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    #endregion

    /// <summary>
    /// Clears every queue and pending callback and returns to IDLE without touching running
    /// coroutines or the stored user session.
    /// </summary>
    public void reset() {
        this.state      = STATE_IDLE;
        this.isFront    = false;
        this.isErrorShown = false;

        this.currentSend = 0;
        this.numRetry    = 0;

        this.actionStack = new List<string>();

        this.currentData = string.Empty;
        this.nextData = string.Empty;
        this.sideNextData = new List<string>();

        this.currentCallback = null;
        this.nextCallback    = null;
        this.sideNextCallback = new List <RequestCallback>();
    }

    public void setUserSession(string id, string key)
    {
        this.userID = id;
        this.sessKey = key;
    }

	/// <summary>
	/// True in exactly the states where requestData and requestSideData accept a new request
	/// instead of throwing, and only while no error popup is open.
	/// </summary>
	public bool isRequestDataReady()
	{
		return (!isErrorShown && (state == STATE_IDLE || state == STATE_BACK || state == STATE_SIDE));
	}

    #region ADD ACTION
    public void addAction(string act_type)
    {
        ActionRequest.ActData act_data = new ActionRequest.ActData();
        this.addAction(act_type, act_data);
    }

    /// <summary>
    /// The action is not sent by itself: it joins actionStack and, if nothing is in flight, starts
    /// a background batch whose payload is the "none" placeholder.
    /// </summary>
    public void addAction(string act_type, ActionRequest.ActData act_data)
    {
		string actionString = this.getActionRequestData(act_type, act_data);
		this.addActionStack(actionString);
    }

    /// <summary>
    /// A null act_data is replaced by an empty ActData, so the signed request always carries an
    /// act_data object.
    /// </summary>
    public void requestSideData(string act_type, ActData act_data, RequestCallback callback)
    {
        string viewString = string.Empty;
        if (act_data == null)
        {
            viewString = this.getActionRequestData(act_type, new ActionRequest.ActData());
        }
        else
        {
            viewString = this.getActionRequestData(act_type, act_data);
        }
        this.requestSideData(viewString, callback);
    }

    /// <summary>
    /// Blocking variant of requestSideData: the reply is awaited with the front loading indicator,
    /// and the same null act_data rule applies.
    /// </summary>
    public void requestData(string act_type, ActionRequest.ActData act_data, RequestCallback callback)
    {
        string viewString = string.Empty;
        if (act_data == null)
        {
            viewString = this.getActionRequestData(act_type, new ActionRequest.ActData());
        }
        else
        {
            viewString = this.getActionRequestData(act_type, act_data);
        }
        this.requestData(viewString, callback);
    }

    /// <summary>
    /// Throws unless isRequestDataReady holds. An in-flight side request cannot be stopped, so its
    /// callback is swapped for blankCallback and the reply is ignored, while its sent actions are
    /// still removed on success.
    /// </summary>
    public void cancelAllSideLoading()
    {
        if (this.isRequestDataReady())
        {
            this.sideNextData.Clear();
            this.sideNextCallback.Clear();

            if (this.state == STATE_SIDE && this.currentCallback != null)
            {
                this.currentCallback = new RequestCallback(this.blankCallback);
            }
        }
        else
        {
            throw new Exception("Invalid State while Cancel Side Loading: " + this.state.ToString());
        }
    }

    /// <summary>
    /// Drops only the side requests of this callback; an in-flight one replies to a no-op.
    /// </summary>
    public void cancelSideLoading(RequestCallback callback)
    {
        // Walks backward so RemoveAt does not shift entries still to be checked; delegates compare
        // equal when they wrap the same method on the same target.
        for (int i = this.sideNextCallback.Count - 1; i >= 0; i--)
        {
            if (this.sideNextCallback[i] == callback)
            {
                this.sideNextData.RemoveAt(i);
                this.sideNextCallback.RemoveAt(i);
            }
        }

        if ((this.state == STATE_SIDE || this.state == STATE_FRONT_SIDE) && this.currentCallback == callback)
        {
            this.currentCallback = new RequestCallback(this.blankCallback);
        }
    }
    #endregion

    #region PRIVATE FUNCTION
    private void addActionStack(string act_string)
    {
        this.actionStack.Add(act_string);

        // Only an idle queue starts a connection here; in any other state the action rides along
        // with whatever request is sent next.
        if (this.state == STATE_IDLE)
        {
            this.isFront = false;
            this.state = STATE_BACK;

            this.startConnection(this.getDefaultData(), null, true);
        }
    }

    private void requestSideData(string data, RequestCallback callback)
    {
        switch(this.state)
        {
            case STATE_IDLE:
                {
                    this.isFront = false;
                    this.state = STATE_SIDE;

                    this.startConnection(data, callback, true);
                }
                break;

            // A background batch is in flight, so the side request is queued; when the batch
            // finishes, nextConnection sees STATE_SIDE and sends the queue head, and remaining
            // actions travel with the side requests.
            case STATE_BACK:
                {
                    this.isFront = false;
                    this.state = STATE_SIDE;
                    this.sideNextData.Add(data);
                    this.sideNextCallback.Add(callback);
                }
                break;

            case STATE_SIDE:
                {
                    this.isFront = false;
                    this.sideNextData.Add(data);
                    this.sideNextCallback.Add(callback);
                }
                break;

            // Front states throw: side requests cannot be added while a front request is in flight
            // or waiting.
            default:
                {
                    throw new Exception("ActionRequest: Invalid State | State[" + this.state + "]");
                }
        }
    }

    private void requestData(string data, RequestCallback callback)
    {
        switch (this.state)
        {
            case STATE_IDLE:
                {
                    this.isFront = true;
                    this.state = STATE_FRONT;

                    this.startConnection(data, callback, true);
                }
                break;

            // hideLoading runs before isFront changes because both helpers pass isFront; this
            // swaps the background indicator for the blocking one. The front request waits until
            // nextConnection sends it after the current reply.
            case STATE_BACK:
                {
                    this.hideLoading();

                    this.isFront = true;
                    this.showLoading();
                    this.state = STATE_FRONT_BACK;
                    this.nextData = data;
                    this.nextCallback = callback;
                }
                break;

            case STATE_SIDE:
                {
                    this.hideLoading();

                    this.isFront = true;
                    this.showLoading();
                    this.state = STATE_FRONT_SIDE;
                    this.nextData = data;
                    this.nextCallback = callback;
                }
                break;

            default:
                {
                    throw new Exception("ActionRequest: Invalid State | State[" + this.state + "]");
                }
        }
    }

    private void startConnection(string stringData, RequestCallback callback, bool refreshRetry)
    {
		// Before every send, an encrypted limit record is decrypted with the public key and read
		// for a time limit and an action URL.
		string encString = UserPersistence.GetAppsLimitInfo ();
		string decString = UtilCryptoRsa.RsaDecryptWithPublic (encString, UtilGeneral.PublicKeyRSA);

		JObject obj        = JsonConvert.DeserializeObject<JObject>(decString);
		string urlAction   = (string)obj ["urlAction"];
		int timeLimit      = (int)obj ["timeLimit"];
		bool isChangedAction = !string.IsNullOrEmpty (urlAction) && urlAction != "https://fantasista-main.example/build_23/code/actionrequest.php";
		// A timeLimit of zero or less disables the time lock; otherwise either timestamp source
		// passing it locks. A non-empty urlAction that differs from the built-in address also
		// blocks.
		bool isLocked = timeLimit > 0 && (UtilTime.GetCurrentTimestamp () > timeLimit || UtilTime.GetDeviceTimestamp () > timeLimit);

		// When blocked, no request is sent and no callback runs; state drops to IDLE while queued
		// actions and side requests stay in their lists.
		if (isLocked || isChangedAction) {
			MainLoader.ShowSystemPopupBlocking(Localization.Get ("0000 Notice - Title"), Localization.Get ("0000 Notice - Limited Time"), Localization.Get ("0000 Confirmation - OK"), null);
			this.state = STATE_IDLE;
			UtilGeneral.ClearExtractedAssets();
		} else {
			// The connection and its timeout start together, and whichever finishes first stops
			// the other through the stored routine handles.
			this.connectionRoutine = this.startConnectionRoutine (stringData, callback, refreshRetry);
			this.timeoutRoutine = this.startTimeoutRoutine ();
			MainLoader.StartSystemCoroutine (this.connectionRoutine);
			MainLoader.StartSystemCoroutine (this.timeoutRoutine);
		}
    }

    private IEnumerator startConnectionRoutine(string stringData, RequestCallback callback, bool refreshRetry)
    {
        Debug.Log("Connection Started");
		this.showLoading();

        // Only fresh sends refill the retry budget; retryConnection passes false so repeated
        // timeouts keep counting down.
        if (refreshRetry) this.numRetry = RETRY_COUNT;

        BatchRequestData batchData = new BatchRequestData();
        batchData.user_id  = this.userID;
        batchData.sess_key = this.sessKey;
        batchData.req_data = stringData;
        // The live list is serialized into the form right away, so later additions do not change
        // this batch; currentSend records how many it held.
        batchData.action   = this.actionStack;

        WWWForm form = new WWWForm();
        string signedData = DataSignUtils.ToBase64 (JsonConvert.SerializeObject (batchData));
        form.AddField ("batchrequest", signedData);

        this.currentSend     = this.actionStack.Count;
        this.currentData     = stringData;
        this.currentCallback = callback;

        string url = UtilUrlGetter.GetActionUrl();
        using (WWW connection = new WWW(url, form))
        {
            yield return connection;
            // The reply arrived in time, so the timeout is stopped and both handles are cleared
            // before any handling.
            MainLoader.StopSystemCoroutine(this.timeoutRoutine);
            this.connectionRoutine = null;
            this.timeoutRoutine = null;


            if (string.IsNullOrEmpty(connection.error))
            {
                ActionResponseData data = null;
                try
                {
					// An empty body deserializes to null; it is handled as unreadable JSON.
					data = JsonConvert.DeserializeObject<ActionResponseData>(connection.text)
						?? throw new JsonSerializationException("Empty reply");
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                    Debug.Log(connection.text);
                    this.handleError(ERROR_JSON, "#9001");

                    yield break;
                }

                // #2003 is checked before the special cases and reports a session-key error. Any
                // other code except #0 is an error unless handleErrorSpecial passes it to the
                // callback; an error field missing from the reply stays empty, which is not #0.
                if (data.error == "#2003")
                {
                    this.handleError(ERROR_SESSKEY, "#2003");
                    yield break;
                }
                else if (data.error != "#0" && !this.handleErrorSpecial(data))
                {
                    this.handleError(ERROR_DATA, data.error);
                    yield break;
                }

                Debug.Log("Connection Completed");

                this.hideLoading();

                // Removes only the actions counted when this batch was built; for example, 3 sent
                // and 2 added meanwhile leaves those 2 for the next send.
                this.actionStack.RemoveRange(0, this.currentSend);
                this.currentSend = 0;

                // A front request ends the chain: state goes to IDLE before the callback so the
                // callback can start a new request, and nextConnection is skipped.
                bool isReset = false;
                if (this.state == STATE_FRONT)
                {
                    isReset = true;
                    this.state = STATE_IDLE;
                }

                // An empty ret_type, including one absent from the reply, skips the callback.
                if (data.ret_type != string.Empty)
                {
                    this.currentCallback(data.ret_type, data.ret_data);
                }

                if (!isReset) this.nextConnection();
            }
            else
            {
                this.handleError(ERROR_CONNECTION, connection.error);
            }
        }
    }

    private IEnumerator startTimeoutRoutine() {
        yield return new WaitForSeconds(TIMEOUT_DUR);

        Debug.Log("Connection Timeout");

        MainLoader.StopSystemCoroutine(this.connectionRoutine);
        this.connectionRoutine = null;
        this.timeoutRoutine = null;

        // With a budget above 1 the same payload is resent silently; once it reaches zero the
        // retry popup is shown.
        if (--this.numRetry > 0)
        {
            this.hideLoading();
            this.retryConnection();
        }
        else
        {
            this.handleError(ERROR_TIMEOUT, string.Empty);
        }
    }

    /// <summary>
    /// Polls each frame while the transition scene is loaded, then reruns handleError, which shows
    /// the popup once the scene has changed.
    /// </summary>
    private IEnumerator holdErrorRoutine(int errorType, string error) {
        do
        {
            yield return null;
        } while (this.isScreenHold());

        this.handleError(errorType, error);
        this.holdRoutine = null;
    }

    /// <summary>
    /// Allow-list of reply types whose listed error codes are expected outcomes: the reply goes to
    /// the callback as a success, with the code copied into ret_data["error"]. For example,
    /// friend.searchname with #7021 returns true, while the same code on profile.registername
    /// returns false and becomes a data error.
    /// </summary>
    private bool handleErrorSpecial(ActionRequest.ActionResponseData data) {
        bool isHandled = false;
        switch (data.ret_type)
        {
            case "profile.registername":
                {
                    if (data.error == "#6001")
                    {
                        isHandled = true;
                    }
                }
                break;
            case "profile.loadexistingbindaccountfromoptions":
                {
                    if (data.error == "#5001")
                    {
                        isHandled = true;
                    }
                }
                break;
			case "club.dosigncontractnewclub":
				{
					if (data.error == "#7011")
					{
						isHandled = true;
					}
				}
				break;
			case "club.suggestclubformationlineup":
				{
					if (data.error == "#7014") {
						isHandled = true;
					}
				}
				break;
			case "club.getprematchdata":
				{
					if (data.error == "#7015") {
						isHandled = true;
					}
				}
				break;
            case "premium.dotransactioniap":
                {
                    switch (data.error)
                    {
                        case "#8001":
                        case "#8002":
                        case "#8003":
                        case "#8005":
                            {
                                isHandled = true;
                            }
                            break;
                    }
                }
                break;
            case "friend.sendfriendrequest":
                {
                    switch(data.error)
                    {
                        case "#7022":
                        case "#7019":
                        case "#7017":
                        case "#7020":
                            {
                                isHandled = true;
                            }
                            break;
                    }
                }
                break;
            case "friend.searchname":
                {
                    switch (data.error)
                    {
                        case "#3002":
						case "#7021":
                            {
                                isHandled = true;
                            }
                            break;
                    }
                }
				break;
			case "friend.cancelfriendrequest":
				{
					switch(data.error)
					{
						case "#7017":
							{
								isHandled = true;
							}
							break;
					}
				}
				break;
			case "friend.rejectfriendrequest":
				{
					switch(data.error)
					{
						case "#7017":
							{
								isHandled = true;
							}
							break;
					}
				}
                break;
			case "friend.acceptfriendrequest":
				{
					switch(data.error)
					{
						case "#7018":
						case "#7020":
						case "#7017":
							{
								isHandled = true;
							}
							break;
					}
				}
				break;
			case "friend.removefriend":
				{
					switch(data.error)
					{
						case "#7017":
							{
								isHandled = true;
							}
							break;
					}
				}
				break;
			case "friend.setupfacebookfriendsdata":
				{
					switch(data.error)
					{
						case "#7023":
						case "#7024":
							{
								isHandled = true;
							}
							break;
					}
				}
                break;

            case "profile.bindguestaccount":
                {
                    if (data.error == "#5003")
                    {
                        isHandled = true;
                    }
                }
                break;

            case "premium.buyshopequipments":
                {
                    switch (data.error)
                    {
                        case "#7026":
                            {
                                isHandled = true;
                            }
                            break;
                    }
                }
                break;
        }

        if (isHandled)
        {
            data.ret_data["error"] = data.error;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs from the retry popup. The resend gets a fresh retry budget and is treated as a blocking
    /// front request, unless side requests wait behind it: then they still go after it, and a
    /// front request waiting behind them goes last.
    /// </summary>
    private void retry()
    {
        this.isErrorShown = false;

        this.state = (this.nextCallback != null) ? STATE_FRONT_SIDE : (this.sideNextData.Count > 0 ? STATE_SIDE : STATE_FRONT);
        this.isFront = (this.state != STATE_SIDE);
        this.numRetry = ActionRequest.RETRY_COUNT;

        this.retryConnection();
    }

    /// <summary>
    /// Resends currentData with its callback without refilling the retry budget. FRONT_BACK is
    /// reached only from a timeout retry and sends the waiting front request instead; pending
    /// actions still go with it because every batch carries actionStack.
    /// </summary>
    private void retryConnection()
    {
        switch (this.state)
        {
            case STATE_BACK:
            case STATE_FRONT:
            case STATE_SIDE:
            case STATE_FRONT_SIDE:
                {
                    this.startConnection(this.currentData, this.currentCallback, false);
                }
                break;

            case STATE_FRONT_BACK:
                {
                    this.state = STATE_FRONT;
                    this.startConnection(this.nextData, this.nextCallback, false);

                    this.nextData = null;
                    this.nextCallback = null;
                }
                break;

            default:
                {
                    throw new Exception("Invalid State: " + this.state);
                }
        }
    }

    /// <summary>
    /// Chooses the send after a successful non-front reply. Example: a background batch completes
    /// with one side request queued and a front request waiting (FRONT_SIDE). The side request goes
    /// next; when it finishes the queue is empty, so the front request goes, and its reply returns
    /// the state to IDLE.
    /// </summary>
    private void nextConnection()
    {
        // A front request waiting behind side requests goes only once the side queue is empty.
        if (this.state == STATE_FRONT_BACK || (this.state == STATE_FRONT_SIDE && sideNextData.Count == 0))
        {
            this.state = STATE_FRONT;
            this.startConnection(this.nextData, this.nextCallback, true);

            this.nextData = null;
            this.nextCallback = null;
        }
        else if (this.state == STATE_BACK && this.actionStack.Count > 0)
        {
            this.startConnection(this.getDefaultData(), null, true);
        }
        else if (this.state == STATE_SIDE || this.state == STATE_FRONT_SIDE)
        {
            // Side requests leave in arrival order. When the queue is empty, state becomes IDLE
            // and any actions left in actionStack wait for the next send.
            if (this.sideNextData.Count > 0)
            {
                string nextD = this.sideNextData[0];
                RequestCallback nextCB = this.sideNextCallback[0];

                this.sideNextData.RemoveAt(0);
                this.sideNextCallback.RemoveAt(0);

                this.startConnection(nextD, nextCB, true);
            }
            else
            {
                this.state = STATE_IDLE;
            }
        }
        else
        {
            this.state = STATE_IDLE;
        }
    }

    /// <summary>
    /// Both helpers tell MainLoader which indicator to toggle through isFront, so isFront must
    /// match the shown indicator when hiding it.
    /// </summary>
    private void showLoading()
    {
        MainLoader.ShowLoading(this.isFront, true);
    }

    private void hideLoading()
    {
        MainLoader.ShowLoading(this.isFront, false);
    }

    /// <summary>
    /// The req_data placeholder for batches that only carry actions.
    /// </summary>
    private string getDefaultData()
    {
        return DEFAULT_REQ_DATA;
    }

    /// <summary>
    /// Each action gets a fresh id and the current timestamp and is then serialized and signed into
    /// one string; these strings fill actionStack or become req_data.
    /// </summary>
    private string getActionRequestData(string act_type, ActionRequest.ActData act_data)
    {
        ActionRequestData requestData = new ActionRequestData();
        requestData.act_id    = UtilGeneral.GetGUID();
        requestData.act_type  = act_type;
        requestData.act_data  = act_data;
        requestData.timestamp = UtilTime.GetCurrentTimestamp();

        string signedRequest = DataSignUtils.getSignedRequest(JsonConvert.SerializeObject(requestData));
        return signedRequest;
    }
    #endregion

    #region ACTION DATA
    /// <summary>
    /// trackquest starts empty, while trackroutine stays null unless the caller sets it.
    /// </summary>
    public class QuestActData : ActData
    {
        public List<string> trackquest;
        public List<string> trackroutine;

        public QuestActData(): base()
        {
            trackquest = new List<string>();
        }
    }

    /// <summary>
    /// Empty base for per-action payloads; subclass fields become the serialized act_data.
    /// </summary>
    public class ActData
    {
        public ActData() { }
    }
    #endregion

    #region PRIVATE DATA
    private class ActionRequestData
    {
        public string       act_id;
        public string       act_type;
        public ActionRequest.ActData act_data;
        public int    timestamp;
    }

    /// <summary>
    /// Defaults are empty strings, so a reply missing either field reads as empty rather than null.
    /// </summary>
    private class ActionResponseData
    {
        public string         error    = string.Empty;
        public string         ret_type = string.Empty;
        public JObject ret_data;
    };

    /// <summary>
    /// Field names are the JSON keys of the batch posted as "batchrequest".
    /// </summary>
    private class BatchRequestData
    {
        public string user_id;
        public string sess_key;
        public string req_data;
        public List<string> action;

        public BatchRequestData()
        {
            action = new List<string>();
        }
    }
    #endregion

    #region GENERAL CALLBACK
    /// <summary>
    /// No-op callback swapped in for cancelled side requests so their replies are ignored.
    /// </summary>
    private void blankCallback(string type, JObject data)
    {
    }
    #endregion

	#region ERROR HANDLE

	/**
	 * @param errorType: Define what kind of error it is.
	 */
	private void handleError(int errorType, string error) {
		// During the transition scene the popup is postponed to holdErrorRoutine.
		Debug.LogWarning ("handleError, type : " + errorType + " , message : " + error);
		if (isScreenHold ()) {
			holdRoutine = holdErrorRoutine (errorType, error);
			MainLoader.StartSystemCoroutine (holdRoutine);
		} else {
			switch (errorType) {
			case ERROR_TIMEOUT:
			// Network failures are retryable: the retry popup later calls retry, which resends
			// currentData.
			case ERROR_CONNECTION:
				{
					this.hideLoading ();
					// If a front request waits behind a failed background batch, it takes the
					// batch's place as the payload to resend; the batch's actions remain in
					// actionStack and go with it.
					if (state == STATE_FRONT_BACK) {
						currentData = nextData;
						currentCallback = nextCallback;
						nextData = null;
						nextCallback = null;
					}
					isErrorShown = true;

					MainLoader.ShowSystemPopup (Localization.Get ("0000 Error - Title"), Localization.Get ("0000 Error - Loader Retry"), Localization.Get ("0000 Confirmation - Retry"), retry);
				}
				break;

			case ERROR_DATA:
			// Data, JSON and session-key errors are not retried: pending actions are dropped and
			// the relogin popup is shown.
			default:
				{
					this.hideLoading ();
					this.actionStack.Clear ();

					this.isErrorShown = true;
					MainLoader.ShowReloginPopup (Localization.Get ("0000 Error - Title"), string.Format (Localization.Get ("0000 Error - Info"), error));
				}
				break;
			}

			// isErrorShown keeps isRequestDataReady false after this, so callers cannot queue
			// requests until retry clears it.
			this.state = STATE_IDLE;
		}
	}

    /// <summary>
    /// Compares the active scene name against the transition scene.
    /// </summary>
    private bool isScreenHold()
    {
        string scene = Application.loadedLevelName;

        return scene.Equals("0105 Scene Transition");
    }
	#endregion
}
