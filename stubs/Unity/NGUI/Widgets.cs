// Stand-in for NGUI: UIRect, UIWidget, sprites, labels, textures, atlases and fonts (they keep their values, anchored rects follow their targets; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        [SerializeField] internal int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint { relative = 1f };
    [SerializeField] internal AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint { relative = 1f };

    public abstract float alpha { get; set; }
    public virtual float finalAlpha { get { return alpha; } }

    public UIRect parent
    {
        get { return transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent) : null; }
    }

    public void SetAnchor(GameObject go)
    {
        SetAnchor(go != null ? go.transform : null);
    }

    public void SetAnchor(Transform t)
    {
        SetAnchor(t, 0, 0, 0, 0);
    }

    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        SetAnchor(go != null ? go.transform : null, left, bottom, right, top);
    }

    void SetAnchor(Transform t, int left, int bottom, int right, int top)
    {
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        leftAnchor.relative = 0f; leftAnchor.absolute = left;
        bottomAnchor.relative = 0f; bottomAnchor.absolute = bottom;
        rightAnchor.relative = 1f; rightAnchor.absolute = right;
        topAnchor.relative = 1f; topAnchor.absolute = top;
    }

    protected virtual void Awake() { }
    protected virtual void OnEnable() { }
    protected virtual void OnDisable() { }
    protected void Start() { OnStart(); }
    protected virtual void OnStart() { }

    // Rect anchors (set together by SetAnchor), applied each frame as NGUI does: each edge lies at
    // lerp(target rect's min, max, relative) + absolute in the parent's space; a target with no widget is a point.
    protected virtual void Update()
    {
        // Anchoring runs only when leftAnchor has a target, and then all four edges are taken from
        // their own targets. NGUI anchors horizontally when the left or right anchor has a target,
        // and vertically when the bottom or top one does.
        if (leftAnchor.target == null) return;
        OnAnchor(Edge(leftAnchor, true), Edge(bottomAnchor, false), Edge(rightAnchor, true), Edge(topAnchor, false));
    }

    float Edge(AnchorPoint a, bool x)
    {
        UIWidget w = a.target.GetComponent<UIWidget>();
        Vector4 d = w != null ? w.drawingDimensions : new Vector4(0f, 0f, 0f, 0f);
        Vector3 min = a.target.TransformPointInternal(new Vector3(d.x, d.y, 0f)), max = a.target.TransformPointInternal(new Vector3(d.z, d.w, 0f));
        if (transform.parent != null) { min = transform.parent.InverseTransformPointInternal(min); max = transform.parent.InverseTransformPointInternal(max); }
        return (x ? min.x + (max.x - min.x) * a.relative : min.y + (max.y - min.y) * a.relative) + a.absolute;
    }

    internal virtual void OnAnchor(float left, float bottom, float right, float top) { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] bool mAutoResize;
    [SerializeField] Material mMaterial;
    UIDrawCall mDrawCall;

    public int depth;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public override float finalAlpha
    {
        get
        {
            UIPanel p = transform.parent != null ? NGUITools.FindInParents<UIPanel>(transform.parent) : null;
            return alpha * (p != null ? p.finalAlpha : 1f);
        }
    }

    /// <summary>
    /// Only stores the pivot; NGUI's setter also moves the transform so the widget's corners stay
    /// where they were on screen.
    /// </summary>
    public Pivot pivot { get { return mPivot; } set { mPivot = value; ResizeCollider(); } }
    /// <summary>
    /// Any value is kept, zero or negative included; NGUI raises a width or height below minWidth
    /// or minHeight, which default to 2.
    /// </summary>
    public int width { get { return mWidth; } set { mWidth = value; ResizeCollider(); } }
    public int height { get { return mHeight; } set { mHeight = value; ResizeCollider(); } }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        ResizeCollider();
    }

    public bool autoResizeBoxCollider
    {
        get { return mAutoResize; }
        set { mAutoResize = value; ResizeCollider(); }
    }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    internal static Vector2 PivotOffset(Pivot p)
    {
        float x = (p == Pivot.TopLeft || p == Pivot.Left || p == Pivot.BottomLeft) ? 0f
            : (p == Pivot.TopRight || p == Pivot.Right || p == Pivot.BottomRight) ? 1f : 0.5f;
        float y = (p == Pivot.BottomLeft || p == Pivot.Bottom || p == Pivot.BottomRight) ? 0f
            : (p == Pivot.TopLeft || p == Pivot.Top || p == Pivot.TopRight) ? 1f : 0.5f;
        return new Vector2(x, y);
    }

    public Vector4 drawingDimensions
    {
        get
        {
            Vector2 po = PivotOffset(mPivot);
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
            return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    void ResizeCollider()
    {
        if (!mAutoResize) return;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector4 d = drawingDimensions;
        box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, 0f);
        box.size = new Vector3(d.z - d.x, d.w - d.y, 0f);
    }

    public UIPanel panel
    {
        get
        {
            UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
            if (p == null) p = transform.root.gameObject.AddComponent<UIPanel>();
            return p;
        }
    }

    public UIDrawCall drawCall
    {
        get
        {
            UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
            if (p == null) return null;
            if (mDrawCall == null) mDrawCall = new UIDrawCall();
            mDrawCall.finalRenderQueue = p.renderQueue == UIPanel.RenderQueue.Automatic ? 3000 + p.depth : p.startingRenderQueue;
            return mDrawCall;
        }
    }

    public virtual Material material { get { return mMaterial; } set { mMaterial = value; } }

    // An anchored widget moves and resizes to the anchored rect.
    internal override void OnAnchor(float left, float bottom, float right, float top)
    {
        Vector2 po = PivotOffset(mPivot);
        transform.localPosition = new Vector3(left + (right - left) * po.x, bottom + (top - bottom) * po.y, transform.localPosition.z);
        SetDimensions(Mathf.RoundToInt(right - left), Mathf.RoundToInt(top - bottom));
    }

    /// <summary>
    /// Does nothing here; NGUI rounds the widget's position and size to whole pixels, and sprites
    /// and textures also take their source image's size.
    /// </summary>
    public virtual void MakePixelPerfect() { }

    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }
    public enum FillDirection { Horizontal, Vertical, Radial360 }
    public enum Flip { Nothing, Horizontally }

    [SerializeField] float mFillAmount = 1f;

    public Type type;
    public FillDirection fillDirection = FillDirection.Radial360;
    public Flip flip;
    public bool invert;

    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float v = Math.Clamp(value, 0f, 1f);
            if (mFillAmount == v) return;
            mFillAmount = v;
            OnFillAmountChanged();
        }
    }

    protected virtual void OnFillAmountChanged() { }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    // Non-stock: the sprite pushes its fill amount into a slider so the slider's thumb follows.
    public bool useSlider;
    public UISlider slider;

    protected override void OnFillAmountChanged()
    {
        if (useSlider && slider != null) slider.value = fillAmount;
    }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Shader shader;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }
    public enum Overflow { ResizeHeight }

    [SerializeField] string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public NGUIText.Alignment alignment = NGUIText.Alignment.Left;
    public int fontSize = 16;
    public Effect effectStyle;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = new Vector2(1f, 1f);
    public int maxLineCount;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public bool supportEncoding = true;
    public int spacingX;
    public int spacingY;
    public UIFont bitmapFont;
    public Overflow overflowMethod;

    // Rough size of the printed text: half the font size per Latin character, the full size per CJK one.
    public Vector2 printedSize
    {
        get
        {
            if (mText.Length == 0) return new Vector2(0f, 0f);
            string[] lines = mText.Split('\n');
            if (maxLineCount > 0 && lines.Length > maxLineCount) Array.Resize(ref lines, maxLineCount);
            float w = 0f;
            foreach (string line in lines)
            {
                float lw = 0f;
                for (int i = 0; i < line.Length; i++)
                {
                    char c = line[i];
                    if (supportEncoding && c == '[')
                    {
                        // Any bracketed run is skipped as markup. NGUI skips only the codes it
                        // parses, such as colors and [-], and prints other bracketed text.
                        int end = line.IndexOf(']', i);
                        if (end > i) { i = end; continue; }
                    }
                    lw += (c >= 0x1100 ? fontSize : fontSize * 0.5f) + spacingX;
                }
                w = Math.Max(w, lw);
            }
            return new Vector2(w, lines.Length * fontSize + (lines.Length - 1) * spacingY);
        }
    }
}

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    readonly Dictionary<string, UISpriteData> mSprites = new Dictionary<string, UISpriteData>();

    // Atlases are blank placeholders: every sprite name answers with a 100 x 100 entry.
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        UISpriteData sd;
        // NGUI returns null for a name that is not in the atlas; here a missing name is created
        // and cached instead.
        if (!mSprites.TryGetValue(name, out sd))
        {
            sd = new UISpriteData { name = name, width = 100, height = 100 };
            mSprites[name] = sd;
        }
        return sd;
    }
}

public class UIFont : MonoBehaviour { }

public class UIDrawCall
{
    public enum Clipping { None, SoftClip }

    public int finalRenderQueue { get; internal set; } = 3000;
    public Material baseMaterial;
}

public static class NGUIText
{
    public enum Alignment { Left, Center, Right }
}

public class BetterList<T>
{
    readonly List<T> mItems = new List<T>();

    public void Add(T item) { mItems.Add(item); }
}
