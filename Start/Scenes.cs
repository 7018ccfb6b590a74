// The start's stand-in for the engine's scene assets: creates the objects a scene holds, blank, with
// the fields its scripts use wired as the scene would wire them.
using UnityEngine;

public static class Scenes {
    /// <summary>The loader and the loading screen last created, for the host to read and tap.</summary>
    public static MainLoader Loader;
    public static LoadingScreen Loading;

    /// <summary>The title asks for a tap once it shows the start label.</summary>
    public static bool TitleAsksForTap {
        get { return Loading && Loading.labelStart.gameObject.activeInHierarchy; }
    }

    /// <summary>The engine's part when a scene loads: the splash and loading scenes get their objects,
    /// and the transition scene starts loading the scene asked for, as its own object does.</summary>
    public static void Build(string scene, TextAsset publicKey) {
        switch (scene) {
        case "0101 Splash Screen": Loader = CreateSplashScene(); break;
        case "0105 Scene Transition": GeneralTransition.GetInstance().startLoadLevelAsync(); break;
        case "0103 Loading Screen": Loading = CreateLoadingScreen(publicKey); break;
        }
    }

    /// <summary>"0101 Splash Screen": MainLoader with its overlays and system popup, GeneralTransition
    /// and SplashScreen. Returns the loader, whose popup labels the host reads.</summary>
    public static MainLoader CreateSplashScene() {
        MainLoader loader = new GameObject("MainLoader").AddComponent<MainLoader>();
        loader.backLoading = Child<Transform>(loader.transform, "Back Loading", false).gameObject;
        loader.frontLoading = Child<Transform>(loader.transform, "Front Loading", false).gameObject;
        loader.systemPopup = Child<Transform>(loader.transform, "System Popup", false).gameObject;
        loader.tweenOpen = Child<UIPlayTween>(loader.systemPopup.transform, "Tween Open", true);
        loader.tweenClose = Child<UIPlayTween>(loader.systemPopup.transform, "Button Close", true);
        loader.tweenClose.gameObject.AddComponent<UIButton>();
        loader.titleLabel = Child<UILabel>(loader.systemPopup.transform, "Title", true);
        loader.infoLabel = Child<UILabel>(loader.systemPopup.transform, "Info", true);
        loader.buttonLabel = Child<UILabel>(loader.tweenClose.transform, "Label", true);

        GameObject transition = new GameObject("General Transition");
        transition.SetActive(false);
        GeneralTransition general = transition.AddComponent<GeneralTransition>();
        general.control = transition.AddComponent<UIPlayAnimation>();
        general.soundControl = transition.AddComponent<UIPlaySound>();
        transition.SetActive(true);

        new GameObject("Splash Screen").AddComponent<SplashScreen>();
        return loader;
    }

    /// <summary>"0103 Loading Screen": LoadingScreen with its labels, bar, toggle and restore button;
    /// a tap on the start label calls triggerStartProcess.</summary>
    public static LoadingScreen CreateLoadingScreen(TextAsset publicKey) {
        LoadingScreen screen = new GameObject("Loading Screen").AddComponent<LoadingScreen>();
        Transform root = screen.transform;
        screen.PublicKeyRSA = publicKey;
        screen.loadingBar = Child<UISprite>(root, "Loading Bar", true);
        screen.labelPercent = Child<UILabel>(root, "Label Percent", true);
        screen.labelStart = Child<UILabel>(root, "Label Start", false);
        screen.labelStart.gameObject.AddComponent<UIPlayTween>();
        EventDelegate.Set(screen.labelStart.gameObject.AddComponent<UIButton>().onClick, screen.triggerStartProcess);
        screen.labelInfo = Child<UILabel>(root, "Label Info", true);
        screen.labelVersion = Child<UILabel>(root, "Label Version", true);
        screen.bgmToggle = Child<UIToggle>(root, "Toggle BGM", true);
        screen.labelBGM = Child<UILabel>(screen.bgmToggle.transform, "Label", true);
        screen.btnRestore = Child<UIButton>(root, "Button Restore", true);
        screen.labelRestoreAccount = Child<UILabel>(screen.btnRestore.transform, "Label", true);
        return screen;
    }

    private static T Child<T>(Transform parent, string name, bool active) where T : Component {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
}
