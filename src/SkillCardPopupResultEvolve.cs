/*
 * Evolution result popup. It puts the previous name beside the evolved card's name and shows the
 * card in a large detail view.
 */
using UnityEngine;

public class SkillCardPopupResultEvolve : MonoBehaviour
{
    public UILabel prevNameLabel;
    public UILabel currNameLabel;
    public SkillCardDetailLarge cardDetail;

    public void show(BaseUserSelf.UserCard card, string prevName)
    {
        currNameLabel.text = card.name;
        prevNameLabel.text = prevName;
        cardDetail.setCard(card);
        cardDetail.refresh();
    }

}
