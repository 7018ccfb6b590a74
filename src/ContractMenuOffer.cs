/*
 * Lists contract offers as a two-column grid of toggle blocks and tracks which offer is selected.
 * On enable, it fetches offers from the server if at least 180 seconds have passed since the last
 * fetch; otherwise it redraws the cached list. Each redraw clears the selection, rebuilds one
 * block for every offer whose negotiation has not failed, binds offers to blocks in order, and
 * sets the club info button and footer action from the selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ContractMenuOffer : MonoBehaviour
{
	public ContractScreen screen;
	
	private UserSelf user;
	
	private List<ContractOfferBase> offerList;
	private List<UIToggle> offerToggle;
	/// <summary>
	/// Once setOfferList has run this is never null; a null input gives an empty list.
	/// </summary>
	private List<BaseClubContractOffer> userOffers;

	private BaseClubContractOffer selectedOffer;

	public UIButton clubInfoButton;
	public UIScrollView contractScrollView;
	public GameObject contractContainer;
	public GameObject emptyObject;
	public GameObject baseContent;
	public GameObject loadingContent;
	
	private const int ROW_COUNT = 2;
	private const int ITEM_WIDTH = 438;
	private const int ITEM_HEIGHT = 170;
	private const int CONTENT_MIDDLE_BOUND = 4;

	private bool isInit;
	
	private const int DELAY = 180; // 3 mins
	/// <summary>
	/// Starts at 0, as does a reset, so the next enable always fetches because now − 0 is at least
	/// 180.
	/// </summary>
	private int lastSync;
	
	public ContractMenuOffer() {	
	}
	
	private void Awake() {
		user = UserSelf.GetInstance ();
		
		offerList = new List<ContractOfferBase>();
		offerToggle = new List<UIToggle>();
		isInit = true;
	}

	void OnEnable() {
		adjustSelected ();
		int now = UtilTime.GetCurrentTimestamp ();

		// Example: lastSync 1000 and now 1100 gives 100 < 180, so the cached offers are redrawn
		// without a request.
		if(now - lastSync >= DELAY) {
			baseContent.SetActive(false);
			loadingContent.SetActive(true);

			ClubRequestHandler.GetContractOffers(new ActionRequest.RequestCallback(onGetContractOffers));
		} else {
			refresh();
		}
	}

	void OnDisable() {
		// fire and forget, don't care about the result, 
		ActionRequest.GetInstance ().cancelSideLoading(new ActionRequest.RequestCallback(onGetContractOffers));
	}

	private void onGetContractOffers(string type, JObject result) {
		int now = UtilTime.GetCurrentTimestamp ();
		lastSync = now;
		
		List<BaseClubContractOffer> offers = result["contractoffers"].ToObject<List<BaseClubContractOffer>>();
		setOfferList(offers);

		baseContent.SetActive(true);
		loadingContent.SetActive(false);

		refresh ();
	}

	public void resetLastSync() {
		lastSync = 0;
	}
	
	private void adjustOfferList() {
		if (isInit == false) {
			return;
		}
		
		// Destroy takes effect at the end of the frame, so the old blocks are still children while
		// the new ones are added. The count below skips failed negotiations, so the number of
		// blocks matches the number of offers adjustView will bind.
		contractScrollView.ResetPosition ();

		offerList.Clear ();
		offerToggle.Clear ();

		// destory any other child
		for(int i = contractContainer.transform.childCount - 1; i >= 0; i--) {
			UnityEngine.Object.Destroy(contractContainer.transform.GetChild(i).gameObject);
		}
		
		int contentCount = 0;
		for (int i = 0; i < userOffers.Count; i++) {

			BaseUserSelf.UserNegotiation negoMatching = user.getNegotiation(userOffers[i].clubID);
			if(negoMatching != null && negoMatching.status == "failed") {
				continue;
			}

			contentCount++;
		}

		for (int i = 0; i < contentCount; i++) {

			// create offer object
			GameObject offerObject = UtilGeneral.ShowPrefab("00 Prefab/Block Content/Block Contract Offer", contractContainer.transform);
			
			offerList.Add(offerObject.GetComponent<ContractOfferBase>());
			offerToggle.Add(offerObject.GetComponent<UIToggle>());
		}

		if(contentCount > 0) {
			checkGuiding();
		}

		contractScrollView.ResetPosition ();
	}

	private void adjustView() {
		
		if (isInit == false || userOffers == null) {
			return;
		}

		int index = 0;

		// i walks the blocks and index walks userOffers. A failed offer moves index on but sets i
		// back, so the same block gets the next offer. Example: offers [A, failed B, C] give two
		// blocks, with A in block 0 and C in block 1.
		for(int i = 0; i < offerList.Count; i++) {
			// calculate position
			Vector3 coordinate = new Vector3 (i % ROW_COUNT * ITEM_WIDTH, -(i / ROW_COUNT * ITEM_HEIGHT));
			offerList[i].transform.localPosition = coordinate;

			// check if failed, and don't show
			BaseUserSelf.UserNegotiation negoMatching = user.getNegotiation(userOffers[index].clubID);
			if(negoMatching != null && negoMatching.status == "failed") {
				i--;
				index++;

				continue;
			}

			BaseClubContractOffer offer = userOffers[index];
			// hook up with view
			offerList[i].setOffer(offer);
			offerList[i].refresh();

			// also it's toggle, just to trigger select
			UIToggle toggle = this.offerToggle[i];
			// optionCanBeNone is lifted only while the toggle is switched off, so every block
			// starts unselected, and it is then restored.
			toggle.optionCanBeNone = true;
			toggle.value = false;
			toggle.optionCanBeNone = false;
			EventDelegate.Set (toggle.onChange, new EventDelegate.Callback (onToggleChange));

			index++;
		}

		if (offerList.Count == 0) {
			emptyObject.SetActive (true);
		} else {
			emptyObject.SetActive(false);
		}
		
	}

	/// <summary>
	/// No selection disables both controls. An offer with no clubID enables the footer action but
	/// not club info. Otherwise both are enabled.
	/// </summary>
	private void adjustSelected() {
		if(selectedOffer == null) {
			clubInfoButton.isEnabled = false;
			screen.footer.disableAction ();
		} else if (string.IsNullOrEmpty (selectedOffer.clubID)) {
			clubInfoButton.isEnabled = false;
			screen.footer.enableAction ();
		} else {
			clubInfoButton.isEnabled = true;
			screen.footer.enableAction ();
		}
	}

	private void adjustOffer() {

		// check previous selected
		clearSelected ();
		adjustOfferList();
		adjustView();
		adjustSelected ();

		contractScrollView.UpdateScrollbars(true);
	}

	private void onToggleChange() {
		UIToggle toggle = UIToggle.current;

		if(toggle.value) {
			// The toggle and block lists are filled in the same order, so the toggle's position is
			// also its block's position.
			int index = this.offerToggle.IndexOf(toggle);
			this.selectedOffer = offerList[index].getOffer();
			adjustSelected();

			for(int i = 0; i < this.offerList.Count; i++) {
				this.offerList[i].setSelected(i == index);
			}

			// When the offer-list tutorial hint is showing, a selection hides it and shows the
			// footer hint for signing.
			if(screen.guideOffers != null && screen.guideOffers.gameObject.activeSelf) {
				screen.guideOffers.gameObject.SetActive(false);
				screen.guideFooter.gameObject.SetActive(true);
				screen.guideFooter.label.text = Localization.Get("0000 Guiding - Sign Contract Negotiation");
			}
		}
	}

	public void setOfferList(List<BaseClubContractOffer> offer) {
		if (offer == null) {
			if (userOffers == null) {
				userOffers = new List<BaseClubContractOffer> ();
			} else {
				userOffers.Clear();
			}
		} else {
			userOffers = offer;
		}
	}

	public void clearSelected() {
		selectedOffer = null;
	}

	public void refresh() {
		adjustOffer ();
	}

	public BaseClubContractOffer getSelectedOffer() {
		return this.selectedOffer;
	}

	public void showClubInfo() {
		BaseClubContractOffer offer = getSelectedOffer ();
		if (offer != null && string.IsNullOrEmpty (offer.clubID) == false) {
			UtilGeneral.OpenClubProfile (offer.clubID);
		}
	}

	private void checkGuiding() {
		if(screen.guideOffers != null) {
			UserPersistence up = UserPersistence.GetInstance();
			UserPersistence.UserTutorial userTutorial = up.tutorial;
			// The offers hint is shown only while the tutorial's join-club intro goal is active.
			if(userTutorial.isIntroGoals(UtilTutorial.INTRO_GOALS_JOIN_CLUB)) {
				screen.guideOffers.gameObject.SetActive(true);
				screen.guideOffers.label.text = Localization.Get("0000 Guiding - Sign Contract Offer List");
			} else {
				screen.guideOffers.gameObject.SetActive(false);
			}
		}
	}
}
