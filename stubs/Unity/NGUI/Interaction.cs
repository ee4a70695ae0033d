// Stand-in for NGUI: UICamera events (plus the host's Tap), buttons, toggles, inputs, centring and drag helpers.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject pressed;
        public GameObject dragged;
    }

    public static GameObject hoveredObject;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static RaycastHit lastHit;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // Host-facing (not NGUI API): a finger press and release on go, delivered as NGUI's UICamera would.
    public static void Tap(GameObject go)
    {
        if (go == null) return;
        currentTouch = new MouseOrTouch { pressed = go };
        currentTouchID = -1;
        hoveredObject = go;
        lastHit = RaycastHit.For(go.GetComponent<Collider>());
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
    }

    // Drags as NGUI delivers them (presses and clicks come from the host's Tap): the object under the
    // pointer where it went down gets OnDragStart, OnDrag(screen delta) while it moves, OnDragEnd at release.
    static GameObject s_DragTarget;
    static bool s_Dragging;
    static Vector2 s_DragLast;

    void Update()
    {
        Vector2 at = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            s_DragTarget = DeepestHit(at);
            s_Dragging = false;
            s_DragLast = at;
            return;
        }
        if (s_DragTarget == null) return;
        if (Input.GetMouseButton(0))
        {
            if (at == s_DragLast) return;
            if (!s_Dragging)
            {
                s_Dragging = true;
                currentTouch = new MouseOrTouch { pressed = s_DragTarget, dragged = s_DragTarget };
                Notify(s_DragTarget, "OnDragStart", null);
            }
            Notify(currentTouch.dragged, "OnDrag", at - s_DragLast);
            s_DragLast = at;
            return;
        }
        if (s_Dragging) Notify(currentTouch.dragged, "OnDragEnd", null);
        s_DragTarget = null;
        s_Dragging = false;
    }

    // As NGUI's UI raycast: of the colliders under the point, the one drawn on top (panel depth, then widget depth).
    static GameObject DeepestHit(Vector2 at)
    {
        Camera cam = Camera.main;
        if (cam == null) return null;
        Vector3 origin = cam.ScreenToWorldPoint(at);
        GameObject best = null;
        int bestDepth = int.MinValue;
        foreach (Collider c in Engine.s_Colliders)
        {
            if (!c.Usable || !c.GetWorldBox(out Vector3 min, out Vector3 max) || !Physics.RayBox(origin, Vector3.forward, min, max, out float t)) continue;
            UIWidget w = c.GetComponent<UIWidget>();
            UIPanel p = NGUITools.FindInParents<UIPanel>(c.gameObject);
            int depth = (p != null ? p.depth : 0) * 1000 + (w != null ? w.depth : 0);
            if (depth >= bestDepth) { best = c.gameObject; bestDepth = depth; }
        }
        return best;
    }
}

public class UIButtonColor : MonoBehaviour
{
    public Color defaultColor = Color.white;
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] string mNormalSprite;

    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
        }
    }

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> mActive = new List<UIToggle>();

    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            if (value && group != 0)
                foreach (UIToggle other in mActive.ToArray())
                    if (other != this && other != null && other.group == group) other.value = false;
            EventDelegate.Execute(onChange);
        }
    }

    void OnEnable() { if (!mActive.Contains(this)) mActive.Add(this); }
    void OnDisable() { mActive.Remove(this); }

    void OnClick()
    {
        if (!enabled) return;
        if (group != 0 && mValue) return;
        value = !mValue;
    }
}

public class UIInput : MonoBehaviour
{
    public enum Validation { None }

    public UILabel label;
    public int characterLimit;
    public Validation validation;
    public Color activeTextColor = Color.white;
    public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";
    bool mSelected;
    bool mDoInit = true;

    // The label's first text becomes the default text, as in NGUI.
    void Init()
    {
        if (!mDoInit || label == null) return;
        mDoInit = false;
        mDefaultText = label.text;
    }

    void Start()
    {
        Init();
        UpdateLabel();
    }

    public string defaultText
    {
        get { Init(); return mDefaultText; }
        set { Init(); mDefaultText = value ?? ""; UpdateLabel(); }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            Init();
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == mValue) return;
            mValue = v;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    public bool isSelected
    {
        get { return mSelected; }
        set { Init(); mSelected = value; UpdateLabel(); }
    }

    void UpdateLabel()
    {
        if (label == null) return;
        label.text = (mValue.Length == 0 && !mSelected) ? mDefaultText : mValue;
    }

    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}

public class UICenterOnChild : MonoBehaviour
{
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    internal void CenterOn(Transform target)
    {
        mCenteredObject = target != null ? target.gameObject : null;
    }
}

public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        if (center != null && center.enabled) center.CenterOn(transform);
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    UIScrollView View { get { return scrollView != null ? scrollView : (scrollView = NGUITools.FindInParents<UIScrollView>(transform)); } }

    void OnDragStart() { if (View != null) View.DragStart(); }

    void OnDrag(Vector2 delta) { if (View != null) View.DragBy(delta); }

    void OnDragEnd() { if (View != null) View.DragEnd(); }
}

public class UIDragDropRoot : MonoBehaviour
{
    public static Transform root;

    void OnEnable() { root = transform; }
    void OnDisable() { if (root == transform) root = null; }
}

public class SpringPosition : MonoBehaviour { }
