/*
 * Shows one card at a time in a horizontally centred scroll, with its neighbours either side,
 * along with its description, sell value, active-time and cooldown countdowns, and the level-up
 * and evolve buttons. setUserCards and setIndexCard must be called before refresh, because
 * adjustCards returns early while cardList is null. When the user centres a neighbour, onCenter
 * moves currIndex by one and rebuilds the neighbours around it. Update redraws the countdowns once
 * per timestamp change and re-checks the card when one expires. checkCurrentCard also pushes the
 * shown card into the main menu's selection.
 */
using UnityEngine;
using System;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using DataUser = UserSelf;
using DataSystem = SystemCard;

public class SkillCardMainMenuDetail : MonoBehaviour {
    public UICenterOnChild scrollCentering;
    public SkillCardScreen screen;
    public UIButton sellButton;
    public UILabel slotNumberLabel;
    public UILabel descLabel;
    public UILabel activeTimeLabel;
    public UILabel cooldownLabel;
    public UILabel sellValueLabel;

    public UIButton evolveButton;
    public FeatureLock evolveLock;
    public UIButton levelupButton;
    public FeatureLock levelupLock;

    private SkillCardAction action;
    private DataUser user;
    private DataSystem systemCard;
    private List<BaseUserSelf.UserCard> cardList;
    /// <summary>
    /// Position in cardList of the centred card; setIndexCard clamps it into range.
    /// </summary>
    private int currIndex;
    /// <summary>
    /// Last timestamp the countdowns were drawn; Update redraws only when the timestamp changes.
    /// </summary>
    private int lastUpdate;
    /// <summary>
    /// activeTimeNext and cooldownNext are end timestamps, with 0 meaning none. disableAll zeroes
    /// both and checkCurrentCard sets them.
    /// </summary>
    private int activeTimeNext;
    private int cooldownNext;
    /// <summary>
    /// The centred card block and its local position; the neighbours are placed relative to
    /// selectedPos.
    /// </summary>
    private GameObject selectedObject;
    private Vector3 selectedPos;
    private bool isInit;

    void Awake() {
        action              = SkillCardAction.GetInstance();
        user                = DataUser.GetInstance();
        systemCard          = DataSystem.GetInstance();
        scrollCentering.onCenter    = onCenter;
        isInit              = true;
    }

    void OnEnable() {
        selectedObject  = null;
        selectedPos     = Vector3.zero;
        evolveLock.initialize();
        levelupLock.initialize();
        refresh();
    }

    void OnDisable() {
        // Destroys every card block, then shifts the scroll view by the centred card's x offset
        // with drag effects off so the move is not animated, and then restores MomentumAndSpring.
        List<GameObject> deletes = new List<GameObject>();
        foreach (Transform child in scrollCentering.transform) {
            deletes.Add(child.gameObject);
        }
        deletes.ForEach(delegate(GameObject child) {
            Destroy(child);
        });
        deletes.Clear();

        if (selectedPos != Vector3.zero) {
            UIScrollView scrollView = scrollCentering.GetComponent<UIScrollView>();
            scrollView.dragEffect = UIScrollView.DragEffect.None;
            scrollView.MoveRelative(new Vector3(selectedPos.x, 0f, 0f));
            scrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
        }
    }

    void Update() {
        int now = UtilTime.GetCurrentTimestamp();
        if (lastUpdate != now) {
            updateCardsCooldown();
            lastUpdate = now;
        }
    }

    public void onPressed() {
        disableAll();
    }

    private GameObject generateBlockCard(BaseUserSelf.UserCard cardData, Vector3 position) {
        GameObject genObject = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Card Large", scrollCentering.transform, position);
        SkillCardDetailLarge skillCard = genObject.GetComponent<SkillCardDetailLarge>();
        skillCard.setCard(cardData);
        skillCard.refresh();
        return genObject;
    }

    private void adjustCards() {
        if (!isInit || cardList == null) return;

        int cardCount = cardList.Count;
        // An empty list returns to submenu level 1 instead of showing nothing.
        if (cardCount == 0) {
            screen.submenuManager.gotoSubMenuLevel(1);
            screen.subMenuMain.adjustSubMenuIndicator();
            return;
        }

        List<GameObject> deletes = new List<GameObject>();
        foreach (Transform child in scrollCentering.transform) {
            // The centred block is kept rather than rebuilt, so the centring target survives the
            // rebuild.
            if (child.gameObject != selectedObject) {
                deletes.Add(child.gameObject);
            }
        }
        deletes.ForEach(delegate(GameObject child) {
            Destroy(child);
        });
        deletes.Clear();

        if (currIndex > 0) {
            // The centred block is unparented while the left neighbour spawns, then re-added.
            // Re-parenting appends it after the new neighbour among the scroll's children, and its
            // scale and position are restored.
            if (selectedObject != null) {
                selectedObject.transform.parent = null;
            }
            // Neighbours sit 407 units either side: for a centred x of 814 the left one goes to
            // 407 and the right one to 1221.
            generateBlockCard(cardList[currIndex - 1], new Vector3(selectedPos.x - 407f, 0f, 0f));
            if (selectedObject != null) {
                selectedObject.transform.parent = scrollCentering.transform;
                selectedObject.transform.localScale = Vector3.one;
                selectedObject.transform.localPosition = selectedPos;
            }
        }

        if (selectedObject == null) {
            selectedObject = generateBlockCard(cardList[currIndex], new Vector3(selectedPos.x, 0f, 0f));
        }

        if (currIndex < cardList.Count - 1) {
            generateBlockCard(cardList[currIndex + 1], new Vector3(selectedPos.x + 407f, 0f, 0f));
        }

        checkCurrentCard();
    }

    private void onCenter(GameObject centeredObject) {
        // The direction comes from the new x compared with the old centred card's x: smaller means
        // the previous card. Each centring moves the index by exactly one.
        if (centeredObject == selectedObject) return;
        selectedPos = centeredObject.transform.localPosition;
        bool isLeft = selectedPos.x < selectedObject.transform.localPosition.x;

        selectedObject = centeredObject;
        if (isLeft) {
            currIndex--;
        } else {
            currIndex++;
        }
        refresh();
    }

    private void updateCardsCooldown() {
        int now  = UtilTime.GetCurrentTimestamp();
        int diff = 0;
        // While time remains the label shows it. At or past the end, checkCurrentCard re-derives
        // both end times, so an expired one drops to 0 and the next tick shows None.
        if (activeTimeNext > 0) {
            diff = activeTimeNext - now;
            if (diff > 0) {
                activeTimeLabel.text = UtilTime.GetFormattedTimeLeft(diff, UtilTime.TimeFormat.HOURMINUTESECONDS);
            } else {
                checkCurrentCard();
            }
        } else {
            activeTimeLabel.text = Localization.Get("0000 General - None");
        }

        if (cooldownNext > 0) {
            diff = cooldownNext - now;
            if (diff > 0) {
                cooldownLabel.text = UtilTime.GetFormattedTimeLeft(diff, UtilTime.TimeFormat.HOURMINUTESECONDS);
            } else {
                checkCurrentCard();
            }
        } else {
            cooldownLabel.text = Localization.Get("0000 General - None");
        }
    }

    private void disableAll() {
        activeTimeNext = 0;
        cooldownNext = 0;
        sellButton.isEnabled = false;
        if (!evolveLock.isLocked) {
            evolveButton.isEnabled = false;
            evolveButton.GetComponent<UIButtonMulti>().UpdateColor(false, true);
        }
        if (!levelupLock.isLocked) {
            levelupButton.isEnabled = false;
            levelupButton.GetComponent<UIButtonMulti>().UpdateColor(false, true);
        }
        screen.footer.disableAction();
    }

    private void checkCurrentCard() {
        disableAll();
        // The label shows position and count; for example currIndex 2 of 5 cards gives 3 and 5 in
        // the Value Limit text.
        slotNumberLabel.text = string.Format(Localization.Get("0000 General - Value Limit"), UtilTextFormat.FormatNumber(currIndex + 1), UtilTextFormat.FormatNumber(cardList.Count));
        BaseUserSelf.UserCard card = cardList[currIndex];
        BaseUser.UserCardSlotsDetail active = user.getActiveCard(card.itemID, card.uidx);
        BaseSystemCard cardSystem = SystemCard.GetInstance().getCardById(card.itemID);

        int timenow = UtilTime.GetCurrentTimestamp();
        int sellPrice = action.getSellPrice(card);
        sellValueLabel.text   = UtilTextFormat.FormatNumber(sellPrice);
        descLabel.text        = cardSystem.description;

        if (active != null && active.activeTime > timenow) {
            activeTimeNext = active.activeTime;
        }

        // Selling stays possible during cooldown, but the early return then leaves level-up,
        // evolve and the footer disabled and skips the main menu sync.
        sellButton.isEnabled = true;
        if (card.availTime > timenow) {
            cooldownNext = card.availTime;
            return;
        } else {
            if (card.level == action.getMaxCardLevel(card.rank)) {
                string evolve = systemCard.getCardById(card.itemID).evolve;
                if (!string.IsNullOrEmpty(evolve) && !evolveLock.isLocked) {
                    evolveButton.isEnabled = true;
                    evolveButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
                }
            } else {
                if (!levelupLock.isLocked) {
                    levelupButton.isEnabled = true;
                    levelupButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
                }
            }
            // The footer action is enabled only while the inventory is within capacity, with
            // equality allowed.
            if (user.userCards.Count <= user.maxCardQty) {
                screen.footer.enableAction();
            }
        }
        screen.mainMenu.setSelectedCard(card);
    }

    public void setUserCards(List<BaseUserSelf.UserCard> cards) {
        cardList = cards;
    }

    public void setIndexCard(int idx) {
        // Clamping means -1 becomes 0 and an index past the end becomes the last card.
        currIndex = Mathf.Clamp(idx, 0, cardList.Count - 1);
    }

    public void refresh() {
        adjustCards();
        updateCardsCooldown();
    }

    public void showLevelupCard() {
        BaseUserSelf.UserCard card = getSelectedCard();
        screen.showMenuLevelUpCard(card);
    }

    public void showEvolveSummary() {
        screen.showMenuEvolveCardSummary(getSelectedCard());
    }

    public BaseUserSelf.UserCard getSelectedCard() {
        return cardList[currIndex];
    }

    public void useSkillCard() {
        BaseUserSelf.UserCard card = getSelectedCard();

        string itemID = card.itemID;
        string uidx = card.uidx;

        // The screen refreshes only on the "#0" result; any other error is just logged.
        JObject result = action.useSkillCard(itemID, uidx);
        if ((string)result["error"] == "#0") {
            refresh();
        } else {
            Debug.LogWarning(result["error"]);
        }
    }
}
