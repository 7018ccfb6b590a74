/*
 * Fetches and caches the pre-match preview for one match ID at a time. getMatchPreview requests
 * data when the cache is invalid, belongs to another match or is older than UPDATE_DELAY, and
 * ActionRequest reports ready; otherwise it invokes the callback at once. The response handler
 * marks the cache invalid on error "#7015", else stores the preview and its time, then fires the
 * stored callback once.
 */
using Newtonsoft.Json.Linq;

public class MatchPreviewGetter
{
    private const int UPDATE_DELAY = 300;

    private static MatchPreviewGetter Instance;

    public MatchPreviewGetter()
    {
        dataValid = false;

        lastUpdate = 0;

        currMatchID = string.Empty;

        previewData = null;

        onComplete = null;
    }
    
    public static MatchPreviewGetter GetInstance()
    {
        if (Instance == null)
            Instance = new MatchPreviewGetter();

        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    public bool dataValid;

    public MatchPreview previewData;

    private int lastUpdate;
    private string currMatchID;

    private EventDelegate.Callback onComplete;

    private bool isUpdateTime(string matchID)
    {
        // For example, after a valid fetch at 1000 for the same match, a call at 1301 refetches,
        // because 1000 + 300 < 1301.
        return !dataValid || !matchID.Equals(currMatchID) || lastUpdate + UPDATE_DELAY < UtilTime.GetCurrentTimestamp();
    }

    public void getMatchPreview(string matchID, EventDelegate.Callback callback)
    {
        if (isUpdateTime(matchID) && ActionRequest.GetInstance().isRequestDataReady())
        {
            // The match ID is recorded before the response, so a later call for the same ID sees a
            // cache match once dataValid is set.
            currMatchID = matchID;
            onComplete = callback;
            ClubRequestHandler.GetPreMatchData(matchID, getMatchPreviewCallback);
        }
        else if (callback != null)
            callback();
    }

    private void getMatchPreviewCallback(string type, JObject data)
    {
        JToken err = null;
        if (data.TryGetValue("error", out err) && err != null && err.ToString().Equals("#7015"))
        {
            // previewData keeps its earlier value here, so callers must check dataValid before
            // using it.
            dataValid = false;
        }
        else
        {
            dataValid = true;
            previewData = data.ToObject<MatchPreview>();
            lastUpdate = UtilTime.GetCurrentTimestamp();
        }

        if (onComplete != null)
        {
            onComplete();
            onComplete = null;
        }
    }
}
