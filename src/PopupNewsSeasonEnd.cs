/*
 * Builds a season-end newspaper popup from a news record's flat list of JSON tokens: the winning
 * club's results, up to three key players and six top-player entries. Show creates the prefab, and
 * show reads the list by fixed positions. It then fills or blanks each slot, picks the pro or
 * amateur layout by news type, and wires the callback to the continue button.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupNewsSeasonEnd : MonoBehaviour
{
	public GameObject proBlock;
	public GameObject amtBlock;
	public UILabel proTimeLabel;
	public UILabel amtTimeLabel;
	public UITextureSwitcher compLogoTexture;
	public UITextureSwitcher clubLogoTexture;
	public UITextureSwitcher trophyTexture;
	public UILabel headerLabel;
	public UILabel clubNameLabel;
	public UILabel clubWinLabel;
	public UILabel clubDrawLabel;
	public UILabel clubLoseLabel;
	public UILabel clubPointLabel;
	public GameObject[] clubKeyBlock;
	public GameObject[] clubEmptyBlock;
	public UILabel[] clubKeyName;
	public UILabel[] clubKeyShirt;
	public UISprite[] clubKeyRec;
	public AvatarItem[] clubKeyAvatar;
	public GameObject[] topBlock;
	public GameObject[] topEmptyBlock;
	public UILabel[] topName;
	public UILabel[] topClub;
	public UILabel[] topValue;
	public AvatarItem[] topAvatar;
	public UIButton continueButton;

	public static void Show(BaseNews newsData, EventDelegate.Callback callback)
	{
		GameObject gameObject = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Newspaper/Popup Newspaper Season Winners");
		PopupNewsSeasonEnd component = gameObject.GetComponent<PopupNewsSeasonEnd>();
		component.show(newsData, callback);
	}

	public void show(BaseNews newsData, EventDelegate.Callback callback)
	{
		// Positions 0 to 8 hold the competition id and name, the division, the club id and name,
		// then wins, draws, losses and points.
		string compId = (string)newsData.dataList[0];
		string compName = (string)newsData.dataList[1];
		int division = (int)newsData.dataList[2];
		string clubId = (string)newsData.dataList[3];
		string clubName = (string)newsData.dataList[4];
		int wins = (int)newsData.dataList[5];
		int draws = (int)newsData.dataList[6];
		int losses = (int)newsData.dataList[7];
		int points = (int)newsData.dataList[8];
		int index = 9;
		string[] topNames = new string[6];
		string[] topClubs = new string[6];
		global::Newtonsoft.Json.Linq.JToken[] topValues = new global::Newtonsoft.Json.Linq.JToken[6];
		BaseUser.UserAvatar[] topAvatars = new BaseUser.UserAvatar[6];
		int j;
		// Six entries of four tokens each (name, club, value, avatar) fill positions 9 to 32; a
		// null avatar token stays null.
		for (j = 0; j < 6; j++)
		{
			topNames[j] = (string)newsData.dataList[index++];
			topClubs[j] = (string)newsData.dataList[index++];
			topValues[j] = newsData.dataList[index++];
			topAvatars[j] = ((newsData.dataList[index] == null) ? null : newsData.dataList[index].ToObject<BaseUser.UserAvatar>());
			index++;
		}
		// Key players start at 33, right after the 24 top-entry tokens; each has a name, shirt
		// number, position list and avatar, ending at position 48.
		index = 33;
		string[] keyNames = new string[3];
		int[] keyShirts = new int[3];
		List<string>[] keyPositions = new List<string>[3];
		BaseUser.UserAvatar[] keyAvatars = new BaseUser.UserAvatar[3];
		for (int k = 0; k < 3; k++)
		{
			keyNames[k] = (string)newsData.dataList[index++];
			keyShirts[k] = (int)newsData.dataList[index++];
			keyPositions[k] = newsData.dataList[index++].ToObject<List<string>>();
			keyAvatars[k] = ((newsData.dataList[index] == null) ? null : newsData.dataList[index].ToObject<BaseUser.UserAvatar>());
			index++;
		}
		compLogoTexture.loadTexture(UtilCompetition.GetCompLogo(compId));
		clubLogoTexture.loadTexture(UtilClub.GetClubLogo(clubId));
		headerLabel.text = string.Format(Localization.Get("0000 News Generic - Title2"), clubName, compName);
		clubNameLabel.text = clubName;
		clubWinLabel.text = string.Format(Localization.Get("0000 News End - Win"), UtilTextFormat.FormatNumber((long)wins));
		clubDrawLabel.text = string.Format(Localization.Get("0000 News End - Draw"), UtilTextFormat.FormatNumber((long)draws));
		clubLoseLabel.text = string.Format(Localization.Get("0000 News End - Lose"), UtilTextFormat.FormatNumber((long)losses));
		clubPointLabel.text = string.Format(Localization.Get("0000 News End - Points"), UtilTextFormat.FormatNumber((long)points));
		for (int l = 0; l < 3; l++)
		{
			// An empty name marks an unused key-player slot, which shows its empty block instead.
			if (!string.IsNullOrEmpty(keyNames[l]))
			{
				clubKeyBlock[l].SetActive(true);
				clubEmptyBlock[l].SetActive(false);
				clubKeyName[l].text = keyNames[l];
				clubKeyShirt[l].text = UtilTextFormat.FormatNumber((long)keyShirts[l]);
				int k;
				for (k = 0; k < keyPositions[l].Count; k++)
				{
					// Each player has two position sprites, at l*2 and l*2+1; sprites past the
					// listed positions are hidden, so a player with one position shows one icon.
					clubKeyRec[l * 2 + k].spriteName = string.Format("general_icon_pos_{0}", keyPositions[l][k]);
				}
				for (; k < 2; k++)
				{
					clubKeyRec[l * 2 + k].gameObject.SetActive(false);
				}
				clubKeyAvatar[l].setAvatar(keyAvatars[l]);
				clubKeyAvatar[l].refresh();
			}
			else
			{
				clubKeyBlock[l].SetActive(false);
				clubEmptyBlock[l].SetActive(true);
			}
		}
		for (int m = 0; m < 6; m++)
		{
			if (!string.IsNullOrEmpty(topNames[m]))
			{
				topBlock[m].SetActive(true);
				topEmptyBlock[m].SetActive(false);
				topName[m].text = topNames[m];
				topClub[m].text = topClubs[m];
				string valueText = string.Empty;
				// Slot 5's value is shown as a decimal with one place, and the other slots as
				// whole numbers.
				if (m != 5)
				{
					valueText = UtilTextFormat.FormatNumber((long)(int)topValues[m]);
				}
				else
				{
					valueText = UtilTextFormat.FormatNumber((float)topValues[m], 1);
				}
				// Each slot has its own template key, numbered by slot index.
				topValue[m].text = string.Format(Localization.Get(string.Format("0000 News End - Top {0}", m)), valueText);
				topAvatar[m].setAvatar(topAvatars[m]);
				topAvatar[m].refresh();
			}
			else
			{
				topBlock[m].SetActive(false);
				topEmptyBlock[m].SetActive(true);
			}
		}
		// Only season_pro_winner gets the pro block and a trophy for its division; any other type
		// gets the amateur block and a fixed trophy.
		if (newsData.newsType == "season_pro_winner")
		{
			proBlock.SetActive(true);
			trophyTexture.loadTexture(string.Format("trophy_winner_{0}_{1}", compId, division));
			proTimeLabel.text = UtilTime.GetFormattedLocalTime(newsData.timestamp, UtilTime.TimeFormat.FULL_DAY_DATE_MONTH_YEAR);
		}
		else
		{
			amtBlock.SetActive(true);
			trophyTexture.loadTexture("trophy_winner_CAL");
			amtTimeLabel.text = UtilTime.GetFormattedLocalTime(newsData.timestamp, UtilTime.TimeFormat.FULL_DAY_DATE_MONTH_YEAR);
		}
		// The callback runs on each click of the continue button.
		EventDelegate.Add(continueButton.onClick, callback);
	}
}
