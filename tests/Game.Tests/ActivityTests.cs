// J06 training, J07 challenge, J08 quests, J09 side jobs, J10 lottery, and the rules they rest on:
// TrainingAction's results, the challenge turns for a fixed seed, quest tracking.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// Tests the training, challenge, quest, side job and lottery actions against the logged-in user.
/// Each test calls LogIn first, then an action or request handler, waits with RunUntil for a reply
/// or for a count in a ServerLog, and checks both the reply's fields and the state held by
/// UserSelf. Duel replays the challenge simulator step by step with an FSRandom from a given seed,
/// either choosing the challenger's moves itself or following a recorded list of turns, so one test
/// can check that a recorded duel replays the same way.
/// </summary>
public class ActivityTests : GameTest {
    /// <summary>
    /// Runs the request with a callback that keeps the reply data, then returns once the callback
    /// has set it and ActionRequest reports its request data ready.
    /// </summary>
    private static JObject Reply(System.Action<ActionRequest.RequestCallback> request) {
        JObject reply = null;
        request((type, data) => reply = data);
        RunUntil(() => reply != null && ActionRequest.GetInstance().isRequestDataReady());
        return reply;
    }

    [Fact]
    public void TrainingsChangeTheUserAndBothGoUpWithTheRoutineProgress() {
        LogIn();
        UserSelf user = UserSelf.GetInstance();
        // Kept before either training so the last check can add both extensions to it: 60 minutes
        // for the first and 90 for the second.
        int expire = user.training.trainExpire;
        using (ServerLog log = new ServerLog()) {
            JObject stat = TrainingAction.GetInstance().doTrainStats("TRN0001", "heavy");
            // Checked right after the call, before any wait, so the loss of condition is already
            // on the user; with the 82 the refused calls below leave unchanged, heavy TRN0001
            // takes 20.
            Assert.Equal(62, user.condition);
            JObject time = TrainingAction.GetInstance().doTrainStats("TRN0002", "light");
            // Both trainings count as queued actions, so the wait is for two of that type.
            RunUntil(() => log.Queued("profile.dotrainstats") == 2);

            string trained = (string)stat["trainedstat"];
            Assert.Contains(trained, new[] { "sho", "pas" });
            Assert.Equal(3, (int)stat["statinc"]);
            // A gain of 3 that ends at 8 for sho or 7 for pas means starting values of 5 and 4.
            Assert.Equal(trained == "sho" ? 8 : 7, user.baseStats[trained]);
            Assert.Equal(6, user.training.trainProgress);
            Assert.Equal(30, user.energy);
            Assert.Equal("#0", (string)time["error"]);
            Assert.Equal(90, (int)time["extend"]);
            // TRN0002 light costs 10 gold, as its cost_gold shows in the next test.
            Assert.Equal(110, user.gold);
            // 60 * 60 + 90 * 60 adds 3600 and 5400 seconds to the earlier expiry.
            Assert.Equal(expire + 60 * 60 + 90 * 60, user.training.trainExpire);
            Assert.Equal(3, user.routinequests.progress["RTN0001"].current);
            Assert.True(user.isAnyRoutineCompleted());
        }
    }

    [Fact]
    public void TrainingRefusedForCostOrNoRunningTrainingChangesNothingAndNoPointsLeftGainsNothing() {
        LogIn();
        UserSelf user = UserSelf.GetInstance();
        TrainingAction training = TrainingAction.GetInstance();
        // 4 energy is too little for TRN0001 light, so the reply's error is "$energy".
        user.energy = 4;
        Assert.Equal("$energy", (string)training.doTrainStats("TRN0001", "light")["error"]);
        user.gold = 9;
        // With 9 gold the call fails on its cost, and the reply names that cost.
        Assert.Equal(10, (int)training.doTrainStats("TRN0002", "light")["cost_gold"]);
        // Neither refused call takes energy, gold or condition.
        Assert.Equal(new[] { 4, 9, 82 }, new[] { user.energy, user.gold, user.condition });

        user.gold = 100;
        // An expiry one second in the past means no training is running, which gives "$traintype"
        // even with enough gold.
        user.training.trainExpire = UtilTime.GetCurrentTimestamp() - 1;
        Assert.Equal("$traintype", (string)training.doTrainStats("TRN0002", "light")["error"]);
        Assert.Equal(new[] { 100, 82 }, new[] { user.gold, user.condition });

        user.energy = 30;
        user.condition = 10;
        // With no points the training still runs: nothing is trained, statinc is 0, and the
        // 60-minute extension is still applied.
        user.trainPoints = 0;
        JObject result = training.doTrainStats("TRN0001", "heavy");
        Assert.Equal(new[] { "", "0", "60" }, new[] { (string)result["trainedstat"], (string)result["statinc"], (string)result["extend"] });
        // TRN0001 heavy takes 5 energy (30 to 25), and condition 10 ends at the configured minimum
        // instead of going below it.
        Assert.Equal(new[] { 25, SystemConfig.GetInstance().config.confCondition.min }, new[] { user.energy, user.condition });
        // The old expiry lies in the past, so the 3600 seconds count from now; 3598 leaves room
        // for clock ticks between the call and this check.
        Assert.InRange(user.training.trainExpire - UtilTime.GetCurrentTimestamp(), 3598, 3600);
    }

    [Fact]
    public void ChallengeListThenATypeAndADuelWhoseResultUpdatesTheOpponent() {
        LogIn();
        using (ServerLog log = new ServerLog()) {
            ChallengeAction challenge = ChallengeAction.GetInstance();
            // "league" is refused with #1002 and "pvp" is accepted; the queued count below shows
            // that only the accepted type went to the server.
            Assert.Equal("#1002", (string)challenge.setChallengeType("league")["error"]);
            Assert.Equal("#0", (string)challenge.setChallengeType("pvp")["error"]);
            BaseChallengeData list = null;
            ChallengeDataGetter.GetInstance().getChallengeList(data => list = data);
            RunUntil(() => list != null && ActionRequest.GetInstance().isRequestDataReady());
            Assert.Equal(new[] { "USR2000061", "USR2000062", "USR2000063", "USR2000014" }, list.opponents.Select(o => o.userID));
            BaseUserChallenge opponent = list.opponents[0];

            int[] stamina;
            int draws;
            // Played with the opponent's own seed and no record, as the client plays a skipped
            // duel; the turns it yields are what DoChallenge sends.
            List<BaseChallengeSimulator.ActionData> turns = Duel(opponent.randseed, UserSelf.GetInstance(), opponent, false, null, out stamina, out draws);
            JObject result = Reply(done => ChallengeRequestHandler.DoChallenge(opponent.userID, "pvp", turns, done));
            Assert.Equal(1, log.Queued("challenge.setchallengetype"));
            Assert.True((bool)result["winresult"]);

            // As the challenge screen ends a duel with no new list: the opponent gets the result.
            ChallengeDataGetter.GetInstance().adjustOpponentData(opponent.userID, (int)result["resultopponent"]["condition"], (int)result["resultopponent"]["randseed"]);
            Assert.Equal(new[] { 81, 48230 }, new[] { opponent.condition, opponent.randseed });
            Assert.Equal("pvp", UserSelf.GetInstance().challenge.setType);
        }
    }

    /// <summary>A pvp duel as the challenge menu skips it (record null) or as the server replays a
    /// record; gives the final stamina of both sides and the number of draws.</summary>
    private static List<BaseChallengeSimulator.ActionData> Duel(int seed, BaseUserStats self, BaseUserStats opponent, bool isNpc,
        List<BaseChallengeSimulator.ActionData> record, out int[] stamina, out int draws) {
        BaseSystemConfig.ActivityChallenge conf = SystemConfig.GetInstance().config.confActivity.challenge;
        FSRandom rand = new FSRandom(seed);
        // Both sides use the actions of the first category.
        BaseChallengeSimulator.VSData ch = BaseChallengeSimulator.Helper_GetVSData(self, conf, conf.categories[0].actions, false);
        BaseChallengeSimulator.VSData op = BaseChallengeSimulator.Helper_GetVSData(opponent, conf, conf.categories[0].actions, isNpc);
        List<BaseChallengeSimulator.ActionData> turns = new List<BaseChallengeSimulator.ActionData>();
        string type = null;
        int value = 0;
        // A duel ends when either side's stamina reaches zero or when the turn count reaches
        // limitTurns.
        while (ch.currStamina > 0 && op.currStamina > 0 && turns.Count < conf.limitTurns) {
            BaseChallengeSimulator.ActionData turn = new BaseChallengeSimulator.ActionData();
            // Every step below draws from one shared FSRandom, so this order must stay the same
            // between a played duel and its replay, or the draws land on different steps.
            BaseChallengeSimulator.Helper_ResetTurnBeginningData(op, conf);
            BaseChallengeSimulator.Helper_ResetTurnBeginningData(ch, conf);
            BaseChallengeSimulator.Helper_ChooseOpponentUsedSkills(op, ch, rand, turn, conf);
            foreach (BaseSystemEquipment.SkillData skill in op.turnUsedSkills) {
                BaseChallengeSimulator.Helper_ApplySkill(op, ch, rand, turn, conf, skill, ref type, ref value);
            }
            // With no record the client chooses the challenger's skills and action; with a record,
            // each recorded skill index is looked up in ch.skills and applied in the order it was
            // stored.
            if (record == null) {
                BaseChallengeSimulator.HelperClient_ChooseApplyChallengerUsedSkills(ch, op, rand, turn, conf);
                BaseChallengeSimulator.HelperClient_ChooseChallengerAction(ch, turn, conf);
            } else {
                // turns.Count is the index of the turn being built, so record[turns.Count] is its
                // recorded counterpart.
                foreach (int used in record[turns.Count].used_skills) {
                    BaseSystemEquipment.SkillData skill = ch.skills[used];
                    BaseChallengeSimulator.Helper_ChooseChallengerSkill(ch, turn, skill);
                    BaseChallengeSimulator.Helper_ApplySkill(ch, op, rand, turn, conf, skill, ref type, ref value);
                }
                BaseChallengeSimulator.Helper_ChooseChallengerAction(ch, turn, record[turns.Count].act_type);
            }
            // The opponent acts after the challenger has chosen, then weakness modifiers and
            // stamina and damage costs are applied to each side in turn.
            BaseChallengeSimulator.Helper_ChooseOpponentAction(op, rand, turn, conf);
            BaseChallengeSimulator.Helper_ApplyActionWeaknessMod(op, ch, conf);
            BaseChallengeSimulator.Helper_ApplyActionWeaknessMod(ch, op, conf);
            BaseChallengeSimulator.Helper_ApplyStaminaAndDamageCosts(op, ch);
            BaseChallengeSimulator.Helper_ApplyStaminaAndDamageCosts(ch, op);
            turns.Add(turn);
        }
        stamina = new[] { ch.currStamina, op.currStamina };
        // The number of draws made over the whole duel, which the tests compare with the draws the
        // turns record.
        draws = rand.randCount;
        return turns;
    }

    [Fact]
    public void ChallengeTurnsForASeedAreRecordedWholeAndReplayToTheSameDuel() {
        LogIn();
        UserSelf user = UserSelf.GetInstance();
        BaseUserNpc npc = SystemNPCData.GetInstance().getSystemNPCDataById("NPC0001");
        int[] stamina, replayStamina, otherStamina;
        int draws, replayDraws, otherDraws;
        // Seed 48213 against NPC0001, with the challenger's moves chosen as the client chooses
        // them.
        List<BaseChallengeSimulator.ActionData> turns = Duel(48213, user, npc, true, null, out stamina, out draws);
        Assert.Contains(turns, turn => turn.used_skills.Count > 0);
        Assert.True(stamina.Min() <= 0 || turns.Count == SystemConfig.GetInstance().config.confActivity.challenge.limitTurns);
        // Every draw from the random generator appears in some turn's op_rands.
        Assert.Equal(draws, turns.Sum(turn => turn.op_rands.Count));

        // The recorded turns are fed back in with the same seed, so the replay must give the same
        // text for each turn and the same final stamina.
        List<BaseChallengeSimulator.ActionData> replay = Duel(48213, user, npc, true, turns, out replayStamina, out replayDraws);
        System.Func<BaseChallengeSimulator.ActionData, string> text = turn => turn.act_type + ":" + string.Join(",", turn.used_skills) + ":" + string.Join(",", turn.op_rands);
        Assert.Equal(turns.Select(text), replay.Select(text));
        Assert.Equal(stamina, replayStamina);

        // Another seed must give a different sequence of draws.
        List<BaseChallengeSimulator.ActionData> other = Duel(90417, user, npc, true, null, out otherStamina, out otherDraws);
        Assert.NotEqual(turns.SelectMany(turn => turn.op_rands), other.SelectMany(turn => turn.op_rands));
    }

    [Fact]
    public void QuestRewardsMoveTheSpotOnAndACityChangeIsPaidAndSent() {
        LogIn();
        UserSelf user = UserSelf.GetInstance();
        int cards = user.userCards.Count, experience = user.experience;
        JObject result = Reply(done => QuestRequestHandler.ClaimRewards("QST0002", done));
        // As the quest screen takes the claimed rewards and the city's new progress.
        BaseUserSelf.AddExperienceReturnData expData, repData;
        // The claimed rewards add exactly one card.
        user.claimRewards(result["rewardsdata"].ToObject<BaseReward>(), result["newcards"].ToObject<BaseUserSelf.UserCard[]>(),
            result["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>(), out expData, out repData);
        user.syncCityProgress((string)result["cityid"], result["cityprogress"].ToObject<BaseUserSelf.QuestCity>());
        Assert.Equal(cards + 1, user.userCards.Count);
        Assert.True(user.experience > experience || expData.achievenewlevel);
        // After QST0002 is claimed, the quest at spot A is QST0003, of type side.
        Assert.Equal("QST0003", user.getUserQuestData()["A"].questID);
        Assert.Equal("side", user.getUserQuestData()["A"].type);

        using (ServerLog log = new ServerLog()) {
            int cash = user.cash;
            Assert.Equal("#0", (string)QuestAction.GetInstance().changeCity("CTY0002")["error"]);
            RunUntil(() => log.Queued("quest.changecity") == 1);
            // CTY0002 costs 500 cash, and its first quest at spot A is QST0005.
            Assert.Equal(cash - 500, user.cash);
            Assert.Equal("QST0005", user.getUserQuestData()["A"].questID);
            // CTY0009 is refused with #3002.
            Assert.Equal("#3002", (string)QuestAction.GetInstance().changeCity("CTY0009")["error"]);
        }
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void ChallengeQuestProgressesOnlyOnAWin(bool win, int progress) {
        LogIn();
        // Takes the shipped reply, sets only winresult, and installs the result as this test's
        // reply file.
        JObject reply = ReplyFiles.Shipped("quest.doquestchallenge");
        reply["winresult"] = win;
        ReplyFiles.Action("quest.doquestchallenge", "#0", reply.ToString());
        JObject result = Reply(done => QuestRequestHandler.DoQuestChallenge("QST0004", new List<BaseChallengeSimulator.ActionData>(), done));
        Assert.Equal(win, (bool)result["winresult"]);
        Assert.Equal(progress, UserSelf.GetInstance().getQuestProgress("QST0004")[0].current);
        // QST0002 stays at 1 whether the challenge is won or lost.
        Assert.Equal(1, UserSelf.GetInstance().getQuestProgress("QST0002")[0].current);
    }

    [Fact]
    public void SideJobsFinishedAreRecordedAndANewJobStarts() {
        LogIn();
        UserSelf user = UserSelf.GetInstance();
        // As the side job popup takes the finished jobs, and the side job menu the started one.
        JObject done = Reply(callback => SideJobsRequestHandler.CheckCompletedJobs(callback));
        // Syncing the finished jobs empties activejobs and records SJB0002 as done 3 times.
        user.syncDataWithJSON("sidejob", done["userQuests"]);
        Assert.Empty(user.activejobs);
        Assert.Equal(3, user.recordjobs["SJB0002"].numdone);
        Assert.Equal(52, (int)done["jobResults"][0]["currScore"]);

        JObject started = Reply(callback => SideJobsRequestHandler.StartDoJob("SJB0001", callback));
        // The started job is added by hand, as the menu adds it; a job just started does not count
        // as completed.
        user.activejobs.Add(started["newJobData"].ToObject<BaseUserSelf.QuestActiveJob>());
        Assert.Equal("SJB0001", user.activejobs[0].code);
        Assert.False(user.isAnySidejobCompleted());
    }

    [Fact]
    public void LotteryChargesTheCostThenTheDrawnCardComesInAndShortCostsSendNothing() {
        LogIn();
        UserSelf user = UserSelf.GetInstance();
        List<BaseSystemLottery> machines = SystemConfig.GetInstance().config.confLottery.machineList;
        int cards = user.userCards.Count;
        using (ServerLog log = new ServerLog()) {
            JObject result = null;
            // useMachine answers #0 and takes the gold at once, before the reply comes back.
            Assert.Equal("#0", LotteryAction.GetInstance().useMachine(machines[0], 2, (type, data) => result = data));
            Assert.Equal(60, user.gold);
            RunUntil(() => result != null && ActionRequest.GetInstance().isRequestDataReady());
            // As the machine's result popup takes the draw.
            BaseUserSelf.AddExperienceReturnData expData, repData;
            user.claimRewards(result["machineresult"].ToObject<BaseReward>(), result["newcards"].ToObject<BaseUserSelf.UserCard[]>(),
                result["newequipments"].ToObject<BaseUserSelf.UserEquipment[]>(), out expData, out repData);
            Assert.Equal(cards + 1, user.userCards.Count);
            Assert.Equal("cards", (string)result["category"]);

            // Three draws on the first machine are refused with #7002, and five on the second with
            // #7003.
            Assert.Equal("#7002", LotteryAction.GetInstance().useMachine(machines[0], 3, null));
            Assert.Equal("#7003", LotteryAction.GetInstance().useMachine(machines[1], 5, null));
            // The refused calls leave gold at 60 and TOK0001 at 4.
            Assert.Equal(new[] { 60, 4 }, new[] { user.gold, user.getTokenAmount("TOK0001") });
            // Only the first, accepted use reaches the server.
            Assert.Equal(1, log.Asked("premium.usesportslab"));
        }
    }
}
