/*
 * Shows completed routine quest results one popup at a time, then grants the experience and
 * reputation gathered from all of them in one go. HandleCompletedRoutine or ShowCompleteNonChain
 * leads to ShowComplete, which syncs the server data, fills the result queue and calls ShowPopup.
 * Each popup's hide calls ShowPopup again, so the queue drains one result per close. The static
 * fields hold the chain's state and are shared by every instance. HoldCheck blocks a new check
 * while a chain runs, and is cleared only when the chain ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

//-------------------------------------------------------------
//-------------------------------------------------------------
public class PopupRoutineQuest : MonoBehaviour {

    public class RoutineResult {
        public string routineid;
        public BaseReward rewardsdata;
        public BaseUserSelf.UserCard[]      newcards;
        public BaseUserSelf.UserEquipment[] newequipments;
    }

    /// <summary>
    /// Pending results. ShowPopup reads its Count, so ShowComplete must fill it before ShowPopup is
    /// reached.
    /// </summary>
    private static List<RoutineResult> ResultList;
    /// <summary>
    /// Experience and reputation are moved out of each reward by setResult and summed here, so they
    /// are granted once after the last result. For example, rewards of 30 and 20 exp lead to a
    /// single addExperience(50).
    /// </summary>
    private static int ExpRewardStack;
    private static int FameRewardStack;
    /// <summary>
    /// True when HandleCompletedRoutine started the chain: level-up popups are then shown inline
    /// and call ShowPopup when done. When false, experience level-ups are queued instead and the
    /// chain goes on at once.
    /// </summary>
    private static bool DirectChain;

    public static bool HoldCheck;

    public UILabel labelTitle;

    public Transform containerReward;
    public UILabel labelQuantity;

    //-------------------------------------------------------------
    public static void Reset(){

        HoldCheck       = false;
        DirectChain     = false;
        ResultList      = null;
        ExpRewardStack  = 0;
        FameRewardStack = 0;
    }

    /// <summary>
    /// Starts a chain only when none is running, a routine is complete and request data is ready.
    /// Returns whether it started one.
    /// </summary>
    public static bool HandleCompletedRoutine() {
        if ( !HoldCheck &&
             UserSelf.GetInstance().isAnyRoutineCompleted() && 
             ActionRequest.GetInstance().isRequestDataReady() ){
                // Set before the request so that calls made while the response is pending return
                // false.
                HoldCheck = true;
                DirectChain = true;
                QuestRequestHandler.CheckCompletedRoutineQuests(ShowComplete);
                return true;
        }
        return false;
    }

    public static void ShowCompleteNonChain(string type, JToken data) {
        DirectChain = false;
        ShowComplete(type,data);
    }

    private static void ShowComplete(string type, JToken data) {
        // Set again here because ShowCompleteNonChain arrives without passing the gate in
        // HandleCompletedRoutine.
        HoldCheck = true;
        UserSelf userSelf = UserSelf.GetInstance();

        userSelf.syncDataWithJSON("routinequests", data );
        userSelf.modifySpirit((int) data["spiritincr"]);
        
        // Replaces any earlier queue. The stacks are zeroed so totals from a previous chain don't
        // carry over.
        ResultList = data["arrcompleted"].ToObject<List<RoutineResult>>();
        ExpRewardStack = 0;
        FameRewardStack= 0;
        
        ShowPopup();
    }

    private static void ShowPopup() {

        // Each call does one step, in this order: show the next result, then grant the stored
        // reputation, then grant the stored experience, then finish. A later step runs only once
        // every earlier one is empty.
        if ( ResultList.Count > 0 ) {
            RoutineResult data = ResultList[0];
            PopupRoutineQuest popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Routine Quest").GetComponent<PopupRoutineQuest>();
            popup.setResult(data);
            ResultList.RemoveAt(0);
        }else 
        if ( FameRewardStack > 0 ) {
            BaseUserSelf.AddExperienceReturnData fameUpData = UserSelf.GetInstance().modifyReputation(FameRewardStack);
            // Zeroed before recursing, so the next ShowPopup moves on to experience instead of
            // granting reputation again.
            FameRewardStack = 0;
            if (DirectChain) {
                PopupFameLevelUp.ShowFameLevelUpChain(fameUpData, ShowPopup);
            } else {
                ShowPopup();
            }
        }else
        if( ExpRewardStack > 0 ){
            BaseUserSelf.AddExperienceReturnData levelupData = UserSelf.GetInstance().addExperience(ExpRewardStack);
            ExpRewardStack = 0;
            if ( DirectChain ) {
                LevelUpPopup.ShowLevelUpChain( levelupData, ShowPopup );
            }else{
                // The level-up is queued for later display and the chain continues right away.
                LevelUpPopup.QueueLevelUpChain( levelupData );
                ShowPopup();
            }
        }else{
            // Final step: the top menu notification is refreshed and checks are unblocked.
            HomeScreen.CheckTopMenuNotification();
            HoldCheck = false;
        }
    }

    //-------------------------------------------------------------
    public void setResult( RoutineResult data ) {
        string routineName = Localization.Get( string.Format("Routine - {0} - Title", data.routineid));
        labelTitle.text    = string.Format(Localization.Get( "0201 Popup Routine - Title" ), routineName);

        BaseReward reward = data.rewardsdata;

        int quantity;
        // SetSingleReward reports the displayed amount through quantity, which fills the quantity
        // label.
        UtilReward.SetSingleReward(reward, containerReward, out quantity);
        labelQuantity.text = UtilTextFormat.FormatNumber(quantity);
        
        // exp and reputation are taken out and zeroed before claimRewards, so claimRewards doesn't
        // grant them here. ShowPopup grants the summed totals later.
        ExpRewardStack  += reward.exp;
        reward.exp       = 0;
        FameRewardStack += reward.reputation;
        reward.reputation= 0;

        BaseUserSelf.AddExperienceReturnData dummyA,dummyB;
        // The two level-up results from claimRewards are not read; level-ups come from the stacked
        // totals instead.
        UserSelf.GetInstance().claimRewards(reward, data.newcards, data.newequipments, out dummyA, out dummyB);
        
        UtilGeneral.ShowPrefabParticle3D("00 Prefab/Vfx_Particles/Vfx_popupreward_particle", this.transform);
    }

    //-------------------------------------------------------------
    public void hide() {
        // The next chain step runs before this popup is destroyed.
        ShowPopup();

        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
