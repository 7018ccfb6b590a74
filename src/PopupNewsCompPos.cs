/*
 * Shows a competition result popup for one club. It loads the prefab, wires the accept button to
 * the caller's callback and reads eight positional values from the news data list. It fills the
 * shared labels, then branches on the news type. The winner case fills the winner blocks and loads
 * a winner trophy. The runner-up case fills the other blocks and loads a runner-up trophy. The
 * position case fills the other blocks and prints the finishing position as a ranked number
 * instead of a trophy. Blocks are only ever switched on here, so anything a branch does not
 * activate keeps whatever state the prefab gave it.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class PopupNewsCompPos : MonoBehaviour
{
    public GameObject winnerBGBlock;
    public GameObject winnerContentBlock;
    public UITextureSwitcher winnerCompTexture;
    public UITextureSwitcher winnerClubTexture;

    public GameObject otherBGBlock;
    public GameObject otherContentBlock;
    public UITextureSwitcher otherCompTexture;
    public UITextureSwitcher otherClubTexture;

    public UITextureSwitcher trophyWinnerTexture;
    public UITextureSwitcher trophyRunnerTexture;
    public UILabel trophyPositionLabel;
    public UITextureSwitcher caseTexture;

    public UILabel compStateLabel;
    public UILabel clubNameLabel;
    public UILabel seasonLabel;

    public UIButton acceptButton;

    /// <summary>
    /// Static entry point that instantiates the prefab and passes the data to the instance's show
    /// method; the prefab must carry this component, otherwise GetComponent returns null and the
    /// show call fails.
    /// </summary>
    public static void Show(BaseNews newsData, EventDelegate.Callback callback)
    {
        GameObject popupNewsCompPos = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Winner Rewards");
        PopupNewsCompPos component = popupNewsCompPos.GetComponent<PopupNewsCompPos>();

        component.show(newsData, callback);
    }

    public void show(BaseNews newsData, EventDelegate.Callback callback)
    {
        // The callback is added to the button's click list, so it runs alongside any handlers the
        // prefab already has there.
        EventDelegate.Add(acceptButton.onClick, callback);

        // The data list is read purely by position, so the sender must keep this exact order of
        // eight entries; inserting or removing one shifts every later value.
        string compCode = (string) newsData.dataList[0];
        string compShortName = (string) newsData.dataList[1];
        string compType = (string) newsData.dataList[2];
        int compRound = (int) newsData.dataList[3];
        string compSeason = (string) newsData.dataList[4];
        string clubCode = (string) newsData.dataList[5];
        string clubName = (string) newsData.dataList[6];
        int compPosition = (int) newsData.dataList[7];

        string compLogo = UtilCompetition.GetCompLogo(compCode);
        string clubLogo = UtilClub.GetClubLogo(clubCode);

        // Only the exact, case-sensitive type "CUP" picks the cup case; any other type, including
        // "cup", falls through to the league case.
        if (compType.Equals("CUP"))
        {
            this.caseTexture.loadTexture("prizecase_cup");
        }
        else
        {
            this.caseTexture.loadTexture("prizecase_league");
        }

        // These labels are filled before the switch, so every news type shows state, club and
        // season text, including an unrecognised one.
        this.compStateLabel.text = string.Format(Localization.Get("0000 News Comp - State"), compShortName, UtilTextFormat.GetPositionName(compPosition));
        this.clubNameLabel.text = string.Format(Localization.Get("0000 News Comp - Club"), clubName);
        this.seasonLabel.text = UtilTextFormat.GetSeasonString(compSeason);

        string trophyCode;
        // A news type that matches no case leaves the switch with no block, logo or trophy
        // activated.
        switch (newsData.newsType)
        {
            case "competition_winner":
                this.winnerBGBlock.SetActive(true);
                this.winnerContentBlock.SetActive(true);
                this.trophyWinnerTexture.gameObject.SetActive(true);
                this.winnerCompTexture.loadTexture(compLogo);
                this.winnerClubTexture.loadTexture(clubLogo);
                // The trophy image name is the prefix plus a code derived from competition, type
                // and round; a trophy code X loads "trophy_winner_X".
                trophyCode = UtilCompetition.GetTrophyCode(compCode, compType, compRound);
                this.trophyWinnerTexture.loadTexture(string.Format("trophy_winner_{0}", trophyCode));
                return;

            case "competition_runnerup":
                this.otherBGBlock.SetActive(true);
                this.otherContentBlock.SetActive(true);
                this.trophyRunnerTexture.gameObject.SetActive(true);
                this.otherCompTexture.loadTexture(compLogo);
                this.otherClubTexture.loadTexture(clubLogo);
                trophyCode = UtilCompetition.GetTrophyCode(compCode, compType, compRound);
                this.trophyRunnerTexture.loadTexture(string.Format("trophy_runnerup_{0}", trophyCode));
                return;

            // A finishing position gets no trophy; instead the position label shows the number
            // formatted with its suffix.
            case "competition_position":
                this.otherBGBlock.SetActive(true);
                this.otherContentBlock.SetActive(true);
                this.trophyPositionLabel.gameObject.SetActive(true);
                this.otherCompTexture.loadTexture(compLogo);
                this.otherClubTexture.loadTexture(clubLogo);
                this.trophyPositionLabel.text = UtilTextFormat.GetNumberWithSuffix(compPosition);
                return;
        }
    }
}
