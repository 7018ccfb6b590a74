/*
 * Shows the selected club's current-season record and a list with one stats row per member, and
 * cycles the member sort order on demand. On enable, refresh rebuilds the rows in adjustInfo and
 * then fills them in adjustSeasonStats. That order matters because adjustSeasonStats indexes
 * playerStats by member position and needs the rows to exist. sortItem advances the sort, reorders
 * the members through UtilSort and refills the same rows without rebuilding them. Each step reads
 * the club again from popup.getClub() and does nothing when it is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClubMiniPopupSeason : MonoBehaviour
{
    /// <summary>
    /// Vertical spacing in units between stats rows; row i sits at y = -50 * i.
    /// </summary>
    private const int ITEM_HEIGHT = 50;

    public ClubMiniPopup popup;
    public UILabel sortLabel;

    public UILabel seasonLabel;
    public UILabel recMatchLabel;
    public UILabel recWinLabel;
    public UILabel recDrawLabel;
    public UILabel recLoseLabel;
    public UILabel recGoalLabel;
    public UILabel recConcdLabel;
    public UILabel recGdiffLabel;

    public Transform playerStatsContainer;
    /// <summary>
    /// Rows instantiated by adjustInfo; adjustSeasonStats fills row i from the member at position i
    /// of clubData.members.
    /// </summary>
    private List<ClubItemPlayerStats> playerStats;

    /// <summary>
    /// Index into the twelve sort modes handled by adjustSort, 0 through 11. It starts at 0 and
    /// only sortItem changes it.
    /// </summary>
    private int currSortIndex;
    /// <summary>
    /// Set in Awake; each adjust method returns early until it is true.
    /// </summary>
    private bool isInit;

    private void Awake()
    {
        this.playerStats = new List<ClubItemPlayerStats>();
        this.isInit = true;
    }

    private void OnEnable()
    {
        this.refresh();
    }

    /// <summary>
    /// Sets the sort label to the localized name of the current mode and asks UtilSort to reorder
    /// the club's members by the matching key. An index outside 0 to 11 changes neither the label
    /// nor the order.
    /// </summary>
    private void adjustSort()
    {
        if (!this.isInit)
        {
            return;
        }
        BaseClubData clubData = this.popup.getClub();
        if (clubData == null)
        {
            return;
        }

        switch (this.currSortIndex)
        {
            case 0:
                this.sortLabel.text = Localization.Get("1101 Sort - Player Name");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.PLAYER_NAME);
                break;
            case 1:
                this.sortLabel.text = Localization.Get("1101 Sort - Rec Pos");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.REC_POS);
                break;
            case 2:
                this.sortLabel.text = Localization.Get("1101 Sort - Appearances");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.STAT_APPS);
                break;
            case 3:
                this.sortLabel.text = Localization.Get("1101 Sort - Yellow Cards");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.STAT_YCARD);
                break;
            case 4:
                this.sortLabel.text = Localization.Get("1101 Sort - Red Cards");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.STAT_RCARD);
                break;
            case 5:
                this.sortLabel.text = Localization.Get("1101 Sort - Goals");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.STAT_GOAL);
                break;
            case 6:
                this.sortLabel.text = Localization.Get("1101 Sort - Assists");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.STAT_ASSIST);
                break;
            case 7:
                this.sortLabel.text = Localization.Get("1101 Sort - Tackle");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.STAT_TACKLE);
                break;
            case 8:
                this.sortLabel.text = Localization.Get("1101 Sort - Save");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.STAT_SAVE);
                break;
            case 9:
                this.sortLabel.text = Localization.Get("1101 Sort - Clean Sheet");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.STAT_CLEANSHEET);
                break;
            case 10:
                this.sortLabel.text = Localization.Get("1101 Sort - MoM");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.STAT_MOM);
                break;
            case 11:
                this.sortLabel.text = Localization.Get("1101 Sort - Avg Ratings");
                UtilSort.SortClubMember(clubData, UtilSort.TYPE_SORT.STAT_AVGRATING);
                break;
        }
    }

    private void adjustInfo()
    {
        if (!this.isInit)
        {
            return;
        }

        BaseClubData clubData = this.popup.getClub();
        if (clubData == null)
        {
            return;
        }
        
        this.seasonLabel.text = UtilTextFormat.GetSeasonString(clubData.seasonID);
        this.recMatchLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.play);
        this.recWinLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.win);
        this.recDrawLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.draw);
        this.recLoseLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.lose);
        this.recGoalLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.goal);
        this.recConcdLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.conceded);
        this.recGdiffLabel.text = UtilTextFormat.FormatNumber(clubData.historySeason.goal - clubData.historySeason.conceded);

        // Adjust stats entries
        foreach (ClubItemPlayerStats child in this.playerStats)
        {
            // Every earlier row is destroyed and the list emptied before new rows are made, so
            // repeated refreshes do not stack rows in the container.
            Destroy(child.gameObject);
        }
        this.playerStats.Clear();

        // One row is made for each of numMembers, placed ITEM_HEIGHT apart going down; the fourth
        // row (i = 3) sits at y = -150. Each row's UIButton is switched off, so the entries only
        // display data.
        for (int i = 0; i < clubData.numMembers; ++i)
        {
            Vector3 pos = new Vector3(0, i * -ITEM_HEIGHT);
            this.playerStats.Add(UtilGeneral.ShowPrefab("00 Prefab/Block Content/Block Player Stats", this.playerStatsContainer, pos).GetComponent<ClubItemPlayerStats>());
            UIButton blockButton = this.playerStats[i].GetComponent<UIButton>();
            blockButton.enabled = false;
        }
    }

    private void adjustSeasonStats()
    {
        if (!this.isInit)
        {
            return;
        }

        BaseClubData clubData = this.popup.getClub();
        if (clubData == null)
        {
            return;
        }

        // Pairs row i with members[i] and looks up that member's data in memberData by that key.
        // This relies on adjustInfo having made at least numMembers rows.
        for (int i = 0; i < clubData.numMembers; ++i)
        {
            string member = clubData.members[i];
            this.playerStats[i].setPlayerData(clubData.memberData[member]);
            this.playerStats[i].refresh();
        }
    }

    public void refresh()
    {
        this.adjustInfo();
        this.adjustSeasonStats();
    }

    public void sortItem()
    {
        // Cycles 0 to 11 and back to 0. The first call after the component is created selects mode
        // 1, and the twelfth call returns to mode 0.
        ++this.currSortIndex;
        if (this.currSortIndex > 11)
        {
            this.currSortIndex = 0;
        }

        // After sorting, the rows are refilled but not rebuilt, so the row count stays as
        // adjustInfo left it.
        this.adjustSort();
        this.adjustSeasonStats();
    }
}
