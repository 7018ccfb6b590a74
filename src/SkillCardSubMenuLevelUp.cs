/*
 * Level-up submenu. The player picks up to five material cards from an inventory that leaves out
 * the target and cards whose availTime is still ahead. The view previews the target's level and
 * stats after the materials' exp. On confirm it opens a progress popup and sends AddCardExp. When
 * the result comes back, it syncs the user's cards and spirit, shows the result and returns to
 * submenu level 1. arrSelectedCards is the one selection list shared with the inventory and the
 * request.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SkillCardSubMenuLevelUp : MonoBehaviour
{
    public SkillCardScreen screen;
    public SkillCardInventory cardInventory;
    public UILabel totalExpLabel;
    public UILabel labelCardName;
    public SkillCardDetailLarge mainCardDetail;
    public List<SkillCardDetailMedium> selectedCardDetails;

    /// <summary>
    /// Created once in Awake and changed in place, so the inventory and the request see the same
    /// list.
    /// </summary>
    private List<BaseUserSelf.UserCard> arrSelectedCards;
    private List<BaseUserSelf.UserCard> userCards;
    private BaseUserSelf.UserCard mainCardData;

    private SkillCardAction action;

	private void Awake()
    {
        action = SkillCardAction.GetInstance();

		arrSelectedCards = new List<BaseUserSelf.UserCard>();
	}
	
	private void OnEnable()
	{
		// Each enable re-reads the user's cards and rebuilds both the inventory and the selection
		// preview.
		userCards = UserSelf.GetInstance().userCards;
		refresh();
	}
	
	private void adjustSelectedCards()
	{
		int selectedCount = arrSelectedCards.Count;
		// The first selectedCount slots show the chosen cards and the rest are emptied. The click
		// handler is set again on every pass.
		for (int i = 0; i < selectedCardDetails.Count; i++) 
		{
			SkillCardDetailMedium detail = selectedCardDetails[i];

			if (i < selectedCount)
			{
				detail.setCard(arrSelectedCards[i]);
			} 
			else 
			{
                detail.setCardNull();
			}
            detail.setOnClick(onSelectedCardsClick);            

            detail.refresh();
		}
		
		int totalExp = action.getMaterialExp(arrSelectedCards);		
		totalExpLabel.text = string.Format(Localization.Get("0000 General - Increase"), UtilTextFormat.FormatNumber((long)totalExp));

        if (selectedCount > 0)
        {
            // The preview works on a copy, so mainCardData stays unchanged until the server
            // answers.
            BaseUserSelf.UserCard tmpCard = new BaseUserSelf.UserCard();

            tmpCard.level = mainCardData.level;
            tmpCard.experience = mainCardData.experience;
            tmpCard.statPoints = mainCardData.statPoints;
            tmpCard.duration = mainCardData.duration;
            tmpCard.cooldown = mainCardData.cooldown;
            
            tmpCard.experience += totalExp;

            var ConfigSkillCard = SystemConfig.GetInstance().config.confSkillCards;
            int cardRank = mainCardData.rank;
            int maxLevel = ConfigSkillCard.maxLevel[cardRank];
            // expRate is scanned from the top down to index 1. The first threshold the new exp
            // reaches gives the level, capped at the rank's maxLevel. For example, expRate
            // [0,100,250,500] with 300 exp gives level 2. Below expRate[1], the level stays as it
            // was.
            for (int i = ConfigSkillCard.expRate.Count - 1; i >= 1; i--)
            {
                int required = ConfigSkillCard.expRate[i];

                if (tmpCard.experience >= required)
                {
                    tmpCard.level = Mathf.Clamp(i, 0, maxLevel);
                    break;
                }
            }

            int levelUpDiff = tmpCard.level - mainCardData.level;
            if (levelUpDiff > 0)
            {
                // The gains scale with the levels gained. For example, going from 1 to 3 with
                // modStats 2 adds 4 points. The max-level bonus is added once, when the preview
                // reaches maxLevel.
                tmpCard.statPoints += ConfigSkillCard.modStats[cardRank] * levelUpDiff;
                if (tmpCard.level == maxLevel) tmpCard.statPoints += ConfigSkillCard.maxlevelBonus[cardRank];
                tmpCard.duration += ConfigSkillCard.durationInc[cardRank] * levelUpDiff;
                tmpCard.cooldown -= ConfigSkillCard.cooldownDec[cardRank] * levelUpDiff;
            }

            mainCardDetail.setPreviewCard(tmpCard);
            mainCardDetail.refresh();
        }
            else
            {
                mainCardDetail.setPreviewCard(null);
                mainCardDetail.refresh();
            }
        
        if (selectedCount > 0)
        {
            // The footer action is enabled only while at least one material is picked.
            screen.footer.enableAction();
        }
        else
        {
            screen.footer.disableAction();
        }
    }

    private void adjustInitial()
    {
        if (mainCardData == null) return;

		mainCardDetail.setCard(mainCardData);
		mainCardDetail.refresh();
        
        // Title
        labelCardName.text = string.Format(Localization.Get("0000 General - Quote"), mainCardData.name);
        
        // Card inventory
        int cUnix = UtilTime.GetCurrentTimestamp();
        List<BaseUserSelf.UserCard> tmpCards = new List<BaseUserSelf.UserCard>();
        for (int i = 0; i < userCards.Count; i++)
        {
            // Cards whose availTime is ahead of now are left out, and so is the target itself.
            if (userCards[i].availTime > cUnix || mainCardData.uidx == userCards[i].uidx) continue;

            tmpCards.Add(userCards[i]);
        }
        cardInventory.setCardList(tmpCards);
        cardInventory.setSelectType(SkillCardInventory.SelectType.MULTIPLE_ONLY);
        cardInventory.setOnCardsChangeCallback(onCardsChange);
        cardInventory.setSelectedCards(arrSelectedCards);
        cardInventory.refresh();
    }
    
	private void onCardsChange(bool value, BaseUserSelf.UserCard card)
	{
        if (value)
        {
            // A card already picked is not added again. A sixth pick is refused, and the inventory
            // is reset to the list to undo its checkmark.
            if (!arrSelectedCards.Contains(card))
            {
                if (arrSelectedCards.Count < 5)
                {
                    arrSelectedCards.Add(card);
                }
                else
                {
                    cardInventory.setSelectedCards(arrSelectedCards);
                    cardInventory.refreshSelected();
                    return;
                }
            }
        }
        else
        {
            arrSelectedCards.Remove(card);
        }

        adjustSelectedCards();
    }

    public void onSelectedCardsClick(SkillCardDetailMedium currDetail)
    {
        int i = selectedCardDetails.IndexOf(currDetail);
        // The slot index maps to a position in arrSelectedCards. Clicks on empty slots, where i is
        // at or past the count, are ignored.
        if (i < 0 || i >= arrSelectedCards.Count) return;

        BaseUserSelf.UserCard mCard = arrSelectedCards[i];
        arrSelectedCards.Remove(mCard);
        cardInventory.setSelectedCards(arrSelectedCards);
        cardInventory.refreshSelected();
        adjustSelectedCards();
    }

	public void setTargetCard(BaseUserSelf.UserCard cardData)
	{
		mainCardData = cardData;
	}

    public void refresh()
    {
        adjustInitial();
        adjustSelectedCards();
    }
    
    public void clearMaterials()
    {
        if (arrSelectedCards != null && arrSelectedCards.Count > 0)
        {
            // Clear keeps the same list instance that the inventory already holds.
            arrSelectedCards.Clear();
        }
        
        // The UI is updated only when active; otherwise the next OnEnable refresh rebuilds it.
        if (gameObject.activeSelf)
        {
            adjustSelectedCards();
            cardInventory.clearSelectedCards();
            cardInventory.refreshSelected();
        }
    }
		
	public List<BaseUserSelf.UserCard> getMaterials()
	{
		return arrSelectedCards;
	}

    public void showLevelUpConfirmation()
    {
        screen.popupConfirmation.showLevelup(mainCardData, onConfirmation);
    }

    private void onConfirmation()
    {
        screen.popupConfirmation.hide();
        // The progress popup gets addCardExpCallback as its finish. The onComplete it returns is
        // passed to AddCardExp as the request callback.
        ActionRequest.RequestCallback progressionReturn = screen.popupConfirmation.showLevelupProgression(addCardExpCallback);
        CardRequestHandler.AddCardExp(mainCardData.itemID, mainCardData.uidx, arrSelectedCards, progressionReturn);
	}

    void addCardExpCallback(string type, JObject data)
    {
        screen.popupConfirmation.hide();

        // The level is read before syncing, so it reflects the level before the server update is
        // applied.
        int prevLevel = mainCardData.level;

        UserSelf user = UserSelf.GetInstance();
        user.syncDataWithJSON("cards", data["usercards"]);
        user.modifySpirit((int)data["spiritincr"]);

        // The result shown comes from the returned carddata, not from mainCardData.
        BaseUserSelf.UserCard currCard = data["carddata"].ToObject<BaseUserSelf.UserCard>();
        // The achievement is updated only when the level actually rose.
        if(currCard.level > prevLevel)
        {
            UtilAchievement.UpdateAchievement(ConfigAchievement.Achievements.POWER_UP);
        }
        screen.popupResult.showLevelup(currCard, prevLevel);
        // The menu returns to submenu level 1 after the result is shown.
        screen.submenuManager.gotoSubMenuLevel(1);
        screen.subMenuMain.adjustSubMenuIndicator();
    }
}
