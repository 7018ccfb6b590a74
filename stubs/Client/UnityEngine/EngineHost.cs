// Stand-in for the Unity engine's player loop. The host (the start, or a test) calls RunFrame to
// run one frame: Start, Update, Invoke, coroutines, OnGUI, end of frame, then the destroys and the
// scene load asked for during the frame. LevelLoaded tells the host which scene to build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class EngineHost {
    private class Invocation {
        public MonoBehaviour target;
        public string method;
        public float at;
    }

    private static readonly List<GameObject> objects = new List<GameObject>();
    private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
    private static readonly List<Invocation> invocations = new List<Invocation>();
    private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    private static readonly Stopwatch clock = Stopwatch.StartNew();
    private static double lastFrameAt;
    private static string pendingLevel;
    private static AsyncOperation pendingLevelOperation;

    internal static float time;
    internal static float deltaTime;
    internal static int frame;
    internal static string loadedLevel = "";

    /// <summary>Raised after a scene load, with the scene's name, so the host creates its objects.</summary>
    public static event Action<string> LevelLoaded;

    internal static void Register(GameObject go) { objects.Add(go); }

    /// <summary>Runs one frame. Time advances by the real time since the last frame, or by
    /// <paramref name="advance"/> seconds where given.</summary>
    public static void RunFrame(float? advance = null) {
        double now = clock.Elapsed.TotalSeconds;
        // Real-time steps only get a floor of one millisecond here. The engine also caps deltaTime
        // at Time.maximumDeltaTime, but nothing caps it in this stub, so a long stall comes
        // through as one large step.
        deltaTime = advance ?? (float)Math.Max(now - lastFrameAt, 0.001);
        lastFrameAt = now;
        time += deltaTime;
        frame++;

        List<MonoBehaviour> live = LiveBehaviours();
        foreach (MonoBehaviour mb in live) {
            if (mb.started || !IsRunning(mb)) continue;
            mb.started = true;
            if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
        }
        // Each of these is sent once per frame. The engine runs FixedUpdate on its own fixed
        // timestep, zero or more times a frame, and sends LateUpdate after Update, which this loop
        // never calls.
        foreach (string name in new[] { "FixedUpdate", "Update" }) {
            foreach (MonoBehaviour mb in live) if (mb.started && IsRunning(mb)) Call(mb, name);
        }
        foreach (Invocation inv in invocations.Where(i => i.at <= time).ToList()) {
            invocations.Remove(inv);
            if (inv.target) Invoke(inv.target, FindMethod(inv.target.GetType(), inv.method), null);
        }
        ResumeCoroutines(false);
        // OnGUI is sent once per frame here. The engine sends it once per GUI event, so it gets at
        // least a layout call and a repaint call each frame.
        foreach (MonoBehaviour mb in LiveBehaviours()) if (mb.started && IsRunning(mb)) Call(mb, "OnGUI");
        ResumeCoroutines(true);

        foreach (var pair in pendingDestroy.Where(p => p.Value <= time).ToList()) {
            pendingDestroy.Remove(pair);
            DestroyNow(pair.Key);
        }
        if (pendingLevel != null) LoadPendingLevel();
    }

    /// <summary>Runs frames until <paramref name="done"/> holds; false if it did not within
    /// <paramref name="maxFrames"/> frames.</summary>
    public static bool RunUntil(Func<bool> done, int maxFrames) {
        for (int i = 0; i < maxFrames; i++) {
            if (done()) return true;
            RunFrame();
            System.Threading.Thread.Sleep(1);
        }
        return done();
    }

    /// <summary>Tells every running behaviour that the application was paused or resumed.</summary>
    public static void SetPaused(bool paused) {
        foreach (MonoBehaviour mb in LiveBehaviours()) if (IsRunning(mb)) Call(mb, "OnApplicationPause", paused);
    }

    /// <summary>Destroys every object and forgets pending work, for a fresh start.</summary>
    public static void Reset() {
        foreach (GameObject go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
        objects.Clear();
        pendingDestroy.Clear();
        invocations.Clear();
        pendingLevel = null;
        loadedLevel = "";
    }

    internal static AsyncOperation RequestLevel(string name) {
        pendingLevel = name;
        pendingLevelOperation = new AsyncOperation();
        return pendingLevelOperation;
    }

    private static void LoadPendingLevel() {
        string name = pendingLevel;
        AsyncOperation op = pendingLevelOperation;
        pendingLevel = null;
        foreach (GameObject go in objects.ToList()) {
            if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
        }
        loadedLevel = name;
        LevelLoaded?.Invoke(name);
        // A requested load finishes whole at the end of the frame that asked for it, and isDone
        // turns true only after LevelLoaded is raised. The engine's asynchronous loads run over
        // later frames.
        op.isDone = true;
    }

    internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive) {
        foreach (GameObject go in objects.ToList()) {
            if (go.isDestroyed || (!includeInactive && !go.activeInHierarchy)) continue;
            if (type.IsInstanceOfType(go)) yield return go;
            foreach (Component c in go.components.ToList()) {
                if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
    }

    private static List<MonoBehaviour> LiveBehaviours() {
        return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
    }

    private static bool IsRunning(MonoBehaviour mb) {
        return !mb.isDestroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;
    }

    // Awake (then OnEnable) for a component added to an active object.
    internal static void Awaken(Component c) {
        if (!(c is MonoBehaviour mb) || mb.awoken) return;
        mb.awoken = true;
        Call(mb, "Awake");
        if (mb.enabled && !mb.isDestroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
    }

    internal static void OnHierarchyActivation(GameObject root, bool nowActive) {
        var affected = new List<GameObject>();
        CollectActiveSubtree(root, affected);
        foreach (GameObject go in affected) {
            foreach (Component c in go.components.ToList()) {
                if (!(c is MonoBehaviour mb) || mb.isDestroyed) continue;
                if (nowActive) {
                    if (!go.activeInHierarchy) continue;
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
                } else {
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
        }
    }

    private static void CollectActiveSubtree(GameObject go, List<GameObject> into) {
        into.Add(go);
        foreach (Transform child in go.transform.Children.ToList()) {
            if (child.gameObject.activeSelf) CollectActiveSubtree(child.gameObject, into);
        }
    }

    internal static void OnBehaviourEnabled(Behaviour b, bool enabled) {
        if (b is MonoBehaviour mb && mb.awoken) Call(mb, enabled ? "OnEnable" : "OnDisable");
    }

    internal static void ScheduleDestroy(Object obj, float delay) {
        pendingDestroy.Add(new KeyValuePair<Object, float>(obj, time + delay));
    }

    private static void DestroyNow(Object obj) {
        if (obj.isDestroyed) return;
        if (obj is GameObject go) {
            foreach (Transform child in go.transform.Children.ToList()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToList()) if (!(c is Transform)) DestroyNow(c);
            go.transform.SetParentLocal(null);
            go.isDestroyed = true;
            objects.Remove(go);
        } else if (obj is Transform t) {
            DestroyNow(t.gameObject);
        } else if (obj is Component c) {
            if (c is MonoBehaviour mb) {
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                mb.StopAllCoroutines();
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.isDestroyed = true;
            c.gameObject.components.Remove(c);
        } else {
            obj.isDestroyed = true;
        }
    }

    internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay) {
        invocations.Add(new Invocation { target = target, method = method, at = time + delay });
    }

    private static void ResumeCoroutines(bool endOfFrame) {
        foreach (MonoBehaviour mb in LiveBehaviours()) {
            foreach (Coroutine co in mb.coroutines.ToList()) {
                if (co.ReadyToResume(endOfFrame)) co.Step();
            }
        }
    }

    // The engine finds its messages by name, private ones and those of base classes included.
    internal static MethodInfo FindMethod(Type type, string name) {
        if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
        for (Type t = type; t != null && found == null; t = t.BaseType) {
            found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name);
        }
        methods[(type, name)] = found;
        return found;
    }

    private static object Call(MonoBehaviour mb, string name, params object[] args) {
        MethodInfo m = FindMethod(mb.GetType(), name);
        if (m == null) return null;
        return Invoke(mb, m, m.GetParameters().Length == 0 ? null : args);
    }

    private static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args) {
        try {
            return m.Invoke(mb, args);
        } catch (TargetInvocationException e) {
            Debug.LogException(e.InnerException);
            return null;
        }
    }
}

}
