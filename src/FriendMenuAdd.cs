/*
 * Drives the friend-request tab. On enable it asks the friend screen to load friends, and when
 * that finishes it clears the current selection, rebuilds the rows for sent and received requests,
 * and picks which Facebook block to show. The rows come from a pool that grows from a template and
 * never shrinks, and spare rows are hidden. Picking a row stores its user id for the view-player
 * button. The name search stores the found id, and a request is sent only when the confirmation
 * popup calls back. Drawing the list also moves the stored last-request marker forward and
 * refreshes the screen's notification.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendMenuAdd : MonoBehaviour
{
    private const int FRIEND_ITEM_HEIGHT = 75;
    private const string ADD_FRIEND_STRING_FORMAT = "Add Friends ({0}/{1})";
    private const string FRIEND_REQUEST_FORMAT = "Friend Request ({0})";
    private const string SEND_FRIEND_CONFIRMATION = "Are you sure you want to add this player to your friend list?";

    public FriendScreen screen;

    public UILabel friendAddInfoLabel;
    public UILabel addFriendLabel;
    public UILabel friendRequestLabel;

    public UIButton friendRequestButton;
    public UIButton viewPlayerButton;

    public GameObject disconnectedFbBlock;
    public GameObject connectedFbBlock;

    public List<FriendAddItem> friendAddList;
    public GameObject tplAddFriendItem;
    public UIScrollView friendRequestScrollView;
    public Transform container;

    public UILabel inputNameLabel;

    public FriendScreen mainScreen;
    public PopupFriendConfirmation popupFriendConf;

    private FriendAddItem currFriendBlock;
    private string currUserId;
    private string currSearchId;


    private void OnEnable()
    {
        // refresh is passed as the callback, so the list is rebuilt only after loadFriends has
        // run.
        mainScreen.loadFriends(refresh);
    }

    public void refresh()
    {
        // With these cleared, onViewPlayerButtonClicked and sendRequest do nothing until a new
        // toggle or a new search sets them again.
        this.currSearchId = string.Empty;
        this.currUserId = string.Empty;
        this.currFriendBlock = null;

        this.adjustFriendList();
        this.adjustFacebookPart();
    }

    public void adjustFriendList()
    {
        BaseSystemConfig.ConfigFriends conf = SystemConfig.GetInstance().config.confFriends;
        UserSelf user = UserSelf.GetInstance();
        BaseUserSelf.UserFriends data = user.userFriends;
        UserPersistence.UserFriend persData = UserPersistence.GetInstance().friend;

        // A received request counts as new only if its timestamp is later than this stored marker.
        int lastSeen = persData.lastSeenRequest;
        int sentCount = data.sentRequest.Count;
        int receivedCount = data.receivedRequest.Count;
        // One total serves both labels and the number of rows shown, with sent requests first and
        // received ones after them.
        int totalCount = sentCount + receivedCount;

        // The button stays disabled until onToggleChanged sees a row switched on.
        this.viewPlayerButton.isEnabled = false;
        this.viewPlayerButton.GetComponent<UIButtonMulti>().UpdateColor(false);

        this.addFriendLabel.text = string.Format(ADD_FRIEND_STRING_FORMAT, UtilTextFormat.FormatNumber(totalCount), UtilTextFormat.FormatNumber(conf.friendRequestLimit));
        this.friendRequestLabel.text = string.Format(FRIEND_REQUEST_FORMAT, UtilTextFormat.FormatNumber(totalCount));

        foreach (FriendAddItem item in friendAddList)
        {
            UIToggle uiToggle = item.GetComponent<UIToggle>();

            // optionCanBeNone is turned on for a moment so a grouped toggle may be switched off,
            // leaving nothing selected, and then it is restored.
            uiToggle.optionCanBeNone = true;
            uiToggle.value = false;
            uiToggle.optionCanBeNone = false;
        }

        int count = friendAddList.Count;
        // The pool only grows. With 3 rows and 5 requests, 2 rows are made; with 5 rows and 2
        // requests, none are made.
        for (int i = count; i < totalCount; i++)
        {
            GameObject itemGo = UtilGeneral.ShowPrefab(tplAddFriendItem, container);
            FriendAddItem item = itemGo.GetComponent<FriendAddItem>();

            friendAddList.Add(item);
        }

        // index runs on through both loops, and each row sits FRIEND_ITEM_HEIGHT lower than the
        // one before. The third row (index 2) goes to y = -150.
        int index = 0;
        for (int i = 0; i < sentCount; i++)
        {
            BaseUserSelf.FriendBaseData frData = data.sentRequest[i];
            string userId = frData.userID;
            friendAddList[index].gameObject.SetActive(true);
            friendAddList[index].transform.localPosition = new Vector3(0, -FRIEND_ITEM_HEIGHT * index);
            // Sent requests are never flagged new, and the last argument is false for sent rows
            // and true for received rows.
            friendAddList[index].setData(userId, false, false);
            index++;
        }

        for (int i = 0; i < receivedCount; i++)
        {
            bool isNew = false;
            BaseUserSelf.FriendBaseData frData = data.receivedRequest[i];
            string userId = frData.userID;

            // The test is strictly greater, so a request whose timestamp equals the marker counts
            // as already seen.
            if (frData.timestamp > lastSeen)
            {
                isNew = true;
            }

            friendAddList[index].gameObject.SetActive(true);
            friendAddList[index].transform.localPosition = new Vector3(0, -FRIEND_ITEM_HEIGHT * index);
            friendAddList[index].setData(userId, isNew, true);
            index++;
        }

        for (int i = index; i < friendAddList.Count; i++)
        {
            friendAddList[i].gameObject.SetActive(false);
        }

        // The info label shows only when there are no requests at all.
        this.friendAddInfoLabel.gameObject.SetActive(totalCount == 0);

        // Drag effects are switched off and the content is pushed far past one edge, then clamped
        // back inside its bounds, so the list lands against that bound at once with no spring
        // animation. The effect is restored afterwards.
        this.friendRequestScrollView.ResetPosition();
        this.friendRequestScrollView.dragEffect = UIScrollView.DragEffect.None;
        this.friendRequestScrollView.MoveRelative(new Vector3(0, 30000, 0));
        this.friendRequestScrollView.RestrictWithinBounds(true);
        this.friendRequestScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
        this.friendRequestScrollView.UpdateScrollbars();

        // A value of -1 means there is nothing to record. The marker is updated after the rows
        // were flagged, so rows marked new in this pass still show as new.
        int timestamp = user.getLastRequestTime();

        if (timestamp != -1)
        {
            persData.setLastRequest(timestamp);

            this.screen.adjustNotification();
        }
    }

    private void adjustFacebookPart()
    {
        // Which block shows depends only on whether a Facebook id is stored.
        if (string.IsNullOrEmpty(UserSelf.GetInstance().extraData.social.fbid))
        {
            disconnectedFbBlock.SetActive(true);
            connectedFbBlock.SetActive(false);
        }
        else
        {
            disconnectedFbBlock.SetActive(false);
            connectedFbBlock.SetActive(true);
        }
    }

    public void onToggleChanged()
    {
        // Only switch-on events are handled, so switching a row off leaves the last chosen id in
        // place.
        if (UIToggle.current.value == true)
        {
            this.viewPlayerButton.isEnabled = true;
            this.viewPlayerButton.GetComponent<UIButtonMulti>().UpdateColor(true);

            this.currFriendBlock = UIToggle.current.GetComponent<FriendAddItem>();
            this.currUserId = currFriendBlock.userId;
        }
    }

    public void onRequestClicked()
    {
        string name = inputNameLabel.text;

        // Empty input starts no search.
        if (!string.IsNullOrEmpty(name))
        {
            FriendGetter.GetInstance().doSearchName(name, onSearchComplete);
        }
    }

    private void onSearchComplete(BaseUserInfo userData)
    {
        // The id is stored before the popup opens, because sendRequest runs later as the popup's
        // callback and reads it.
        this.currSearchId = userData.userID;

        this.popupFriendConf.activate(userData, string.Format(SEND_FRIEND_CONFIRMATION), this.sendRequest);
    }

    private void sendRequest()
    {
        if (!string.IsNullOrEmpty(currSearchId))
        {
            FriendGetter.GetInstance().doSendRequest(currSearchId);
        }
    }

    public void onFacebookButtonClicked()
    {
        FriendGetter.GetInstance().doFacebookConnect();
    }

    public void onFacebookUnlinkClicked()
    {
        FriendGetter.GetInstance().doUnlinkFacebook();
    }

    public void onViewPlayerButtonClicked()
    {
        if (!string.IsNullOrEmpty(currUserId))
        {
            Debug.Log(this.currUserId);
            UserDataGetter.GetInstance().viewOtherProfile(this.currUserId);
        }
    }
}
