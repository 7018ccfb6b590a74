/*
 * Club screen that holds references to its submenus and popups. Other code can set the static
 * SubmenuNext to request a submenu when the screen starts; Start consumes the request and resets
 * it to SUBMENU_NONE. Reset clears it along with PrematchNotifView. Start also wires the footer
 * action to doAction, which submits the suggestion menu, and hands footer content 1 labels to the
 * number menu.
 */
using UnityEngine;

public class ClubScreen : ContractScreen {
	public const int SUBMENU_NONE = -1;
	public const int SUBMENU_FIXTURE = 0;
	public const int SUBMENU_JERSEY = 1;
	public static int SubmenuNext;
	
	public static string PrematchNotifView;
	
	public SubMenuExtend submenuExtendInfo;
	public UITextureSwitcher infoLogo;
	public UILabel infoName;
	
	public SubMenuExtend submenuExtendFormation;
	public UITextureSwitcher formationLogo;
	public UILabel formationName;
	
	public ClubMenuMain menuMain;
	public ClubMenuFixture menuFixture;
	public ClubMenuOffice menuOffice;
	
	public ClubMenuTrophy menuTrophy;
	
	public ClubMenuSuggest menuSuggest;
	
	public ClubMenuFormation menuFormation;
	
	public ClubMenuSeason menuSeason;
	public ClubMenuNumber menuNumber;
	
	public ClubPopupFormation popupFormation;
	public ClubPopupTooltip popupTooltip;
	
	public static void Reset() {
		SubmenuNext = SUBMENU_NONE;
		PrematchNotifView = string.Empty;
	}
	
	// Use this for initialization
	void Start () {
		submenuManager = SubMenuManager.GetInstance();
		submenuMain = SubMenuMain.GetThis();
		
		submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);
		
		BaseUser.UserClubDetail clubDetails = UserSelf.GetInstance().clubDetails;
		infoLogo.loadTexture(UtilClub.GetClubLogo(clubDetails.clubID));
		formationLogo.loadTexture(UtilClub.GetClubLogo(clubDetails.clubID));
		
		infoName.text = clubDetails.name;
		formationName.text = clubDetails.name;
		
		itemMain = menuMain.GetComponent<SubMenuItem>();
		
        footer.setActionEvent(doAction);
		// Both footer panels start hidden. The suggestion menu shows content 0 itself while
		// enabled.
		footer.getFooterContent(0).SetActive(false);
		footer.getFooterContent(1).SetActive(false);
		
		menuNumber.infoLabel = footer.getFooterContent(1).transform.Find("Container").Find("Label Change Notif").GetComponent<UILabel>();
		menuNumber.infoBGSprite = footer.getFooterContent(1).transform.Find("Container").Find("Block Background").GetComponent<UISprite>();
		
		// A local copy is switched on, and only SUBMENU_FIXTURE maps to a submenu. Any other
		// value, SUBMENU_JERSEY included, opens nothing but is still cleared.
		if (SubmenuNext != SUBMENU_NONE) {
            SubMenuItem submenu = null;
            int submenuNextLocal = SubmenuNext; 
			switch(submenuNextLocal) {
			case SUBMENU_FIXTURE:
				submenu = menuFixture.GetComponent<SubMenuItem>();
				break;
			}
			if (submenu != null) {
				submenuManager.activeSubMenu(submenu);
				submenuMain.adjustSubMenuIndicator();
			}
			SubmenuNext = SUBMENU_NONE;
		}
	}
	
	/// <summary>
	/// After the base handling, both extended submenus update their toggles for the new submenu.
	/// </summary>
	public override void onSubmenuChange(SubMenuItem currSubmenu) {
		base.onSubmenuChange(currSubmenu);
		submenuExtendFormation.adjustToggle(currSubmenu);
		submenuExtendInfo.adjustToggle(currSubmenu);
	}
	
	public void watchMatch() {
		menuFixture.watchMatch();
	}
	
	public void setShirtNumberSelf() {
		menuNumber.setShirtNumberSelf();
	}
	
	public void doSuggest() {
		menuSuggest.doSuggestClubFormationLineup();
	}
}
