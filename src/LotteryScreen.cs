/*
 * Drives a lottery screen. It keeps the footer's action button in step with the active submenu.
 * When a machine is chosen, it checks the machine's cost and shows either a confirmation popup or
 * a popup for the missing gold or token. Start registers onSubmenuChange with the submenu manager
 * and doAction with the footer, so a submenu change stores a method name that a later footer tap
 * runs by name. showConfirmation caches the machine data so that retryConfirmation can rerun the
 * same check.
 */
using UnityEngine;

/// <summary>
/// Controller for Lottery Screen Scene Script.
/// </summary>
public class LotteryScreen : MonoBehaviour {
    public static readonly string[] ArrMachineCategories = new string[]{"cards", "equipments", "consumables"}; // no localization needed

    #region Get Prefab Image Names
    /// <summary>
    /// Maps a machine's cost to an icon sprite name. Gold always gives one fixed name, while a
    /// token maps per costID (for example "TOK0002" gives "general_icon_token_TOK0002"). Any other
    /// cost type, or an unlisted token id, falls through to string.Empty.
    /// </summary>
    public static string GetCostSpriteName(BaseSystemLottery machineData) {
        switch (machineData.costType) {
            case "gold" : return "home_icon_gold_01"; // no localization needed

            case "token": // no localization needed
                switch (machineData.costID) {
                    case "TOK0001" : return "general_icon_token_TOK0001"; // no localization needed
                    case "TOK0002" : return "general_icon_token_TOK0002"; // no localization needed
                    case "TOK0003" : return "general_icon_token_TOK0003"; // no localization needed
                }
                break;
        }

        return string.Empty;
    }
    #endregion Get Prefab Image Names

    #region UI Variables
    public LotteryMenuMain menuMain;
    public LotteryMenuMachine menuMachine;

    public LotteryBasePopupConfirmation popupControlConfirmation;
    public LotteryBasePopupBackground popupControlBackground;

    public GeneralFooter footer;
    #endregion UI Variables

    #region Data Variables
    // name of function that handles the action
    private string actionCallbackName;

    // caches for confirmation
    [HideInInspector] public SubMenuManager submenuManager;
    [HideInInspector] public SubMenuMain subMenuMain;

    private BaseSystemLottery machineData;
    #endregion Data Variables

    #region Main Functions
    private void Start() {
        submenuManager = SubMenuManager.GetInstance();
        subMenuMain = SubMenuMain.GetThis();

        submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);

        // UI setting
        footer.setActionEvent(doAction);
    }

    /// <summary>
    /// A null submenu leaves the stored callback and the footer as they were. The emptiness test is
    /// on actionName, but the stored value is actionCallback, so a submenu with a label and an
    /// empty callback shows the footer action while doAction does nothing.
    /// </summary>
    public void onSubmenuChange(SubMenuItem currSubmenu) {
        if (currSubmenu == null) {
            return;
        }

        if (string.IsNullOrEmpty(currSubmenu.actionName)) {
            actionCallbackName = null;
            footer.hideAction();
        } else {
            actionCallbackName = currSubmenu.actionCallback;
            footer.showActionLocalize(currSubmenu.actionName, currSubmenu.actionName2);
        }
    }
    #endregion Main Functions

    #region UTILITIES
    public void doAction() {
        if (!string.IsNullOrEmpty(actionCallbackName)) {
            // Invoke finds the method on this component by its name, so the stored callback string
            // must match a parameterless method of LotteryScreen.
            Invoke(actionCallbackName, 0);
        }
    }

    /// <summary>
    /// Reuses the machineData cached by the last showConfirmation call, so showConfirmation must
    /// have run at least once before this.
    /// </summary>
    public void retryConfirmation() {
        popupControlBackground.hide();
        showConfirmation(machineData);
    }
    #endregion Utilities

    public void showConfirmation(BaseSystemLottery _machineData) {
        machineData = _machineData;
        LotteryAction actionHandler = LotteryAction.GetInstance();
        // The result is a code string that selects the popup below, with "#0" leading to the
        // normal confirmation.
        string errorMessage = actionHandler.checkUseMachineCost(machineData, 1, false);

        switch (errorMessage) {
            case "#0" : // no error
                popupControlConfirmation.showConfirmUseMachine(machineData);
                break;

            // NOT ENOUGH TOKEN
            case "#7003": // no localization needed
                GeneralPopupCostNotEnough popupTokenNotEnough = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();
                // The token popup gets the required quantity, the amount of that token the user
                // holds, and the token id.
                popupTokenNotEnough.setDataToken(machineData.costQty, UserSelf.GetInstance().getTokenAmount(machineData.costID), machineData.costID);
                break;

            // NOT ENOUGH GOLD
            case "#7002": // no localization needed
                GeneralPopupCostNotEnough popupGoldNotEnough = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();
                popupGoldNotEnough.setDataGeneral(GeneralPopupCostNotEnough.CostType.Gold, machineData.costQty, UserSelf.GetInstance().gold);
                break;

            default:
                // Any code not listed above, including an empty string, is treated as an error,
                // and the raw code becomes the relogin popup's message.
                MainLoader.ShowReloginPopup(Localization.Get("0000 Error - Title"), errorMessage);
                break;
        }
    }
}
