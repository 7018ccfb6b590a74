/*
 * Shows one member of the shirt number list: setPlayerData only stores the member, number and
 * colours, and refresh draws them, doing nothing until a member is set.
 */
using UnityEngine;

/// <summary>
/// Member row of the shirt number list: the member's jersey with number, name and level.
/// </summary>
public class ClubItemNumber : MonoBehaviour
{
	public UIToggle toggle;
	public ClubItemJersey jersey;
	public UILabel nameLabel;
	public UILabel lvlGenLabel;

	private BaseUserClub mPlayer;
	private int mShirtNumber;
	private BaseClubData.ClubJerseyColor mJerseyColor;

	public void setPlayerData(BaseUserClub player, int shirtNumber, BaseClubData.ClubJerseyColor jerseyColor)
	{
		mPlayer = player;
		mShirtNumber = shirtNumber;
		mJerseyColor = jerseyColor;
	}

	public BaseUserClub getPlayerData()
	{
		return mPlayer;
	}

	public void refresh()
	{
		if (mPlayer == null)
		{
			return;
		}

		// Rebuilt from the stored number and colours on each refresh, so a new number shows once
		// both calls run again.
		jersey.setJerseyData(mJerseyColor.shirts, mJerseyColor.number, mShirtNumber);
		jersey.refresh();

		nameLabel.text = mPlayer.getFullName();
		// The level goes in as format argument 0 and the generation as argument 1.
		lvlGenLabel.text = string.Format(Localization.Get("0000 General - Level Gen"),
										 UtilTextFormat.FormatNumber(mPlayer.level),
										 UtilTextFormat.FormatNumber(mPlayer.generation));
	}
}
