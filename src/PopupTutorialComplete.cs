/*
 * Grants the one-time tutorial reward once the intro goals are done and the reward hasn't been
 * claimed yet. CheckTutorialComplete either requests the reward from the server or calls
 * onComplete at once. On the response, OnGetTutorialReward marks the reward claimed with the
 * current time, applies the rewards, cards and equipment, and opens a reward popup that receives
 * the stored callback.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

//-------------------------------------------------------------
//-------------------------------------------------------------
public class PopupTutorialComplete : PopUpRewardSingle {

    public static EventDelegate.Callback OnComplete; 

    //-------------------------------------------------------------
    public static void CheckTutorialComplete(EventDelegate.Callback onComplete) {
        // A value greater than zero means the reward was already claimed. OnGetTutorialReward
        // writes the current timestamp into it.
        bool isComplete        = UserSelf.GetInstance().extraData.extraRewards.tutorialComplete > 0;
        bool isGoalsComplete   = UserPersistence.GetInstance().tutorial.introGoalsComplete;
        if ( 
                !isComplete &&
                isGoalsComplete  != false 
             ) 
        {
             // Held statically until the server answers, then passed to the popup and cleared.
             OnComplete = onComplete;
             ProfileRequestHandler.ClaimTutorialReward(OnGetTutorialReward);
        }else{
            if ( onComplete != null ) onComplete();
        }
    }

    private static void OnGetTutorialReward(string type, JObject content) {
        
        BaseReward reward = content["rewardsdata"].ToObject<BaseReward>();

        BaseUserSelf.UserEquipment[] equipments = content["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>();
        BaseUserSelf.UserCard[] cards           = content["newcards"].ToObject<BaseUserSelf.UserCard[]>();

        BaseUserSelf.AddExperienceReturnData dummyA,dummyB;
        
        UserSelf userSelf = UserSelf.GetInstance();
        // Marked before the popup opens, so a later CheckTutorialComplete skips the claim.
        userSelf.extraData.extraRewards.tutorialComplete = UtilTime.GetCurrentTimestamp();
        userSelf.claimRewards( reward, cards, equipments, out dummyA, out dummyB );

        PopupTutorialComplete popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Rewards Tutorial").GetComponent<PopupTutorialComplete>();
        popup.initialize(reward, OnComplete, "TUTORIAL COMPLETE!");
        OnComplete = null;
        
    }

}
