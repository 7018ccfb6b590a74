// Stand-in for the Android plug-in's Google Play sign-in: connecting always succeeds with this machine's local player.
using System;
using UnityEngine;

public class GooglePlayConnectionResult {
    public bool IsSuccess { get; private set; }

    public GooglePlayConnectionResult(bool isSuccess) {
        IsSuccess = isSuccess;
    }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
    private static bool connected;

    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public static bool CheckState() {
        return connected;
    }

    // The connection goes with the service's object, as the signed-in player does.
    void OnDestroy() {
        connected = false;
    }

    public void Connect() {
        AnswerLater(delegate {
            connected = true;
            GooglePlayManager.Instance.SignIn();
            Debug.Log("GooglePlayConnection: connected as " + GooglePlayManager.Instance.player.playerId);
            ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult(true));
        });
    }
}
