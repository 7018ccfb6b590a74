// J23 friends: the friend list, a search by name and a friend request through FriendGetter, the
// Facebook connect of the friends screen, and the rules that refuse a request before it is sent or
// when the server does.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class FriendTests : GameTest {
    /// <summary>
    /// Logs in, waits for the login requests to finish, then loads friends through GetFriendsData
    /// and waits for its callback.
    /// </summary>
    private FriendGetter LoadFriends() {
        LogIn();
        RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
        bool loaded = false;
        FriendGetter.GetInstance().GetFriendsData(() => loaded = true);
        RunUntil(() => loaded);
        return FriendGetter.GetInstance();
    }

    /// <summary>
    /// Returns the first info label of the last confirmation popup that FindObjectsOfType returns,
    /// or null when none exists. The tests read the game's refusal messages this way.
    /// </summary>
    private static string Refusal() {
        GeneralPopupConfirmation[] shown = Object.FindObjectsOfType<GeneralPopupConfirmation>();
        return shown.Length == 0 ? null : shown[shown.Length - 1].info1Label.text;
    }

    [Fact]
    public void FriendsLoadAndAPlayerFoundByNameGetsARequest() {
        FriendGetter friends = LoadFriends();
        UserSelf user = UserSelf.GetInstance();
        // Full names come from the served friend list, and the received requests keep their served
        // order.
        Assert.Equal(new[] { "Nico Varga", "Pete Okafor" }, user.userFriends.friendList.Select(f => f.nameFull));
        Assert.Equal(new[] { "USR2000031", "USR2000032" }, user.userFriends.receivedRequest.Select(r => r.userID));
        Assert.Equal("Varga", friends.getFriendDetails("USR2000001").nameLast);
        Assert.True(friends.getNpcUser().isNPC);

        BaseUserInfo found = null;
        // The name is typed with mixed letter case, and the search still finds the player; the
        // result arrives through the callback.
        friends.doSearchName("oscar LIND", info => found = info);
        RunUntil(() => found != null);
        Assert.Equal("USR2000041", found.userID);

        // Sending the request adds the id to the user's sent requests once the reply is handled.
        friends.doSendRequest(found.userID);
        RunUntil(() => user.isSentReqExists("USR2000041"));
        // The found player's details, including the club, are cached and can be read back by id.
        Assert.Equal("Eastbrook Rovers", friends.getFriendDetails("USR2000041").clubDetails.name);
        // The served data already holds two sent requests, so the new one makes three.
        Assert.Equal(3, user.userFriends.sentRequest.Count);
    }

    [Fact]
    public void FacebookConnectOnTheFriendsScreenSendsTheUsersIdAndFriends() {
        LogIn();
        foreach (string reply in new[] { "actions/friend.getfrienddata", "actions/friend.setupfacebookfriendsdata" }) {
            Parts.Patch(reply, data => { // no request rows to draw
                data["ret_data"]["userfriends"]["sent_request"] = new JArray();
                data["ret_data"]["userfriends"]["received_request"] = new JArray();
            });
        }
        // The friends screen with its add tab shown, and the tab's connect button as its scene wires it.
        FriendScreen screen = Parts.Build<FriendScreen>(false);
        // The blank build leaves these references empty. Each is filled the way the scene has it,
        // so the screen and the add menu can start without null references.
        screen.menuNavigation.MenuToggle = new List<UIToggle>();
        screen.footer.nextObject.AddComponent<UIButton>();
        FriendMenuAdd add = screen.menuAdd;
        // The add menu points back to its screen through both fields.
        add.screen = add.mainScreen = screen;
        add.friendAddList = new List<FriendAddItem>();
        // The view button's multi-widget list is set to empty so that the button code has an array
        // to walk.
        add.viewPlayerButton.gameObject.AddComponent<UIButtonMulti>().buttonWidgets = new UIWidget[0];
        screen.popupFacebookReward.goodDetailsMedium = Parts.Build<GoodsDetailMedium>(false);
        UIButton connect = new GameObject("Connect").AddComponent<UIButton>();
        // The connect button sits under the disconnected block, where the add tab shows it to a
        // signed-out user, and its click calls onFacebookButtonClicked.
        connect.transform.parent = add.disconnectedFbBlock.transform;
        EventDelegate.Add(connect.onClick, add.onFacebookButtonClicked);
        // Activating the screen and then the add menu runs their start code in that order; the
        // code then waits for the friend data request it triggers.
        screen.gameObject.SetActive(true);
        add.gameObject.SetActive(true);
        RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
        // 26 friend ids, made from a fixed prefix plus the two-digit numbers 01 to 26. That is
        // enough to need a second page of 25.
        List<string> ids = Enumerable.Range(1, 26).Select(i => "1000000000001" + i.ToString("D2")).ToList();
        try {
            // The SDK's static friend list is filled before the click so that the connect flow
            // reads every one of them.
            FB.Friends.AddRange(ids.Select(id => new Dictionary<string, string> { ["id"] = id, ["name"] = "Fan " + id }));
            using (ServerLog log = new ServerLog()) {
                UICamera.Click(connect.gameObject);
                // Waits until the setup request has been answered once and nothing else is
                // pending.
                RunUntil(() => log.Asked("friend.setupfacebookfriendsdata") == 1 && ActionRequest.GetInstance().isRequestDataReady());
            }
            // What the request carried: the user's id and his friends, 25 on the first page and 1 on the next.
            Assert.Equal(FB.UserId, FacebookController.Instance.fbid);
            Assert.Equal(ids, FacebookController.Instance.fbidList);
            Assert.Equal(FB.UserId, UserSelf.GetInstance().extraData.social.fbid);
        } finally {
            // Logout and clearing the list undo the static state, so later tests start signed out
            // with no friends.
            FacebookController.Instance.logout();
            FB.Friends.Clear();
        }
    }

    [Fact]
    public void TheListIsKeptFiveMinutesAndRequestsAreRefusedByTheRules() {
        FriendGetter friends = LoadFriends();
        // The confirmation popup prefab must be registered so that refusals have a popup to show
        // in.
        Parts.Prefab<GeneralPopupConfirmation>("00 Prefab/Popups/Popup Confirmation");
        bool cached = false;
        // The list was just loaded, so the cached data answers synchronously and no request is
        // made.
        friends.GetFriendsData(() => cached = true);
        Assert.True(cached);

        // A name too short to be a full name is refused before any request, so no callback is
        // needed.
        friends.doSearchName("Al B", null);
        Assert.Equal("You must enter the correct fullname", Refusal());
        // The user's own name in lower case is still recognized and refused.
        friends.doSearchName("leo hart", null);
        Assert.Equal("You can't request friend to yourself", Refusal());
        // The doubled space is tolerated: the name still matches a friend and is refused.
        friends.doSearchName("Nico  Varga", null);
        Assert.Equal("This player is already on your friend list", Refusal());
        // This id is among the received requests, so sending to it is refused locally.
        friends.doSendRequest("USR2000031");
        Assert.Equal("You already have this player on your request list", Refusal());
        // None of the refusals above queued a request.
        Assert.True(ActionRequest.GetInstance().isRequestDataReady());

        // The server answers the next request with #7020. The client shows that refusal and leaves
        // the sent list unchanged.
        Parts.Serve("actions/friend.sendfriendrequest", "{\"error\":\"#7020\"}");
        friends.doSendRequest("USR2000041");
        RunUntil(() => Refusal() == "This player have too many friend request");
        Assert.False(UserSelf.GetInstance().isSentReqExists("USR2000041"));

        // Six received requests are added to the served friend data, which makes eight.
        Parts.Patch("actions/friend.getfrienddata", data => {
            JArray received = (JArray)data["ret_data"]["userfriends"]["received_request"];
            for (int i = 0; i < 6; i++) received.Add(new JObject { ["user_id"] = "PLR10" + i, ["timestamp"] = 0 });
        });
        // invalidate drops the cached list, so the next GetFriendsData asks the server again.
        friends.invalidate();
        bool reloaded = false;
        friends.GetFriendsData(() => reloaded = true);
        RunUntil(() => reloaded);
        friends.doSendRequest("USR2000041");
        // With the larger received list, the client refuses the request itself and does not queue
        // it.
        Assert.Equal("You have too many request at the moment", Refusal());
        Assert.True(ActionRequest.GetInstance().isRequestDataReady());
    }
}
