// Stand-in for the Unity engine's Object: the engine's null semantics for destroyed objects,
// Destroy at the end of the frame, DontDestroyOnLoad, FindObject(s)OfType and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
    private string objectName;
    internal bool isDestroyed;

    public virtual string name {
        get { return objectName; }
        set { objectName = value; }
    }

    public static bool operator ==(Object a, Object b) {
        bool aNull = a is null || a.isDestroyed;
        bool bNull = b is null || b.isDestroyed;
        if (aNull || bNull) return aNull && bNull;
        return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) {
        return !(a == b);
    }

    public static implicit operator bool(Object o) {
        return !(o is null) && !o.isDestroyed;
    }

    public override bool Equals(object other) {
        if (other == null) return isDestroyed;
        return other is Object o && this == o;
    }

    public override int GetHashCode() {
        return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    public override string ToString() {
        return objectName + " (" + GetType().Name + ")";
    }

    public static void Destroy(Object obj) {
        Destroy(obj, 0f);
    }

    public static void Destroy(Object obj, float delay) {
        if (obj is null) return;
        EngineHost.ScheduleDestroy(obj, delay);
    }

    public static void DontDestroyOnLoad(Object target) {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        if (go == null) return;
        // This marks the root of the given object's hierarchy, even when the object has a parent;
        // Unity acts only on root objects and logs a warning for one that has a parent.
        go.transform.root.gameObject.keepOnLoad = true;
    }

    public static T FindObjectOfType<T>() where T : Object {
        return FindObjectsOfType<T>().FirstOrDefault();
    }

    public static T[] FindObjectsOfType<T>() where T : Object {
        return EngineHost.FindObjects(typeof(T), false).Cast<T>().ToArray();
    }

    public static Object Instantiate(Object original) {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject source = original as GameObject ?? ((Component)original).gameObject;
        var map = new Dictionary<Object, Object>();
        GameObject copy = CloneHierarchy(source, null, map);
        foreach (var pair in map) {
            if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
        }
        copy.ActivateCopy();
        return map[original];
    }

    public static T Instantiate<T>(T original) where T : Object {
        return (T)Instantiate((Object)original);
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        Object copy = Instantiate(original);
        Transform t = (copy as GameObject)?.transform ?? ((Component)copy).transform;
        t.position = position;
        t.rotation = rotation;
        return copy;
    }

    private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
        // The copy keeps its source's name here, whereas Unity appends "(Clone)" to the name of
        // the copied root object.
        var copy = new GameObject(source.name);
        copy.layer = source.layer;
        copy.SetActiveSilently(source.activeSelf);
        map[source] = copy;
        map[source.transform] = copy.transform;
        Transform st = source.transform, ct = copy.transform;
        ct.SetParentLocal(parent);
        ct.localPosition = st.localPosition;
        ct.localRotation = st.localRotation;
        ct.localScale = st.localScale;
        foreach (Component c in source.components) {
            if (c is Transform) continue;
            map[c] = copy.AddComponentSilently(c.GetType());
        }
        foreach (Transform child in st) CloneHierarchy(child.gameObject, ct, map);
        return copy;
    }

    // Copies the fields the engine would serialize, pointing references inside the copied
    // hierarchy at their copies.
    private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
        for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
            // Only public fields are copied here, whereas Unity also copies private fields marked
            // SerializeField.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
                if (f.IsInitOnly || f.IsNotSerialized) continue;
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }
    }

    // Lists, arrays and serializable classes are copied as the engine serializes them, so a copy
    // never shares them with its original; delegates bound to a copied object are bound to its copy.
    private static object Remap(object value, Dictionary<Object, Object> map) {
        if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
        if (value is Delegate d && d.Target is Object target && map.TryGetValue(target, out Object bound)) {
            return Delegate.CreateDelegate(d.GetType(), bound, d.Method);
        }
        if (value is Array array) {
            var result = (Array)array.Clone();
            for (int i = 0; i < result.Length; i++) result.SetValue(Remap(result.GetValue(i), map), i);
            return result;
        }
        if (value is IList list && value.GetType().IsGenericType) {
            var result = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) result.Add(Remap(item, map));
            return result;
        }
        if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && !(value is string)) {
            object result = MemberwiseCloneOf(value);
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                f.SetValue(result, Remap(f.GetValue(value), map));
            }
            return result;
        }
        return value;
    }

    private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    private static object MemberwiseCloneOf(object value) {
        return memberwiseClone.Invoke(value, null);
    }
}

}
