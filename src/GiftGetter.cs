/*
 * Keeps one lazily created instance that refreshes the user's gift data at most once per
 * NOTIF_DELAY unless forced. getGiftData either answers the callback at once or stores it and
 * issues GetUserGifts, and onGetGiftData later syncs the gifts into UserSelf and fires the stored
 * callback once. syncUserGift stamps lastUpdate, so a sync made by another getter also restarts
 * the refresh window.
 */
using Newtonsoft.Json.Linq;

public class GiftGetter
{
    private const int NOTIF_DELAY = 3600;

    private static GiftGetter Instance;

    public GiftGetter()
    {
        onGetterCallback = null;

        lastUpdate = 0;
    }

    public static GiftGetter GetInstance()
    {
        if (Instance == null)
            Instance = new GiftGetter();

        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    private EventDelegate.Callback onGetterCallback;

    public bool isNotifUpdateTime(int currTime)
    {
        // While lastUpdate is still 0, any currTime above 3600 counts as due.
        return lastUpdate + NOTIF_DELAY < currTime;
    }

    public bool getGiftData(EventDelegate.Callback callback, bool force)
    {
        int _currTime = UtilTime.GetCurrentTimestamp();
        if (!force && !isNotifUpdateTime(_currTime))
        {
            if (callback != null)
                callback.Invoke();
        }
        else
        {
            bool requestBusy = ActionRequest.GetInstance().isRequestDataReady();
            if (requestBusy)
            {
                onGetterCallback = callback;
                ProfileRequestHandler.GetUserGifts(onGetGiftData);
                // False tells the caller the callback will run later from onGetGiftData. True
                // means it already ran or no request was issued.
                return false;
            }
        }

        return true;
    }

    private void onGetGiftData(string type, JObject content)
    {
        syncUserGift(content["gifts"]);

        if (onGetterCallback != null)
        {
            onGetterCallback.Invoke();
            // Cleared after use so that a later response cannot run the same callback again.
            onGetterCallback = null;
        }
    }
    
    private int lastUpdate;

    public void syncUserGift(JToken giftData)
    {
        lastUpdate = UtilTime.GetCurrentTimestamp();
        UserSelf user = UserSelf.GetInstance();
        user.syncDataWithJSON("gifts", giftData);
    }
}
