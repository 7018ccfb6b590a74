// Stand-in for the Unity engine's Transform: the hierarchy, Find by path, and local and world
// position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Transform : Component, IEnumerable {
    private Transform parentTransform;
    private readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Transform parent {
        get { return parentTransform; }
        set {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            SetParentLocal(value);
            position = worldPosition;
            rotation = worldRotation;
            Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
            localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            if (wasActive != gameObject.activeInHierarchy) EngineHost.OnHierarchyActivation(gameObject, !wasActive);
        }
    }

    internal void SetParentLocal(Transform value) {
        parentTransform?.children.Remove(this);
        parentTransform = value;
        value?.children.Add(this);
    }

    internal IEnumerable<Transform> Children { get { return children; } }

    public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
    public int childCount { get { return children.Count; } }

    public Transform GetChild(int index) { return children[index]; }

    /// <summary>
    /// The loop runs over a snapshot of the children, so reparenting them inside a foreach still
    /// visits each one; in Unity the enumerator walks the live list by index, so reparenting during
    /// the loop skips children.
    /// </summary>
    public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

    public Transform Find(string path) {
        Transform current = this;
        foreach (string part in path.Split('/')) {
            current = current.children.Find(c => c.gameObject.name == part && !c.isDestroyed);
            if (current == null) return null;
        }
        return current;
    }

    public Transform FindChild(string path) { return Find(path); }

    public Vector3 position {
        get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
        set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
    }

    public Quaternion rotation {
        get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
        set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
    }

    public Vector3 localEulerAngles {
        get { return localRotation.eulerAngles; }
        set { localRotation = Quaternion.Euler(value); }
    }

    public Vector3 lossyScale {
        get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
    }

    public Vector3 TransformPoint(Vector3 point) {
        Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
        return parentTransform == null ? p : parentTransform.TransformPoint(p);
    }

    public Vector3 InverseTransformPoint(Vector3 point) {
        Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
        p = Quaternion.Inverse(localRotation) * (p - localPosition);
        return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
    }

    private static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }
}

}
