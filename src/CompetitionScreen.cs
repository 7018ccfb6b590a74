using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Competition screen hosting the competition list and, for the chosen competition, the table or
/// cup bracket, the fixtures and the player rankings as tabs.
/// </summary>
public class CompetitionScreen : MonoBehaviour
{
	public CompMenuMain menuMain;
	public CompMenuStanding menuStanding;
	public CompMenuCup menuCup;
	public CompMenuFixtures menuFixtures;
	public CompMenuPlayer menuPlayer;
	public CompetitionPopup popup;
	public SubMenuExtend submenuExtend;
	public UIButton buttonPrize;
	public GeneralFooter footer;

	[HideInInspector]
	public string compName;
	[HideInInspector]
	public SubMenuManager submenuManager;
	[HideInInspector]
	public SubMenuMain submenuMain;

	private string selectedCompID;
	private string actionCallbackName;

	void Start()
	{
		submenuManager = SubMenuManager.GetInstance();
		submenuMain = SubMenuMain.GetThis();

		// The first tab shows the table for a league and the bracket for a cup, so both map to tab
		// 0 and the item is picked from the selected competition.
		Dictionary<SubMenuItem, int> tabs = new Dictionary<SubMenuItem, int>();
		tabs.Add(menuStanding.GetComponent<SubMenuItem>(), 0);
		tabs.Add(menuCup.GetComponent<SubMenuItem>(), 0);
		tabs.Add(menuFixtures.GetComponent<SubMenuItem>(), 1);
		tabs.Add(menuPlayer.GetComponent<SubMenuItem>(), 2);
		submenuExtend.customInitialize(tabs, getTabItem);

		submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);
		footer.setActionEvent(doAction);
	}

	private MonoBehaviour getTabItem(int index)
	{
		switch (index)
		{
		case 0:
			if (getSelectedCompData().compType.Equals("CUP"))
				return menuCup;
			return menuStanding;
		case 1:
			return menuFixtures;
		default:
			return menuPlayer;
		}
	}

	public void onSubmenuChange(SubMenuItem currSubmenu)
	{
		if (currSubmenu == null) return;
		submenuExtend.adjustToggle(currSubmenu);
		if (string.IsNullOrEmpty(currSubmenu.actionName)) {
			actionCallbackName = null;
			footer.hideAction();
		} else {
			actionCallbackName = currSubmenu.actionCallback;
			footer.showActionLocalize(currSubmenu.actionName, currSubmenu.actionName2);
		}
	}

	public void doAction()
	{
		if (!string.IsNullOrEmpty(actionCallbackName))
			Invoke(actionCallbackName, 0f);
	}

	public void watchMatch()
	{
		menuFixtures.watchMatch();
	}

	public BaseCompetitionData getSelectedCompData()
	{
		return CompFixtureGetter.GetInstance().getCompDataByCompID(selectedCompID);
	}

	/// <summary>
	/// Opens the first tab of the competition; every tab sits one level below the competition
	/// list.
	/// </summary>
	public void viewFixture(string compID)
	{
		selectedCompID = compID;
		compName = getSelectedCompData().name;

		SubMenuItem itemMain = menuMain.GetComponent<SubMenuItem>();
		foreach (MonoBehaviour menu in new MonoBehaviour[] { menuStanding, menuCup, menuFixtures, menuPlayer })
		{
			SubMenuItem item = menu.GetComponent<SubMenuItem>();
			item.prevSubMenu = itemMain;
			item.level = itemMain.level + 1;
		}
		submenuManager.activeSubMenu(getTabItem(0), submenuMain);
	}

	public void setCompPrize()
	{
		EventDelegate.Set(buttonPrize.onClick, popup.showCompetitionPrize);
	}

	public void setPlayerPrize()
	{
		EventDelegate.Set(buttonPrize.onClick, popup.showIndividualPrize);
	}
}
