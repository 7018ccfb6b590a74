// Stand-in for NGUI's input and controls: UICamera sends the touch messages of a tap (OnPress, OnClick)
// that a host or a test asks for, and the controls run their EventDelegate lists when clicked or changed.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour {
    public class MouseOrTouch {
        public Vector2 pos;
        public Vector2 totalDelta;
        public GameObject pressed;
    }

    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;

    /// <summary>Sends the message to every behaviour on the object that has a method by that name,
    /// as the engine's SendMessage does.</summary>
    internal static void Notify(GameObject go, string funcName, object obj) {
        if (go == null || !go.activeInHierarchy) return;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) {
            System.Reflection.MethodInfo m = EngineHost.FindMethod(mb.GetType(), funcName);
            if (m == null) continue;
            try {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { obj });
            } catch (System.Reflection.TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }
    }

    /// <summary>Host input: a tap on the object, which gets OnPress(true), OnPress(false) and OnClick.</summary>
    public static void Click(GameObject go) {
        if (!Touchable(go)) return;
        currentTouch = new MouseOrTouch { pos = Vector2.zero, pressed = go };
        FindCamera();
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        currentTouch = null;
    }

    // A disabled collider takes no touches, as in the engine.
    private static bool Touchable(GameObject go) {
        if (go == null || !go.activeInHierarchy) return false;
        BoxCollider col = go.GetComponent<BoxCollider>();
        return col == null || col.enabled;
    }

    // The camera of the UICamera object, else any camera.
    private static void FindCamera() {
        UICamera uiCamera = FindObjectOfType<UICamera>();
        currentCamera = uiCamera != null ? uiCamera.GetComponent<Camera>() : null;
        if (currentCamera == null) currentCamera = FindObjectOfType<Camera>();
    }
}

public class UIButton : MonoBehaviour {
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public GameObject tweenTarget;
    public Color hover = Color.white;
    public Color pressed = Color.white;
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f);

    private bool colorKnown;
    private Color normalColor;

    /// <summary>The normal colour: the widget's own until the code sets another.</summary>
    public Color defaultColor {
        get {
            CaptureColor();
            return normalColor;
        }
        set {
            normalColor = value;
            colorKnown = true;
        }
    }

    /// <summary>Off when the behaviour or its collider is off; the setter turns the collider off
    /// (or the behaviour, where there is none) and shows the disabled colour.</summary>
    public bool isEnabled {
        get {
            if (!enabled) return false;
            BoxCollider col = GetComponent<BoxCollider>();
            return col == null || col.enabled;
        }
        set {
            if (isEnabled == value) return;
            BoxCollider col = GetComponent<BoxCollider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            UpdateColor(true);
        }
    }

    /// <summary>The sprite name shown in the normal state.</summary>
    public string normalSprite {
        set {
            UISprite sprite = TargetWidget() as UISprite;
            if (sprite != null) sprite.spriteName = value;
        }
    }

    void Awake() {
        CaptureColor();
    }

    private void CaptureColor() {
        if (colorKnown) return;
        UIWidget w = TargetWidget();
        normalColor = w != null ? w.color : Color.white;
        colorKnown = true;
    }

    /// <summary>Shows the normal colour, or the disabled one.</summary>
    public void UpdateColor(bool instant) {
        UIWidget widget = TargetWidget();
        if (widget != null) TweenColor.Begin(widget.gameObject, instant ? 0f : 0.2f, isEnabled ? defaultColor : disabledColor);
    }

    void OnClick() {
        if (current != null || !isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }

    private UIWidget TargetWidget() {
        GameObject target = tweenTarget != null ? tweenTarget : gameObject;
        return target.GetComponent<UIWidget>();
    }
}

public class UIButtonScale : MonoBehaviour {}

public class UIEventTrigger : MonoBehaviour {
    public static UIEventTrigger current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    void OnClick() { Run(onClick); }

    void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }

    private void Run(List<EventDelegate> list) {
        if (current != null || !enabled) return;
        current = this;
        EventDelegate.Execute(list);
        current = null;
    }
}

public class UIToggle : MonoBehaviour {
    public static UIToggle current;
    private static readonly List<UIToggle> all = new List<UIToggle>();

    public List<EventDelegate> onChange = new List<EventDelegate>();
    /// <summary>Toggles sharing a non-zero group hold at most one on at a time.</summary>
    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public bool instantTween;

    private bool isOn;
    private bool started;

    /// <summary>Before Start the value is only recorded. Afterwards a change runs onChange with
    /// current set; in a group, turning this on turns the others off, and turning it off is refused
    /// unless optionCanBeNone.</summary>
    public bool value {
        get { return started ? isOn : startsActive; }
        set {
            if (!started) {
                startsActive = value;
                return;
            }
            if (isOn == value) return;
            if (!value && group != 0 && !optionCanBeNone) return;
            isOn = value;
            if (value && group != 0) {
                foreach (UIToggle other in all.ToArray()) {
                    if (other != this && other.group == group && other.started && other.isOn) other.SetOff();
                }
            }
            Notify();
        }
    }

    void Awake() { all.Add(this); }

    void OnDestroy() { all.Remove(this); }

    void Start() {
        started = true;
        value = startsActive;
    }

    void OnClick() {
        if (enabled) value = !value;
    }

    private void SetOff() {
        isOn = false;
        Notify();
    }

    private void Notify() {
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }
}

public class UIInput : MonoBehaviour {
    public enum KeyboardType { Default, NumberPad }

    public delegate char OnValidate(string text, int charIndex, char addedChar);

    /// <summary>The input that has the keyboard, if any.</summary>
    public static UIInput selection;

    public UILabel label;
    public int characterLimit;
    public KeyboardType keyboardType = KeyboardType.Default;
    public OnValidate onValidate;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    private string text = "";

    public string value {
        get { return text; }
        set {
            value = value ?? "";
            if (text == value) return;
            text = value;
            if (label != null) label.text = text;
            EventDelegate.Execute(onChange);
        }
    }

    public bool isSelected {
        get { return selection == this; }
        set {
            if (value) selection = this;
            else if (selection == this) selection = null;
        }
    }
}

public class UIProgressBar : MonoBehaviour {
    public delegate void OnDragFinished();

    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnDragFinished onDragFinished;

    private float amount = 1f;

    /// <summary>Between 0 and 1; a change runs onChange with current set.</summary>
    public float value {
        get { return amount; }
        set {
            value = Mathf.Clamp01(value);
            if (amount == value) return;
            amount = value;
            UIProgressBar previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}

public class UISlider : UIProgressBar {}

public class UIScrollBar : UIProgressBar {}

public class UIPlaySound : MonoBehaviour {
    public AudioClip audioClip;
    public float volume = 1f;
    public float pitch = 1f;

    public void Play() {
        NGUITools.PlaySound(audioClip, volume, pitch);
    }
}

/// <summary>Base of the game's draggable items: StartDragging starts the drag with OnDragDropStart.</summary>
public class UIDragDropItem : MonoBehaviour {
    public virtual void StartDragging() {
        OnDragDropStart();
    }

    protected virtual void OnDragDropStart() {}

    protected virtual void OnDragDropRelease(GameObject surface) {}
}
