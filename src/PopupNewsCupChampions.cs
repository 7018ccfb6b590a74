/*
 * Shows a newspaper-style popup for a cup final. It fills the date, trophy, competition logo and
 * both club logos, plus a side-by-side table of score, shots, shots on target, fouls and
 * possession. It also shows the man of the match, a penalty indicator, up to three match players
 * and up to four team players with avatars. All values come from one flat positional list:
 * nineteen fixed entries, then seven player records of three entries each, read with a running
 * index. The winner's name and logo are taken from the home or away fields according to an index
 * in the data.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class PopupNewsCupChampions : MonoBehaviour
{
    public UILabel timeLabel;
    public UIButton acceptButton;
    public UITextureSwitcher trophyTexture;
    public UITextureSwitcher winnerTexture;
    public UITextureSwitcher compTexture;
    public UITextureSwitcher homeTexture;
    public UITextureSwitcher awayTexture;
    public UILabel mainTitleLabel;
    public UILabel titleLabel;
    public UILabel resultLabel;
    public UILabel homeNameLabel;
    public UILabel homeScoreLabel;
    public UILabel homeShotLabel;
    public UILabel homeSotLabel;
    public UILabel homeFoulLabel;
    public UILabel homePossLabel;
    public UILabel awayNameLabel;
    public UILabel awayScoreLabel;
    public UILabel awayShotLabel;
    public UILabel awaySotLabel;
    public UILabel awayFoulLabel;
    public UILabel awayPossLabel;
    public UILabel momLabel;
    public GameObject[] penaltyBlocks;
    public UILabel[] matchNameLabels;
    public UILabel[] matchShirtLabels;
    public AvatarItem[] matchAvatars;
    public UILabel[] teamNameLabels;
    public UILabel[] teamShirtLabels;
    public AvatarItem[] teamAvatars;

    /// <summary>
    /// Instantiates the newspaper prefab and passes the data straight to show on its component.
    /// </summary>
    public static void Show(BaseNews newsData, EventDelegate.Callback callback)
    {
        GameObject popupNewsDefault = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Newspaper/Popup Newspaper Champion Winners");
        PopupNewsCupChampions component = popupNewsDefault.GetComponent<PopupNewsCupChampions>();

        component.show(newsData, callback);
    }

    public void show(BaseNews newsData, EventDelegate.Callback callback)
    {
        // The date comes from the news item's own timestamp, not from the data list.
        this.timeLabel.text = UtilTime.GetFormattedLocalTime(newsData.timestamp, UtilTime.TimeFormat.FULL_DAY_DATE_MONTH_YEAR);

        EventDelegate.Add(this.acceptButton.onClick, callback);

        // Entries 0 to 18 sit at fixed positions and player records begin at 19, so adding a field
        // here would shift every later read.
        string cupCode = (string) newsData.dataList[0];
        string compName = (string) newsData.dataList[1];
        string homeClubCode = (string) newsData.dataList[2];
        string homeClubName = (string) newsData.dataList[3];
        int homeClubScore = (int) newsData.dataList[4];
        int homeClubShot = (int) newsData.dataList[5];
        int homeClubSot = (int) newsData.dataList[6];
        int homeClubFoul = (int) newsData.dataList[7];
        int homeClubPoss = (int) newsData.dataList[8];
        string awayClubCode = (string) newsData.dataList[9];
        string awayClubName = (string) newsData.dataList[10];
        int awayClubScore = (int) newsData.dataList[11];
        int awayClubShot = (int) newsData.dataList[12];
        int awayClubSot = (int) newsData.dataList[13];
        int awayClubFoul = (int) newsData.dataList[14];
        int awayClubPoss = (int) newsData.dataList[15];
        int penaltyIdx = (int) newsData.dataList[16];
        int winnerIdx = (int) newsData.dataList[17];
        string mom = (string) newsData.dataList[18];

        string winnerClubCode = string.Empty;
        string winnerClubName = string.Empty;

        // A winner index of 0 means the home club; any other value, not only 1, selects the away
        // club.
        if (winnerIdx == 0)
        {
            winnerClubCode = homeClubCode;
            winnerClubName = homeClubName;
        }
        else
        {
            winnerClubCode = awayClubCode;
            winnerClubName = awayClubName;
        }

        // Possession becomes whole percentages of the two clubs' combined value, each side rounded
        // separately. For example, 30 and 20 give 60 and 40, and 1 and 2 give 33 and 67.
        int totalPoss = homeClubPoss + awayClubPoss;
        int homePossPercent = Mathf.RoundToInt(100f * homeClubPoss / totalPoss);
        int awayPossPercent = Mathf.RoundToInt(100f * awayClubPoss / totalPoss);

        // The trophy code is always derived with type "CUP" and round 0, whatever the stored data
        // holds.
        string trophyCode = UtilCompetition.GetTrophyCode(cupCode, "CUP", 0);
        this.trophyTexture.loadTexture(string.Format("trophy_winner_{0}", trophyCode));
        this.winnerTexture.loadTexture(UtilClub.GetClubLogo(winnerClubCode));
        this.compTexture.loadTexture(UtilCompetition.GetCompLogo(cupCode));
        this.homeTexture.loadTexture(UtilClub.GetClubLogo(homeClubCode));
        this.awayTexture.loadTexture(UtilClub.GetClubLogo(awayClubCode));

        this.mainTitleLabel.text = string.Format(Localization.Get("0000 News Cup Champions - Main Title"), compName);
        this.titleLabel.text = string.Format(Localization.Get("0000 News Generic - Title"), winnerClubName, compName);
        this.resultLabel.text = string.Format(Localization.Get("0000 News Cup Champions - Result"), compName);

        this.homeNameLabel.text = homeClubName;
        this.homeScoreLabel.text = UtilTextFormat.FormatNumber(homeClubScore);
        this.homeShotLabel.text = UtilTextFormat.FormatNumber(homeClubShot);
        this.homeSotLabel.text = UtilTextFormat.FormatNumber(homeClubSot);
        this.homeFoulLabel.text = UtilTextFormat.FormatNumber(homeClubFoul);
        this.homePossLabel.text = string.Format(Localization.Get("0000 General - Percent"), homePossPercent);

        this.awayNameLabel.text = awayClubName;
        this.awayScoreLabel.text = UtilTextFormat.FormatNumber(awayClubScore);
        this.awayShotLabel.text = UtilTextFormat.FormatNumber(awayClubShot);
        this.awaySotLabel.text = UtilTextFormat.FormatNumber(awayClubSot);
        this.awayFoulLabel.text = UtilTextFormat.FormatNumber(awayClubFoul);
        this.awayPossLabel.text = string.Format(Localization.Get("0000 General - Percent"), awayPossPercent);

        this.momLabel.text = string.Format(Localization.Get("0000 News Generic - MOM"), mom);

        // Penalty block i is shown only when the penalty index equals i, so a value outside 0 and
        // 1, such as -1, hides both indicators.
        for (int i = 0; i < 2; ++i)
        {
            this.penaltyBlocks[i].SetActive(penaltyIdx == i);
        }

        // Each player record takes three entries: name, shirt number and avatar object. Reading
        // starts right after the nineteen fixed fields.
        int currIdx = 19;
        for (int i = 0; i < 3; ++i)
        {
            string playerName = (string) newsData.dataList[currIdx++];
            // An empty or null name marks an unused slot, but the index still skips the two
            // remaining entries so the next record stays aligned. For example, if the first match
            // player is empty, entries 19 to 21 are consumed and the second record is read from
            // 22.
            if (!string.IsNullOrEmpty(playerName))
            {
                int playerShirt = (int) newsData.dataList[currIdx++];
                // The avatar entry is converted with ToObject into the avatar type that the avatar
                // widget takes.
                BaseUser.UserAvatar playerAvatar = newsData.dataList[currIdx++].ToObject<BaseUser.UserAvatar>();

                this.matchNameLabels[i].gameObject.SetActive(true);
                this.matchShirtLabels[i].gameObject.SetActive(true);
                this.matchAvatars[i].gameObject.SetActive(true);

                this.matchNameLabels[i].text = playerName;
                this.matchShirtLabels[i].text = UtilTextFormat.FormatNumber(playerShirt);
                this.matchAvatars[i].setAvatar(playerAvatar);
                this.matchAvatars[i].refresh();
            }
            else
            {
                currIdx += 2;

                this.matchNameLabels[i].gameObject.SetActive(false);
                this.matchShirtLabels[i].gameObject.SetActive(false);
                this.matchAvatars[i].gameObject.SetActive(false);
            }
        }

        // Team records continue from where the three match records ended, at entry 28, and run
        // through entry 39.
        for (int i = 0; i < 4; ++i)
        {
            string playerName = (string) newsData.dataList[currIdx++];
            if (!string.IsNullOrEmpty(playerName))
            {
                int playerShirt = (int) newsData.dataList[currIdx++];
                BaseUser.UserAvatar playerAvatar = newsData.dataList[currIdx++].ToObject<BaseUser.UserAvatar>();

                this.teamNameLabels[i].gameObject.SetActive(true);
                this.teamShirtLabels[i].gameObject.SetActive(true);
                this.teamAvatars[i].gameObject.SetActive(true);

                this.teamNameLabels[i].text = playerName;
                this.teamShirtLabels[i].text = UtilTextFormat.FormatNumber(playerShirt);
                this.teamAvatars[i].setAvatar(playerAvatar);
                this.teamAvatars[i].refresh();
            }
            else
            {
                currIdx += 2;

                this.teamNameLabels[i].gameObject.SetActive(false);
                this.teamShirtLabels[i].gameObject.SetActive(false);
                this.teamAvatars[i].gameObject.SetActive(false);
            }
        }
    }
}
