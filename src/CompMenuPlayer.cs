/*
 * Shows the leading players of the competition selected on the screen, one tab per stat category.
 * Enabling it sets the sub menu name, switches every tab toggle off and then turns the first one
 * on, and asks the screen to set the player prizes. When a tab is on, toggleCategory records its
 * category and refresh reads the matching standings from the selected competition data. refresh
 * reuses or clones rows and maps each row's button to a user ID. showUser uses that map to open
 * the clicked player's profile.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompMenuPlayer : MonoBehaviour
{
	/// <summary>
	/// The order matters: an entry's index is its tab toggle index, the category number that
	/// refresh checks for the rating format, and the prize row index returned by
	/// CompetitionPopup.getTopIndex.
	/// </summary>
	public static readonly string[] TAB_CATEGORY = new string[]{	"scorer",
																"assist",
																"clean_sheet",
																"tackle",
																"mom",
																"rating"};

	public CompetitionScreen screen;
	public Transform standingContainer;
	public List<CompItemPlayer> standingItemList;
	public UIToggle[] tabToggle;
	public UILabel titleLabel;

	private string viewTab;
	private int currentCategory;
	/// <summary>
	/// Rebuilt by every refresh so that each filled row's button maps to the user ID shown on it;
	/// showUser reads it.
	/// </summary>
	private Dictionary<UIButton, string> playerButton;
	
	
	
	private void OnEnable()
	{
		this.GetComponent<SubMenuItem>().subMenuName = screen.compName;
		resetToggle();
		tabToggle[0].value = true;

		screen.setPlayerPrize();
	}
	
	//----------------------------------------------//
	// UI CONTROL
	
	public void resetToggle()
	{
		// optionCanBeNone is turned on first so that every toggle in the group can be switched
		// off, then turned off again. The loops expect at least six toggles, one per category.
		for(int i = 0; i < 6; i++)
		{
			tabToggle[i].optionCanBeNone = true;
			tabToggle[i].value = false;
		}
		
		for(int i = 0; i < 6; i++)
		{
			tabToggle[i].optionCanBeNone = false;
		}
	}
	
	public void toggleCategory()
	{
		for(int i = 0; i < 6; i++)
		{
			// The first toggle found on wins, and its index sets both the category key and
			// currentCategory.
			if(tabToggle[i].value)
			{
				viewTab = TAB_CATEGORY[i];
				currentCategory = i;
				refresh();
				break;
			}
		}
	}

	private void refresh()
	{
		titleLabel.text = Localization.Get("1201 Top Title - " + TAB_CATEGORY[currentCategory]);

		BaseCompetitionData selectedComp = screen.getSelectedCompData();
		BaseCompetitionData.PlayerStanding[] standingList = null;
		// A category with no entry gives an empty list, so every row ends up hidden.
		if(selectedComp.playerStanding.ContainsKey(viewTab))
		{
			standingList = selectedComp.playerStanding[viewTab];
		}
		else
		{
			standingList = new BaseCompetitionData.PlayerStanding[0];
		}
		
		// CLONE ITEM IF NECESSARY
		int index = standingItemList.Count;
		// standingItemList[0] is the template, so the list must start with at least one item. The
		// list only grows: 3 items and 5 standings clone 2 more.
		for(; index < standingList.Length; index++)
		{
			CompItemPlayer newItem;
			newItem = UtilGeneral.ShowPrefab(standingItemList[0].gameObject, standingContainer).GetComponent<CompItemPlayer>();
			standingItemList.Add(newItem);
		}
		
		playerButton = new Dictionary<UIButton, string>();
		
		// SET ITEM INFO
		index = 0;
		for(; index < standingList.Length; index++)
		{
			// Rows stack 50 units apart, so row 2 sits at y = -100.
			standingItemList[index].transform.localPosition = new Vector3(0f, index * -50f, 0f);
			
			// RANK
			standingItemList[index].positionLabel.text = UtilTextFormat.FormatNumber(standingList[index].rank);
			
			// CLUB
			standingItemList[index].clubNameLabel.text = standingList[index].club;
			
			// CHANGED RANK
			if(standingList[index].rank < standingList[index].lastRank)
			{
				// A lower rank number than lastRank is an improvement, so the icon keeps its
				// normal scale. A worse rank flips it vertically with a y scale of -1.
				standingItemList[index].standingIconBlock.SetActive(true);
				standingItemList[index].standingIconBlock.transform.localScale = Vector3.one;
			}
			else if(standingList[index].rank > standingList[index].lastRank)
			{
				standingItemList[index].standingIconBlock.SetActive(true);
				standingItemList[index].standingIconBlock.transform.localScale = new Vector3(1f, -1f, 1f);
			}
			else
			{
				standingItemList[index].standingIconBlock.SetActive(false);
			}
			
			// PLAYER
			if(standingList[index].name.Equals(" "))
			{
				// A name of a single space stands for no name, so the user ID is shown instead.
				standingItemList[index].playerNameLabel.text = standingList[index].userID;
			}
			else
			{
				standingItemList[index].playerNameLabel.text = standingList[index].name;
			}
			
			// VALUE
			string valueText = UtilTextFormat.FormatNumber(standingList[index].value, "n0");
			// Category 5 is rating, which keeps one decimal place. Every other category is a whole
			// count.
			if(currentCategory == 5)
				valueText = UtilTextFormat.FormatNumber(standingList[index].value, "n1");
			standingItemList[index].pointLabel.text = valueText;
			
			// FIRST RANK?
			if(standingList[index].rank == 1)
			{
				standingItemList[index].statusLabel.text = Localization.Get("1201 Top Player - Status");
				standingItemList[index].markerBlock.SetActive(true);
			}
			else
			{
				standingItemList[index].markerBlock.SetActive(false);
			}
			
			// SHOW ACTIVE
			standingItemList[index].gameObject.SetActive(true);
			
			playerButton.Add(standingItemList[index].GetComponent<UIButton>(), standingList[index].userID);
		}
		
		// HIDE UNUSED ITEM
		for(; index < standingItemList.Count; index++)
		{
			standingItemList[index].gameObject.SetActive(false);
		}
	}
	
	public void showUser()
	{
		// UIButton.current is the button that fired the click, and it is cleared after the lookup.
		// Only buttons of rows filled by the last refresh are keys in playerButton.
		string playerUserID = playerButton[UIButton.current];
		UIButton.current = null;
		UserDataGetter.GetInstance().viewOtherProfile(playerUserID);
	}
}
