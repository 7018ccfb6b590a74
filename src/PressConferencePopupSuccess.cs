/*
 * Shows the result after an answer is submitted: one of two layouts depending on whether spirit
 * was gained, a message with the answer interval, and a side-coloured arrow. While the popup is
 * enabled, the first footer currency entry is focused. SetData must run before the object is
 * enabled, because OnEnable reads baseScreen and only SetData assigns it.
 */
using UnityEngine;

public class PressConferencePopupSuccess : MonoBehaviour {
    #region EDITOR PROPERTIES

    public GameObject containerGainSpirit;
    public GameObject containerNoSpirit;

    public UISprite iconSideGainSpirit;
    public UISprite iconSideNoSpirit;

    public UILabel labelSpirit;
    public UILabel labelInfo;

    #endregion

    #region PRIVATE FIELDS

    private PressConferenceScreen baseScreen;

    #endregion

    #region BUILT IN UNITY METHODS

    /**
     * Unity's built in method 
     * Will be fire up when SetActive(true)
     **/
    void OnEnable() {
        baseScreen.footer.getFooterCurrency(0).setFocus(true);
    }

    /**
     * Unity's built in method 
     * Will be fire up when SetActive(false)
     **/
    void OnDisable() {
        baseScreen.footer.getFooterCurrency(0).setFocus(false);
    }

    #endregion

    #region PUBLIC METHODS

    public void SetData(PressConferenceScreen screen, string userSide, int spiritIncr) {
        baseScreen = screen;
        UISprite toChangeIconSide;
        // The configured interval between answers is formatted as a time-left string for the info
        // message.
        string timeRemark = UtilTime.GetFormattedTimeLeft(SystemConfig.GetInstance().config.confPressConference.interval, UtilTime.TimeFormat.TIMELEFT);

        // Zero or a negative gain selects the no-spirit layout; labelSpirit is left unchanged in
        // that branch.
        if(spiritIncr > 0) {
            containerGainSpirit.SetActive(true);
            containerNoSpirit.SetActive(false);
            toChangeIconSide = iconSideGainSpirit;
            
            labelInfo.text = string.Format(Localization.Get("1013 PressConf - Popup Success Info Gain Spirit"), timeRemark);
            labelSpirit.text = string.Format(Localization.Get("0000 General - Increase"), UtilTextFormat.FormatNumber(spiritIncr));
        } else {
            containerGainSpirit.SetActive(false);
            containerNoSpirit.SetActive(true);
            toChangeIconSide = iconSideNoSpirit;

            labelInfo.text = string.Format(Localization.Get("1013 PressConf - Popup Success Info No Spirit"), timeRemark);
        }

        // Only "HOME" gets the unflipped arrow in the home colour; any other side is flipped and
        // given the away colour.
        if(userSide == "HOME") {
            toChangeIconSide.flip = UIBasicSprite.Flip.Nothing;
            toChangeIconSide.color = UtilColor.GetInstance().colorPressConfArrowHome;
        } else {
            toChangeIconSide.flip = UIBasicSprite.Flip.Horizontally;
            toChangeIconSide.color = UtilColor.GetInstance().colorPressConfArrowAway;
        }
    }

    #endregion
}
