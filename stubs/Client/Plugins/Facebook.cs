// Stand-in for the Facebook SDK: Init and ActivateApp succeed; Login logs in the stand-in user, the API answers "/me/friends" with that user's friends (Friends, empty unless the host fills it) a page at a time, and AppRequest succeeds.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Web;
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

    /// <summary>The stand-in user's id.</summary>
    public const string UserId = "100000000000001";

    /// <summary>The stand-in user's friends, each as its fields ("id", "name", ...) by name.</summary>
    public static readonly List<Dictionary<string, string>> Friends = new List<Dictionary<string, string>>();

    private static bool loggedIn;

    public static bool IsLoggedIn {
        get { return loggedIn; }
    }

    public static void Init(InitDelegate onInitComplete) {
        Debug.Log("FB: initialized");
        if (onInitComplete != null) onInitComplete();
    }

    public static void ActivateApp() {
        Debug.Log("FB: app activated");
    }

    public static void Login(string scope, FacebookDelegate callback) {
        loggedIn = true;
        if (callback != null) callback(new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> { { "user_id", UserId } }), null));
    }

    public static void Logout() {
        loggedIn = false;
        Debug.Log("FB: logged out");
    }

    /// <summary>"/me/friends": at most "limit" friends from the "after" cursor on; a page's cursor
    /// is the index of the friend after it.</summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback) {
        if (callback == null) return;
        if (!loggedIn) {
            callback(new FBResult(string.Empty, NotLoggedIn));
            return;
        }
        var args = HttpUtility.ParseQueryString(query.Substring(query.IndexOf('?') + 1));
        int after = int.Parse(args["after"] ?? "0");
        List<Dictionary<string, string>> page = Friends.Skip(after).Take(int.Parse(args["limit"] ?? "25")).ToList();
        callback(new FBResult(JsonSerializer.Serialize(new Dictionary<string, object> {
            { "data", page },
            { "paging", new { cursors = new { after = (after + page.Count).ToString() } } }
        }), null));
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
        string data, string title, FacebookDelegate callback) {
        if (callback != null) callback(new FBResult(string.Empty, null));
    }
}
