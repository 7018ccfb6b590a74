/*
 * Base for a help page. initialize finds the page's content widget and its background and border
 * sprites, then adds one button for each direct child entry in the help data. It grows the three
 * widgets to fit the buttons, and stretches any page shorter than 470 units to that minimum.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpContent : MonoBehaviour {
	private UIWidget contentContainer;
	private UISprite blockBackground;
	private UISprite blockBorder;

	public virtual void initialize (SubMenuMain main, SubMenuItem nextItem, int contentIndex)
    {
		contentContainer = transform.Find ("Scroll View").Find ("Container").Find ("Content").GetComponent<UIWidget>();
		blockBackground = contentContainer.transform.Find("Block Background").GetComponent <UISprite>();
		blockBorder = contentContainer.transform.Find("Block Border").GetComponent <UISprite>();

		List<HelpData> subMenus = HelpData.GetChildrens(contentIndex);
		
		if (subMenus.Count > 0) {
			// Buttons start just below the existing content, and each step moves 62 units down
			// first. For example, with a content height of 200 the first button sits at y = 50 -
			// 200 - 62 = -212.
			Vector3 position = new Vector3 (-20, 50 - (contentContainer.height), 0);
			foreach (HelpData data in subMenus) {
				position.y -= 62;
				ChangeHelpMenu changeMenu = UtilGeneral.ShowPrefab("00 Prefab/Block Content/Block Button Help", contentContainer.transform, position).GetComponent<ChangeHelpMenu>();
				changeMenu.changeToSubMenu = nextItem;
				changeMenu.subMenuMain = main;
				changeMenu.contentIndex = data.index;
				changeMenu.setLabel(data.name);
			}
			// Adds 62 per button plus a 40-unit margin, so three buttons add 226.
			int increaseHeight = subMenus.Count*62+40;
			contentContainer.height += increaseHeight;
            NGUITools.UpdateWidgetCollider(contentContainer.gameObject, true);
			blockBackground.height += increaseHeight;
			blockBorder.height += increaseHeight;
		}
		
		if(contentContainer.height < 470){
			contentContainer.height = 470;
            NGUITools.UpdateWidgetCollider(contentContainer.gameObject, true);
			blockBackground.height = 470;
			// Both branches take one unit off the border's height: here it is set to 469, and
			// below it is decremented by one.
			blockBorder.height = 469;
		} else {
			blockBorder.height -= 1;
		}
	}
	
}
