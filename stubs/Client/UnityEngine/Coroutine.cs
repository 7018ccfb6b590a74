// Stand-in for the Unity engine's coroutines and the yield instructions they wait on.
using System;
using System.Collections;

namespace UnityEngine {

public class YieldInstruction {}

/// <summary>What a coroutine can wait on until it reports done (WWW, AsyncOperation).</summary>
internal interface IEngineWait {
    bool IsDone { get; }
}

public sealed class WaitForSeconds : YieldInstruction {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class WaitForEndOfFrame : YieldInstruction {}

/// <summary>
/// This stub keeps only isDone. The engine's AsyncOperation also reports progress and
/// allowSceneActivation, which this one lacks.
/// </summary>
public class AsyncOperation : YieldInstruction, IEngineWait {
    public bool isDone { get; internal set; }
    bool IEngineWait.IsDone { get { return isDone; } }
}

public sealed class Coroutine : YieldInstruction {
    private readonly MonoBehaviour owner;
    internal readonly IEnumerator root;
    private object waitingOn;
    private int yieldFrame;
    private float resumeAt;
    internal bool finished;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
        this.owner = owner;
        root = routine;
    }

    internal bool ReadyToResume(bool endOfFrame) {
        if (finished) return false;
        if (waitingOn is WaitForEndOfFrame) return endOfFrame;
        if (endOfFrame || EngineHost.frame <= yieldFrame) return false;
        switch (waitingOn) {
            case WaitForSeconds _: return EngineHost.time >= resumeAt;
            case IEngineWait w: return w.IsDone;
            case Coroutine c: return c.finished;
            default: return true;
        }
    }

    internal void Step() {
        object current;
        try {
            if (!root.MoveNext()) {
                Stop();
                return;
            }
            current = root.Current;
        } catch (Exception e) {
            Debug.LogException(e);
            Stop();
            return;
        }
        yieldFrame = EngineHost.frame;
        if (current is IEnumerator nested) current = owner.StartCoroutine(nested);
        if (current is WaitForSeconds wait) resumeAt = EngineHost.time + wait.seconds;
        waitingOn = current;
    }

    internal void Stop() {
        finished = true;
        owner.coroutines.Remove(this);
    }
}

}
