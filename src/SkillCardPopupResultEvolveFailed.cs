/*
 * Failed-evolution popup that shows the card's name and its medium detail view.
 */
using UnityEngine;

public class SkillCardPopupResultEvolveFailed : MonoBehaviour
{
    public UILabel nameLabel;
    public SkillCardDetailMedium cardDetail;
        
    public void show(BaseUserSelf.UserCard card)
    {
        nameLabel.text = card.name;
        cardDetail.setCard(card);
        cardDetail.refresh();
    }

}
