/*
 * Lists the club's trophies in rows of up to four, reusing row objects between refreshes. It also
 * shows a detail panel for the trophy a row reports through its toggle callback. adjustTrophies
 * runs on every enable. It grows the row pool as needed, fills and activates the rows in use,
 * deactivates the rest, hides the detail panel and resets the scroll view. onTrophyChoose then
 * fills the detail panel from the chosen trophy and the club's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClubMiniPopupTrophy : MonoBehaviour
{
    /// <summary>
    /// Row height in units; row n is placed at y = -140 * n.
    /// </summary>
    private const int ITEM_HEIGHT = 140;

    public ClubMiniPopup popup;

    [Header("Trophy Parameter")]
    public GameObject trophyInfoObject;
    public UITextureSwitcher compLogoTexture;
    public UILabel statusLabel;
    public UILabel compLabel;
    public UILabel seasonLabel;
    public UILabel targetLabel;
    public UILabel nameLabel;
    public UILabel dateLabel;

    public UILabel contentLabel;
    public UIScrollView scrollView;
    public UIWidget itemContainer;

    private List<ClubItemTrophy> itemBlocks;

    private void Awake()
    {
        this.itemBlocks = new List<ClubItemTrophy>();
    }

    private void OnEnable()
    {
        this.refresh();
    }

    private void adjustTrophies()
    {
        BaseClubData clubData = this.popup.getClub();
        if (clubData == null)
        {
            return;
        }

        List<BaseClubData.ClubTrophy> trophiesList = clubData.trophies;

        int totalTrophyLength = Mathf.CeilToInt(trophiesList.Count / 4f); // use float for ceil
        // Rows are pooled: existing blocks are kept and only the shortfall is instantiated, so the
        // pool never shrinks.
        int lastBlocks = this.itemBlocks.Count;

        // Add if item doesn't exist
        for (; lastBlocks < totalTrophyLength; ++lastBlocks)
        {
            Vector3 pos = new Vector3(0, lastBlocks * -ITEM_HEIGHT, 0);
            ClubItemTrophy clubItemTrophy = UtilGeneral.ShowPrefab("00 Prefab/Block Content/Block Trophy", this.itemContainer.transform, pos).GetComponent<ClubItemTrophy>();
            this.itemBlocks.Add(clubItemTrophy);
        }

        // Append data
        // We create a row containing 4 trophy at maximum. Fill in the data in order.
        for (lastBlocks = 0; lastBlocks < totalTrophyLength; ++lastBlocks)
        {
            // Row n covers trophies 4n to 4n+3. With 9 trophies there are 3 rows, and the last row
            // starts at index 8 with a range of min(1, 4) = 1.
            int startIndex = lastBlocks * 4;
            int rangeLength = Mathf.Min(trophiesList.Count - startIndex, 4);
            
            this.itemBlocks[lastBlocks].gameObject.SetActive(true);
            this.itemBlocks[lastBlocks].setTrophyData(trophiesList.GetRange(startIndex, rangeLength).ToArray());
            // Each row reports a picked trophy back to onTrophyChoose.
            this.itemBlocks[lastBlocks].setToggleSelect(this.onTrophyChoose);
            this.itemBlocks[lastBlocks].refresh();
        }

        // Set remaining item to not active
        for (; lastBlocks < this.itemBlocks.Count; ++lastBlocks)
        {
            this.itemBlocks[lastBlocks].gameObject.SetActive(false);
        }

        // Hide Detail Info and Reset Scroller
        this.trophyInfoObject.SetActive(false);

        // The localized title template receives the club name as its only argument.
        string labelTitle = Localization.Get("1101 Trophy - Label Title");
        this.contentLabel.text = string.Format(labelTitle, clubData.name);
        // Scrolling is reset after the rows change, so the list starts at the top and the
        // scrollbars are recalculated for the new content.
        this.scrollView.ResetPosition();
        this.scrollView.UpdateScrollbars(true);
    }

    private void onTrophyChoose(BaseClubTrophy trophy)
    {
        BaseClubData clubData = this.popup.getClub();
        if (clubData == null)
        {
            return;
        }

        // The detail panel stays hidden after each refresh until a trophy is chosen. Its date
        // comes from the trophy's stamp, shown in local time as day, date, month and year.
        this.trophyInfoObject.SetActive(true);
        this.compLogoTexture.loadTexture(UtilCompetition.GetCompBanner(trophy.compID));
        this.statusLabel.text = Localization.Get(trophy.name);
        this.compLabel.text = trophy.compFullname;
        this.seasonLabel.text = UtilTextFormat.GetSeasonString(trophy.seasonID);
        this.targetLabel.text = Localization.Get("1101 Trophy - Label Club Desc");
        this.nameLabel.text = clubData.name;
        this.dateLabel.text = UtilTime.GetFormattedLocalTime(trophy.stamp, UtilTime.TimeFormat.DAY_DATE_MONTH_YEAR);
    }

    public void refresh()
    {
        this.adjustTrophies();
    }
}
