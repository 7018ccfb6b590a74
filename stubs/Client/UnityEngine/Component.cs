// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: coroutines, Invoke and
// the enabled flag with its OnEnable / OnDisable calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Component : Object {
    internal GameObject owner;

    public GameObject gameObject { get { return owner; } }
    public Transform transform { get { return owner.transform; } }
    public Animation animation { get { return owner.GetComponent<Animation>(); } }
    public Rigidbody rigidbody { get { return owner.GetComponent<Rigidbody>(); } }

    public override string name {
        get { return owner.name; }
        set { owner.name = value; }
    }

    public T GetComponent<T>() { return owner.GetComponent<T>(); }
    public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
    public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
    public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
    public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
}

public class Behaviour : Component {
    private bool isEnabled = true;

    public bool enabled {
        get { return isEnabled; }
        set {
            if (isEnabled == value) return;
            isEnabled = value;
            if (owner != null && owner.activeInHierarchy && !isDestroyed) EngineHost.OnBehaviourEnabled(this, value);
        }
    }
}

public class MonoBehaviour : Behaviour {
    internal readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine) {
        if (!gameObject.activeInHierarchy) {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        var co = new Coroutine(this, routine);
        coroutines.Add(co);
        co.Step();
        return co;
    }

    public void StopCoroutine(IEnumerator routine) {
        foreach (Coroutine co in coroutines.ToArray()) if (co.root == routine) co.Stop();
    }

    public void StopCoroutine(Coroutine routine) {
        routine?.Stop();
    }

    public void StopAllCoroutines() {
        foreach (Coroutine co in coroutines.ToArray()) co.Stop();
    }

    public void Invoke(string methodName, float time) {
        EngineHost.ScheduleInvoke(this, methodName, time);
    }
}

}
