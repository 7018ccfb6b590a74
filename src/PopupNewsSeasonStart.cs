/*
 * Builds a season-start newspaper popup from a news record's list of JSON tokens. setData fills
 * the shared parts: the participant list, the last winner and the competition logo. It then lays
 * out either the pro block, with promotion and relegation ranges and cup qualifications, or the
 * amateur block, with a trophy and up to four competition logos. Last, it wires the callback to
 * the accept button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupNewsSeasonStart : MonoBehaviour
{
	public GameObject[] blockContainer;
	public UILabel headlineTitleLabel;
	public UILabel headlineSubTitleLabel;
	public UILabel proDateLabel;
	public UILabel promotedLabel;
	public UILabel relegatedLabel;
	public UILabel[] cupLabel;
	public UILabel[] rangeLabel;
	public UITextureSwitcher[] cupLogoNext;
	public UILabel amtDateLabel;
	public UITextureSwitcher[] proCompLogoList;
	public UILabel winnerlabel;
	public UITextureSwitcher logo;
	public UITextureSwitcher competitionLogo;
	public UITextureSwitcher trophyLogo;
	public UILabel participantListLabel;
	public UIButton acceptButton;
	public BaseNews news;

	public static void show(BaseNews _news, EventDelegate.Callback callback)
	{
		GameObject gameObject = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Newspaper/Popup Newspaper New Amateur Season");
		PopupNewsSeasonStart component = gameObject.GetComponent<PopupNewsSeasonStart>();
		component.setData(_news, callback);
	}

	public void setData(BaseNews _news, EventDelegate.Callback callback)
	{
		news = _news;
		int type = 0;
		// Shared positions: 0 is the competition id, 3 the winner club id, 4 the winner name and 5
		// the participant club names.
		string compId = news.dataList[0].ToString();
		string winnerId = news.dataList[3].ToString();
		string winnerName = news.dataList[4].ToString();
		List<string> participants = news.dataList[5].ToObject<List<string>>();
		string participantText = string.Empty;
		for (int i = 0; i < participants.Count; i++)
		{
			string participant;
			// The player's own club is wrapped in a highlight format string.
			if (UserSelf.GetInstance().clubData.name.Equals(participants[i]))
			{
				participant = string.Format(UtilColor.getSelfFormatMyClub(), participants[i]);
			}
			else
			{
				participant = participants[i];
			}
			if (i == 0)
			{
				participantText = participant;
			}
			else
			{
				// Names are joined pair by pair through the template, so A, B, C become
				// Format(Format(A, B), C).
				participantText = string.Format(Localization.Get("0000 News Start - Participant"), participantText, participant);
			}
		}
		participantListLabel.text = participantText;
		// With no winner id, the winner label and logo keep what the prefab holds.
		if (!string.IsNullOrEmpty(winnerId))
		{
			winnerlabel.text = winnerName;
			logo.loadTexture(UtilClub.GetClubLogo(winnerId));
		}
		competitionLogo.loadTexture(UtilCompetition.GetCompLogo(compId));
		// type starts at 0, so any news type other than season_amt_start gets the pro layout.
		if (news.newsType.Equals("season_pro_start"))
		{
			type = 0;
		}
		else if (news.newsType.Equals("season_amt_start"))
		{
			type = 1;
		}
		if (type == 0)
		{
			setUpPro(participants);
		}
		else if (type == 1)
		{
			setUpAmateur();
		}
		EventDelegate.Add(acceptButton.onClick, callback);
	}

	private void setUpAmateur()
	{
		// Reads the competition id, the division and a list of competition ids from positions 0, 2
		// and 6.
		string id = news.dataList[0].ToString();
		int div = news.dataList[2].ToObject<int>();
		List<string> compList = news.dataList[6].ToObject<List<string>>();
		blockContainer[0].SetActive(false);
		blockContainer[1].SetActive(true);
		headlineTitleLabel.text = Localization.Get("1401 Newspaper - Amt Headline");
		headlineSubTitleLabel.text = Localization.Get("1401 Newspaper - Amt Headline Subtitle");
		string trophyCode = UtilCompetition.GetTrophyCode(id, "AMATEUR", div);
		trophyLogo.loadTexture(string.Format("trophy_winner_{0}", trophyCode));
		// All logo slots are hidden first, then at most the first four competitions are shown.
		for (int i = 0; i < proCompLogoList.Length; i++)
		{
			proCompLogoList[i].gameObject.SetActive(false);
		}
		int count;
		if (compList.Count > 4)
		{
			count = 4;
		}
		else
		{
			count = compList.Count;
		}
		for (int i = 0; i < count; i++)
		{
			proCompLogoList[i].gameObject.SetActive(true);
			proCompLogoList[i].loadTexture(UtilCompetition.GetCompLogo(compList[i]));
		}
		int timestamp = news.timestamp;
		amtDateLabel.text = UtilTime.GetFormattedLocalTime(timestamp, UtilTime.TimeFormat.FULL_DAY_DATE_MONTH_YEAR);
	}

	private void setUpPro(List<string> participantList)
	{
		blockContainer[0].SetActive(true);
		blockContainer[1].SetActive(false);
		// Positions 6 to 10 hold the promoted count, upper competition name, relegated count,
		// lower competition name and cup qualifications.
		string compId = news.dataList[0].ToString();
		string compName = news.dataList[1].ToString();
		int div = (int)news.dataList[2];
		int promotedCount = (int)news.dataList[6];
		string upperCompName = (string)news.dataList[7];
		int relegatedCount = (int)news.dataList[8];
		string lowerCompName = (string)news.dataList[9];
		List<BaseCompetitionData.CompetitionQualification> cupList = news.dataList[10].ToObject<List<BaseCompetitionData.CompetitionQualification>>();
		string trophyCode = UtilCompetition.GetTrophyCode(compId, "LEAGUE", div);
		trophyLogo.loadTexture(string.Format("trophy_winner_{0}", trophyCode));
		headlineTitleLabel.text = string.Format(Localization.Get("1401 Newspaper - Pro Headline"), compName);
		headlineSubTitleLabel.text = Localization.Get("1401 Newspaper - Pro Content");
		// A promoted count of zero marks the top division, which has its own text.
		if (promotedCount == 0)
		{
			promotedLabel.text = Localization.Get("1401 Newspaper - Top Division Text");
		}
		else
		{
			// Promotion covers ranks 1 to the count, so 3 promoted gives ranks 1 to 3.
			int min = 1;
			int max = 1 + promotedCount - 1;
			string rankRange = UtilTextFormat.GetRankRange(min, max);
			promotedLabel.text = string.Format(Localization.Get("1401 Newspaper - Club Promotion Text"), rankRange, upperCompName);
		}
		if (relegatedCount == 0)
		{
			relegatedLabel.text = Localization.Get("1401 Newspaper - Bottom Division Text");
		}
		else
		{
			// Relegation covers the bottom ranks, so 20 participants with 3 relegated gives ranks
			// 18 to 20.
			int max = participantList.Count;
			int min = max + 1 - relegatedCount;
			string rankRange2 = UtilTextFormat.GetRankRange(min, max);
			if (string.IsNullOrEmpty(lowerCompName))
			{
				lowerCompName = Localization.Get("0000 News Start - Lower");
			}
			relegatedLabel.text = string.Format(Localization.Get("1401 Newspaper - Club Relegation Text"), rankRange2, lowerCompName);
		}
		int timestamp = news.timestamp;
		proDateLabel.text = UtilTime.GetFormattedLocalTime(timestamp, UtilTime.TimeFormat.FULL_DAY_DATE_MONTH_YEAR);
		initializeCupList(cupList, participantList.Count);
	}

	/// <summary>
	/// Fills up to three cup slots from the qualification list and hides the slots past its end; a
	/// null list returns before any slot is shown or hidden.
	/// </summary>
	private void initializeCupList(List<BaseCompetitionData.CompetitionQualification> cupList, int totalParticipant)
	{
		if (cupList == null)
		{
			return;
		}
		int i = 0;
		foreach (BaseCompetitionData.CompetitionQualification item in cupList)
		{
			string targetId = item.targetId;
			string key = "1401 Newspaper - Cup Next Season";
			string rangeText = string.Format(Localization.Get("0000 News Start - Place"), UtilTextFormat.GetRankRange(item.rank));
			// A rank span that covers every participant, such as ranks 1 to 20 of 20 (20 - 1 + 1 =
			// 20), is shown as all clubs.
			if (totalParticipant == item.rank[1] - item.rank[0] + 1)
			{
				rangeText = Localization.Get("1401 Newspaper - All Club");
			}
			// When targetNext is false, the this-season wording is used.
			if (!item.targetNext)
			{
				key = "1401 Newspaper - Cup This Season";
			}
			cupLogoNext[i].gameObject.SetActive(true);
			cupLabel[i].gameObject.SetActive(true);
			rangeLabel[i].gameObject.SetActive(true);
			cupLogoNext[i].loadTexture(UtilCompetition.GetCompLogo(targetId));
			cupLabel[i].text = string.Format(Localization.Get(key), cupList[i].targetComp);
			rangeLabel[i].text = rangeText;
			i++;
		}
		for (; i < 3; i++)
		{
			cupLogoNext[i].gameObject.SetActive(false);
			cupLabel[i].gameObject.SetActive(false);
			rangeLabel[i].gameObject.SetActive(false);
		}
	}
}
