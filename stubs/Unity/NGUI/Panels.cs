// Stand-in for NGUI: UIPanel, UIRoot and the legacy UIAnchor/UIStretch layout components (they place and size their object
// on the container's widget rect, else the screen's, once or each frame; a stretch of style None, NGUI's default, does nothing).
using System;
using UnityEngine;

public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt, Explicit }

    [SerializeField] float mAlpha = 1f;

    public int depth;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    public Vector2 clipSoftness = new Vector2(4f, 4f);
    public Vector2 clipOffset = new Vector2(0f, 0f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Math.Clamp(value, 0f, 1f); }
    }

    public override float finalAlpha
    {
        get
        {
            UIPanel p = transform.parent != null ? NGUITools.FindInParents<UIPanel>(transform.parent) : null;
            return mAlpha * (p != null ? p.finalAlpha : 1f);
        }
    }

    // An anchored panel with clipping clips to the anchored rect wherever its content has moved.
    internal override void OnAnchor(float left, float bottom, float right, float top)
    {
        if (clipping == UIDrawCall.Clipping.None) return;
        Vector3 p = transform.localPosition;
        baseClipRegion = new Vector4((left + right) * 0.5f - p.x - clipOffset.x, (bottom + top) * 0.5f - p.y - clipOffset.y, right - left, top - bottom);
    }

    public Vector2 GetViewSize()
    {
        if (clipping != UIDrawCall.Clipping.None) return new Vector2(baseClipRegion.z, baseClipRegion.w);
        return new Vector2(Screen.width, Screen.height);
    }

    // Offset that moves content spanning [min, max] (panel space) back inside the clip area.
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        float cx = baseClipRegion.x + clipOffset.x, cy = baseClipRegion.y + clipOffset.y;
        float hw, hh;
        if (clipping != UIDrawCall.Clipping.None)
        {
            hw = Math.Max(0f, baseClipRegion.z * 0.5f - clipSoftness.x);
            hh = Math.Max(0f, baseClipRegion.w * 0.5f - clipSoftness.y);
        }
        else
        {
            hw = Screen.width * 0.5f;
            hh = Screen.height * 0.5f;
        }
        return new Vector3(Constrain(min.x, max.x, cx - hw, cx + hw), Constrain(min.y, max.y, cy - hh, cy + hh), 0f);
    }

    static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        if (max - min <= areaMax - areaMin)
        {
            if (min < areaMin) return areaMin - min;
            if (max > areaMax) return areaMax - max;
        }
        else
        {
            if (min > areaMin) return areaMin - min;
            if (max < areaMax) return areaMax - max;
        }
        return 0f;
    }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { FixedSizeOnMobiles }

    public Scaling scalingStyle;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    public float pixelSizeAdjustment
    {
        // Always uses manualHeight and ignores scalingStyle, minimumHeight and maximumHeight. In
        // NGUI, FixedSizeOnMobiles uses manualHeight only on mobile platforms; elsewhere it first
        // clamps the screen height between those two bounds.
        get { return Screen.height > 0 && manualHeight > 0 ? (float)manualHeight / Screen.height : 1f; }
    }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, TopLeft, Top, TopRight, Right, Center }

    public GameObject container;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = new Vector2(0f, 0f);
    public Vector2 pixelOffset = new Vector2(0f, 0f);

    void Update()
    {
        Vector3 min, max;
        UIStretch.ContainerRect(container, out min, out max);
        float fx = side == Side.BottomLeft || side == Side.TopLeft ? 0f : side == Side.TopRight || side == Side.Right ? 1f : 0.5f;
        float fy = side == Side.BottomLeft ? 0f : side == Side.Right || side == Side.Center ? 0.5f : 1f;
        Vector3 p = transform.position;
        p.x = min.x + (max.x - min.x) * (fx + relativeOffset.x) + pixelOffset.x;
        p.y = min.y + (max.y - min.y) * (fy + relativeOffset.y) + pixelOffset.y;
        transform.position = p;
        if (runOnlyOnce) enabled = false;
    }
}

public class UIStretch : MonoBehaviour
{
    public enum Style { None, Both }

    public GameObject container;
    public Style style;
    public bool runOnlyOnce = true;
    public Vector2 relativeSize = new Vector2(1f, 1f);
    public Vector2 borderPadding = new Vector2(0f, 0f);

    void Update()
    {
        if (style == Style.None) return;
        Vector3 min, max;
        ContainerRect(container, out min, out max);
        float w = (max.x - min.x - borderPadding.x * 2f) * relativeSize.x, h = (max.y - min.y - borderPadding.y * 2f) * relativeSize.y;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.SetDimensions(Mathf.RoundToInt(w), Mathf.RoundToInt(h));
        else transform.localScale = new Vector3(w, h, transform.localScale.z);
        if (runOnlyOnce) enabled = false;
    }

    // The world rect of the container's widget, else of the screen as the main camera sees it.
    internal static void ContainerRect(GameObject container, out Vector3 min, out Vector3 max)
    {
        UIWidget w = container != null ? container.GetComponent<UIWidget>() : null;
        if (w != null)
        {
            Vector4 d = w.drawingDimensions;
            min = w.transform.TransformPointInternal(new Vector3(d.x, d.y, 0f));
            max = w.transform.TransformPointInternal(new Vector3(d.z, d.w, 0f));
            return;
        }
        Camera cam = Camera.main;
        min = cam != null ? cam.ScreenToWorldPoint(Vector3.zero) : new Vector3(-Screen.width * 0.5f, -Screen.height * 0.5f, 0f);
        max = cam != null ? cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f)) : new Vector3(-min.x, -min.y, 0f);
    }
}
