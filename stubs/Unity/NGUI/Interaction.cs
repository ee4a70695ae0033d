// Stand-in for NGUI: UICamera events, buttons, toggles, inputs, centring and drag helpers.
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

    // As NGUI 3's Notify: a notification sent while another is being delivered is dropped (so the drag-drop handover's
    // OnPress(false) to the original, sent from its OnDragStart, does not arrive).
    static bool s_Notifying;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (s_Notifying) return;
        s_Notifying = true;
        try
        {
            if (go != null && go.activeInHierarchy)
                go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
        finally { s_Notifying = false; }
    }

    // The pointer as NGUI delivers it: while it is down and at its release the collider on top under it is hoveredObject
    // (and lastHit), so at a drop it is what the dragged object lands on. The collider where the pointer goes down gets
    // OnPress(true); moving drags it (OnDragStart, OnDrag with the screen delta); at release it gets OnDragEnd after a
    // drag, then OnPress(false), then OnClick if it was not dragged and is still under the pointer.
    static bool s_Dragging;
    static Vector2 s_DragLast;

    void Update()
    {
        bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
        if (!down && !up && !Input.GetMouseButton(0)) return;
        Vector2 at = Input.mousePosition;
        Raycast(at);
        if (down)
        {
            currentTouch = new MouseOrTouch { pressed = hoveredObject, dragged = hoveredObject };
            currentTouchID = -1;
            s_Dragging = false;
            s_DragLast = at;
            Notify(currentTouch.pressed, "OnPress", true);
            return;
        }
        if (currentTouch == null) return;
        if (!up)
        {
            if (at == s_DragLast) return;
            if (!s_Dragging)
            {
                s_Dragging = true;
                Notify(currentTouch.dragged, "OnDragStart", null);
            }
            Notify(currentTouch.dragged, "OnDrag", at - s_DragLast);
            s_DragLast = at;
            return;
        }
        if (s_Dragging) Notify(currentTouch.dragged, "OnDragEnd", null);
        Notify(currentTouch.pressed, "OnPress", false);
        if (!s_Dragging && currentTouch.pressed == hoveredObject) Notify(currentTouch.pressed, "OnClick", null);
        currentTouch = null;
    }

    // Host-facing (not NGUI API): the collider a tap aims at. The placeholder prefabs carry no layout, so their colliders
    // overlap at equal depth; of those on top under the point the aimed one is taken, as a finger on the real layout would.
    public static GameObject aim;

    // As NGUI's UI raycast: of the colliders under the screen point, the one drawn on top (panel depth, then widget depth)
    // becomes hoveredObject and lastHit.
    public static bool Raycast(Vector3 inPos)
    {
        hoveredObject = null;
        lastHit = default(RaycastHit);
        Camera cam = Camera.main;
        if (cam == null) return false;
        Vector3 origin = cam.ScreenToWorldPoint(inPos);
        int bestDepth = int.MinValue;
        foreach (Collider c in Engine.s_Colliders)
        {
            if (!c.Usable || !c.GetWorldBox(out Vector3 min, out Vector3 max) || !Physics.RayBox(origin, Vector3.forward, min, max, out float t)) continue;
            UIWidget w = c.GetComponent<UIWidget>();
            UIPanel p = NGUITools.FindInParents<UIPanel>(c.gameObject);
            int depth = (p != null ? p.depth : 0) * 1000 + (w != null ? w.depth : 0);
            if (depth > bestDepth || depth == bestDepth && hoveredObject != aim)
            {
                hoveredObject = c.gameObject;
                lastHit = RaycastHit.For(c);
                bestDepth = depth;
            }
        }
        return hoveredObject != null;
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

    // As NGUI: the target is brought to the panel's centre along the scroll view's movement.
    internal void CenterOn(Transform target)
    {
        mCenteredObject = target != null ? target.gameObject : null;
        UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (target != null && view != null) view.MoveRelative(view.Along(ToCentre(view, target)));
    }

    // At a drag's end: the active child nearest the panel's centre is centred.
    internal void Recenter()
    {
        UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
        Transform nearest = null;
        float best = float.MaxValue;
        foreach (Transform c in transform)
        {
            Vector3 d = view.Along(ToCentre(view, c));
            float dist = Mathf.Abs(d.x) + Mathf.Abs(d.y);
            if (c.gameObject.activeSelf && dist < best) { nearest = c; best = dist; }
        }
        if (nearest != null) CenterOn(nearest);
    }

    // How far the target lies from the panel's centre (centre less target), in the scroll view's space.
    static Vector3 ToCentre(UIScrollView view, Transform target)
    {
        Vector3 at = view.transform.InverseTransformPointInternal(target.position);
        UIPanel p = view.panel;
        return new Vector3(p.baseClipRegion.x + p.clipOffset.x - at.x, p.baseClipRegion.y + p.clipOffset.y - at.y, 0f);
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
