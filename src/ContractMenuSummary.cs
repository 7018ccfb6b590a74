/*
 * Fills a contract summary panel with club details, localized texts, a salary and a status sprite
 * each time the panel is enabled. Callers pick one of six situations with setType, or use
 * setOfferFailed, which also stores the rejected offer. These setters must run before the object
 * is enabled, because OnEnable reads the stored type. Depending on the type, club data comes from
 * the user's contract, from the failed offer, or from the user's current club; if none is found,
 * the labels keep their previous contents. Two result blocks are toggled so that only the
 * failed-negotiation case shows the second block.
 */
using UnityEngine;

public class ContractMenuSummary : MonoBehaviour {
    // Public Attributes
    public ContractScreen screen;
    public UITextureSwitcher clubLogoTexture;
    public UILabel clubNameLabel;
    public UILabel clubFameLabel;
    public UILabel clubDetailLabel;
    public UILabel titleLabel;
    public UILabel playerNameLabel;
    public UILabel descLabel;
    public UILabel negoTitleLabel;
    public UISprite situationSprite;
    public UILabel situationLabel;
    public UILabel salaryLabel;
    public GameObject blockResult1;
    public UILabel situationLabel2;
    public GameObject blockResult2;

    // Private Attributes
    private UserSelf user;
    /// <summary>
    /// If no setter runs, this keeps the first enum value, TRANSFER_CLUB.
    /// </summary>
    private SCREEN_TYPE summaryType;
    /// <summary>
    /// Only read in the NEGOTIATION_FAILED case, and filled by setOfferFailed.
    /// </summary>
    private BaseClubContractOffer failedOffer;

    public enum SCREEN_TYPE {
        TRANSFER_CLUB, NEGOTIATION_FAILED, RAISE_INVALID, RAISE_SUCCESS, RAISE_FAILED, RAISE_AMATEUR
    }

    void Awake() {
        user = UserSelf.GetInstance();
    }

    void OnEnable() {
        // The panel is rebuilt on every enable, so a setter call takes effect on the next enable,
        // not at once.
        adjustInfo();
    }

    private void adjustInfo() {
        // Club stuffs
        int clubReputation = 0;
        string clubName = string.Empty;
        string clubCompName = string.Empty;
        string situationStr = string.Empty;
        string situationSpriteName = string.Empty;
        string logoTexture = string.Empty;
        string salaryStr = string.Empty;

        string title = string.Empty;
        string desc = string.Empty;
        string negoTitle = string.Empty;

        BaseClubData clubData = null;
        // Both blocks are reset first because only NEGOTIATION_FAILED flips them; otherwise a
        // previous failed view would leave the second block showing.
        blockResult1.SetActive(true);
        blockResult2.SetActive(false);
        switch (summaryType) {
        case SCREEN_TYPE.TRANSFER_CLUB:
            BaseUserSelf.UserContract contractSelf = user.contract;

            // The lookup may yield null, which ends the method at the null check below.
            clubData = ClubDataGetter.GetInstance().getClubDataById(contractSelf.clubID);
            salaryStr = UtilTextFormat.FormatNumber(contractSelf.salary);
            break;
        case SCREEN_TYPE.NEGOTIATION_FAILED:
            // Copies the offer's fields into a temporary BaseClubData so the shared code below can
            // read the same fields in every case.
            clubData = new BaseClubData();
            clubData.clubID     = failedOffer.clubID;
            clubData.name       = failedOffer.name;
            clubData.reputation = failedOffer.reputation;
            clubData.compFullname = failedOffer.compFullname;
            blockResult1.SetActive(false);
            blockResult2.SetActive(true);
            break;
        case SCREEN_TYPE.RAISE_INVALID:
        case SCREEN_TYPE.RAISE_SUCCESS:
        case SCREEN_TYPE.RAISE_FAILED:
        case SCREEN_TYPE.RAISE_AMATEUR:
            BaseUser.UserClubDetail uDetails = user.clubDetails;
            clubData = user.clubData;
            salaryStr = UtilTextFormat.FormatNumber(uDetails.salary);
            break;
        }
        
        // Returning here leaves every label with its earlier text, although the block toggles
        // above have already been applied.
        if (clubData == null) return;

        // Club stuffs
        clubReputation = clubData.reputation;
        clubName = clubData.name;
        clubCompName = clubData.compFullname;
        logoTexture = UtilClub.GetClubLogo(clubData.clubID);

        // Determine text
        switch (summaryType) {
        case SCREEN_TYPE.TRANSFER_CLUB:
            BaseUserSelf.UserContract contract = user.contract;
            title = Localization.Get("1401 Summary - Title Transfer");
            desc = Localization.Get("1401 Summary - Content Transfer");
            negoTitle = Localization.Get("1401 Summary - InfoTitle Transfer");
            // The transfer sentence is filled with the club name and the contract's transfer time,
            // formatted as a full local time.
            situationStr = string.Format(Localization.Get("1401 Summary - InfoDesc Transfer"), clubName, UtilTime.GetFormattedLocalTime(contract.transfer, UtilTime.TimeFormat.FULL));
            situationSpriteName = "general_icon_satisfied_03";
            break;
        case SCREEN_TYPE.NEGOTIATION_FAILED:
            title = Localization.Get("1401 Summary - Title Failed");
            desc = Localization.Get("1401 Summary - Content Failed");
            negoTitle = Localization.Get("1401 Summary - InfoTitle Failed");
            situationStr = Localization.Get("1401 Summary - InfoDesc Failed");
            situationSpriteName = "general_icon_satisfied_01";
            break;
        case SCREEN_TYPE.RAISE_FAILED:
            title = Localization.Get("1401 Summary - Title Reject");
            desc = Localization.Get("1401 Summary - Content Reject");
            negoTitle = Localization.Get("1401 Summary - InfoTitle Reject");
            situationStr = Localization.Get("1401 Summary - InfoDesc Reject");
            situationSpriteName = "general_icon_satisfied_01";
            break;
        case SCREEN_TYPE.RAISE_SUCCESS:
            title = Localization.Get("1401 Summary - Title Success");
            desc = Localization.Get("1401 Summary - Content Success");
            negoTitle = Localization.Get("1401 Summary - InfoTitle Success");
            situationStr = Localization.Get("1401 Summary - InfoDesc Success");
            situationSpriteName = "general_icon_satisfied_02";
            break;
        case SCREEN_TYPE.RAISE_INVALID:
            title = Localization.Get("1401 Summary - Title Invalid");
            desc = Localization.Get("1401 Summary - Content Invalid");
            negoTitle = Localization.Get("1401 Summary - InfoTitle Invalid");
            situationStr = Localization.Get("1401 Summary - InfoDesc Invalid");
            situationSpriteName = "general_icon_satisfied_01";
            break;
        case SCREEN_TYPE.RAISE_AMATEUR:
            title = Localization.Get("1401 Summary - Title Amateur");
            desc = Localization.Get("1401 Summary - Content Amateur");
            negoTitle = Localization.Get("1401 Summary - InfoTitle Amateur");
            situationStr = Localization.Get("1401 Summary - InfoDesc Amateur");
            situationSpriteName = "general_icon_satisfied_01";
            break;
        }

        clubNameLabel.text = clubName;
        clubDetailLabel.text = clubCompName;
        titleLabel.text = title;
        descLabel.text = desc;
        negoTitleLabel.text = negoTitle;
        situationLabel.text = situationStr;
        // The same text goes to both situation labels because only one of the two result blocks is
        // visible at a time.
        situationLabel2.text = situationStr;
        // salaryStr stays empty for NEGOTIATION_FAILED, so the salary label is cleared in that
        // case.
        salaryLabel.text = salaryStr;
        clubFameLabel.text = UtilTextFormat.FormatNumber(clubReputation);
        playerNameLabel.text = string.Format(Localization.Get("1401 Contract - Label Dear Player"), user.nameFirst, user.nameLast);
        situationSprite.spriteName = situationSpriteName;
        clubLogoTexture.loadTexture(logoTexture);
    }

    public void setType(SCREEN_TYPE type) {
        summaryType = type;
    }

    /// <summary>
    /// Also sets the type, so a later setType call replaces NEGOTIATION_FAILED while keeping the
    /// stored offer.
    /// </summary>
    public void setOfferFailed(BaseClubContractOffer offer) {
        failedOffer = offer;
        summaryType = SCREEN_TYPE.NEGOTIATION_FAILED;
    }
}
