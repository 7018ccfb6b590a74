/*
 * Keeps the press-conference data for the match in matchID and refreshes it through an
 * ActionRequest whose reply is written by syncDataPressConference, which also stamps lastUpdate.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class PressConferenceGetter {

    /// <summary>
    /// nextUpdateTime adds this to lastUpdate, both in UtilTime timestamp units; for example, an
    /// update at 1000 gives 1900.
    /// </summary>
    public const int UPDATE_DELAY = 900;

    private static PressConferenceGetter Instance;

    public string matchID;
    public BaseCompetitionData.PressConference dataPressConf;

    private int lastUpdate;

    private EventDelegate.Callback onGetterCallback;

    public PressConferenceGetter()
    {
        this.matchID = string.Empty;
        this.dataPressConf = new BaseCompetitionData.PressConference ();
        this.lastUpdate = 0;
        this.onGetterCallback = null;
    }
    #region STATIC FUNCTION
    public static PressConferenceGetter GetInstance() {
        if (Instance == null) Instance = new PressConferenceGetter();
        return Instance;
    }

    public static void Destroy() {
        Instance = null;
    }

    #endregion

    public int nextUpdateTime() {
        return this.lastUpdate + UPDATE_DELAY;
    }

    /// <summary>
    /// Does nothing, and never calls callback, when matchID is empty or ActionRequest is busy or
    /// showing an error; otherwise the callback is stored and runs once after the data is synced.
    /// </summary>
    public void updatePressConferenceData(EventDelegate.Callback callback) {
        if (string.IsNullOrEmpty (this.matchID)) return;
        if (ActionRequest.GetInstance ().isRequestDataReady ())
        {
            this.onGetterCallback = callback;
            CompetitionRequestHandler.GetInterviewData (this.matchID, new ActionRequest.RequestCallback (this.onGetDataComplete));
        }
    }

    private void onGetDataComplete(string type, JObject content) {
        syncDataPressConference (content ["interviewdata"]);
        if (this.onGetterCallback != null) {
            this.onGetterCallback ();
            this.onGetterCallback = null;
        }
    }

    /// <summary>
    /// Also public for replies that already contain the interview data; lastUpdate is stamped
    /// before the conversion.
    /// </summary>
    public void syncDataPressConference(JToken interviewData) {
        this.lastUpdate = UtilTime.GetCurrentTimestamp ();
        this.dataPressConf = interviewData.ToObject<BaseCompetitionData.PressConference> ();
    }
}
