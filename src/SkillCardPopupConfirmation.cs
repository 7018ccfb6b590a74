/*
 * Routes the skill card screen's confirmation, sell, capacity, slot-expansion and progress popups
 * through one multi-popup controller. Awake hands each child popup to the base class, and the show
 * methods then open one of them by its GameObject. The controller shares the screen's footer: it
 * focuses the footer's first currency slot while a spend or sell popup is open, and clears that
 * focus in hideImmediate. The two progression methods return the side popup's onComplete. Callers
 * pass it to a server request, so the progress popup is told when the request answers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillCardPopupConfirmation : BaseMultiPopupControl
{
	public SkillCardScreen screen;

    public SkillCardPopupConfirmationDetail popupEvolve;
    public SkillCardPopupConfirmationDetail popupLevelup;
    public SkillCardPopupSell popupSell;
    public SkillCardPopupInvalidCapacity popupInvalidCapacity;
    public SkillCardPopupConfirmExpand popupConfirmExpand;
    public SkillCardPopupExpandSucess popupExpandSuccess;

    public GeneralPopupSideProgress popupLevelupProgression;
    public GeneralPopupSideProgress popupEvolveProgression;

    /*
     * Popupcontrols method
     */
    private void Awake()
    {
        // All eight popup fields are read here through .gameObject, so each must be assigned
        // before Awake runs.
        registerPopup(popupEvolve.gameObject);
        registerPopup(popupLevelup.gameObject);
        registerPopup(popupSell.gameObject);
        registerPopup(popupInvalidCapacity.gameObject);
        registerPopup(popupConfirmExpand.gameObject);
        registerPopup(popupExpandSuccess.gameObject);
        registerPopup(popupLevelupProgression.gameObject);
        registerPopup(popupEvolveProgression.gameObject);        
    }

    /// <summary>
    /// The caller's onFinish is given to the side popup. Its onComplete is returned for the caller
    /// to use as the request callback.
    /// </summary>
    public ActionRequest.RequestCallback showLevelupProgression(ActionRequest.RequestCallback onFinish)
    {
        show(popupLevelupProgression.gameObject);
        popupLevelupProgression.showSidePopup(onFinish);
        return popupLevelupProgression.onComplete;
    }

    public ActionRequest.RequestCallback showEvolveProgression(ActionRequest.RequestCallback onFinish)
    {
        show(popupEvolveProgression.gameObject);
        popupEvolveProgression.showSidePopup(onFinish);
        return popupEvolveProgression.onComplete;
    }

    public void showEvolve(BaseUserSelf.UserCard card, PopupConfirmation.AcceptCallback callback)
    {
        screen.footer.getFooterCurrency(0).setFocus(true);

        show(popupEvolve.gameObject);
        // hide is passed as the finish callback, so when the detail popup finishes it closes
        // through this controller.
        popupEvolve.show(card, callback, hide);        
    }

    public void showLevelup(BaseUserSelf.UserCard card, PopupConfirmation.AcceptCallback callback)
    {
        screen.footer.getFooterCurrency(0).setFocus(true);

        show(popupLevelup.gameObject);
        popupLevelup.show(card, callback, hide);
    }

    public void showSell(BaseUserSelf.UserCard card)
    {
        // A single card is wrapped in a one-item list so that both overloads share the list-based
        // sell path.
        List<BaseUserSelf.UserCard> cards = new List<BaseUserSelf.UserCard>();
        cards.Add(card);

        showSell(cards);
    }

    public void showSell(List<BaseUserSelf.UserCard> cards)
    {
        screen.footer.getFooterCurrency(0).setFocus(true);

        show(popupSell.gameObject);
        popupSell.setCards(cards);
    }

    public void showInvalidCapacityForActivation()
    {
        show(popupInvalidCapacity.gameObject);
        popupInvalidCapacity.adjustInfo();
    }

    public void showConfirmExpandCapacity()
    {
        // Any open popup is closed first, and that also clears the footer focus. Focus is set
        // again only afterwards; if the two steps were reversed, the focus would end up cleared.
        hideImmediate();
        screen.footer.getFooterCurrency(0).setFocus(true);
        // One popup serves both adding and unlocking a slot. The action type must be set before
        // the popup is shown.
        popupConfirmExpand.setActionType(SkillCardDetailMedium.CardDetailType.AddSlot);
        show(popupConfirmExpand.gameObject);
    }

    public void showConfirmUnlockCardSlot()
    {
        hideImmediate();
        screen.footer.getFooterCurrency(0).setFocus(true);
        popupConfirmExpand.setActionType(SkillCardDetailMedium.CardDetailType.UnlockSlot);
        show(popupConfirmExpand.gameObject);
    }

    public void showExpandSuccess(SkillCardDetailMedium.CardDetailType _type)
    {
        hideImmediate();
        popupExpandSuccess.setActionType(_type);
        show(popupExpandSuccess.gameObject);
    }

    protected override void hideImmediate()
    {
        // Because this override runs on every immediate hide, the footer focus is cleared,
        // including inside the expand and success show methods.
        screen.footer.getFooterCurrency(0).setFocus(false);
        base.hideImmediate();
    }
}
