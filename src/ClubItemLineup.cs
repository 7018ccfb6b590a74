using UnityEngine;

/// <summary>
/// Member row of a line-up editor. Its jersey can be dragged onto a pitch slot; press, release,
/// drag and drop are passed on to the menu through the callbacks set here.
/// </summary>
public class ClubItemLineup : MonoBehaviour
{
	public delegate void OnJerseyEvent(ClubItemLineup item);
	public delegate void OnJerseyDropEvent(ClubItemLineup item, JerseyDragDropContainer dropon);

	public UIToggle toggle;
	public ClubItemJersey jersey;
	public UILabel nameLabel;
	public UILabel recPosLabel;

	private BaseUserClub mPlayer;
	private OnJerseyEvent onPress;
	private OnJerseyEvent onRelease;
	private OnJerseyEvent onDrag;
	private OnJerseyDropEvent onDrop;

	public string memberID
	{
		get { return mPlayer.userID; }
	}

	/// <summary>
	/// An injury state above -1 marks the jersey as injured.
	/// </summary>
	public void setPlayerData(BaseUserClub player, int shirtNumber, string role, BaseClubData.ClubJerseyColor jerseyColor)
	{
		mPlayer = player;
		jersey.setJerseyData(jerseyColor.shirts, jerseyColor.number, shirtNumber, role, player.injury.state > -1);
	}

	public void setOnPress(OnJerseyEvent callback)
	{
		onPress = callback;
	}

	public void setOnRelease(OnJerseyEvent callback)
	{
		onRelease = callback;
	}

	public void setOnDrag(OnJerseyEvent callback)
	{
		onDrag = callback;
	}

	public void setOnDrop(OnJerseyDropEvent callback)
	{
		onDrop = callback;
	}

	public void refresh()
	{
		if (mPlayer == null)
		{
			return;
		}

		nameLabel.text = mPlayer.getShortName();
		recPosLabel.text = string.Join("/", mPlayer.recPos.ToArray());
		jersey.refresh();
	}

	public void hideJersey()
	{
		jersey.hideJersey();
	}

	// Wired to the jersey's press and release events in the scene.
	public void onJerseyPress()
	{
		if (onPress != null)
		{
			onPress(this);
		}
	}

	public void onJerseyRelease()
	{
		if (onRelease != null)
		{
			onRelease(this);
		}
	}

	// Called by the jersey's JerseyDragDropItem.
	public void onJerseyDrag()
	{
		if (onDrag != null)
		{
			onDrag(this);
		}
	}

	public void onJerseyDrop(JerseyDragDropContainer dropon)
	{
		if (onDrop != null)
		{
			onDrop(this, dropon);
		}
	}
}
