/*
 * Drives the home screen loop. Each updateHomeData call does nothing while auto action is off or
 * any request or blocking popup is pending. Otherwise it shows one held sidejob or routine
 * completion, requests fresh home hub data, or works through the pending popups before the home
 * animation. The response is spread across the fixture, club, mail, gift, news and leaderboard
 * getters and the user's energy and spirit fields. Completion tokens in that response are held for
 * later calls. Spirit and tutorial counters kept here are handed to
 * HomeScreen.CheckAfterAnimation.
 */
using Newtonsoft.Json.Linq;

public class HomeHubGetter
{
    private const int UPDATE_DELAY = 3600;

    private static HomeHubGetter Instance;

    private int lastUpdate;
    private UserSelf user;
    private ActionRequest act;
    
    /// <summary>
    /// Completion payloads from the last home data response. Later updateHomeData calls show one
    /// per call and then clear it.
    /// </summary>
    private JToken holdedSidejobToken;
    private JToken holdedRoutineToken;

    public HomeHubGetter()
    {
        lastUpdate = 0;

        user = UserSelf.GetInstance();
        act = ActionRequest.GetInstance();

        holdedSidejobToken = null;
        holdedRoutineToken = null;

        counterSpiritIncr = 0;
        counterGuidingProgress = 0;
        reloadRegen = false;
    }

    public static HomeHubGetter GetInstance()
    {
        if (Instance == null)
            Instance = new HomeHubGetter();

        return Instance;
    }

    public static void Destroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Adds up through addSpiritCounter until resetSpiritIncrCounter zeroes it, and is passed as is
    /// to CheckAfterAnimation.
    /// </summary>
    private int counterSpiritIncr;
    private int counterGuidingProgress;
    private bool reloadRegen;

    public void resetSpiritIncrCounter()
    {
        counterSpiritIncr = 0;
    }

    public void addSpiritCounter(int amount)
    {
        counterSpiritIncr += amount;
    }

    public void setCounterGuiding()
    {
        // Snapshots introGoalsDone so isGuidingNew reports any change since. For example, a
        // snapshot of 2 and a current value of 3 gives true.
        int _guideProgress = UserPersistence.GetInstance().tutorial.introGoalsDone;
        counterGuidingProgress = _guideProgress;
    }

    public bool isGuidingNew()
    {
        int _guideProgress = UserPersistence.GetInstance().tutorial.introGoalsDone;
        return counterGuidingProgress != _guideProgress;
    }

    public void setReloadRegen()
    {
        // Forces the next eligible updateHomeData to request data. onGetHomeData clears the flag
        // once regen values arrive.
        reloadRegen = true;
    }

    public void reset()
    {
        // Zeroing lastUpdate makes the next isUpdateTime check true for any currTime above 3600.
        lastUpdate = 0;
    }

    public bool isUpdateTime(int currTime)
    {
        return lastUpdate + UPDATE_DELAY < currTime;
    }

    public void updateHomeData(int fixtureUpdateTime)
    {
        // fixtureUpdateTime only matters for club members: a request is triggered once that time
        // has passed.
        if (ConfigBuild.AUTOACTION_ENABLED && isActionValid())
        {
            // Held tokens are handled first, and each one returns early. A sidejob and a routine
            // held from the same response are therefore shown on two successive calls, with no
            // data request in between.
            if (holdedSidejobToken != null)
            {
                PopupSidejob.ShowCompleteNonChain(string.Empty, holdedSidejobToken);
                holdedSidejobToken = null;
                return;
            }

            if (holdedRoutineToken != null)
            {
                PopupRoutineQuest.ShowCompleteNonChain(string.Empty, holdedRoutineToken);
                holdedRoutineToken = null;
                return;
            }

            int _currTime = UtilTime.GetCurrentTimestamp();
            bool haveCompletedSidejob = user.isAnySidejobCompleted();
            bool haveCompletedRoutine = user.isAnyRoutineCompleted();
            bool needPersistanceUpdate = UserPersistence.IsPersistanceChange();
            bool updateFirstLoad = !string.IsNullOrEmpty(user.clubDetails.clubID) && (fixtureUpdateTime < _currTime);
            // Any one trigger is enough. For example, with lastUpdate 1000 and a current time of
            // 4700, 1000 + 3600 < 4700 makes isUpdateTime true.
            bool updateCondition = updateFirstLoad ||
                                   isUpdateTime(_currTime) ||
                                   haveCompletedSidejob ||
                                   haveCompletedRoutine ||
                                   reloadRegen ||
                                   needPersistanceUpdate;

            if (updateCondition)
            {
                ProfileRequestHandler.GetUserHomeHubData(haveCompletedSidejob, haveCompletedRoutine, onGetHomeData);
            }
            else
            {
                // Popups are tried in a fixed priority. The first handler that returns true ends
                // this call, so at most one popup appears per call. CheckAfterAnimation runs only
                // when none of them had anything to show.
                if (PopupFameLevelUp.HandleUnshownLevelup())
                    return;

                if (LevelUpPopup.HandleUnshownLevelUp())
                    return;


                if (PopupHomeNews.HandleHomeNews())
                    return;


                // Trigger the request ask popup
                if (PopupContractInvite.HandleCompletedRequirement())
                    return;

                if (UnlockPopup.HandleUnshownUnlock())
                    return;

                if (PopupShopRestock.HandleCompletedRequirement())
                    return;

                // All requests are already complete at this point, trigger rest of animation
                HomeScreen.CheckAfterAnimation(counterSpiritIncr, counterGuidingProgress);
            }
        }
    }

    #region Handling popups and queue
    private bool isActionValid()
    {
        // Every condition must hold. A single HoldCheck that is set blocks the whole update.
        bool result = act.isRequestDataReady() &&
            !HelpPopup.HoldCheck &&
            !TodoPopup.HoldCheck &&
            !MailPopup.HoldCheck &&
            !PopupSpiritInfo.HoldCheck &&
            !PopupSidejob.HoldCheck &&
            !PopupRoutineQuest.HoldCheck &&
            !PopupContractInvite.HoldCheck &&
            !PopupShopRestock.HoldCheck &&
            !PopupFameLevelUp.HoldCheck &&
            !LevelUpPopup.HoldCheck &&
            !UnlockPopup.HoldCheck &&
            !PopupHomeNews.HoldCheck;

        return result;
    }
    #endregion

    /// <summary>
    /// syncHomeBaseData runs first so lastUpdate and the other getters are current before the
    /// HomeScreen checks below read them.
    /// </summary>
    private void onGetHomeData(string type, JObject content)
    {
        // Sync the persistent data
        syncHomeBaseData(content);

        // Update energy
        user.energy = (int)content["energy"];
        user.condition = (int)content["condition"];
        user.regenEnergy = (int)content["regen_energy"];
        user.regenCond = (int)content["regen_cond"];
        reloadRegen = false;

        // Update spirit
        user.spiritReduce = content["spiritreduce"].ToObject<BaseUserSelf.UserSpiritReduce>();

        HomeScreen.CheckContentNotification();
        HomeScreen.CheckTopMenuNotification();

        // This matches syncHomeBaseData, which only syncs fixtures when the user has a club ID.
        if (!string.IsNullOrEmpty(user.clubDetails.clubID))
            HomeScreen.CheckFixtures();

        HomeScreen.CheckFame();

        #region Check currect user token when complete
        // Each token replaces any token still held, and is shown by a later updateHomeData call.
        if (content["sidejob"] != null)
            holdedSidejobToken = content["sidejob"];

        if (content["routine"] != null)
            holdedRoutineToken = content["routine"];
        #endregion
    }

    public void syncHomeBaseData(JToken data)
    {
        // Stamped before any sync so the hourly window restarts whichever caller supplies the
        // data.
        lastUpdate = UtilTime.GetCurrentTimestamp();

        if (!string.IsNullOrEmpty(user.clubDetails.clubID))
        {
            // Sync fixture
            ClubFixtureGetter.GetInstance().syncClubFixtures(data["clubfixture"]);
            // Club-only data is skipped entirely when the user has no club ID.
            CompFixtureGetter.GetInstance().syncCompFixtures(data["compfixture"]);
            PressConferenceGetter.GetInstance().syncDataPressConference(data["interviewdata"]);

            ClubDataGetter.GetInstance().syncOneClubDataWithJSON(data["clubdata"]);
        }

        // Sync mail data
        MailGetter.GetInstance().syncUserMail(data["mails"]);

        // Sync gift data
        GiftGetter.GetInstance().syncUserGift(data["gifts"]);

        // Sync user news
        user.syncDataWithJSON("news", data["news"]);

        // Sync fame leaderboard
        FameLeaderboardGetter.GetInstance().syncLeaderboardData(data["leaderboard"]);
    }
}
