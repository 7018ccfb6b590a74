/*
 * Level-up result popup. It shows the level before and after beside the card's name and its large
 * detail view.
 */
using UnityEngine;

public class SkillCardPopupResultLevelup : MonoBehaviour
{
    public GameObject titleObject;
    public UILabel nameLabel;
    public UILabel prevLevelLabel;
    public UILabel currLevelLabel;
    public SkillCardDetailLarge cardDetail;
        
    public void show(BaseUserSelf.UserCard card, int prevLevel)
    {
        // The title is hidden when the level did not change. For example, prevLevel 3 and
        // card.level 3 after only gaining exp.
        if (card.level == prevLevel)
        {
            titleObject.SetActive(false);
        }
        else
        {
            titleObject.SetActive(true);
        }
        nameLabel.text = card.name;
        // The before and after labels use the same localized level template.
        prevLevelLabel.text = string.Format(Localization.Get("0000 General - Level"), UtilTextFormat.FormatNumber(prevLevel));
        currLevelLabel.text = string.Format(Localization.Get("0000 General - Level"), UtilTextFormat.FormatNumber(card.level));
        cardDetail.setCard(card);
        cardDetail.refresh();
    }

}
