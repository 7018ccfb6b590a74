/*
 * One pending friend request row, either received (accept or reject) or sent (cancel). Each button
 * builds a confirmation message and passes a request method to the parent's popup. The reply
 * handler updates local request lists, reloads friends or shows an error popup, depending on the
 * error string.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class FriendAddItem : MonoBehaviour
{
	private const string LEVELGEN_FORMAT = "LV {0}/ G {1}";
	private const string REJECT_FORMAT = "Are you sure to reject friend request from {0}?";
	private const string CANCEL_FORMAT = "Are you sure to remove friend request to {0}?";
	private const string ACCEPT_FORMAT = "Are you sure to confirm friend request from {0}?";

	private const string OUTDATED_CANCEL_REQUEST_FORMAT = "This player is no longer doing friend request";
	private const string MAX_FRIEND_FORMAT = "You have reached maximum number of friends in your list";
	private const string FRIEND_CANNOT_RECEIVE_FORMAT = "This player cannot receive anymore friends";

	private const string FRIEND_REQUEST_TITLE_FORMAT = "Friend Request";

	public GameObject BlockRequestOut;
	public GameObject BlockRequestIn;

	public FriendMenuAdd parentMenu;

	public UILabel playerNameLabel;
	public UILabel reputationLabel;
	public UILabel levelGenLabel;
	public AvatarItem avatar;
	public GameObject newNotificationSprite;

	public string userId;

	/// <summary>
	/// Friend details come from FriendGetter by ID; isReceivedRequest picks the incoming or
	/// outgoing button block.
	/// </summary>
	public void setData (string userID, bool isNewData, bool isReceivedRequest)
	{
		userId = userID;
		BaseUserFriend data = FriendGetter.GetInstance().getFriendDetails(userId);

		playerNameLabel.text = data.getFullName();
		reputationLabel.text = UtilTextFormat.FormatNumber(data.reputation);
		levelGenLabel.text = string.Format(LEVELGEN_FORMAT, UtilTextFormat.FormatNumber(data.level), UtilTextFormat.FormatNumber(data.generation));
		avatar.setAvatar(data.avatar);
		avatar.refresh();

		if (isNewData)
		{
			newNotificationSprite.SetActive(true);
		}
		else
		{
			newNotificationSprite.SetActive(false);
		}

		if (isReceivedRequest)
		{
			BlockRequestIn.SetActive(true);
			BlockRequestOut.SetActive(false);
		}
		else
		{
			BlockRequestIn.SetActive(false);
			BlockRequestOut.SetActive(true);
		}
	}

	public void onCancelClicked ()
	{
		string msg = string.Format(CANCEL_FORMAT, playerNameLabel.text);
		parentMenu.popupFriendConf.activate(userId, msg, cancelFriendRequest, null);
	}

	public void cancelFriendRequest ()
	{
		FriendRequestHandler.CancelFriendRequest(userId, onCancelFriendComplete);
	}

	/// <summary>
	/// Error "#7017" shows the no-longer-requesting message and still removes the request locally.
	/// Any other error changes nothing and shows nothing.
	/// </summary>
	private void onCancelFriendComplete (string type, JObject data)
	{
		if (data["error"] != null)
		{
			if ((string)data["error"] == "#7017")
			{
				GeneralPopup.ShowErrorPopup(string.Format(FRIEND_REQUEST_TITLE_FORMAT), string.Format(OUTDATED_CANCEL_REQUEST_FORMAT), Localization.Get("0000 Confirmation - OK"));
				UserSelf.GetInstance().deleteFromSentRequest(userId);
				refreshMenu();
			}
		}
		else
		{
			UserSelf.GetInstance().deleteFromSentRequest(userId);
			refreshMenu();
		}
	}

	public void onAcceptClicked ()
	{
		string msg = string.Format(ACCEPT_FORMAT, playerNameLabel.text);
		parentMenu.popupFriendConf.activate(userId, msg, acceptFriendRequest, null);
	}

	public void acceptFriendRequest ()
	{
		// Facebook friends are not counted toward the limit. Example: 55 friends, 10 of them from
		// Facebook, gives 45, which is allowed under a limit of 50.
		int totalFriends = UserSelf.GetInstance().userFriends.friendList.Count;
		int totalFbFriends = UserSelf.GetInstance().userFriends.facebookFriends.Count;
		int totalIngameFriends = totalFriends - totalFbFriends;

		if ( totalIngameFriends < SystemConfig.GetInstance().config.confFriends.friendLimit)
		{
			FriendRequestHandler.AcceptFriendRequest(userId, onAcceptFriendRequestComplete);
		}
		else
		{
			GeneralPopup.ShowErrorPopup(string.Format(FRIEND_REQUEST_TITLE_FORMAT), string.Format(MAX_FRIEND_FORMAT), Localization.Get("0000 Confirmation - OK"));
		}
	}

	private void onAcceptFriendRequestComplete (string type, JObject data)
	{
		// "#7017" and "#7018" show a message and force a friend reload. "#7020" only shows a
		// message. Other errors are ignored.
		if (data["error"] != null)
		{
			if ((string)data["error"] == "#7017")
			{
				GeneralPopup.ShowErrorPopup(string.Format(FRIEND_REQUEST_TITLE_FORMAT), string.Format(OUTDATED_CANCEL_REQUEST_FORMAT), Localization.Get("0000 Confirmation - OK"));
				parentMenu.mainScreen.forceLoadFriends();
			}
			else if ((string)data["error"] == "#7020")
			{
				GeneralPopup.ShowErrorPopup(string.Format(FRIEND_REQUEST_TITLE_FORMAT), string.Format(FRIEND_CANNOT_RECEIVE_FORMAT), Localization.Get("0000 Confirmation - OK"));
			}
			else if ((string)data["error"] == "#7018")
			{
				GeneralPopup.ShowErrorPopup(string.Format(FRIEND_REQUEST_TITLE_FORMAT), string.Format(MAX_FRIEND_FORMAT), Localization.Get("0000 Confirmation - OK"));
				parentMenu.mainScreen.forceLoadFriends();
			}
		}
		else
		{
			// On success, the reply data is handed to the screen to sync friends.
			parentMenu.screen.syncFriendData(data);
		}
	}

	public void onRejectClicked ()
	{
		string msg = string.Format(REJECT_FORMAT, playerNameLabel.text);
		parentMenu.popupFriendConf.activate(userId, msg, rejectFriendRequest, null);
	}

	public void rejectFriendRequest ()
	{
		FriendRequestHandler.RejectFriendRequest(userId, onRejectFriendRequestCompleted);
	}

	private void onRejectFriendRequestCompleted (string type, JObject data)
	{
		if (data["error"] != null)
		{
			if ((string)data["error"] == "#7017")
			{
				GeneralPopup.ShowErrorPopup(string.Format(FRIEND_REQUEST_TITLE_FORMAT), string.Format(OUTDATED_CANCEL_REQUEST_FORMAT), Localization.Get("0000 Confirmation - OK"));
				UserSelf.GetInstance().deleteFromRcvdRequest(userId);
				refreshMenu();
			}
		}
		else
		{
			UserSelf.GetInstance().deleteFromRcvdRequest(userId);
			refreshMenu();
		}
	}

	private void refreshMenu ()
	{
		parentMenu.refresh();
	}
}
