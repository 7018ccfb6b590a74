/*
 * A fuse setup screen that lists the user's skill cards that can be fused into the current
 * equipment, and shows the chosen main card with the stats it would raise. adjustCards keeps cards
 * whose available time has passed and whose element is allowed for the equipment's total stats. It
 * shades the element icons to match, then feeds the inventory in single-select mode with
 * onCardsChange as its callback. Picking a card stores it in mFuse and redraws through
 * adjustSelected. setEquipment must run before refresh or OnEnable, because adjustCards reads
 * mEquipment.totalStats.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class EquipmentMenuFuse : MonoBehaviour
{
    public EquipmentScreen screen;
    public List<UISprite> elementSprites;

    public EquipmentDetailMedium equipDetail;
    public SkillCardDetailMedium fuseDetail;
    public SkillCardInventory cardInventory;
    public UILabel statList;
    public UILabel statIncLabel;
    
    private EquipmentAction action;
    private UserSelf user;

    private BaseUserSelf.UserEquipment mEquipment;
    private BaseUserSelf.UserCard mFuse;
    private bool isInit;

	void Awake ()
    {
        action = EquipmentAction.GetInstance();
        user = UserSelf.GetInstance();

        isInit = true;
	}

    void OnEnable()
    {
        screen.content3D.SetActive(false);

        refresh();
    }

    private void adjustCards()
    {
        if(!isInit)
        {
            return;
        }

        int currTime = UtilTime.GetCurrentTimestamp();

        List<BaseUserSelf.UserCard> cardsAvailFuse = new List<BaseUserSelf.UserCard>();
        List<string> allowedElement = UtilGeneral.GetAllowedFuseElement(mEquipment.totalStats);

        for(int i = 0; i < user.userCards.Count; i++)
        {
            // card not available yet
            if(user.userCards[i].availTime > currTime)
            {
                continue;
            }

            // filter by element
            if(!allowedElement.Contains(user.userCards[i].element))
            {
                continue;
            }

            cardsAvailFuse.Add(user.userCards[i]);
        }

        // elementSprites is indexed in parallel with EquipmentAction.ElementList. Allowed elements
        // are white, and the rest get colorEquipmentElement.
        for (int i = 0; i < elementSprites.Count; i++)
        {
            if (allowedElement.Contains(EquipmentAction.ElementList[i]))
            {
                elementSprites[i].color = Color.white;
            }
            else
            {
                elementSprites[i].color = UtilColor.GetInstance().colorEquipmentElement;
            }
        }        

        equipDetail.setEquipment(mEquipment);
        equipDetail.refresh();

        cardInventory.setCardList(cardsAvailFuse);
        cardInventory.setSelectType(SkillCardInventory.SelectType.SINGLE_ONLY);
        cardInventory.setOnCardsChangeCallback(onCardsChange);
        // Restores any previous selection in the inventory after the list is replaced.
        cardInventory.setSelectedCard(mFuse);
        cardInventory.refresh();
    }

    /// <summary>
    /// With no card, it shows a prompt and disables the footer. Otherwise it keeps only the card's
    /// stat names where the equipment's total is above zero, joined with the separator. For
    /// example, stats A, B and C with B at zero give "A", separator, "C".
    /// </summary>
    private void adjustSelected()
    {
        fuseDetail.setCardNull();

        if (mFuse == null)
        {
            statList.applyGradient = false;
            statList.text = string.Format("{0}{1}", UtilColor.GetInstance().colorMainFuseNone,Localization.Get("0701 Fuse - Select Main Card"));
            statIncLabel.text = string.Empty;
            screen.footer.disableAction();
        }
        else
        {
            fuseDetail.setCard(mFuse);

            List<string> incStats = action.getIncStat(mFuse.element);
            string statText = UtilColor.GetInstance().colorMainFuseSelected;

            bool isFirst = true;
            foreach (string stat in incStats)
            {
                if (mEquipment.totalStats[stat] > 0)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        statText += Localization.Get("0000 General - Separator");
                    }

                    statText += stat;
                }                    
            }

            statList.applyGradient = true;
            statList.text = statText;

            // The increase shown comes from the config table fuseStatInc, indexed by the card's
            // rank.
            int changeDisplay = SystemConfig.GetInstance().config.confEquipments.fuseStatInc[mFuse.rank];
            statIncLabel.text = UtilGeneral.GetDiffValue(changeDisplay);
            screen.footer.enableAction();
        }

        fuseDetail.refresh();
    }

    /// <summary>
    /// Deselect events (value false) are ignored, so mFuse stays set until clearFuseCard.
    /// </summary>
    private void onCardsChange(bool value, BaseUserSelf.UserCard card)
    {
        if(value)
        {
            mFuse = card;

            adjustSelected();
        }        
    }

    public void setEquipment(BaseUserSelf.UserEquipment equipment)
    {
        mEquipment = equipment;
    }

    public void refresh()
    {
        adjustCards();
        adjustSelected();
    }

    /// <summary>
    /// Clears both this selection and the inventory's, without redrawing.
    /// </summary>
    public void clearFuseCard()
    {
        mFuse = null;
        cardInventory.clearSelectedCards();
    }

    public BaseUserSelf.UserCard getFuseCard()
    {
        return mFuse;
    }
}
