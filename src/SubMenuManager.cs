/*
 * Tracks the path of open submenus as a stack whose last entry is the current one, and toggles
 * their GameObjects as the path changes. activeSubMenu hides the current menu, shows the new one
 * and rebuilds the stack from the item's prevSubMenu chain. addSubMenu pushes without touching
 * visibility, and gotoSubMenuLevel pops back to a given depth. After activeSubMenu and
 * gotoSubMenuLevel, the registered listener is told the new current item.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubMenuManager
{
    public delegate void OnSubmenuChange(SubMenuItem currSubmenu);

    private static SubMenuManager Instance;

    private List<SubMenuItem> submenuList;

    private Component onChangeCaller;
    private OnSubmenuChange onChangeCallback;

    public SubMenuManager()
    {
        submenuList = new List<SubMenuItem>();
    }


    public static SubMenuManager GetInstance()
    {
        if( Instance == null )
        {
            Instance = new SubMenuManager();
        }
        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Lets another manager replace the singleton, so later GetInstance calls return that manager.
    /// </summary>
    public static void ChangeInstance( SubMenuManager manager )
    {
        Instance = manager;
    }


    public void setOnSubmenuChangeCallback( Component caller, OnSubmenuChange callback )
    {
        onChangeCaller = caller;
        onChangeCallback = callback;

        // A newly registered listener is sent the current submenu right away, if there is one,
        // instead of waiting for the next change.
        if( submenuList.Count > 0 )
        {
            onChangeCallback(submenuList[submenuList.Count-1]);
        }
    }

    private void setCurrentSubMenu( SubMenuItem item )
    {
        submenuList[submenuList.Count-1] = item;
    }

    private void pushSubMenu( SubMenuItem item )
    {
        submenuList.Add(item);
    }

    /// <summary>
    /// The recursion reaches the root before pushing, so the root ends up at index 0; for C whose
    /// prevSubMenu is B, whose prevSubMenu is A, the stack becomes A, B, C.
    /// </summary>
    private void pushRecursive( SubMenuItem item )
    {
        if( item.prevSubMenu != null )
        {
            pushRecursive( item.prevSubMenu );
        }
        pushSubMenu( item );
    }

    private SubMenuItem popSubMenu()
    {
        if( submenuList.Count == 0 )
        {
            return null;
        }

        SubMenuItem item = submenuList[submenuList.Count-1];
        submenuList.RemoveAt(submenuList.Count-1);
        return item;
    }

    public void clearSubMenu()
    {
        submenuList.Clear();
    }

    public List<SubMenuItem> getSubMenuList()
    {
        return submenuList;
    }

    private void activateObject( GameObject obj, bool forward )
    {
        obj.SetActive(true);
    }
    private void deactivateObject( GameObject obj, bool forward )
    {
        obj.SetActive(false);
    }

    public void deactiveCurrentSubmenu( bool forward )
    {
        SubMenuItem item = getCurrentSubMenu();
        if( item != null )
        {
            deactivateObject( item.gameObject, forward );
        }
    }

    public SubMenuItem getCurrentSubMenu()
    {
        if( submenuList.Count == 0 )
        {
            return null;
        }
        return submenuList[submenuList.Count-1];
    }
    
    public int getSubMenuLevel()
    {
        return submenuList.Count;
    }


    public void activeSubMenu( SubMenuItem item )
    {
        // Activating the menu that is already current does nothing, and the listener is not
        // called.
        if( item == getCurrentSubMenu() )
        {
            return;
        }

        deactiveCurrentSubmenu(true);
        activateObject( item.gameObject, true );

        // Clearing before the rebuild makes the stack reflect only the new item's ancestry, not
        // the route the user took to reach it.
        clearSubMenu();
        pushRecursive( item );

        if( onChangeCaller != null && onChangeCallback != null )
        {
            onChangeCallback(item);
        }
    }

    public void activeSubMenu( MonoBehaviour obj, SubMenuMain subMenuMain )
    {
        SubMenuItem sub = obj.GetComponent<SubMenuItem>();
        activeSubMenu(sub);
        subMenuMain.adjustSubMenuIndicator( sub.subMenuName );
    }

    public void addSubMenu( SubMenuItem item )
    {
        if( item == getCurrentSubMenu() )
        {
            return;
        }

        pushSubMenu( item );
    }

    public void gotoSubMenuLevel( int level )
    {
        int currLevel = getSubMenuLevel();
        if( currLevel > level )
        {
            deactiveCurrentSubmenu(false);
            
            // Level is a 1-based depth and must be at least 1; with stack A, B, C and level 1, C
            // is hidden, only A remains, and A is shown.
            SubMenuItem lastSubmenu = submenuList[level-1];
            
            submenuList.RemoveRange( level, submenuList.Count-level );
            activateObject( lastSubmenu.gameObject, false );
            
            if( onChangeCaller != null && onChangeCallback != null )
            {
                onChangeCallback(lastSubmenu);
            }
        }
    }
}
