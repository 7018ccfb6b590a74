/*
 * Secondary navigation bar whose toggles map by index to submenu items. navigate runs from a
 * toggle change, where UIToggle.current is set. It finds that toggle's index and asks
 * SubMenuManager to activate the matching item, taken from items or from the lookup set by
 * customInitialize. adjustToggle syncs the bar to a given submenu without navigating, and hides
 * the bar when the submenu is not in its map.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubMenuExtend : MonoBehaviour
{
	
	public delegate MonoBehaviour GetSubmenuItem(int index);
	
	public UIToggle[] navToggle;
	public SubMenuItem[] items;
	private bool holdNavigate;
	
	private Dictionary<SubMenuItem, int> objectNavigation;
	private GetSubmenuItem getItemFunc;
	
	private SubMenuManager subMenuManager;
	private SubMenuMain subMenuMain;
	
	private bool isInit;

    // Use this for initialization
	void Awake()
	{
		initialize();
	}
	
	private void initialize()
	{
		if ( !isInit )
		{
			// Navigation starts on hold, so toggle events before the first adjustToggle do
			// nothing.
			holdNavigate = true;
			
			objectNavigation = new Dictionary<SubMenuItem, int>();
			
			if ( items.Length > 0 )
			{
				for ( int x = 0 ; x < items.Length ; x++ )
				{
					// Dictionary.Add throws if the same item appears twice in items.
					objectNavigation.Add(items[x],x);
				}
			}
			
			subMenuManager = SubMenuManager.GetInstance();
			subMenuMain = SubMenuMain.GetThis();
			
			isInit = true;
		}
	}
	
	public void customInitialize(Dictionary<SubMenuItem, int> customMenu, GetSubmenuItem customFunction)
	{
		// initialize runs first so the manager references exist; the custom map then replaces the
		// built one, and its values must be valid navToggle indices.
		initialize();
		
		objectNavigation = customMenu;
		getItemFunc = customFunction;
	}
	
	public void navigate()
	{
		// Only the toggle being switched on navigates; the one switching off in the same change is
		// ignored.
		if ( !holdNavigate && UIToggle.current.value )
		{
			int navIndex = -1;
			
			for ( int x = 0 ; x < navToggle.Length ; x++ )
			{
				if ( navToggle[x] == UIToggle.current )
				{
					navIndex = x;
					break;
				}
			}
			
			if ( navIndex != -1 )
			{
				MonoBehaviour navItem = null;
				if ( getItemFunc == null )
				{
					navItem = items[navIndex];
				}
				else
				{
					navItem = getItemFunc(navIndex);
				}
				
				subMenuManager.activeSubMenu(navItem,subMenuMain);
			}
			else
			{
				Debug.LogError("Invalid Navigation Index");
			}
		}
	}
	
	public void adjustToggle(SubMenuItem currSubmenu)
	{
		initialize();
		
		if ( objectNavigation.ContainsKey(currSubmenu) )
		{
			// The hold keeps these programmatic value changes from calling navigate.
			holdNavigate = true;
			gameObject.SetActive(true);
			for ( int x = 0 ; x < navToggle.Length ; x++ )
			{
				navToggle[x].instantTween = true;
				// Allowing none lets every toggle go off before the mapped one is set; with a map
				// of {A:0, B:1}, adjustToggle(B) leaves only toggle 1 on, and then a none state is
				// disallowed again.
				navToggle[x].optionCanBeNone = true;
				navToggle[x].value = false;
			}
			navToggle[objectNavigation[currSubmenu]].value = true;
			for ( int x = 0 ; x < navToggle.Length ; x++ )
			{
				navToggle[x].optionCanBeNone = false;
			}
			holdNavigate = false;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
