using UnityEngine;

/// <summary>
/// Opponent row of the friendly match list: a friend, or the default computer opponent, with the
/// player's record against them.
/// </summary>
public class FriendlyMatchFriendBlock : MonoBehaviour
{
	private const string LEVELGEN_FORMAT = "LV {0}/ G {1}";

	public UILabel playerNameLabel;
	public UILabel levelGenLabel;
	public UILabel clubNameLabel;
	public UITextureSwitcher clubLogo;
	public AvatarItem avatar;
	public UILabel winLabel;
	public UILabel loseLabel;

	[HideInInspector]
	public BaseUserFriend friendData;

	public void setData(BaseUserSelf.FriendExtData friend)
	{
		setFriend(FriendGetter.GetInstance().getFriendDetails(friend.userID), friend.win, friend.lose);
	}

	public void setDefaultData()
	{
		BaseUserSelf.FriendDefaultRecord record = UserSelf.GetInstance().userFriends.matchDefaultRecord;
		setFriend(FriendGetter.GetInstance().getNpcUser(), record.win, record.lose);
	}

	private void setFriend(BaseUserFriend data, int win, int lose)
	{
		friendData = data;

		playerNameLabel.text = data.getFullName();
		levelGenLabel.text = string.Format(LEVELGEN_FORMAT, UtilTextFormat.FormatNumber(data.level), UtilTextFormat.FormatNumber(data.generation));
		avatar.setAvatar(data.avatar);
		avatar.refresh();

		// A friend without a club shows no club name or logo.
		string clubID = data.clubDetails.clubID;
		bool hasClub = !string.IsNullOrEmpty(clubID);
		clubNameLabel.text = hasClub ? FriendGetter.GetInstance().getClubNameAdditional(clubID) : string.Empty;
		clubLogo.gameObject.SetActive(hasClub);
		if (hasClub)
		{
			clubLogo.loadTexture(UtilClub.GetClubLogo(clubID));
		}

		winLabel.text = string.Format("W {0}", UtilTextFormat.FormatNumber(win));
		loseLabel.text = string.Format("L {0}", UtilTextFormat.FormatNumber(lose));
	}
}
