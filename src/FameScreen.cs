/*
 * Hosts the fame submenus. At Start, the static SubmenuNext opens either the progression menu or
 * the leaderboard selection. viewLeaderboard binds the data before it activates the leaderboard
 * submenu, and that order matters because the leaderboard reads its data when enabled.
 */
using UnityEngine;

public class FameScreen : MonoBehaviour
{
	public const int SUBMENU_PROGRESS = 0;
	public const int SUBMENU_LEADERBOARD = 1;

	/// <summary>
	/// Chosen before the scene starts; Reset sets it back to the progression menu.
	/// </summary>
	public static int SubmenuNext;

	public FameMenuProgression menuProgress;
	public FameMenuSelection menuSelection;
	public FameMenuLeaderboard menuLeaderboard;

	public GeneralFooter footer;

	[HideInInspector]
	public SubMenuManager submenuManager;
	[HideInInspector]
	public SubMenuMain submenuMain;

	public static void Reset ()
	{
		SubmenuNext = SUBMENU_PROGRESS;
	}

	void Start ()
	{
		submenuManager = SubMenuManager.GetInstance();
		submenuMain = SubMenuMain.GetThis();

		submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange); // set callback
		footer.hideAction();

		SubMenuItem targetSubmenu = null;
		switch (SubmenuNext)
		{
			case SUBMENU_PROGRESS:
				targetSubmenu = menuProgress.GetComponent<SubMenuItem>();
				break;

			case SUBMENU_LEADERBOARD:
				// The leaderboard choice opens the selection menu, not a single leaderboard.
				targetSubmenu = menuSelection.GetComponent<SubMenuItem>();
				break;
		}

		if (targetSubmenu != null)
		{
			submenuManager.activeSubMenu(targetSubmenu);
			submenuMain.adjustSubMenuIndicator();
		}
	}

	public void onSubmenuChange (SubMenuItem currSubmenu)
	{
		// intentionally left blank
	}

	public void viewLeaderboard (BaseLeaderboardData leaderboard)
	{
		menuLeaderboard.setLeaderboard(leaderboard);
		submenuManager.activeSubMenu(menuLeaderboard.GetComponent<SubMenuItem>());
		submenuMain.adjustSubMenuIndicator();
	}
}
