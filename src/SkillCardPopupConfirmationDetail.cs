/*
 * Confirmation popup that shows a card in a medium detail view. It wraps the caller's accept
 * callback in its own onAccept handler.
 */
using UnityEngine;

public class SkillCardPopupConfirmationDetail : PopupConfirmation
{
    public SkillCardDetailMedium detail;

    private AcceptCallback acceptCallback;

    public void show(BaseUserSelf.UserCard card, AcceptCallback accept, FinishCallback finish)
    {
        acceptCallback = accept;
        setCallback(onAccept, finish);

        detail.setCard(card);        
        detail.refresh();        
    }

    private void onAccept() {        
        if (acceptCallback != null)
        {
            acceptCallback();
        }

        // After accepting, the finish callback is replaced with null, so the finish passed to show
        // does not run for this popup any more.
        setCallback(onAccept, null);
    }
}
