// Stand-in for the Facebook SDK: Init and ActivateApp succeed, nobody is logged in, Login is cancelled and the API answers with an error.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace Facebook {
    public delegate void InitDelegate();

    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod {
        GET
    }
}

public class FBResult {
    public string Text { get; private set; }
    public string Error { get; private set; }

    public FBResult(string text, string error) {
        Text = text;
        Error = error;
    }
}

public static class FB {
    private const string NotLoggedIn = "No Facebook user is logged in";

    public static bool IsLoggedIn {
        get { return false; }
    }

    public static void Init(InitDelegate onInitComplete) {
        Debug.Log("FB: initialized");
        if (onInitComplete != null) onInitComplete();
    }

    public static void ActivateApp() {
        Debug.Log("FB: app activated");
    }

    public static void Login(string scope, FacebookDelegate callback) {
        if (callback != null) callback(new FBResult(string.Empty, "Login cancelled"));
    }

    public static void Logout() {
        Debug.Log("FB: logged out");
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback) {
        if (callback != null) callback(new FBResult(string.Empty, NotLoggedIn));
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
        string data, string title, FacebookDelegate callback) {
        if (callback != null) callback(new FBResult(string.Empty, NotLoggedIn));
    }
}
