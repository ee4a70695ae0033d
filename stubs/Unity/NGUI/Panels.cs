// Stand-in for NGUI: UIPanel, UIRoot and the legacy UIAnchor/UIStretch layout components (values are kept; no layout runs).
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
}

public class UIStretch : MonoBehaviour
{
    public enum Style { Both }

    public GameObject container;
    public Style style;
    public bool runOnlyOnce = true;
    public Vector2 relativeSize = new Vector2(1f, 1f);
    public Vector2 borderPadding = new Vector2(0f, 0f);
}
