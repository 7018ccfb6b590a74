/*
 * Shows the list of friendly-match history each time the component is enabled, using pooled rows
 * cloned from the first row. Matches that the opponent started after the stored last-seen marker
 * get a notification badge. The newest such timestamp becomes the new marker once the list is
 * drawn. Picking a row enables the footer, and it enables the friend and club buttons unless the
 * opponent is the default NPC. Those buttons then open the opponent's profile, a club popup, or a
 * replay while it has not expired.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendMenuHistory : MonoBehaviour
{
    private const int ITEM_HEIGHT = 50;

    public FriendScreen screen;

    public Transform itemContainer;
    public List<FriendHistoryItem> itemList;
    public UIScrollView contentScroll;

    public UIButton friendButton;
    public UIButton clubButton;

    private FriendHistoryItem selectedItem;

    private void OnEnable()
    {
        this.refresh();
    }

    private void refresh()
    {
        BaseUserSelf.UserFriends data = UserSelf.GetInstance().userFriends;
        UserPersistence.UserFriend persData = UserPersistence.GetInstance().friend;

        int lastSeen = persData.lastSeenHistory;

        // The footer actions stay disabled until onItemSelect sees a row switched on.
        screen.footer.disableAction();

        this.friendButton.isEnabled = false;
        this.friendButton.GetComponent<UIButtonMulti>().UpdateColor(false);

        this.clubButton.isEnabled = false;
        this.clubButton.GetComponent<UIButtonMulti>().UpdateColor(false);

        foreach (FriendHistoryItem item in itemList)
        {
            UIToggle uiToggle = item.GetComponent<UIToggle>();

            // optionCanBeNone is turned on briefly so the grouped toggle can be switched off, and
            // then it is restored.
            uiToggle.optionCanBeNone = true;
            uiToggle.value = false;
            uiToggle.optionCanBeNone = false;
        }

        int count = itemList.Count;
        for (int i = count; i < data.matchHistory.Count; i++)
        {
            // The pool grows by cloning itemList[0] and never shrinks, so at least one row must
            // exist.
            FriendHistoryItem item = UtilGeneral.ShowPrefab(itemList[0].gameObject, itemContainer).GetComponent<FriendHistoryItem>();

            itemList.Add(item);
        }

        // -1 means no unseen match was found, and then the marker is left as it is.
        int timestamp = -1;

        for (int i = 0; i < data.matchHistory.Count; i++)
        {
            BaseUserSelf.FriendMatchHistory item = data.matchHistory[i];

            itemList[i].gameObject.SetActive(true);
            itemList[i].transform.localPosition = new Vector3(0, i * -ITEM_HEIGHT);
            itemList[i].setData(item);

            // Only matches the opponent started, and that are newer than the marker, get a badge.
            // With a marker of 100 and opponent matches at 120 and 150, both are badged and the
            // new marker becomes 150.
            if (item.selfInitiate == false && item.timestamp > lastSeen)
            {
                itemList[i].showNotif();

                if (item.timestamp > timestamp)
                {
                    timestamp = item.timestamp;
                }
            }
            else
            {
                itemList[i].hideNotif();
            }

        }

        for (int i = data.matchHistory.Count; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

        // The content is pushed far past one edge with drag effects off and then clamped back, so
        // the list lands against that bound at once.
        this.contentScroll.ResetPosition();
        this.contentScroll.dragEffect = UIScrollView.DragEffect.None;
        this.contentScroll.MoveRelative(new Vector3(0, 30000, 0));
        this.contentScroll.RestrictWithinBounds(true);
        this.contentScroll.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
        this.contentScroll.UpdateScrollbars();


        // The marker moves only after the badges are drawn, so they show on this visit and are
        // gone on the next refresh.
        if (timestamp != -1)
        {
            persData.setLastSeenHistory(timestamp);

            this.screen.adjustNotification();
        }
    }

    public void onItemSelect()
    {
        if (UIToggle.current.value == true)
        {
            selectedItem = UIToggle.current.GetComponent<FriendHistoryItem>();

            string npcId = SystemConfig.GetInstance().config.confFriends.matchDefaultNPC;
            // Matches against the default NPC keep the profile buttons disabled, though the footer
            // is still enabled.
            bool valid = !npcId.Equals(selectedItem.getOppID());
            this.friendButton.isEnabled = valid;
            this.friendButton.GetComponent<UIButtonMulti>().UpdateColor(valid);

            this.clubButton.isEnabled = valid;
            this.clubButton.GetComponent<UIButtonMulti>().UpdateColor(valid);

            screen.footer.enableAction();
        }
    }

    public void viewFriendProfile()
    {
        if (selectedItem != null)
        {
            UserDataGetter.GetInstance().viewOtherProfile(selectedItem.getOppID());
        }
    }

    public void viewClubProfile()
    {
        if (selectedItem != null)
        {
            ClubDataGetter.GetInstance().getClubDataPro(selectedItem.getOppClub(), this.onGetClubOther);
        }
    }

    private void onGetClubOther(BaseClubData clubData)
    {
        GameObject go = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Club Mini - Content");
        ClubMiniPopup popupScript = go.GetComponent<ClubMiniPopup>();

        popupScript.setClub(clubData);
    }

    public void watchMatch()
    {
        if (this.selectedItem != null)
        {
            int currentTime = UtilTime.GetCurrentTimestamp();

            // The replay counts as expired only when the current time is strictly after the clean
            // time, so at exactly the clean time it still plays.
            if (currentTime > this.selectedItem.getCleantime())
            {
                GameObject newItem = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation");
                GeneralPopupConfirmation popup = newItem.GetComponent<GeneralPopupConfirmation>();
                popup.activateLayoutAccept("Match Replay Expired", "The replay for this match is no longer available", null);
                popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
            }
            else
            {
                UserSelf user = UserSelf.GetInstance();

                string filename = this.selectedItem.getFilename();

                // The user id and the replay file name are handed to MatchController before the
                // scene changes to the match screen.
                MatchController.SetUpMatchUser(user.userID, filename, false);
                ChangeScene.Go("1012 Match Screen");
            }
        }
    }
}
