/*
 * Main submenu bar that shows one indicator toggle per level in SubMenuManager's list, with the
 * deepest one on. Awake clears the manager and activates mainSubMenu as the root, and OnDestroy
 * clears the manager again. adjustSubMenu turns the selected indicator back into a level, asks the
 * manager to go to that level, and then redraws.
 */
using UnityEngine;
using System.Collections.Generic;


public class SubMenuMain : MonoBehaviour 
{
    public UIToggle[] subMenuIndicator;
	public UILabel[] subMenuActiveLabel;
	public UILabel[] subMenuNonactiveLabel;
	
	public SubMenuItem mainSubMenu;

	private SubMenuManager submenuManager;
	private int subMenuCount;

	[ContextMenu("InitFind")]
	public void InitFind()
	{
		subMenuActiveLabel = new UILabel[subMenuIndicator.Length];
		subMenuNonactiveLabel = new UILabel[subMenuIndicator.Length];
		for ( int x = 0 ; x < subMenuIndicator.Length ; x++ )
		{
			subMenuActiveLabel[x] = subMenuIndicator[x].transform.Find("Background Active").Find("Label Button Title 2").GetComponent<UILabel>();
			subMenuNonactiveLabel[x] = subMenuIndicator[x].transform.Find("Background Non Active").Find("Label Button Title 1").GetComponent<UILabel>();
		}
	}

	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		foreach (UILabel label in subMenuActiveLabel)
			label.registerToUtilLocalizer(false);
		foreach (UILabel label in subMenuNonactiveLabel)
			label.registerToUtilLocalizer(false);
	}

    // Use this for initialization
	void Awake()
    {
		submenuManager = SubMenuManager.GetInstance();
		submenuManager.clearSubMenu();
		if ( mainSubMenu != null )
		{
			submenuManager.activeSubMenu(mainSubMenu);
			adjustSubMenuIndicator(mainSubMenu.subMenuName);
		}
	}
	
	void OnDestroy()
	{
		submenuManager.clearSubMenu();
	}
	
	public void adjustSubMenuIndicator()
	{
		adjustSubMenuIndicator(null);
	}
	
	public void adjustSubMenuIndicator(string title)
	{
		List<SubMenuItem> subMenuItems = submenuManager.getSubMenuList();
		
		subMenuCount = subMenuItems.Count;
		
		for ( int x = 0; x < subMenuIndicator.Length ; x++ )
		{
			subMenuIndicator[x].value = false;
			
			// With 5 indicators and 3 items, indicators 0 to 2 are shown with 2 on, and indicators
			// 3 and 4 are hidden.
			if ( x <= subMenuCount - 1 )
			{
				subMenuIndicator[x].gameObject.SetActive(true);
				if ( x == subMenuCount - 1 )
				{
					subMenuIndicator[x].value = true;
				}

				
				string t = subMenuItems[x].subMenuName;
				// A name that exists as a localization key is translated. An empty result leaves
				// the labels' previous text in place.
				if ( Localization.Exists(t) )
				{
					t = Localization.Get(t);
				}
				if ( !string.IsNullOrEmpty(t) )
				{
					subMenuNonactiveLabel[x].text = t;
					subMenuActiveLabel[x].text = t;
				}
			}
			else
			{
				subMenuIndicator[x].gameObject.SetActive(false);
			}
		}
	}
	
	public void adjustSubMenu()
	{
		// The first indicator that is on gives the level: index 1 leads to gotoSubMenuLevel(2). If
		// none is on, subMenuCount keeps its value from the last redraw.
		for ( int x = 0 ; x < subMenuIndicator.Length ; x++ )
		{
			if ( subMenuIndicator[x].value )
			{
				subMenuCount = x;
				break;
			}
		}
		
		submenuManager.gotoSubMenuLevel(subMenuCount + 1);
		
		adjustSubMenuIndicator();
	}
	
	public static SubMenuMain GetThis()
	{
		// Returns the first active SubMenuMain found in the scene, or null if there is none.
		return FindObjectOfType<SubMenuMain>();
	}
}
