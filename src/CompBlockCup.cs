/*
 * Draws one cup-bracket pairing, with the home club on the left and the away club on the right.
 * setContent first resets every part of the block to neutral. It then writes names, logos and
 * own-club colours, and adds scores, a penalty marker and a winner highlight only when the
 * record's live value equals UtilCompetition.LIVE_UPDATED.
 */
using UnityEngine;

public class CompBlockCup : MonoBehaviour
{
	public UITextureSwitcher logoClub1;
    public UITextureSwitcher logoClub2;
	public UILabel labelClubName1;
	public UILabel labelClubName2;
	public GameObject objectPenalty1;
	public GameObject objectPenalty2;
	public UISprite spriteBackground1;
    public UISprite spriteBackground2;
    public UIWidget widgetClub1;
    public UIWidget widgetClub2;
    public UILabel labelScore1;
	public UILabel labelScore2;
	public UIButton button1;
	public UIButton button2;

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		labelClubName1.registerToUtilLocalizer(false);
		labelClubName2.registerToUtilLocalizer(false);
		labelScore1.registerToUtilLocalizer(false);
		labelScore2.registerToUtilLocalizer(false);
	}

	/// <summary>
	/// Sets up the content.
	/// </summary>
	/// <param name="record">Cup record.</param>
	public void setContent(BaseCompetitionData compData, BaseCompetitionData.CupRecord record, bool isFinal, int winnerIndex)
	{
		var utilColor = UtilColor.GetInstance();
		// A side whose club ID equals this one gets colorClubSelf on its name.
		string clubID = UserSelf.GetInstance().clubDetails.clubID;

		// left club
		string club1 = string.Empty;
		Color clubColor1 = Color.white;

		// A null or empty clubHome leaves the left name blank and white and hides its logo.
		if (!string.IsNullOrEmpty(record.clubHome))
		{
			club1 = compData.clubName[record.clubHome];
			logoClub1.loadTexture(UtilClub.GetClubLogo(record.clubHome));
			logoClub1.gameObject.SetActive(true);

			if (record.clubHome.Equals(clubID))
			{
				clubColor1 = UtilColor.GetInstance().colorClubSelf;
			}
		}
		else
		{
			logoClub1.gameObject.SetActive(false);
		}

		// right club
		string club2 = string.Empty;
		Color clubColor2 = Color.white;

		if (!string.IsNullOrEmpty(record.clubAway))
		{
			club2 = compData.clubName[record.clubAway];
			logoClub2.loadTexture(UtilClub.GetClubLogo(record.clubAway));
			logoClub2.gameObject.SetActive(true);

			if (record.clubAway.Equals(clubID))
			{
				clubColor2 = UtilColor.GetInstance().colorClubSelf;
			}
		}
		else
		{
			logoClub2.gameObject.SetActive(false);
		}

		// update description
		labelClubName1.text = club1;
		labelClubName2.text = club2;
		labelClubName1.color = clubColor1;
		labelClubName2.color = clubColor2;

		// These run on every call, so a reused block drops the previous record's penalty marker,
		// highlight and dimming.
		objectPenalty1.SetActive(false);
		objectPenalty2.SetActive(false);

		spriteBackground1.color = utilColor.colorCompCupDefault;
		spriteBackground2.color = utilColor.colorCompCupDefault;

		widgetClub1.alpha = 1;
		widgetClub2.alpha = 1;

		
		if ( record.live == UtilCompetition.LIVE_UPDATED)
		{
			labelScore1.text = UtilTextFormat.FormatNumber(record.scoreHome);
			labelScore2.text = UtilTextFormat.FormatNumber(record.scoreAway);

			// penalty check
			if ( record.penaltyWinner != -1)
			{
				if ( record.penaltyWinner == 0)
				{
					// show home penalty
					objectPenalty1.SetActive(true);
				}
				else
				{
					// show away penalty
					objectPenalty2.SetActive(true);
				}
			}

			var winColor = utilColor.colorCompCupWin;
			if ( isFinal)
			{
				winColor = utilColor.colorCompCupTrueWin;
			}

			// 0 highlights the left background and dims the right club to 0.8 alpha, 1 does the
			// reverse, and other values highlight nothing. For example, isFinal true with
			// winnerIndex 1 colours spriteBackground2 with colorCompCupTrueWin and fades
			// widgetClub1.
			switch(winnerIndex)
			{
			case 0:
				spriteBackground1.color = winColor;
				widgetClub2.alpha = 0.8f;
				break;
			case 1:
				spriteBackground2.color = winColor;
				widgetClub1.alpha = 0.8f;
				break;
			}
		}
		else
		{
			// Otherwise both scores show a localized placeholder, and penaltyWinner and
			// winnerIndex are ignored.
			labelScore1.text = Localization.Get("0000 General - None");
			labelScore2.text = Localization.Get("0000 General - None");
		}

		this.gameObject.SetActive(true);
	}
}
