using UnityEngine;

/// <summary>
/// Member row of the season stats: name, recommended position and this season's records.
/// </summary>
public class ClubItemPlayerStats : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel recPosLabel;
	/// <summary>
	/// Parallel lists: recordLabels[i] shows the record of kind recordTypes[i].
	/// </summary>
	public UILabel[] recordLabels;
	public BaseUser.REC_TYPE[] recordTypes;

	private BaseUserClub mPlayer;

	public string memberID
	{
		get { return mPlayer.userID; }
	}

	public void setPlayerData(BaseUserClub player)
	{
		mPlayer = player;
	}

	public void refresh()
	{
		if (mPlayer == null)
		{
			return;
		}

		nameLabel.text = mPlayer.getShortName();
		recPosLabel.text = string.Join("/", mPlayer.recPos.ToArray());
		for (int i = 0; i < recordLabels.Length; i++)
		{
			recordLabels[i].text = UtilClub.GetLastRecordString(mPlayer, recordTypes[i]);
		}
	}
}
