// Stand-in for NGUI's EventDelegate: lists of callbacks that widgets run when clicked, changed or finished.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate {
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call) {
        callback = call;
    }

    public bool Execute() {
        if (callback == null) return false;
        callback();
        return true;
    }

    /// <summary>Runs every delegate in the list. The list is read as it stands at each step, so a
    /// callback that replaces the list's contents stops the older ones from running.</summary>
    public static void Execute(List<EventDelegate> list) {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++) {
            EventDelegate del = list[i];
            if (del == null) continue;
            try {
                del.Execute();
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback) {
        if (list == null) return null;
        list.Clear();
        if (callback == null) return null;
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del) {
        if (list == null) return;
        list.Clear();
        if (del != null) list.Add(del);
    }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) {
        if (list == null || callback == null) return null;
        foreach (EventDelegate d in list) {
            if (d != null && d.callback == callback) return d;
        }
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback) {
        if (list == null) return false;
        return list.RemoveAll(d => d != null && d.callback == callback) > 0;
    }
}
