/*
 * Shows the level-up, evolution or failed-evolution result by activating the root object and one
 * child popup.
 */
using UnityEngine;

public class SkillCardPopupResult : MonoBehaviour
{
    public SkillCardPopupResultLevelup popupLevelup;
    public SkillCardPopupResultEvolve popupEvolve;
    public SkillCardPopupResultEvolveFailed popupEvolveFail;    

    public void showLevelup(BaseUserSelf.UserCard mCard, int prevLevel)
    {
        // The show methods do not turn off the other children, so two shows without hide in
        // between leave both visible.
        gameObject.SetActive(true);        
        popupLevelup.gameObject.SetActive(true);
        popupLevelup.show(mCard, prevLevel);
    }


    public void showEvolution(BaseUserSelf.UserCard card, string prevName)
    {
        gameObject.SetActive(true);
        popupEvolve.gameObject.SetActive(true);

        popupEvolve.show(card, prevName);
    }

    public void showEvolveFail(BaseUserSelf.UserCard card)
    {
        gameObject.SetActive(true);
        popupEvolveFail.gameObject.SetActive(true);

        popupEvolveFail.show(card);
    }

    public void hide()
    {
        // Every child is deactivated as well as the root, so the next show starts with only its
        // own child active.
        gameObject.SetActive(false);
        popupLevelup.gameObject.SetActive(false);
        popupEvolve.gameObject.SetActive(false);
        popupEvolveFail.gameObject.SetActive(false);
    }
}
