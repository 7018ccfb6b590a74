/*
 * Fills a popup telling the player that a cost exceeds what they own. It shows the required and
 * owned amounts, a title built from a localized cost name, and the cost's icon on both sprites.
 * For each CostType, setDataGeneral picks either the General button layout, whose confirm and
 * cancel both destroy the popup, or the Linking layout, whose single button runs a follow-up
 * action and then destroys the popup. setDataToken stores the token ID first because the Token
 * case builds the icon name from it.
 */
using UnityEngine;

public class GeneralPopupCostNotEnough : MonoBehaviour {
	
	/// <summary>
	/// General shows confirm and cancel; Linking shows one button with a follow-up action.
	/// </summary>
	private enum Layout {
		General,
        Linking
	}
	
	public enum CostType {
		Cash,
		Gold,
		Energy,
		Condition,
		TrainingPoint,
        Token,
        Reputation,
        FameLevel
	}
	
	//icon
	public UISprite iconCostRequired;
	public UISprite iconCostOwned;
	
	//label number
	public UILabel labelCostAmount;
	public UILabel labelOwnedAmount;
	
	//label info
	public UILabel labelTitle;
	
	//layout buttons
	public GameObject layoutButtonsGeneral;
    public GameObject layoutButtonsLinking;
	
	//buttons
	public UIButton buttonLinking;
	public UIButton buttonConfirm;
	public UIButton buttonCancel;
    
    //buttons label
	public UILabel labelLinking;
	public UILabel labelConfirm;
	public UILabel labelCancel;
    
    /// <summary>
    /// Set only by setDataToken and read only when building the Token icon name.
    /// </summary>
    private string itemID;
	
	public void setDataToken(int costAmount, int ownedAmount, string tokenID) {
        // Must come before setDataGeneral, which reads itemID in the Token case.
        itemID = tokenID;
        setDataGeneral(CostType.Token, costAmount, ownedAmount);
    }
	
	public void setDataGeneral(CostType costType, int costAmount, int ownedAmount) {
		//show layout
		layoutButtonsGeneral.SetActive(true);
		
		labelCostAmount.text = UtilTextFormat.FormatNumber(costAmount);
		labelOwnedAmount.text = UtilTextFormat.FormatNumber(ownedAmount);
		
        // Set replaces earlier handlers, so calling setDataGeneral again does not stack extra
        // close handlers.
        EventDelegate.Set(buttonConfirm.onClick, closePopup);
        labelConfirm.text = Localization.Get("0000 Confirmation - OK");
        EventDelegate.Set(buttonCancel.onClick, closePopup);
        labelCancel.text = Localization.Get("0000 Confirmation - Cancel");
		
		// Only Gold and Energy use the Linking layout; every other type shows confirm and cancel.
		switch(costType) {
			case CostType.Cash:
				setLayout(Layout.General);
				labelTitle.text = string.Format(Localization.Get("0000 General Cost - Title"), Localization.Get("0000 General Cost - Cash"));
				// The owned and required icons always share one sprite name.
				iconCostOwned.spriteName = iconCostRequired.spriteName = "home_icon_money_01";
				break;
			case CostType.Gold:
                setLayoutLinking(openPremiumScreen, Localization.Get("0000 General Cost - Action Add Gold"));
				labelTitle.text = string.Format(Localization.Get("0000 General Cost - Title"), Localization.Get("0000 General Cost - Gold"));
				iconCostOwned.spriteName = iconCostRequired.spriteName = "home_icon_gold_01";
                //has premium url or not
                buttonLinking.isEnabled = ConfigBuild.PREMIUM_ENABLED;
				break;
			case CostType.Energy:
                setLayoutLinking(showPopupRefillEnergy, Localization.Get("0000 General Cost - Action Refill"));
                labelTitle.text = string.Format(Localization.Get("0000 General Cost - Title"), Localization.Get("0000 General Cost - Energy"));
                iconCostOwned.spriteName = iconCostRequired.spriteName = "home_icon_energy_01";
				break;
			case CostType.Condition:
				setLayout(Layout.General);
				labelTitle.text = string.Format(Localization.Get("0000 General Cost - Title"), Localization.Get("0000 General Cost - Condition"));
				iconCostOwned.spriteName = iconCostRequired.spriteName = "home_icon_cnd_01";
				break;
			case CostType.TrainingPoint:
				setLayout(Layout.General);
				labelTitle.text = string.Format(Localization.Get("0000 General Cost - Title"), Localization.Get("0000 General Cost - Training Point"));
				iconCostOwned.spriteName = iconCostRequired.spriteName = "general_icon_training_01";
				break;
            case CostType.Token:
                setLayout(Layout.General);
                labelTitle.text = string.Format(Localization.Get("0000 General Cost - Title"), Localization.Get("0000 General Cost - Token"));
                // Example: token ID "X" gives the sprite name "general_icon_token_X".
                iconCostOwned.spriteName = iconCostRequired.spriteName = "general_icon_token_" + itemID;
                break;
            case CostType.Reputation:
                setLayout(Layout.General);
                labelTitle.text = string.Format(Localization.Get("0000 General Cost - Title"), Localization.Get("0000 General Cost - Fame"));
                iconCostOwned.spriteName = iconCostRequired.spriteName = "general_icon_fame_01";
                break;
            case CostType.FameLevel:
                setLayout(Layout.General);
                labelTitle.text = string.Format(Localization.Get("0000 General Cost - Title"), Localization.Get("0000 General Cost - Fame Level"));
                iconCostOwned.spriteName = iconCostRequired.spriteName = "general_icon_fame_01";
                break;
			// Reached only by a CostType value outside the declared members; both icons get a null
			// sprite name.
			default:
				setLayout(Layout.General);
				labelTitle.text = string.Format(Localization.Get("0000 General Cost - Title"), Localization.Get("0000 General - None"));
                iconCostOwned.spriteName = iconCostRequired.spriteName = null;
				break;
		}
	}
    
    private void openPremiumScreen() {
        SceneManager.GetInstance().gotoScene("1901 Premiums");
    }
    
    private void showPopupRefillEnergy () {
        PopupRecovery.ShowPopupRefill (PopupRecovery.RecoverType.REFILL_ENERGY, null);
    }
	
	private void closePopup() {
		// Destroying the whole object closes the popup; every button here ends with this.
		Object.Destroy(gameObject);
	}
	
	private void setLayout(Layout layout) {
		switch (layout) {
			case Layout.General:
				layoutButtonsGeneral.SetActive(true);
                layoutButtonsLinking.SetActive(false);
				break;
            case Layout.Linking:
                layoutButtonsGeneral.SetActive(false);
                layoutButtonsLinking.SetActive(true);
                break;
		}
	}
    
    private void setLayoutLinking(EventDelegate.Callback callback, string buttonText) {
        setLayout(Layout.Linking);
        // Set clears old handlers and installs the callback, then Add appends closePopup, so the
        // action runs before the popup is destroyed.
        EventDelegate.Set(buttonLinking.onClick, callback);
        EventDelegate.Add(buttonLinking.onClick, closePopup);
        labelLinking.text = buttonText;
    }
}
