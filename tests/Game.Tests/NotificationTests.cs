// J29 local notifications: leaving the game schedules the energy notice, coming back cancels it.
using System;
using UnityEngine;
using Xunit;

public class NotificationTests : GameTest {
    private static AndroidNotificationManager Notifications {
        get { return SA_Singleton<AndroidNotificationManager>.Instance; }
    }

    [Fact]
    public void PauseSchedulesTheEnergyNoticeForFullEnergyAndResumeCancelsIt() {
        LogIn();
        // LogIn alone leaves this flag unset, and the second test shows that a pause then
        // schedules nothing, so the flag must be set before pausing.
        UtilLocalNotifications.HasReachedHome = true; // as the home screen sets it
        EngineHost.SetPaused(true);
        // Exactly one notice must be queued. Its fire date should lie 15 missing points × 300 s =
        // 4500 s ahead, with up to 5 s allowed for the time spent between scheduling and the
        // check.
        LocalNotificationTemplate notice = Assert.Single(Notifications.LocalNotifications);
        Assert.Equal(Localization.Get("LocalNotification - Recover Energy"), notice.message);
        // 35 of 50 energy, one point each 300 s.
        Assert.InRange((notice.fireDate - DateTime.Now).TotalSeconds, 15 * 300 - 5, 15 * 300);

        // Resuming must empty the queue, not leave the old entry waiting.
        EngineHost.SetPaused(false);
        Assert.Empty(Notifications.LocalNotifications);
    }

    [Fact]
    public void NothingIsScheduledBeforeTheHomeScreenOrAtFullEnergy() {
        LogIn();
        EngineHost.SetPaused(true);
        Assert.Empty(Notifications.LocalNotifications);
        EngineHost.SetPaused(false);

        // With energy patched to 50 the login reply shows full energy, so even past the home
        // screen a pause must schedule nothing. The reset comes after the patch so that the next
        // login reads the patched reply.
        Parts.Patch("actions/profile.getuserselfalldata", data => data["ret_data"]["chardata"]["energy"] = 50);
        ResetGame();
        LogIn();
        UtilLocalNotifications.HasReachedHome = true;
        EngineHost.SetPaused(true);
        Assert.Empty(Notifications.LocalNotifications);
    }
}
