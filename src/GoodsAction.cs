/*
 * Uses consumable items locally. Each use is validated against the configured categories and the
 * player's injury state, then one item is deducted and its effect is applied to the user. After
 * that, the server request is sent. GoodsAction is a lazily created singleton that caches the
 * consumable table and the user when constructed, and Destroy drops it so the next GetInstance
 * builds a new one. The JObject result carries an "error" code for the caller to check.
 */
using System;
using Newtonsoft.Json.Linq;

public class GoodsAction
{
    private static GoodsAction Instance;

    private SystemConsumable systemConsumable;
    private UserSelf user;

    public GoodsAction()
    {
        systemConsumable = SystemConsumable.GetInstance();
        user = UserSelf.GetInstance();
    }

    /// <summary>
    /// Creates the instance on first use; later calls return the same object until Destroy is
    /// called.
    /// </summary>
    public static GoodsAction GetInstance()
    {
        if (Instance == null)
        {
            Instance = new GoodsAction();
        }

        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    public bool validateCategory(string itemID)
    {
        BaseSystemConsumable consData = systemConsumable.getConsumableById(itemID);
        return validateCategory(consData);
    }

    /// <summary>
    /// Rejects categories missing from the config's consumableCategories with an error popup. A
    /// "recover" item also needs an injured user (state not -1) and a recover_type that is negative
    /// or equal to the state. For example, with state 2, type 1 is rejected and type -1 is
    /// accepted.
    /// </summary>
    public bool validateCategory(BaseSystemConsumable consData)
    {
        if(SystemConfig.GetInstance().config.consumableCategories.IndexOf(consData.category) == -1)
        {
            GeneralPopup.ShowErrorPopup(Localization.Get("2401 Outdated - Title"), 
                                        Localization.Get("2401 Outdated - Info"), 
                                        Localization.Get("0000 Confirmation - OK"));
            return false;
        }

        if (consData.category == "recover")
        {
            int injuryState = UserSelf.GetInstance().injury.state;
            int recoverType = consData.effect["recover_type"];
            if (injuryState == -1 || (recoverType >= 0 && recoverType != injuryState) )
            {
                // The key is built from the item's recover_type, which names the injury the item
                // treats.
                string injuryText = Localization.Get("0000 Injury State " + consData.effect["recover_type"]);
                GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
                popup.activateLayoutAccept(Localization.Get("2401 Main - Invalid Injury - Title"),
                                           string.Format(Localization.Get("2401 Main - Invalid Injury - Info"), injuryText.ToLower()),
                                           null);
                popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
                return false;
            }
        }

        return true;
    }

    public JObject useConsumable(string itemID)
    {
        JObject result = new JObject();

        BaseSystemConsumable consData = systemConsumable.getConsumableById(itemID);

        // Validation runs first, and thanks to short-circuit evaluation, the item is deducted only
        // when validation passes.
        if (!validateCategory(consData) || !user.modifyConsumables(itemID, -1))
        {
            result["error"] = "#1002";
            return result;
        }

        int energy;
        int condition;
        int recover_type;
        int recover_value;
        int duration;

        // Reads the effect values the category defines; "energy_cond" applies both energy and
        // condition.
        switch(consData.category)
        {
            case "energy":
                energy = consData.effect["energy"];
                user.modifyEnergy(energy);
                break;
            case "condition":
                condition = consData.effect["condition"];
                user.modifyCondition(condition);
                break;
            case "energy_cond":
                energy = consData.effect["energy"];
                condition = consData.effect["condition"];
                user.modifyEnergy(energy);
                user.modifyCondition(condition);
                break;
            case "recover":
                recover_type = consData.effect["recover_type"];
                recover_value = consData.effect["recover_value"];
                // Repeats the validateCategory check, so recovery applies only to a matching
                // injury.
                if (user.injury.state >= 0 && (recover_type < 0 || user.injury.state == recover_type))
                {
                    // recover_value is in hours, converted to seconds: 2 becomes 7200.
                    duration = recover_value * 3600;
                    user.recoverInjury(duration);
                }
                break;
            default:
                result["error"] = "#1002";
                return result;
        }

        // The server request is sent only after the local effects are applied, and "#0" is
        // returned.
        ConsumableRequestHandler.UseConsumable(itemID);
        result["error"] = "#0";
        return result;
    }
}
