// Stand-in for NGUI: UIGrid, UITable, UIScrollView and UIWrapContent (grids place children; scroll views hold state and follow drags along their axis).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // Active children in child order (NGUI's default, unsorted), one per cell, going right or down.
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.gameObject.activeSelf) list.Add(c);
        }
        for (int i = 0; i < list.Count; i++)
        {
            float z = list[i].localPosition.z;
            list[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * i, 0f, z)
                : new Vector3(0f, -cellHeight * i, z);
        }
        if (pivot == UIWidget.Pivot.TopLeft || list.Count == 0) return;
        Vector2 po = UIWidget.PivotOffset(pivot);
        int last = list.Count - 1;
        float fx = arrangement == Arrangement.Horizontal ? po.x * last * cellWidth : 0f;
        float fy = arrangement == Arrangement.Horizontal ? 0f : (1f - po.y) * -last * cellHeight;
        foreach (Transform c in list)
        {
            Vector3 p = c.localPosition;
            c.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
        }
    }
}

public class UITable : MonoBehaviour
{
    public bool repositionNow;

    void Update() { repositionNow = false; }
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }
    public enum DragEffect { Momentum }
    public enum ShowCondition { WhenDragging }
    public delegate void OnDragNotification();

    public Movement movement;   // Horizontal, as NGUI's default
    public DragEffect dragEffect;
    public ShowCondition showScrollBars;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public float scrollWheelFactor = 0.25f;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public OnDragNotification onDragFinished;
    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
                if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    bool mDragging;
    public bool isDragging { get { return mDragging; } }

    Bounds mBounds;
    bool mCalculatedBounds;

    // Bounds of the active widgets below the scroll view, in its own space (zero when there are none); as in NGUI
    // worked out once and kept until the next press on the view (DragStart).
    public Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds) { mCalculatedBounds = true; mBounds = NGUITools.WidgetBounds(transform, false); }
            return mBounds;
        }
    }

    internal void DragStart() { mCalculatedBounds = false; mBounds = bounds; mDragging = true; }

    public void ResetPosition() { }
    public void UpdatePosition() { }

    // A drag (UIDragScrollView): the content follows the pointer along the movement axis, the clip stays put.
    internal void DragBy(Vector2 screenDelta)
    {
        Camera cam = Camera.main;
        if (cam == null) return;
        Vector3 a = cam.ScreenToWorldPoint(Vector3.zero), b = cam.ScreenToWorldPoint(new Vector3(screenDelta.x, screenDelta.y, 0f));
        Transform parent = transform.parent;
        Vector3 d = parent != null ? parent.InverseTransformPointInternal(b) - parent.InverseTransformPointInternal(a) : b - a;
        MoveRelative(Along(d));
    }

    // The drag's end: the game hears of it first, then a centring grid centres its nearest child, or else the content
    // springs back inside the clip.
    internal void DragEnd()
    {
        mDragging = false;
        if (onDragFinished != null) onDragFinished();
        UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
        if (center != null) { center.Recenter(); return; }
        Bounds b = bounds;
        Vector3 c = panel.CalculateConstrainOffset(b.min, b.max);
        if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None) MoveRelative(Along(c));
    }

    internal Vector3 Along(Vector3 d)
    {
        return movement == Movement.Horizontal ? new Vector3(d.x, 0f, 0f) : new Vector3(0f, d.y, 0f);
    }

    internal void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
    }
}

public class UIWrapContent : MonoBehaviour
{
    protected virtual void UpdateItem(Transform item, int index) { }
}
