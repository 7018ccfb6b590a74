using UnityEngine;
using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Singleton sender of the login requests: the counterpart of ActionRequest for a client that has
/// no session yet. Each request blocks in the foreground; the last one sent is the one a retry
/// resends.
///
/// Wire format. POST to UtilUrlGetter.GetLoginUrl() with one form field:
///   "loginrequest" = DataSignUtils.getSignedRequest(json), that is base64(hex HMAC-SHA256 of
///   data64) + "." + data64 with data64 = base64(json), where json is
///   {"act_id": a new GUID, "act_type": the login type (LoginRequestHandler's LOGIN_* names),
///    "act_data": {"guid", "device", and "code" or "user_id" by type}, "timestamp": unix seconds}.
/// The reply is the JSON {"error": "#0" or an error code, "ret_type": the act_type sent,
/// "ret_data": {...}}. Every code, success or not, goes back to the callback as
/// (ret_type, ret_data, error); only a failed connection or an unreadable reply stops here.
/// </summary>
public class LoginRequest {

    private const int ERROR_JSON        = 0;
    private const int ERROR_TIMEOUT     = 1;
    private const int ERROR_CONNECTION  = 3;

    public const float TIMEOUT_DUR = 30;

    public delegate void RequestCallback(string retType, JObject data, string error);

    #region INSTANCE VARIABLE
    private static LoginRequest Instance;
    #endregion

    private string currentData;
    private RequestCallback currentCallback;

    private IEnumerator connectionRoutine;
    private IEnumerator timeoutRoutine;

    #region STATIC FUNCTION
    public static LoginRequest GetInstance()
    {
        if (Instance == null) Instance = new LoginRequest();
        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }
    #endregion

    public void requestData(string act_type, LoginRequest.ActData act_data, RequestCallback callback)
    {
        LoginRequestData requestData = new LoginRequestData();
        requestData.act_id    = UtilGeneral.GetGUID();
        requestData.act_type  = act_type;
        requestData.act_data  = (act_data == null) ? new LoginRequest.ActData() : act_data;
        requestData.timestamp = UtilTime.GetCurrentTimestamp();

        this.currentData     = DataSignUtils.getSignedRequest(JsonConvert.SerializeObject(requestData));
        this.currentCallback = callback;

        this.startConnection();
    }

    #region PRIVATE FUNCTION
    /// <summary>
    /// As in ActionRequest, the connection and the timeout race; whichever ends first stops the
    /// other.
    /// </summary>
    private void startConnection()
    {
        this.connectionRoutine = this.startConnectionRoutine(this.currentData, this.currentCallback);
        this.timeoutRoutine = this.startTimeoutRoutine();
        MainLoader.StartSystemCoroutine(this.connectionRoutine);
        MainLoader.StartSystemCoroutine(this.timeoutRoutine);
    }

    private IEnumerator startConnectionRoutine(string stringData, RequestCallback callback)
    {
        Debug.Log("Login Connection Started");
        MainLoader.ShowLoading(true, true);

        WWWForm form = new WWWForm();
        form.AddField("loginrequest", stringData);

        string url = UtilUrlGetter.GetLoginUrl();
        using (WWW connection = new WWW(url, form))
        {
            yield return connection;
            MainLoader.StopSystemCoroutine(this.timeoutRoutine);
            this.connectionRoutine = null;
            this.timeoutRoutine = null;

            if (string.IsNullOrEmpty(connection.error))
            {
                LoginResponseData data = null;
                try
                {
                    data = JsonConvert.DeserializeObject<LoginResponseData>(connection.text);
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                    Debug.Log(connection.text);
                    this.handleError(ERROR_JSON, "#9001");

                    yield break;
                }

                Debug.Log("Login Connection Completed");
                MainLoader.ShowLoading(true, false);

                callback(data.ret_type, data.ret_data, data.error);
            }
            else
            {
                this.handleError(ERROR_CONNECTION, connection.error);
            }
        }
    }

    private IEnumerator startTimeoutRoutine()
    {
        yield return new WaitForSeconds(TIMEOUT_DUR);

        Debug.Log("Login Connection Timeout");

        MainLoader.StopSystemCoroutine(this.connectionRoutine);
        this.connectionRoutine = null;
        this.timeoutRoutine = null;

        this.handleError(ERROR_TIMEOUT, string.Empty);
    }

    /// <summary>
    /// A timeout or a failed connection offers to resend the same request; an unreadable reply
    /// goes to the relogin popup.
    /// </summary>
    private void handleError(int errorType, string error)
    {
        Debug.LogWarning("handleError, type : " + errorType + " , message : " + error);
        MainLoader.ShowLoading(true, false);

        if (errorType == ERROR_JSON)
        {
            MainLoader.ShowReloginPopup(Localization.Get("0000 Error - Title"), string.Format(Localization.Get("0000 Error - Info"), error));
        }
        else
        {
            MainLoader.ShowSystemPopup(Localization.Get("0000 Error - Title"), Localization.Get("0000 Error - Loader Retry"), Localization.Get("0000 Confirmation - Retry"), this.startConnection);
        }
    }
    #endregion

    #region ACTION DATA
    public class ActData
    {
        public ActData() { }
    }
    #endregion

    #region PRIVATE DATA
    private class LoginRequestData
    {
        public string       act_id;
        public string       act_type;
        public LoginRequest.ActData act_data;
        public int    timestamp;
    }

    private class LoginResponseData
    {
        public string  error    = string.Empty;
        public string  ret_type = string.Empty;
        public JObject ret_data;
    }
    #endregion
}
