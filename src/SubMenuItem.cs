/*
 * A node in a submenu hierarchy: level and prevSubMenu link it to its parent, and the text fields
 * name it and its actions. CopyItem transfers only the name and action strings, not the level or
 * parent, and does nothing when either object lacks the component.
 */
using UnityEngine;

public class SubMenuItem : MonoBehaviour 
{
	public int level;
	public SubMenuItem prevSubMenu;
	public string subMenuName;
	public string actionName;
	public string actionName2;
	public string actionCallback;

	private UIPanel itemPanel;

	public static void CopyItem(GameObject dest, GameObject src)
	{
		CopyItem(dest.GetComponent<SubMenuItem>(), src.GetComponent<SubMenuItem>());
	}

	public static void CopyItem(SubMenuItem dest, SubMenuItem src)
	{
		if(dest != null && src != null)
		{
			dest.subMenuName = src.subMenuName;
			dest.actionName = src.actionName;
			dest.actionName2 = src.actionName2;
			dest.actionCallback = src.actionCallback;
		}
	}

	void Awake()
	{
		UIPlayTween tween =  GetComponent<UIPlayTween>();
		if ( tween != null )
		{
			// resetOnPlay makes the item's tween restart from its beginning on each play.
			tween.resetOnPlay = true;
		}
	}
	
	public void refreshPanel()
	{
		if ( itemPanel == null )
		{
			Transform parent = transform;
			// Walks up from this object until a UIPanel is found, then caches it so later
			// refreshes skip the search.
			while ( itemPanel == null )
			{
				itemPanel = parent.GetComponent<UIPanel>();
				parent = parent.parent;
			}
		}
		itemPanel.Refresh();
	}
}
