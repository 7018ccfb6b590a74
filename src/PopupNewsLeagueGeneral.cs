/*
 * Shows a league round-up with up to four competition panels, each with colours, a logo, a
 * description, a featured player and a top-three table. The panels are read in order from one flat
 * list with a running index. How many entries a panel uses depends on its content: an empty
 * competition code consumes one entry and hides the panel, while a filled panel consumes sixteen.
 * The header club logo and title come from the first table row, read ahead before the table loop
 * reaches it.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class PopupNewsLeagueGeneral : MonoBehaviour
{
    public UILabel timeLabel;
    public UIButton acceptButton;

    public GameObject[] contentBlocks;
    public UISprite[] compBG1Sprites;
    public UISprite[] compBG2Sprites;
    public UITextureSwitcher[] compTextures;
    public UITextureSwitcher[] clubTextures;
    public UILabel[] titleLabels;
    public UILabel[] contentLabels;
    public UILabel[] pos1Labels;
    public UILabel[] pos2Labels;
    public UILabel[] pos3Labels;
    public UILabel[] club1Labels;
    public UILabel[] club2Labels;
    public UILabel[] club3Labels;
    public UILabel[] point1Labels;
    public UILabel[] point2Labels;
    public UILabel[] point3Labels;
    public UILabel[] playerNameLabels;
    public UILabel[] playerClubLabels;
    public AvatarItem[] playerAvatars;
    public UISprite[] playerEmptySprites;

    public static void Show(BaseNews newsData, EventDelegate.Callback callback)
    {
        GameObject popupNewsDefault = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Newspaper/Popup Newspaper Top of the League");
        PopupNewsLeagueGeneral component = popupNewsDefault.GetComponent<PopupNewsLeagueGeneral>();

        component.show(newsData, callback);
    }

    public void show(BaseNews newsData, EventDelegate.Callback callback)
    {
        this.timeLabel.text = UtilTime.GetFormattedLocalTime(newsData.timestamp, UtilTime.TimeFormat.FULL_DAY_DATE_MONTH_YEAR);

        EventDelegate.Add(this.acceptButton.onClick, callback);

        int currIdx = 0;
        for (int i = 0; i < 4; ++i)
        {
            // Every panel starts with its competition code; when that code is empty, only this one
            // entry is consumed, so the next panel starts right after it.
            string compCode = (string) newsData.dataList[currIdx++];
            if (!string.IsNullOrEmpty(compCode))
            {
                string compName = (string) newsData.dataList[currIdx++];
                // Each colour is stored as an integer array and converted by UtilColor; the second
                // colour also tints the empty-player placeholder.
                Color bgCol1 = UtilColor.GetColorFromInt(newsData.dataList[currIdx++].ToObject<int[]>());
                Color bgCol2 = UtilColor.GetColorFromInt(newsData.dataList[currIdx++].ToObject<int[]>());

                this.contentBlocks[i].SetActive(true);
                this.compBG1Sprites[i].color = bgCol1;
                this.compBG2Sprites[i].color = bgCol2;
                this.compTextures[i].loadTexture(UtilCompetition.GetCompLogo(compCode));
                // The description is looked up with a localization key built from the competition
                // code, so each code needs its own key.
                this.contentLabels[i].text = Localization.Get(string.Format("0000 News League - Content {0}", compCode));

                string playerName = (string) newsData.dataList[currIdx++];
                // An empty player name still owns three slots: the name itself plus the two
                // skipped club and avatar entries.
                if (!string.IsNullOrEmpty(playerName))
                {
                    string playerClub = (string) newsData.dataList[currIdx++];
                    BaseUser.UserAvatar playerAvatar = newsData.dataList[currIdx++].ToObject<BaseUser.UserAvatar>();

                    this.playerNameLabels[i].gameObject.SetActive(true);
                    this.playerClubLabels[i].gameObject.SetActive(true);
                    this.playerAvatars[i].gameObject.SetActive(true);
                    this.playerEmptySprites[i].gameObject.SetActive(false);

                    this.playerNameLabels[i].text = playerName;
                    this.playerClubLabels[i].text = playerClub;
                    this.playerAvatars[i].setAvatar(playerAvatar);
                    this.playerAvatars[i].refresh();
                }
                else
                {
                    currIdx += 2;

                    this.playerNameLabels[i].gameObject.SetActive(false);
                    this.playerClubLabels[i].gameObject.SetActive(false);
                    this.playerAvatars[i].gameObject.SetActive(false);
                    this.playerEmptySprites[i].gameObject.SetActive(true);
                    this.playerEmptySprites[i].color = bgCol2;
                }

                // These two reads look at the first table row without advancing the index:
                // position at currIdx and club code one after it. For example, a panel starting at
                // 0 has its first row at 7, so the position is entry 7 and the club is entry 8.
                string clubCode = (string) newsData.dataList[currIdx + 1];
                string position = (string) newsData.dataList[currIdx];
                this.clubTextures[i].loadTexture(UtilClub.GetClubLogo(clubCode));
                // The title receives the stored position text and the competition name.
                this.titleLabels[i].text = string.Format(Localization.Get("0000 News Generic - Title2"), position, compName);

                // Temporary arrays gather this panel's three row labels so that one loop can fill
                // them by row.
                UILabel[] posLabels = new UILabel[] { this.pos1Labels[i], this.pos2Labels[i], this.pos3Labels[i] };
                UILabel[] clubLabels = new UILabel[] { this.club1Labels[i], this.club2Labels[i], this.club3Labels[i] };
                UILabel[] poinLabels = new UILabel[] { this.point1Labels[i], this.point2Labels[i], this.point3Labels[i] };
                for (int j = 0; j < 3; ++j)
                {
                    // Skips the first slot of each top-three row, which the position number
                    // replaces; for j=0 this slot holds the position label already read above.
                    currIdx++;
                    string topClubCode = (string) newsData.dataList[currIdx++];
                    int topPoint = (int) newsData.dataList[currIdx++];

                    // Row numbers come from the loop counter, 1 to 3, not from the data.
                    posLabels[j].text = UtilTextFormat.FormatNumber(j + 1);
                    // The club column shows the raw club code as text, while the header uses the
                    // first row's code to load a logo.
                    clubLabels[j].text = topClubCode;
                    poinLabels[j].text = UtilTextFormat.FormatNumber(topPoint);
                }
            }
            else
            {
                this.contentBlocks[i].SetActive(false);
                // For a hidden panel, only the first background colour is reset, to a fixed opaque
                // colour.
                this.compBG1Sprites[i].color = new Color32(209, 201, 180, 255);
            }
        }
    }
}
