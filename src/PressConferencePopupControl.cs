/*
 * Registers the success popup on Awake, then fills the popup with the screen, user side and spirit
 * gain before showing it.
 */
using UnityEngine;

public class PressConferencePopupControl : BaseMultiPopupControl {
    public PressConferenceScreen baseScreen;
    public PressConferencePopupSuccess popupSuccess;
    
    void Awake() {
        registerPopup(popupSuccess.gameObject);
    }

    #region PUBLIC METHODS

    public void showPopupSuccess(string userSide, int spiritIncr) {
        popupSuccess.SetData(baseScreen, userSide, spiritIncr);
        show(popupSuccess.gameObject);
    }

    #endregion


}
