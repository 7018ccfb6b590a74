// J24 profiles: another player's profile through UserDataGetter and its cache; and Parts, the
// helpers several test files share (blank screens and prefabs, the tests' own server answers).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest {
    private const string PROFILE = "00 Prefab/Popups/Popup Profile - Root";

    private static ProfilePopup Shown(int count) {
        ProfilePopup[] shown = Resources.FindObjectsOfTypeAll<ProfilePopup>().Where(p => p.getUser() != null).ToArray();
        Assert.Equal(count, shown.Length);
        return shown[count - 1];
    }

    [Fact]
    public void AnotherPlayersProfileOpensWithTheirData() {
        LogIn();
        Parts.Prefab<ProfilePopup>(PROFILE, false);
        UserDataGetter.GetInstance().viewOtherProfile("USR2000002");
        RunUntil(() => Resources.FindObjectsOfTypeAll<ProfilePopup>().Any(p => p.getUser() != null));
        ProfilePopup popup = Shown(1);
        Assert.Equal(ProfilePopup.PROFILE_TYPE.OTHER, popup.getType());
        Assert.Equal("USR2000002", popup.getUser().userID);
        Assert.Equal("Okafor", popup.getUser().nameLast);
        Assert.Same(UserDataGetter.GetInstance().getUserOtherById("USR2000002"), popup.getUser());
        Assert.Equal("Faro", UserDataGetter.GetInstance().getUserOtherById("PLR106").nameLast);
    }

    [Fact]
    public void AProfileFetchedWithinTheHourOpensFromTheCacheOthersAreFetched() {
        LogIn();
        Parts.Prefab<ProfilePopup>(PROFILE, false);
        UserDataGetter getter = UserDataGetter.GetInstance();
        getter.viewOtherProfile("USR2000002");
        RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
        BaseUserOverview fetched = Shown(1).getUser();

        getter.viewOtherProfile("USR2000002");
        Assert.Same(fetched, Shown(2).getUser());
        Assert.True(ActionRequest.GetInstance().isRequestDataReady());

        getter.viewOtherProfile("PLR106"); // in the last reply, but never asked for
        Assert.False(ActionRequest.GetInstance().isRequestDataReady());
        RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
        Assert.Equal("Faro", Shown(3).getUser().nameLast);

        UtilTime.SetServerTime(UtilTime.GetCurrentTimestamp() + 3601); // an hour later
        getter.viewOtherProfile("USR2000002");
        Assert.False(ActionRequest.GetInstance().isRequestDataReady());
        RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
        Assert.NotSame(fetched, Shown(4).getUser());
        Assert.Equal("USR2000002", Shown(4).getUser().userID);
    }
}

/// <summary>What several test files build: blank screen objects and prefabs, and server answers.</summary>
public static class Parts {
    /// <summary>A server answer of the test's own: <paramref name="name"/> as "actions/type" or "login/type".</summary>
    public static void Serve(string name, string json) {
        string file = Path.Combine(GameServer.OverrideDir, name + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, json);
    }

    /// <summary>The shipped server answer <paramref name="name"/> with the test's change, served in its place.</summary>
    public static void Patch(string name, Action<JObject> change) {
        JObject data = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", name + ".json")),
            new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        change(data);
        Serve(name, data.ToString());
    }

    /// <summary>An object with the component T whose unset fields of engine, NGUI and game
    /// components hold blank children, as its scene or prefab would: the game's parts are wired the
    /// same way, two levels down, and stay inactive (they wake when the screen shows them).</summary>
    public static T Build<T>(bool active = true, Transform parent = null) where T : Component {
        return (T)Build(typeof(T), active, parent, 2);
    }

    /// <summary>The prefab at <paramref name="path"/>, built as Build does; its copies wake when
    /// instantiated, or when shown where <paramref name="active"/> is false.</summary>
    public static T Prefab<T>(string path, bool active = true) where T : Component {
        GameObject asset = new GameObject("Prefab " + path);
        asset.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(asset); // an asset, not a scene object
        T prefab = Build<T>(active, asset.transform);
        Resources.Prefabs[path] = prefab.gameObject;
        return prefab;
    }

    private static Component Build(Type type, bool active, Transform parent, int depth) {
        GameObject go = new GameObject(type.Name);
        go.SetActive(false);
        go.transform.parent = parent;
        Component component = go.AddComponent(type);
        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
            Type part = field.FieldType;
            if (field.GetValue(component) as UnityEngine.Object) continue;
            if (part == typeof(GameObject) || part == typeof(Transform)) {
                GameObject child = new GameObject(field.Name);
                child.transform.parent = go.transform;
                field.SetValue(component, part == typeof(GameObject) ? child : (object)child.transform);
            } else if (typeof(Component).IsAssignableFrom(part) && part.Assembly == typeof(UILabel).Assembly) {
                GameObject child = new GameObject(field.Name);
                child.transform.parent = go.transform;
                field.SetValue(component, child.AddComponent(part));
            } else if (typeof(MonoBehaviour).IsAssignableFrom(part) && !part.IsAbstract && part.Assembly == typeof(MainLoader).Assembly && depth > 0) {
                field.SetValue(component, Build(part, false, go.transform, depth - 1));
            }
        }
        go.SetActive(active);
        return component;
    }
}
