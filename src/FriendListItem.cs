/*
 * One friend row showing name, reputation, level, generation, avatar and the time since last
 * login. Facebook friends show an icon instead of the unfriend button and cannot start removal.
 */
using UnityEngine;

public class FriendListItem : MonoBehaviour
{
	private const string LEVELGEN_FORMAT = "LV {0}/ G {1}";
	private const string LAST_LOGIN_FORMAT = "Login in {0} ago";
	public FriendMenuList parentMenu;
	public UILabel playerNameLabel;
	public UILabel reputationLabel;
	public UILabel levelGenLabel;
	public UILabel lastLoginLabel;
	public AvatarItem avatar;
	public UISprite fbIcon;
	public UIButton unfriendButton;
	public GameObject iconNotif;

	private BaseUserFriend friendData;
	private bool isFbFriend;

	public string userID
	{
		get { return friendData.userID; }
	}

	public void setData (BaseUserFriend data)
	{
		friendData = data;

		// Facebook status comes from the player's own facebookFriends list, not from the friend
		// data.
		isFbFriend = UserSelf.GetInstance().userFriends.facebookFriends.Contains(userID);
		playerNameLabel.text = friendData.getFullName();
		reputationLabel.text = UtilTextFormat.FormatNumber(friendData.reputation);
		levelGenLabel.text = string.Format(LEVELGEN_FORMAT, UtilTextFormat.FormatNumber(friendData.level), UtilTextFormat.FormatNumber(friendData.generation));

		avatar.setAvatar(friendData.avatar);
		avatar.refresh();

		// A lastLogin of 0 or less leaves the label empty; otherwise the difference from the
		// current timestamp is formatted as time left.
		if (friendData.lastLogin > 0)
		{
			long diff = UtilTime.GetCurrentTimestamp() - friendData.lastLogin;
			string lastLogin = UtilTime.GetFormattedTimeLeft((int)diff, UtilTime.TimeFormat.TIMELEFT);
			lastLoginLabel.text = string.Format(LAST_LOGIN_FORMAT, lastLogin);
		}
		else
		{
			lastLoginLabel.text = string.Empty;
		}

		unfriendButton.gameObject.SetActive( (!isFbFriend) );
		fbIcon.gameObject.SetActive( isFbFriend );
	}

	public void showNotif ()
	{
		iconNotif.SetActive(true);
	}

	public void hideNotif ()
	{
		iconNotif.SetActive(false);
	}

	public void showConfirmationRemove ()
	{
		// Removal goes through FriendGetter's confirmation, and only for non-Facebook friends.
		if (!isFbFriend)
		{
			FriendGetter.GetInstance().unfriendConfirmation(userID, friendData.getFullName());
		}
	}
}
