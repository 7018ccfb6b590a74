// Stand-in for the Android plug-in's push service: registering the device always succeeds with a fresh token.
using System;
using UnityEngine;

public class GP_GCM_RegistrationResult {
    public bool IsSucceeded { get; private set; }
    public string RegistrationDeviceId { get; private set; }

    public GP_GCM_RegistrationResult(string registrationDeviceId) {
        IsSucceeded = true;
        RegistrationDeviceId = registrationDeviceId;
    }
}

public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService> {
    private string token;

    public static event Action<GP_GCM_RegistrationResult> ActionCMDRegistrationResult;

    public void InitPushNotifications() {
        Debug.Log("GoogleCloudMessageService: push notifications on");
    }

    /// <summary>The device keeps its token once it has one.</summary>
    public void RgisterDevice() {
        AnswerLater(delegate {
            if (token == null) {
                token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }
            ActionCMDRegistrationResult?.Invoke(new GP_GCM_RegistrationResult(token));
        });
    }
}
