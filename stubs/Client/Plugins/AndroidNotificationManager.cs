// Stand-in for the Android plug-in's local notifications: scheduling and cancelling keep the list of pending ones.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scheduling records the message and due time, ignores the title and returns a rising id;
/// cancelling clears the list; nothing is ever shown.
/// </summary>
public class LocalNotificationTemplate {
    public string message { get; private set; }
    public DateTime fireDate { get; private set; }

    public LocalNotificationTemplate(string message, DateTime fireDate) {
        this.message = message;
        this.fireDate = fireDate;
    }
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager> {
    private readonly List<LocalNotificationTemplate> notifications = new List<LocalNotificationTemplate>();
    private int lastId;

    /// <summary>The notifications scheduled and not cancelled.</summary>
    public List<LocalNotificationTemplate> LocalNotifications {
        get { return notifications; }
    }

    public int ScheduleLocalNotification(string title, string message, int seconds) {
        lastId++;
        notifications.Add(new LocalNotificationTemplate(message, DateTime.Now.AddSeconds(seconds)));
        Debug.Log("AndroidNotificationManager: notification " + lastId + " in " + seconds + " s: " + message);
        return lastId;
    }

    public void CancelAllLocalNotifications() {
        notifications.Clear();
    }
}
