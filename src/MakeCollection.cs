/*
 * Builds and runs an NGUI collection screen at runtime: a scrolling dot background, a bottom
 * button, a black fade overlay, a clipped four-column grid of puzzle-group slots, and a hidden
 * detail view for one group. Make() creates these pieces in a fixed order and sets a flag so
 * Update can then drive inertial scrolling of the grid, which the public smoothMoveList feeds.
 * Tapping a cleared slot stores its group in nLastGroup, may send a reward request, and starts a
 * fade to black. When the fade ends, OnBlackOutEnd swaps grid and detail view based on the
 * button's current method name, then fades back in. In the detail view, OnChange cross-fades
 * between the reward character image and the puzzle picture, and a separate builder lays out
 * medal, gold and AP counters that open shop popups.
 */
using UnityEngine;
using System.Collections.Generic;

public class MakeCollection : MonoBehaviour
{
    private const float openClearAlphaValue = 1f;
    private const float closeClearAlphaValue = 0f;
    private const float openClearDuration = 1f;
    private const float closeClearDuration = 1f;

    /// <summary>
    /// Set by MakeResource and rewritten by updateMyResource; they stay null until MakeResource has
    /// run, so updateMyResource must not be called before it.
    /// </summary>
    public UILabel nguiLabelMedal;
    public UILabel nguiLabelGold;
    public UILabel nguiLabelSingleAP;
    /// <summary>
    /// Its methodToInvoke string doubles as the screen mode: "OnGoWorldMap" means the grid is
    /// showing, "OnGoBack" means the detail view is showing, and OnBlackOutEnd reads it to decide
    /// which way to switch.
    /// </summary>
    InvokeUI invokeButton;
    UISprite spriteButton;
    UILabel labelButton;
    /// <summary>
    /// Full-screen black sprite built by MakeBlackOut; runBlackOut, runBlackOutReverse and
    /// OnBlackOutReverseEnd all attach and remove TweenAlpha components on it.
    /// </summary>
    Transform formBlackOut;
    /// <summary>
    /// Roots of the grid and the detail view; OnBlackOutEnd keeps exactly one of them active at a
    /// time.
    /// </summary>
    Transform formList;
    Transform formInformation;
    UITexture texReward;
    UITexture texRewardBack;
    UILabel labelBottom;
    UILabel labelBottomRight;
    UISprite spritePuzzle;
    /// <summary>
    /// Maps a group key to the "New" badge made for it in MakeList; a key is added once, on its
    /// first badge only.
    /// </summary>
    public Dictionary<short, Transform> dicNewList = new Dictionary<short, Transform>();
    /// <summary>
    /// Group shown in the detail view; starts at 1 because MakeInformation builds the puzzle atlas
    /// and reward texture from it before any slot is tapped, and OnList overwrites it on each tap.
    /// </summary>
    short nLastGroup = 1;

    /// <summary>
    /// Static handle to the live instance: OnEnable sets it and OnDestroy clears it, so it is null
    /// before the first enable and after destruction.
    /// </summary>
    public static MakeCollection instance = null;

    void OnDestroy()
    {
        instance = null;
    }

    void OnDisable()
    {
    }

    void OnEnable()
    {
        instance = this;
    }

	void Start()
    {
    }

	void Update()
    {
        // No scrolling runs while a scene load is in progress.
        if (ManageScript.isLoadScene == true)
        {
            return;
        }

        // isInitialize is set only at the end of Make(), so scrolling never runs before formList
        // exists.
        if (isInitialize == true)
        {
            UpdateSmoothMoveList();
        }
	}

    /// <summary>
    /// Only forwards to FixedRoot; the screen's widgets are created by Make(), not here.
    /// </summary>
    public void Initialize()
    {
        FixedRoot.Instance.InitRoot(false, true);
    }

    /// <summary>
    /// Makes two layers under the scene's parent object: a static full-screen background sprite at
    /// depth 0, and a large tiled dot sprite at depth 1 that slides sideways forever.
    /// </summary>
    void MakeBackground()
    {
        Transform transTemp = null;
        UISprite spriteTemp;

        // Slightly over 1.0 in scale and nudged down by 0.005, presumably in screen-relative
        // units, so the background overlaps the screen edges.
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = "Background";
        transTemp.parent = ManageScene.m_Instance.m_ParentObject.transform;
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "c_bg";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 0;
        spriteTemp.pivot = UIWidget.Pivot.TopLeft;
        ManageScript.setLocalPositionXY(transTemp, 0, 0.005f);
        ManageScript.setLocalScaleXY(transTemp, 1.01f, 1.01f);

        GameObject gameObjTemp = NGUITools.AddChild(ManageScene.m_Instance.m_ParentObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
        Transform trans = gameObjTemp.transform;
        trans.name = "game_dot";

        // The prefab may carry a BoxCollider; it is destroyed so the decorative dot layer takes no
        // input.
        BoxCollider bcol;
        bcol = trans.gameObject.GetComponent<BoxCollider>();
        if (null != bcol)
        {
            Destroy(bcol);
        }

        spriteTemp = trans.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "game_dot";
        spriteTemp.depth = 1;
        spriteTemp.type = UISprite.Type.Tiled;
        spriteTemp.pivot = UIWidget.Pivot.TopRight;
        // The tile covers 2048 by 2048 units before scaling, wide enough for the slide below.
        spriteTemp.SetDimensions(2048, 2048);
        // size scales against a 1080-wide layout. For width 1080 and height 1920: size = 1,
        // position = (540, 955), scale = 2. For width 720: size is about 0.667 and scale about
        // 1.333.
        float size = ((float)MyScreen.width) / 1080f;
        trans.localPosition = new Vector3(((float)MyScreen.width) / 2, ((float)MyScreen.height) / 2 - 5 * size, 0);
        trans.localScale = new Vector3(2 * size, 2 * size, 1);

        // Loop style restarts from "from" after each pass. With size 1 the tile moves 1024 units
        // right over 30 seconds; with size 0.667 it moves about 683 units over 20 seconds, so the
        // speed in screen terms stays about the same.
        TweenPosition position = gameObjTemp.AddComponent<TweenPosition>();
        position.from = trans.localPosition;
        position.to = position.from + new Vector3(1024 * size, 0);
        position.duration = 30 * size;
        position.delay = 0;
        position.style = UITweener.Style.Loop;
    }

    /// <summary>
    /// Builds three counter boxes under a "Resource" root: medal, gold and AP. Each has an outline
    /// box anchored to the screen's top-left, an icon anchored near the box's left end, and a
    /// number label centred on and stretched to the box. The box is the label's anchor and stretch
    /// container, so the label follows it.
    /// </summary>
    void MakeResource()
    {
        Transform transTemp = null;
        InvokeUI invoke = null;
        UISprite spriteTemp;
        UIAnchor anchor = null;
        UIStretch stretch = null;
        UILabel label = null;


        Transform transResource;

        GameObject gameObj = new GameObject("Resource");
        gameObj.transform.parent = ManageScene.m_Instance.m_ParentObject.transform;
        transResource = gameObj.transform;
        // Resource Back
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Medal Background");
        transTemp.parent = gameObj.transform;                                                              // 부모
        transTemp.localPosition = new Vector3(0, 0, -65);    // 위치
        GameObject back = transTemp.gameObject;
        invoke = transTemp.gameObject.AddComponent<InvokeUI>();    // 함수 호출자
        invoke.scriptWithMethodToInvoke = this;                    // 함수가 포함된 스크립트를 지정한다.
        invoke.methodToInvoke = "OnMedalShop";                        // 다음 스크립트에서 실행할 함수 이름
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "OUTLINE_BOX_01";

        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 9;
        spriteTemp.pivot = UIWidget.Pivot.TopLeft;
        anchor = transTemp.gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.TopLeft;
        // In debug mode the anchor and stretch keep reapplying every update, so layout follows
        // resolution changes; otherwise each is applied once. The same pattern repeats for every
        // anchor and stretch in this method.
        if (ManageScript.isDebug == true)
        {
            anchor.runOnlyOnce = false;
        }
        else
        {
            anchor.runOnlyOnce = true;
        }
        // Offsets are fractions of the screen: 0.058 of the width from the left and 0.023 of the
        // height down from the top.
        anchor.relativeOffset = new Vector2(0.058f, -0.023f);
        stretch = transTemp.gameObject.AddComponent<UIStretch>();
        stretch.style = UIStretch.Style.Both;
        if (ManageScript.isDebug == true)
        {
            stretch.runOnlyOnce = false;
        }
        else
        {
            stretch.runOnlyOnce = true;
        }
        // Each box is stretched to 0.266 of the screen width and 0.045 of its height.
        stretch.relativeSize = new Vector2(0.266f, 0.045f);

        // Medal
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Medal");
        transTemp.parent = gameObj.transform;                                                              // 부모
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "medal_icon";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 10;
        spriteTemp.pivot = UIWidget.Pivot.Center;
        anchor = transTemp.gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.TopLeft;
        if (ManageScript.isDebug == true)
        {
            anchor.runOnlyOnce = false;
        }
        else
        {
            anchor.runOnlyOnce = true;
        }
        // The icon centre sits at -0.046, about the middle of the box, whose top is at -0.023 and
        // whose height is 0.045 (-0.023 - 0.0225 = -0.0455). It sits 0.03 of the width right of
        // the box's left edge.
        anchor.relativeOffset = new Vector2(0.088f, -0.046f);
        stretch = transTemp.gameObject.AddComponent<UIStretch>();
        stretch.style = UIStretch.Style.Both;
        if (ManageScript.isDebug == true)
        {
            stretch.runOnlyOnce = false;
        }
        else
        {
            stretch.runOnlyOnce = true;
        }
        // getRelativeSize derives the height fraction from the 0.134 width fraction so the icon
        // keeps its proportions.
        stretch.relativeSize = new Vector2(0.134f, ManageScript.getRelativeSize(0.134f));

        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Medal Number");
        transTemp.parent = gameObj.transform;                                                              // 부모
        label = transTemp.gameObject.GetComponent<UILabel>();
        label.depth = 11;
        label.pivot = UIWidget.Pivot.Center;
        // Format string 6309 from the design language table is filled with the player's cash;
        // updateMyResource redoes this same formatting later.
        ManageScript.setLabelfromTable(6309, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6309].getString(),ManageScript.MyInformation.cash));
        label.alignment = NGUIText.Alignment.Right;
        nguiLabelMedal = label;
        anchor = transTemp.gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.Center;
        // back still refers to the medal box here, so the label is centred on it and stretched to
        // 80% of its width and its full height.
        anchor.container = back;
        if (ManageScript.isDebug == true)
        {
            anchor.runOnlyOnce = false;
        }
        else
        {
            anchor.runOnlyOnce = true;
        }
        anchor.relativeOffset = new Vector2(0, 0);
        stretch = transTemp.gameObject.AddComponent<UIStretch>();
        stretch.style = UIStretch.Style.Both;
        stretch.container = back;
        if (ManageScript.isDebug == true)
        {
            stretch.runOnlyOnce = false;
        }
        else
        {
            stretch.runOnlyOnce = true;
        }
        stretch.relativeSize = new Vector2(0.8f, 1.0f);

        // 골드
        // Resource Back
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Gold Background");
        transTemp.parent = gameObj.transform;                                                              // 부모
        transTemp.localPosition = new Vector3(0, 0, -65);    // 위치
        back = transTemp.gameObject;
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "OUTLINE_BOX_01";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 9;
        spriteTemp.pivot = UIWidget.Pivot.TopLeft;
        anchor = transTemp.gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.TopLeft;
        if (ManageScript.isDebug == true)
        {
            anchor.runOnlyOnce = false;
        }
        else
        {
            anchor.runOnlyOnce = true;
        }
        anchor.relativeOffset = new Vector2(0.384f, -0.023f);
        stretch = transTemp.gameObject.AddComponent<UIStretch>();
        stretch.style = UIStretch.Style.Both;
        if (ManageScript.isDebug == true)
        {
            stretch.runOnlyOnce = false;
        }
        else
        {
            stretch.runOnlyOnce = true;
        }
        stretch.relativeSize = new Vector2(0.266f, 0.045f);

        // Gold
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Gold");
        transTemp.parent = gameObj.transform;                                                              // 부모
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "gold_icon";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 10;
        spriteTemp.pivot = UIWidget.Pivot.Center;
        anchor = transTemp.gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.TopLeft;
        if (ManageScript.isDebug == true)
        {
            anchor.runOnlyOnce = false;
        }
        else
        {
            anchor.runOnlyOnce = true;
        }
        anchor.relativeOffset = new Vector2(0.403f, -0.046f);
        stretch = transTemp.gameObject.AddComponent<UIStretch>();
        stretch.style = UIStretch.Style.Both;
        if (ManageScript.isDebug == true)
        {
            stretch.runOnlyOnce = false;
        }
        else
        {
            stretch.runOnlyOnce = true;
        }
        stretch.relativeSize = new Vector2(0.134f, ManageScript.getRelativeSize(0.134f));

        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Gold Number");
        transTemp.parent = gameObj.transform;                                                              // 부모
        label = transTemp.gameObject.GetComponent<UILabel>();
        label.depth = 11;
        label.pivot = UIWidget.Pivot.Center;
        // Same pattern as the medal label, using format string 6310 and the player's money.
        ManageScript.setLabelfromTable(6310, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6310].getString(), ManageScript.MyInformation.money));
        label.alignment = NGUIText.Alignment.Right;
        nguiLabelGold = label;
        anchor = transTemp.gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.Center;
        anchor.container = back;
        if (ManageScript.isDebug == true)
        {
            anchor.runOnlyOnce = false;
        }
        else
        {
            anchor.runOnlyOnce = true;
        }
        anchor.relativeOffset = new Vector2(0, 0);
        stretch = transTemp.gameObject.AddComponent<UIStretch>();
        stretch.style = UIStretch.Style.Both;
        stretch.container = back;
        if (ManageScript.isDebug == true)
        {
            stretch.runOnlyOnce = false;
        }
        else
        {
            stretch.runOnlyOnce = true;
        }
        stretch.relativeSize = new Vector2(0.8f, 1.0f);

        // 단일 AP
        // Resource Back
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Single AP Background");
        transTemp.parent = gameObj.transform;                                                              // 부모
        transTemp.localPosition = new Vector3(0, 0, -65);    // 위치
        back = transTemp.gameObject;
        invoke = transTemp.gameObject.AddComponent<InvokeUI>();    // 함수 호출자
        invoke.scriptWithMethodToInvoke = this;                    // 함수가 포함된 스크립트를 지정한다.
        invoke.methodToInvoke = "OnApShop";                           // 다음 스크립트에서 실행할 함수 이름
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "OUTLINE_BOX_01";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 9;
        spriteTemp.pivot = UIWidget.Pivot.TopLeft;
        anchor = transTemp.gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.TopLeft;
        if (ManageScript.isDebug == true)
        {
            anchor.runOnlyOnce = false;
        }
        else
        {
            anchor.runOnlyOnce = true;
        }
        anchor.relativeOffset = new Vector2(0.695f, -0.023f);
        stretch = transTemp.gameObject.AddComponent<UIStretch>();
        stretch.style = UIStretch.Style.Both;
        if (ManageScript.isDebug == true)
        {
            stretch.runOnlyOnce = false;
        }
        else
        {
            stretch.runOnlyOnce = true;
        }
        stretch.relativeSize = new Vector2(0.266f, 0.045f);

        // Single AP
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Single AP");
        transTemp.parent = gameObj.transform;                                                              // 부모
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "ap_icon";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 10;
        spriteTemp.pivot = UIWidget.Pivot.Center;
        anchor = transTemp.gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.TopLeft;
        if (ManageScript.isDebug == true)
        {
            anchor.runOnlyOnce = false;
        }
        else
        {
            anchor.runOnlyOnce = true;
        }
        anchor.relativeOffset = new Vector2(0.717f, -0.046f);
        stretch = transTemp.gameObject.AddComponent<UIStretch>();
        stretch.style = UIStretch.Style.Both;
        if (ManageScript.isDebug == true)
        {
            stretch.runOnlyOnce = false;
        }
        else
        {
            stretch.runOnlyOnce = true;
        }
        stretch.relativeSize = new Vector2(0.134f, ManageScript.getRelativeSize(0.134f));

        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Single AP Number");
        transTemp.parent = gameObj.transform;                                                              // 부모
        label = transTemp.gameObject.GetComponent<UILabel>();
        label.depth = 11;
        label.pivot = UIWidget.Pivot.Center;
        // No text is set on the AP label here, and updateMyResource does not touch it either.
        label.alignment = NGUIText.Alignment.Right;
        nguiLabelSingleAP = label;
        anchor = transTemp.gameObject.AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.Center;
        anchor.container = back;
        if (ManageScript.isDebug == true)
        {
            anchor.runOnlyOnce = false;
        }
        else
        {
            anchor.runOnlyOnce = true;
        }
        anchor.relativeOffset = new Vector2(0, 0);
        stretch = transTemp.gameObject.AddComponent<UIStretch>();
        stretch.style = UIStretch.Style.Both;
        stretch.container = back;
        if (ManageScript.isDebug == true)
        {
            stretch.runOnlyOnce = false;
        }
        else
        {
            stretch.runOnlyOnce = true;
        }
        stretch.relativeSize = new Vector2(0.8f, 1.0f);

        // Scale is reset to 1 after the children are attached under the parent object.
        transResource.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Shows the shop popup and attaches a PopupShop in medal mode to it; InvokeUI calls this by
    /// name, so renaming it breaks the box tap.
    /// </summary>
    void OnMedalShop()
    {
        GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
        PopupShop shop = popup.AddComponent<PopupShop>();
        shop.InitPopup(PopupShop.eShopType.shop_medal);

        MyDebug.Log("OnMedalShop()");
    }

    /// <summary>
    /// Unlike OnMedalShop, this hands the popup work to ManageScript with the AP shop type.
    /// </summary>
    void OnApShop()
    {
        ManageScript.instance.PopUpShop(true, PopupShop.eShopType.shop_ap);

        MyDebug.Log("OnApShop()");
    }

    /// <summary>
    /// Refreshes the medal and gold labels from the same format strings MakeResource used; it does
    /// nothing while MyInformation is null and leaves the AP label alone.
    /// </summary>
    public void updateMyResource()
    {
        if (null != ManageScript.MyInformation)
        {
            nguiLabelMedal.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6309].getString(), ManageScript.MyInformation.cash);
            nguiLabelGold.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6310].getString(), ManageScript.MyInformation.money);
        }
    }

    /// <summary>
    /// Builds the bottom centre button and its text label as separate siblings placed at the same
    /// point (0.5, -0.943). Their sprite, label and InvokeUI are kept in fields so OnBlackOutEnd
    /// can turn the button between "go to world map" and "back to list".
    /// </summary>
    void MakeButton()
    {
        Transform transTemp = null;
        UISprite spriteTemp;
        UILabel labelTemp;
        TweenScale tweenScale;
        InvokeUI invoke;

        // back
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = "Button";
        transTemp.parent = ManageScene.m_Instance.m_ParentObject.transform;   // 부모
        transTemp.localPosition = new Vector3(0, 0, -50);    // 위치
        invoke = transTemp.gameObject.AddComponent<InvokeUI>();    // 함수 호출자
        invoke.scriptWithMethodToInvoke = this;                    // 함수가 포함된 스크립트를 지정한다.
        // The starting mode is "grid showing": pressing the button leaves the screen for the world
        // map.
        invoke.methodToInvoke = "OnGoWorldMap";                        // 다음 스크립트에서 실행할 함수 이름
        tweenScale = transTemp.gameObject.AddComponent<TweenScale>();
        // The TweenScale is handed to InvokeUI as the button's press-scale effect.
        invoke.nguiScaleButton = tweenScale;
        invokeButton = invoke;
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "button_03_6";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 2;
        spriteTemp.pivot = UIWidget.Pivot.Center;
        spriteButton = spriteTemp;
        // Position and scale come from screen-relative fractions through ManageScript helpers; the
        // label below uses the same position with a smaller scale so it sits inside the button.
        ManageScript.setLocalPositionXY(transTemp, 0.5f, -0.943f);
        ManageScript.setLocalScaleXY(transTemp, 0.363f, 0.077f);

        // label
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Button Label");
        transTemp.parent = ManageScene.m_Instance.m_ParentObject.transform;   // 부모
        labelTemp = transTemp.gameObject.GetComponent<UILabel>();
        labelTemp.depth = 3;                                   // 깊이
        labelTemp.pivot = UIWidget.Pivot.Center;
        ManageScript.setLabelfromTable(6067, labelTemp);
        labelTemp.alignment = NGUIText.Alignment.Center;
        labelButton = labelTemp;
        ManageScript.setLocalPositionXY(transTemp, 0.5f, -0.943f);
        ManageScript.setLocalScaleXY(transTemp, 0.319f, 0.04f);
    }

    /// <summary>
    /// Invoked by name from the button while it is in grid mode.
    /// </summary>
    private void OnGoWorldMap()
    {
        ManageScript.ChangeScene("worldMap");
    }

    /// <summary>
    /// Invoked by name from the button while it is in detail mode; the fade's end handler sees
    /// "OnGoBack" and returns to the grid.
    /// </summary>
    private void OnGoBack()
    {
        runBlackOut();
    }

    /// <summary>
    /// Makes the full-screen fade overlay: a black sprite scaled to twice the screen and starting
    /// fully transparent. Its own UIPanel with depth 50 draws it above the other panels built here.
    /// </summary>
    void MakeBlackOut()
    {
        Transform transTemp = null;
        BoxCollider col;
        UISprite spriteTemp;
        
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = "blackout";
        transTemp.parent = ManageScene.m_Instance.m_ParentObject.transform;   // 부모
        transTemp.localPosition = new Vector3(0, 0, -70);    // 위치
        formBlackOut = transTemp;
        UIPanel panel = transTemp.gameObject.AddComponent<UIPanel>();
        panel.depth = 50;
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.pivot = UIWidget.Pivot.Center;
        spriteTemp.spriteName = "game_box_4";     
        spriteTemp.depth = 30;         
        spriteTemp.color = Color.black;
        // Alpha 0 keeps it invisible until runBlackOut tweens it in.
        spriteTemp.alpha = 0.0f;               
        ManageScript.setLocalPositionXY(transTemp, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(transTemp, 2.0f, 2.0f);

        // The prefab's collider is destroyed, so the clear overlay does not swallow taps.
        col = transTemp.gameObject.GetComponent<BoxCollider>();
        if (null != col)
        {
            Destroy(col);
        }
    }

    /// <summary>
    /// Fades the overlay from transparent to black in 0.2 seconds; when it finishes, OnBlackOutEnd
    /// switches the view and starts the reverse fade.
    /// </summary>
    void runBlackOut()
    {
        BoxCollider col = null;
        TweenAlpha tween = null;

        // If a BoxCollider is present it is enabled during the fade and disabled again in
        // OnBlackOutReverseEnd.
        col = formBlackOut.gameObject.GetComponent<BoxCollider>();
        if (null != col)
        {
            col.enabled = true;
        }
        // Any earlier TweenAlpha is removed so an unfinished fade and its callback cannot run
        // alongside the new one.
        tween = formBlackOut.gameObject.GetComponent<TweenAlpha>();
        if (null != tween)
        {
            Destroy(tween);
        }
        tween = formBlackOut.gameObject.AddComponent<TweenAlpha>();
        tween.from = 0.0f;
        tween.to = 1.0f;
        tween.duration = 0.2f;
        // The last argument marks the callback one-shot, so OnBlackOutEnd runs once for this fade.
        EventDelegate.Add(tween.onFinished, OnBlackOutEnd, true);
        // Resetting before playing makes the fade start from alpha 0 even if the component sets a
        // different value when it is added.
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    /// <summary>
    /// Fades the overlay from black back to clear in 0.2 seconds, ending in OnBlackOutReverseEnd.
    /// </summary>
    void runBlackOutReverse()
	{
        TweenAlpha tween = null;
        
        // Leftover cross-fade tweens from OnChange on the reward texture, its backing and the
        // puzzle sprite are removed first, so they cannot change the alphas OnBlackOutEnd just
        // set.
        tween = texReward.gameObject.GetComponent<TweenAlpha>();
        if (null != tween)
        {
            Destroy(tween);
        }
        tween = texRewardBack.gameObject.GetComponent<TweenAlpha>();
        if (null != tween)
        {
            Destroy(tween);
        }
        tween = spritePuzzle.gameObject.GetComponent<TweenAlpha>();
        if (null != tween)
        {
            Destroy(tween);
        }

        BoxCollider col = null;
        col = formBlackOut.gameObject.GetComponent<BoxCollider>();
        if (null != col)
        {
            col.enabled = true;
        }
        tween = formBlackOut.gameObject.GetComponent<TweenAlpha>();
        if (null != tween)
        {
            Destroy(tween);
        }
        tween = formBlackOut.gameObject.AddComponent<TweenAlpha>();
        // Starts fully black because OnBlackOutEnd runs right after runBlackOut reached alpha 1.
        tween.from = 1.0f;
        tween.to = 0.0f;
        tween.duration = 0.2f;
        EventDelegate.Add(tween.onFinished, OnBlackOutReverseEnd, true);
        tween.ResetToBeginning();
        tween.PlayForward();
	}

    /// <summary>
    /// Runs while the screen is fully black. In grid mode it fills the detail view for nLastGroup
    /// and turns the button into a back button; otherwise it shows the grid again and restores the
    /// world-map button. Both paths end by fading the overlay out.
    /// </summary>
    void OnBlackOutEnd()
    {
        if(invokeButton.methodToInvoke.Equals("OnGoWorldMap"))
        {
            formList.gameObject.SetActive(false);
            formInformation.gameObject.SetActive(true);
            texRewardBack.alpha = 1.0f;
            // The character texture name is "c" followed by the character linked to the group,
            // loaded from the characterList bundle.
            texReward.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + ManageScript.getDesignCollection_GroupToCharacter(nLastGroup)) as Texture2D;
            texReward.alpha = 1.0f;
            texReward.gameObject.SetActive(true);
            designData.stDesignCollection designCollection = ManageScript.getDesignCollection(nLastGroup);
            ManageScript.setLabelfromTable(designCollection.m_nLanguageID, labelBottom);
            // Star count defaults to 0 when the group has no entry in m_dicStageGroupStar.
            short temp = 0;
            if (ManageScript.MyInformation.m_dicStageGroupStar.ContainsKey(nLastGroup) == true)
            {
                ManageScript.MyInformation.m_dicStageGroupStar.TryGetValue(nLastGroup, out temp);
            }
            designData.stCollectionInfo collectionInfo = ManageScript.getCollectionInfo(nLastGroup);
            // Fills format 8500 with the star count, a stage range, the puzzle size in X and Y,
            // and group size times 5. For m_tStageNum 11 and group size 3 the range is "11 ~ 13 "
            // (end = 11 + 3 - 1, with a trailing space) and the last value is 15; for group size 1
            // it is just "11".
            ManageScript.setLabelfromTable(8500, labelBottomRight, string.Format(ManageScript.getLanguageString(8500), temp, collectionInfo.m_byPuzzleGroupSize > 1 ? string.Format("{0} ~ {1} ", collectionInfo.m_tStageNum, collectionInfo.m_tStageNum + collectionInfo.m_byPuzzleGroupSize - 1) : string.Format("{0}", collectionInfo.m_tStageNum), collectionInfo.m_byPuzzleX, collectionInfo.m_byPuzzleY, collectionInfo.m_byPuzzleGroupSize * 5));

            // Only the sprite name follows the chosen group; the atlas stays the one
            // MakeInformation chose.
            spritePuzzle.spriteName = string.Format("{0}_all_stage", nLastGroup);
            spritePuzzle.alpha = 0.0f;
            spritePuzzle.gameObject.SetActive(false);
            // The puzzle starts hidden at alpha 0 and isClearImage is false, so the next OnChange
            // fades the puzzle in and the reward image out.
            isClearImage = false;
            // From here the button goes back to the grid instead of leaving the screen.
            invokeButton.methodToInvoke = "OnGoBack";
            spriteButton.spriteName = "button_02";
            ManageScript.setLabelfromTable(6801, labelButton);
        }
        else
        {
            // Return path: the detail view's contents stay as they are and are rebuilt on the next
            // slot tap.
            formList.gameObject.SetActive(true);
            formInformation.gameObject.SetActive(false);
            invokeButton.methodToInvoke = "OnGoWorldMap";
            spriteButton.spriteName = "button_03_6";
            ManageScript.setLabelfromTable(6067, labelButton);
        }

        // Called in both branches, so every fade to black is followed by a fade back.
        runBlackOutReverse();
    }

    /// <summary>
    /// Ends the fade cycle: the overlay is left at alpha 0, its collider, if any, is disabled, and
    /// the spent tween is removed.
    /// </summary>
    void OnBlackOutReverseEnd()
    {
        BoxCollider col = null;
        TweenAlpha tween = null;
        col = formBlackOut.gameObject.GetComponent<BoxCollider>();
        if (null != col)
        {
            col.enabled = false;
        }
        tween = formBlackOut.gameObject.GetComponent<TweenAlpha>();
        if (null != tween)
        {
            Destroy(tween);
        }
    }

    /// <summary>
    /// Builds the clipped grid of puzzle groups. Each group in the design list gets a slot sprite
    /// placed by its index in a four-column grid; cleared groups also get a tappable character
    /// image, and cleared groups without collection info get a "New" badge. The panel's collider
    /// covers the clip area.
    /// </summary>
    void MakeList()
    {
        Transform transTemp = null;
        Transform transParent = null;
        UISprite spriteTemp;
        UIAnchor anchor;
        UIStretch stretch;

        InvokeUI invoke;

        GameObject gameObj = new GameObject("List");
        gameObj.transform.parent = ManageScene.m_Instance.m_ParentObject.transform;
        formList = gameObj.transform;

        UIPanel panelList = gameObj.AddComponent<UIPanel>();
        panelList.depth = 1;
        // Soft clipping limits the visible grid to 0.884 of the width and 0.779 of the height. The
        // region's centre is 0.102 of the height below the top, matching the first row's offset.
        // For height 1920: centre y = 960 - 195.84 = 764.16, height 1495.68, clip offset y =
        // -747.84.
        panelList.clipping = UIDrawCall.Clipping.SoftClip;
        panelList.clipOffset = new Vector2(0, -1 * MyScreen.height * 0.779f / 2);
        panelList.baseClipRegion = new Vector4(0f, MyScreen.height / 2f - MyScreen.height * 0.102f, MyScreen.width * 0.884f, MyScreen.height * 0.779f);

        // The panel's collider is sized to the clip area at z -5, which gives the grid a surface
        // to catch touches between slots.
        BoxCollider col = gameObj.GetComponent<BoxCollider>();
        if (null == col)
        {
            NGUITools.AddWidgetCollider(gameObj);
            col = gameObj.GetComponent<BoxCollider>();
        }

        col.center = new Vector3(0, 0, -5);
        col.size = new Vector3(MyScreen.width * 0.884f, MyScreen.height * 0.779f);

        // hider 1
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = "Hider 1";
        transTemp.parent = gameObj.transform;                                                              // 부모
        transTemp.localPosition = new Vector3(0, 0, -30);    // 위치
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageCollection/", "Prefab_Collection_01") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "collection_popup_01";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 5;
        spriteTemp.pivot = UIWidget.Pivot.TopLeft;
        spriteTemp.alpha = 0.1f;
        ManageScript.setLocalPositionXY(transTemp, 0, -0);
        ManageScript.setLocalScaleXY(transTemp, 1, 0.1f);
        NGUITools.AddWidgetCollider(transTemp.gameObject);

        // hider 2
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = "Hider 2";
        transTemp.parent = gameObj.transform;                                                              // 부모
        transTemp.localPosition = new Vector3(0, 0, -30);    // 위치
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageCollection/", "Prefab_Collection_01") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "collection_popup_01";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 5;
        spriteTemp.pivot = UIWidget.Pivot.BottomLeft;
        spriteTemp.alpha = 0.1f;
        ManageScript.setLocalPositionXY(transTemp, 0, -0);
        ManageScript.setLocalScaleXY(transTemp, 1, 0.118f);
        NGUITools.AddWidgetCollider(transTemp.gameObject);

        // Both lists are reassigned by TryGetValue for each group, and isClear resets at the start
        // of each pass, so a group is cleared only when both tables hold it.
        List<short> lstTempClear = new List<short>();
        List<short> lstTempFixed = new List<short>();
        bool isClear = false;
        short i = 0;
        // Groups are laid out in design-list order, and i counts every group, cleared or not, so
        // each group keeps a fixed grid cell.
        foreach (short key in ManageScript.MyInformation.design.m_lstDesignPuzzleGroup)
        {
            isClear = false;
            if (ManageScript.MyInformation.m_dicStageClearFixedPuzzleList.ContainsKey(key) == true)
            {
                ManageScript.MyInformation.m_dicStageClearFixedPuzzleList.TryGetValue(key, out lstTempClear);
                if (ManageScript.MyInformation.design.m_dicDesignStageFixedPuzzleIndex.ContainsKey(key) == true)
                {
                    ManageScript.MyInformation.design.m_dicDesignStageFixedPuzzleIndex.TryGetValue(key, out lstTempFixed);

                    // A group counts as cleared when the number of fixed puzzles the player
                    // cleared equals the number the design defines for it; only the counts are
                    // compared.
                    if (lstTempClear.Count == lstTempFixed.Count)
                    {
                        isClear = true;
                    }
                }
            }

            transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
            // Names read "Open 3" or "Close 3"; they are labels only and are not parsed.
            transTemp.name = string.Format("{0} {1}", isClear == true ? "Open" : "Close", key);
            transTemp.parent = gameObj.transform;                                                              // 부모
            transTemp.localPosition = new Vector3(0, 0, -9);    // 위치
            transParent = transTemp;
            spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
            spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageCollection/", "Prefab_Collection_01") as GameObject).GetComponent<UIAtlas>();
            if (isClear == true)
            {
                spriteTemp.spriteName = "collection_clear_slot_02";
            }
            else
            {
                spriteTemp.spriteName = "collection_clear_slot_03";
            }
            spriteTemp.type = UISprite.Type.Simple;
            spriteTemp.depth = 3;
            spriteTemp.pivot = UIWidget.Pivot.TopLeft;
            anchor = transTemp.gameObject.AddComponent<UIAnchor>();
            // The slot anchors keep reapplying, which is what makes the pixelOffset changes from
            // scrolling move them; the stretch is applied once.
            anchor.runOnlyOnce = false;
            anchor.side = UIAnchor.Side.TopLeft;
            // Column = i % 4 and row = i / 4, both integer steps. For i = 5: column 1 gives x =
            // 0.059 + 0.225 = 0.284; row 1 gives y = -0.102 - (getRelativeSize(0.206) + 0.013).
            // Cell width is 0.206 with a 0.019 gap.
            anchor.relativeOffset = new Vector2(0.059f + (i % 4) * 0.225f, -0.102f - (i / 4) * (ManageScript.getRelativeSize(0.206f) + 0.013f));
            stretch = transTemp.gameObject.AddComponent<UIStretch>();
            stretch.runOnlyOnce = true;
            stretch.style = UIStretch.Style.Both;
            stretch.relativeSize = new Vector2(0.206f, ManageScript.getRelativeSize(0.206f));

            // Only cleared groups get a tappable image, so tapping a locked slot does nothing.
            if (isClear == true)
            {
                transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
                // The "Image " prefix is exactly 6 characters, which OnList strips with
                // Substring(6) to read the key back; changing this format breaks that parse.
                transTemp.name = string.Format("Image {0}", key);
                transTemp.parent = transParent;                                                              // 부모
                transTemp.localPosition = new Vector3(0, 0, -10);    // 위치
                transParent = transTemp;
                invoke = transTemp.gameObject.AddComponent<InvokeUI>();    // 함수 호출자
                invoke.scriptWithMethodToInvoke = this;                    // 함수가 포함된 스크립트를 지정한다.
                invoke.methodToInvoke = "OnList";                        // 다음 스크립트에서 실행할 함수 이름
                designData.stDesignCollection designCollection = ManageScript.getDesignCollection(key);
                spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
                spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageCollection/", designCollection.m_collectionAtlas) as GameObject).GetComponent<UIAtlas>();
                spriteTemp.spriteName = string.Format("collection_cha_{0:00}", key);
                spriteTemp.type = UISprite.Type.Simple;
                spriteTemp.depth = 2;
                spriteTemp.pivot = UIWidget.Pivot.TopLeft;

                anchor = transTemp.gameObject.AddComponent<UIAnchor>();
                anchor.runOnlyOnce = false;
                anchor.side = UIAnchor.Side.TopLeft;
                // The image is a child of the slot but carries its own anchor with the same grid
                // offset, so it is placed independently and scrolls like the slot.
                anchor.relativeOffset = new Vector2(0.059f + (i % 4) * 0.225f, -0.102f - (i / 4) * (ManageScript.getRelativeSize(0.206f) + 0.013f));
                stretch = transTemp.gameObject.AddComponent<UIStretch>();
                stretch.runOnlyOnce = true;
                stretch.style = UIStretch.Style.Both;
                stretch.relativeSize = new Vector2(0.206f, ManageScript.getRelativeSize(0.206f));

                // A missing collection-info entry marks a group whose reward has not been received
                // yet; OnList uses the same test to send the reward request.
                if (ManageScript.MyInformation.m_dicCollectionInfo.ContainsKey(key) == false)
                {
                    transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
                    transTemp.name = string.Format("New {0}", key);
                    transTemp.parent = transParent;                                                              // 부모
                    transTemp.localPosition = new Vector3(0, 0, -8);    // 위치
                    spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
                    spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                    spriteTemp.spriteName = "new_icon";
                    spriteTemp.type = UISprite.Type.Simple;
                    spriteTemp.depth = 4;
                    spriteTemp.pivot = UIWidget.Pivot.Center;

                    anchor = transTemp.gameObject.AddComponent<UIAnchor>();
                    anchor.runOnlyOnce = true;
                    anchor.side = UIAnchor.Side.TopLeft;
                    // The badge is anchored and stretched relative to the image, not the screen:
                    // near the top-right corner, a quarter of the image's size.
                    anchor.relativeOffset = new Vector2(0.84f, -0.13f);
                    anchor.container = transParent.gameObject;
                    stretch = transTemp.gameObject.AddComponent<UIStretch>();                  
                    stretch.runOnlyOnce = true;
                    stretch.style = UIStretch.Style.Both;
                    stretch.relativeSize = new Vector2(0.25f, 0.25f);
                    stretch.container = transParent.gameObject;

                    if (dicNewList.ContainsKey(key) == false)
                    {
                        dicNewList.Add(key, transTemp);
                    }
                }
            }

            // i only increases, so a short would overflow after 32767 groups.
            ++i;
        }

        gameObj.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Invoked by name from a cleared slot's image. It reads the group key from the tapped object's
    /// name, requests the reward when the group has no collection info yet, and starts the fade
    /// into the detail view.
    /// </summary>
    void OnList()
    {
        ManageScript.instance.PlaySoundEffect(eSoundName.interface___button_01);

        if (null != InvokeUI.objLastInput)
        {
            // "Image 12" becomes "12" and then the short 12; a name not in the "Image N" format
            // makes short.Parse throw.
            string nGroup = InvokeUI.objLastInput.name.Substring(6);
            nLastGroup = short.Parse(nGroup);
            // The request is sent on each tap until collection info for the group appears, and the
            // fade starts without waiting for a reply.
            if (ManageScript.MyInformation.m_dicCollectionInfo.ContainsKey(nLastGroup) == false)
            {
                networkMain.Instance.net.SendCollectionReward(nLastGroup);
            }

            // The button is still in grid mode here, so OnBlackOutEnd will open the detail view
            // for nLastGroup.
            runBlackOut();
        }
    }

    /// <summary>
    /// Builds the detail view, then deactivates it. It holds a tappable backing that runs OnChange,
    /// bottom labels, the puzzle sprite, and a soft-clipped "Reward" panel holding the reward
    /// backing texture and the character texture. Group-specific content is set here from the
    /// starting nLastGroup and refreshed by OnBlackOutEnd on each open.
    /// </summary>
    void MakeInformation()
    {
        GameObject gameObjTemp = null;
        Transform transTemp = null;
        UITexture texture = null;
        UISprite spriteTemp;
        UILabel labelTemp;
        UIPanel panel;
        InvokeUI invoke;

        GameObject gameObj = new GameObject("Information");
        gameObj.transform.parent = ManageScene.m_Instance.m_ParentObject.transform;
        formInformation = gameObj.transform;

        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = "Reward Background";
        transTemp.parent = gameObj.transform;                                                              // 부모
        transTemp.localPosition = new Vector3(0, 0, -10);    // 위치
        invoke = transTemp.gameObject.AddComponent<InvokeUI>();    // 함수 호출자
        invoke.scriptWithMethodToInvoke = this;                    // 함수가 포함된 스크립트를 지정한다.
        // Tapping the backing swaps between the character image and the puzzle through OnChange.
        invoke.methodToInvoke = "OnChange";                        // 다음 스크립트에서 실행할 함수 이름
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageCollection/", "Prefab_Collection_01") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "collection_popup_01";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 2;
        spriteTemp.pivot = UIWidget.Pivot.TopLeft;
        ManageScript.setLocalPositionXY(transTemp, 0.114f, -0.101f);
        ManageScript.setLocalScaleXY(transTemp, 0.769f, 0.622f);

        // Bottom Back
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = "Bottom Back";
        transTemp.parent = gameObj.transform;                                                              // 부모
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("imageCollection/", "Prefab_Collection_01") as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = "collection_popup_02";
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 2;
        spriteTemp.pivot = UIWidget.Pivot.TopLeft;
        ManageScript.setLocalPositionXY(transTemp, 0, -0.743f);
        ManageScript.setLocalScaleXY(transTemp, 1.0f, 0.138f);

        // Bottom Label
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Bottom Label");
        transTemp.parent = gameObj.transform;                                                              // 부모
        labelTemp = transTemp.gameObject.GetComponent<UILabel>();
        labelTemp.depth = 3;                                   // 깊이
        labelTemp.pivot = UIWidget.Pivot.Center;
        // Placeholder text; OnBlackOutEnd overwrites it with the group's own language entry.
        ManageScript.setLabelfromTable(8001, labelTemp);
        labelTemp.alignment = NGUIText.Alignment.Center;
        labelBottom = labelTemp;
        ManageScript.setLocalPositionXY(transTemp, 0.5f, -0.6720f);
        ManageScript.setLocalScaleXY(transTemp, 0.672f, 0.048f);

        // Bottom Left Label
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Bottom Left Label");
        transTemp.parent = gameObj.transform;                                                              // 부모
        labelTemp = transTemp.gameObject.GetComponent<UILabel>();
        labelTemp.depth = 3;                                   // 깊이
        labelTemp.pivot = UIWidget.Pivot.Left;
        // This left label keeps the fixed text 8501 and is not stored in a field, so nothing
        // changes it later.
        ManageScript.setLabelfromTable(8501, labelTemp);
        labelTemp.alignment = NGUIText.Alignment.Left;
        ManageScript.setLocalPositionXY(transTemp, 0.155f, -0.813f);
        ManageScript.setLocalScaleXY(transTemp, 0.319f, 0.117f);

        // Bottom Right Label
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = string.Format("Bottom Right Label");
        transTemp.parent = gameObj.transform;                                                              // 부모
        labelTemp = transTemp.gameObject.GetComponent<UILabel>();
        labelTemp.depth = 3;                                   // 깊이
        labelTemp.pivot = UIWidget.Pivot.Right;
        // Only the label attributes for entry 8500 are set here; OnBlackOutEnd fills in the
        // formatted text.
        ManageScript.setLabelfromTableAttribute(8500, labelTemp);
        labelTemp.alignment = NGUIText.Alignment.Right;
        labelBottomRight = labelTemp;
        ManageScript.setLocalPositionXY(transTemp, 0.841f, -0.813f);
        ManageScript.setLocalScaleXY(transTemp, 0.481f, 0.117f);

        // Puzzle Back
        transTemp = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        transTemp.name = "Puzzle";
        transTemp.parent = gameObj.transform;                                                              // 부모
        // The puzzle atlas is chosen once, from the group stored in nLastGroup at build time.
        designData.stDesignCollection designCollectionTemp = ManageScript.getDesignCollection(nLastGroup);
        spriteTemp = transTemp.gameObject.GetComponent<UISprite>();
        spriteTemp.atlas = (AssetBundleManager.Instance.GetAssetBundle("imagePuzzle/", designCollectionTemp.m_puzzleAtlas) as GameObject).GetComponent<UIAtlas>();
        spriteTemp.spriteName = string.Format("{0}_all_stage", nLastGroup);
        spriteTemp.type = UISprite.Type.Simple;
        spriteTemp.depth = 3;
        spriteTemp.pivot = UIWidget.Pivot.Center;
        // Hidden at start; OnChange reveals it.
        spriteTemp.alpha = 0.0f;
        spritePuzzle = spriteTemp;
        ManageScript.setLocalPositionXY(transTemp, 0.498f, -0.3935f);       
        spriteTemp.SetDimensions(470, 470);

        gameObj.transform.localScale = new Vector3(1, 1, 1);

        Transform transInformation;

        transInformation = gameObj.transform;
        gameObj = new GameObject("Reward");
        gameObj.transform.parent = transInformation;
        // A child panel with 20-unit soft edges clips the reward images to about 0.698 of the
        // width and 0.4736 of the height.
        panel = gameObj.AddComponent<UIPanel>();
        panel.depth = 1;
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.clipOffset = new Vector2(0, -1 * MyScreen.height * 0.3886f / 2);
        panel.baseClipRegion = new Vector4(0f, MyScreen.height / 2f - MyScreen.height * 0.200f, MyScreen.width * 0.698f, MyScreen.height * 0.4736f);
        panel.clipSoftness = new Vector2(20f, 20f);

        // Reward Back
        gameObjTemp = new GameObject();
        transTemp = gameObjTemp.transform;
        transTemp.localPosition = Vector3.zero;
        transTemp.name = "Reward Back";
        transTemp.parent = gameObj.transform;                                                              // 부모
        texture = transTemp.gameObject.AddComponent<UITexture>();
        texture.mainTexture = AssetBundleManager.Instance.GetAssetBundle("texture/collection/", "collection_popup_03") as Texture2D;
        texture.uvRect = new Rect(0, 0, 1.0f, 1.0f);
        texture.shader = Shader.Find("Unlit/Transparent Colored");
        texture.depth = 3;
        texture.pivot = UIWidget.Pivot.Center;
        texRewardBack = texture;
        ManageScript.setLocalPositionXY(transTemp, 0.498f, -0.3935f);
        ManageScript.setLocalScaleXY(transTemp, 0.653f, 0.436f);

        // Reward
        gameObjTemp = new GameObject();
        transTemp = gameObjTemp.transform;
        transTemp.localPosition = Vector3.zero;
        transTemp.name = "Reward";
        transTemp.parent = gameObj.transform;                                                              // 부모
        texture = transTemp.gameObject.AddComponent<UITexture>();
        // Uses the same naming as OnBlackOutEnd, so the first open shows the right character only
        // if it matches the starting group.
        texture.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + ManageScript.getDesignCollection_GroupToCharacter(nLastGroup)) as Texture2D;
        texture.uvRect = new Rect(0, 0, 1.0f, 1.0f);
        texture.shader = Shader.Find("Unlit/Transparent Colored");
        texture.depth = 4;
        texture.pivot = UIWidget.Pivot.Center;
        texReward = texture; 
        ManageScript.setLocalPositionXY(transTemp, 0.500f, -0.374f);
        texture.SetDimensions(694, 694);

        gameObj.transform.localScale = new Vector3(1, 1, 1);

        // Deactivated last, after every child is built, so the grid is the first view shown.
        formInformation.gameObject.SetActive(false);
    }

    /// <summary>
    /// Finish callback for the puzzle fade-out; hiding the object stops it from drawing or taking
    /// input once transparent.
    /// </summary>
    void endCloseAlphaImage()
    {
        spritePuzzle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Finish callback set on the reward backing's fade-out; it hides the character texture, while
    /// the backing stays active at alpha 0.
    /// </summary>
    void endCloseAlphaPuzzle()
    {
        texReward.gameObject.SetActive(false);
    }

    /// <summary>
    /// Cross-fades the detail view over 1 second and flips isClearImage. When it is false the
    /// puzzle fades in and the character and backing fade out; when true the reverse happens. All
    /// three objects are activated first so both sides can be seen during the fade.
    /// </summary>
    void OnChange()
    {
        ManageScript.instance.PlaySoundEffect(eSoundName.interface___pop_up_01);

        texReward.gameObject.SetActive(true);
        texRewardBack.gameObject.SetActive(true);
        spritePuzzle.gameObject.SetActive(true);

        // Tweens from an earlier tap are removed. The new ones start from fixed values, so a tap
        // in mid-fade makes the alphas jump to the start of the new direction.
        TweenAlpha tween = null;
        tween = texReward.gameObject.GetComponent<TweenAlpha>();
        if (null != tween)
        {
            Destroy(tween);
        }
        tween = texRewardBack.gameObject.GetComponent<TweenAlpha>();
        if (null != tween)
        {
            Destroy(tween);
        }
        tween = spritePuzzle.gameObject.GetComponent<TweenAlpha>();
        if (null != tween)
        {
            Destroy(tween);
        }

        tween = texReward.gameObject.AddComponent<TweenAlpha>();
        TweenAlpha tween1 = texRewardBack.gameObject.AddComponent<TweenAlpha>();
        TweenAlpha tween2 = spritePuzzle.gameObject.AddComponent<TweenAlpha>();

        // true means the puzzle is currently showing, so this branch brings the character image
        // back.
        if (isClearImage == true)
        {
            tween.from = 0.0f;
            tween.to = 1.0f;
            tween.duration = 1.0f;
            tween.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tween.style = UITweener.Style.Once;

            tween1.from = 0.0f;
            tween1.to = 1.0f;
            tween1.duration = 1.0f;
            tween1.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tween1.style = UITweener.Style.Once;

            tween2.from = 1.0f;
            tween2.to = 0.0f;
            tween2.duration = 1.0f;
            tween2.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tween2.style = UITweener.Style.Once;

            tween2.SetOnFinished(endCloseAlphaImage);
        }
        else
        {
            // false means the character image is showing, as set by OnBlackOutEnd, so the puzzle
            // fades in.
            tween2.from = 0.0f;
            tween2.to = 1.0f;
            tween2.duration = 1.0f;
            tween2.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tween2.style = UITweener.Style.Once;

            tween.from = 1.0f;
            tween.to = 0.0f;
            tween.duration = 1.0f;
            tween.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tween.style = UITweener.Style.Once;

            tween1.from = 1.0f;
            tween1.to = 0.0f;
            tween1.duration = 1.0f;
            tween1.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tween1.style = UITweener.Style.Once;

            // Only one finish callback per direction is set; it hides the object that faded out.
            tween1.SetOnFinished(endCloseAlphaPuzzle);
        }

        // Toggles the flag so the next tap goes the other way.
        isClearImage = isClearImage == true ? false : true;
    }

    /// <summary>
    /// true while the puzzle, not the character, is the visible image in the detail view;
    /// OnBlackOutEnd resets it to false.
    /// </summary>
    bool isClearImage = false;
    /// <summary>
    /// Gate for Update's scrolling; set only by Make().
    /// </summary>
    bool isInitialize = false;

    /// <summary>
    /// Build order matters: runBlackOut needs formBlackOut from MakeBlackOut, OnBlackOutEnd needs
    /// the button fields and both forms, and isInitialize must come last so Update scrolls only
    /// once formList exists.
    /// </summary>
    public void Make()
    {
        MakeBackground();
        MakeButton();
        MakeBlackOut();
        MakeList();
        MakeInformation();

        isInitialize = true;
    }

    /// <summary>
    /// Returns the grid to its top by zeroing the pixel offset of every anchor under formList,
    /// including badges and images, and clearing the stored scroll. Any inertia still in
    /// fSmoothMoveDistY keeps moving from the reset position.
    /// </summary>
    public void resetList()
    {
        MyDebug.Log("resetList()");

        if (null != formList)
        {
            foreach (UIAnchor anchor in formList.GetComponentsInChildren<UIAnchor>())
            {
                anchor.pixelOffset = new Vector2(0,0);
            }
            v2ListDist = Vector2.zero;
        }
    }

    /// <summary>
    /// Total vertical scroll applied to the grid's anchors since the last reset, kept between 0 and
    /// the maximum computed in smoothMoveList; x is never changed here.
    /// </summary>
    public Vector2 v2ListDist = Vector2.zero;
    /// <summary>
    /// Scroll distance still owed by inertia, consumed a fraction at a time by
    /// UpdateSmoothMoveList.
    /// </summary>
    float fSmoothMoveDistY = 0.0f;
    /// <summary>
    /// Tuning values: release speed is multiplied by the distance factor and capped at the maximum,
    /// and the accelerate factor sets how fast the owed distance is used up per second.
    /// </summary>
    public float fSmoothMoveFactorDistance = 15.0f;
    public float fSmoothMoveFactorAccelerate = 5.0f;
    public float fSmoothMoveFactorMax = 500.0f;
    /// <summary>
    /// Set when inertia is added on release and cleared once the owed distance falls below 0.5.
    /// </summary>
    bool isSmoothMoveList = false;

    /// <summary>
    /// Convenience overload that passes the vector's parts on; only y has any effect.
    /// </summary>
    public void smoothMoveList(Vector2 dist, bool isDown)
    {
        smoothMoveList(dist.x, dist.y, isDown);
    }

    /// <summary>
    /// Takes a drag step (isDown true) or a release (isDown false). A drag moves the grid directly
    /// by y within bounds; a release turns y into inertia that Update uses up over the next frames.
    /// </summary>
    public void smoothMoveList(float x, float y, bool isDown)
    {
        if (isDown == true)
        {
            Vector2 vDist = new Vector2(0, 0);
            if (null != formList)
            {
                vDist = v2ListDist;
                v2ListDist += new Vector2(0, y);
                // The upper bound is the grid's total height minus the visible 0.779. Rows = count
                // / 4 + 1 in integer steps, so 10 groups give 3 rows and 8 groups also give 3;
                // each row is getRelativeSize(0.206) + 0.013 of the height, matching MakeList's
                // spacing.
                v2ListDist.y = Mathf.Min(MyScreen.height * (ManageScript.getRelativeSize(0.206f) + 0.013f) * (ManageScript.MyInformation.design.m_lstDesignPuzzleGroup.Count / 4 + 1) - MyScreen.height * 0.779f, v2ListDist.y);
                // Max runs after Min, so when the grid is shorter than the view and the bound is
                // negative, the scroll is held at 0.
                v2ListDist.y = Mathf.Max(0, v2ListDist.y);

                // Only the clamped change is applied, so anchors never move past the bounds even
                // when y overshoots.
                vDist = v2ListDist - vDist;

                foreach (UIAnchor anchor in formList.GetComponentsInChildren<UIAnchor>())
                {
                    anchor.pixelOffset += vDist;
                }
            }
        }
        else
        {
            // A release with no vertical motion adds no inertia and does not set isSmoothMoveList.
            if (0 == y)
            {
                return;
            }
            // Inertia is y times 15, capped at 500 with y's sign. y = 20 adds 300; y = -50 gives
            // -750, which is over 500, so it adds -500. Repeated releases add up, and only each
            // single addition is capped.
            fSmoothMoveDistY += (fSmoothMoveFactorMax < Mathf.Abs(y * fSmoothMoveFactorDistance)) ? (((y / Mathf.Abs(y)) * fSmoothMoveFactorMax)) : (y * fSmoothMoveFactorDistance);
            isSmoothMoveList = true;
        }
    }

    /// <summary>
    /// Called each frame from Update after Make(); it moves the grid by a share of the owed
    /// inertia, clamped like a drag, and stops when little is left.
    /// </summary>
    void UpdateSmoothMoveList()
    {
        if (isSmoothMoveList == false)
        {
            return;
        }

        // Nothing is owed, so no work is done this frame.
        if (0 >= Mathf.Abs(fSmoothMoveDistY))
        {
            return;
        }

        // The step is a share of what remains, so motion slows as it runs out. With 300 owed,
        // smoothDeltaTime 0.016 and factor 5: 300 x 0.016 x 5 = 24 this frame, leaving 276.
        float fDist = fSmoothMoveDistY * Time.smoothDeltaTime * fSmoothMoveFactorAccelerate;
        // When less than 3 would remain after this step, the whole remainder is taken now, so the
        // tail does not drag on.
        if (3 > Mathf.Abs(fSmoothMoveDistY - fDist))
        {
            fDist = fSmoothMoveDistY;
        }
        Vector2 vDist = new Vector2(0, 0);
        if (null != formList)
        {
            vDist = v2ListDist;
            v2ListDist += new Vector2(0, fDist);
            // Same bounds as a drag. When the clamp stops the grid at an edge, the owed distance
            // is still reduced by the full step, so inertia runs out without moving anything.
            v2ListDist.y = Mathf.Min(MyScreen.height * (ManageScript.getRelativeSize(0.206f) + 0.013f) * (ManageScript.MyInformation.design.m_lstDesignPuzzleGroup.Count / 4 + 1) - MyScreen.height * 0.779f, v2ListDist.y);
            v2ListDist.y = Mathf.Max(0, v2ListDist.y);

            vDist = v2ListDist - vDist;

            foreach (UIAnchor anchor in formList.GetComponentsInChildren<UIAnchor>())
            {
                anchor.pixelOffset += vDist;
            }
        }

        // The owed amount drops by the requested step, not by the clamped movement.
        fSmoothMoveDistY -= fDist;
        // Under 0.5 left, inertia stops and the flag clears; after a full-remainder step this
        // always happens, since what is left is 0.
        if (0.5f > Mathf.Abs(fSmoothMoveDistY))
        {
            fSmoothMoveDistY = 0;
            isSmoothMoveList = false;
        }
    }
}
