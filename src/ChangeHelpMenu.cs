using UnityEngine;

/// <summary>
/// Help topic button: opens the next help slot on the topic given by contentIndex.
/// </summary>
public class ChangeHelpMenu : MonoBehaviour
{
	public UILabel label;

	[HideInInspector]
	public SubMenuItem changeToSubMenu;
	[HideInInspector]
	public SubMenuMain subMenuMain;
	[HideInInspector]
	public int contentIndex;

	public void setLabel(string text)
	{
		label.text = text;
	}

	/// <summary>
	/// Same steps as HelpPopup.chainOpen for its last entry: the slot takes the topic and title,
	/// then becomes the current sub-menu, which builds its page.
	/// </summary>
	public void OnClick()
	{
		changeToSubMenu.GetComponent<HelpMenu>().contentIndex = contentIndex;
		changeToSubMenu.subMenuName = HelpData.GetHelp(contentIndex).title;
		SubMenuManager.GetInstance().activeSubMenu(changeToSubMenu);
		subMenuMain.adjustSubMenuIndicator();
	}
}
