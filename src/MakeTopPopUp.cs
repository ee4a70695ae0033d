/*
 * Builds one NGUI pop-up at a time under the shared ManageScript.instance.TopPopUpObject root and
 * later takes it down again. A caller calls initialize once with the two prefabs. Before each
 * build it sets popupType, scriptToInvoke, the handler names, the texts through the set* methods
 * and, for some layouts, popup_parameter, then calls makeTopPopUp. That method prepares the root,
 * lets the one layout method picked by popupType create the widgets and store the frame and
 * backdrop in the static formMainFrame and formBackground, and then attaches the open fade and
 * scale tweens to those two objects. OnClosePopUp runs the same tweens in reverse and hands over
 * to endScale, so the two static fields link the build, the open animation and the close.
 */
using UnityEngine;
using static designData;
using UnityEngine.UI;

/// <summary>
/// Builds one modal pop-up under ManageScript.instance.TopPopUpObject from the strings, handlers
/// and parameters set before makeTopPopUp runs. Every button first calls OnClosePopUp on this
/// component, and the handler the caller chose runs only after the close animation ends, in
/// endScale.
/// </summary>
public class MakeTopPopUp : MonoBehaviour
{
    /// <summary>
    /// popup_none and popup_ok_two_button have no case in makeTopPopUp, so they reach the default
    /// branch and only log a message.
    /// </summary>
    public enum ePopUpType
    {
        popup_none,
        /// <summary>
        /// popup and popup_renewal both reach makeRenewal, and popup_ok and popup_ok_renewal both
        /// reach makeOkRenewal, so within each pair the two values build exactly the same pop-up
        /// and callers can use either.
        /// </summary>
        popup,
        popup_renewal,
        popup_ok,
        popup_ok_renewal,
        popup_ok_cancel,
        /// <summary>
        /// The three input types share one layout: title, description, an outline box holding a
        /// UIInput, an OK button and an optional close button. They differ only in the UIInput
        /// character limit (24 for this type and the cheat-key type, 8 for the user-name type) and
        /// in the size of the description label.
        /// </summary>
        popup_ok_input,
        popup_ok_input_username,
        popup_ok_input_cheatkey,
        popup_ok_two_button,
        /// <summary>
        /// popup_ok_CharacterGacha needs popup_parameter with at least three elements. Each one is
        /// used as a format argument for a value label on one of the three buttons, so any object
        /// type works; string.Format turns each argument into text itself.
        /// </summary>
        popup_ok_CharacterGacha,
        popup_ok_cancle_view_item,
        popup_ok_rewarditem_view,
        /// <summary>
        /// popup_policy builds a scrolling text box with OK and cancel buttons below it;
        /// popup_policy_option builds the same box with the cancel button alone, moved to the
        /// centre.
        /// </summary>
        popup_policy,
        popup_policy_option,
        /// <summary>
        /// popup_ok_rewarditem_view_rank expects popup_parameter to hold boxed ints in the order
        /// rank, total, mode. Both the medal sprite and the tier label are derived from them.
        /// </summary>
        popup_ok_rewarditem_view_rank,
        /// <summary>
        /// popup_cancel_renewal looks like the OK notice, but its main button runs
        /// CancelmethodToInvoke and shows the cancel text rather than the OK text.
        /// </summary>
        popup_cancel_renewal,
        /// <summary>
        /// Used as the "not set" value. It is the field default, and makeTopPopUp returns at once
        /// while popupType still holds it.
        /// </summary>
        popup_type_size,
    }

    /// <summary>
    /// Left at popup_type_size, makeTopPopUp builds nothing, so the caller must pick a real type
    /// before calling it.
    /// </summary>
    public ePopUpType popupType = ePopUpType.popup_type_size;
    /// <summary>
    /// The target for every caller handler below. The handlers are invoked by name through
    /// MonoBehaviour.Invoke, so each string must name a method on this script.
    /// </summary>
    public MonoBehaviour scriptToInvoke;
    /// <summary>
    /// Handler name for the main confirm button in most layouts. In the layouts that set a
    /// build-time default, it is also the handler endScale falls back on. The gacha layout gives it
    /// to the middle button and to the invisible tap area as well. A null name means the button
    /// closes the pop-up without invoking anything, because endScale copies that null from the
    /// pressed button.
    /// </summary>
    public string OKmethodToInvoke;
    /// <summary>
    /// Despite the name, several layouts bind the quit (X) button to OK2, not only a second OK
    /// button.
    /// </summary>
    public string OK2methodToInvoke;
    /// <summary>
    /// Handler name for the third button in the item view and for the top button in the gacha
    /// layout; no other layout reads it.
    /// </summary>
    public string OK3methodToInvoke;
    /// <summary>
    /// Handler name for cancel actions. makeOkCancel, the three input layouts and the close buttons
    /// of the notice and gacha layouts test it against null and switch to this component's OnQuit
    /// when it is null. makePolicy and the main button of makeCancelRenewal take it as it is, so in
    /// those layouts a null name runs no handler at all.
    /// </summary>
    public string CancelmethodToInvoke;

    /// <summary>
    /// Static, so every instance shares the prefabs handed to the last initialize call.
    /// </summary>
    private static Transform _prefabNUGILabelObject = null;
    private static Transform _prefabNGUIObject = null;
    
    /// <summary>
    /// These start as empty strings because every layout reads .Length on the strings it uses
    /// without a null test. Passing null to a string setter makes the next build of a layout that
    /// reads that field throw NullReferenceException.
    /// </summary>
    private string popup_name_string = string.Empty;
    private string popup_description_string = string.Empty;
    private string popup_description2_string = string.Empty;
    private string popup_ok_string = string.Empty;
    private string popup_cancel_string = string.Empty;

    /// <summary>
    /// Each *_number is a language-table id. A value above 0 takes priority over the matching
    /// string, and the string is then passed to setLabelfromTable along with the id.
    /// </summary>
    private int popup_name_string_number = 0;
    private int popup_description_string_number = 0;
    private int popup_description2_string_number = 0;
    private int popup_ok_string_number = 0;
    private int popup_cancel_string_number = 0;

    /// <summary>
    /// When false, the layouts that check it stop before the close (X) button is created.
    /// </summary>
    private bool popup_quit_button = true;

    /// <summary>
    /// Each input layout replaces this with the UIInput it creates, and the other layouts leave it
    /// as it was. The reference is not cleared when the pop-up closes.
    /// </summary>
    public UIInput nguiInput = null;
    /// <summary>
    /// Kept in step with nguiInput by OnInputChange so a handler can read the typed text after the
    /// pop-up is gone.
    /// </summary>
    public string popup_input_string = string.Empty;

    /// <summary>
    /// Its layout depends on popupType. The item views read [0] as a sprite name and [1], [2] as
    /// bundle path and asset name, all cast to string. The rank view unboxes three ints. The gacha
    /// view formats [0], [1] and [2] into button text.
    /// </summary>
    public object[] popup_parameter = null;
    

    /// <summary>
    /// Static and overwritten by every make* call, so only the most recently built pop-up is
    /// animated and closed.
    /// </summary>
    protected static Transform formBackground = null;
    /// <summary>
    /// The object the scale tweens act on: the frame sprite in most layouts, and a bare container
    /// in makePolicy. The open step collapses its scale and sets its UISprite alpha to 0, so
    /// whatever a layout stores here must carry a UISprite.
    /// </summary>
    protected static Transform formMainFrame = null;
    /// <summary>
    /// Set only by the gacha layout, to its invisible tap area. Unlike the frame fields it belongs
    /// to this instance. No other layout clears it, so after a later build of another type it can
    /// still refer to the gacha object, or to a destroyed one.
    /// </summary>
    public Transform formCheatKey = null;
    /// <summary>
    /// Set by the first OnClosePopUp, so later presses on this instance are ignored, and never
    /// reset.
    /// </summary>
    private bool isFirstCloseCheck = false;
    /// <summary>
    /// Default handler that endScale invokes when the last pressed control carries no handler of
    /// its own.
    /// </summary>
    public MonoBehaviour toppopup_scriptWithMethodToInvoke = null;
    public string toppopup_methodToInvoke = null;

    /// <summary>
    /// Static: one initialize call on any instance enables makeTopPopUp for all instances.
    /// </summary>
    static bool bInitializeFlag = false;
    /// <summary>
    /// ParentObj is not used here. Only the two prefabs are stored.
    /// </summary>
    public void initialize(Transform ParentObj, Transform PrefabNGUIObj, Transform PrefabNGUILabelObj)
    {
        // Only the two prefab references and the flag change here. Because the fields are static,
        // calling again on any instance swaps the prefabs for every later build by every instance.
        _prefabNGUIObject = PrefabNGUIObj;
        _prefabNUGILabelObject = PrefabNGUILabelObj;
        // The flag is raised even when either prefab is null. A null prefab only shows up when a
        // layout passes it to Instantiate, which then throws.
        bInitializeFlag = true;
    }

    /// <summary>
    /// Adds a UISprite and a UIPanel to the shared pop-up root. AddComponent runs on every build,
    /// so reusing one root object across builds would stack further components on it.
    /// </summary>
    private void initParentObj()
    {
        // Reparents the shared root under the scene's parent object. makeTopPopUp calls this
        // before its switch, so the root is already in place when each layout parents its first
        // object to it.
        ManageScript.instance.TopPopUpObject.transform.parent = ManageScene.m_Instance.m_ParentObject.transform;
        // The root gets its own UISprite with depth 15, the same depth the layouts give their
        // black backdrops.
        UISprite sprite = ManageScript.instance.TopPopUpObject.AddComponent<UISprite>();
        sprite.depth = 15;
        sprite.type = UISprite.Type.Simple;
        sprite.pivot = UIWidget.Pivot.Center;
        // The root gets the same 0.5, -0.5 placement and 1 × 1 scale that each layout later gives
        // its own position object underneath it.
        ManageScript.setLocalPositionXY(ManageScript.instance.TopPopUpObject.transform, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(ManageScript.instance.TopPopUpObject.transform, 1.0f, 1.0f);


        UIPanel panel = ManageScript.instance.TopPopUpObject.AddComponent<UIPanel>();
        // Panel depth 6000 is meant to draw the pop-up above panels with a lower depth. The policy
        // text panel uses 6002 so it draws above this one.
        panel.depth = 6000;
    }



    /// <summary>
    /// Entry point. The order of steps matters: the layout must exist and set formMainFrame and
    /// formBackground before the open animation is attached to them.
    /// </summary>
    protected void makeTopPopUp()
    {
        // The log line is written before any guard, so the log also records calls that go on to
        // return early without building anything.
        MyDebug.Log("MakeTopPopUp.makeTopPopUp");

        // Returns quietly before initialize has supplied the prefabs, since every layout
        // instantiates them.
        if ( bInitializeFlag == false)
        {
            MyDebug.Log("makeTopTopPopUp initailize failed ");
            return;
        }

        if (popupType == ePopUpType.popup_type_size)
            return;

        // Returns without building anything when no root object exists.
        if ( null == ManageScript.instance.TopPopUpObject )
            return;

        // Runs only after all three guards have passed, so a rejected call leaves the root and its
        // components untouched.
        initParentObj();

        // Each layout must store both formMainFrame and formBackground. Everything after the
        // switch reads them through the static fields without a null test, so a case that skipped
        // either would animate objects left over from an earlier build.
        switch(popupType)
        {
            case ePopUpType.popup:
            case ePopUpType.popup_renewal:
                makeRenewal();                
                break;

            case ePopUpType.popup_ok:
            case ePopUpType.popup_ok_renewal:
                makeOkRenewal();
                break;

            // makeOkCancel never reads popup_quit_button, so setQuitButton has no effect on this
            // type; the cancel button is its only alternative to OK.
            case ePopUpType.popup_ok_cancel:
                makeOkCancel();
                break;

            case ePopUpType.popup_ok_input:
                makeOkInput();
                break;

            case ePopUpType.popup_ok_input_username:
                makeOkInputUserName();
                break;

            case ePopUpType.popup_ok_input_cheatkey:
                makeOkInputCheatKey();
                break;

            case ePopUpType.popup_ok_CharacterGacha:
                makeOkCharacterGacha();
                break;

            case ePopUpType.popup_ok_cancle_view_item:
                makeOkCancleViewItem();
                break;

            case ePopUpType.popup_ok_rewarditem_view:
                makeOkRewardItemView();
                break;
                
            case ePopUpType.popup_policy:
                makePolicy(false);
                break;

            case ePopUpType.popup_policy_option:
                makePolicy(true);
                break;

            case ePopUpType.popup_ok_rewarditem_view_rank:
                makeOkRewardItemViewRank();
                break;

            case ePopUpType.popup_cancel_renewal:
                makeCancelRenewal();
                break;

            default:
                MyDebug.Log("makeTopPopUp() failed, invalid popup type ");
                break;
                
        }

        // Policy layouts skip the screen correction applied to every other type. Their frame is a
        // bare container at the root rather than a sized frame sprite.
        if (popupType != ePopUpType.popup_policy && popupType != ePopUpType.popup_policy_option)
        {
            // poppScreenCorrect receives the frame after the layout has positioned and scaled it
            // and before the scale is overwritten just below, so it works from the layout's final
            // size.
            ManageScript.poppScreenCorrect(formMainFrame.transform);
        }        

        // a trick make scale effect
        formMainFrame.transform.localScale = new Vector3(1E-05f, 1E-05f, 1E-05f);
        // Starts fully transparent. With the tiny scale above, nothing shows during
        // PopUpOpenFirstDelay before the tweens begin.
        formMainFrame.gameObject.GetComponent<UISprite>().alpha = 0.0f;
        // GetComponent<UISprite> must find a sprite on both stored objects. In makePolicy,
        // formBackground is the position object, which is made from the same NGUI prefab as the
        // sprites and so carries one.
        formBackground.gameObject.GetComponent<UISprite>().alpha = 0.0f;
        TweenAlpha tweenAlpha = null;
        TweenScale tweenScale = null;

        // Any earlier tween is removed so exactly one TweenScale remains. OnClosePopUp later
        // fetches that same component with GetComponent and runs it in reverse.
        tweenScale = formMainFrame.gameObject.GetComponent<TweenScale>();
        if (null != tweenScale)
            Destroy(tweenScale);

        // from is PopUpCloseScale, not the 1E-05 written above. Once the delay ends, the tween
        // starts at the close scale and grows to the open scale. OnClosePopUp later swaps these
        // two ends on this same component instead of adding a new one.
        tweenScale = formMainFrame.gameObject.AddComponent<TweenScale>();
        tweenScale.from = ManageScript.PopUpCloseScale;
        tweenScale.to = ManageScript.PopUpOpenScale;
        // Durations, curves and delays all come from ManageScript statics, so every pop-up type
        // shares one timing, and changing a value there changes all of them at once.
        tweenScale.duration = ManageScript.PopUpOpenScaleDuration;
        tweenScale.animationCurve = ManageScript.PopUpOpenScaleCurve;
        // Once plays the tween a single time and stops. OnClosePopUp reuses the finished component
        // by resetting it and enabling it again.
        tweenScale.style = UITweener.Style.Once;
        // The frame scale, the frame fade and the backdrop fade all use PopUpOpenFirstDelay, so
        // all three start on the same frame.
        tweenScale.delay = ManageScript.PopUpOpenFirstDelay;

        tweenAlpha = formMainFrame.gameObject.GetComponent<TweenAlpha>();
        if (null != tweenAlpha)
            Destroy(tweenAlpha);

        // The frame fades from PopUpCloseAlpha to PopUpOpenAlpha. OnClosePopUp looks this
        // TweenAlpha up again by type and swaps the two ends for the close.
        tweenAlpha = formMainFrame.gameObject.AddComponent<TweenAlpha>();
        tweenAlpha.from = ManageScript.PopUpCloseAlpha;
        tweenAlpha.to = ManageScript.PopUpOpenAlpha;
        tweenAlpha.duration = ManageScript.PopUpOpenAlphaDuration;
        tweenAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
        tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.delay = ManageScript.PopUpOpenFirstDelay;

        // This also destroys the fixed 0.7 or 0.85 TweenAlpha the layout put on the background and
        // replaces it with the configured fade-in.
        tweenAlpha = formBackground.gameObject.GetComponent<TweenAlpha>();
        if (null != tweenAlpha)
            Destroy(tweenAlpha);

        // The backdrop has its own Back alpha settings, so its dimming is tuned separately from
        // the frame's fade. OnClosePopUp reverses it with the Back close values.
        tweenAlpha = formBackground.gameObject.AddComponent<TweenAlpha>();
        tweenAlpha.from = ManageScript.PopUpCloseBackAlpha;
        tweenAlpha.to = ManageScript.PopUpOpenBackAlpha;
        tweenAlpha.duration = ManageScript.PopUpOpenBackAlphaDuration;
        tweenAlpha.animationCurve = ManageScript.PopUpOpenBackAlphaCurve;
        tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.delay = ManageScript.PopUpOpenFirstDelay;
        // 사운드
        ManageScript.instance.PlaySoundEffect(eSoundName.interface___pop_up_01);



    }

    // 확인 취소버튼 짜리 아이템 뷰
    private void makeOkCancleViewItem()
    {

        // Working references reused from widget to widget. Each is assigned before it is read, so
        // the null starting values are never used.
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objOkButton = null;
        Transform _objCancelButton = null;
        Transform _objSprite = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;



        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        // Object names go through string.Format with a literal that has no format items, which
        // returns the literal unchanged.
        _objPosition.name = string.Format("position");
        // The position object is the parent of the backdrop and the frame. The whole layout
        // therefore hangs under the shared root through it and is destroyed along with the root.
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);


        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -70), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -70.0f);
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        // The (GameObject) cast throws InvalidCastException if the bundle call returns another
        // kind of object, and a null result makes the chained GetComponent throw. Every sprite in
        // this method repeats the same lookup.
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        // Depths run from the backdrop at 15 and the frame at 16, through the title and buttons at
        // 17 and the card, description and button labels at 18, to the item icon at 19. Inside one
        // panel, NGUI draws a higher depth over a lower one.
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        // TopLeft pivot placed at (-0.1, 0.1) with scale 1.2 makes the black backdrop span -0.1 to
        // 1.1 on each axis. That overhangs each screen edge by 0.1, so no gap shows at the
        // borders.
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        // Any TweenColor from the prefab is removed so it cannot override the black colour set
        // next.
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        // Holds alpha at 0.7 until makeTopPopUp replaces this tween with the fade-in.
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);



        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        // This frame is formMainFrame, so the open and close scale tweens shrink and grow it
        // together with every widget parented to it below. The backdrop is its sibling and only
        // fades.
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The widgets below use the same screen-fraction numbers. For example, the title at y
        // -0.3345 sits 0.121 above this frame's centre at -0.4555.
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.4555f);
        ManageScript.setLocalScaleXY(_objFrame, 0.638f, 0.425f);


        // 메인 프레임 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        // The label prefab must carry a UILabel. If GetComponent returns null, the pivot
        // assignment on the next line throws.
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        // Title: the table id wins when positive; otherwise the raw string is used; if both are
        // empty the label keeps whatever text the prefab has.
        if (0 < popup_name_string_number)
        {
            // With an id and a non-empty string both set, the string goes to setLabelfromTable as
            // a third argument. With the id alone, the two-argument overload is called; for
            // example, id 6001 with no string calls setLabelfromTable(6001, label).
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            // Without an id, a non-empty string is written straight to the label and the language
            // table is not consulted.
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }

        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.3345f);
        ManageScript.setLocalScaleXY(_objLabel, 0.563f, 0.054f);


        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("popup bg");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -80.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.type = UISprite.Type.Simple;
        // The card is depth 18 here, one above the 17 the reward and rank views give it. In this
        // layout it therefore shares depth 18 with the description label.
        _nguiSprite.depth = 18;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objPopupBack, 0.5f, -0.4725f);
        ManageScript.setLocalScaleXY(_objPopupBack, 0.397f, 0.165f);
        
        
        // item icon
        Transform _objItemIcon = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80.0f), Quaternion.identity) as Transform;
        _objItemIcon.name = string.Format("popup ItemIcon");
        _objItemIcon.parent = _objFrame;
        _objItemIcon.localPosition = new Vector3(0.0f, 0.0f, -80.0f);
        _nguiSprite = _objItemIcon.gameObject.GetComponent<UISprite>();
        // A custom atlas is used only when both bundle path [1] and asset name [2] are non-empty;
        // otherwise the default UI atlas is used. Casting a non-string element throws.
        if (false == string.IsNullOrEmpty((string)popup_parameter[1])
            && false == string.IsNullOrEmpty((string)popup_parameter[2]))
        {
            // The bundle path and asset name come from popup_parameter[1] and [2]. Every other
            // sprite in this layout uses the fixed UI atlas.
            _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle((string)popup_parameter[1],
                (string)popup_parameter[2])).GetComponent<UIAtlas>();            
        }
        else
        {
            _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        }
        // The sprite name [0] is passed through string.Format, so braces in it are treated as
        // format items.
        _nguiSprite.spriteName = string.Format((string)popup_parameter[0]);
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 19;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The icon centre is 0.015 below the card centre (-0.4875 against -0.4725), and its width
        // is about half the card's (0.2 of 0.397).
        ManageScript.setLocalPositionXY(_objItemIcon, 0.5f, -0.4875f);
        ManageScript.setLocalScaleXY(_objItemIcon, 0.2f, 0.133f);


        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("item Desc Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        // Description falls back to table entry 6001 when neither an id nor a string is given.
        if (0 < popup_description_string_number)
        {
            if (0 < popup_description_string.Length)
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
            else
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_description_string.Length)
                _nguiLabel.text = popup_description_string;
            else
                ManageScript.setLabelfromTable(6001, _nguiLabel);
        }

        // The description sits at y -0.6325, 0.16 below the card centre, between the card and the
        // buttons at -0.7685.
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.6325f);
        ManageScript.setLocalScaleXY(_objLabel, 0.606f, 0.117f);


        // 확인 버튼        
        _objOkButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objOkButton.name = string.Format("Ok button");
        _objOkButton.parent = _objFrame;
        _objOkButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiSprite = _objOkButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_01_5";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;

        // InvokeUI calls this component's OnClosePopUp by name and keeps the caller's target and
        // handler name in its toppopup fields. endScale reads those fields back from the last
        // pressed InvokeUI.
        _scriptInvokeUi = _objOkButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;
        // Default handler if endScale finds no last-pressed control.
        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        toppopup_methodToInvoke = OKmethodToInvoke;

        // A fresh TweenScale is added to the button and handed to InvokeUI as nguiScaleButton;
        // none of its settings are changed here.
        _nguiTweenScale = _objOkButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;
        // OK at x 0.344 and the second button at 0.656 mirror each other about 0.5. Both are 0.297
        // wide, which leaves a gap of 0.656 − 0.344 − 0.297 = 0.015 between them.
        ManageScript.setLocalPositionXY(_objOkButton, 0.344f, -0.7685f);
        ManageScript.setLocalScaleXY(_objOkButton, 0.297f, 0.078f);


        // 확인 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        // The label is parented to the button, so the button's scale, including what its
        // TweenScale does, also applies to the label.
        _objLabel.parent = _objOkButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;


        // Shared by every table lookup below (6139, 6341, 6140, 6097); each TryGetValue overwrites
        // it.
        designData.stDesignLanguage iitem = null;
        // If entry 6139 is missing, the method returns here. The remaining buttons are never
        // created, but makeTopPopUp still animates the partly built pop-up.
        if( false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6139, out iitem))
        {
            return;
        }
        // string.Format is called with no arguments, so the text of entry 6139 must hold no format
        // items or braces; a {0} in it would throw FormatException.
        ManageScript.setLabelfromTable(6139, _nguiLabel, string.Format(iitem.getString() + string.Empty));
        
        // The label is shifted 0.13 to the right of the button centre to leave room for the icon
        // placed on the button's left side.
        ManageScript.setLocalPositionXY(_objLabel, _objOkButton, 0.13f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOkButton, 1.0f, 1.0f);


        // item icon
        _objSprite = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objSprite.name = string.Format("item icon in Button");
        _objSprite.parent = _objFrame;
        _nguiSprite = _objSprite.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        // The tower, multi and multi_ai stage types show ap_icon; every other stage type shows
        // medal_icon. The label further down follows the same split.
        if (ManageScript.MyInformation.typeStage == eStageType.tower)
        {
            _nguiSprite.spriteName = "ap_icon";
        }
        else if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
        {
            _nguiSprite.spriteName = "ap_icon";
        }
        else
        {
            _nguiSprite.spriteName = "medal_icon";
        }
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 18;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The icon at x 0.2725 is 0.0715 left of the OK button's centre at 0.344, inside the
        // button's 0.297 width, and about 0.002 higher than the button.
        ManageScript.setLocalPositionXY(_objSprite, 0.2725f, -0.7665f);
        // Height is multiplied by width over height so the icon comes out square in normalised
        // coordinates. Example: 720 wide by 1280 high gives 0.078 × 720 / 1280 ≈ 0.0439.
        ManageScript.setLocalScaleXY(_objSprite, 0.078f, 0.078f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);



        // 확인 버튼 item label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("item label in Button");
        // Parented to the icon, so the amount label is positioned against the icon while its size
        // is taken against the OK button further down.
        _objLabel.parent = _objSprite;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);


        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        // A Left pivot puts the anchor point at the text's left end, so the amount extends to the
        // right, away from the icon.
        _nguiLabel.pivot = UIWidget.Pivot.Left;
        _nguiLabel.depth = 18;

        // A missing entry 6341 ends the build here, so the second and third buttons and the close
        // button are never created.
        if (ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6341, out iitem) == false)
            return;

        if (ManageScript.MyInformation.typeStage == eStageType.tower)
        {            
            // string.Format puts the value into the format item of entry 6341. If that text has no
            // {0}, the value is dropped without an error.
            ManageScript.setLabelfromTable(6341, _nguiLabel, string.Format(iitem.getString(), ManageScript.MyInformation.retryTowerAp));
        }
        else if (ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
        {            
            // Multi stages share ap_icon with tower but show apSingle as the amount.
            ManageScript.setLabelfromTable(6341, _nguiLabel, string.Format(iitem.getString(), ManageScript.MyInformation.apSingle));
        }
        else
        {
            // For other stage types the price comes from the RETRY_SINGLE_MEDAL_PRICE config
            // entry. A missing entry ends the build, and Convert.ToInt32 throws if the value is
            // not an integer.
            designData.stDesignGameConfig ds = null;
            if (ManageScript.MyInformation.design.m_dicDesignGameConfig.TryGetValue("RETRY_SINGLE_MEDAL_PRICE", out ds) == false)
                return;

            // Convert.ToInt32 of a null config string returns 0, so a null value shows an amount
            // of 0 rather than throwing.
            ManageScript.setLabelfromTable(6341, _nguiLabel, string.Format(iitem.getString(), System.Convert.ToInt32(ds.m_strConfigValue)));
        }
        // Position is taken against the icon (0.3 across, 0.03 up) and size against the OK button
        // (0.2 of its width, 0.9 of its height).
        ManageScript.setLocalPositionXY(_objLabel, _objSprite, 0.3f, 0.03f);
        ManageScript.setLocalScaleXY(_objLabel, _objOkButton, 0.2f, 0.9f);


        /******************************************************************************************/
        /*                                     캔슬 버튼 부분                                       */
        /******************************************************************************************/

        // 캔슬 버튼        
        _objCancelButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objCancelButton.name = string.Format("Ok button2");
        _objCancelButton.parent = _objFrame;
        _objCancelButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        // Second button: OK2methodToInvoke, labelled from entry 6140.
        _scriptInvokeUi = _objCancelButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OK2methodToInvoke;

        _nguiTweenScale = _objCancelButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objCancelButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        // button_02_5 gives the second and third buttons a different look from the OK button's
        // button_01_5.
        _nguiSprite.spriteName = "button_02_5";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objCancelButton, 0.656f, -0.7685f);
        ManageScript.setLocalScaleXY(_objCancelButton, 0.297f, 0.078f);


        // 캔슬 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objCancelButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        // A missing 6140 entry stops the build here. The second button then exists with its label
        // unset, and neither the third button nor the close button is created.
        if ( false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6140, out iitem))
        {
            return;
        }
        // This is the same argument-less string.Format as for 6139, so the text of entry 6140 must
        // hold no format items either.
        ManageScript.setLabelfromTable(6140, _nguiLabel, string.Format(iitem.getString() + string.Empty));

        // Unlike the OK label, this one is centred on its button at offset 0, 0, because this
        // button has no icon.
        ManageScript.setLocalPositionXY(_objLabel, _objCancelButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objCancelButton, 1.0f, 1.0f);


        /******************************************************************************************/
        /*                                     캔슬2 버튼 부분                                       */
        /******************************************************************************************/

        // 캔슬 버튼        
        _objCancelButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objCancelButton.name = string.Format("Ok button3");
        _objCancelButton.parent = _objFrame;
        _objCancelButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        // Third button, placed below the other two: OK3methodToInvoke, labelled from entry 6097.
        _scriptInvokeUi = _objCancelButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OK3methodToInvoke;

        _nguiTweenScale = _objCancelButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objCancelButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_02_5";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The third button is centred at x 0.5, exactly 0.1 below the pair above (-0.8685 against
        // -0.7685), with the same 0.297 × 0.078 size.
        ManageScript.setLocalPositionXY(_objCancelButton, 0.5f, -0.8685f);
        ManageScript.setLocalScaleXY(_objCancelButton, 0.297f, 0.078f);


        // 캔슬 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objCancelButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        // The last table lookup. If 6097 is missing, only the close button is lost, and the third
        // button keeps an unset label.
        if (false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6097, out iitem))
        {
            return;
        }
        ManageScript.setLabelfromTable(6097, _nguiLabel, string.Format(iitem.getString() + string.Empty));

        ManageScript.setLocalPositionXY(_objLabel, _objCancelButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objCancelButton, 1.0f, 1.0f);


        /******************************************************************************************/
        /*                                     퀴트 버튼 부분                                       */
        /******************************************************************************************/

        // 퀴트 버튼        
        Transform _objQuitButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objQuitButton.name = string.Format("quit button");
        _objQuitButton.parent = _objFrame;
        _objQuitButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        // The close button runs OK2methodToInvoke, the same handler as the second button.
        _scriptInvokeUi = _objQuitButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OK2methodToInvoke;

        _nguiTweenScale = _objQuitButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objQuitButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "CLOSE_BUTTON_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The close button sits at 0.797, -0.2995, the same spot the reward and rank views use for
        // the same 0.638 × 0.425 frame. A change to that frame size means moving the close button
        // in all three layouts.
        ManageScript.setLocalPositionXY(_objQuitButton, 0.797f, -0.2995f);
        // 0.1 × 0.067 here and in the reward and rank views; the 0.5 × 0.3 frames use 0.094 ×
        // 0.063, and the gacha layout uses a square based on 0.094.
        ManageScript.setLocalScaleXY(_objQuitButton, 0.1f, 0.067f);


    }

    /// <summary>
    /// Reward view: item icon with a spinning glow, one OK button calling OKmethodToInvoke, and a
    /// close button calling OK2methodToInvoke. popup_quit_button is not checked, so the close
    /// button is always created.
    /// </summary>
    private void makeOkRewardItemView()
    {

        // The position, backdrop, frame, title and card steps match makeOkCancleViewItem. This
        // layout differs in the card depth (17), the rotating glow behind the icon and a single
        // centred OK button.
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objOkButton = null;
        Transform _objQuitButton = null;
        Transform _objSprite = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;
        TweenRotation _nguiTweenRotion = null;

        designData.stDesignLanguage iitem = null;
        iitem = new stDesignLanguage();
        iitem.m_nId = 0;

        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);


        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -70), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -70.0f);
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);



        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.4555f);
        ManageScript.setLocalScaleXY(_objFrame, 0.638f, 0.425f);


        // 메인 프레임 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }

        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.3345f);
        ManageScript.setLocalScaleXY(_objLabel, 0.563f, 0.054f);


        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("popup bg");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -80.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objPopupBack, 0.5f, -0.4725f);
        ManageScript.setLocalScaleXY(_objPopupBack, 0.397f, 0.165f);


        // item icon
        Transform _objItemIcon = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80.0f), Quaternion.identity) as Transform;
        _objItemIcon.name = string.Format("popup ItemIcon");
        _objItemIcon.parent = _objFrame;
        _objItemIcon.localPosition = new Vector3(0.0f, 0.0f, -80.0f);
        _nguiSprite = _objItemIcon.gameObject.GetComponent<UISprite>();


        // Same atlas rule as the item view: [1] and [2] must both be non-empty to load a custom
        // atlas.
        if (false == string.IsNullOrEmpty((string)popup_parameter[1])
            && false == string.IsNullOrEmpty((string)popup_parameter[2]))

        {
            _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle((string)popup_parameter[1],
                (string)popup_parameter[2])).GetComponent<UIAtlas>();
        }
        else
        {
            _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        }

        // popup_parameter[0] must be a string. The cast throws for other types, and a null element
        // makes string.Format throw ArgumentNullException.
        _nguiSprite.spriteName = string.Format((string)popup_parameter[0]);
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 19;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objItemIcon, 0.5f, -0.4875f);
        ManageScript.setLocalScaleXY(_objItemIcon, 0.2f, 0.133f);


        // item icon fx
        _objSprite = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        _objSprite.name = string.Format("getAdditionRewardItemIconBack");
        _objSprite.parent = _objFrame;

        // Only to, duration and style are set; from keeps whatever value the new component starts
        // with.
        _nguiTweenRotion = _objSprite.gameObject.AddComponent<TweenRotation>();
        // 10800 degrees over 60 seconds is 30 turns, or 180 degrees per second. Style.Loop
        // restarts it, so the glow turns for as long as the pop-up exists.
        _nguiTweenRotion.to = new Vector3(0.0f, 0.0f, 10800.0f);
        _nguiTweenRotion.duration = 60.0f;
        _nguiTweenRotion.style = UITweener.Style.Loop;

        _nguiSprite = _objSprite.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "reward_fx_ui";
        _nguiSprite.type = UISprite.Type.Simple;
        // Depth 18 puts the glow between the background card (17) and the icon (19), so it sits
        // behind the icon.
        _nguiSprite.depth = 18;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The glow is centred 0.05 above the icon and is 1.7 times its size, so it surrounds the
        // icon while the icon draws over it.
        ManageScript.setLocalPositionXY(_objSprite, _objItemIcon, 0.0f, 0.05f);
        ManageScript.setLocalScaleXY(_objSprite, _objItemIcon, 1.7f, 1.7f);

        

        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("item Desc Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        if (0 < popup_description_string_number)
        {
            if (0 < popup_description_string.Length)
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
            else
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_description_string.Length)
                _nguiLabel.text = popup_description_string;
            else
                ManageScript.setLabelfromTable(6001, _nguiLabel);
        }

        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.6325f);
        ManageScript.setLocalScaleXY(_objLabel, 0.606f, 0.117f);


        // 확인 버튼        
        _objOkButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objOkButton.name = string.Format("Ok button");
        _objOkButton.parent = _objFrame;
        _objOkButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objOkButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;
        // The default is the OK handler even though the close button below runs OK2. When endScale
        // finds no InvokeUI on the last input, OKmethodToInvoke runs.
        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        toppopup_methodToInvoke = OKmethodToInvoke;

        _nguiTweenScale = _objOkButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objOkButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // There is a single main button, so it is centred at x 0.5 with the same 0.297 × 0.078
        // size as the item view's buttons.
        ManageScript.setLocalPositionXY(_objOkButton, 0.5f, -0.7685f);
        ManageScript.setLocalScaleXY(_objOkButton, 0.297f, 0.078f);


        // 확인 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objOkButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        // OK label: id first, then string, then table entry 6001.
        if (0 < popup_ok_string_number)
        {
            if (0 < popup_ok_string.Length)
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel, popup_ok_string);
            else
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_ok_string.Length)
                _nguiLabel.text = popup_ok_string;
            else
            {
                ManageScript.setLabelfromTable(6001, _nguiLabel);
            }
        }
        iitem.m_nId = 0;
        ManageScript.setLocalPositionXY(_objLabel, _objOkButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOkButton, 1.0f, 1.0f);


        /******************************************************************************************/
        /*                                     퀴트 버튼 부분                                       */
        /******************************************************************************************/

        // 퀴트 버튼        
        _objQuitButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objQuitButton.name = string.Format("quit button");
        _objQuitButton.parent = _objFrame;
        _objQuitButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objQuitButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        // The close button runs OK2methodToInvoke with no OnQuit fallback. If OK2 is null,
        // endScale copies that null from the pressed button and the pop-up closes without a
        // handler.
        _scriptInvokeUi.toppopup_methodToInvoke = OK2methodToInvoke;

        _nguiTweenScale = _objQuitButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objQuitButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "CLOSE_BUTTON_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objQuitButton, 0.797f, -0.2995f);
        ManageScript.setLocalScaleXY(_objQuitButton, 0.1f, 0.067f);


    }

    // 약관 포맷, 확인버튼, isOption이 true면 취소 버튼
    private void makePolicy(bool isOption)
    {
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objButton = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;

        designData.stDesignLanguage iitem = null;
        iitem = new stDesignLanguage();
        iitem.m_nId = 0;

        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        // The anchor object itself becomes formBackground, so the open and close fades act on it,
        // not on the black backdrop child.
        formBackground = _objPosition;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);


        // A bare container parented straight to the root, so the scale tweens shrink the text and
        // buttons while the backdrop stays put.
        formMainFrame = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        formMainFrame.name = string.Format("mainFrame");
        formMainFrame.parent = ManageScript.instance.TopPopUpObject.transform;        
        // The position object and this container both take 0.5, -0.5 and unit scale, so children
        // of either are placed with the same numbers.
        ManageScript.setLocalPositionXY(formMainFrame, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(formMainFrame, 1.0f, 1.0f);


        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -60), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -60.0f);
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        // With a Center pivot at 0.5, -0.5 and scale 1.2, this backdrop spans 0.5 ± 0.6 on each
        // axis. That covers the same area the TopLeft backdrops elsewhere cover from their corner.
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        // This tween sits on the backdrop child, while formBackground here is the position object.
        // makeTopPopUp's replace step therefore acts on the parent and leaves this 0.85 tween in
        // place.
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        // Darker hold value, 0.85, than the 0.7 used by the other layouts.
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.85f;
        ManageScript.setLocalPositionXY(_objBack, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);


        /******************************************************************************************/
        /*                                      텍스트 부분                                         */
        /******************************************************************************************/

        // 메인 프레임 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        // The text label is a child of the container, so it shrinks and grows with the open and
        // close scale tweens.
        _objLabel.parent = formMainFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        // Top pivot with ResizeHeight lets the label grow downward to fit long text. The panel
        // below clips it to the original widget box.
        _nguiLabel.pivot = UIWidget.Pivot.Top;
        // Depth 20 for the text, and 25 and 26 for the buttons and their labels, all above the
        // backdrop's 15.
        _nguiLabel.depth = 20;
        // Left alignment with a Top pivot: each line starts at the box's left edge while the box
        // grows downward.
        _nguiLabel.alignment = NGUIText.Alignment.Left;
        _nguiLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }
        iitem.m_nId = 0;
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.45f);
        // The text box is 0.9 wide and 0.82 tall; both buttons sit further down, at y -0.9.
        ManageScript.setLocalScaleXY(_objLabel, 0.9f, 0.82f);

        // The clip region and collider take the widget size at this point, after the text is set
        // and the scale applied. Changing the order would size them to the wrong box.
        UIPanel panel = _objLabel.gameObject.AddComponent<UIPanel>();
        // UILabel derives from UIWidget, so this finds the label itself. Its width and height size
        // both the clip region and the collider.
        UIWidget widget = _objLabel.gameObject.GetComponent<UIWidget>();
        panel.depth = 6002;
        // SoftClip hides text outside baseClipRegion and fades it across the soft edge set below.
        panel.clipping = UIDrawCall.Clipping.SoftClip;        
        // x and y of 0 centre the clip region on the panel's own transform, which is the label.
        panel.baseClipRegion = new Vector4(0, 0, widget.width, widget.height);
        // A 20-unit soft edge on the vertical axis only fades the text where it is clipped at the
        // top and bottom.
        panel.clipSoftness = new Vector2(0, 20);
        // AddWidgetCollider gives the label a BoxCollider; its size is then set by hand a few
        // lines below.
        NGUITools.AddWidgetCollider(_objLabel.gameObject);
        BoxCollider collider = _objLabel.gameObject.GetComponent<BoxCollider>();        
        // Gives the drag area the widget's size so UIDragScrollView receives touches across the
        // whole text box.
        collider.size = new Vector3(widget.width, widget.height);

        UIScrollView scrollView = _objLabel.gameObject.AddComponent<UIScrollView>();
        scrollView.contentPivot = UIWidget.Pivot.Top;
        // Vertical movement only, so horizontal drags do not move the text.
        scrollView.movement = UIScrollView.Movement.Vertical;
        // UIDragScrollView passes drags on the label's collider to the scroll view on the same
        // object.
        _objLabel.gameObject.AddComponent<UIDragScrollView>();
        // Called after contentPivot and movement are set so the text starts at its top.
        scrollView.ResetPosition();





        // Only the non-option form gets an OK button; isOption is checked again below to place the
        // cancel button.
        if (false == isOption)
        {
            /******************************************************************************************/
            /*                                     확인 버튼 부분                                       */
            /******************************************************************************************/

            // 확인 버튼        
            _objButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
            _objButton.name = string.Format("Ok button");
            _objButton.parent = formMainFrame;
            _objButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

            _scriptInvokeUi = _objButton.gameObject.AddComponent<InvokeUI>();
            _scriptInvokeUi.scriptWithMethodToInvoke = this;
            _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
            // OK runs OKmethodToInvoke, but this layout never sets the default toppopup fields.
            // endScale therefore depends on the pressed button's InvokeUI, or on whatever default
            // an earlier build on this instance left.
            _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;

            _nguiTweenScale = _objButton.gameObject.AddComponent<TweenScale>();
            _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

            _nguiSprite = _objButton.gameObject.GetComponent<UISprite>();
            _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
            _nguiSprite.spriteName = "button_01";
            _nguiSprite.type = UISprite.Type.Simple;
            _nguiSprite.depth = 25;
            _nguiSprite.pivot = UIWidget.Pivot.Center;
            // OK at x 0.3 and cancel at 0.7 sit 0.2 either side of the centre. At 0.3 wide each,
            // they leave a 0.1 gap.
            ManageScript.setLocalPositionXY(_objButton, 0.3f, -0.9f);
            ManageScript.setLocalScaleXY(_objButton, 0.3f, 0.06f);


            // 확인 버튼 Label
            _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
            _objLabel.name = string.Format("Ok button Label");
            _objLabel.parent = _objButton;
            _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

            _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
            _nguiLabel.pivot = UIWidget.Pivot.Center;
            _nguiLabel.depth = 26;
            if (0 < popup_ok_string_number)
            {
                if (0 < popup_ok_string.Length)
                    ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel, popup_ok_string);
                else
                    ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel);
            }
            else
            {
                if (0 < popup_ok_string.Length)
                    _nguiLabel.text = popup_ok_string;
                else
                {
                    ManageScript.setLabelfromTable(6001, _nguiLabel);
                }
            }
            iitem.m_nId = 0;
            ManageScript.setLocalPositionXY(_objLabel, _objButton, 0.0f, 0.0f);
            ManageScript.setLocalScaleXY(_objLabel, _objButton, 1.0f, 1.0f);
        }




        /******************************************************************************************/
        /*                                     취소 버튼 부분                                       */
        /******************************************************************************************/

        // 취소 버튼        
        _objButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objButton.name = string.Format("Cancle button");
        _objButton.parent = formMainFrame;
        _objButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        // Cancel runs CancelmethodToInvoke as it is, with no OnQuit fallback, unlike makeOkCancel.
        // A null name closes the pop-up without a handler.
        _scriptInvokeUi.toppopup_methodToInvoke = CancelmethodToInvoke;

        _nguiTweenScale = _objButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_02";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 25;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // Cancel sits right of OK when both exist, and is centred when it is alone.
        if (false == isOption)
        {
            ManageScript.setLocalPositionXY(_objButton, 0.7f, -0.9f);
            ManageScript.setLocalScaleXY(_objButton, 0.3f, 0.06f);
        }
        else
        {
            ManageScript.setLocalPositionXY(_objButton, 0.5f, -0.9f);
            ManageScript.setLocalScaleXY(_objButton, 0.3f, 0.06f);
        }


        // 취소 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 26;
        if (0 < popup_cancel_string_number)
        {
            if (0 < popup_cancel_string.Length)
                ManageScript.setLabelfromTable(popup_cancel_string_number, _nguiLabel, popup_cancel_string);
            else
                ManageScript.setLabelfromTable(popup_cancel_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_cancel_string.Length)
                _nguiLabel.text = popup_cancel_string;
            else
            {
                // The cancel label falls back to entry 6853 here, unlike the 6002 used in
                // makeOkCancel.
                ManageScript.setLabelfromTable(6853, _nguiLabel);
            }
        }
        iitem.m_nId = 0;
        ManageScript.setLocalPositionXY(_objLabel, _objButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objButton, 1.0f, 1.0f);
    }

    /// <summary>
    /// Ranking result: a medal sprite and a tier label chosen from the rank, the total and
    /// the rank mode in popup_parameter. OK calls OKmethodToInvoke and the close button calls
    /// OK2methodToInvoke.
    /// </summary>
    private void makeOkRewardItemViewRank()
    {
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objOkButton = null;
        Transform _objQuitButton = null;
        Transform _objSprite = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;
        TweenRotation _nguiTweenRotion = null;

        designData.stDesignLanguage iitem = null;
        iitem = new stDesignLanguage();
        iitem.m_nId = 0;

        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);


        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -70), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -70.0f);
        // formBackground is this backdrop, as in the item views, so its 0.7 hold tween is
        // destroyed and replaced by makeTopPopUp's fade-in.
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);



        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        // formMainFrame is the 0.638 × 0.425 frame. The medal, glow, labels and both buttons are
        // its children and scale with it.
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.4555f);
        ManageScript.setLocalScaleXY(_objFrame, 0.638f, 0.425f);


        // 메인 프레임 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }

        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.3345f);
        ManageScript.setLocalScaleXY(_objLabel, 0.563f, 0.054f);


        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("popup bg");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -80.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objPopupBack, 0.5f, -0.4725f);
        ManageScript.setLocalScaleXY(_objPopupBack, 0.397f, 0.165f);


        // item icon
        Transform _objItemIcon = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80.0f), Quaternion.identity) as Transform;
        _objItemIcon.name = string.Format("popup ItemIcon");
        _objItemIcon.parent = _objFrame;
        _objItemIcon.localPosition = new Vector3(0.0f, 0.0f, -80.0f);
        _nguiSprite = _objItemIcon.gameObject.GetComponent<UISprite>();
        // The medal sprites come from the second UI atlas, not from popup_parameter as in the item
        // views.
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image")).GetComponent<UIAtlas>();

        // Direct unboxing: each element must be a boxed int exactly. A long or short in the array
        // throws InvalidCastException.
        int rank = (int)popup_parameter[0];
        int total = (int)popup_parameter[1];
        int rankMode = (int)popup_parameter[2];

        string _strBackImage = string.Empty;
        // Rank as a share of the total, rounded up to whole percent. Example: 5 of 200 gives 2.5 +
        // 0.5 = 3, so rankRatio = 0.03. total = 0 with rank > 0 gives infinity, which matches no threshold
        // below and falls to the last label.
        float rankRatio = Mathf.Round((float)rank / (float)total * 100.0f + 0.5f) / 100.0f;

        // When rankMode is not 2, rank 1 gets ranking_1, ranks 2 to 10 get ranking_2, and 0 or above 10
        // get ranking_3.
        if (2 != rankMode)
        {
            // A negative rank fails both tests and gets ranking_1. Examples: rank 7 gives
            // ranking_2 and rank 11 gives ranking_3.
            if (0 == rank || 10 < rank)
                _strBackImage = "ranking_3";
            else if (1 < rank)
                _strBackImage = "ranking_2";
            else
                _strBackImage = "ranking_1";
        }
        else
        {
            // When rankMode is 2 the tiers are narrower: rank 1 gets ranking_1, rank 2 gets ranking_2,
            // and 0 or 3 and above get ranking_3.
            if (0 == rank || 3 <= rank)
                _strBackImage = "ranking_3";
            else if (1 < rank)
                _strBackImage = "ranking_2";
            else
                _strBackImage = "ranking_1";
        }
        // For the same rank the two modes can differ: rank 7 gives ranking_2 when rankMode is not
        // 2, and ranking_3 when it is 2.
        _nguiSprite.spriteName = _strBackImage;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 19;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objItemIcon, 0.5f, -0.4875f);
        ManageScript.setLocalScaleXY(_objItemIcon, 0.2f, 0.133f);

        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("popup ItemLabel");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        // The label tier is chosen separately from the medal, so the two can disagree. With
        // rankMode not 2, rank 15 gets the ranking_3 medal but label 9802.
        if (2 != rankMode)
        {
            _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
            // Example with rankMode not 2: rank 250 of 2000 gives 12.5 + 0.5 = 13, so rankRatio is
            // 0.13. That fails the 0.1 test and passes the 0.3 test, giving entry 9805.
            _nguiLabel.depth = 20;
            // Mathf.Round sends exact halves to the even integer. Rank 500 of 1000 gives 50.5,
            // which rounds to 50, so rankRatio is 0.5 and passes the 0.5 test. Rank 250 of 1000
            // gives 25.5, which rounds to 26.
            _nguiLabel.pivot = UIWidget.Pivot.Center;

            // The first three tiers go by absolute rank (1, up to 10, up to 100); larger ranks go
            // by share: 3%, 10%, 30%, 50%, 70%, then everything else. A rank of 0 or below matches
            // rank <= 10 and gets 9801.
            if(1 == rank)
                ManageScript.setLabelfromTable(9800, _nguiLabel);
            else if (rank <= 10)
                ManageScript.setLabelfromTable(9801, _nguiLabel);
            else if (rank <= 100)
                ManageScript.setLabelfromTable(9802, _nguiLabel);
            else if(rankRatio <= 0.03f)
                ManageScript.setLabelfromTable(9803, _nguiLabel);
            else if (rankRatio <= 0.1f)
                ManageScript.setLabelfromTable(9804, _nguiLabel);
            else if (rankRatio <= 0.3f)
                ManageScript.setLabelfromTable(9805, _nguiLabel);
            else if (rankRatio <= 0.5f)
                ManageScript.setLabelfromTable(9806, _nguiLabel);
            else if (rankRatio <= 0.7f)
                ManageScript.setLabelfromTable(9807, _nguiLabel);
            else
                ManageScript.setLabelfromTable(9808, _nguiLabel);
        }
        else
        {
            _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
            // In mode 2 a rank of 0 passes rank <= 5 and gets 9904, while its medal above is
            // ranking_3.
            _nguiLabel.depth = 20;
            // Ranks 4 and 5 share 9904, 6 to 8 share 9905, 9 to 15 share 9906, and 16 to 30 share
            // 9907.
            _nguiLabel.pivot = UIWidget.Pivot.Center;

            // When rankMode is 2: ranks 1, 2 and 3 each get their own label; then bands up to 5, 8, 15
            // and 30; beyond that 70% or less versus the rest.
            if (1 == rank)
                ManageScript.setLabelfromTable(9901, _nguiLabel);
            else if (2 == rank)
                ManageScript.setLabelfromTable(9902, _nguiLabel);
            else if (3 == rank)
                ManageScript.setLabelfromTable(9903, _nguiLabel);
            else if (rank <= 5)
                ManageScript.setLabelfromTable(9904, _nguiLabel);
            else if (rank <= 8)
                ManageScript.setLabelfromTable(9905, _nguiLabel);
            else if (rank <= 15)
                ManageScript.setLabelfromTable(9906, _nguiLabel);
            else if (rank <= 30)
                ManageScript.setLabelfromTable(9907, _nguiLabel);
            else if (rankRatio <= 0.7f)
                ManageScript.setLabelfromTable(9908, _nguiLabel);
            else
                ManageScript.setLabelfromTable(9909, _nguiLabel);

        }

        // The tier label at y -0.5648 sits between the medal (-0.4875) and the description
        // (-0.6325).
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.5648f);
        ManageScript.setLocalScaleXY(_objLabel, 0.241f, 0.05f);

        // item icon fx
        _objSprite = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        _objSprite.name = string.Format("getAdditionRewardItemIconBack");
        _objSprite.parent = _objFrame;

        _nguiTweenRotion = _objSprite.gameObject.AddComponent<TweenRotation>();
        _nguiTweenRotion.to = new Vector3(0.0f, 0.0f, 10800.0f);
        _nguiTweenRotion.duration = 60.0f;
        _nguiTweenRotion.style = UITweener.Style.Loop;

        _nguiSprite = _objSprite.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "reward_fx_ui";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 18;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objSprite, _objItemIcon, 0.0f, 0.05f);
        ManageScript.setLocalScaleXY(_objSprite, _objItemIcon, 1.7f, 1.7f);

        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("item Desc Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        if (0 < popup_description_string_number)
        {
            if (0 < popup_description_string.Length)
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
            else
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_description_string.Length)
                _nguiLabel.text = popup_description_string;
            else
                ManageScript.setLabelfromTable(6001, _nguiLabel);
        }

        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.6325f);
        ManageScript.setLocalScaleXY(_objLabel, 0.606f, 0.117f);


        // 확인 버튼        
        _objOkButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objOkButton.name = string.Format("Ok button");
        _objOkButton.parent = _objFrame;
        _objOkButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objOkButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;
        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        toppopup_methodToInvoke = OKmethodToInvoke;

        _nguiTweenScale = _objOkButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objOkButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objOkButton, 0.5f, -0.7685f);
        ManageScript.setLocalScaleXY(_objOkButton, 0.297f, 0.078f);


        // 확인 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objOkButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        if (0 < popup_ok_string_number)
        {
            if (0 < popup_ok_string.Length)
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel, popup_ok_string);
            else
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_ok_string.Length)
                _nguiLabel.text = popup_ok_string;
            else
            {
                ManageScript.setLabelfromTable(6001, _nguiLabel);
            }
        }
        iitem.m_nId = 0;
        ManageScript.setLocalPositionXY(_objLabel, _objOkButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOkButton, 1.0f, 1.0f);


        /******************************************************************************************/
        /*                                     퀴트 버튼 부분                                       */
        /******************************************************************************************/

        // 퀴트 버튼        
        _objQuitButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objQuitButton.name = string.Format("quit button");
        _objQuitButton.parent = _objFrame;
        _objQuitButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objQuitButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        // As in the reward view, the close button runs OK2methodToInvoke with no OnQuit fallback.
        _scriptInvokeUi.toppopup_methodToInvoke = OK2methodToInvoke;

        _nguiTweenScale = _objQuitButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objQuitButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "CLOSE_BUTTON_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objQuitButton, 0.797f, -0.2995f);
        ManageScript.setLocalScaleXY(_objQuitButton, 0.1f, 0.067f);


    }

    /// <summary>
    /// Notice with title, text, one button and an optional close button. Both buttons call
    /// CancelmethodToInvoke.
    /// </summary>
    private void makeCancelRenewal()
    {
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objQuitButton = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;


        designData.stDesignLanguage iitem = null;
        iitem = new stDesignLanguage();
        iitem.m_nId = 0;

        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);


        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -200), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -200.0f);
        // formBackground is this backdrop. Its 0.7 TweenAlpha is destroyed and replaced when
        // makeTopPopUp continues after this method returns.
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);



        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -205), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -205.0f);
        // formMainFrame is this frame, and everything below, buttons included, is its child.
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // A smaller frame, 0.5 × 0.3 centred at y -0.4, shared with makeOkRenewal and
        // makeOkCancel.
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.4f);
        ManageScript.setLocalScaleXY(_objFrame, 0.5f, 0.3f);


        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("frameBack");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The card is positioned and sized against the frame through the two-transform overloads,
        // with offset 0, 0.015 and size 0.593 × 0.365.
        ManageScript.setLocalPositionXY(_objPopupBack, _objFrame, 0.0f, 0.015f);
        ManageScript.setLocalScaleXY(_objPopupBack, _objFrame, 0.593f, 0.365f);


        // 내용 Title Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }
        iitem.m_nId = 0;
        // The title at y -0.383 sits 0.017 above the frame centre at -0.4.
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.383f);
        ManageScript.setLocalScaleXY(_objLabel, 0.35f, 0.045f);


        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe description Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_description_string_number)
        {
            if (0 < popup_description_string.Length)
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
            else
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_description_string.Length)
                _nguiLabel.text = popup_description_string;
        }
        iitem.m_nId = 0;
        // There is no 6001 fallback for the description here: with neither id nor string, the
        // label keeps the prefab's text. Only the item, reward and rank views fall back to 6001
        // for the description.
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.497f);
        ManageScript.setLocalScaleXY(_objLabel, 0.45f, 0.14f);


        /******************************************************************************************/
        /*                                          버튼                                              */
        /******************************************************************************************/
       

        // yes 버튼        
        Transform _objYesButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objYesButton.name = string.Format("Ok button");
        _objYesButton.parent = _objFrame;
        _objYesButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        // The InvokeUI first runs OnClosePopUp on this component; the cancel handler runs only
        // later, from endScale.
        _scriptInvokeUi = _objYesButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        // The single button is wired to the cancel handler and uses the cancel strings, not the OK
        // ones.
        _scriptInvokeUi.toppopup_methodToInvoke = CancelmethodToInvoke;
        // The default handler is the cancel one as well, so CancelmethodToInvoke still runs when
        // endScale finds no InvokeUI on the last input.
        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        // With CancelmethodToInvoke null, this button carries no handler and, unlike the close
        // button below, has no OnQuit fallback, so pressing it only closes the pop-up.
        toppopup_methodToInvoke = CancelmethodToInvoke;

        _nguiTweenScale = _objYesButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objYesButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_02";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objYesButton, 0.5f, -0.6f);
        ManageScript.setLocalScaleXY(_objYesButton, 0.2f, 0.05f);


        // Yes 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objYesButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        if (0 < popup_cancel_string_number)
        {
            if (0 < popup_cancel_string.Length)
                ManageScript.setLabelfromTable(popup_cancel_string_number, _nguiLabel, popup_cancel_string);
            else
                ManageScript.setLabelfromTable(popup_cancel_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_cancel_string.Length)
                _nguiLabel.text = popup_cancel_string;
            else
            {
                // The cancel text falls back to 6001 here, while makeOkCancel uses 6002 and
                // makePolicy 6853 for their cancel labels.
                ManageScript.setLabelfromTable(6001, _nguiLabel);
            }
        }
        iitem.m_nId = 0;
        ManageScript.setLocalPositionXY(_objLabel, _objYesButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objYesButton, 1.0f, 1.0f);


        // With the quit button turned off, this button is the only way to close the pop-up.
        if ( false == popup_quit_button)
        {
            return;
        }
        /******************************************************************************************/
        /*                                     퀴트 버튼 부분                                       */
        /******************************************************************************************/

        // 퀴트 버튼        
        _objQuitButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objQuitButton.name = string.Format("quit button");
        _objQuitButton.parent = _objFrame;
        _objQuitButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objQuitButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        // With no cancel handler set, the close button runs this component's OnQuit after the
        // close animation, which destroys the pop-up root.
        if (null != CancelmethodToInvoke)
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
            _scriptInvokeUi.toppopup_methodToInvoke = CancelmethodToInvoke;
        }
        else
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = this;
            _scriptInvokeUi.toppopup_methodToInvoke = "OnQuit";
        }
        _nguiTweenScale = _objQuitButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objQuitButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "CLOSE_BUTTON_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The close spot 0.73, -0.369 and the size 0.094 × 0.063 match makeOkRenewal's; both sit
        // on the 0.5 × 0.3 frame.
        ManageScript.setLocalPositionXY(_objQuitButton, 0.73f, -0.369f);
        ManageScript.setLocalScaleXY(_objQuitButton, 0.094f, 0.063f);


    }

    /// <summary>
    /// Three-way purchase choice. Top button calls OK3methodToInvoke, middle calls
    /// OKmethodToInvoke, bottom calls OK2methodToInvoke, and the close button calls
    /// CancelmethodToInvoke or OnQuit.
    /// </summary>
    private void makeOkCharacterGacha()
    {
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objQuitButton = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;



        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);


        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -70), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -70.0f);
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);



        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The frame is 0.628 × 0.420 at y -0.455, close to the input layouts' 0.628 × 0.419 at
        // -0.4545.
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.455f);
        ManageScript.setLocalScaleXY(_objFrame, 0.628f, 0.420f);


        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("frameBack");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The card offset of -0.061 and size of 0.718 × 0.444 against the frame are the same
        // values makeRenewal uses.
        ManageScript.setLocalPositionXY(_objPopupBack, _objFrame, 0.0f, -0.061f);
        ManageScript.setLocalScaleXY(_objPopupBack, _objFrame, 0.718f, 0.444f);


        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.335f);
        ManageScript.setLocalScaleXY(_objLabel, 0.5f, 0.05f);


        /******************************************************************************************/
        /*                                     확인1 버튼 부분                                       */
        /******************************************************************************************/

        // 확인1 버튼        
        Transform _objOk1Button = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objOk1Button.name = string.Format("Ok button1");
        _objOk1Button.parent = _objFrame;
        _objOk1Button.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objOk1Button.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OK3methodToInvoke;
        // Default handler set from the top button, then overwritten by the middle button below.
        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        toppopup_methodToInvoke = OK3methodToInvoke;

        _nguiTweenScale = _objOk1Button.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objOk1Button.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The three main buttons stack at y -0.432, -0.537 and -0.641, about 0.105 apart, all
        // 0.363 × 0.077.
        ManageScript.setLocalPositionXY(_objOk1Button, 0.5f, -0.432f);
        ManageScript.setLocalScaleXY(_objOk1Button, 0.363f, 0.077f);


        // Ok button ok1 label
        _objLabel = Instantiate(_prefabNUGILabelObject, Vector3.zero, Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objOk1Button;

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        // Right pivot and Right alignment pin the text's right end at its anchor, 0.422 right of
        // the button centre, and the text is limited to one line.
        _nguiLabel.pivot = UIWidget.Pivot.Right;
        _nguiLabel.alignment = NGUIText.Alignment.Right;
        _nguiLabel.depth = 18;
        _nguiLabel.maxLineCount = 1;
        // The dictionary indexer throws KeyNotFoundException if entry 6813 is missing, unlike the
        // TryGetValue checks elsewhere.
        ManageScript.setLabelfromTable(6813, _nguiLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6813].getString());
        ManageScript.setLocalPositionXY(_objLabel, _objOk1Button, 0.422f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOk1Button, 0.437f, 0.757f);

        // ok button 1 icon
        Transform _objSprite = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objSprite.name = string.Format("Ok button1 icon");
        _objSprite.parent = _objOk1Button;
        _nguiSprite = _objSprite.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        // The medal icon sits on the left at -0.358 and the value label at -0.142, between the
        // icon and the right-aligned text.
        _nguiSprite.spriteName = "medal_icon";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objSprite, _objOk1Button, -0.358f, 0.0f);
        // Square icon: same height correction as the item view, with 0.075 as the base size.
        ManageScript.setLocalScaleXY(_objSprite, 0.075f, 0.075f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);


        // Ok button ok1 label2

        _objLabel = Instantiate(_prefabNUGILabelObject, Vector3.zero, Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label2");
        _objLabel.parent = _objOk1Button;

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.alignment = NGUIText.Alignment.Center;
        _nguiLabel.depth = 18;
        // Declared after the top button's first label has already read entry 6813 through the
        // indexer; it is reused for 6021 and 6022.
        designData.stDesignLanguage iitem = null;
        if (false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6021, out iitem))
        {
            // A missing 6021 ends the build before the middle and bottom buttons, the close button
            // and the tap area exist.
            return;
        }
        // The top button shows popup_parameter[2] formatted into entry 6021.
        ManageScript.setLabelfromTable(6021, _nguiLabel, string.Format(iitem.getString() , popup_parameter[2]));
        ManageScript.setLocalPositionXY(_objLabel, _objOk1Button, -0.142f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOk1Button, 0.25f, 0.757f);


        /******************************************************************************************/
        /*                                     확인2 버튼 부분                                       */
        /******************************************************************************************/

        // 확인2 버튼        
        _objOk1Button = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        // The middle button reuses the name "Ok button1" from the top button; only the handler
        // fields tell the two apart.
        _objOk1Button.name = string.Format("Ok button1");
        _objOk1Button.parent = _objFrame;
        _objOk1Button.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objOk1Button.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;
        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        toppopup_methodToInvoke = OKmethodToInvoke;

        _nguiTweenScale = _objOk1Button.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objOk1Button.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objOk1Button, 0.5f, -0.537f);
        ManageScript.setLocalScaleXY(_objOk1Button, 0.363f, 0.077f);


        // Ok button ok1 label
        _objLabel = Instantiate(_prefabNUGILabelObject, Vector3.zero, Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objOk1Button;

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Right;
        _nguiLabel.alignment = NGUIText.Alignment.Right;
        _nguiLabel.depth = 18;
        _nguiLabel.maxLineCount = 1;
        // Middle button label: the OK id or string if set; otherwise the description id or string;
        // otherwise entry 6001.
        if (0 < popup_ok_string_number)
        {
            if (0 < popup_ok_string.Length)
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel, popup_ok_string);
            else
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel);
        }
        else
        {
            // Example: with no OK id or string but a description id above 0, the middle label
            // comes from that description id, with popup_description_string passed along when it
            // is non-empty.
            if (0 < popup_ok_string.Length)
                _nguiLabel.text = popup_ok_string;
            else if (0 < popup_description_string_number)
            {
                if (0 < popup_description_string.Length)
                    ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
                else
                    ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
            }
            else
            {
                if (0 < popup_description_string.Length)
                    _nguiLabel.text = popup_description_string;
                else
                {
                    ManageScript.setLabelfromTable(6001, _nguiLabel);
                }
            }
        }
        ManageScript.setLocalPositionXY(_objLabel, _objOk1Button, 0.422f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOk1Button, 0.437f, 0.757f);

        // ok button 1 icon
        _objSprite = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objSprite.name = string.Format("Ok button1 icon");
        _objSprite.parent = _objOk1Button;
        _nguiSprite = _objSprite.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "medal_icon";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objSprite, _objOk1Button, -0.358f, 0.0f);
        ManageScript.setLocalScaleXY(_objSprite, 0.075f, 0.075f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);


        // Ok button ok1 label2

        _objLabel = Instantiate(_prefabNUGILabelObject, Vector3.zero, Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label2");
        _objLabel.parent = _objOk1Button;

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.alignment = NGUIText.Alignment.Center;
        _nguiLabel.depth = 18;

        // The middle value label reuses entry 6021 with popup_parameter[0], so the top and middle
        // values share one text pattern.
        if (false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6021, out iitem))
        {
            return;
        }
        // The middle button shows popup_parameter[0] through the same entry 6021.
        ManageScript.setLabelfromTable(6021, _nguiLabel, string.Format(iitem.getString(),popup_parameter[0]));
        ManageScript.setLocalPositionXY(_objLabel, _objOk1Button, -0.142f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOk1Button, 0.25f, 0.757f);


        /******************************************************************************************/
        /*                                     확인3 버튼 부분                                       */
        /******************************************************************************************/

        // 확인3 버튼        
        _objOk1Button = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        // The bottom button, named "Ok button2", runs OK2methodToInvoke and leaves the default
        // handler as the middle button set it.
        _objOk1Button.name = string.Format("Ok button2");
        _objOk1Button.parent = _objFrame;
        _objOk1Button.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objOk1Button.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OK2methodToInvoke;
        _nguiTweenScale = _objOk1Button.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objOk1Button.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        // button_02 with a gold icon sets the bottom choice apart from the two button_01 choices
        // with medal icons above.
        _nguiSprite.spriteName = "button_02";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objOk1Button, 0.5f, -0.641f);
        ManageScript.setLocalScaleXY(_objOk1Button, 0.363f, 0.077f);


        // Ok button ok1 label
        _objLabel = Instantiate(_prefabNUGILabelObject, Vector3.zero, Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objOk1Button;

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Right;
        // No alignment is set on this label, unlike the two right-aligned labels above, so it
        // keeps the prefab's alignment.
        _nguiLabel.depth = 18;
        _nguiLabel.maxLineCount = 1;
        // Bottom button label: the OK id or string if set; otherwise the second description;
        // otherwise 6001. When an OK id or string is set, it gives the middle and bottom buttons
        // the same label.
        if (0 < popup_ok_string_number)
        {
            if (0 < popup_ok_string.Length)
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel, popup_ok_string);
            else
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_ok_string.Length)
                _nguiLabel.text = popup_ok_string;
            else if (0 < popup_description2_string_number)
            {
                if (0 < popup_description2_string.Length)
                    ManageScript.setLabelfromTable(popup_description2_string_number, _nguiLabel, popup_description2_string);
                else
                    ManageScript.setLabelfromTable(popup_description2_string_number, _nguiLabel);
            }
            else
            {
                if (0 < popup_description2_string.Length)
                    _nguiLabel.text = popup_description2_string;
                else
                {
                    ManageScript.setLabelfromTable(6001, _nguiLabel);
                }
            }
        }
        ManageScript.setLocalPositionXY(_objLabel, _objOk1Button, 0.422f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOk1Button, 0.437f, 0.757f);

        // ok button 1 icon
        _objSprite = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objSprite.name = string.Format("Ok button1 icon");
        _objSprite.parent = _objOk1Button;
        _nguiSprite = _objSprite.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "gold_icon";
        // The gold icon uses Sliced where the medal icons use Simple.
        _nguiSprite.type = UISprite.Type.Sliced;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objSprite, _objOk1Button, -0.358f, 0.0f);
        ManageScript.setLocalScaleXY(_objSprite, 0.075f, 0.075f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);


        // Ok button ok1 label2

        _objLabel = Instantiate(_prefabNUGILabelObject, Vector3.zero, Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button2 Label2");
        _objLabel.parent = _objOk1Button;

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;        
        // A missing 6022 ends the build before the close button and the tap area exist.
        if (false == ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6022, out iitem))
        {
            return;
        }
        // The bottom button shows popup_parameter[1] through entry 6022.
        ManageScript.setLabelfromTable(6022, _nguiLabel, string.Format(iitem.getString(), popup_parameter[1]));
        ManageScript.setLocalPositionXY(_objLabel, _objOk1Button, -0.142f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOk1Button, 0.25f, 0.757f);


        /******************************************************************************************/
        /*                                     퀴트 버튼 부분                                       */
        /******************************************************************************************/

        // 퀴트 버튼        
        _objQuitButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objQuitButton.name = string.Format("quit button");
        _objQuitButton.parent = _objFrame;
        _objQuitButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objQuitButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        if (null != CancelmethodToInvoke)
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
            _scriptInvokeUi.toppopup_methodToInvoke = CancelmethodToInvoke;
        }
        else
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = this;
            _scriptInvokeUi.toppopup_methodToInvoke = "OnQuit";
        }
        _nguiTweenScale = _objQuitButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objQuitButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "CLOSE_BUTTON_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objQuitButton, 0.798f, -0.299f);
        // Uses the width/height correction, so this close button stays square, unlike the fixed
        // 0.063 height in other layouts.
        ManageScript.setLocalScaleXY(_objQuitButton, 0.094f, 0.094f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);


        // Invisible tap area (alpha 0) added on top of the frame. Tapping it closes the pop-up and
        // then runs OKmethodToInvoke. It is also stored in formCheatKey.
        Transform _objCheatkeyButton = Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity) as Transform;
        // formCheatKey is public, so code outside can reach this object after the build.
        _objCheatkeyButton.name = "CheatKey 12Gacha";
        _objCheatkeyButton.parent = _objFrame;
        _objCheatkeyButton.localPosition = Vector3.zero;
        // The position and scale set here are provisional; localPosition is computed again from
        // the screen size once the sprite is sized.
        _objCheatkeyButton.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        formCheatKey = _objCheatkeyButton;

        _nguiSprite = _objCheatkeyButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "block_sample_3";
        _nguiSprite.alpha = 0.0f;            
        // Size in pixels: 3% of screen width by 1.8% of screen height. Example: 720 × 1280 gives
        // 21 × 23.
        _nguiSprite.SetDimensions((int)(MyScreen.width * 0.03f), (int)(MyScreen.height * 0.018f));
        _nguiSprite.type = UISprite.Type.Simple;
        // Depth 10 is below the frame's 16 and the buttons' 17.
        _nguiSprite.depth = 10;
        // A TopLeft pivot makes the computed position the sprite's top-left corner.
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        // Converts a left/top screen fraction to centre-origin local space. Example with width
        // 720: 0.23 × 720 − 360 = −194.4. With height 1280: −0.32 × 1280 + 640 = 230.4.
        _objCheatkeyButton.localPosition = new Vector3(MyScreen.width * 0.23f - MyScreen.width / 2.0f,
     MyScreen.height * -0.32f + MyScreen.height / 2.0f, -50.0f);

        // Turning enabled off and back on makes Unity call the component's OnDisable and then
        // OnEnable in this frame, after its size and position are set.
        _nguiSprite.enabled = false;
        _nguiSprite.enabled = true;

        // The InvokeUI is added after the sprite is sized, so the tap area matches those pixel
        // dimensions.
        _scriptInvokeUi = _objCheatkeyButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;

    }


    /// <summary>
    /// Message-only pop-up with no buttons. Nothing here calls OnClosePopUp, so closing it is up to
    /// other code.
    /// </summary>
    private void makeRenewal()
    {
        MyDebug.Log("MakeTopPopUp.makeRenewal()");        
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        TweenColor _nguiTweenColor = null;



        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        // Even with no buttons, the layout builds the full position, backdrop and frame structure,
        // so the open animation still plays on it.
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);


        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -170), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -170.0f);
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);


        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        // Both static fields are set, but no button exists, and the default toppopup handler stays
        // as an earlier build on this instance left it.
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The frame is 0.544 × 0.316 at y -0.464, a size only this layout uses.
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.464f);
        ManageScript.setLocalScaleXY(_objFrame, 0.544f, 0.316f);

        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("frameBack");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objPopupBack, _objFrame, 0.0f, -0.061f);
        ManageScript.setLocalScaleXY(_objPopupBack, _objFrame, 0.718f, 0.444f);


        // 메인 프레임 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }
        // The title at y -0.376 sits 0.088 above the frame centre at -0.464.
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.376f);
        ManageScript.setLocalScaleXY(_objLabel, 0.5f, 0.05f);


        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe description Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_description_string_number)
        {
            if (0 < popup_description_string.Length)
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
            else
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
        }
        else
        {
            // Neither label has a fallback id here, so with no id and no string both keep the
            // prefab's text.
            if (0 < popup_description_string.Length)
                _nguiLabel.text = popup_description_string;
        }
        // The text is placed relative to the frame, 0.08 below its centre, unlike the
        // screen-fraction placement elsewhere.
        ManageScript.setLocalPositionXY(_objLabel, _objFrame, 0.0f, -0.08f);
        ManageScript.setLocalScaleXY(_objLabel, 0.5f, 0.2f);



    }


    /// <summary>
    /// Notice with one OK button calling OKmethodToInvoke and an optional close button calling
    /// CancelmethodToInvoke or OnQuit.
    /// </summary>
    private void makeOkRenewal()
    {
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objQuitButton = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;

        designData.stDesignLanguage iitem = null;
        iitem = new stDesignLanguage();
        iitem.m_nId = 0;

        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);


        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -200), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -200.0f);
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);



        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -205), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -205.0f);
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.4f);
        ManageScript.setLocalScaleXY(_objFrame, 0.5f, 0.3f);
       


        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("frameBack");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objPopupBack, _objFrame, 0.0f, 0.015f);
        ManageScript.setLocalScaleXY(_objPopupBack, _objFrame, 0.593f, 0.365f);


        // 메인 프레임 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }
        iitem.m_nId = 0;
        // Sends the title text and id to the client log over the network, as well as to the local
        // debug log.
        networkMain.Instance.net.SendClientLog(string.Format("makeOkRenewal() 1 - " + popup_name_string + ", " + popup_name_string_number));
        // Both log calls pass the concatenated text through string.Format with no arguments, so a
        // brace in popup_name_string throws FormatException here.
        MyDebug.Log(string.Format("makeOkRenewal() 1 - " + popup_name_string + ", " + popup_name_string_number));
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.383f);
        ManageScript.setLocalScaleXY(_objLabel, 0.35f, 0.045f);


        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe description Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_description_string_number)
        {
            if (0 < popup_description_string.Length)
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
            else
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_description_string.Length)
                _nguiLabel.text = popup_description_string;
        }
        iitem.m_nId = 0;
        // The description text and id are sent the same way.
        networkMain.Instance.net.SendClientLog(string.Format("makeOkRenewal() 2 - " + popup_description_string + ", " + popup_description_string_number));
        // The same applies to popup_description_string: a brace in it throws FormatException in
        // these two calls.
        MyDebug.Log(string.Format("makeOkRenewal() 2 - " + popup_description_string + ", " + popup_description_string_number));
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.497f);
        ManageScript.setLocalScaleXY(_objLabel, 0.45f, 0.14f);


        // 확인 버튼        
        Transform _objOkButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        // The OK button is centred on x 0.5 at y -0.6, 0.2 below the frame centre.
        _objOkButton.name = string.Format("Ok button");
        _objOkButton.parent = _objFrame;
        _objOkButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objOkButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;
        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        toppopup_methodToInvoke = OKmethodToInvoke;

        _nguiTweenScale = _objOkButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objOkButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objOkButton, 0.5f, -0.6f);
        ManageScript.setLocalScaleXY(_objOkButton, 0.2f, 0.05f);


        // 확인 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objOkButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        if (0 < popup_ok_string_number)
        {
            if (0 < popup_ok_string.Length)
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel, popup_ok_string);
            else
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_ok_string.Length)
                _nguiLabel.text = popup_ok_string;
            else
            {
                ManageScript.setLabelfromTable(6001, _nguiLabel);
            }
        }
        iitem.m_nId = 0;
        ManageScript.setLocalPositionXY(_objLabel, _objOkButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOkButton, 1.0f, 1.0f);

        // With popup_quit_button false, the OK button is the only control that closes this pop-up.
        if( false == popup_quit_button)
        {
            return;
        }
        /******************************************************************************************/
        /*                                     퀴트 버튼 부분                                       */
        /******************************************************************************************/

        // 퀴트 버튼        
        _objQuitButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objQuitButton.name = string.Format("quit button");
        _objQuitButton.parent = _objFrame;
        _objQuitButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objQuitButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        // A null cancel handler falls back to OnQuit, which destroys the root after the close
        // animation.
        if (null != CancelmethodToInvoke)
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
            _scriptInvokeUi.toppopup_methodToInvoke = CancelmethodToInvoke;
        }
        else
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = this;
            _scriptInvokeUi.toppopup_methodToInvoke = "OnQuit";
        }
        _nguiTweenScale = _objQuitButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objQuitButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "CLOSE_BUTTON_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objQuitButton, 0.73f, -0.369f);
        ManageScript.setLocalScaleXY(_objQuitButton, 0.094f, 0.063f);
        
    }

    /// <summary>
    /// Confirm/cancel dialog: OK calls OKmethodToInvoke; cancel calls CancelmethodToInvoke, or
    /// OnQuit when none is set. There is no close button.
    /// </summary>
    private void makeOkCancel()
    {
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objButton = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;

        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);


        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -200), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -200.0f);
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);



        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -205), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -205.0f);
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.4f);
        ManageScript.setLocalScaleXY(_objFrame, 0.5f, 0.3f);



        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("frameBack");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objPopupBack, _objFrame, 0.0f, 0.015f);
        ManageScript.setLocalScaleXY(_objPopupBack, _objFrame, 0.593f, 0.365f);


        // 메인 프레임 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.382f);
        ManageScript.setLocalScaleXY(_objLabel, 0.5f, 0.05f);


        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe description Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_description_string_number)
        {
            if (0 < popup_description_string.Length)
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
            else
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
        }
        else
        {
            // Neither the title nor the description has a fallback id in this layout.
            if (0 < popup_description_string.Length)
                _nguiLabel.text = popup_description_string;
        }
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.497f);
        ManageScript.setLocalScaleXY(_objLabel, 0.45f, 0.14f);


        /******************************************************************************************/
        /*                                     확인 버튼 부분                                       */
        /******************************************************************************************/


        // 확인 버튼        
        Transform _objOkButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objOkButton.name = string.Format("Ok button");
        _objOkButton.parent = _objFrame;
        _objOkButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objOkButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;
        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        // The default handler is the OK one, used when endScale finds no InvokeUI on the last
        // input.
        toppopup_methodToInvoke = OKmethodToInvoke;

        _nguiTweenScale = _objOkButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objOkButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // OK at x 0.375 and cancel at 0.625 mirror each other about 0.5. Each is 0.2 wide, which
        // leaves a 0.05 gap.
        ManageScript.setLocalPositionXY(_objOkButton, 0.375f, -0.6f);
        ManageScript.setLocalScaleXY(_objOkButton, 0.2f, 0.05f);


        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objOkButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        // Anchors the label to the button so it follows the button's bounds; the explicit position
        // and scale below are then applied on top.
        _nguiLabel.SetAnchor(_objOkButton.gameObject);
        if (0 < popup_ok_string_number)
        {
            if (0 < popup_ok_string.Length)
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel, popup_ok_string);
            else
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_ok_string.Length)
                _nguiLabel.text = popup_ok_string;
            else
            {
                ManageScript.setLabelfromTable(6001, _nguiLabel);
            }
        }
        ManageScript.setLocalPositionXY(_objLabel, _objOkButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOkButton, 1.0f, 1.0f);

        /******************************************************************************************/
        /*                                     취소 버튼 부분                                       */
        /******************************************************************************************/

        // 취소 버튼        
        _objButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objButton.name = string.Format("Cancel button");
        _objButton.parent = _objFrame;
        _objButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        // Only a null CancelmethodToInvoke switches the cancel button to OnQuit; any non-null name
        // is invoked on scriptToInvoke.
        if (null != CancelmethodToInvoke)
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
            _scriptInvokeUi.toppopup_methodToInvoke = CancelmethodToInvoke;
        }
        else
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = this;
            _scriptInvokeUi.toppopup_methodToInvoke = "OnQuit";
        }

        _nguiTweenScale = _objButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_02";
        _nguiSprite.type = UISprite.Type.Sliced;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objButton, 0.625f, -0.6f);
        ManageScript.setLocalScaleXY(_objButton, 0.2f, 0.05f);


        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Cancel button Label");
        _objLabel.parent = _objButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        _nguiLabel.SetAnchor(_objButton.gameObject);
        if (0 < popup_cancel_string_number)
        {
            if (0 < popup_cancel_string.Length)
                ManageScript.setLabelfromTable(popup_cancel_string_number, _nguiLabel, popup_cancel_string);
            else
                ManageScript.setLabelfromTable(popup_cancel_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_cancel_string.Length)
                _nguiLabel.text = popup_cancel_string;
            else
            {
                // The cancel label falls back to entry 6002.
                ManageScript.setLabelfromTable(6002, _nguiLabel);
            }
        }
        ManageScript.setLocalPositionXY(_objLabel, _objButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objButton, 1.0f, 1.0f);
    }



    /// <summary>
    /// Registered as the onChange callback of each input layout. It copies the current text so it
    /// is still readable after the widgets are destroyed.
    /// </summary>
    public void OnInputChange()
    {
        // The null test covers calls made before any input layout has assigned the field.
        if (null != nguiInput)
        {
            popup_input_string = nguiInput.value;
        }
    }

    /// <summary>
    /// Text-entry dialog with a 24-character limit. The OK button calls OKmethodToInvoke, which can
    /// read popup_input_string.
    /// </summary>
    private void makeOkInput()
    {
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objQuitButton = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;

        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);

        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -70), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -70.0f);
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);

        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The frame is 0.628 × 0.419 at y -0.4545, shared by all three input layouts.
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.4545f);
        ManageScript.setLocalScaleXY(_objFrame, 0.628f, 0.419f);

        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("frameBack");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objPopupBack, _objFrame, 0.0f, 0.015f);
        ManageScript.setLocalScaleXY(_objPopupBack, _objFrame, 0.593f, 0.365f);


        // 메인 프레임 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.3335f);
        ManageScript.setLocalScaleXY(_objLabel, 0.5f, 0.05f);


        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe description Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_description_string_number)
        {
            if (0 < popup_description_string.Length)
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
            else
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_description_string.Length)
                _nguiLabel.text = popup_description_string;
        }
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.4455f);
        ManageScript.setLocalScaleXY(_objLabel, 0.5f, 0.2f);

        Transform _objInputBack = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objInputBack.name = "Input Back";
        _objInputBack.parent = _objFrame;
        _nguiSprite = _objInputBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "outline_01";
        // Sliced keeps the outline border's thickness when the sprite is stretched to the field
        // size.
        _nguiSprite.type = UISprite.Type.Sliced;
        _nguiSprite.depth = 18;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        // A TopLeft pivot at x 0.231 with width 0.534 spans 0.231 to 0.765, which centres the
        // field at 0.498 on the frame's 0.5 axis.
        ManageScript.setLocalPositionXY(_objInputBack, 0.231f, -0.4745f);
        ManageScript.setLocalScaleXY(_objInputBack, 0.534f, 0.077f);

        Transform _objInputLabel = Instantiate(_prefabNUGILabelObject, Vector3.zero, Quaternion.identity) as Transform;
        _objInputLabel.name = "Input Label";
        _objInputLabel.parent = _objInputBack;
        _nguiLabel = _objInputLabel.gameObject.GetComponent<UILabel>();        
        // Font size 35 is set on the display label; the UIInput below draws typed text through
        // this label.
        _nguiLabel.fontSize = 35;
        _nguiLabel.depth = 19;
        _nguiLabel.maxLineCount = 1;
        ManageScript.setLocalPositionXY(_objInputLabel, _objInputBack, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objInputLabel, _objInputBack, 1.0f, 1.0f);


        // The UIInput goes on the outline box rather than on the label, and the previous nguiInput
        // reference is replaced.
        nguiInput = _objInputBack.gameObject.AddComponent<UIInput>();
        // Starting empty also clears popup_input_string indirectly only after the first change;
        // until then it keeps whatever value it held before.
        nguiInput.value = string.Empty;
        nguiInput.label = _nguiLabel;
        // Typed text and the caret are drawn in black on the outline box.
        nguiInput.activeTextColor = Color.black;
        nguiInput.caretColor = Color.black;
        nguiInput.characterLimit = 24;
        nguiInput.isSelected = true;         //  인풋모드로 바로 들어간다.
        // Validation None accepts any character up to the 24-character limit.
        nguiInput.validation = UIInput.Validation.None;

        // Without this hook popup_input_string would stay at its previous value, whatever was
        // typed.
        EventDelegate.Add(nguiInput.onChange, OnInputChange);





        // The default handler is set before the OK button is built, to the same OK handler the
        // button carries.
        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        toppopup_methodToInvoke = OKmethodToInvoke;

        // 확인 버튼        
        Transform _objOkButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objOkButton.name = string.Format("Ok button");
        _objOkButton.parent = _objFrame;
        _objOkButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objOkButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;

        _nguiTweenScale = _objOkButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objOkButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The single OK button is centred at y -0.6485, under the input field at -0.4745.
        ManageScript.setLocalPositionXY(_objOkButton, 0.5f, -0.6485f);
        ManageScript.setLocalScaleXY(_objOkButton, 0.358f, 0.07f);


        // 확인 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objOkButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        if (0 < popup_ok_string_number)
        {
            if (0 < popup_ok_string.Length)
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel, popup_ok_string);
            else
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_ok_string.Length)
                _nguiLabel.text = popup_ok_string;
            else
            {
                ManageScript.setLabelfromTable(6001, _nguiLabel);
            }
        }
        ManageScript.setLocalPositionXY(_objLabel, _objOkButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOkButton, 1.0f, 1.0f);

        if (false == popup_quit_button)
        {
            return;
        }

        /******************************************************************************************/
        /*                                     퀴트 버튼 부분                                       */
        /******************************************************************************************/

        // 퀴트 버튼        
        _objQuitButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objQuitButton.name = string.Format("quit button");
        _objQuitButton.parent = _objFrame;
        _objQuitButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objQuitButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        if (null != CancelmethodToInvoke)
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
            _scriptInvokeUi.toppopup_methodToInvoke = CancelmethodToInvoke;
        }
        else
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = this;
            _scriptInvokeUi.toppopup_methodToInvoke = "OnQuit";
        }
        _nguiTweenScale = _objQuitButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objQuitButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "CLOSE_BUTTON_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        // The close button sits at x 0.794, slightly left of the 0.797 used with the 0.638-wide
        // frames, to match this narrower 0.628 frame.
        ManageScript.setLocalPositionXY(_objQuitButton, 0.794f, -0.2995f);
        ManageScript.setLocalScaleXY(_objQuitButton, 0.094f, 0.063f);

    }





    //
    // 시턴 이름 부분
    //
    private void makeOkInputUserName()
    {
        // Follows makeOkInput step for step apart from the character limit, so a change to the
        // shared parts has to be repeated in all three input methods to keep them alike.
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objQuitButton = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;

        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);

        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -70), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -70.0f);
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);

        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.4545f);
        ManageScript.setLocalScaleXY(_objFrame, 0.628f, 0.419f);

        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("frameBack");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objPopupBack, _objFrame, 0.0f, 0.015f);
        ManageScript.setLocalScaleXY(_objPopupBack, _objFrame, 0.593f, 0.365f);


        // 메인 프레임 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.3335f);
        ManageScript.setLocalScaleXY(_objLabel, 0.5f, 0.05f);


        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe description Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_description_string_number)
        {
            if (0 < popup_description_string.Length)
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
            else
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_description_string.Length)
                _nguiLabel.text = popup_description_string;
        }
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.4455f);
        ManageScript.setLocalScaleXY(_objLabel, 0.5f, 0.2f);

        // The input field is built from the plain sprite prefab; its UIInput is added further
        // down, after the display label exists.
        Transform _objInputBack = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objInputBack.name = "Input Back";
        _objInputBack.parent = _objFrame;
        _nguiSprite = _objInputBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "outline_01";
        _nguiSprite.type = UISprite.Type.Sliced;
        _nguiSprite.depth = 18;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        ManageScript.setLocalPositionXY(_objInputBack, 0.231f, -0.4745f);
        ManageScript.setLocalScaleXY(_objInputBack, 0.534f, 0.077f);

        Transform _objInputLabel = Instantiate(_prefabNUGILabelObject, Vector3.zero, Quaternion.identity) as Transform;
        _objInputLabel.name = "Input Label";
        _objInputLabel.parent = _objInputBack;
        _nguiLabel = _objInputLabel.gameObject.GetComponent<UILabel>();        
        _nguiLabel.fontSize = 35;
        _nguiLabel.depth = 19;
        _nguiLabel.maxLineCount = 1;
        ManageScript.setLocalPositionXY(_objInputLabel, _objInputBack, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objInputLabel, _objInputBack, 1.0f, 1.0f);


        // Replacing nguiInput here means OnInputChange now reads this field, not one from an
        // earlier input pop-up.
        nguiInput = _objInputBack.gameObject.AddComponent<UIInput>();
        nguiInput.value = string.Empty;
        nguiInput.label = _nguiLabel;
        nguiInput.activeTextColor = Color.black;
        nguiInput.caretColor = Color.black;
        // An 8-character cap, against 24 in the other input layouts.
        nguiInput.characterLimit = 8;
        nguiInput.isSelected = true;         //  인풋모드로 바로 들어간다.
        nguiInput.validation = UIInput.Validation.None;

        EventDelegate.Add(nguiInput.onChange, OnInputChange);





        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        toppopup_methodToInvoke = OKmethodToInvoke;

        // 확인 버튼        
        Transform _objOkButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objOkButton.name = string.Format("Ok button");
        _objOkButton.parent = _objFrame;
        _objOkButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objOkButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;

        _nguiTweenScale = _objOkButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objOkButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objOkButton, 0.5f, -0.6485f);
        ManageScript.setLocalScaleXY(_objOkButton, 0.358f, 0.07f);


        // 확인 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objOkButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        if (0 < popup_ok_string_number)
        {
            if (0 < popup_ok_string.Length)
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel, popup_ok_string);
            else
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_ok_string.Length)
                _nguiLabel.text = popup_ok_string;
            else
            {
                ManageScript.setLabelfromTable(6001, _nguiLabel);
            }
        }
        ManageScript.setLocalPositionXY(_objLabel, _objOkButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOkButton, 1.0f, 1.0f);

        if (false == popup_quit_button)
        {
            return;
        }

        /******************************************************************************************/
        /*                                     퀴트 버튼 부분                                       */
        /******************************************************************************************/

        // 퀴트 버튼        
        _objQuitButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objQuitButton.name = string.Format("quit button");
        _objQuitButton.parent = _objFrame;
        _objQuitButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objQuitButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        if (null != CancelmethodToInvoke)
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
            _scriptInvokeUi.toppopup_methodToInvoke = CancelmethodToInvoke;
        }
        else
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = this;
            _scriptInvokeUi.toppopup_methodToInvoke = "OnQuit";
        }
        _nguiTweenScale = _objQuitButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objQuitButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "CLOSE_BUTTON_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objQuitButton, 0.794f, -0.2995f);
        ManageScript.setLocalScaleXY(_objQuitButton, 0.094f, 0.063f);
    }







    /// <summary>
    /// Same as makeOkInput, except the description label is scaled to 0.1 × 0.1 instead of 0.5 ×
    /// 0.2.
    /// </summary>
    private void makeOkInputCheatKey()
    {
        Transform _objPosition = null;
        Transform _objBack = null;
        Transform _objFrame = null;
        Transform _objLabel = null;
        Transform _objQuitButton = null;

        UILabel _nguiLabel = null;
        UISprite _nguiSprite = null;
        TweenAlpha _nguiTweenAlpha = null;
        InvokeUI _scriptInvokeUi = null;
        TweenScale _nguiTweenScale = null;
        TweenColor _nguiTweenColor = null;

        // 화면 왼쪽 하단 구석을 좌표기준
        _objPosition = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objPosition.name = string.Format("position");
        _objPosition.parent = ManageScript.instance.TopPopUpObject.transform;
        ManageScript.setLocalPositionXY(_objPosition, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objPosition, 1.0f, 1.0f);

        // back
        _objBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -70), Quaternion.identity) as Transform;
        _objBack.name = string.Format("TopPopUpBack");
        _objBack.parent = _objPosition.transform;
        _objBack.localPosition = new Vector3(0.0f, 0.0f, -70.0f);
        formBackground = _objBack;
        _nguiSprite = _objBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "game_box_4";
        _nguiSprite.depth = 15;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        _nguiTweenColor = _objBack.gameObject.GetComponent<TweenColor>();
        if (null != _nguiTweenColor)
            Destroy(_nguiTweenColor);
        _nguiSprite.color = Color.black;
        _nguiTweenAlpha = _objBack.gameObject.AddComponent<TweenAlpha>();
        _nguiTweenAlpha.to = _nguiTweenAlpha.from = 0.7f;
        ManageScript.setLocalPositionXY(_objBack, -0.1f, 0.1f);
        ManageScript.setLocalScaleXY(_objBack, 1.2f, 1.2f);

        // 메인 프레임
        _objFrame = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objFrame.name = string.Format("TopPopUpframe");
        _objFrame.parent = _objPosition;
        _objFrame.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        formMainFrame = _objFrame;
        _nguiSprite = _objFrame.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_main_3";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objFrame, 0.5f, -0.4545f);
        ManageScript.setLocalScaleXY(_objFrame, 0.628f, 0.419f);

        // 팝업 back
        Transform _objPopupBack = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objPopupBack.name = string.Format("frameBack");
        _objPopupBack.parent = _objFrame;
        _objPopupBack.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiSprite = _objPopupBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "pop_bg_01";
        _nguiSprite.depth = 16;
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objPopupBack, _objFrame, 0.0f, 0.015f);
        ManageScript.setLocalScaleXY(_objPopupBack, _objFrame, 0.593f, 0.365f);


        // 메인 프레임 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_name_string_number)
        {
            if (0 < popup_name_string.Length)
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel, popup_name_string);
            else
                ManageScript.setLabelfromTable(popup_name_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_name_string.Length)
                _nguiLabel.text = popup_name_string;
        }
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.3335f);
        ManageScript.setLocalScaleXY(_objLabel, 0.5f, 0.05f);


        // 내용 Label        
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -75), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("TopPopUpframe description Label");
        _objLabel.parent = _objFrame;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -75.0f);
        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 17;
        if (0 < popup_description_string_number)
        {
            if (0 < popup_description_string.Length)
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel, popup_description_string);
            else
                ManageScript.setLabelfromTable(popup_description_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_description_string.Length)
                _nguiLabel.text = popup_description_string;
        }
        ManageScript.setLocalPositionXY(_objLabel, 0.5f, -0.4455f);
        ManageScript.setLocalScaleXY(_objLabel, 0.1f, 0.1f);

        Transform _objInputBack = Instantiate(_prefabNGUIObject, Vector3.zero, Quaternion.identity) as Transform;
        _objInputBack.name = "Input Back";
        _objInputBack.parent = _objFrame;
        _nguiSprite = _objInputBack.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "outline_01";
        _nguiSprite.type = UISprite.Type.Sliced;
        _nguiSprite.depth = 18;
        _nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        ManageScript.setLocalPositionXY(_objInputBack, 0.231f, -0.4745f);
        ManageScript.setLocalScaleXY(_objInputBack, 0.534f, 0.077f);

        Transform _objInputLabel = Instantiate(_prefabNUGILabelObject, Vector3.zero, Quaternion.identity) as Transform;
        _objInputLabel.name = "Input Label";
        _objInputLabel.parent = _objInputBack;
        _nguiLabel = _objInputLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.fontSize = 35;
        _nguiLabel.depth = 19;
        _nguiLabel.maxLineCount = 1;
        ManageScript.setLocalPositionXY(_objInputLabel, _objInputBack, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(_objInputLabel, _objInputBack, 1.0f, 1.0f);


        nguiInput = _objInputBack.gameObject.AddComponent<UIInput>();
        nguiInput.value = string.Empty;
        nguiInput.label = _nguiLabel;
        nguiInput.activeTextColor = Color.black;
        nguiInput.caretColor = Color.black;
        nguiInput.characterLimit = 24;
        nguiInput.isSelected = true;         //  인풋모드로 바로 들어간다.
        nguiInput.validation = UIInput.Validation.None;

        EventDelegate.Add(nguiInput.onChange, OnInputChange);





        toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        toppopup_methodToInvoke = OKmethodToInvoke;

        // 확인 버튼        
        Transform _objOkButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objOkButton.name = string.Format("Ok button");
        _objOkButton.parent = _objFrame;
        _objOkButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objOkButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
        _scriptInvokeUi.toppopup_methodToInvoke = OKmethodToInvoke;

        _nguiTweenScale = _objOkButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objOkButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "button_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objOkButton, 0.5f, -0.6485f);
        ManageScript.setLocalScaleXY(_objOkButton, 0.358f, 0.07f);


        // 확인 버튼 Label
        _objLabel = Instantiate(_prefabNUGILabelObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objLabel.name = string.Format("Ok button Label");
        _objLabel.parent = _objOkButton;
        _objLabel.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _nguiLabel = _objLabel.gameObject.GetComponent<UILabel>();
        _nguiLabel.pivot = UIWidget.Pivot.Center;
        _nguiLabel.depth = 18;
        if (0 < popup_ok_string_number)
        {
            if (0 < popup_ok_string.Length)
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel, popup_ok_string);
            else
                ManageScript.setLabelfromTable(popup_ok_string_number, _nguiLabel);
        }
        else
        {
            if (0 < popup_ok_string.Length)
                _nguiLabel.text = popup_ok_string;
            else
            {
                ManageScript.setLabelfromTable(6001, _nguiLabel);
            }
        }
        ManageScript.setLocalPositionXY(_objLabel, _objOkButton, 0.0f, 0.0f);
        ManageScript.setLocalScaleXY(_objLabel, _objOkButton, 1.0f, 1.0f);

        if (false == popup_quit_button)
        {
            return;
        }

        /******************************************************************************************/
        /*                                     퀴트 버튼 부분                                       */
        /******************************************************************************************/

        // 퀴트 버튼        
        _objQuitButton = Instantiate(_prefabNGUIObject, new Vector3(0.0f, 0.0f, -80), Quaternion.identity) as Transform;
        _objQuitButton.name = string.Format("quit button");
        _objQuitButton.parent = _objFrame;
        _objQuitButton.localPosition = new Vector3(0.0f, 0.0f, -80.0f);

        _scriptInvokeUi = _objQuitButton.gameObject.AddComponent<InvokeUI>();
        _scriptInvokeUi.scriptWithMethodToInvoke = this;
        _scriptInvokeUi.methodToInvoke = "OnClosePopUp";
        if (null != CancelmethodToInvoke)
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = scriptToInvoke;
            _scriptInvokeUi.toppopup_methodToInvoke = CancelmethodToInvoke;
        }
        else
        {
            _scriptInvokeUi.toppopup_scriptWithMethodToInvoke = this;
            _scriptInvokeUi.toppopup_methodToInvoke = "OnQuit";
        }
        _nguiTweenScale = _objQuitButton.gameObject.AddComponent<TweenScale>();
        _scriptInvokeUi.nguiScaleButton = _nguiTweenScale;

        _nguiSprite = _objQuitButton.gameObject.GetComponent<UISprite>();
        _nguiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        _nguiSprite.spriteName = "CLOSE_BUTTON_01";
        _nguiSprite.type = UISprite.Type.Simple;
        _nguiSprite.depth = 17;
        _nguiSprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(_objQuitButton, 0.794f, -0.2995f);
        ManageScript.setLocalScaleXY(_objQuitButton, 0.094f, 0.063f);
    }

    /// <summary>
    /// The string and int overloads set separate fields. The int id, when above 0, takes priority
    /// over the string when the pop-up is built.
    /// </summary>
    public void setMainString(string str)
    {
        // Setting the string does not clear an earlier id, and the id still wins while it is above
        // 0; call setMainString(0) to let the string show.
        popup_name_string = str;
    }

    public void setMainString(int languageId)
    {
        // An id of 0 or below is ignored, so the string, or a layout's fallback, is used instead.
        popup_name_string_number = languageId;
    }

    public void setDescriptionString(string str)
    {
        popup_description_string = str;
    }

    public void setDescriptionString(int languageId)
    {
        popup_description_string_number = languageId;
    }
    public void setDescription2String(string str)
    {
        // The second description is read only by the gacha layout, for the bottom button's text.
        popup_description2_string = str;
    }

    public void setDescription2String(int languageId)
    {
        popup_description2_string_number = languageId;
    }

    public void setOkString(string str)
    {
        // The OK string is also the first choice for both the middle and the bottom gacha button
        // texts.
        popup_ok_string = str;
    }

    public void setOkString(int languageId)
    {
        popup_ok_string_number = languageId;
    }

    public void setCancelString(string str)
    {
        // The cancel text is read only by makeOkCancel, makePolicy and makeCancelRenewal.
        popup_cancel_string = str;
    }

    public void setCancelString(int languageId)
    {
        popup_cancel_string_number = languageId;
    }

    /// <summary>
    /// Read only by the layouts that check it (renewal OK, cancel renewal, the input layouts). It
    /// must be set before makeTopPopUp runs.
    /// </summary>
    public void setQuitButton(bool isSet)
    {
        popup_quit_button = isSet;        
    }

    /// <summary>
    /// Empty Unity callbacks; all work starts from makeTopPopUp and the button callbacks.
    /// </summary>
    void Start()
    {

    }



    void Update()
    {

    }




    /// <summary>
    /// Bound to every button through InvokeUI. It plays the configured close animation and defers
    /// the caller's handler to endScale. A second press on the same instance returns early.
    /// </summary>
    protected void OnClosePopUp()
    {
        // formMainFrame is null before any layout has run, so a press at that point does nothing
        // and leaves isFirstCloseCheck unset.
        if (null == formMainFrame)
            return;


        // 실행중으로 플레그를 세운다.
        if (isFirstCloseCheck)
            return;

        isFirstCloseCheck = true;


        TweenAlpha tweenAlpha = null;
        TweenScale tweenScale = null;
        // Reuses the tweens attached by makeTopPopUp, reversed. If makeTopPopUp did not run,
        // GetComponent returns null and these lines throw.
        tweenAlpha = formMainFrame.gameObject.GetComponent<TweenAlpha>();
        // Runs from open alpha to close alpha, the reverse of what makeTopPopUp set on this same
        // component.
        tweenAlpha.from = ManageScript.PopUpOpenAlpha;
        tweenAlpha.to = ManageScript.PopUpCloseAlpha;
        tweenAlpha.duration = ManageScript.PopUpCloseAlphaDuration;
        tweenAlpha.animationCurve = ManageScript.PopUpCloseAlphaCurve;
        tweenAlpha.style = UITweener.Style.Once;
        // Delay is 0, unlike PopUpOpenFirstDelay on the open, so the close starts as soon as the
        // button is pressed.
        tweenAlpha.delay = 0.0f;
        // ResetToBeginning restarts from the new from-value. Without it the finished open tween
        // would stay at its end value.
        tweenAlpha.ResetToBeginning();
        // A Once tween turns itself off when it finishes, so it is enabled again here for the
        // reverse run.
        tweenAlpha.enabled = true;

        // The backdrop reverses with its own Back settings, matching the open step.
        tweenAlpha = formBackground.gameObject.GetComponent<TweenAlpha>();
        tweenAlpha.from = ManageScript.PopUpOpenBackAlpha;
        tweenAlpha.to = ManageScript.PopUpCloseBackAlpha;
        tweenAlpha.duration = ManageScript.PopUpCloseBackAlphaDuration;
        tweenAlpha.animationCurve = ManageScript.PopUpCloseBackAlphaCurve;
        tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.delay = 0.0f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;


        // The TweenScale that played the open animation is reused with its ends swapped.
        tweenScale = formMainFrame.gameObject.GetComponent<TweenScale>();
        tweenScale.from = ManageScript.PopUpOpenScale;
        tweenScale.to = ManageScript.PopUpCloseScale;
        tweenScale.duration = ManageScript.PopUpCloseScaleDuration;
        tweenScale.animationCurve = ManageScript.PopUpCloseScaleCurve;
        tweenScale.style = UITweener.Style.Once;
        tweenScale.delay = 0.0f;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;

        // Only the scale tween triggers endScale, so its duration decides when the handler fires,
        // whatever the alpha durations are.
        tweenScale.SetOnFinished(endScale);


    }

    /// <summary>
    /// Fallback close handler for buttons with no cancel handler. It destroys the whole pop-up
    /// root.
    /// </summary>
    protected virtual void OnQuit()
    {
        MyDebug.Log("TopPopUp OnQuit");
        // Unlike endScale, this does not check isDontDestroyTopPopUp.
        Destroy(ManageScript.instance.TopPopUpObject);
    }

    /// <summary>
    /// Runs when the close scale finishes. It hides the pop-up, runs the chosen handler, then
    /// destroys the root unless isDontDestroyTopPopUp is set.
    /// </summary>
    public void endScale()
    {
        // SetActive(false) hides both parts at once, before the handler runs and whether or not
        // the root is destroyed below.
        formMainFrame.gameObject.SetActive(false);
        formBackground.gameObject.SetActive(false);        


        InvokeUI lastInput;

        // The handler stored on the last pressed InvokeUI overrides the default set at build time,
        // so the button actually pressed decides what runs.
        if (null != InvokeUI.objLastInput)
        {            
            // objLastInput is a static member of InvokeUI. When its object has no InvokeUI,
            // GetComponent returns null and the build-time default stands.
            lastInput = InvokeUI.objLastInput.GetComponent<InvokeUI>();
            if (null != lastInput)
            {
                // Both fields are copied, including a null method name, so a pressed button
                // without a handler clears the default and nothing is invoked.
                toppopup_scriptWithMethodToInvoke = lastInput.toppopup_scriptWithMethodToInvoke;
                toppopup_methodToInvoke = lastInput.toppopup_methodToInvoke;
            }
        }

        // Both the target and the method name must be set; if either is missing, the pop-up closes
        // without a handler.
        if (null != toppopup_scriptWithMethodToInvoke && null != toppopup_methodToInvoke)
        {
            // Skipped if that method is already pending on the target, so a handler is never
            // queued twice. Invoke with zero delay runs it on a later frame, not synchronously
            // here.
            if (!toppopup_scriptWithMethodToInvoke.IsInvoking(toppopup_methodToInvoke))
                toppopup_scriptWithMethodToInvoke.Invoke(toppopup_methodToInvoke, 0.0f);
        }


        // isDontDestroyTopPopUp keeps the root alive for one close only. It is reset to false
        // here, so the next close destroys the root again.
        if (null != ManageScript.instance.TopPopUpObject && false == ManageScript.instance.isDontDestroyTopPopUp)
        {
            // The reference is cleared, so the next makeTopPopUp returns early until a new
            // TopPopUpObject is assigned.
            Destroy(ManageScript.instance.TopPopUpObject);
            ManageScript.instance.TopPopUpObject = null;

        }
        else
        {
            // Reached both when the flag is set and when the root is already null; in either case
            // the flag goes back to false.
            ManageScript.instance.isDontDestroyTopPopUp = false;
        }
    }
}
