/*
 * Shows the player's spirit against the configured maximum, the bonus stats it grants and its tier
 * label and image. HoldCheck makes ShowPopup do nothing while a popup is already open, until hide
 * clears it.
 */
using UnityEngine;
//-------------------------------------------------------------
//-------------------------------------------------------------
public class PopupSpiritInfo : MonoBehaviour {

    public static bool HoldCheck;

    public UITextureSwitcher TextureTier;
    public UILabel LabelSpirit;
    public UILabel LabelBonusStats;
    public UILabel LabelTierStatus;

    //-------------------------------------------------------------
    public static void Reset() {
        HoldCheck = false;
    }

    public static void ShowPopup() {
        // Ignores repeated requests while a spirit popup is open.
        if ( HoldCheck )return ;
        HoldCheck = true;
        PopupSpiritInfo popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Spirit Info").GetComponent<PopupSpiritInfo>();
        popup.setResult();
    }

    public void setResult() {
        UserSelf userSelf = UserSelf.GetInstance();
        BaseSystemConfig.ConfigSpirit dataSpirit = SystemConfig.GetInstance().config.confSpirit;

        string spiritTierCode = userSelf.getSpiritTierCode();
        // Formats current spirit and the configured max into the shared value-limit text.
        LabelSpirit.text      = string.Format(Localization.Get( "0000 General - Value Limit" ), UtilTextFormat.FormatNumber(userSelf.spirit), UtilTextFormat.FormatNumber(dataSpirit.max));
        LabelBonusStats.text  = string.Format(Localization.Get( "0000 Popup Spirit - bonus stats" ), UtilTextFormat.FormatNumber(userSelf.getSpiritBonusStatsAmount()) );
        // The tier code picks both this localization key and the texture below.
        LabelTierStatus.text  = Localization.Get( string.Format("0000 Popup Spirit - tier_{0}", spiritTierCode) );

        // Maps each of the five known tier codes to its texture. Any other code goes to the
        // default branch.
        switch ( spiritTierCode ) {
            case "fury":
                TextureTier.loadTexture("match_spirit_unrestrainedfury");break;
            case "spirited":
                TextureTier.loadTexture("match_spirit_highlyspirited");break;
            case "excited":
                TextureTier.loadTexture("match_spirit_superexcited");break;
            case "vibrant":
                TextureTier.loadTexture("match_spirit_vibrant");break;
            case "calm":
                TextureTier.loadTexture("match_spirit_calm");break;
            default:
                TextureTier.loadTexture("");break;
        }

    }

    //-------------------------------------------------------------
    public void hide() {
        // Cleared before destroying so ShowPopup can open a new popup.
        HoldCheck = false;
        Destroy(gameObject);
    }

}
