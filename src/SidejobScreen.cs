/*
 * Holds the side-job menu and footer. On Start it caches the submenu manager and submenu main,
 * registers onSubmenuChange as the submenu change callback and hides the footer action.
 */
using UnityEngine;

public class SidejobScreen : MonoBehaviour
{
	public SidejobMenuMain menuMain;
	public GeneralFooter footer;
	
	[HideInInspector]
	public SubMenuManager submenuManager;
	[HideInInspector]
	public SubMenuMain subMenuMain;
	
	// Callback for the action button
	private string actionCallbackName = null;
	
	void Start()
	{
		submenuManager = SubMenuManager.GetInstance();
		subMenuMain = SubMenuMain.GetThis();
		
		submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);
		
		footer.hideAction();
	}
	
	public void onSubmenuChange(SubMenuItem currSubmenu)
	{
	}
}
