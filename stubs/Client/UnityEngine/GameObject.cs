// Stand-in for the Unity engine's GameObject: components, activation and the lifecycle calls
// that activation triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    internal bool keepOnLoad;
    private bool active = true;
    private readonly Transform transformComponent;

    /// <summary>
    /// Any int is kept here; Unity only accepts layers 0 to 31.
    /// </summary>
    public int layer;

    public GameObject() : this("New Game Object") {}

    public GameObject(string name) {
        this.name = name;
        transformComponent = (Transform)AddComponentSilently(typeof(Transform));
        EngineHost.Register(this);
    }

    public Transform transform { get { return transformComponent; } }
    public GameObject gameObject { get { return this; } }
    public Animation animation { get { return GetComponent<Animation>(); } }

    public bool activeSelf { get { return active; } }

    public bool activeInHierarchy {
        get { return active && !isDestroyed && (transformComponent.parent == null || transformComponent.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value) {
        if (active == value) return;
        bool wasActive = activeInHierarchy;
        active = value;
        if (wasActive != activeInHierarchy) EngineHost.OnHierarchyActivation(this, !wasActive);
    }

    internal void SetActiveSilently(bool value) { active = value; }

    public T AddComponent<T>() where T : Component {
        return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type) {
        Component c = AddComponentSilently(type);
        if (activeInHierarchy) EngineHost.Awaken(c);
        return c;
    }

    internal Component AddComponentSilently(Type type) {
        var c = (Component)Activator.CreateInstance(type, true);
        c.owner = this;
        components.Add(c);
        return c;
    }

    // A copy made by Instantiate wakes once its fields are copied.
    internal void ActivateCopy() {
        if (activeInHierarchy) EngineHost.OnHierarchyActivation(this, true);
    }

    public T GetComponent<T>() {
        foreach (Component c in components) if (c is T t && !c.isDestroyed) return t;
        return default(T);
    }

    public T[] GetComponents<T>() {
        return components.Where(c => !c.isDestroyed).OfType<T>().ToArray();
    }

    public T GetComponentInChildren<T>() {
        return GetComponentsInChildren<T>(false).FirstOrDefault();
    }

    public T[] GetComponentsInChildren<T>() {
        return GetComponentsInChildren<T>(false);
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive) {
        var found = new List<T>();
        Collect(this, includeInactive, found);
        return found.ToArray();
    }

    private static void Collect<T>(GameObject go, bool includeInactive, List<T> found) {
        if (!includeInactive && !go.activeInHierarchy) return;
        found.AddRange(go.GetComponents<T>());
        foreach (Transform child in go.transform) Collect(child.gameObject, includeInactive, found);
    }
}

}
