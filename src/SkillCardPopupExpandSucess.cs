/*
 * Fills the title and info labels of the popup shown after card capacity is expanded or a card
 * slot is unlocked.
 */
using UnityEngine;

public class SkillCardPopupExpandSucess : MonoBehaviour {
    public UILabel labelTitle;
    public UILabel labelInfo;

    bool isInit = false;

    BaseSystemConfig.ConfigSkillCard confSkillCards = null;

    /// <summary>
    /// The config is fetched once, on the first setActionType call. The isInit guard makes later
    /// calls reuse it.
    /// </summary>
    void initialize()
    {
        if (isInit)
            return;

        isInit = true;
        confSkillCards = SystemConfig.GetInstance().config.confSkillCards;
    }

    public void setActionType(SkillCardDetailMedium.CardDetailType _type) {

        initialize();

        // Any other CardDetailType leaves both labels as they were.
        switch (_type) {
            case SkillCardDetailMedium.CardDetailType.AddSlot:
                this.labelTitle.text = Localization.Get("0801 Expand Success - Title");
                // The add-slot message inserts the config's maxQtyInc, formatted as a number, into
                // the localized template.
                this.labelInfo.text = string.Format(Localization.Get("0801 Expand Success - Info")
                    , UtilTextFormat.FormatNumber((long)confSkillCards.maxQtyInc));
                break;

            case SkillCardDetailMedium.CardDetailType.UnlockSlot:
                this.labelTitle.text = Localization.Get("0801 Unlock Slot Success - Title");
                this.labelInfo.text = Localization.Get("0801 Unlock Slot Success - Info");
                break;
        }
    }
}
