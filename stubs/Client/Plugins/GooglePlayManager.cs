// Stand-in for the Android plug-in's Google Play games service: the local player and the achievements, kept in memory.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public enum GPAchievementState {
    STATE_REVEALED,
    STATE_UNLOCKED
}

public class GPAchievement {
    public string Id { get; private set; }
    public GPAchievementState State { get; internal set; }
    public int CurrentSteps { get; internal set; }

    public GPAchievement(string id) {
        Id = id;
        State = GPAchievementState.STATE_REVEALED;
    }
}

public class GooglePlayerTemplate {
    public string playerId { get; private set; }

    public GooglePlayerTemplate(string id) {
        playerId = id;
    }
}

public class GooglePlayResult {
    public bool IsSucceeded { get; private set; }

    public GooglePlayResult(bool isSucceeded) {
        IsSucceeded = isSucceeded;
    }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
    private readonly List<GPAchievement> achievements = new List<GPAchievement>();

    public static event Action<GooglePlayResult> ActionAchievementsLoaded;

    /// <summary>The signed-in player; null until GooglePlayConnection connects.</summary>
    public GooglePlayerTemplate player { get; private set; }

    public List<GPAchievement> Achievements {
        get { return achievements; }
    }

    /// <summary>The player id stays the same on this machine from run to run, as an account's does.</summary>
    internal void SignIn() {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
        player = new GooglePlayerTemplate("g" + BitConverter.ToUInt64(hash, 0));
    }

    public void LoadAchievements() {
        AnswerLater(delegate {
            ActionAchievementsLoaded?.Invoke(new GooglePlayResult(GooglePlayConnection.CheckState()));
        });
    }

    public void ShowAchievementsUI() {
        Debug.Log("GooglePlayManager: achievements UI with " + achievements.Count + " achievements");
    }

    /// <summary>The service knows an achievement from the first time the game names it.</summary>
    public GPAchievement GetAchievement(string id) {
        GPAchievement achievement = achievements.Find(a => a.Id == id);
        if (achievement == null) {
            achievement = new GPAchievement(id);
            achievements.Add(achievement);
        }
        return achievement;
    }

    public void UnlockAchievementById(string id) {
        GetAchievement(id).State = GPAchievementState.STATE_UNLOCKED;
    }

    public void IncrementAchievementById(string id, int steps) {
        GetAchievement(id).CurrentSteps += steps;
    }
}
