/*
 * Coordinates the contract screen's submenus: the offer list, the negotiation and the summary.
 * When the current submenu changes, its actionName decides whether the footer shows an action
 * button, and its actionCallback names a method on this component that doAction runs by name. The
 * navigation methods first configure the target menu (summary type or offer), then activate its
 * SubMenuItem one level deeper than its predecessor and refresh the indicator. The sign methods
 * open a confirmation popup whose accept button calls into the negotiation menu.
 */
using UnityEngine;

public class ContractScreen : MonoBehaviour {
    // Public Attributes
    public ContractMenuOffer menuOffer;
    public ContractMenuNegotiation menuContract;
    public ContractMenuSummary menuSummary;
    public GeneralFooter footer;
    public GuidingArrow guideOffers;
    public GuidingArrow guideFooter;
    [HideInInspector]
    public SubMenuManager submenuManager;
    [HideInInspector]
    public SubMenuMain submenuMain;
    [HideInInspector]
    public SubMenuItem itemMain;

    // Private attributes
    private string actionCallbackName;

    void Start() {
        submenuManager = SubMenuManager.GetInstance();
        submenuMain = SubMenuMain.GetThis();

        submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);
        footer.setActionEvent(doAction);

        guideOffers.gameObject.SetActive(false);
        guideFooter.gameObject.SetActive(false);
    }

    public virtual void onSubmenuChange(SubMenuItem currSubmenu) {
        // A null submenu is ignored, and the footer keeps its current state.
        if (currSubmenu == null) return;
        if (string.IsNullOrEmpty(currSubmenu.actionName)) {
            actionCallbackName = null;
            footer.hideAction();
        } else {
            actionCallbackName = currSubmenu.actionCallback;
            footer.showActionLocalize(currSubmenu.actionName, currSubmenu.actionName2);
        }
    }

    public void doAction() {
        if (!string.IsNullOrEmpty(actionCallbackName)) {
            // Runs the stored method name through Invoke with no delay, so the name must match a
            // method on this component, such as doSignContractNewClub.
            Invoke(actionCallbackName, 0.0f);
        }
    }

    public void gotoSubmenu(SubMenuItem targetItem) {
        // The target is placed one level below the main item, for example main level 1 gives level
        // 2, and is linked back to it.
        targetItem.level = itemMain.level + 1;
        targetItem.prevSubMenu = itemMain;
        submenuManager.activeSubMenu(targetItem);
        submenuMain.adjustSubMenuIndicator();
    }

    public void gotoIndirectSummary() {
        menuSummary.setType(ContractMenuSummary.SCREEN_TYPE.TRANSFER_CLUB);
        SubMenuItem subMenuTarget = menuSummary.GetComponent<SubMenuItem>();
        gotoSubmenu(subMenuTarget);
    }

    public void gotoNegotiationFailed() {
        // Shows the rejected-raise summary; the failed-offer variant needs an offer and is reached
        // only through setOfferFailed in doOffer.
        menuSummary.setType(ContractMenuSummary.SCREEN_TYPE.RAISE_FAILED);
        SubMenuItem subMenuTarget = menuSummary.GetComponent<SubMenuItem>();
        gotoSubmenu(subMenuTarget);
    }

    public void gotoSalarySummary() {
        menuSummary.setType(ContractMenuSummary.SCREEN_TYPE.RAISE_SUCCESS);
        SubMenuItem subMenuTarget = menuSummary.GetComponent<SubMenuItem>();
        gotoSubmenu(subMenuTarget);
    }

    public void doOffer() {
        // Check if negotiation is still going or failed
        BaseClubContractOffer offer = menuOffer.getSelectedOffer();
        BaseUserSelf.UserNegotiation negotiation = null;
        // Only pro offers can have a negotiation; a null or amateur offer always leads to the
        // negotiation menu.
        if (offer != null && offer.type == "pro_clubid") {
            negotiation = UserSelf.GetInstance().getNegotiation(offer.clubID);
        }

        SubMenuItem subMenuTarget;
        // A negotiation with status "failed" goes to the summary; otherwise the offer opens in the
        // negotiation menu.
        if (negotiation != null && negotiation.status == "failed") {
            menuSummary.setOfferFailed(offer);
            subMenuTarget = menuSummary.GetComponent<SubMenuItem>();
        } else {
            menuContract.setOffer(offer);
            subMenuTarget = menuContract.GetComponent<SubMenuItem>();

            // Once this submenu is current, the footer's doAction calls doSignContractNewClub.
            subMenuTarget.actionCallback = "doSignContractNewClub";
            if (guideFooter != null && guideFooter.gameObject.activeSelf) {
                guideFooter.label.text = Localization.Get("0000 Guiding - Sign Contract Finalize");
            }
        }
        // The level is taken from the offer menu here, not from itemMain as in gotoSubmenu.
        subMenuTarget.prevSubMenu = menuOffer.GetComponent<SubMenuItem>();
        subMenuTarget.level = subMenuTarget.prevSubMenu.level + 1;
        submenuManager.activeSubMenu(subMenuTarget);
        submenuMain.adjustSubMenuIndicator();

    }

    public void doSignContractRaiseSalary() {
        // Cancel has a null callback, so only accepting signs the contract.
        GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
        popup.activateLayoutAcceptCancel(Localization.Get("1401 Confirm - Title"), Localization.Get("1401 Confirm - Info"),
            new EventDelegate.Callback(menuContract.doSignContractRaiseSalary), null);
        popup.setLayoutAcceptCancelBtnText(Localization.Get("0000 Confirmation - Yes"),
                                                        Localization.Get("0000 Confirmation - Cancel"));
    }

    public void doSignContractNewClub() {
        // The footer guide arrow is hidden once the user reaches the signing step.
        if (guideFooter != null && guideFooter.gameObject.activeSelf) {
            guideFooter.gameObject.SetActive(false);
        }
        GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
        popup.activateLayoutAcceptCancel(Localization.Get("1401 Confirm - Title"), Localization.Get("1401 Confirm - Info"),
            new EventDelegate.Callback(menuContract.doSignContractNewClub), null);
        popup.setLayoutAcceptCancelBtnText(Localization.Get("0000 Confirmation - Yes"),
                                                        Localization.Get("0000 Confirmation - Cancel"));
    }
}
