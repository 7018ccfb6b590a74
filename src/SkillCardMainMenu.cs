/*
 * Drives the skill card main screen: the active card slots, the combined playstyle sprites, the
 * card inventory and a sell mode that gathers up to nine cards for sale. State is shared through
 * selectedCardsList, where the first entry is the selected card, sellCardsList and isSellMode.
 * refresh() runs the adjust steps in a fixed order, and handlers from the inventory, the sell
 * toggle and the active slots change that state and then re-run some of them. Update re-runs
 * refresh once the earliest active card's activeTime has passed. useSkillCard activates the
 * selected card, refreshes, then plays tweens on the used slot and on each playstyle sprite that
 * changed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using DataUser = UserSelf;
using DataSystem = SystemCard;

public class SkillCardMainMenu : MonoBehaviour {
    /// <summary>
    /// Upper limit for sellCardsList; onCardClick ignores clicks that would add a tenth card.
    /// </summary>
    private const int MAX_SELL_CARDS = 9;

    public SkillCardScreen screen;
    public UILabel capacityLabel;
    public UILabel slotNumberLabel;
    public GameObject activeCardObject;
    public UIToggle sellToggle;
    public GameObject sellObject;
    public List<SkillCardDetailMedium> activeCardDetails;
    public List<UISprite> playstyleSprites;
    public List<SkillCardDetailMedium> sellCardDetails;
    public UILabel sellAmountLabel;
    public SkillCardInventory cardInventory;
    public UIButton detailButton;

    public UIPlayTween tweenActivateCard;
    public UIPlayTween[] tweenActivatePStyle;
    public UIButton evolveButton;
    public FeatureLock evolveLock;
    public UIButton levelupButton;
    public FeatureLock levelupLock;

    public GuidingArrow guideCardList;
    public GuidingArrow guideActivate;
    public GuidingArrow guideActiveCards;

    private SkillCardAction action;
    private DataUser user;
    private DataSystem systemCard;
    /// <summary>
    /// In normal mode this holds at most one card, because onCardsChange clears it before adding.
    /// In sell mode it can hold several. Readers only ever use entry 0.
    /// </summary>
    private List<BaseUserSelf.UserCard> selectedCardsList;
    private List<BaseUserSelf.UserCard> sellCardsList;
    /// <summary>
    /// Indexes into playstyleSprites whose sprite name changed during adjustPlaystyle. useSkillCard
    /// clears it before refreshing, so the tweens it plays cover only the changes from that
    /// activation.
    /// </summary>
    private List<int> changedPlaystyle;
    private bool isSellMode;
    /// <summary>
    /// Set at the end of Awake; adjustActiveCards and adjustCards return early until then.
    /// </summary>
    private bool isInit;

    /// <summary>
    /// Earliest activeTime among the active slots, with int.MaxValue meaning nothing is pending.
    /// adjustActiveCards can only lower it through Mathf.Min.
    /// </summary>
    private int nextUpdate = int.MaxValue;

    void Awake() {
        action          = SkillCardAction.GetInstance();
        user            = DataUser.GetInstance();
        systemCard      = DataSystem.GetInstance();

        selectedCardsList   = new List<BaseUserSelf.UserCard>();
        sellCardsList       = new List<BaseUserSelf.UserCard>();
        changedPlaystyle    = new List<int>();
        // Points the inventory's add-slot button at the capacity expansion confirmation.
        cardInventory.OnBtnAddSlotClick = new EventDelegate(screen.popupConfirmation.showConfirmExpandCapacity);
        isInit              = true;
    }

    void OnEnable() {
        screen.setFooterInfo(false);
        screen.footer.showCurrency(0);
        refresh();

        // Tutorial arrows follow a chain: the card list arrow first, then the activate arrow after
        // a card is picked (onCardsChange), then the active cards arrow after activation
        // (useSkillCard). Clicking an active slot or a card hides the last arrow.
        UserPersistence.UserTutorial tutorial = UserPersistence.GetInstance().tutorial;
        if (tutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_USE_SKILL_CARD)) {
            guideCardList.gameObject.SetActive(true);
            guideActiveCards.gameObject.SetActive(false);
        } else {
            guideCardList.gameObject.SetActive(false);
            guideActivate.gameObject.SetActive(false);
            guideActiveCards.gameObject.SetActive(false);
        }
    }

    void Update() {
        if (nextUpdate < int.MaxValue) {
            int currTime = UtilTime.GetCurrentTimestamp();
            if (currTime >= nextUpdate) {
                // Reset before refresh so adjustActiveCards can take a new minimum from the slots
                // that are still active. Without this, Min would keep the past time and refresh
                // would run every frame.
                nextUpdate = int.MaxValue;
                refresh();
            }
        }
    }

    private void adjustActiveCards() {
        if (!isInit) return;

        user.checkCardSlots();
        List<BaseUser.UserCardSlot> cardSlots = user.cardSlots;
        // Widget i shows user.cardSlots[i]. Its click handler is cleared first, so only active and
        // unlockable slots end up clickable.
        for (int i = 0; i < activeCardDetails.Count; i++) {
            SkillCardDetailMedium cardDetail = activeCardDetails[i];
            cardDetail.setOnClick(null);
            if (cardSlots[i].active) {
                nextUpdate = Mathf.Min(nextUpdate, cardSlots[i].details.activeTime);
                cardDetail.setCard(cardSlots[i].details);
                cardDetail.setOnClick(onClickActiveCard);
            } else {
                cardDetail.setCardNull();
                // Only the first unavailable slot after an available one offers unlocking. For
                // example, availability [true, true, false, false] gives Empty, Empty, UnlockSlot,
                // Locked. Slot 0 can never be UnlockSlot because of the i > 0 check.
                if (cardSlots[i].available) {
                    cardDetail.setType(SkillCardDetailMedium.CardDetailType.Empty);
                } else if (i > 0 && cardSlots[i - 1].available){
                    cardDetail.setType(SkillCardDetailMedium.CardDetailType.UnlockSlot);
                    cardDetail.setOnClick(onUnlock);
                } else {
                    cardDetail.setType(SkillCardDetailMedium.CardDetailType.Locked);
                }
            }
            cardDetail.refresh();
        }
    }

    private void onUnlock(SkillCardDetailMedium card) {
        screen.popupConfirmation.showConfirmUnlockCardSlot();
    }

    private void onClickActiveCard(SkillCardDetailMedium card) {
        // The widget's position in activeCardDetails is used as the active slot index.
        int index = activeCardDetails.IndexOf(card);
        BaseUserSelf.UserCard userCard = user.getCardFromActiveCardIndex(index);
        if (userCard != null) {
            cardInventory.scrollToRow(userCard);
            setSelectedCard(userCard);
            if (guideActiveCards.gameObject.activeSelf) {
                guideActiveCards.gameObject.SetActive(false);
            }
        }
    }

    private void adjustPlaystyle() {
        BasePlaystyle pstyle = user.getTotalPlaystyle();
        List<string> spritePStyle = action.getPlaystyleSpriteName(pstyle, false);
        for(int i = 0; i < playstyleSprites.Count; i++) {
            string spriteName = string.Empty;
            // Sprite slots past the end of the returned name list fall back to the empty playstyle
            // sprite.
            if (i < spritePStyle.Count) {
                spriteName = spritePStyle[i];
            } else {
                spriteName = "general_ps_empty";
            }
            // Only sprites whose name actually changes are recorded, so only those animate after
            // activation.
            if (playstyleSprites[i].spriteName != spriteName) {
                playstyleSprites[i].spriteName = spriteName;
                changedPlaystyle.Add(i);
            }
        }
    }

    private void adjustSelected() {
        // Every button starts disabled and is re-enabled by state. In sell mode only the detail
        // button comes back. In normal mode the slot label shows the 1-based position in
        // user.userCards, so index 4 shows 5.
        disableAll();
        int curCards = selectedCardsList.Count;
        if (curCards == 0) {
            screen.footer.disableAction();
        } else {
            if (isSellMode) {
                detailButton.isEnabled = true;
                detailButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
            } else {
                int timenow   = UtilTime.GetCurrentTimestamp();
                BaseUserSelf.UserCard card = selectedCardsList[0];
                slotNumberLabel.text = string.Format(Localization.Get("0000 General - Number"), UtilTextFormat.FormatNumber(user.userCards.IndexOf(card) + 1));
                // Strict comparison: a card whose availTime equals the current timestamp still
                // counts as waiting and keeps the footer action disabled.
                if (card.availTime < timenow) {
                    // At max level only evolve can be offered, and only if the card's system entry
                    // names an evolve target. Below max level, level up is offered. A locked
                    // feature's button is never touched.
                    if (card.level == action.getMaxCardLevel(card.rank)) {
                        string evolve = systemCard.getCardById(card.itemID).evolve;
                        if (!evolveLock.isLocked && !string.IsNullOrEmpty(evolve)) {
                            evolveButton.isEnabled = true;
                            evolveButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
                        }
                    } else {
                        if (!levelupLock.isLocked) {
                            levelupButton.isEnabled = true;
                            levelupButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
                        }
                    }
                    screen.footer.enableAction();
                } else {
                    screen.footer.disableAction();
                }
                detailButton.isEnabled = true;
                detailButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
            }
        }
    }

    private void adjustSellCards() {
        int cardSell = sellCardsList.Count;
        // Sell widgets are filled in list order and the rest are shown as Empty. The total comes
        // from getSellPrice over the whole list.
        for (int i = 0; i < sellCardDetails.Count; i++) {
            if (i < cardSell) {
                sellCardDetails[i].setCard(sellCardsList[i]);
            } else {
                sellCardDetails[i].setCardNull();
                sellCardDetails[i].setType(SkillCardDetailMedium.CardDetailType.Empty);
            }
            sellCardDetails[i].refresh();
        }
        int totalSell = action.getSellPrice(sellCardsList);
        sellAmountLabel.text = UtilTextFormat.FormatNumber(totalSell);

        SubMenuItem menuData = GetComponent<SubMenuItem>();
        UIButton nextButton = screen.footer.nextObject.GetComponent<UIButton>();
        // Switches the visible panel and points the submenu action at sellCards or useSkillCard by
        // name, then hands the result to the screen.
        if (isSellMode) {
            activeCardObject.SetActive(false);
            sellObject.SetActive(true);
            menuData.actionCallback = "sellCards";
            menuData.actionName = "0801 Main - Action Name Sell";

            // In sell mode the footer action needs at least one card. In normal mode the footer
            // keeps what adjustSelected set.
            if (cardSell > 0) {
                screen.footer.enableAction();
            } else {
                screen.footer.disableAction();
            }
        } else {
            activeCardObject.SetActive(true);
            sellObject.SetActive(false);
            menuData.actionCallback = "useSkillCard";
            menuData.actionName = "0801 Main - Action Name Activate";
        }
        nextButton.UpdateColor(true);
        screen.onSubmenuChange(menuData);
    }

    private void adjustCards() {
        if (!isInit) return;

        // The inventory is reconfigured on every call: single select, the user's cards, the
        // current sell list and both callbacks.
        cardInventory.setIsInventory(true);
        cardInventory.setSelectType(SkillCardInventory.SelectType.SINGLE_ONLY);
        cardInventory.setCardList(user.userCards);
        cardInventory.setSellCards(sellCardsList);
        cardInventory.setOnCardsChangeCallback(onCardsChange);
        cardInventory.setOnCardClickCallback(onCardClick);
        cardInventory.refresh();

        string color;
        // Strictly more cards than maxCardQty uses the max colour; a count equal to the limit
        // stays normal.
        if (user.userCards.Count > user.maxCardQty) {
            color = UtilColor.GetInstance().colorCapacityMax;
        } else {
            color = UtilColor.GetInstance().colorCapacityNormal;
        }
        capacityLabel.text = color + string.Format(Localization.Get("0000 General - Value Limit"), UtilTextFormat.FormatNumber(user.userCards.Count), UtilTextFormat.FormatNumber(user.maxCardQty));
        // Resets the slot label and all buttons, so adjustSelected has to run after this to
        // restore them, as refresh and refreshSelected do.
        slotNumberLabel.text = Localization.Get("0000 General - None");
        disableAll();
    }

    private void adjustScroll() {
        if (!isSellMode) {
            BaseUserSelf.UserCard card = getSelectedCard();
            if (card != null) {
                cardInventory.scrollToRow(card);
            }
        }
    }

    private void disableAll() {
        if (!evolveLock.isLocked) {
            evolveButton.isEnabled = false;
            evolveButton.GetComponent<UIButtonMulti>().UpdateColor(false, true);
        }
        if (!levelupLock.isLocked) {
            levelupButton.isEnabled = false;
            levelupButton.GetComponent<UIButtonMulti>().UpdateColor(false, true);
        }
        detailButton.isEnabled = false;
        detailButton.GetComponent<UIButtonMulti>().UpdateColor(false, true);
    }

    private void onCardsChange(bool value, BaseUserSelf.UserCard card) {
        // A selection adds a card in sell mode, skipping duplicates, but replaces the card in
        // normal mode. A deselection removes it.
        if (value) {
            if (isSellMode) {
                if (!selectedCardsList.Contains(card)) {
                    selectedCardsList.Add(card);
                }
            } else {
                selectedCardsList.Clear();
                selectedCardsList.Add(card);
                if (guideCardList.gameObject.activeSelf) {
                    guideCardList.gameObject.SetActive(false);
                    guideActivate.gameObject.SetActive(true);
                }
            }
        } else {
            selectedCardsList.Remove(card);
        }
        // A deselection in normal mode does not re-run adjustSelected, so the buttons keep their
        // previous state.
        if (isSellMode || value) {
            adjustSelected();
        }
    }

    public void onToggleSell() {
        // UIToggle.current is the toggle firing this callback. Switching modes in either direction
        // drops all sell picks.
        isSellMode = UIToggle.current.value;
        sellCardsList.Clear();
        refresh();
    }

    public void setSelectedCard(BaseUserSelf.UserCard currCard) {
        // Clears both this list and the inventory's selection before selecting exactly one card in
        // each, so the two stay matched.
        resetSelected();
        if (selectedCardsList == null) {
            selectedCardsList = new List<BaseUserSelf.UserCard>();
        }
        selectedCardsList.Add(currCard);
        cardInventory.setSelectedCard(currCard);
        cardInventory.refreshSelected();
        adjustSelected();
    }

    public void resetSelected() {
        if (selectedCardsList != null) {
            selectedCardsList.Clear();
        }
        cardInventory.clearSelectedCards();
    }

    public void resetSell() {
        isSellMode = false;
        if (sellCardsList != null) {
            sellCardsList.Clear();
        }
        cardInventory.clearSellCards();
        sellToggle.value = false;
    }

    /// <summary>
    /// Order matters: adjustCards disables the buttons and resets the label, adjustSelected
    /// restores them, and adjustSellCards runs after it because in sell mode it overrides the
    /// footer action state.
    /// </summary>
    public void refresh() {
        adjustActiveCards();
        adjustPlaystyle();
        adjustCards();
        adjustSelected();
        adjustSellCards();
        adjustScroll();
    }

    public void refreshSelected() {
        adjustCards();
        adjustSelected();
    }

    public void showLevelupCard() {
        BaseUserSelf.UserCard card = getSelectedCard();
        screen.showMenuLevelUpCard(card);
    }

    public void showEvolveSummary() {
        screen.showMenuEvolveCardSummary(getSelectedCard());
    }

    public void setDetailCard() {
        screen.detailMenu.setUserCards(user.userCards);
        int index = 0;
        // With nothing selected the detail menu opens at index 0. If IndexOf returns -1,
        // setIndexCard clamps it to 0.
        if (selectedCardsList != null && selectedCardsList.Count > 0) {
            index = user.userCards.IndexOf(selectedCardsList[0]);
        }
        screen.detailMenu.setIndexCard(index);
    }

    private void onCardClick(SkillCardDetailMedium detail) {
        if (detail != null) {
            if (isSellMode) {
                // In sell mode a click toggles the card in sellCardsList and its mark. Adding is
                // refused once MAX_SELL_CARDS is reached, and the widget stays unmarked.
                BaseUserSelf.UserCard card = user.getCard(detail.uidx);
                if (sellCardsList.Contains(card)) {
                    sellCardsList.Remove(card);
                    detail.setMark(false);
                } else {
                    if (sellCardsList.Count < MAX_SELL_CARDS) {
                        sellCardsList.Add(card);
                        detail.setMark(true);
                    }
                }
                adjustSellCards();
            } else {
                if (guideActiveCards.gameObject.activeSelf) {
                    guideActiveCards.gameObject.SetActive(false);
                }
            }
        }
    }

    public BaseUserSelf.UserCard getSelectedCard() {
        if (selectedCardsList == null || selectedCardsList.Count == 0) {
            return null;
        }
        return selectedCardsList[0];
    }

    /// <summary>
    /// Returns the live list, so changes by the caller show up in this menu.
    /// </summary>
    public List<BaseUserSelf.UserCard> getSellCards() {
        return sellCardsList;
    }

    public void useSkillCard() {
        BaseUserSelf.UserCard card = getSelectedCard();
        // Without a selected card nothing happens, not even tutorial progress.
        if (card == null) return;

        if (guideActivate.gameObject.activeSelf) {
            guideActivate.gameObject.SetActive(false);
            guideActiveCards.gameObject.SetActive(true);
        }

        string itemID = card.itemID;
        string uidx = card.uidx;

        JObject result = action.useSkillCard(itemID, uidx);
        if ((string)result["error"] == "#0") {
            // Clearing before refresh makes changedPlaystyle hold only the sprites this activation
            // altered.
            changedPlaystyle.Clear();
            refresh();

            // The result's slot value indexes activeCardDetails to place the activation tween over
            // the slot that was filled.
            int slotIndex = (int) result["slot"];

            tweenActivateCard.transform.localPosition = activeCardDetails[slotIndex].transform.localPosition;
            tweenActivateCard.Play(true);

            foreach (int i in changedPlaystyle) {
                tweenActivatePStyle[i].Play(true);
            }
            changedPlaystyle.Clear();
        } else {
            // Any other error value is only logged, and the screen is left as it was.
            Debug.LogWarning(result["error"]);
        }
    }
}
