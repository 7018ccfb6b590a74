// J05 home hub: the hub data synced into the getters, and a read mail sent up with the next hub request.
using UnityEngine;
using Xunit;

public class HomeTests : GameTest {
    [Fact]
    public void HubDataFillsMailGiftsFixturesAndLeaderboardAndAReadMailStaysRead() {
        LogIn();
        HomeHubGetter hub = HomeHubGetter.GetInstance();
        UserSelf user = UserSelf.GetInstance();
        // Cleared so that its return marks the hub reply as handled.
        user.spiritReduce = null;
        using (ServerLog log = new ServerLog()) {
            hub.updateHomeData(0);
            RunUntil(() => user.spiritReduce != null && ActionRequest.GetInstance().isRequestDataReady());
            // Mail, gifts, leaderboard, fixtures and the spirit reduction all come from one hub
            // reply.
            Assert.Equal(3, MailGetter.GetInstance().getUnreadMail());
            Assert.Equal(2, user.collGifts.Count);
            Assert.Equal("Regional League", FameLeaderboardGetter.GetInstance().getLeaderboardData()[0].categoryName);
            Assert.NotEmpty(ClubFixtureGetter.GetInstance().getFixtures());
            Assert.Equal(5, user.spiritReduce.amount);
            // Right after an update the hub does not ask for another.
            Assert.False(hub.isUpdateTime(UtilTime.GetCurrentTimestamp()));

            // A read mail changes persistence, so the next update asks again and sends it along.
            MailGetter.GetInstance().readMail("MAIL0001");
            Assert.True(UserPersistence.IsPersistanceChange());
            user.spiritReduce = null;
            hub.updateHomeData(0);
            RunUntil(() => user.spiritReduce != null && ActionRequest.GetInstance().isRequestDataReady());
            // Both hub updates reached the server, and the second carried the read mail.
            Assert.Equal(2, log.Asked("profile.getuserhomehubdata"));
            // Sending the change clears the persistence flag.
            Assert.False(UserPersistence.IsPersistanceChange());
            // The read mail leaves one unread fewer than the three before.
            Assert.Equal(2, MailGetter.GetInstance().getUnreadMail());
        }
    }

    [Fact]
    public void TheDailyPlayRewardsShowOnTheLastDayOfTheCycle() {
        LogIn();
        // The goods block prefab the popup clones for rewards, filled one level deep.
        Blank.Prefab<GoodsDetailMedium>("00 Prefab/Item/Block Item Consumables", 1);
        DailyPlayRewardPopup popup = Blank.Of<DailyPlayRewardPopup>();
        // Three slots for the next rewards and 37 milestone icons give the popup the arrays it
        // indexes.
        popup.labelRewardNextTime = Blank.Children<UILabel>(popup, 3);
        popup.labelRewardNextType = Blank.Children<UILabel>(popup, 3);
        popup.labelRewardNextName = Blank.Children<UILabel>(popup, 3);
        popup.backgroundRewardNext = Blank.Children<UISprite>(popup, 3);
        popup.containerRewardNext = Blank.Children<Transform>(popup, 3);
        popup.iconMilestone = Blank.Children<UISprite>(popup, 37);
        UserSelf.GetInstance().extraData.dailyLogin.loginCount = 149;
        // With loginCount 149 the label shows 150, one more than the stored count.
        popup.show(null);
        Assert.Equal("150 days played", popup.labelDaysPlayed.text);
    }

    [Fact]
    public void AchievementsOpenedBeforeSignInAnswerTheCaller() {
        bool shown = false, failed = false;
        // No sign-in was done before, yet the success callback must be the one that answers.
        AndroidManager.Instance.showAchievements(() => shown = true, () => failed = true);
        RunUntil(() => shown || failed);
        Assert.True(shown);
    }
}
