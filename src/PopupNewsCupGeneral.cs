/*
 * Shows an end-of-season cup round-up. One featured cup final shows both clubs, the score, the man
 * of the match and a penalty indicator, followed by three smaller cup summaries that show only the
 * winner. Both parts read one flat positional list through a shared index passed by reference. The
 * featured cup takes eleven entries and each summary eight, so the list holds thirty-five entries
 * in all. A cup with an empty code hides its block, but its entries are still read so the cups
 * after it stay aligned.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class PopupNewsCupGeneral : MonoBehaviour
{
    public UILabel timeLabel;
    public UIButton acceptButton;

    public GameObject contentWinnersBlock;
    public UITextureSwitcher trophyWinnersTexture;
    public UITextureSwitcher compWinnersTexture;
    public UITextureSwitcher homeWinnersTexture;
    public UITextureSwitcher awayWinnersTexture;
    public UILabel titleWinnersLabel;
    public UILabel homeWinnersLabel;
    public UILabel awayWinnersLabel;
    public UILabel scoreWinnersLabel;
    public UILabel momWinnersLabel;
    public GameObject[] penaltyWinnersBlock;

    public GameObject[] contentBlocks;
    public UITextureSwitcher[] trophyTextures;
    public UITextureSwitcher[] compTextures;
    public UITextureSwitcher[] winnerTextures;
    public UILabel[] titleLabels;
    public UILabel[] scoreLabels;

    /// <summary>
    /// Instantiates the prefab and forwards the data to show on its component.
    /// </summary>
    public static void Show(BaseNews newsData, EventDelegate.Callback callback)
    {
        GameObject popupNewsDefault = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Newspaper/Popup Newspaper End Season Trophy");
        PopupNewsCupGeneral component = popupNewsDefault.GetComponent<PopupNewsCupGeneral>();

        component.show(newsData, callback);
    }

    public void show(BaseNews newsData, EventDelegate.Callback callback)
    {
        this.timeLabel.text = UtilTime.GetFormattedLocalTime(newsData.timestamp, UtilTime.TimeFormat.FULL_DAY_DATE_MONTH_YEAR);

        EventDelegate.Add(this.acceptButton.onClick, callback);

        // The featured cup must be read first; each summary then continues from the index the
        // previous call left, so the summaries start at 11, 19 and 27.
        int currIdx = 0;
        this.showWinnersCup(newsData, ref currIdx);
        for (int i = 0; i < 3; ++i)
        {
            this.showOthersCup(newsData, i, ref currIdx);
        }
    }

    /// <summary>
    /// All eleven entries are read before the code is checked, which keeps the shared index correct
    /// even when this cup is absent.
    /// </summary>
    public void showWinnersCup(BaseNews newsData, ref int currIdx)
    {
        string cupCode = (string) newsData.dataList[currIdx++];
        string compName = (string) newsData.dataList[currIdx++];
        string homeClubCode = (string) newsData.dataList[currIdx++];
        string homeClubName = (string) newsData.dataList[currIdx++];
        int homeClubScore = (int) newsData.dataList[currIdx++];
        string awayClubCode = (string) newsData.dataList[currIdx++];
        string awayClubName = (string) newsData.dataList[currIdx++];
        int awayClubScore = (int) newsData.dataList[currIdx++];
        int penaltyIdx = (int) newsData.dataList[currIdx++];
        int winnerIdx = (int) newsData.dataList[currIdx++];
        string mom = (string) newsData.dataList[currIdx++];

        if (!string.IsNullOrEmpty(cupCode))
        {
            string winnerClubName = string.Empty;
            string loserClubName = string.Empty;
            // Winner index 0 makes home the winner and away the loser; any other value reverses
            // them.
            if (winnerIdx == 0)
            {
                winnerClubName = homeClubName;
                loserClubName = awayClubName;
            }
            else
            {
                winnerClubName = awayClubName;
                loserClubName = homeClubName;
            }

            this.contentWinnersBlock.SetActive(true);

            string trophyCode = UtilCompetition.GetTrophyCode(cupCode, "CUP", 0);
            this.trophyWinnersTexture.loadTexture(string.Format("trophy_winner_{0}", trophyCode));
            this.compWinnersTexture.loadTexture(UtilCompetition.GetCompLogo(cupCode));
            this.homeWinnersTexture.loadTexture(UtilClub.GetClubLogo(homeClubCode));
            this.awayWinnersTexture.loadTexture(UtilClub.GetClubLogo(awayClubCode));

            // The title receives the winner, competition and loser names in that order.
            this.titleWinnersLabel.text = string.Format(Localization.Get("0000 News Cup General - Title"), winnerClubName, compName, loserClubName);
            this.homeWinnersLabel.text = homeClubName;
            this.awayWinnersLabel.text = awayClubName;
            this.scoreWinnersLabel.text = string.Format(Localization.Get("0000 News Cup General - Score Winners"), homeClubScore, awayClubScore);
            this.momWinnersLabel.text = string.Format(Localization.Get("0000 News Generic - MOM"), mom);

            // Only the penalty block whose position equals the penalty index is shown; -1 or any
            // value above 1 shows none.
            for (int i = 0; i < 2; ++i)
            {
                this.penaltyWinnersBlock[i].SetActive(i == penaltyIdx);
            }
        }
        else
        {
            this.contentWinnersBlock.SetActive(false);
        }
    }

    /// <summary>
    /// Fills summary slot blockIndex from eight entries; blockIndex must be a valid index into
    /// every per-block array.
    /// </summary>
    public void showOthersCup(BaseNews newsData, int blockIndex, ref int currIdx)
    {
        string cupCode = (string) newsData.dataList[currIdx++];
        string compName = (string) newsData.dataList[currIdx++];
        string winnerClubCode = (string) newsData.dataList[currIdx++];
        string winnerClubName = (string) newsData.dataList[currIdx++];
        int winnerClubScore = (int) newsData.dataList[currIdx++];
        string opponentClubName = (string) newsData.dataList[currIdx++];
        int awayClubScore = (int) newsData.dataList[currIdx++];
        int penaltyIdx = (int) newsData.dataList[currIdx++];

        int idx = blockIndex;
        if (!string.IsNullOrEmpty(cupCode))
        {
            // A penalty index of -1 selects the normal wording; any other value, including 0 or 1,
            // selects the penalty wording that is passed into the score text.
            bool isNormal = (penaltyIdx == -1);
            string normalResult = Localization.Get(isNormal ? "0000 News Cup General - Default" : "0000 News Cup General - Penalty");

            this.contentBlocks[idx].SetActive(true);

            string trophyCode = UtilCompetition.GetTrophyCode(cupCode, "CUP", 0);
            this.trophyTextures[idx].loadTexture(string.Format("trophy_winner_{0}", trophyCode));
            this.compTextures[idx].loadTexture(UtilCompetition.GetCompLogo(cupCode));
            this.winnerTextures[idx].loadTexture(UtilClub.GetClubLogo(winnerClubCode));

            this.titleLabels[idx].text = string.Format(Localization.Get("0000 News Generic - Title"), winnerClubName, compName);
            // The score text receives winner score, opponent score, opponent name and result
            // wording as its four arguments.
            this.scoreLabels[idx].text = string.Format(Localization.Get("0000 News Cup General - Score"), winnerClubScore, awayClubScore, opponentClubName, normalResult);
        }
        else
        {
            this.contentBlocks[idx].SetActive(false);
        }
    }
}
