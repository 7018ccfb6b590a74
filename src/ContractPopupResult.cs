/*
 * Popup that reports a contract outcome with the club logo, the club name, a formatted salary and
 * an info text. It has three variants: joining directly, joining at a later date (which also shows
 * the date), and a salary raise. Each show method activates the popup and stores a callback, and
 * hide deactivates it and runs that callback.
 */
using UnityEngine;

public class ContractPopupResult : MonoBehaviour {
    // Public attributes
    public UITextureSwitcher clubLogoTexture;
    public UILabel clubNamelabel;
    public UILabel salaryLabel;
    public UILabel infoLabel;
    public UILabel infoDate;

    // Private Attributes
    private EventDelegate.Callback onHide;

    public void showDirect(string clubID, string clubName, int salary, EventDelegate.Callback callback) {
        gameObject.SetActive(true);
        string info = Localization.Get("1401 Popup Result - Direct Join");
        clubLogoTexture.loadTexture(UtilClub.GetClubLogo(clubID));
        clubNamelabel.text = clubName;
        salaryLabel.text = UtilTextFormat.FormatNumber(salary);
        infoLabel.text = info;
        infoDate.text = string.Empty;
        onHide = callback;
    }

    public void showIndirect(string clubID, string clubName, int salary, int activeTime, EventDelegate.Callback callback) {
        gameObject.SetActive(true);
        string info = Localization.Get("1401 Popup Result - Info Join");
        // activeTime is formatted as a local day-month-year date for the join date label.
        string dateStr = UtilTime.GetFormattedLocalTime(activeTime, UtilTime.TimeFormat.DATE_MONTH_YEAR2);
        clubLogoTexture.loadTexture(UtilClub.GetClubLogo(clubID));
        clubNamelabel.text = clubName;
        salaryLabel.text = UtilTextFormat.FormatNumber(salary);
        infoLabel.text = info;
        infoDate.text = dateStr;
        onHide = callback;
    }

    public void showRaiseSalary(string clubID, string clubName, int salary, EventDelegate.Callback callback) {
        gameObject.SetActive(true);
        string info = Localization.Get("1401 Popup Result - Raise Salary");
        clubLogoTexture.loadTexture(UtilClub.GetClubLogo(clubID));
        clubNamelabel.text = clubName;
        salaryLabel.text = UtilTextFormat.FormatNumber(salary);
        infoLabel.text = info;
        infoDate.text = string.Empty;
        onHide = callback;
    }

    public void hide() {
        gameObject.SetActive(false);
        // Runs the callback stored by the last show call, so a show method must have been called
        // before hide.
        onHide();
    }
}
