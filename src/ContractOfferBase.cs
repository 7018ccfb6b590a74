/*
 * Shows one club contract offer as a card. It uses a professional layout for "pro_clubid" offers
 * and an amateur layout for "amt_tier" offers, and hides both for any other type. The offer is
 * stored by setOffer and drawn by refresh, which runs on every enable and can be called again
 * after the offer changes. For pro offers, it checks whether the user already negotiates with that
 * club and, if so, shows the ongoing block with a bar filled by the remaining patience.
 * setSelected swaps two groups of objects independently of the offer.
 */
using UnityEngine;

public class ContractOfferBase : MonoBehaviour {
    public GameObject blockProSelect;
    public GameObject blockOngoingProS;
    public GameObject blockSelectProS;
    public UILabel labelClubProS;
    public UILabel labelPosProS;
    public UILabel labelFameProS;
    public UITextureSwitcher textureClubProS;
    public UITextureSwitcher textureCompProS;
    public UISprite spriteNegotiationProS;

    public GameObject blockAmtSelect;
    public UISprite spriteHeaderAmtS;
    public UILabel labelClubAmtS;
    public UILabel labelPosAmtS;
    public UILabel labelFameAmtS;
    public UITextureSwitcher textureClubAmtS;
    public UITextureSwitcher textureCompAmtS;

    public GameObject blockProRandom;

    public GameObject[] blockInfoSelected;
    public GameObject[] blockInfoNonSelected;

    // Private attributes
    private BaseClubContractOffer mOffer;
    private UserSelf user;
    private BaseSystemConfig systemConfig;
    /// <summary>
    /// Set in Awake, so a refresh before Awake does nothing instead of reading the unset user and
    /// config.
    /// </summary>
    private bool isInit;

    void Awake() {
        user = UserSelf.GetInstance();
        systemConfig = SystemConfig.GetInstance().config;
        isInit = true;
    }

    void OnEnable() {
        refresh();
    }

    public void setOffer(BaseClubContractOffer offer) {
        mOffer = offer;
    }

    public BaseClubContractOffer getOffer() {
        return mOffer;
    }

    public void refresh() {
        // Fail safe
        if (!isInit || mOffer == null) return;

        // Reset
        blockProSelect.SetActive(false);
        blockAmtSelect.SetActive(false);
        blockProRandom.SetActive(false);

        // Change UI depends on type proSelect / amataurSelection
        string offerType = mOffer.type;
        switch (offerType) {
        case "pro_clubid":
            blockProSelect.SetActive(true);
            BaseUserSelf.UserNegotiation negotiation = user.getNegotiation(mOffer.clubID);
            bool isNegotiate = (negotiation != null);
            blockOngoingProS.SetActive(isNegotiate);
            blockSelectProS.SetActive(!isNegotiate);
            labelClubProS.text = mOffer.name;
            // With no state, only the competition name is shown; otherwise the localized state and
            // the competition are combined through a format string.
            if (string.IsNullOrEmpty(mOffer.state)) {
                labelPosProS.text = mOffer.compFullname;
            } else {
                labelPosProS.text = string.Format(Localization.Get("1401 Offer - Label Position"), Localization.Get(mOffer.state), mOffer.compFullname);
            }
            labelFameProS.text = UtilTextFormat.FormatNumber(mOffer.reputation);
            textureClubProS.loadTexture(UtilClub.GetClubLogo(mOffer.clubID));
            textureCompProS.loadTexture(UtilCompetition.GetCompLogo(mOffer.compID));
            if (isNegotiate) {
                // Patience is shown as a fraction, for example 3 of numPatience 5 fills 0.6; the
                // float casts avoid integer division, which would give 0.
                float patience = (float)negotiation.patience / (float)systemConfig.confContracts.numPatience;
                spriteNegotiationProS.fillAmount = patience;
            }
            break;
        case "amt_tier":
            blockAmtSelect.SetActive(true);
            spriteHeaderAmtS.color = UtilColor.GetAmateurColor(mOffer.compID);
            labelClubAmtS.text = mOffer.name;
            labelPosAmtS.text = mOffer.compFullname;
            labelFameAmtS.text = UtilTextFormat.FormatNumber(mOffer.reputation);
            textureClubAmtS.loadTexture(UtilClub.GetClubLogo(mOffer.clubID));
            textureCompAmtS.loadTexture(UtilCompetition.GetCompLogo(mOffer.compID));
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// true shows every object in blockInfoSelected and hides every object in blockInfoNonSelected,
    /// and false does the reverse.
    /// </summary>
    public void setSelected(bool selected) {
        foreach (GameObject obj in blockInfoSelected) {
            obj.SetActive(selected);
        }
        foreach (GameObject obj in blockInfoNonSelected) {
            obj.SetActive(!selected);
        }
    }
}
