/*
 * Coordinates the skill card screen. It links submenu changes to the footer's action button and
 * runs the action that the current submenu names. It checks card capacity before activation. It
 * also opens the level-up, evolve summary and add-materials submenus after resetting the main
 * menu's selection. Child menus and popups reach the footer, menus and popups through this
 * component's public fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillCardScreen : MonoBehaviour
{
    public SkillCardMainMenu mainMenu;
    public GeneralFooter footer;    
    public SkillCardSubMenuLevelUp menuLevelUp;
    public SkillCardSubmenuEvolveSummary menuEvolveSummary;
    public SkillCardSubmenuEvolveAddMaterials menuEvolveAddMaterials;
    public SkillCardMainMenuDetail detailMenu;
    public SkillCardPlaystyleMenu playstyleMenu;

    public SkillCardPopupConfirmation popupConfirmation;
    public SkillCardPopupResult popupResult;


    [HideInInspector]
    public SubMenuManager submenuManager;
    [HideInInspector]
    public SubMenuMain subMenuMain;

    private string actionCallbackName;

    private void Awake()
    {
        submenuManager = SubMenuManager.GetInstance();
        subMenuMain = SubMenuMain.GetThis();
        
        // The submenu callback and the footer action are wired once here. The footer info starts
        // hidden.
        submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);
        footer.setActionEvent(doAction);
        setFooterInfo(false);
    }

    public void setFooterInfo(bool enable)
    {
        footer.getFooterContent(0).SetActive(enable);
    }

    public void onSubmenuChange(SubMenuItem currSubmenu)
    {
        // A null submenu is ignored and the previous action name is kept. A submenu with no
        // actionCallback clears the name and hides the footer action.
        if (currSubmenu == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(currSubmenu.actionCallback))
        {
            actionCallbackName = null;
            footer.hideAction();
        }
        else
        {
            actionCallbackName = currSubmenu.actionCallback;
            footer.showActionLocalize(currSubmenu.actionName,currSubmenu.actionName2);
        }
    }

    public void doAction()
    {
        if (!string.IsNullOrEmpty(actionCallbackName))
        {
            // Invoke finds a method of this component by its name string. Any method named in a
            // submenu's actionCallback must therefore keep that exact name.
            Invoke(actionCallbackName, 0);
        }
    }

    private bool isCapacityValidForActivation()
    {
        // The check passes when the count is at most the limit. For example, 50 cards with a limit
        // of 50 pass, and 51 fail.
        if (UserSelf.GetInstance().userCards.Count <= UserSelf.GetInstance().maxCardQty)
        {
            return true;
        }
        return false;
    }

    void useSkillCard()
    {
        if (isCapacityValidForActivation())
        {
            mainMenu.useSkillCard();
        }
        else
        {
            popupConfirmation.showInvalidCapacityForActivation();
        }
    }

    void useSkillCardFromDetail()
    {
        // The main menu's sell state is reset before the capacity check, whichever way the check
        // goes.
        mainMenu.resetSell();
        if (isCapacityValidForActivation())
        {
            detailMenu.useSkillCard();
        }
        else
        {
            popupConfirmation.showInvalidCapacityForActivation();
        }
    }
        
    void confirmCardLevelUp()
	{
		Debug.Log("confirmCardLevelUp");
        menuLevelUp.showLevelUpConfirmation();
	}

    void confirmCardEvolve()
    {
        Debug.Log("confirmCardEvolve");
        menuEvolveSummary.showEvolveConfirmation();
    }
		
	void addMaterialsEvolve()
	{
		// The add-materials submenu's picks are copied into the summary before returning to
		// submenu level 2.
		menuEvolveSummary.setMaterialsCard(menuEvolveAddMaterials.getMaterials());
		submenuManager.gotoSubMenuLevel(2);
		subMenuMain.adjustSubMenuIndicator();
	}

    void sellCards()
    {
        popupConfirmation.showSell(mainMenu.getSellCards());
    }

    public void sellCardFromDetail()
    {
        popupConfirmation.showSell(detailMenu.getSelectedCard());
    }

    public void moreCards()
    {
        ChangeScene.Go("0601 Lottery Screen");
    }

    public void showMenuLevelUpCard(BaseUserSelf.UserCard targetCard)
    {
        // Check material availablitity
        List<BaseUserSelf.UserCard> userCards = UserSelf.GetInstance().userCards;

        // Level-up needs at least one card other than the target (compared by uidx) whose
        // availTime is not in the future. If there is none, an error popup is shown.
        int cUnix = UtilTime.GetCurrentTimestamp();
        bool isMaterial = false;
        for (int i = 0; i < userCards.Count; i++)
        {
            // This uses the same filter that SkillCardSubMenuLevelUp.adjustInitial applies to its
            // inventory, so the check matches what that list offers.
            if (userCards[i].availTime > cUnix || targetCard.uidx == userCards[i].uidx) continue;
            
            // Exist!
            isMaterial = true;
            break;
        }

        if (isMaterial)
        {
            mainMenu.resetSelected();
            mainMenu.resetSell();
            menuLevelUp.clearMaterials();
            // The target is set before activeSubMenu, so it is in place if activation triggers the
            // submenu's OnEnable refresh.
            menuLevelUp.setTargetCard(targetCard);

            SubMenuItem subMenu = menuLevelUp.GetComponent<SubMenuItem>();
            submenuManager.activeSubMenu(subMenu);
            subMenuMain.adjustSubMenuIndicator();
        }
        else
        {
            GeneralPopup.ShowErrorLocalize("0000 Error - Title", "0801 Error - No Material", "0000 Confirmation - OK");
        }        
    }

    public void showMenuEvolveCardSummary(BaseUserSelf.UserCard targetCard)
    {
        // The evolve path does no material check. It clears the materials of both evolve submenus
        // before setting the main card.
        mainMenu.resetSelected();
        mainMenu.resetSell();
        menuEvolveSummary.clearMaterials();
        menuEvolveAddMaterials.clearMaterials();


        menuEvolveSummary.setMainCardData(targetCard);

        SubMenuItem subMenu = menuEvolveSummary.GetComponent<SubMenuItem>();
        submenuManager.activeSubMenu(subMenu);
        subMenuMain.adjustSubMenuIndicator();
    }

	public void showAddMaterialsEvolve(BaseUserSelf.UserCard mainCardData, BaseSystemCard nextCardData, List<BaseUserSelf.UserCard> arrMaterials)
	{
		menuEvolveAddMaterials.setData(mainCardData, nextCardData, arrMaterials);
		
		SubMenuItem subMenu = menuEvolveAddMaterials.GetComponent<SubMenuItem>();
		submenuManager.activeSubMenu(subMenu);
		subMenuMain.adjustSubMenuIndicator();
	}
}
