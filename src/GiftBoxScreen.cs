/*
 * Coordinates the gift box screen. It wires the footer action to the current submenu, sends claim
 * requests and applies their results. A claim response removes the claimed gift (or all gifts)
 * from the user's list, replaces the popups with a result notice and applies the rewards. Fame and
 * experience level-up popups are then shown one after the other before the menu refreshes.
 * actionCallbackName and the two level-up return fields carry state between these steps.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class GiftBoxScreen : MonoBehaviour 
{
	public GiftBoxMenuMain menuMain;
	public GiftBoxPopupControl popupControl;
    public GeneralFooter footer;

    [HideInInspector]
    public SubMenuManager submenuManager;
    [HideInInspector]
    public SubMenuMain subMenuMain;

    /// <summary>
    /// Name of the method on this component that doAction runs; it is set from the current submenu.
    /// </summary>
    private string actionCallbackName;

    #region Temp Variable for chain levelup

    /// <summary>
    /// Written by claimRewards and consumed one at a time by showChainLevelup.
    /// </summary>
    private BaseUserSelf.AddExperienceReturnData addExpRetData;
    private BaseUserSelf.AddExperienceReturnData addRepRetData;

    #endregion

    #region Initialization

    private void Start()
    {
        submenuManager = SubMenuManager.GetInstance();
        subMenuMain = SubMenuMain.GetThis();
        submenuManager.setOnSubmenuChangeCallback(this, onSubmenuChange);
        footer.setActionEvent(doAction);
    }

    #endregion

    #region UI Function

    public void onSubmenuChange(SubMenuItem currSubmenu)
    {
        if (currSubmenu == null)
        {
            return;
        }

        // An empty actionName hides the footer action and clears the callback, so doAction does
        // nothing.
        if (string.IsNullOrEmpty(currSubmenu.actionName))
        {
            actionCallbackName = null;
            footer.hideAction();
        }
        else
        {
            actionCallbackName = currSubmenu.actionCallback;
            footer.showActionLocalize(currSubmenu.actionName, currSubmenu.actionName2);
        }
    }

    public void doAction()
    {
        if (!string.IsNullOrEmpty(actionCallbackName))
        {
            // MonoBehaviour.Invoke calls by name, so the submenu's actionCallback must match a
            // method on this component, such as doReceiveAll.
            Invoke(actionCallbackName, 0.0f);
        }
    }

    private void doReceiveAll()
    {
        popupControl.showReceiveAll();
    }

    #endregion

    #region Packet and ActionController

    public void claimOneGift(string collID)
    {
        ConsumableRequestHandler.ClaimSingleGift(collID, claimGiftCallback);
    }

    public void claimAllGifts()
    {
        ConsumableRequestHandler.ClaimAllGifts(claimAllGiftsCallback);
    }
    
    private void claimGiftCallback(string type, JObject retData)
    {
        UserSelf user = UserSelf.GetInstance();
        // The response carries the claimed collID, the reward data and any newly created equipment
        // and cards.
        string collID = (string)retData["collid"];
        BaseReward reward = retData["rewardsdata"].ToObject<BaseReward>();
        BaseUserSelf.UserEquipment[] equipments = retData["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
        BaseUserSelf.UserCard[] cards = retData["newcards"].ToObject<BaseUserSelf.UserCard[]>();
        
        //Find collection index
        for (int i = 0; i < user.collGifts.Count; i++)
        {
            if (user.collGifts[i].collID == collID) 
            { 
                user.collGifts.RemoveAt(i); 
                break; 
            }
        }
        
        popupControl.hide();
        popupControl.showResult();
        
        // Fills both level-up fields through the out parameters before the chain starts.
        user.claimRewards(reward, cards, equipments, out addExpRetData, out addRepRetData);
        showChainLevelup();
    }
    
    private void claimAllGiftsCallback(string type, JObject retData)
    {
        UserSelf user = UserSelf.GetInstance();
        BaseReward reward = retData["rewardsdata"].ToObject<BaseReward>();
        BaseUserSelf.UserEquipment[] equipments = retData["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
        BaseUserSelf.UserCard[] cards = retData["newcards"].ToObject<BaseUserSelf.UserCard[]>();

        // Claiming everything empties the local gift list outright.
        user.collGifts.Clear(); 

        popupControl.hide();
        popupControl.showResult();

        user.claimRewards(reward, cards, equipments, out addExpRetData, out addRepRetData);
        showChainLevelup();
    }

    #endregion

    #region Chain Levelup Function

    /// <summary>
    /// Shows the fame level-up first and the experience level-up second, and each popup calls back
    /// into this method. Each field is cleared before its popup opens, so the next call moves on.
    /// If both leveled, the fame popup appears, then the level popup, then the menu refreshes. If
    /// neither leveled, the menu refreshes at once.
    /// </summary>
    private void showChainLevelup()
    {
        if (addRepRetData != null && addRepRetData.achievenewlevel)
        {
            BaseUserSelf.AddExperienceReturnData temp = addRepRetData;
            addRepRetData = null;
            
            PopupFameLevelUp.ShowFameLevelUpChain(temp, showChainLevelup);
        }
        else if (addExpRetData != null && addExpRetData.achievenewlevel)
        {
            BaseUserSelf.AddExperienceReturnData temp = addExpRetData;
            addExpRetData = null;
            
            LevelUpPopup.ShowLevelUpChain(temp, showChainLevelup);
        }
        else
        {
            menuMain.refresh();
        }
    }

    #endregion
}
