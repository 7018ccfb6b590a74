// Stand-in for NGUI's layout and scrolling: UIGrid and UITable lay their children out, UIScrollView
// moves its panel and keeps the content inside the clip region, UICenterOnChild springs to a child.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in cells of the same size, left to right and top to
/// bottom (maxPerLine cells on a line, 0 for one line).</summary>
public class UIGrid : MonoBehaviour {
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    void Start() { Reposition(); }

    public void Reposition() {
        int i = 0;
        foreach (Transform child in transform) {
            if (!child.gameObject.activeSelf) continue;
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            float z = child.localPosition.z;
            child.localPosition = new Vector3(along * cellWidth, -across * cellHeight, z);
            i++;
        }
    }
}

/// <summary>Lays its active children out in rows of <c>columns</c> cells (0 for one row), each cell
/// as large as the widgets of its child, then runs onReposition.</summary>
public class UITable : MonoBehaviour {
    public delegate void OnReposition();

    public int columns;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;

    void Start() { Reposition(); }

    public void Reposition() {
        var children = new List<Transform>();
        foreach (Transform child in transform) if (child.gameObject.activeSelf) children.Add(child);
        int perRow = columns > 0 ? columns : Mathf.Max(children.Count, 1);
        var bounds = new Bounds2D[children.Count];
        var colWidth = new float[perRow];
        var rowHeight = new float[(children.Count + perRow - 1) / perRow];
        for (int i = 0; i < children.Count; i++) {
            bounds[i] = Bounds2D.OfWidgets(children[i], children[i]);
            colWidth[i % perRow] = Mathf.Max(colWidth[i % perRow], bounds[i].width);
            rowHeight[i / perRow] = Mathf.Max(rowHeight[i / perRow], bounds[i].height);
        }
        float y = 0f;
        for (int row = 0; row < rowHeight.Length; row++) {
            float x = 0f;
            for (int col = 0; col < perRow && row * perRow + col < children.Count; col++) {
                int i = row * perRow + col;
                Transform child = children[i];
                // Puts the top-left of the child's widgets at the cell's top-left.
                child.localPosition = new Vector3(x + padding.x - bounds[i].xMin, y - padding.y - bounds[i].yMax, child.localPosition.z);
                x += colWidth[col] + padding.x * 2f;
            }
            y -= rowHeight[row] + padding.y * 2f;
        }
        if (onReposition != null) onReposition();
    }
}

/// <summary>The rectangle the widgets under a transform cover, in another transform's space.</summary>
internal struct Bounds2D {
    public float xMin, yMin, xMax, yMax;
    public bool empty;

    public float width { get { return empty ? 0f : xMax - xMin; } }
    public float height { get { return empty ? 0f : yMax - yMin; } }

    /// <summary>Widgets are taken as centred on their transform.</summary>
    public static Bounds2D OfWidgets(Transform root, Transform space, bool includeInactive = false) {
        var b = new Bounds2D { empty = true };
        foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>(includeInactive)) {
            float hw = w.width * 0.5f, hh = w.height * 0.5f;
            foreach (Vector3 corner in new[] { new Vector3(-hw, -hh), new Vector3(hw, hh) }) {
                Vector3 p = space.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (b.empty) {
                    b = new Bounds2D { xMin = p.x, xMax = p.x, yMin = p.y, yMax = p.y };
                } else {
                    b.xMin = Mathf.Min(b.xMin, p.x);
                    b.xMax = Mathf.Max(b.xMax, p.x);
                    b.yMin = Mathf.Min(b.yMin, p.y);
                    b.yMax = Mathf.Max(b.yMax, p.y);
                }
            }
        }
        return b;
    }
}

/// <summary>Scrolls its panel: moving the panel one way and its clip offset the other keeps the
/// clip region in place while the content moves.</summary>
public class UIScrollView : MonoBehaviour {
    public enum Movement { Horizontal, Vertical }

    public enum DragEffect { None, MomentumAndSpring }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public float momentumAmount = 35f;
    public Vector3 currentMomentum = Vector3.zero;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onStoppedMoving;

    private bool startKnown;
    private Vector3 startPosition;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    void Awake() { RecordStart(); }

    public void MoveRelative(Vector3 relative) {
        RecordStart();
        transform.localPosition = transform.localPosition + relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    /// <summary>Back to where the content started.</summary>
    public void ResetPosition() {
        RecordStart();
        MoveRelative(startPosition - transform.localPosition);
    }

    /// <summary>Moves the content so that it covers the clip region where it can (a short content
    /// keeps to the top left); true if it had to move.</summary>
    public bool RestrictWithinBounds(bool instant) {
        UIPanel p = panel;
        if (p == null || p.baseClipRegion.z <= 0f || p.baseClipRegion.w <= 0f) return false;
        Bounds2D content = Bounds2D.OfWidgets(transform, transform);
        if (content.empty) return false;
        float cx = p.baseClipRegion.x + p.clipOffset.x, cy = p.baseClipRegion.y + p.clipOffset.y;
        float hx = p.baseClipRegion.z * 0.5f, hy = p.baseClipRegion.w * 0.5f;
        var offset = new Vector3(
            canMoveHorizontally ? Constrain(content.xMin, content.xMax, cx - hx, cx + hx, true) : 0f,
            canMoveVertically ? Constrain(content.yMin, content.yMax, cy - hy, cy + hy, false) : 0f, 0f);
        if (offset.x == 0f && offset.y == 0f) return false;
        if (instant || dragEffect != DragEffect.MomentumAndSpring) MoveRelative(offset);
        else SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
        return true;
    }

    // How far the content moves so that it covers [min, max] of the clip, or keeps to its start
    // side (left, or top) where it is shorter.
    private static float Constrain(float cMin, float cMax, float kMin, float kMax, bool startAtMin) {
        if (cMax - cMin < kMax - kMin) return startAtMin ? kMin - cMin : kMax - cMax;
        if (cMin > kMin) return kMin - cMin;
        if (cMax < kMax) return kMax - cMax;
        return 0f;
    }

    // Scroll bars are not drawn, so there is nothing to show of the position.
    public void UpdateScrollbars() {}
    public void UpdateScrollbars(bool recalculateBounds) {}
    public void UpdatePosition() {}

    private void RecordStart() {
        if (startKnown) return;
        startKnown = true;
        startPosition = transform.localPosition;
    }
}

/// <summary>Springs the scroll view above it so that a child sits at the centre of the clip region,
/// then reports that child through onCenter.</summary>
public class UICenterOnChild : MonoBehaviour {
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public OnCenterCallback onCenter;

    public void CenterOn(Transform target) {
        UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        UIPanel p = scrollView != null ? scrollView.panel : null;
        GameObject centered = target != null ? target.gameObject : null;
        if (target != null && p != null) {
            Vector3[] corners = p.worldCorners;
            Transform panelTrans = p.transform;
            Vector3 offset = panelTrans.InverseTransformPoint(target.position)
                - panelTrans.InverseTransformPoint((corners[0] + corners[2]) * 0.5f);
            if (!scrollView.canMoveHorizontally) offset.x = 0f;
            if (!scrollView.canMoveVertically) offset.y = 0f;
            offset.z = 0f;
            SpringPanel.Begin(p.gameObject, panelTrans.localPosition - offset, springStrength);
        }
        if (onCenter != null) onCenter(centered);
    }
}
