/*
 * Lets the player pick up to five owned cards as materials for evolving a main card. It shows the
 * main card, the next-version card, the picked materials in preview slots and the resulting
 * success rate. setData supplies the cards and a copy of any earlier materials before the object
 * is enabled. Enabling reloads the owned cards and calls refresh, which builds the inventory list
 * and then the previews. Inventory toggles and preview clicks both edit arrSelectedCards and
 * redraw the previews.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SkillCardSubmenuEvolveAddMaterials : MonoBehaviour {
	public SkillCardScreen screen;						// the screen where this scene is in
	public SkillCardInventory cardInventory;			// handle card listing and selection
	public UILabel successRateLabel;					// percentage of chance to succeed
	public SkillCardDetailMedium mainCardDetail;		// card to evolve
	public SkillCardDetailMedium nextCardDetail;		// next card version
	public List<SkillCardDetailMedium> selectedCardDetails;	// preview selected cards

	private SkillCardAction action;						// action data class for skill card related action
	/// <summary>
	/// setData copies the caller's list into this field, but getMaterials hands out this same list,
	/// so the caller's changes to it show up here.
	/// </summary>
	private List<BaseUserSelf.UserCard> arrSelectedCards;	// last selected cards
	private List<BaseUserSelf.UserCard> userCards;		// list of cards user owns
	private BaseUserSelf.UserCard mainCardData;			// card data of main card
	private BaseSystemCard nextCardData;				// card data of the next version



	/*
	 * monobehaviour lifecycle
	 */
	private void Awake() {
		action = SkillCardAction.GetInstance();
		arrSelectedCards = new List<BaseUserSelf.UserCard>();
	}

	private void OnEnable() {
		userCards = UserSelf.GetInstance().userCards;
		refresh();
	}



	/*
	 * initialization
	 */
	private void adjustCards() {
		// Without both cards the inventory is left as it was, though refresh still goes on to
		// redraw the previews.
		if (mainCardData == null || nextCardData == null)
			return;

		mainCardDetail.setCard(mainCardData);
		mainCardDetail.refresh();

		nextCardDetail.setCard(nextCardData);
		nextCardDetail.refresh();

		int now = UtilTime.GetCurrentTimestamp();
		List<BaseUserSelf.UserCard> list = new List<BaseUserSelf.UserCard>();
		for (int i = 0; i < userCards.Count; i++) {
			// Leaves out cards whose availTime is still in the future, and the main card itself
			// (matched by uidx), so a card can't be spent on its own evolution.
			if (userCards[i].availTime > now || mainCardData.uidx == userCards[i].uidx)
				continue;

			list.Add(userCards[i]);
		}
		cardInventory.setCardList(list);
		cardInventory.setSelectType(SkillCardInventory.SelectType.MULTIPLE_ONLY);
		cardInventory.setOnCardsChangeCallback(onCardsChange);
		// Pushes the current picks into the inventory so cards restored by setData show as
		// selected.
		cardInventory.setSelectedCards(arrSelectedCards);
		cardInventory.refresh();
	}

	private void adjustSelectedCards() {
		int count = arrSelectedCards.Count;
		for (int i = 0; i < selectedCardDetails.Count; i++) {
			SkillCardDetailMedium detail = selectedCardDetails[i];

			// Slots fill in selection order; for example, with 2 picks and 5 slots, slots 0 and 1
			// show cards and slots 2 to 4 are cleared.
			if (i < count)
				detail.setCard(arrSelectedCards[i]);
			else
				detail.setCardNull();

			detail.setOnClick(onSelectedCardsClick);
			detail.refresh();
		}
		
		float rate = action.getMaterialRate(arrSelectedCards);
		// The rate is formatted with no decimals, placed in the percent text, and then wrapped in
		// the increase text.
		string percent = string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(rate, "n0"));
		successRateLabel.text = string.Format(Localization.Get("0000 General - Increase"), percent);

		screen.footer.enableAction();
	}

	private void onCardsChange(bool value, BaseUserSelf.UserCard card) {
		if (value) {
			// Selecting a card that is already picked adds nothing, but the previews are still
			// redrawn.
			if (!arrSelectedCards.Contains(card)) {
				// At five picks the new card is refused: the inventory is reset to the stored
				// picks so its toggle is undone, and the previews are not redrawn.
				if (arrSelectedCards.Count < 5)
					arrSelectedCards.Add(card);
				else {
					cardInventory.setSelectedCards(arrSelectedCards);
					cardInventory.refreshSelected();
					return;
				}
			}
		} else {
			arrSelectedCards.Remove(card);
		}

		adjustSelectedCards();
	}

	public void onSelectedCardsClick(SkillCardDetailMedium currDetail) {
		// The slot index equals the pick index because adjustSelectedCards fills slots in order;
		// clicks on empty slots or unknown widgets are ignored.
		int index = selectedCardDetails.IndexOf(currDetail);
		if (index < 0 || index >= arrSelectedCards.Count)
			return;

		BaseUserSelf.UserCard selectedCard = arrSelectedCards[index];
		arrSelectedCards.Remove(selectedCard);
		cardInventory.setSelectedCards(arrSelectedCards);
		cardInventory.refreshSelected();

		adjustSelectedCards();
	}



	/*
	 * public method
	 */
	public void setData(BaseUserSelf.UserCard _mainCardData, BaseSystemCard _nextCardData, List<BaseUserSelf.UserCard> _arrMaterials) {
		mainCardData = _mainCardData;
		nextCardData = _nextCardData;
		arrSelectedCards = new List<BaseUserSelf.UserCard>(_arrMaterials);
	}

	public void refresh() {
		adjustCards();
		adjustSelectedCards();
	}

	public void clearMaterials() {
		if (arrSelectedCards != null)
			arrSelectedCards.Clear();

		// While inactive, only the list is emptied, and the refresh in OnEnable redraws it later.
		if (gameObject.activeSelf) {
			adjustSelectedCards();
			cardInventory.clearSelectedCards();
			cardInventory.refreshSelected();
		}
	}

	public List<BaseUserSelf.UserCard> getMaterials() {
		return arrSelectedCards;
	}
}
