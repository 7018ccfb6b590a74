// J05 home hub: the hub data synced into the getters, and a read mail sent up with the next hub request.
using UnityEngine;
using Xunit;

public class HomeTests : GameTest {
    [Fact]
    public void HubDataFillsMailGiftsFixturesAndLeaderboardAndAReadMailStaysRead() {
        LogIn();
        HomeHubGetter hub = HomeHubGetter.GetInstance();
        UserSelf user = UserSelf.GetInstance();
        user.spiritReduce = null;
        using (ServerLog log = new ServerLog()) {
            hub.updateHomeData(0);
            RunUntil(() => user.spiritReduce != null && ActionRequest.GetInstance().isRequestDataReady());
            Assert.Equal(3, MailGetter.GetInstance().getUnreadMail());
            Assert.Equal(2, user.collGifts.Count);
            Assert.Equal("Regional League", FameLeaderboardGetter.GetInstance().getLeaderboardData()[0].categoryName);
            Assert.NotEmpty(ClubFixtureGetter.GetInstance().getFixtures());
            Assert.Equal(5, user.spiritReduce.amount);
            Assert.False(hub.isUpdateTime(UtilTime.GetCurrentTimestamp()));

            // A read mail changes persistence, so the next update asks again and sends it along.
            MailGetter.GetInstance().readMail("MAIL0001");
            Assert.True(UserPersistence.IsPersistanceChange());
            user.spiritReduce = null;
            hub.updateHomeData(0);
            RunUntil(() => user.spiritReduce != null && ActionRequest.GetInstance().isRequestDataReady());
            Assert.Equal(2, log.Asked("profile.getuserhomehubdata"));
            Assert.False(UserPersistence.IsPersistanceChange());
            Assert.Equal(2, MailGetter.GetInstance().getUnreadMail());
        }
    }
}
