/*
 * Shows side job results one popup per job, with the score, the record and the rewards. It then
 * grants the summed experience and reputation and finally runs a callback supplied by the caller.
 * HandleCompletedSidejob or ShowCompleteNonChain leads to ShowComplete, which syncs data, fills
 * the result queue and calls ShowPopup. Each popup's hide calls ShowPopup for the next step. The
 * static fields hold chain state shared by all instances, and HoldCheck stays true from the start
 * until the last step.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

//-------------------------------------------------------------
//-------------------------------------------------------------
public class PopupSidejob : BasePopupRewards {

    public class SidejobResult {
        public string       code;
        public bool         newHScore;
        public int          currScore;
        public bool         jobLvlUp;
        public int          jobLvl;
        public BaseReward   rewards;
    }

    /// <summary>
    /// Stored by HandleCompletedSidejob and run once at the end of the chain. ShowCompleteNonChain
    /// leaves whatever value is already there.
    /// </summary>
    private static EventDelegate.Callback OnComplete;
    private static List<SidejobResult> ResultList;
    /// <summary>
    /// Experience and reputation taken from each shown result by setResult. They are granted as one
    /// sum after the queue empties.
    /// </summary>
    private static int ExpRewardStack;
    private static int FameRewardStack;
    /// <summary>
    /// True for chains started by HandleCompletedSidejob: level-up popups are then shown inline and
    /// resume the chain when closed.
    /// </summary>
    private static bool DirectChain;

    public static bool HoldCheck;

    public UILabel titleLabel;
    public UILabel resultLabel;
    public UILabel recordLabel;
    public UILabel newRecordLabel;

    //-------------------------------------------------------------
    public static void Reset(){

        HoldCheck       = false;
        DirectChain     = false;
        OnComplete      = null;
        ResultList      = null;
        ExpRewardStack  = 0;
        FameRewardStack = 0;
    }

    /// <summary>
    /// Returns true only when it starts a chain. When it returns false, onComplete is neither
    /// stored nor called, so the caller must continue on its own.
    /// </summary>
    public static bool HandleCompletedSidejob(EventDelegate.Callback onComplete) {
        if ( !HoldCheck &&
             UserSelf.GetInstance().isAnySidejobCompleted() && 
             ActionRequest.GetInstance().isRequestDataReady() ){
                // Set before the request so that repeated calls during the wait return false.
                HoldCheck = true;
                DirectChain = true;
                OnComplete = onComplete;
                SideJobsRequestHandler.CheckCompletedJobs(ShowComplete);
                return true;
        }
        return false;
    }

    public static void ShowCompleteNonChain(string type, JToken data) {
        DirectChain = false;
        ShowComplete(type,data);
    }
    
    private static void ShowComplete(string type, JToken data) {
        HoldCheck = true;
        UserSelf userSelf = UserSelf.GetInstance();

        // Only the userQuests part of the response is synced. The per-job results come from
        // jobResults.
        userSelf.syncDataWithJSON("sidejob", data["userQuests"] );
        userSelf.modifySpirit((int) data["spiritincr"]);
        
        ResultList = data["jobResults"].ToObject<List<SidejobResult>>();
        ExpRewardStack = 0;
        FameRewardStack= 0;
        
        ShowPopup();
    }

    private static void ShowPopup() {

        // One step per call: next result, then stacked reputation, then stacked experience, then
        // finish.
        if ( ResultList.Count > 0 ) {
            SidejobResult data = ResultList[0];
            PopupSidejob popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Side Job").GetComponent<PopupSidejob>();
            popup.setResult(data);
            ResultList.RemoveAt(0);
        }else 
        if ( FameRewardStack > 0 ) {
            BaseUserSelf.AddExperienceReturnData fameUpData = UserSelf.GetInstance().modifyReputation(FameRewardStack);
            // Zeroed before recursing so the next call advances to experience.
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
                // The level-up is queued rather than shown, and the chain continues immediately.
                LevelUpPopup.QueueLevelUpChain( levelupData );
                ShowPopup();
            }
        }else{
            // HoldCheck is cleared before the callback, so the callback can start another check.
            HoldCheck = false;
            if ( OnComplete != null ) {
                // Copied and cleared before the call, so the same callback can't run twice. A new
                // OnComplete stored by the callback is also kept rather than wiped.
                EventDelegate.Callback callback = OnComplete;
                OnComplete = null;
                callback();
            }
        }
    }

    //-------------------------------------------------------------
    public void setResult( SidejobResult data ) {
        titleLabel.text      = string.Format(Localization.Get( "1501 Popup Result - Job Title" ), getSidejobName(data.code));
        resultLabel.text     = Localization.Get( string.Format("1501 Popup Result - Info {0}",data.code));
        recordLabel.text     = string.Format(Localization.Get( string.Format("1501 Popup Result - Scoring {0}",data.code)), UtilTextFormat.FormatNumber(data.currScore));

        BaseReward reward = data.rewards;

        // A new high score sets reward.gold to the configured bonus, replacing any gold in the
        // result. For example, a bonus of 100 makes reward.gold 100.
        if ( data.newHScore ) {
            newRecordLabel.gameObject.SetActive(true);

            int goldGain = SystemConfig.GetInstance().config.confActivity.sidejobs.bonusGoldHighScore;
            newRecordLabel.text   = string.Format(Localization.Get( "1501 Popup Result - New Record" ), goldGain);
            reward.gold = goldGain;
        }else{
            newRecordLabel.gameObject.SetActive(false);
        }

        // Displayed before exp and reputation are zeroed below, so the popup shows the full
        // amounts.
        setValue(reward.reputation, reward.exp, reward.cash, reward.gold);
        
        ExpRewardStack  += reward.exp;
        reward.exp       = 0;
        FameRewardStack += reward.reputation;
        reward.reputation= 0;

        BaseUserSelf.AddExperienceReturnData dummyA,dummyB;
        // Side jobs give no cards or equipment, so empty arrays are passed.
        UserSelf.GetInstance().claimRewards(reward, new BaseUserSelf.UserCard[]{}, new BaseUserSelf.UserEquipment[]{}, out dummyA, out dummyB);
    }

    //-------------------------------------------------------------
    public void hide() {
        ShowPopup();

        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    //-------------------------------------------------------------
    private string getSidejobName( string code ) {
        
        // Linear search of the configured side jobs by code. If nothing matches, an empty name is
        // returned.
        foreach (BaseSystemConfig.SideJobData data in SystemConfig.GetInstance().config.confActivity.sidejobs.sideJobList){
            if ( data.code.Equals(code) ) {
                return Localization.Get( string.Format("1501 Sidejob - Name {0}", data.code) );
            }
        }
        return string.Empty;
    }

}
