using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Shows the cost, success chance and material count before evolving, sends the evolve request and
/// applies the server reply.
/// </summary>
public class SkillCardSubmenuEvolveSummary : MonoBehaviour {
	public SkillCardScreen screen;						// the screen where this scene is in
	public SkillCardDetailLarge prevCardDetail;			// card before evolution
	public SkillCardDetailLarge newCardDetail;			// card after evolution
	public UILabel successRateLabel;					// percentage of chance to success
	public UILabel evolveCostLabel;						// cost of evolving
	public UILabel labelCardsUsed;						// cards used for evolving

	private UserSelf user;								// the user data
	private SkillCardAction action;						// action data class for skill card related action
	private SystemCard systemCard;						// system card data
	private BaseUserSelf.UserCard mainCardData;			// user card data of main card
	private BaseSystemCard nextCardData;				// system card data of next version
	private List<BaseUserSelf.UserCard> arrMaterials;	// user card data of materials
	private bool isInit;								// flag to track widget is initialized



	/*
	 * monobehaviour lifecycle
	 */
	private void Awake() {
		action = SkillCardAction.GetInstance();
		systemCard = SystemCard.GetInstance();
		arrMaterials = new List<BaseUserSelf.UserCard>();
		// A refresh that comes before Awake does nothing.
		isInit = true;
	}

	private void OnEnable() {
		user = UserSelf.GetInstance();
		refresh();
	}



	/*
	 * initialization
	 */
	private void adjustCardInfo() {
		// if screen not ready yet, bail
		if (!isInit || mainCardData == null)
			return;

		BaseSystemCard card = systemCard.getCardById(mainCardData.itemID);
		// The next version comes from the main card's evolve id. nextCardData is only filled here,
		// so showAddMaterialsEvolve passes null until this has run with a main card.
		nextCardData = systemCard.getCardById(card.evolve);
		prevCardDetail.setCard(mainCardData);
		newCardDetail.setCard(nextCardData);
		prevCardDetail.refresh();
		newCardDetail.refresh();

		int evoCost		= action.getEvolveCost(mainCardData);
		float chance	= action.getEvolveChance(mainCardData, arrMaterials);
		successRateLabel.text = string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(chance, "n0"));
		evolveCostLabel.text = UtilTextFormat.FormatNumber(evoCost);
		labelCardsUsed.text = string.Format(Localization.Get("0801 Evolve - Cards Used"), arrMaterials.Count);

		screen.footer.enableAction();
	}



	/*
	 * public method
	 */
	public void setMainCardData(BaseUserSelf.UserCard targetCard) {
		mainCardData = targetCard;
	}

	public void setMaterialsCard(List<BaseUserSelf.UserCard> materials) {
		// Own copy, so clearing or editing the caller's list leaves this one unchanged.
		arrMaterials = new List<BaseUserSelf.UserCard>();
		arrMaterials.AddRange(materials);
	}

	public void refresh() {
		adjustCardInfo();
	}

	public void showAddMaterialsEvolve() {
		screen.showAddMaterialsEvolve(mainCardData, nextCardData, arrMaterials);
	}

	public void clearMaterials() {
		if (arrMaterials != null)
			arrMaterials.Clear();
	}

	public void showEvolveConfirmation() {
		if (mainCardData == null)
			return;

		// Cash is checked here before confirming. The reply's currcash sets the final value
		// afterwards.
		if (user.cash < action.getEvolveCost(mainCardData)) {
			GeneralPopup.ShowErrorLocalize("0000 Error - Title", "0000 Error - Cash", "0000 Confirmation - OK");
			return;
		}

		screen.popupConfirmation.showEvolve(mainCardData, onConfirmation);
	}

	private void onConfirmation() {
		screen.popupConfirmation.hide();

		ActionRequest.RequestCallback progress = screen.popupConfirmation.showEvolveProgression(doEvolveCardCallback);
		// The request reports through the progress popup, which was handed doEvolveCardCallback.
		CardRequestHandler.DoEvolveCard(mainCardData.itemID, mainCardData.uidx, arrMaterials, progress);
	}

	private void doEvolveCardCallback(string type, JObject data) {
		screen.popupConfirmation.hide();

		// The reply must carry usercards, spiritincr, currcash and success, because the casts
		// throw if any is missing. newcard is only read on success.
		user.syncDataWithJSON("cards", data["usercards"]);
		user.modifySpirit((int)data["spiritincr"]);
		user.cash = (int)data["currcash"];
		bool success = (bool)data["success"];		

		// The name is read before mainCardData is cleared below.
		string mainCardName = mainCardData.name;
		if (success) {
			BaseUserSelf.UserCard card = data["newcard"].ToObject<BaseUserSelf.UserCard>();
			screen.popupResult.showEvolution(card, mainCardName);
		} else {
			screen.popupResult.showEvolveFail(mainCardData);
		}

		// go to main menu
		mainCardData = null;
		// Both this list and the add-materials list are emptied, so the next evolve starts with no
		// materials.
		clearMaterials();
		screen.menuEvolveAddMaterials.clearMaterials();
		screen.footer.updateFooter();
		screen.submenuManager.gotoSubMenuLevel(1);
		screen.subMenuMain.adjustSubMenuIndicator();
	}
}
