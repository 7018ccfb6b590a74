/*
 * Links the submenu system to the footer's action button. Each submenu change stores or clears a
 * method name, and pressing the action invokes that method by name on this component.
 */
using UnityEngine;

public class GoodsScreen : MonoBehaviour {

	public GoodsMenuMain menuMain;
	public GoodsPopupLevel2 popupLevel2;
	public GeneralFooter footer;
	
	[HideInInspector] public SubMenuManager submenuManager;
	[HideInInspector] public SubMenuMain subMenuMain;	
	/// <summary>
	/// Injury snapshot that the result popup reads when it shows a recover consumable.
	/// </summary>
	[HideInInspector] public BaseUser.UserInjury injuryBefore = null;
	
	private string actionCallbackName = null;
	
	void Start() {
		submenuManager = SubMenuManager.GetInstance();
		subMenuMain = SubMenuMain.GetThis();
		
		submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);
		footer.setActionEvent(doAction);
	}
	
	public void onSubmenuChange(SubMenuItem currSubmenu) {
		if (currSubmenu == null) {
			return;
		}
	
		if (string.IsNullOrEmpty(currSubmenu.actionName)) {
			// An empty action name clears the stored callback even if the submenu names one, so
			// doAction then does nothing.
			actionCallbackName = null;
			footer.hideAction();
		} else {
			actionCallbackName = currSubmenu.actionCallback;
			footer.showActionLocalize(currSubmenu.actionName, currSubmenu.actionName2);
		}
	}
	
	public void doAction() {
		if (!string.IsNullOrEmpty(actionCallbackName)) {
			// Invoke looks the method up by name on this object, so the submenu's callback must
			// name a method of GoodsScreen.
			this.Invoke(actionCallbackName, 0f);
		}
	}
}
