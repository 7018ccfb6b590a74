/*
 * Fills one friend-match history row with the time, who started the match, the opponent's name,
 * club, avatar and a coloured score. It keeps the opponent ID, club, file name and cleantime for
 * callers to read back through the getters.
 */
using UnityEngine;

public class FriendHistoryItem : MonoBehaviour
{
	public UILabel timeLabel;
	public UILabel initLabel;
	public AvatarItem oppAvatar;
	public UILabel oppNameLabel;
	public UITextureSwitcher oppClubLogo;
	public UILabel oppClubLabel;
	public UILabel scoreLabel;
	public GameObject iconNotif;
	private string oppID;
	private string oppClub;
	private string filename;
	private int cleantime;

	public void setData (BaseUserSelf.FriendMatchHistory historyData)
	{
		oppID = historyData.oppID;
		oppClub = historyData.oppClubID;
		filename = historyData.filename;
		cleantime = historyData.cleantime;

		timeLabel.text = UtilTime.GetFormattedLocalTime(historyData.timestart, UtilTime.TimeFormat.TIMESTAMP_FULL);
		// The friend case uses an NGUI colour tag.
		initLabel.text = historyData.selfInitiate ? "YOU" : "[FF8629]FRIEND[-]";

		BaseUserFriend oppData = FriendGetter.GetInstance().getFriendDetails(historyData.oppID);

		oppNameLabel.text = oppData.getFullName();
		oppClubLabel.text = FriendGetter.GetInstance().getClubNameAdditional(oppClub);
		oppClubLogo.loadTexture(UtilClub.GetClubLogo(historyData.oppClubID));
		oppAvatar.setAvatar(oppData.avatar);
		oppAvatar.refresh();

		UtilColor uCol = UtilColor.GetInstance();

		string langKey = string.Empty;
		string formatColor = string.Empty;

		int selfScore = historyData.selfScore;
		int oppScore = historyData.oppScore;

		// Example: 2-1 uses the win colour and text, 1-1 the draw ones.
		if (selfScore > oppScore)
		{
			formatColor = uCol.colorClubWin;
			langKey = "1101 Fixture - Match Score Win";
		}
		else if (selfScore < oppScore)
		{
			formatColor = uCol.colorClubLose;
			langKey = "1101 Fixture - Match Score Lose";
		}
		else
		{
			formatColor = uCol.colorClubDraw;
			langKey = "1101 Fixture - Match Score Draw";
		}

		// The localized template takes the colour, then the player's score, then the opponent's
		// score.
		scoreLabel.text = string.Format(Localization.Get(langKey), formatColor, UtilTextFormat.FormatNumber(selfScore), UtilTextFormat.FormatNumber(oppScore));
	}

	public void showNotif ()
	{
		iconNotif.SetActive(true);
	}

	public void hideNotif ()
	{
		iconNotif.SetActive(false);
	}

	public string getOppID ()
	{
		return oppID;
	}

	public string getOppClub ()
	{
		return oppClub;
	}

	public string getFilename ()
	{
		return filename;
	}

	public int getCleantime ()
	{
		return cleantime;
	}
}
