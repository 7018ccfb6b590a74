/*
 * Shows one cup competition either as group-stage tables or as a bracket of three rounds at a
 * time, chosen by a row of round tabs. On enable, refresh builds baseRound, the start round of
 * each tab, picks the toggle menu variant with that many tabs and selects the tab for the current
 * round. The tab callback and refresh both lead to refreshGroupStage or refreshFinalStage, and the
 * bracket is drawn through a pooled scroll helper that calls fillBlock and releaseBlock.
 * clubButton is rebuilt by both views and maps each shown club button to its club ID for showClub.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompMenuCup : MonoBehaviour
{
    public CompetitionScreen screen;

    // Window Group
    public GameObject containerGroupStage;
	public GameObject containerFinalStage;
	public CompItemToggle[] toggleMenu;
	/// <summary>
	/// Vertical steps per column; only the last is read, by fillBlock, so bracket blocks sit 320
	/// apart, matching the item size given to the scroll helper and the content height.
	/// </summary>
	private float[] gapSize = new float[]{ -80f, -160f, -320f };

	#region Group Stage
	/// <summary>
	/// Index in cupRecord of the first of the three rounds each tab shows, in tab order; a leading
	/// -1 marks the group-stage tab.
	/// </summary>
	private List<int> baseRound;
	public Transform baseContainer;
	public List<CompItemContainer> groupContainer;
	public List<CompItemLeague> standingBlock;
	#endregion

	#region Final Stage
	public Transform finalContainer;
	public List<GameObject> blockItems;
	public UILabel[] finalRoundLabel;
	public UILabel[] finalDateLabel;
	#endregion

	private UtilScrollViewCustom scrollControl;
	/// <summary>
	/// refreshFinalStage keeps CONTENT_MIDDLE_BOUND * 3 + 1 pooled block objects, so 4 with the
	/// value 1; the value is also passed to the scroll helper.
	/// </summary>
	int CONTENT_MIDDLE_BOUND = 1;
	/// <summary>
	/// Set while tabs are changed from code so that toggle() ignores the change events this raises.
	/// </summary>
	bool holdToggle;
	UIToggle[] toggleRound;
	UILabel[] labelRound, labelRoundToggle;
	int[] count;
	int aRound;
	BaseCompetitionData compData;
	Dictionary<UIButton, string> clubButton;

    void OnEnable()
    {
        GetComponent<SubMenuItem>().subMenuName = screen.compName;
        refresh();
    }

	void refresh()
	{
		screen.setCompPrize();

		// adjustRoundButton must run before the tab is chosen: it assigns toggleRound and
		// baseRound, which setFirstTab and adjustTabIndex read.
		holdToggle = true;
		adjustRoundButton();

		int currRound = screen.getSelectedCompData().currentRound;
		// -1 means no knockout round is current yet, so the first tab is selected and the group
		// tables are drawn.
		if (currRound == -1)
		{
			setFirstTab(0);
			refreshGroupStage();
		}
		else
		{
			adjustTabIndex(currRound);
		}
		holdToggle = false;
	}

	/// <summary>
	/// Leaves only the tab at index selected. optionCanBeNone is lifted while every tab is cleared,
	/// since a grouped NGUI toggle otherwise refuses to switch off, and restored afterwards so the
	/// user cannot clear the selection.
	/// </summary>
	void setFirstTab(int index)
	{
		for (int i = 0; i < toggleRound.Length; i++)
		{
			toggleRound[i].optionCanBeNone = true;
			toggleRound[i].value = false;
		}
		toggleRound[index].value = true;
		for (int i = 0; i < toggleRound.Length; i++)
		{
			toggleRound[i].optionCanBeNone = false;
		}
	}

	/// <summary>
	/// UIToggle fires both for the tab switched off and the tab switched on; only the newly
	/// selected one is handled. Tab 0 means the group stage only when the cup has groups; any other
	/// tab draws the bracket starting at baseRound[index].
	/// </summary>
	public void toggle()
	{
		if (!holdToggle && UIToggle.current.value)
		{
			int index = UtilGeneral.GetArrayIndex(toggleRound, UIToggle.current);
			if (index != -1)
			{
				BaseCompetitionData data = screen.getSelectedCompData();
				if (index == 0 && data.subGroup.Count > 0)
					refreshGroupStage();
				else
					refreshFinalStage(index);
			}
		}
	}

	/// <summary>
	/// Steps back from the last three rounds in steps of 3. A leftover start above -3 adds a tab at
	/// round 0 (overlapping the next tab) or, when no full step fitted, at that negative start.
	/// Example: 7 rounds give i = 4, 1, then -2, so baseRound = [0, 1, 4]; 6 rounds give [0, 3].
	/// Groups then prepend -1.
	/// </summary>
	void adjustRoundButton()
	{
		BaseCompetitionData data = screen.getSelectedCompData();
		baseRound = new List<int>();

		int i = data.cupRecord.Count - 3;
		bool c = false;
		for (; i >= 0; i -= 3)
		{
			c = true;
			baseRound.Insert(0, i);
		}
		if (i > -3)
		{
			if (c)
				baseRound.Insert(0, 0);
			else
				baseRound.Insert(0, i);
		}
		if (data.subGroup.Count > 0)
			baseRound.Insert(0, -1);
		
		// A menu variant built for this tab count supplies toggleRound and both label arrays
		// written below.
		setToggleMenu(baseRound.Count);
		// The last tab is labelled as the final stage and a group-stage first tab as the group
		// stage; other tabs take the name of their first round.
		int f = baseRound.Count - 1;
		for (int i2 = 0; i2 < baseRound.Count; i2++)
		{
			string label;
			if (i2 == f)
			{
				label = Localization.Get("CompRound FinalStage");
				labelRoundToggle [i2].text = label;
				labelRound [i2].text = label;
			}
			else if (i2 == 0 && data.subGroup.Count > 0)
			{
                label = Localization.Get("CompRound GStage");
                labelRoundToggle [i2].text = label;
                labelRound[i2].text = label;
            }
			else
			{
                label = Localization.Get(data.roundName[baseRound[i2]]);
                labelRoundToggle [i2].text = label;
                labelRound [i2].text = label;
            }
			toggleRound[i2].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows only the variant built for toggleCount tabs and adopts its toggles and labels; if none
	/// matches, the arrays from the last match stay assigned.
	/// </summary>
	void setToggleMenu(int toggleCount)
	{
		for (int i = 0; i < toggleMenu.Length; i++)
		{
			if (toggleMenu[i].toggleCount == toggleCount)
			{
				toggleRound = toggleMenu[i].roundToggles;
				labelRound = toggleMenu[i].title1Label;
				labelRoundToggle = toggleMenu[i].title2Label;
				toggleMenu[i].gameObject.SetActive(true);
			}
			else
			{
				toggleMenu[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Picks the last tab whose start round is at or before currRound. Example: baseRound [-1, 0,
	/// 1, 4] with currRound 3 gives index 2, the tab starting at round 1.
	/// </summary>
	void adjustTabIndex(int currRound)
	{
		int index = -1;
		for (int i = baseRound.Count - 1; i >= 0; i--)
		{
			if (baseRound[i] <= currRound)
			{
				index = i;
				break;
			}
		}

		setFirstTab(index);
		refreshFinalStage(index);
	}

    #region Group Stage
    public void refreshGroupStage()
    {
        BaseCompetitionData data = screen.getSelectedCompData();
        containerGroupStage.SetActive(true);
        containerFinalStage.SetActive(false);
        // Total clubs over all groups, which is the number of standing rows needed, since every
        // club gets its own row.
        int maxGroupSize = 0;
        foreach (var ss in data.subGroup)
            maxGroupSize += ss.clubStanding.Count;

        //Instantiate more group if not enough
        int groupN = groupContainer.Count;
        for (; groupN < data.subGroup.Count; groupN++)
        {
            CompItemContainer copy = UtilGeneral.ShowPrefab(groupContainer[0].gameObject, baseContainer).GetComponent<CompItemContainer>();
            groupContainer.Add(copy);
            standingBlock.Add(copy.groupItem);
        }
        // Each new container brings its own row (groupItem), so only the rows still missing are
        // cloned here; rows are moved under their group when filled.
        groupN = standingBlock.Count;
        for (; groupN < maxGroupSize; groupN++)
        {
            CompItemLeague copy = UtilGeneral.ShowPrefab(standingBlock[0].gameObject, groupContainer[0].transform).GetComponent<CompItemLeague>();
            standingBlock.Add(copy);
        }

        // g counts groups and s counts rows placed so far across all groups.
        int g = 0, s = 0;
        UnityEngine.Color[] colors = data.colorComp;
        bool exists = colors.Length > 0;

        clubButton = new Dictionary<UIButton, string>();
        foreach (var subG in data.subGroup)
        {
            CompItemContainer thisG = groupContainer[g];
            // Each earlier group header takes 53 units and each earlier row 50. Example: the
            // second group after a group of 4 clubs sits at -53 - 200 = -253.
            thisG.transform.localPosition = new Vector3(0f, -53 * g + -50 * s, 0f);
            thisG.groupLabel.text = subG.name;

            // The table is final only when every club has played all matchTotal matches.
            bool trueRank = true;
            foreach (var gd in subG.clubStanding)
            {
                if (gd.Value.matchCount < subG.matchTotal)
                {
                    trueRank = false;
                    break;
                }
            }

            int max = subG.clubStanding.Count;
            int contN = 2;
            bool[] qualified = new bool[max];
            // With a final table, ranks 0 to contN - 1 qualify.
            if (trueRank)
            {
                for (int i = 0; i < contN; i++)
                    qualified[i] = true;
            }
            else
            {
                // maxPoints assumes 3 points per remaining match. Both arrays are indexed by rank, so
                // ranks must run from 0 to the group size - 1.
                int[] maxPoints = new int[max];
                int[] currentPoints = new int[max];
                foreach (var gd in subG.clubStanding)
                {
                    int rank = gd.Value.rank;
                    maxPoints[rank] = gd.Value.point + (3 * (subG.matchTotal - gd.Value.matchCount));
                    currentPoints[rank] = gd.Value.point;
                }

                // Rank h is sure of a top-contN place when its current points beat the contN-th
                // best maximum among the other clubs, so at most contN - 1 rivals can still pass
                // it; equal points are not enough. Checking stops at the first rank that is not
                // sure. Example: matchTotal 6, rank 0 has 15 points after 5 matches, rivals can
                // reach 13, 10 and 8; 15 > 10, so rank 0 qualifies.
                for (int h = 0; h < contN; h++)
                {
                    List<int> others = new List<int>();
                    for (int i = 0; i < max; i++)
                    {
                        if (i != h)
                            others.Add(maxPoints[i]);
                    }

                    others.Sort();
                    others.Reverse();

                    if (currentPoints[h] > others[contN - 1])
                        qualified[h] = true;
                    else
                        break;
                }
            }

            string currentClub = UserSelf.GetInstance().clubDetails.clubID;
            int gS = 0;
            List<KeyValuePair<string, BaseCompetitionData.GroupStanding>> ls = new List<KeyValuePair<string, BaseCompetitionData.GroupStanding>>();
            foreach (var club in subG.clubStanding)
                ls.Add(club);

            // Rows are filled in rank order; qualified is indexed by rank too.
            ls.Sort(sortGroupStanding);
            foreach (var club in ls)
            {
                // standingBlock is indexed by the overall row count s, while gS places the row
                // inside this group below its header.
                CompItemLeague standColumn = standingBlock[s];
                standColumn.transform.parent = thisG.transform;
                standColumn.transform.localPosition = new Vector3(0f, -53 + gS * -50, 0f);
                standColumn.clubNameLabel.text = data.clubName[club.Key];
                standColumn.positionLabel.text = UtilTextFormat.FormatNumber(club.Value.rank + 1);
                standColumn.statCncdLabel.text = UtilTextFormat.FormatNumber(club.Value.conceded);
                standColumn.statDrawLabel.text = UtilTextFormat.FormatNumber(club.Value.draw);
                standColumn.statGoalLabel.text = UtilTextFormat.FormatNumber(club.Value.goal);
                standColumn.statGDiffLabel.text = UtilTextFormat.FormatNumber(club.Value.goalDiff);
                standColumn.statLoseLabel.text = UtilTextFormat.FormatNumber(club.Value.lose);
                standColumn.statMatchLabel.text = UtilTextFormat.FormatNumber(club.Value.matchCount);
                standColumn.statPointLabel.text = UtilTextFormat.FormatNumber(club.Value.point);
                standColumn.statWinLabel.text = UtilTextFormat.FormatNumber(club.Value.win);
                if (club.Key.Equals(currentClub))
                {
                    standColumn.clubNameLabel.color = UtilColor.GetInstance().colorClubSelf;
                }
                else
                {
                    standColumn.clubNameLabel.color = Color.white;
                }
                standColumn.logoTexture.loadTexture(UtilClub.GetClubLogo(club.Key));
                if (qualified[club.Value.rank])
                {
                    standColumn.infoSprite.spriteName = "competition_icon_standing_qualified";
                    standColumn.infoSprite.gameObject.SetActive(true);
                    // The coloured marker appears only once the table is final and colorComp is
                    // non-empty; entries 0 to 2 are read, so a non-empty colorComp needs three
                    // colours.
                    if (trueRank && exists)
                    {
                        standColumn.marker1Sprite.color = colors[0];
                        standColumn.marker2Sprite.color = colors[1];
                        standColumn.markerLabel.color = colors[2];
                        standColumn.markerLabel.text = Localization.Get("1201 State - Qualified");
                        standColumn.markerBlock.SetActive(true);
                    }
                    else
                    {
                        standColumn.markerBlock.SetActive(false);
                    }
                }
                else
                {
                    standColumn.infoSprite.gameObject.SetActive(false);
                    standColumn.markerBlock.SetActive(false);
                }
                // A lower rank number than last time (a better place) shows the up arrow, and a
                // higher one the down arrow.
                if (club.Value.rank < club.Value.lastRank)
                {
                    standColumn.standingSprite.spriteName = "standing_icon_arrow_up_01";
                    standColumn.standingSprite.gameObject.SetActive(true);
                }
                else if (club.Value.rank > club.Value.lastRank)
                {
                    standColumn.standingSprite.spriteName = "standing_icon_arrow_down_01";
                    standColumn.standingSprite.gameObject.SetActive(true);
                }
                else
                {
                    standColumn.standingSprite.gameObject.SetActive(false);
                }
                standColumn.gameObject.SetActive(true);
                clubButton.Add(standColumn.itemButton, club.Key);
                gS++;
                s++;
            }
            g++;
        }

        // Resets the scroll view after the rows have moved so it starts from its origin.
        baseContainer.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Ascending rank, so rank 0 (first place) comes first.
    /// </summary>
    int sortGroupStanding(KeyValuePair<string, BaseCompetitionData.GroupStanding> a, KeyValuePair<string, BaseCompetitionData.GroupStanding> b)
    {
        return a.Value.rank.CompareTo(b.Value.rank);
    }
	#endregion

	#region Final Stage
	/// <summary>
	/// Shows rounds aRound to aRound + 2. Each block holds 4 first-column matches, 2 second-column
	/// and 1 third-column, so the block count refreshSize is the third round's match count.
	/// Example: 8, 4 and 2 matches give 2 blocks and a content height of 320 * 2 - 10 = 630.
	/// </summary>
	public void refreshFinalStage(int index)
	{
		compData = screen.getSelectedCompData();
		containerGroupStage.SetActive(false);
		containerFinalStage.SetActive(true);
		aRound = baseRound[index];

		count = new int[3];
		int co = aRound + 2;
		int refreshSize = compData.cupRecord[co].Count;

		int contentSize = (CONTENT_MIDDLE_BOUND * 3) + 1;
		clubButton = new Dictionary<UIButton, string>();
		int b = 0;
		// The pool is hidden and topped up to contentSize blocks, which the scroll helper reuses
		// as the view moves; clubButton was just emptied, so releasing only hides the blocks here.
		for (; b < blockItems.Count; b++)
			releaseBlock(blockItems[b], -1);
		for(; b < contentSize; b++)
		{
			GameObject bs = UtilGeneral.ShowPrefab(blockItems[0], finalContainer);
			blockItems.Add(bs);
		}

		finalContainer.GetComponent<UIWidget>().height = 320 * refreshSize - 10;
		finalContainer.parent.parent.GetComponent<UIScrollView>().ResetPosition();
		for (b = 0; b < 3; b++)
		{
			count[b] = compData.cupRecord[aRound + b].Count;
			finalRoundLabel[b].text = Localization.Get(compData.roundName[aRound + b]);
			finalDateLabel[b].text = UtilTime.GetFormattedLocalTime(compData.finalDates[aRound + b], UtilTime.TimeFormat.TIMESTAMP_DATE);
		}

		UIPanel panel = finalContainer.parent.parent.GetComponent<UIPanel>();
		// The helper is created once and its adjustView is hooked to drag end so blocks are
		// refilled after scrolling; later calls only change its content count before the view is
		// refilled.
		if (scrollControl == null)
		{
			scrollControl = new UtilScrollViewCustom(panel, refreshSize, CONTENT_MIDDLE_BOUND, 320, blockItems, releaseBlock, fillBlock);
			finalContainer.transform.parent.parent.GetComponent<UIScrollView>().onDragFinished = scrollControl.adjustView;
		}
		else
		{
			scrollControl.adjustContentCount(refreshSize);
		}
		scrollControl.adjustView();
    }

	/// <summary>
	/// Block cIndex is one sub-tree of the bracket: first-column matches 4*cIndex to 4*cIndex+3,
	/// second-column 2*cIndex and 2*cIndex+1, and third-column match cIndex. Example: block 1 shows
	/// matches 4-7, 2-3 and 1.
	/// </summary>
	void fillBlock(GameObject content, int cIndex)
	{
		content.name = "Block [" + cIndex + "]";
		content.SetActive(true);
		CompItemCup item = content.GetComponent<CompItemCup>();

        for (int x = 0; x < 4; x++)
			contentFill(item.blockA[x], 0, (cIndex * 4) + x);

		for (int x = 0; x < 2; x++)
			contentFill(item.blockB[x], 1, (cIndex * 2) + x);

		contentFill(item.blockC, 2, cIndex);

		item.transform.localPosition = new Vector3(0, cIndex * gapSize[2]);
	}

	/// <summary>
	/// count[xIndex] == 1 flags a column holding a single match. Empty club IDs get no button
	/// entry, and Add throws on a button still mapped, so a block is released before it is filled
	/// again.
	/// </summary>
	void contentFill(CompBlockCup block, int xIndex, int cIndex)
	{
		BaseCompetitionData.CupRecord record = compData.cupRecord[aRound + xIndex][cIndex];
		block.name = "Block [" + xIndex + "][" + cIndex + "]";
		block.setContent(compData, record, count[xIndex] == 1, getWinnerIndex(record));
		if (!string.IsNullOrEmpty(record.clubHome))
			clubButton.Add(block.button1, record.clubHome);
		if (!string.IsNullOrEmpty(record.clubAway))
			clubButton.Add(block.button2, record.clubAway);
	}

	/// <summary>
	/// Hides a pooled block and unmaps the buttons of all seven of its matches; cIndex is not read.
	/// </summary>
	void releaseBlock(GameObject content, int cIndex)
	{
		content.name = "Block Reserve";
		content.SetActive(false);
		CompItemCup item = content.GetComponent<CompItemCup>();

		for (int x = 0; x < 4; x++)
			contentRelease(item.blockA[x]);
		for (int x = 0; x < 2; x++)
			contentRelease(item.blockB[x]);

		contentRelease(item.blockC);
	}

	void contentRelease(CompBlockCup block)
	{
		clubButton.Remove(block.button1);
		clubButton.Remove(block.button2);
	}

	/// <summary>
	/// 0 for a home win and 1 for an away win; a level score falls back to penaltyWinner. Example:
	/// 2-2 with penaltyWinner 1 gives 1.
	/// </summary>
	int getWinnerIndex(BaseCompetitionData.CupRecord record)
	{
		if(record.scoreHome > record.scoreAway)
			return 0;
		else if(record.scoreHome < record.scoreAway)
			return 1;
		else
			return record.penaltyWinner;
	}
	#endregion

	/// <summary>
	/// Serves both standing rows and bracket buttons; buttons absent from clubButton do nothing.
	/// UIButton.current is cleared before the profile opens.
	/// </summary>
	public void showClub()
	{
		if (clubButton.ContainsKey(UIButton.current))
		{
			string clubID = clubButton[UIButton.current];
			UIButton.current = null;
			
			UtilGeneral.OpenClubProfile(clubID);
		}
	}
}
