/*
 * Shows up to three competition slots for the user's club, with the season and each competition's
 * name, logo and standing. Each enable shows a loading view and asks the shared CompFixtureGetter
 * for fixtures; its callback restores the content and fills the slots from getClubComp. groupIds
 * keeps each filled slot's competition ID in buttonBlock order, so viewFixtures can hand the
 * pressed slot's ID to the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompMenuMain : MonoBehaviour
{
    public CompetitionScreen screen;

    // Header
    public UILabel labelSeason;

    // Body
    public UISprite[] spriteBG;
    public UISprite[] spriteFG;
    public UILabel[] labelName;
    public UILabel[] labelStanding;
    public UITextureSwitcher[] textureLogo;
    public List<UIButton> buttonBlock;

    // Loading Screen
    public GameObject baseContent, loadingContent;

    string[] groupIds;
    CompFixtureGetter compFixtureGetter;

    void Awake()
    {
        // One entry per slot; the label, sprite, texture and button arrays share the same slot
        // index.
        groupIds = new string[3];
        compFixtureGetter = CompFixtureGetter.GetInstance();
    }

    void OnEnable()
    {
        refresh();
    }

    void refresh()
    {
        baseContent.SetActive(false);
        loadingContent.SetActive(true);
        compFixtureGetter.getCompFixtures(null, syncCompFixtures);
    }

    void syncCompFixtures(int lastUpdate)
    {
        baseContent.SetActive(true);
        loadingContent.SetActive(false);
        updateView();
    }

    string getSeasonString(string seasonID)
    {
        return string.Format(Localization.Get("1201 Competition - Season"), UtilTextFormat.GetSeasonString(seasonID));
    }

    void updateView()
    {
        UserSelf user = UserSelf.GetInstance();
        UtilColor c = UtilColor.GetInstance();

        //Update Header
        string seasonString = string.Empty;
        // A user with no club sees the none text in place of a season.
        if (string.IsNullOrEmpty(user.clubDetails.clubID))
        {
            seasonString = Localization.Get("1201 Competition - None");
        }
        else
        {
            seasonString = getSeasonString(user.clubData.seasonID);
        }
        labelSeason.text = seasonString;

        //Update buttons
        string winnerCredit = Localization.Get("CompRound Winner");
        Dictionary<string, BaseCompetitionData> groups = compFixtureGetter.getClubComp();
        int i = 0;
        // Slots are filled in dictionary order, one per competition, from slot 0.
        foreach (var group in groups)
        {
            groupIds[i] = group.Key;
            labelName[i].text = group.Value.name;
            textureLogo[i].loadTexture(UtilCompetition.GetCompLogo(group.Value.compID));
            labelStanding[i].color = UtilColor.GetInstance().colorParticipate;
            switch (group.Value.compType)
            {
                case "LEAGUE":
                case "AMATEUR":
                    // rank is zero-based, so rank 0 is shown as 1 with its suffix.
                    labelStanding[i].text = UtilTextFormat.GetNumberWithSuffix(group.Value.rank + 1);
                    break;
                case "CUP":
                    // The stored state is compared with the localised winner text; otherwise it is
                    // used as a localisation key for the stage reached, and an eliminated club
                    // gets the out text in the out colour.
                    if (group.Value.clubState.state.Equals(winnerCredit))
                    {
                        labelStanding[i].text = Localization.Get("CompRound Winner");
                    }
                    else
                    {
                        string currStage = Localization.Get(group.Value.clubState.state);
                        if (group.Value.clubState.eliminated)
                        {
                            labelStanding[i].text = string.Format(Localization.Get("1201 Position - Out"), currStage);
                            labelStanding[i].color = UtilColor.GetInstance().colorOut;
                        }
                        else
                        {
                            labelStanding[i].text = currStage;
                        }
                    }
                    break;
            }
            spriteBG[i].color = c.compBGRegular;
            spriteFG[i].color = c.compFGRegular;
            buttonBlock[i].isEnabled = true;
            i++;
        }

        // Unused slots show the none text, an empty logo and a disabled button, so viewFixtures is
        // not reached for them.
        for (; i < 3; i++)
        {
            labelStanding[i].text = Localization.Get("1201 Position - None");
            labelName[i].text = string.Empty;
            textureLogo[i].loadTexture("logo_comp_empty");
            spriteBG[i].color = c.compBGEmpty;
            spriteFG[i].color = c.compFGEmpty;
            buttonBlock[i].isEnabled = false;
        }
    }

    public void viewFixtures()
    {
        // -1 means the click came from a button outside buttonBlock and is ignored.
        int index = buttonBlock.IndexOf(UIButton.current);
        if (index != -1)
        {
            UIButton.current = null;
            string compID = groupIds[index];

            Debug.Log("Open Competition Fixtures: " + compID);
            screen.viewFixture(compID);
        }
    }
}
