/*
 * Fills the capacity label of the popup shown when card activation is refused because the player
 * holds more cards than their limit.
 */
using UnityEngine;

public class SkillCardPopupInvalidCapacity : MonoBehaviour
{
    public UILabel labelCapacity;

    public void adjustInfo() {
        UtilColor utilColor = UtilColor.GetInstance();
        UserSelf user = UserSelf.GetInstance();
        string colorCapacityMax = utilColor.colorCapacityMax;
        string label = string.Format(Localization.Get("0000 General - Value Limit")
            , UtilTextFormat.FormatNumber(user.userCards.Count)
            , UtilTextFormat.FormatNumber(user.maxCardQty));
        // The color prefix from UtilColor comes before the text. For example, 52 cards against a
        // limit of 50 produce the "Value Limit" template filled with 52 and 50.
        labelCapacity.text = colorCapacityMax + label;
    }
}
