// Stand-in for NGUI's tweens, springs and the components that play tweens and animations: each
// reaches its end value after its duration in frames (or on the next frame where it has none), then
// runs its onFinished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

namespace AnimationOrTween {
    public enum Trigger { OnClick, OnActivate }

    public enum EnableCondition { DoNothing, EnableThenPlay }

    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public abstract class UITweener : MonoBehaviour {
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private float direction = 1f;
    private float waited;
    internal readonly List<UIPlayTween> listeners = new List<UIPlayTween>();

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    public void Play(bool forward) {
        direction = forward ? 1f : -1f;
        waited = 0f;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction.</summary>
    public void ResetToBeginning() {
        factor = direction < 0f ? 1f : 0f;
        waited = 0f;
        OnUpdate(factor);
    }

    protected abstract void OnUpdate(float at);

    void Update() {
        if (waited < delay) {
            waited += Time.deltaTime;
            return;
        }
        factor += duration > 0f ? direction * Time.deltaTime / duration : direction;
        // A little slack, so that steps that add up to the duration end it despite rounding.
        bool done = direction > 0f ? factor >= 0.9999f : factor <= 0.0001f;
        factor = done ? (direction > 0f ? 1f : 0f) : Mathf.Clamp01(factor);
        OnUpdate(factor);
        if (!done) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
        foreach (UIPlayTween listener in listeners.ToArray()) listener.OnTweenFinished(this);
    }
}

public class TweenPosition : UITweener {
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float at) {
        transform.localPosition = from * (1f - at) + to * at;
    }
}

public class TweenRotation : UITweener {
    /// <summary>Euler angles.</summary>
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float at) {
        transform.localRotation = Quaternion.Euler(from * (1f - at) + to * at);
    }
}

public class TweenColor : UITweener {
    public Color from = Color.white;
    public Color to = Color.white;

    /// <summary>The widget's colour.</summary>
    public Color value {
        get {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.color : to;
        }
        set {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null) widget.color = value;
        }
    }

    protected override void OnUpdate(float at) {
        value = new Color(from.r + (to.r - from.r) * at, from.g + (to.g - from.g) * at,
            from.b + (to.b - from.b) * at, from.a + (to.a - from.a) * at);
    }

    /// <summary>Tweens the object's widget from its colour now to <paramref name="color"/>; with no
    /// duration the colour is set at once.</summary>
    public static TweenColor Begin(GameObject go, float duration, Color color) {
        TweenColor tc = go.GetComponent<TweenColor>();
        if (tc == null) tc = go.AddComponent<TweenColor>();
        tc.from = tc.value;
        tc.to = color;
        tc.duration = duration;
        tc.Play(true);
        tc.ResetToBeginning();
        if (duration <= 0f) {
            tc.value = color;
            tc.enabled = false;
        }
        return tc;
    }
}

/// <summary>Plays the tweens of one group on the target (itself by default), on a click or when
/// asked, and runs onFinished once all of them have finished.</summary>
public class UIPlayTween : MonoBehaviour {
    public GameObject tweenTarget;
    public int tweenGroup;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;
    public bool resetOnPlay;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private readonly List<UITweener> pending = new List<UITweener>();
    private bool playing;
    private bool playedForward;
    private int playFrame;

    void OnClick() {
        if (enabled && trigger == Trigger.OnClick) Play(true);
    }

    public void Play(bool forward) {
        GameObject target = tweenTarget != null ? tweenTarget : gameObject;
        if (!target.activeInHierarchy) {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            target.SetActive(true);
        }
        foreach (UITweener tw in pending) tw.listeners.Remove(this);
        pending.Clear();
        UITweener[] tweens = includeChildren ? target.GetComponentsInChildren<UITweener>(true) : target.GetComponents<UITweener>();
        foreach (UITweener tw in tweens) {
            if (tw.tweenGroup != tweenGroup || !tw.gameObject.activeInHierarchy) continue;
            tw.Play(forward);
            if (resetOnPlay) tw.ResetToBeginning();
            tw.listeners.Add(this);
            pending.Add(tw);
        }
        playing = true;
        playedForward = forward;
        playFrame = EngineHost.frame;
    }

    internal void OnTweenFinished(UITweener tw) {
        tw.listeners.Remove(this);
        pending.Remove(tw);
        if (playing && pending.Count == 0) Finish();
    }

    // With no tween to play, the play finishes on the next frame.
    void Update() {
        if (playing && pending.Count == 0 && EngineHost.frame != playFrame) Finish();
    }

    private void Finish() {
        playing = false;
        GameObject target = tweenTarget != null ? tweenTarget : gameObject;
        if ((playedForward && disableWhenFinished == DisableCondition.DisableAfterForward)
                || (!playedForward && disableWhenFinished == DisableCondition.DisableAfterReverse)) {
            target.SetActive(false);
        }
        EventDelegate.Execute(onFinished);
    }
}

/// <summary>Plays a clip of the target's animation (its own, or one below it) and runs onFinished
/// after the clip's length (at its speed) in frames, or on the next frame where it has none.</summary>
public class UIPlayAnimation : MonoBehaviour {
    public Animation target;
    public string clipName;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool playing;
    private bool playingForward;
    private float timeLeft;
    private int playFrame;

    public void Play(bool forward) {
        Play(forward, true);
    }

    /// <summary>With <paramref name="onlyIfDifferent"/>, the clip already playing that way is left to run.</summary>
    public void Play(bool forward, bool onlyIfDifferent) {
        if (onlyIfDifferent && playing && playingForward == forward) return;
        Animation anim = target != null ? target : GetComponentInChildren<Animation>();
        timeLeft = 0f;
        if (anim != null) {
            if (string.IsNullOrEmpty(clipName)) anim.Play();
            else anim.Play(clipName);
            AnimationState state = string.IsNullOrEmpty(clipName) ? null : anim[clipName];
            if (state != null && state.speed != 0f) timeLeft = state.length / Mathf.Abs(state.speed);
        }
        playing = true;
        playingForward = forward;
        playFrame = EngineHost.frame;
    }

    void Update() {
        if (!playing || EngineHost.frame == playFrame) return;
        timeLeft -= Time.deltaTime;
        if (timeLeft > 0f) return;
        playing = false;
        EventDelegate.Execute(onFinished);
    }
}

/// <summary>Moves a panel to the target position on the next frame, shifting its clip offset the
/// other way so the content scrolls, then runs onFinished.</summary>
public class SpringPanel : MonoBehaviour {
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public OnFinished onFinished;

    /// <summary>The spring reaches its target on the next frame, whatever its strength.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update() {
        Vector3 moved = target - transform.localPosition;
        transform.localPosition = target;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
        enabled = false;
        if (onFinished != null) onFinished();
    }
}

/// <summary>While enabled, moves its object to the target on the next frame, then turns off.</summary>
public class SpringPosition : MonoBehaviour {
    public Vector3 target = Vector3.zero;

    void Update() {
        transform.localPosition = target;
        enabled = false;
    }
}
