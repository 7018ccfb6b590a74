// Stand-in for NGUI's widgets, panels and atlases: they keep what the code sets; nothing is drawn.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
    /// <summary>One side's anchor. Nothing is laid out, so only the offset in pixels, which the
    /// code sets and changes, is kept.</summary>
    public class AnchorPoint {
        public int absolute;

        public void Set(Transform target, float relative, float absolute) {
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }

    public GameObject cachedGameObject { get { return gameObject; } }
    public Transform cachedTransform { get { return transform; } }

    // Nothing is laid out on a screen, so nothing is recomputed.
    public void ResetAnchors() {}
    public void UpdateAnchors() {}
}

public class UIWidget : UIRect {
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha {
        get { return color.a; }
        set { color.a = value; }
    }

    // Nothing is drawn, so there is no cached geometry to rebuild.
    public void Invalidate(bool includeChildren) {}
}

public class UIBasicSprite : UIWidget {
    public enum Flip { Nothing, Horizontally }

    public Flip flip = Flip.Nothing;
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite {
    public UIAtlas atlas;
    public string spriteName;
}

public class UITexture : UIBasicSprite {
    public Texture mainTexture;
}

public class UILabel : UIWidget {
    public string text = "";
    public Color effectColor = Color.black;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    /// <summary>Editor helper: lists this label in the nearest UtilLocalizer above it, as a key pair
    /// when it carries a UILocalize key and <paramref name="asPair"/> holds, else among the labels
    /// the code fills. The localizer is the game's own class, so it is reached by name.</summary>
    public void registerToUtilLocalizer(bool asPair = true) {
        for (Transform t = transform; t != null; t = t.parent) {
            foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>()) {
                if (mb.GetType().Name != "UtilLocalizer") continue;
                UILocalize localize = GetComponent<UILocalize>();
                if (asPair && localize != null && !string.IsNullOrEmpty(localize.key)) AddPair(mb, localize.key);
                else AddCodeLabel(mb);
                return;
            }
        }
        Debug.LogWarning("No UtilLocalizer above " + name);
    }

    private void AddCodeLabel(MonoBehaviour localizer) {
        FieldInfo field = localizer.GetType().GetField("listCodeLabels");
        var labels = (List<UILabel>)field.GetValue(localizer) ?? new List<UILabel>();
        if (!labels.Contains(this)) labels.Add(this);
        field.SetValue(localizer, labels);
    }

    private void AddPair(MonoBehaviour localizer, string key) {
        FieldInfo field = localizer.GetType().GetField("listPairs");
        System.Type pairType = field.FieldType.GetGenericArguments()[0];
        var pairs = (System.Collections.IList)field.GetValue(localizer) ?? (System.Collections.IList)System.Activator.CreateInstance(field.FieldType);
        foreach (object p in pairs) {
            if ((UILabel)pairType.GetField("label").GetValue(p) == this) return;
        }
        object pair = System.Activator.CreateInstance(pairType);
        pairType.GetField("label").SetValue(pair, this);
        pairType.GetField("keyLocalize").SetValue(pair, key);
        pairs.Add(pair);
        field.SetValue(localizer, pairs);
    }
}

/// <summary>Sets its label's text from the localization key when it starts, is enabled again, or
/// the language changes.</summary>
public class UILocalize : MonoBehaviour {
    public string key;

    void Start() {
        Refresh();
    }

    void OnEnable() {
        Refresh();
    }

    internal void Refresh() {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
    }
}

public class UIPanel : UIRect {
    private float panelAlpha = 1f;

    /// <summary>The clip region: centre (x, y) and size (z, w) in the panel's space.</summary>
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;

    public override float alpha {
        get { return panelAlpha; }
        set { panelAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>Corners of the clip region in world space: bottom-left, top-left, top-right,
    /// bottom-right.</summary>
    public Vector3[] worldCorners {
        get {
            float cx = baseClipRegion.x + clipOffset.x, cy = baseClipRegion.y + clipOffset.y;
            float hx = baseClipRegion.z * 0.5f, hy = baseClipRegion.w * 0.5f;
            return new[] {
                transform.TransformPoint(new Vector3(cx - hx, cy - hy)),
                transform.TransformPoint(new Vector3(cx - hx, cy + hy)),
                transform.TransformPoint(new Vector3(cx + hx, cy + hy)),
                transform.TransformPoint(new Vector3(cx + hx, cy - hy)),
            };
        }
    }

    // Nothing is drawn, so there are no draw calls to rebuild.
    public void Refresh() {}
}

public class UIRoot : MonoBehaviour {}

public class UIAtlas : MonoBehaviour {
    public Material spriteMaterial;
    public UIAtlas replacement;
}

/// <summary>Animated by the engine's animation; passes its alpha on to the widget or panel.</summary>
public class AnimatedAlpha : MonoBehaviour {
    public float alpha = 1f;

    void Update() {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = alpha;
    }
}

/// <summary>Animated by the engine's animation; passes its colour on to the widget.</summary>
public class AnimatedColor : MonoBehaviour {
    public Color color = Color.white;

    void Update() {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = color;
    }
}
