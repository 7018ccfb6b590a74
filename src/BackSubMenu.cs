/*
 * Handles the Escape key for the menus through one static instance. A press runs the custom
 * override if one is set. Otherwise it uses the newest still-visible UtilBack button on a stack.
 * Failing that, it steps the submenu level down, goes to the previous scene or shows the quit
 * confirmation popup. The static helpers do nothing until an instance has registered itself in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackSubMenu : MonoBehaviour
{
    [HideInInspector]
    public List<UtilBack> backStack;
    /// <summary>
    /// Set only when Awake finds a single BackSubMenu; the static helpers silently do nothing while
    /// it is null, and Reset clears it.
    /// </summary>
    private static BackSubMenu Instance;
    private SubMenuManager submenuManager;
    private SubMenuMain subMenuMain;
    private SceneManager sceneManager;
    private bool isActive;
    [HideInInspector]
    public BackSubMenu.BackOverride backCustom;

    public static void Reset()
    {
        BackSubMenu.Instance = null;
    }

    public static void AddBackStack(UtilBack btn)
    {
        if (BackSubMenu.Instance == null)
            return;
        BackSubMenu.Instance.backStack.Add(btn);
    }

    public static void RemoveBackStack(UtilBack btn)
    {
        if (BackSubMenu.Instance == null)
            return;
        BackSubMenu.Instance.backStack.Remove(btn);
    }

    public static void OverrideBackButton(BackSubMenu.BackOverride func)
    {
        if (BackSubMenu.Instance == null)
            return;
        BackSubMenu.Instance.backCustom = func;
    }

    public static BackSubMenu GetInstance()
    {
        return BackSubMenu.Instance;
    }

    private void Awake()
    {
        // FindObjectsOfType counts this object too, so a second copy stays inactive, leaves
        // Instance on the earlier one and never creates its own stack.
        if (UnityEngine.Object.FindObjectsOfType<BackSubMenu>().Length > 1)
            this.isActive = false;
        else
        {
            BackSubMenu.Instance = this;
            this.isActive = true;
            this.backStack = new List<UtilBack>();
        }
    }

    private void Start()
    {
        this.submenuManager = SubMenuManager.GetInstance();
        this.subMenuMain = SubMenuMain.GetThis();
        this.sceneManager = SceneManager.GetInstance();
    }

    public void Update()
    {
        // Escape is ignored while the request data is not ready or a scene transition object is
        // visible.
        if (this.isActive && Input.GetKeyDown(KeyCode.Escape) && ActionRequest.GetInstance().isRequestDataReady() && (this.sceneManager.transition == null || !this.sceneManager.transition.gameObject.activeSelf))
            this.Go();
    }

    private bool checkButton(UtilBack button)
    {
        if (button.gameObject != null)
            return NGUITools.GetActive(button.gameObject);
        return false;
    }

    public void Go()
    {
        // A custom override replaces all stack and submenu handling while it is set.
        if (this.backCustom != null)
            this.backCustom();
        else
            this.backStackCheck();
    }

    /// <summary>
    /// Discards hidden buttons from the top down; with [A visible, B hidden], B is removed and A is
    /// used. A stopBack button stays on the stack and swallows the press (true); any other is
    /// popped and executed (true). False means no usable button was left.
    /// </summary>
    public bool processBackstack()
    {
        if (this.backStack.Count > 0)
        {
            int index = this.backStack.Count - 1;
            UtilBack button = this.backStack[index];
            while (this.backStack.Count > 0 && !this.checkButton(button))
            {
                this.backStack.Remove(button);
                if (this.backStack.Count == 0)
                    return false;
                button = this.backStack[--index];
            }
            if (!button.stopBack)
            {
                this.backStack.Remove(button);
                if (this.checkButton(button))
                {
                    button.execute();
                    return true;
                }
            }
            else
                return true;
        }
        return false;
    }

    public void backStackCheck()
    {
        if (this.processBackstack())
            return;
        this.submenuBack();
    }

    private void submenuBack()
    {
        if (SubMenuMain.GetThis() == null)
        {
            this.Quit();
        }
        else
        {
            // With level 3 a press goes to level 2; at level 1 or below it leaves the scene or,
            // with no previous scene, asks to quit.
            int subMenuLevel = this.submenuManager.getSubMenuLevel();
            if (subMenuLevel > 1)
            {
                this.submenuManager.gotoSubMenuLevel(subMenuLevel - 1);
                this.subMenuMain.adjustSubMenuIndicator();
            }
            else
            {
                if (this.sceneManager.gotoPreviousScene())
                    return;
                this.Quit();
            }
        }
    }

    public void Quit()
    {
        UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation Quit");
    }

    public delegate void BackOverride();
}
