/*
 * Schedules one Android local notification for the moment energy would be full again, and can
 * cancel all pending local notifications.
 */
using UnityEngine;

public class UtilLocalNotifications{
	public static bool HasReachedHome;

	public static void Reset() {
		HasReachedHome = false;
	}

	public static void CancelAllNotifications(){
        SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
    }
	
	public static void ScheduleNotifications () {
		// Nothing is scheduled until HasReachedHome is set; Reset clears it.
		if(!HasReachedHome)
			return;

		// read system config for local notifications
		BaseSystemConfig.ConfigEnergy configEnergy = SystemConfig.GetInstance().config.confEnergy;
		UserSelf currentUser = UserSelf.GetInstance();
		int energyMissing = configEnergy.max - currentUser.energy;
		if(energyMissing <= 0)
			return;

		// Rounds up to whole regen ticks: max 100, energy 83, regenInc 5 and regenTime 300 give
		// ceil(17 / 5) = 4 ticks, so 1200 seconds.
		int totalTimeInSeconds = Mathf.CeilToInt((float) energyMissing/configEnergy.regenInc) * configEnergy.regenTime;
		if(totalTimeInSeconds <= 0)
			return;

		string message = Localization.Get("LocalNotification - Recover Energy");

		SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(string.Empty, message, totalTimeInSeconds);
	}
}
