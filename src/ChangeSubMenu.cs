using UnityEngine;

/// <summary>
/// Opens the sub-menu set in the Inspector and updates the breadcrumb.
/// </summary>
public class ChangeSubMenu : MonoBehaviour
{
	public SubMenuItem changeToSubMenu;

	public void Go()
	{
		SubMenuManager.GetInstance().activeSubMenu(changeToSubMenu);
		SubMenuMain.GetThis().adjustSubMenuIndicator();
	}
}
