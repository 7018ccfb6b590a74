/*
 * Caches the user's mail list and refetches it when the cache is empty or older than VIEW_DELAY.
 * Read flags come from UserPersistence keyed by collID, so they carry over a refetch. getUserMail
 * answers from the cache, passes null when no request can be issued, or stores the callback and
 * returns false until onGetUserMail syncs the list and invokes it. readMail and onGetUserMail
 * refresh the top menu notification, which can read the getUnreadMail count.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class MailGetter
{
    private const int VIEW_DELAY = 300;       // a delay to actually show the mail list
    private const int NOTIF_DELAY = 3600;

    private static MailGetter Instance;

    private GetterCallback onGetterCallback;

    private List<BaseMail> mMails;
    private int lastUpdate;

    public MailGetter()
    {
        // Runs once per new instance, so after Destroy the next GetInstance cleans the persisted
        // read records again.
        UserPersistence.GetInstance().mail.cleanReadedMail();

        mMails = null;

        onGetterCallback = null;

        lastUpdate = 0;
    }

    public static MailGetter GetInstance()
    {
        if (Instance == null)
            Instance = new MailGetter();

        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    public bool isViewUpdateTime(int currTime)
    {
        return lastUpdate + VIEW_DELAY < currTime;
    }

    public bool isNotifUpdateTime(int currTime)
    {
        return lastUpdate + NOTIF_DELAY < currTime;
    }

    public bool getUserMail(GetterCallback callback, bool frontLoading)
    {
        int _currTime = UtilTime.GetCurrentTimestamp();

        bool alreadyGet = true;
        // A null list forces a first fetch. For example, lastUpdate 1000 is stale at current time
        // 1301, because 1000 + 300 < 1301.
        if (mMails == null)                                    // request for new mail data
            alreadyGet = false;
        else if (isViewUpdateTime(_currTime))
            alreadyGet = false;

        if (alreadyGet)
        {
            if (callback != null)
                callback(mMails);
        }
        else
        {
            bool requestReady = ActionRequest.GetInstance().isRequestDataReady();
            if (requestReady)
            {
                onGetterCallback = callback;
                MailRequestHandler.GetUserMails(onGetUserMail, frontLoading);
                return false;
            }
            else
            {
                // When no request can be issued the callback gets null rather than the old cache,
                // so callers must handle null.
                if (callback != null)
                    callback(null);
            }
        }

        return true;
    }

    public void cancelGetMail()
    {
        ActionRequest.GetInstance().cancelSideLoading(onGetUserMail);
    }

    private void onGetUserMail(string type, JObject content)
    {
        syncUserMail(content["usermails"]);
        HomeScreen.CheckTopMenuNotification();

        if (onGetterCallback != null)
        {
            onGetterCallback(mMails);
            onGetterCallback = null;
        }
    }

    public void syncUserMail(JToken mailList)
    {
        lastUpdate = UtilTime.GetCurrentTimestamp();

        // Replaces the whole list, then rebuilds each read flag from persistence.
        mMails = mailList.ToObject<List<BaseMail>>();
        for (int i = mMails.Count - 1; i >= 0; i--)
        {
            string collID = mMails[i].collID;
            mMails[i].read = UserPersistence.GetInstance().mail.isMailReaded(collID);
        }
    }

    public void deleteSpecificMail(string mailID)
    {
        // Removes only the first entry with a matching collID and leaves the persisted read
        // records untouched.
        for (int i = 0; i < mMails.Count; i++)
        {
            if (mMails[i].collID.Equals(mailID))
            {
                mMails.RemoveAt(i);
                break;
            }
        }
    }

    public void readMail(string mailID)
    {
        for (int i = 0; i < mMails.Count; i++)
        {
            if (mMails[i].collID.Equals(mailID))
            {
                // The read record is stored with the mail's expiry. The notification below is
                // refreshed even when no mail matched.
                UserPersistence.GetInstance().mail.addReadedMail(mailID, mMails[i].expire);
                mMails[i].read = true;
                break;
            }
        }

        HomeScreen.CheckTopMenuNotification();
    }

    public int getUnreadMail()
    {
        // Stays 0 before the first sync.
        int result = 0;

        if (mMails != null)
        {
            for (int i = 0; i < mMails.Count; i++)
                result += mMails[i].read ? 0 : 1;
        }

        return result;
    }

    public delegate void GetterCallback(List<BaseMail> mails);
}
