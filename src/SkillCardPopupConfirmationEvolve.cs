/*
 * Confirmation popup that passes the accept and finish callbacks straight through and shows the
 * card in a medium detail view.
 */
using UnityEngine;


public class SkillCardPopupConfirmationEvolve : PopupConfirmation
{
    public SkillCardDetailMedium detail;

    public void show(BaseUserSelf.UserCard card, AcceptCallback accept, FinishCallback finish)
    {
        setCallback(accept, finish);

        detail.setCard(card);
        detail.refresh();
    }
}
