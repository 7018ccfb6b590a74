/*
 * Hosts the help popup with its own submenu manager. ShowHelp saves the current manager, installs
 * a fresh one and opens the popup prefab. closeHelp restores the saved manager, clears the
 * back-button override and discards the parsed help data. On each submenu change, the previous
 * page's content is disposed and the new one is generated. The level 1 page is the navigation
 * tree: it gets the view button and disables back, while deeper pages hide the view button and
 * enable back again. chainOpen turns a help data index into the stack of pages leading to it.
 */
using System.Collections.Generic;
using UnityEngine;


public class HelpPopup : MonoBehaviour {
	private static SubMenuManager PrevManager;

    public SubMenuMain subMenuMain;
	public UIButton  viewButton;
	public GameObject viewButtonObject;
	public BoxCollider backButtonCollider;
	public HelpMenu[] menu;
	public TextAsset helpTextData;

	[HideInInspector]
	public SubMenuManager submenuManager; 

	private string actionCallbackName;
    private HelpMenu currItem;

	public static void Reset()
	{
		PrevManager = null;
	}

    public static void ShowHelp()
    {
        PrevManager = SubMenuManager.GetInstance();
        SubMenuManager.ChangeInstance(new SubMenuManager());
        GameObject prefab = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup General - Help");
        prefab.SetActive (true);
    }

    /// <summary>
    /// True from ShowHelp until closeHelp or Reset, provided a manager existed when ShowHelp ran.
    /// </summary>
    public static bool HoldCheck
	{
		get{ return (PrevManager != null);}
	}

	void Awake ()
	{
        BackSubMenu.OverrideBackButton (new BackSubMenu.BackOverride(backAction));
		// Runs in Awake, so the help text is stored before Start activates the first page, which
		// reads HelpData.
		HelpData.SetTextData(helpTextData.text);
	}
	
	void Start ()
    {
		submenuManager = SubMenuManager.GetInstance ();
		submenuManager.setOnSubmenuChangeCallback(this, new SubMenuManager.OnSubmenuChange(onSubmenuChange));
		// -1 makes menu 0 load the navigation page instead of a help entry.
		menu [0].contentIndex = -1;
		int dataIdx = -1;

		if(dataIdx == -1)
        {
			submenuManager.activeSubMenu (menu [0].GetComponent<SubMenuItem> ());
			subMenuMain.adjustSubMenuIndicator ();
		}
        else
        {
			submenuManager.addSubMenu(menu [0].GetComponent<SubMenuItem> ());
			chainOpen(dataIdx);
		}
	}
	
	public void backAction()
    {
		closeHelp();
	}
	
	public void closeHelp()
    {
        GameObject.Destroy (subMenuMain.gameObject);
        BackSubMenu.OverrideBackButton(null);
		// Restores the manager saved by ShowHelp before clearing it, which makes HoldCheck false
		// again.
		SubMenuManager.ChangeInstance(PrevManager);
		PrevManager = null;
		gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
		HelpData.Dispose();
	}

	public void chainOpen(int dataIdx)
	{
		HelpData[] datas = HelpData.GetData ();
		List<HelpData> chain = new List<HelpData>();
		chain.Add (datas[dataIdx]);
		// Walks backwards and collects, for each shallower level, the nearest earlier entry. For
		// example, levels [1, 2, 3, 2, 3] with dataIdx 4 give the chain of entries 0, 3 and 4.
		int targetLevel = datas[dataIdx].level;
		int idx = dataIdx -1;
		while (targetLevel > 1) {
			if(datas[idx].level < targetLevel){
				chain.Insert (0, datas[idx]);
				targetLevel = datas[idx].level;
			}
			idx -= 1;
		}

		int i = 0;
		HelpData data;
		// menu is indexed by the entry's level, and menu[0] stays the navigation page. Ancestors
		// are only pushed with addSubMenu, and the last entry alone is activated.
		for(; i < chain.Count - 1; i++){
			data = chain[i];
			menu[data.level].contentIndex = data.index;
			menu[data.level].GetComponent<SubMenuItem>().subMenuName = data.title;
			submenuManager.addSubMenu(menu[data.level].GetComponent<SubMenuItem>());
		}

		data = chain[i];
		menu[data.level].contentIndex = data.index;
		menu[data.level].GetComponent<SubMenuItem>().subMenuName = data.title;
		submenuManager.activeSubMenu(menu[data.level].GetComponent<SubMenuItem>());
		subMenuMain.adjustSubMenuIndicator();

	}

	private void onSubmenuChange (SubMenuItem currSubmenu)
    {
        if (currItem != null)
        {
            currItem.disposeContent ();
        }
		// Whatever content is generated here becomes the page that the next change disposes.
		currItem = currSubmenu.GetComponent<HelpMenu>();
		HelpContent content = currItem.generateContent ();

		// Level 1 is the navigation page: back buttons are disabled and the view button is wired
		// to the freshly built tree.
		if (currSubmenu.level == 1) {
			foreach(UIButton btn in backButtonCollider.GetComponents<UIButton>()){
				btn.isEnabled = false;
			}
				
			viewButtonObject.SetActive (true);
			content.GetComponent<HelpNavigation>().initializeNavigation(this);
			content.GetComponent<HelpNavigation>().setViewButton(viewButton);
		} else {
			foreach(UIButton btn in backButtonCollider.GetComponents<UIButton>()){
				btn.isEnabled = true;
			}
			viewButtonObject.SetActive (false);
		}

        // Runs after every page change, so buttons in the newly generated content get sounds too.
        GetComponent<ButtonSFXAttacher>().attachButtonSound(gameObject);
	}
}
