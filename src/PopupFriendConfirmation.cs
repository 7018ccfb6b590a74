using UnityEngine;

/// <summary>
/// Friend request confirmation showing the other player, with accept and cancel.
/// </summary>
public class PopupFriendConfirmation : MonoBehaviour
{
	private const string LEVELGEN_FORMAT = "LV {0}/ G {1}";

	public AvatarItem avatar;
	public UILabel playerNameLabel;
	public UILabel levelGenLabel;
	public UILabel infoLabel;

	private EventDelegate.Callback onAccept;
	private EventDelegate.Callback onCancel;

	public void activate(BaseUserInfo userData, string info, EventDelegate.Callback accept)
	{
		activate(userData, info, accept, null);
	}

	/// <summary>
	/// For a player already in the friend data, such as one of the request rows.
	/// </summary>
	public void activate(string userID, string info, EventDelegate.Callback accept, EventDelegate.Callback cancel)
	{
		activate(FriendGetter.GetInstance().getFriendDetails(userID), info, accept, cancel);
	}

	public void activate(BaseUserInfo userData, string info, EventDelegate.Callback accept, EventDelegate.Callback cancel)
	{
		onAccept = accept;
		onCancel = cancel;

		playerNameLabel.text = userData.getFullName();
		levelGenLabel.text = string.Format(LEVELGEN_FORMAT, UtilTextFormat.FormatNumber(userData.level), UtilTextFormat.FormatNumber(userData.generation));
		avatar.setAvatar(userData.avatar);
		avatar.refresh();
		infoLabel.text = info;

		gameObject.SetActive(true);
	}

	// Button handlers: the popup closes before its callback runs.
	public void accept()
	{
		gameObject.SetActive(false);
		if (onAccept != null)
		{
			onAccept();
		}
	}

	public void cancel()
	{
		gameObject.SetActive(false);
		if (onCancel != null)
		{
			onCancel();
		}
	}
}
