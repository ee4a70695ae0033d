/*
 * Lets a list item be long-pressed and dragged out as a copy, reporting the drop target's name and
 * a stored id to a callback. A press starts a timer. Once Update sees it pass createTime, it
 * spawns a scaled-up copy of the object given to init, re-parents it under FixedRoot, gives it a
 * fresh InvokeDrop and darkens the source via OnParentEffect. OnDragStart then hands the touch to
 * that copy, which moves with the drag and, on release, calls DropCallBack and destroys itself.
 * The static clone holds the copy waiting to be dragged; init must supply that object or no long
 * press happens.
 */
using System;
using UnityEngine;

public class InvokeDrop : MonoBehaviour
{
  public bool cloneOnDrag = true; // 새로운 GameObject를 원본은 두고 Drag한다.
  protected Transform mTrans;
  protected Transform mParent;
  protected Collider mCollider;
  protected UIRoot mRoot;
  protected UIGrid mGrid;
  protected UITable mTable;
  /// <summary>
  /// int.MinValue means no drag is active. OnDragDropStart stores the touch id, and OnDrag and
  /// OnDragEnd act only for that touch.
  /// </summary>
  protected int mTouchID = int.MinValue;
  protected float mPressTime = 0.0f;
  protected UIDragScrollView mDragScrollView;

  public float createTime = 0.2f;

  /// <summary>
  /// This epoch value is the "not pressed" sentinel that every reset writes and Update compares
  /// against.
  /// </summary>
  private DateTime pressTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
  private UIDraggablePanel2 scrollView = null;
  private Vector2 initScrollVec = Vector2.zero;

  private long param;
  private GameObject cloneObj;
  private MakeCharacter.DropDelegate DropCallBack;
  /// <summary>
  /// Static, so every instance shares one pending copy until a drag claims it or a release destroys
  /// it.
  /// </summary>
  private static GameObject clone = null;

  // Use this for initialization
  protected virtual void Start()
  {
    mTrans = transform;
    mCollider = GetComponent<Collider>();
    mDragScrollView = GetComponent<UIDragScrollView>();
  }

  void OnPress(bool isPressed)
  {
    if (isPressed) {
      mPressTime = RealTime.time;
      pressTime = System.DateTime.Now;
    }
    else {
      pressTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);

      // A release before dragging destroys the copy that was never claimed.
      if (null != clone)
        GameObject.Destroy(clone);
    }
  }

  void Update()
  {
    if (null != scrollView)
    {
      // Zero means "not captured yet", so the first frame records the clip offset. An offset of
      // exactly zero is simply recaptured each frame.
      if (Vector2.zero == initScrollVec)
      {
        initScrollVec = scrollView.panel.clipOffset;
      }
      else if(initScrollVec != scrollView.panel.clipOffset)
      {
        // The list scrolled, so the hold is cancelled: the effect is restored and any pending copy
        // is destroyed.
        OnDestroy();
        pressTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
      }
    }

    // While either popup is open, holds are cleared every frame and never produce a copy.
    if (null != ManageScene.m_Instance.m_MakeCharacter.m_popUpEnchant ||
        null != ManageScene.m_Instance.m_MakeCharacter.m_popUpInfo)
    {
      pressTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
      return;
    }

    // While any tutorial runs, only the Character group at step 8 passes, and then only for the
    // object named "1".
    if (Tutorial._tutorial != null)
    {
      if (Tutorial._tutorial._tutorialGroup == designData.stDesignTutorial.TutorialGroup.Character)
      {
        if (Tutorial._tutorial.CheckStep(8))
        {
          if (this.gameObject.name != "1")
            return;
        }
        else
          return;
      }
      else
        return;
    }

    // 롱터치입니다. 복사된 대상을 생성해줍니다.
    if ( pressTime != new System.DateTime(1970,1,1,0,0,0,0) && null != cloneObj)
    {
      // With createTime 0.2, a hold of 0.25 s creates the copy. A hold of 0.1 s takes the else
      // branch instead.
      TimeSpan ts = System.DateTime.Now - pressTime;
      if ( ts.TotalSeconds > createTime )
      {
        // The copy first shares the source's parent, so it takes its local pose. Assigning
        // FixedRoot as parent then keeps that world position.
        clone = NGUITools.AddChild(transform.parent.gameObject, cloneObj);
        clone.transform.localPosition = transform.localPosition;
        clone.transform.localRotation = transform.localRotation;

        TweenScale tScale = clone.GetComponent<TweenScale>();
        if(null == tScale) tScale = clone.AddComponent<TweenScale>();

        tScale.from = new Vector3(1.0f, 1.0f, 1.0f);
        tScale.to = new Vector3(1.5f, 1.5f, 1.5f);
        tScale.duration = 0.12f;
        tScale.style = UITweener.Style.Once;
        tScale.ResetToBeginning();
        tScale.PlayForward();
        clone.transform.parent = FixedRoot.Instance.transform;

        // A new panel with raised depth, plus child depth 1000, draws the copy above the list.
        UIPanel cPanel = clone.AddComponent<UIPanel>();
        cPanel.depth += 100;
        ManageScript.setChildUIDepth(clone.transform, 1000);

        // Any InvokeDrop the copy inherited is replaced. The new one gets no scroll view, so
        // scrolling never cancels it.
        InvokeDrop iDrop = clone.GetComponent<InvokeDrop>();
        if ( null != iDrop )
        {
          GameObject.Destroy(iDrop);
        }
        iDrop = clone.AddComponent<InvokeDrop>();
        iDrop.init(param, DropCallBack, cloneObj, null);


        // Clearing the sentinel here limits each hold to one copy.
        pressTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);

        OnParentEffect(true);
      }
      else
      {
        OnParentEffect(false);

        if (null != clone)
          GameObject.Destroy(clone);
      }
    }
  }

  /// <summary>
  /// Runs on the source. It only acts if a copy exists, and it nulls the static so OnPress or
  /// OnDestroy won't delete the dragged copy.
  /// </summary>
  void OnDragStart()
  {
    if (null == clone)
      return;

    if (!enabled || mTouchID != int.MinValue)
      return;

    GameObject dragged = clone;
    clone = null;
    UICamera.Notify(UICamera.currentTouch.pressed, "OnPress", false);
    UICamera.currentTouch.pressed = dragged;
    UICamera.currentTouch.dragged = dragged;

    InvokeDrop iDrop = dragged.GetComponent<InvokeDrop>();
    if ( null != iDrop )
    {
      // Start is called by hand so mTrans and mCollider are set before OnDragDropStart uses them
      // on the just-added component.
      iDrop.Start();
      iDrop.OnDragDropStart();
    }
  }

  void OnDrag(Vector2 delta)
  {
    if (!enabled || mTouchID != UICamera.currentTouchID)
      return;

    // pixelSizeAdjustment converts the screen delta into UI units. mRoot was found in
    // OnDragDropStart.
    OnDragDropMove(delta * mRoot.pixelSizeAdjustment);
  }

  void OnDragEnd()
  {
    if (!enabled || mTouchID != UICamera.currentTouchID)
      return;

    // During the Character tutorial, a drop anywhere but "character1Set" is ignored and the copy
    // is left in place.
    if (null != Tutorial._tutorial && Tutorial._tutorial._tutorialGroup == designData.stDesignTutorial.TutorialGroup.Character &&
      (null == UICamera.hoveredObject || UICamera.hoveredObject.name != "character1Set"))
    {
      return;
    }

    OnDragDropRelease(UICamera.hoveredObject);
  }

  public void init(long _param, MakeCharacter.DropDelegate _callback, GameObject _clone = null, UIDraggablePanel2 _scroll = null)
  {
    cloneObj = _clone;
    DropCallBack = _callback;
    param = _param;

    scrollView = _scroll;
    initScrollVec = Vector2.zero;
  }

  protected virtual void OnDragDropStart ()
  {
    if (mDragScrollView != null) mDragScrollView.enabled = false;
    // The collider is switched off so UICamera.hoveredObject reports what lies under the copy, not
    // the copy itself.
    if (mCollider != null) mCollider.enabled = false;
    mTouchID = UICamera.currentTouchID;

    mParent = mTrans.parent;
    mRoot = NGUITools.FindInParents<UIRoot>(mParent);
    mGrid = NGUITools.FindInParents<UIGrid>(mParent);
    mTable = NGUITools.FindInParents<UITable>(mParent);

    if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;

    Vector3 pos = mTrans.localPosition;
    pos.z = 0f;
    mTrans.localPosition = pos;

    TweenPosition tp = GetComponent<TweenPosition>();
    if (tp != null) tp.enabled = false;

    SpringPosition sp = GetComponent<SpringPosition>();
    if (sp != null) sp.enabled = false;

    // The former parent's grid or table is told to reposition around the moved object.
    NGUITools.MarkParentAsChanged(gameObject);
    if (mTable != null) mTable.repositionNow = true;
    if (mGrid != null) mGrid.repositionNow = true;
  }

  protected virtual void OnDragDropMove ( Vector3 delta ) { mTrans.localPosition += delta; }

  // Called when the drag finishes
  protected virtual void OnDragDropRelease ( GameObject surface )
  {
    OnParentEffect(false);

    if (null != DropCallBack && null != surface)
    {
      // The callback receives the surface's name and param. The copy is destroyed whether or not a
      // surface was hit.
      DropCallBack(surface.name, param);
    }

    GameObject.Destroy(gameObject);
  }

  void OnDestroy()
  {
    OnParentEffect(false);
    initScrollVec = Vector2.zero;

    if (null != clone)
      GameObject.Destroy(clone);
  }

  /// <summary>
  /// The darkening adds a zero-duration TweenColor fixed at black. Undoing it only runs if that
  /// tween exists: it removes the tween, resets the sprite to white and plays a 1.3 to 1.0 scale.
  /// </summary>
  private void OnParentEffect(bool isRun)
  {
    if (null == cloneObj)
      return;

    if (isRun)
    {
      TweenColor tColor = cloneObj.GetComponent<TweenColor>();
      if (null == tColor)
        tColor = cloneObj.AddComponent<TweenColor>();

      tColor.from = new Color(0f, 0f, 0f, 1f);
      tColor.to = new Color(0f, 0f, 0f, 1f);

      tColor.duration = 0f;
    }
    else
    {
      TweenColor tColor = cloneObj.GetComponent<TweenColor>();
      if (null != tColor)
      {
        GameObject.Destroy(tColor);

        UISprite sprit = cloneObj.GetComponent<UISprite>();
        sprit.color = new Color(1f, 1f, 1f, 1f);

        TweenScale tScale = cloneObj.GetComponent<TweenScale>();
        if (null == tScale)
          tScale = cloneObj.AddComponent<TweenScale>();

        tScale.from = new Vector3(1.3f, 1.3f, 1.3f);
        tScale.to = new Vector3(1.0f, 1.0f, 1.0f);
        tScale.duration = 0.18f;
        tScale.style = UITweener.Style.Once;
        tScale.ResetToBeginning();
        tScale.PlayForward();
      }
    }
  }
}
