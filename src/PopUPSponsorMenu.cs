/*
 * Shows the sponsor popup. When it is created, it reads the player's active sponsor and its
 * detail, fills a main item and one item for each other available sponsor, and lets the player
 * pick one through toggles. The current pick decides whether the sign button or the cancel button
 * is visible. Signing checks reputation and fame level, then asks for confirmation before sending
 * a select request; cancelling asks for confirmation before sending a cancel request. Both server
 * replies resync the sponsor data, refresh the home sponsor menu, show a result and close the
 * popup, which runs the static completion callback once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json.Linq;

public class PopUpSponsorMenu : MonoBehaviour {
    public static void setImmediateShow() {
        IsShowImmediate = true;
    }

    public static bool IsShowImmediate = false;
    /// <summary>
    /// Static so that ShowPopup can store it before the prefab exists; close invokes it and then
    /// clears it.
    /// </summary>
    private static EventDelegate.Callback OnFinished;

    /// <summary>
    /// Horizontal spacing, in local units, between the available-sponsor items.
    /// </summary>
    private const int ITEM_WIDTH = 228;

    public PopupSponsorItem mySponsor;
    public Transform sponsorContainer;
    /// <summary>
    /// Pool of item views. Element 0 is the template cloned when more items are needed, and extra
    /// items are hidden rather than destroyed.
    /// </summary>
    public List<PopupSponsorItem> listAvailSponsors;
    public UILabel fameLabel;
    public UIButton cancelButton;
    public UIButton signButton;
    public UIButton closeButton;

    private BaseSponsorData activeSponsorData;
    private BaseUserSelf.QuestSponsor activeQuestSponsor;
    /// <summary>
    /// Sponsor id picked through a toggle. Empty means nothing is picked, which hides both action
    /// buttons.
    /// </summary>
    private string selectedSponsor;
    private UserSelf userData;

    public static void ShowPopup(EventDelegate.Callback _onFinished) {
        // A null callback leaves any previously stored callback in place.
        IsShowImmediate = false;
        if (_onFinished != null) {
            OnFinished = _onFinished;
        }
        UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Sponsor Giveaway");
    }

    /// <summary>
    /// Runs when the prefab is instantiated, so the popup fills itself from the user state as it
    /// appears.
    /// </summary>
    private void Awake() {
        userData = UserSelf.GetInstance();
        selectedSponsor = string.Empty;

        this.updateSponsorData();
        this.show();        
    }

    private void updateSponsorData() {
        activeQuestSponsor = userData.sponsor;
        activeSponsorData = userData.getActiveDetail();
    }

    private void show() {
        int remainingClaims;
        int secondsRemaining = userData.calculateRemainingTime();
        // A negative maxClaim is passed on as -1 rather than subtracted. Otherwise, for example,
        // maxClaim 5 with 2 claims already made gives 3 remaining.
        if (activeSponsorData.maxClaim < 0) {
            remainingClaims = -1;
        } else {
            remainingClaims = activeSponsorData.maxClaim - userData.sponsor.totalClaim;
        }

        mySponsor.setMySponsor(activeSponsorData, remainingClaims, secondsRemaining);
        int j = 0;

        // The active sponsor is skipped, so j counts only the items shown and can fall behind i.
        for (int i = 0; i < activeQuestSponsor.availSponsors.Count; i++) {
            if (!activeQuestSponsor.availSponsors[i].Equals(activeQuestSponsor.activeSponsor)) {
                PopupSponsorItem item;

                // Grows the pool by cloning the template under the container when there are fewer
                // views than sponsors to show.
                if (listAvailSponsors.Count <= j) {
                    GameObject go = UtilGeneral.ShowPrefab(listAvailSponsors[0].gameObject, sponsorContainer);
                    item = go.GetComponent<PopupSponsorItem>();
                    listAvailSponsors.Add(item);
                }
                item = listAvailSponsors[j];
                
                item.gameObject.SetActive(true);
                // Items are laid out in a single row; the third shown item (j = 2) sits at x = 228
                // * 2 = 456.
                item.transform.localPosition = new Vector3(ITEM_WIDTH * j, 0);
                BaseSponsorData sponsorData = SystemSponsor.GetInstance().GetSponsorById(activeQuestSponsor.availSponsors[i]);
                item.setAvailSponsorData(sponsorData);

                j++;
            }
        }

        // Hides pooled items left over from an earlier, longer list.
        for (; j < listAvailSponsors.Count; j ++) {
            listAvailSponsors[j].gameObject.SetActive(false);
        }

        fameLabel.text = UtilTextFormat.FormatNumber(userData.reputation);

        // Resetting the pick hides both buttons until a toggle is turned on.
        selectedSponsor = string.Empty;
        this.updateButtonUI();
    }

    /// <summary>
    /// Only a toggle switching on changes the pick. Switching off is ignored, so the last picked id
    /// stays.
    /// </summary>
    public void onToggleChange() {
        UIToggle toggle = UIToggle.current;
        if (toggle.value) {
            PopupSponsorItem item = toggle.GetComponent<PopupSponsorItem>();
            selectedSponsor = item.sponsorData.sponsorID;
            this.updateButtonUI();
        }
    }

    /// <summary>
    /// No pick, or the configured default sponsor, shows neither button; the current active sponsor
    /// shows only cancel; any other sponsor shows only sign.
    /// </summary>
    private void updateButtonUI() {

        if (string.IsNullOrEmpty(selectedSponsor)) {
            cancelButton.gameObject.SetActive(false);
            signButton.gameObject.SetActive(false);

        } else {
            if (selectedSponsor.Equals(SystemConfig.GetInstance().config.confDefaultSponsorId)) {
                cancelButton.gameObject.SetActive(false);
                signButton.gameObject.SetActive(false);

            } else if (selectedSponsor.Equals(activeSponsorData.sponsorID)) {
                cancelButton.gameObject.SetActive(true);
                signButton.gameObject.SetActive(false);
            } else {
                cancelButton.gameObject.SetActive(false);
                signButton.gameObject.SetActive(true);
            }
        }
    }

    public void selectSponsorOnClick() {
        BaseSponsorData selected = SystemSponsor.GetInstance().GetSponsorById(this.selectedSponsor);
        // Picking the sponsor that is already active does nothing.
        if (!selected.sponsorID.Equals(activeQuestSponsor.activeSponsor)) {
            int fame = userData.reputation;
            int lvl = userData.fameLevel;
            bool isAvailable = false;
            for (int i = 0; i < activeQuestSponsor.availSponsors.Count; i++) {
                if (activeQuestSponsor.availSponsors[i].Equals(selectedSponsor)) {
                    isAvailable = true;
                    break;
                }
            }

            // An id that is not in the available list is ignored without any feedback.
            if (!isAvailable) {
                return;
            }

            // Reputation is checked before fame level, so only the first shortfall is reported.
            if (fame < selected.cost) {
                GeneralPopupCostNotEnough popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();
                popup.setDataGeneral(GeneralPopupCostNotEnough.CostType.Reputation, selected.cost, fame);
            } else if (lvl < selected.fameProgress) {
                GeneralPopupCostNotEnough popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();
                popup.setDataGeneral(GeneralPopupCostNotEnough.CostType.FameLevel, selected.fameProgress, lvl);

            } else {
                PopupSponsorConfirmation pop = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Sponsor Confirmation").GetComponent<PopupSponsorConfirmation>();
                string titlePopup = Localization.Get("0201 Sponsor - Select Confirmation - 1");
                string captionPopup = string.Format(Localization.Get("0201 Sponsor - Select Confirmation - 2"), selected.name);
                pop.showLayout(titlePopup, captionPopup, selected.cost, 
                    selected.logo, selected.background, selected.overlayColor, userData.reputation, delegate() {
                        this.selectSponsor();
                    });
            }
        }
    }

    public void selectSponsor() {
        QuestRequestHandler.SelectSponsor(this.selectedSponsor, this.sponsorSelectCallback);
    }

    private void sponsorSelectCallback(string tipe, JObject retData) {
        // The server reply replaces the local sponsor state before anything reads it.
        userData.syncDataWithJSON("sponsor", retData);

        BaseSponsorData selected = SystemSponsor.GetInstance().GetSponsorById(userData.sponsor.activeSponsor);
        // Reputation is deducted locally, using the cost of the sponsor the server now reports as
        // active.
        userData.modifyReputation(-selected.cost);
        // Refreshes the cached fields so that later reads match the synced state.
        this.updateSponsorData();

        HomeSponsorMenu.UpdateSponsorData();

        this.showNewspaperSponsor();

        this.close();
    }

    public void showNewspaperSponsor() {
        Debug.Log("Show Popup Newspaper");

        NewspaperSponsor.showPopup(userData.sponsor.activeSponsor);

    }

    public void cancelSponsorOnClick() {
        BaseSystemConfig config = SystemConfig.GetInstance().config;
        BaseSponsorData selected = SystemSponsor.GetInstance().GetSponsorById(this.selectedSponsor);
        // The default sponsor cannot be cancelled; only the active sponsor gets a cancel
        // confirmation.
        if (selected.sponsorID.Equals(config.confDefaultSponsorId)) {
            return;
        }
        if (selected.sponsorID.Equals(activeQuestSponsor.activeSponsor)) {
            GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
            popup.activateLayoutAcceptCancel(Localization.Get("0000 Confirmation - Title"),
                string.Format(Localization.Get("0201 Sponsor - Cancel Confirmation"), selected.name),
                delegate() {
                    this.cancelSponsor();
                });
            popup.setLayoutAcceptCancelBtnText(Localization.Get("0000 Confirmation - Yes"), Localization.Get("0000 Confirmation - No"));
        }
    }

    private void cancelSponsor() {
        QuestRequestHandler.CancelSponsor(this.sponsorCancelCallback);
    }

    private void sponsorCancelCallback(string type, JObject retData) {
        userData.syncDataWithJSON("sponsor", retData);
        this.updateSponsorData();

        HomeSponsorMenu.UpdateSponsorData();

        GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
        // activeSponsorData has just been refreshed, so the message names the sponsor that is
        // active after cancelling.
        popup.activateLayoutAccept(Localization.Get("0201 Sponsor - Cancel Result Title"),
                                    string.Format(Localization.Get("0201 Sponsor - Cancel Result Content"), activeSponsorData.name),
                                    null);
        
        this.close();
    }

    public void close() {
        // The callback runs only once, because clearing it stops a later popup from reusing it.
        if (OnFinished != null) {
            OnFinished();
            OnFinished = null;
        }
       
        this.gameObject.SetActive(false);
        GameObject.Destroy(this.gameObject);
    }



    
}
