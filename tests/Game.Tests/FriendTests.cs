// J23 friends: the friend list, a search by name and a friend request through FriendGetter, and the
// rules that refuse a request before it is sent or when the server does.
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class FriendTests : GameTest {
    private FriendGetter LoadFriends() {
        LogIn();
        RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
        bool loaded = false;
        FriendGetter.GetInstance().GetFriendsData(() => loaded = true);
        RunUntil(() => loaded);
        return FriendGetter.GetInstance();
    }

    private static string Refusal() {
        GeneralPopupConfirmation[] shown = Object.FindObjectsOfType<GeneralPopupConfirmation>();
        return shown.Length == 0 ? null : shown[shown.Length - 1].info1Label.text;
    }

    [Fact]
    public void FriendsLoadAndAPlayerFoundByNameGetsARequest() {
        FriendGetter friends = LoadFriends();
        UserSelf user = UserSelf.GetInstance();
        Assert.Equal(new[] { "Nico Varga", "Pete Okafor" }, user.userFriends.friendList.Select(f => f.nameFull));
        Assert.Equal(new[] { "USR2000031", "USR2000032" }, user.userFriends.receivedRequest.Select(r => r.userID));
        Assert.Equal("Varga", friends.getFriendDetails("USR2000001").nameLast);
        Assert.True(friends.getNpcUser().isNPC);

        BaseUserInfo found = null;
        friends.doSearchName("oscar LIND", info => found = info);
        RunUntil(() => found != null);
        Assert.Equal("USR2000041", found.userID);

        friends.doSendRequest(found.userID);
        RunUntil(() => user.isSentReqExists("USR2000041"));
        Assert.Equal("Eastbrook Rovers", friends.getFriendDetails("USR2000041").clubDetails.name);
        Assert.Equal(3, user.userFriends.sentRequest.Count);
    }

    [Fact]
    public void TheListIsKeptFiveMinutesAndRequestsAreRefusedByTheRules() {
        FriendGetter friends = LoadFriends();
        Parts.Prefab<GeneralPopupConfirmation>("00 Prefab/Popups/Popup Confirmation");
        bool cached = false;
        friends.GetFriendsData(() => cached = true);
        Assert.True(cached);

        friends.doSearchName("Al B", null);
        Assert.Equal("You must enter the correct fullname", Refusal());
        friends.doSearchName("leo hart", null);
        Assert.Equal("You can't request friend to yourself", Refusal());
        friends.doSearchName("Nico  Varga", null);
        Assert.Equal("This player is already on your friend list", Refusal());
        friends.doSendRequest("USR2000031");
        Assert.Equal("You already have this player on your request list", Refusal());
        Assert.True(ActionRequest.GetInstance().isRequestDataReady());

        Parts.Serve("actions/friend.sendfriendrequest", "{\"error\":\"#7020\"}");
        friends.doSendRequest("USR2000041");
        RunUntil(() => Refusal() == "This player have too many friend request");
        Assert.False(UserSelf.GetInstance().isSentReqExists("USR2000041"));

        Parts.Patch("actions/friend.getfrienddata", data => {
            JArray received = (JArray)data["ret_data"]["userfriends"]["received_request"];
            for (int i = 0; i < 6; i++) received.Add(new JObject { ["user_id"] = "PLR10" + i, ["timestamp"] = 0 });
        });
        friends.invalidate();
        bool reloaded = false;
        friends.GetFriendsData(() => reloaded = true);
        RunUntil(() => reloaded);
        friends.doSendRequest("USR2000041");
        Assert.Equal("You have too many request at the moment", Refusal());
        Assert.True(ActionRequest.GetInstance().isRequestDataReady());
    }
}
