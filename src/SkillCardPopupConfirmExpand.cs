/*
 * Confirmation popup for two paid actions: expanding card capacity and unlocking the next active
 * card slot. setActionType must be called first; it initialises lazily, rebinds the confirm button
 * to one handler, and sets the cost and texts. On confirm, gold is checked against that cost. If
 * gold is short, a cost-not-enough popup opens and this one hides. Otherwise the action runs, and
 * on the "#0" result the main menu's selection and sell state are reset, both menus and the footer
 * are refreshed, and a success popup is shown.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class SkillCardPopupConfirmExpand : MonoBehaviour {
    public SkillCardScreen screen;
    public UITextureSwitcher textureSwitcher;
    public UILabel labelTitle;
    public UILabel labelInfo;
    public UILabel costQty;
    public UIButton btnConfirm;

    private bool isInit;
    private SkillCardAction action;
    private BaseSystemConfig.ConfigSkillCard confSkillCards;
    private int actionCost;

    void initialize () {
        if (!isInit) {
            isInit = true;
            confSkillCards = SystemConfig.GetInstance().config.confSkillCards;
            action = SkillCardAction.GetInstance();
        }
    }

    public void setActionType (SkillCardDetailMedium.CardDetailType _type) {
        initialize();
        // Cleared first so only one handler is bound; reopening for the other type would otherwise
        // run both.
        btnConfirm.onClick.Clear();
        switch (_type) {
            case SkillCardDetailMedium.CardDetailType.AddSlot:
                btnConfirm.onClick.Add(new EventDelegate(doExpandQty));
                textureSwitcher.loadTexture("card_image_expand_slot");
                actionCost = confSkillCards.costQtyInc;
                labelTitle.text = Localization.Get("0801 Expand Confirm - Title");
                labelInfo.text = string.Format(Localization.Get("0801 Expand Confirm - Info"), UtilTextFormat.FormatNumber(confSkillCards.maxQtyInc));
                break;
            case SkillCardDetailMedium.CardDetailType.UnlockSlot:
                btnConfirm.onClick.Add(new EventDelegate(doUnlockSlot));
                textureSwitcher.loadTexture("card_image_unlock_slot");
                // The unlock cost depends on how many slots are currently available. doUnlockSlot
                // reads this count again at confirm time and passes it along as the slot index.
                actionCost = confSkillCards.getUnlockSlotCost(UserSelf.GetInstance().getCurrAvailableCardSlots());
                labelTitle.text = Localization.Get("0801 Unlock Slot Confirm - Title");
                labelInfo.text = Localization.Get("0801 Unlock Slot Confirm - Info");
                break;
        }
        // A cost of zero or less is shown as None rather than a number.
        costQty.text = actionCost <= 0 ? Localization.Get("0000 General - None") : UtilTextFormat.FormatNumber(actionCost);
        btnConfirm.isEnabled = true;
    }

    private bool checkGold () {
        int userGold = UserSelf.GetInstance().gold;
        // Having exactly the cost is enough.
        if (userGold >= actionCost) {
            return true;
        } else {
            GeneralPopupCostNotEnough popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();
            popup.setDataGeneral(GeneralPopupCostNotEnough.CostType.Gold, actionCost, userGold);
            screen.popupConfirmation.hide();
            return false;
        }
    }

    private void doExpandQty () {
        if (checkGold()) {
            JObject result = action.expandMaxCardQty();
            if ((string)result["error"] == "#0") {
                screen.mainMenu.resetSelected();
                screen.mainMenu.resetSell();
                screen.mainMenu.setDetailCard();
                screen.mainMenu.refresh();
                screen.detailMenu.refresh();
                // Only the expand path also re-adjusts the inventory's card list before refreshing
                // it.
                screen.mainMenu.cardInventory.adjustCardList();
                screen.mainMenu.cardInventory.refresh();
                screen.footer.updateFooter();
                screen.popupConfirmation.showExpandSuccess(SkillCardDetailMedium.CardDetailType.AddSlot);
            } else {
                Debug.LogWarning(result["error"]);
            }
        }
        
    }

    private void doUnlockSlot () {
        if (checkGold()) {
            int slotIndex = UserSelf.GetInstance().getCurrAvailableCardSlots();
            int cost = confSkillCards.getUnlockSlotCost(slotIndex);
            JObject result = action.unlockCardSlot(slotIndex, cost);

            if ((string)result["error"] == "#0") {
                screen.mainMenu.resetSelected();
                screen.mainMenu.resetSell();
                screen.mainMenu.setDetailCard();
                screen.mainMenu.refresh();
                screen.detailMenu.refresh();
                screen.footer.updateFooter();
                screen.popupConfirmation.showExpandSuccess(SkillCardDetailMedium.CardDetailType.UnlockSlot);
            } else {
                Debug.LogWarning(result["error"]);
            }
        }
    }
}
