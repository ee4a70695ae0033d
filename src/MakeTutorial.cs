/*
 * Builds and runs a scripted tutorial overlay on top of a puzzle board. Make creates NGUI sprites,
 * labels and a texture under ParentObject, stores them in the public form and label fields, then
 * hides all but the skip button, shadow and finger parent. StartTutorial registers TutorialState
 * with the Tutorial system, which calls back per step so the board can be painted, protected or
 * crashed at scripted moments. The crash steps are chained through delayed Invoke calls. Skip and
 * clear both lead to popups or direct calls that reset the stage and then either change to the
 * home scene or send a value through the network layer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Make reads ParentObject, so that field must be assigned before Make runs, and the form fields
/// stay null until Make has run. StartTutorial does not call Make. MonoBehaviour.Invoke looks
/// methods up by their string names, so renaming a crash-step method without updating the matching
/// string breaks its chain at run time.
/// </summary>
public class MakeTutorial : MonoBehaviour
{
	/// <summary>
	/// Root for the objects Make creates. The comment box, label and character are nested one level
	/// deeper, under Comment Parent.
	/// </summary>
	public Transform ParentObject;

	/// <summary>
	/// Holds the empty Comment Parent object, not the box sprite, so activating or hiding it shows
	/// or hides the box, label and character together.
	/// </summary>
	public Transform formComment = null;
	public UILabel	 labelComment = null;

	public Transform formTimer = null;
	public UILabel   labelTimer = null;
	public bool		 fTimerStart = false;

	public Transform formTouchSFX = null;
	/// <summary>
	/// The UIAnchor that Make adds to Touch SFX. Only its side is set there, so its relative offset
	/// keeps whatever value UIAnchor starts with.
	/// </summary>
	public UIAnchor	 anchorTouchSFX = null;

	public Transform formSkip = null;
	public Transform formShadow = null;
	public Transform formPaint = null;
	public Transform formCancel = null;
	public Transform formArrow = null;
	public Transform formArrowCancel = null;
	public Transform formTouch = null;

	public Transform formParentFinger;
	public Transform formTouchScreen;

	public int tutorialStep = 0;
	public bool fTimerEnd = true;
	public float fTimer = 200;
	public designData.stDesignLanguage languageTimer = new designData.stDesignLanguage();
	public bool fTouchHoldTimerStart = false;
	public float fTouchHoldTimer = 0;

	/// <summary>
	/// Points to the most recent component to be enabled or to finish Make, and is cleared when the
	/// component is destroyed.
	/// </summary>
	public static MakeTutorial instance = null;

	void OnDestroy ()
	{
		instance = null;
	}

	void OnDisable ()
	{
	}

	void OnEnable ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	public void Initialize ()
	{
	}

	/// <summary>
	/// Builds the pieces in a fixed order that matters. The local variable comment is reused to
	/// hold the last icon built before each arrow, and each arrow uses it as its anchor container.
	/// Moving a block changes which object an arrow follows.
	/// </summary>
	public void Make ()
	{
		GameObject tempObject = null;
		Transform tempTransform = null;

		Transform comment = null;

		UILabel tempLabel = null;

		UIAnchor tempAnchor = null;

		UIStretch tempStretch = null;

		InvokeUI tempInvokeUI = null;
	
		UISprite  sp = null;

		BoxCollider boxCollider = null;


		designData.stDesignLanguage desLang = new designData.stDesignLanguage ();
		
		TweenColor componentTweenColor = null;
		TweenAlpha componentTweenAlpha = null;

		// ===========================================================================
		// Skip Button
		// ===========================================================================

		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3 (0f, 0f, -30f), Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Skip");
		tempTransform.parent = ParentObject;

		formSkip = tempTransform;

		// The cast yields null if the bundle asset is not a GameObject, and then the GetComponent
		// call on that result throws.
		sp = tempTransform.gameObject.GetComponent<UISprite>();
		sp.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_02/", "Prefab_UI_02_Image") as GameObject).GetComponent<UIAtlas>();
		sp.depth = 20;
		sp.spriteName = "skip_icon";
		sp.type = UISprite.Type.Simple;
		sp.pivot = UIWidget.Pivot.Center;

		tempAnchor = tempTransform.gameObject.GetComponent<UIAnchor>();
		
		// With runOnlyOnce true, NGUI's UIAnchor places the widget once and then disables itself.
		// Debug builds keep it running so the layout follows resolution changes while testing.
		if (ManageScript.isDebug)
			tempAnchor.runOnlyOnce = false;
		else tempAnchor.runOnlyOnce = true;
			
		tempAnchor.side = UIAnchor.Side.TopLeft;
		// With side TopLeft the offset is scaled by the container size. On a 720x1280 screen this
		// puts the centre about 648 px right of and 46 px below the top-left corner.
		tempAnchor.relativeOffset = new Vector2 (0.9f, -0.036f);

		tempStretch = tempTransform.gameObject.GetComponent<UIStretch>();
		tempStretch.style = UIStretch.Style.Both;
		// Style.Both scales both axes to the container. On 720x1280 the button becomes about 96 x
		// 56 px.
		tempStretch.relativeSize = new Vector2 (0.133f, 0.044f);

		// Handing this component and the name OnSkip to InvokeUI lets a tap on the button open the
		// skip popup in OnSkip.
		tempInvokeUI = tempTransform.gameObject.AddComponent<InvokeUI>();
		tempInvokeUI.scriptWithMethodToInvoke = this;
		tempInvokeUI.methodToInvoke = "OnSkip";

		boxCollider = tempTransform.GetComponent<BoxCollider>();
		boxCollider.center = new Vector3 (boxCollider.center.x, boxCollider.center.y, -10f);

		// ===========================================================================
		// Comment
		// ===========================================================================

		// Comment Parent
		tempObject = new GameObject();
		tempTransform = tempObject.transform;
		tempTransform.name = string.Format ("Comment Parent");
		tempTransform.parent = ParentObject;
		tempTransform.localScale = new Vector3 (1f, 1f, 1f);

		// The local comment starts out as Comment Parent so the box, label and character can be
		// parented to it. It is reassigned later in the Shadow, Paint and Cancel sections.
		comment = tempTransform;

		formComment = tempTransform;

		// Comment box
		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3 (0f, 0f, -20f), Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Comment");
		tempTransform.parent = comment;

		sp = tempTransform.gameObject.GetComponent<UISprite>();
		sp.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sp.spriteName = "OUTLINE_BOX_03";
		sp.depth = 20;
		sp.type = UISprite.Type.Sliced;
		sp.pivot = UIWidget.Pivot.TopLeft;

		ManageScript.setLocalPositionXY (tempTransform, 0.17f, -0.502f);
		ManageScript.setLocalScaleXY (tempTransform, 0.798f, 0.251f);

		// Comment label
		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Comment Label");
		tempTransform.parent = comment;
		
		tempLabel = tempTransform.gameObject.GetComponent<UILabel>();
		tempLabel.pivot = UIWidget.Pivot.Center;
		tempLabel.depth = 21;
		tempLabel.alignment = NGUIText.Alignment.Center;
		ManageScript.setLabelfromTable (15002, tempLabel);

		labelComment = tempLabel;

		ManageScript.setLocalPositionXY (tempTransform, 0.567f, -0.617f);
		ManageScript.setLocalScaleXY (tempTransform, 0.75f, 0.17f);

		// Comment Character
		tempObject = new GameObject ();
		tempTransform = tempObject.transform;
		tempTransform.localPosition = Vector3.zero;
		tempTransform.name = "Comment Character";
		tempTransform.parent = comment;
		
		UITexture texture = tempTransform.gameObject.AddComponent<UITexture>();
		texture.mainTexture = AssetBundleManager.Instance.GetAssetBundle ("characterList/", "c9") as Texture2D;
		texture.uvRect = new Rect (0f, 0f, 1f, 1f);
		texture.shader = Shader.Find ("Unlit/Transparent Colored");
		texture.depth = 21;
		texture.pivot = UIWidget.Pivot.Center;

		ManageScript.setLocalPositionXY (tempTransform, 0.089f, -0.958f);
		ManageScript.setLocalScaleXY (tempTransform, 0.988f, 0.658f);

		// ===========================================================================
		// Timer
		// ===========================================================================

		ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue (6144, out desLang);
		languageTimer = desLang;

		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Timer");
		tempTransform.parent = ParentObject;
		
		formTimer = tempTransform;
		
		tempLabel = tempTransform.gameObject.GetComponent<UILabel>();
		tempLabel.pivot = UIWidget.Pivot.TopLeft;
		tempLabel.depth = 21;
		tempLabel.alignment = NGUIText.Alignment.Center;
		// The text from getString() is used as a format string, so any {0} in it becomes 2.
		ManageScript.setLabelfromTable (6144, tempLabel, string.Format (languageTimer.getString(), 2));
		tempLabel.gradientTop = Color.white;
		// The RGB bytes 237, 169, 0 are divided by 255 to get the 0–1 floats Color expects, giving
		// a white-to-amber vertical gradient.
		tempLabel.gradientBottom = new Color (237f/255f, 169f/255f, 0, 1f);
		tempLabel.applyGradient = true;
		
		labelTimer = tempLabel;
			
		tempAnchor = tempTransform.gameObject.GetComponent<UIAnchor>();
			
		if (ManageScript.isDebug)
			tempAnchor.runOnlyOnce = false;
		else tempAnchor.runOnlyOnce = true;
		
		tempAnchor.side = UIAnchor.Side.TopLeft;
		tempAnchor.relativeOffset = new Vector2 (0f, -0.2f);
			
		tempStretch = tempTransform.gameObject.GetComponent<UIStretch>();
			
		if (ManageScript.isDebug)
			tempStretch.runOnlyOnce = false;
		else tempStretch.runOnlyOnce = true;
			
		tempStretch.style = UIStretch.Style.Both;
		tempStretch.relativeSize = new Vector2 (1f, 0.3f);

		// ===========================================================================
		// Touch SFX
		// ===========================================================================
		
		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabSFX_Touch, new Vector3 (0f, 0f, -30f), Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Touch SFX");
		tempTransform.parent = ParentObject;
		
		formTouchSFX = tempTransform;

		// Touch SFX comes from a different prefab than the sprites, so its anchor and stretch are
		// added here rather than fetched with GetComponent.
		tempAnchor = tempTransform.gameObject.AddComponent<UIAnchor>();

		if (ManageScript.isDebug)
			tempAnchor.runOnlyOnce = false;
		else tempAnchor.runOnlyOnce = true;
		
		tempAnchor.side = UIAnchor.Side.TopLeft;

		anchorTouchSFX = tempAnchor;


		tempStretch = tempTransform.gameObject.AddComponent<UIStretch>();
		
		if (ManageScript.isDebug)
			tempStretch.runOnlyOnce = false;
		else tempStretch.runOnlyOnce = true;
		
		tempStretch.style = UIStretch.Style.Both;
		tempStretch.relativeSize = new Vector2 (0.5f, ManageScript.getRelativeSize(0.5f));
		
		// AddWidgetCollider creates the BoxCollider fetched next. Its size is then overwritten so
		// that it covers the full MyScreen width and height rather than the widget bounds.
		NGUITools.AddWidgetCollider (tempTransform.gameObject);

		boxCollider = tempTransform.gameObject.GetComponent<BoxCollider>();
		boxCollider.size = new Vector3 (MyScreen.width, MyScreen.height, -50);

		tempInvokeUI = tempTransform.gameObject.AddComponent<InvokeUI>();
		tempInvokeUI.scriptWithMethodToInvoke = this;
		// A tap anywhere on this screen-sized collider is routed to OnNext.
		tempInvokeUI.methodToInvoke = "OnNext";

		// ===========================================================================
		// Shadow
		// ===========================================================================

		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3 (0f, 0f, -25f), Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Shadow Up");
		tempTransform.parent = ParentObject;

		formShadow = tempTransform;
	
		comment = tempTransform;
		
		// The sprite prefab may carry a TweenColor. It is destroyed so that no tween can change
		// the fixed translucent black set below.
		componentTweenColor = tempTransform.gameObject.GetComponent<TweenColor>();
		
		if (null != componentTweenColor)
			Destroy (componentTweenColor);

		sp = tempTransform.gameObject.GetComponent<UISprite>();
		sp.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sp.spriteName = "game_box_1";
		sp.depth = 19;
		sp.type = UISprite.Type.Simple;
		sp.pivot = UIWidget.Pivot.TopLeft;
		sp.color = Color.black;
		// The second assignment replaces the first and gives black at 70% alpha, which darkens
		// whatever lies behind it.
		sp.color = new Color (0f, 0f, 0f, 0.7f);

		tempAnchor = tempTransform.gameObject.GetComponent<UIAnchor>();

		if (ManageScript.isDebug)
			tempAnchor.runOnlyOnce = false;
		else tempAnchor.runOnlyOnce = true;
		
		tempAnchor.side = UIAnchor.Side.TopLeft;
		// An offset of -0.1 and 0.1 at 1.2 times the size makes the shadow overhang every edge by
		// 10%. On 720x1280 it starts 72 px left of and 128 px above the corner and spans 864 x
		// 1536 px.
		tempAnchor.relativeOffset = new Vector2 (-0.1f, 0.1f);

		tempStretch = tempTransform.gameObject.GetComponent<UIStretch>();

		if (ManageScript.isDebug)
			tempStretch.runOnlyOnce = false;
		else tempStretch.runOnlyOnce = true;
		
		tempStretch.style = UIStretch.Style.Both;
		tempStretch.relativeSize = new Vector2 (1.2f, 1.2f);

		// ===========================================================================
		// Paint
		// ===========================================================================
		
		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3 (0f, 0f, -20f), Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Paint");
		tempTransform.parent = ParentObject;

		formPaint = tempTransform;

		comment = tempTransform;

		sp = tempTransform.gameObject.GetComponent<UISprite>();
		sp.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sp.spriteName = "shield_icon";
		sp.type = UISprite.Type.Simple;
		sp.depth = 21;
		sp.pivot = UIWidget.Pivot.Center;

		tempAnchor = tempTransform.gameObject.GetComponent<UIAnchor>();
		tempAnchor.side = UIAnchor.Side.TopLeft;
		tempAnchor.relativeOffset = new Vector2 (0.765f, -0.95f);
		// Unlike the skip button, this anchor and stretch keep running whether or not the build is
		// a debug build, so the icon tracks layout changes every frame.
		tempAnchor.runOnlyOnce = false;

		tempStretch = tempTransform.gameObject.GetComponent<UIStretch>();
		tempStretch.style = UIStretch.Style.Both;
		tempStretch.relativeSize = new Vector2 (0.2f, ManageScript.getRelativeSize(0.2f));
		tempStretch.runOnlyOnce = false;

		boxCollider = tempTransform.gameObject.GetComponent<BoxCollider>();
		
		// Removing the prefab's collider leaves the Paint icon display-only, so touches do not hit
		// it.
		if (null != boxCollider)
			Destroy (boxCollider);

		// ===========================================================================
		// Arrow
		// ===========================================================================
		
		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3 (0f, 0f, -20f), Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Arrow");
		tempTransform.parent = ParentObject;
		
		formArrow = tempTransform;
		
		sp = tempTransform.gameObject.GetComponent<UISprite>();
		sp.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sp.spriteName = "c_arrow_2";
		sp.type = UISprite.Type.Simple;
		sp.depth = 21;
		sp.pivot = UIWidget.Pivot.Bottom;
		
		tempAnchor = tempTransform.gameObject.GetComponent<UIAnchor>();
		tempAnchor.side = UIAnchor.Side.Top;
		// At this point comment holds the Paint icon, so the arrow sits above Paint with its
		// bottom pivot at the anchor point and follows it.
		tempAnchor.container = comment.gameObject;
		tempAnchor.relativeOffset = new Vector2 (0f, -0.2f);
		tempAnchor.runOnlyOnce = false;
		
		tempStretch = tempTransform.gameObject.GetComponent<UIStretch>();
		tempStretch.style = UIStretch.Style.Both;
		tempStretch.relativeSize = new Vector2 (0.097f, ManageScript.getRelativeSize(0.097f));
		tempStretch.runOnlyOnce = false;
		
		boxCollider = tempTransform.gameObject.GetComponent<BoxCollider>();
		
		if (null != boxCollider)
			Destroy (boxCollider);

		// ===========================================================================
		// Cancel
		// ===========================================================================
		
		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3 (0f, 0f, -20f), Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Cancel");
		tempTransform.parent = ParentObject;
		
		formCancel = tempTransform;
		
		// This reassignment makes Arrow Cancel, built next, anchor to the Cancel icon instead of
		// Paint.
		comment = tempTransform;
		
		sp = tempTransform.gameObject.GetComponent<UISprite>();
		sp.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sp.spriteName = "cancel_icon";
		sp.type = UISprite.Type.Simple;
		sp.depth = 21;
		sp.pivot = UIWidget.Pivot.Center;
		
		tempAnchor = tempTransform.gameObject.GetComponent<UIAnchor>();
		tempAnchor.side = UIAnchor.Side.TopLeft;
		tempAnchor.relativeOffset = new Vector2 (0.905f, -0.95f);
		tempAnchor.runOnlyOnce = false;
		
		tempStretch = tempTransform.gameObject.GetComponent<UIStretch>();
		tempStretch.style = UIStretch.Style.Both;
		tempStretch.relativeSize = new Vector2 (0.2f, ManageScript.getRelativeSize(0.2f));
		tempStretch.runOnlyOnce = false;
		
		boxCollider = tempTransform.gameObject.GetComponent<BoxCollider>();
		
		if (null != boxCollider)
			Destroy (boxCollider);

		// ===========================================================================
		// Arrow Cancel
		// ===========================================================================
		
		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3 (0f, 0f, -20f), Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Arrow Cancel");
		tempTransform.parent = ParentObject;
		
		formArrowCancel = tempTransform;
		
		sp = tempTransform.gameObject.GetComponent<UISprite>();
		sp.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sp.spriteName = "c_arrow_2";
		sp.type = UISprite.Type.Simple;
		sp.depth = 21;
		sp.pivot = UIWidget.Pivot.Bottom;
		
		tempAnchor = tempTransform.gameObject.GetComponent<UIAnchor>();
		tempAnchor.side = UIAnchor.Side.Top;
		// Here comment holds the Cancel icon, so this second arrow follows Cancel the way the
		// first follows Paint.
		tempAnchor.container = comment.gameObject;
		tempAnchor.relativeOffset = new Vector2 (0f, -0.2f);
		tempAnchor.runOnlyOnce = false;
		
		tempStretch = tempTransform.gameObject.GetComponent<UIStretch>();
		tempStretch.style = UIStretch.Style.Both;
		tempStretch.relativeSize = new Vector2 (0.097f, ManageScript.getRelativeSize(0.097f));
		tempStretch.runOnlyOnce = false;
		
		boxCollider = tempTransform.gameObject.GetComponent<BoxCollider>();
		
		if (null != boxCollider)
			Destroy (boxCollider);

		// ===========================================================================
		// Touch Plane
		// ===========================================================================

		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3 (0f, 0f, -100f), Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Touch Plane");
		tempTransform.parent = ParentObject;
		// Assigning parent keeps the world position from Instantiate, so the local position is set
		// again to place the plane at z -100 relative to ParentObject.
		tempTransform.localPosition = new Vector3 (0, 0, -100);

		formTouch = tempTransform;
		
		sp = tempTransform.gameObject.GetComponent<UISprite>();
		sp.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sp.spriteName = "game_box_1";
		sp.depth = 19;
		sp.type = UISprite.Type.Simple;
		sp.pivot = UIWidget.Pivot.TopLeft;
		// Alpha 0 makes the plane invisible. The collider added below still lets it catch taps and
		// send them to OnNext.
		sp.alpha = 0f;
		
		componentTweenColor = tempTransform.gameObject.GetComponent<TweenColor>();
		
		if (null != componentTweenColor)
			Destroy (componentTweenColor);
		
		tempAnchor = tempTransform.gameObject.GetComponent<UIAnchor>();

		tempAnchor.runOnlyOnce = false;
		
		tempAnchor.side = UIAnchor.Side.TopLeft;
		tempAnchor.relativeOffset = new Vector2 (-0.1f, 0.1f);
		
		tempStretch = tempTransform.gameObject.GetComponent<UIStretch>();
		
		tempStretch.runOnlyOnce = false;
		tempStretch.style = UIStretch.Style.Both;
		tempStretch.relativeSize = new Vector2 (1.2f, 1.2f);

		tempInvokeUI = tempTransform.gameObject.AddComponent<InvokeUI>();
		tempInvokeUI.scriptWithMethodToInvoke = this;
		tempInvokeUI.methodToInvoke = "OnNext";

		NGUITools.AddWidgetCollider (tempTransform.gameObject);
		
		// ===========================================================================
		// Tutorial Touch Screen
		// ===========================================================================

		// Finger Parent
		tempObject = new GameObject();
		tempTransform = tempObject.transform;
		tempTransform.name = string.Format ("Finger Parent");
		tempTransform.parent = ParentObject;
		
		// Make creates this empty parent and adds nothing under it.
		formParentFinger = tempTransform;

		tempTransform = Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3 (0f, 0f, -30f), Quaternion.identity) as Transform;
		tempTransform.name = string.Format ("Tutorial Touch Screen");
		tempTransform.parent = ParentObject;

		formTouchScreen = tempTransform;

		sp = tempTransform.gameObject.GetComponent<UISprite>();
		sp.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_02/", "Prefab_UI_02_Image") as GameObject).GetComponent<UIAtlas>();
		sp.depth = 31;
		sp.spriteName = "touch_screen_icon";
		sp.type = UISprite.Type.Simple;
		sp.pivot = UIWidget.Pivot.Center;
		
		tempAnchor = tempTransform.gameObject.GetComponent<UIAnchor>();
		tempAnchor.runOnlyOnce = false;
		tempAnchor.side = UIAnchor.Side.TopLeft;
		tempAnchor.relativeOffset = new Vector2 (0.498f, -0.404f);
		
		tempStretch = tempTransform.gameObject.GetComponent<UIStretch>();
		tempStretch.style = UIStretch.Style.Both;
		tempStretch.relativeSize = new Vector2 (0.62f, 0.059f);

		boxCollider = tempTransform.gameObject.GetComponent<BoxCollider>();
		
		if (null != boxCollider)
			Destroy (boxCollider);
		
		// Ping-pong Tween Alpha
		componentTweenAlpha = tempTransform.gameObject.AddComponent<TweenAlpha>();
		componentTweenAlpha.from = 0f;
		componentTweenAlpha.to = 1f;
		componentTweenAlpha.delay = 1f;
		componentTweenAlpha.duration = 1f;
		componentTweenAlpha.style = UITweener.Style.PingPong;
		componentTweenAlpha.enabled = true;

		// =========================================================================================================

		formComment.gameObject.SetActive (false);
		formTouch.gameObject.SetActive (false);
		formTimer.gameObject.SetActive (false);
		formTouchSFX.gameObject.SetActive (false);

		formPaint.gameObject.SetActive (false);
		formCancel.gameObject.SetActive (false);
		formArrow.gameObject.SetActive (false);
		formArrowCancel.gameObject.SetActive (false);
		formTouchScreen.gameObject.SetActive (false);

		// Set here as well as in OnEnable, so instance points to this component once Make
		// finishes.
		instance = this;
	}

	/// <summary>
	/// OK handler for the skip popup. It resets the stage with false, then changes scene if
	/// isTutorial is above zero. Otherwise it sends the value for 1 through SendMyTutorial.
	/// </summary>
	void OnAllowSkip ()
	{
		ManageScript.MyInformation.resetStage (false);

		if (ManageScript.MyInformation.isTutorial > 0)
		{
			ManageScript.ChangeScene ("home");
		}
		else
		{
			networkMain.Instance.net.SendMyTutorial (ManageScript.getBitToInt(1));
		}
	}

	void OnSkip ()
	{
		// Any popup already held by ManageScript is destroyed first, so that reference keeps only
		// one popup.
		if (null != ManageScript.instance.TopPopUpObject)
			Destroy (ManageScript.instance.TopPopUpObject);
		
		ManageScript.instance.TopPopUpObject = new GameObject ("TopPopUp");
		TopPopUpSimple simple = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
		
		simple.setMainString (6121);
		simple.setDescriptionString (6165);
		simple.setOkString (6166);
		// Unlike the clear popup, this one has the quit button enabled, so the player can back out
		// of skipping.
		simple.setQuitButton (true);

		simple.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
	
		simple.scriptToInvoke = this;
		// The popup calls OnAllowSkip by this name when OK is pressed.
		simple.OKmethodToInvoke = "OnAllowSkip";

		simple.showTopPopUp ();
	}

	/// <summary>
	/// Same flow as OnAllowSkip. The one difference is the value sent when isTutorial is zero or
	/// below.
	/// </summary>
	void OnAllowClear ()
	{
		ManageScript.MyInformation.resetStage (false);
		
		if (ManageScript.MyInformation.isTutorial > 0)
		{
			ManageScript.ChangeScene ("home");
		}
		else
		{
			// The values for 0 and 1 are combined with bitwise OR, so this sends both where the
			// skip path sends only the one for 1.
			networkMain.Instance.net.SendMyTutorial (ManageScript.getBitToInt(0) | ManageScript.getBitToInt(1));
		}
	}

	void OnClear ()
	{
		// The skip button is destroyed and its field nulled first. This keeps it from being tapped
		// while the clear popup is open and makes repeat calls pass the null check.
		if (null != formSkip)
		{
			Destroy (formSkip.gameObject);
			formSkip = null;
		}

		if (null != ManageScript.instance.TopPopUpObject)
			Destroy (ManageScript.instance.TopPopUpObject);

		ManageScript.instance.isDontDestroyTopPopUp = true;

		ManageScript.instance.TopPopUpObject = new GameObject ("TopPopUp");
		TopPopUpSimple simple = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
		
		simple.setMainString (6121);
		simple.setDescriptionString (6163);
		simple.setOkString (6166);
		// No quit button is shown, so OK, which leads to OnAllowClear, is the button this popup
		// offers.
		simple.setQuitButton (false);
		
		simple.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
		
		simple.scriptToInvoke = this;
		simple.OKmethodToInvoke = "OnAllowClear";
		
		simple.showTopPopUp ();
	
		// Background audio is paused before the clear effect plays so the effect is heard on its
		// own.
		ManageScript.instance.PauseBackgroundSound ();
		ManageScript.instance.PlaySoundEffect (eSoundName.stage_sound___stage_clear_01);
	}

	public void StartTutorial()
	{
		// Passes TutorialState as the callback for the Tutorial group, with 0 as the third
		// argument. Tutorial then reports each step's state through that callback.
		Tutorial.StartTutorial (designData.stDesignTutorial.TutorialGroup.Tutorial, TutorialState, 0);
	}
	
	private void TutorialState(Tutorial.Tutorial_State state, int step)
	{
		// Every Invoke step plays the popup sound first. After that, only steps 1, 15, 16, 17, 21,
		// 24, 26 and 29 do anything extra, and every other step stops at the sound.
		if (state == Tutorial.Tutorial_State.Invoke)
		{
			ManageScript.instance.PlaySoundEffect (eSoundName.interface___pop_up_01);

			if (step == 1)
			{
				Tutorial._tutorial.HideTouchScreen ();
			}

			else if (step == 15)
			{
				// Touch is locked and the tutorial's comment, character and image are hidden while
				// the board crashes. PuzzleCrashStep3 restores all four roughly four seconds later
				// (1 + 1 + 2 s).
				Tutorial._tutorial.SetTouchLock(true);
				Tutorial._tutorial._comment.gameObject.SetActive (false);
				Tutorial._tutorial._chracter.gameObject.SetActive (false);
				Tutorial._tutorial._prefabImage.SetActive (false);
				Invoke ("PuzzleCrashStep1", 1f);
			}

			else if (step == 16)
			{
				// Like step 15, but _prefabImage is neither hidden here nor restored by
				// FailCrashStep3. The chain runs 1 + 1 + 1 s before touch is unlocked.
				Tutorial._tutorial.SetTouchLock(true);
				Tutorial._tutorial._comment.gameObject.SetActive (false);
				Tutorial._tutorial._chracter.gameObject.SetActive (false);
				Invoke ("FailCrashStep1", 1f);
			}

			else if (step == 17)
			{
				// Requires a scene object named stat with the child path my/hp. GameObject.Find
				// returns null when none exists, and the chained calls then throw.
				GameObject gameObj = GameObject.Find ("stat").transform.FindChild ("my").FindChild ("hp").gameObject;
				GameObject newObj;
				
				// NGUITools.AddChild instantiates a copy of the hp object under the tutorial
				// object. The original stays where it is, and only the copy is moved and scaled.
				newObj = NGUITools.AddChild (Tutorial._tutorial._tutorialObject, gameObj);
				
				newObj.transform.localPosition = new Vector3 (-107.16f, 383.52f, 0f);
				newObj.transform.localScale = new Vector3 (1.41f, 1.41f, 1.41f);

				UIPanel tempPanel = newObj.AddComponent<UIPanel> ();
				// The copy gets its own UIPanel at depth 60, which draws it above panels with
				// lower depth.
				tempPanel.depth = 60;
			}

			else if (step == 21)
			{
				MakePuzzle.stPuzzle[,] puzzle = null;
				puzzle = MakePuzzle.instance.getPuzzleArray ();
				// Cell [0,3] is the one that steps 26 and 16 later protect and crash. This step
				// only swaps its sprite.
				puzzle[0, 3].nguiSprite.spriteName = "block_sample_3";
			}

			else if (step == 24)
			{
				ManageScene.m_Instance.m_MakeGame.OnPaint ();
			}

			else if (step == 26)
			{
				MakePuzzle.stPuzzle[,] puzzle = null;

				puzzle = MakePuzzle.instance.getPuzzleArray ();

				// The state is set to Solid before OnProtect is called on the same cell.
				puzzle[0,3].invokePuzzle.state = ePuzzleState.Solid;
				puzzle[0,3].invokePuzzle.OnProtect ();
			}

			else if (step == 29)
			{
				ManageScene.m_Instance.m_MakeGame.OnCrash ();
			}
		}
		else if (state == Tutorial.Tutorial_State.Skip)
		{
			// A skip reported by Tutorial is treated like a clear. It goes straight to
			// OnAllowClear with no popup and no sound, and sends the combined value.
			OnAllowClear();
		}
		else if (state == Tutorial.Tutorial_State.End)
		{
			// The normal end plays the same pause and clear sound as OnClear but skips its popup.
			ManageScript.instance.PauseBackgroundSound ();
			ManageScript.instance.PlaySoundEffect (eSoundName.stage_sound___stage_clear_01);
			OnAllowClear();
		}
	}

	void PuzzleCrashStep1 ()
	{
		MakePuzzle.stPuzzle[,] puzzle = null;

		puzzle = MakePuzzle.instance.getPuzzleArray ();

		List <InvokePuzzle> list = new List <InvokePuzzle>();

		// Crashes the four cells at indices 0 through 4 other than [0,3], leaving the cell that
		// steps 21 and 26 work on.
		list.Add (puzzle[0,0].invokePuzzle);
		list.Add (puzzle[0,1].invokePuzzle);
		list.Add (puzzle[0,2].invokePuzzle);
		list.Add (puzzle[0,4].invokePuzzle);

		foreach (InvokePuzzle invokePuzzle in list)
		{
			invokePuzzle.runCrash ();
		}

		// Invoke cannot pass arguments, so the next step finds the puzzle array again and rebuilds
		// the same list.
		Invoke ("PuzzleCrashStep2", 1f);
	}

	void PuzzleCrashStep2 ()
	{
		MakePuzzle.stPuzzle[,] puzzle = null;
		
		puzzle = MakePuzzle.instance.getPuzzleArray ();
		
		List <InvokePuzzle> list = new List <InvokePuzzle>();
		
		list.Add (puzzle[0,0].invokePuzzle);
		list.Add (puzzle[0,1].invokePuzzle);
		list.Add (puzzle[0,2].invokePuzzle);
		list.Add (puzzle[0,4].invokePuzzle);
		
		foreach (InvokePuzzle invokePuzzle in list)
		{
			// The three crash effects are started on each cell before puzzleCrash is called for
			// the whole list.
			invokePuzzle.sfxCrash();
			invokePuzzle.sfxCrashIng();
			invokePuzzle.sfxCrashForceIng();
		}	

		MakePuzzle.instance.puzzleCrash (true, list, false);
		
		// Two seconds, unlike the one-second gaps elsewhere, pass before touch and the hidden
		// tutorial pieces come back.
		Invoke ("PuzzleCrashStep3", 2f);
	}

	void PuzzleCrashStep3 ()
	{
		// Reverses exactly what step 15 turned off: the touch lock, comment, character and image.
		Tutorial._tutorial.SetTouchLock(false);
		Tutorial._tutorial._comment.gameObject.SetActive (true);
		Tutorial._tutorial._chracter.gameObject.SetActive (true);
		Tutorial._tutorial._prefabImage.SetActive (true);
	}

	void FailCrashStep1 ()
	{
		MakePuzzle.stPuzzle[,] puzzle = null;
		
		puzzle = MakePuzzle.instance.getPuzzleArray ();
		
		// Single-cell version of PuzzleCrashStep1, acting on [0,3] alone.
		puzzle [0, 3].invokePuzzle.runCrash ();
		
		Invoke ("FailCrashStep2", 1f);
	}
	
	void FailCrashStep2 ()
	{
		MakePuzzle.stPuzzle[,] puzzle = null;
		
		puzzle = MakePuzzle.instance.getPuzzleArray ();
		
		puzzle [0, 3].invokePuzzle.sfxCrash ();
		puzzle [0, 3].invokePuzzle.sfxCrashIng ();
		puzzle [0, 3].invokePuzzle.sfxCrashForceIng ();
		
		// The same InvokePuzzle is passed in both the second and third argument positions of this
		// puzzleCrash overload.
		MakePuzzle.instance.puzzleCrash (true, puzzle [0, 3].invokePuzzle, puzzle [0, 3].invokePuzzle, false);
		
		Invoke ("FailCrashStep3", 1f);
	}
	
	void FailCrashStep3 ()
	{
		// This runs about two seconds after step 16. If Tutorial._tutorial or its pieces have been
		// destroyed by then, the guards make the call stop or skip them instead of throwing.
		if (null == Tutorial._tutorial)
			return;

		Tutorial._tutorial.SetTouchLock(false);

		if (null != Tutorial._tutorial._comment)
			Tutorial._tutorial._comment.gameObject.SetActive (true);

		if (null != Tutorial._tutorial._chracter)
			Tutorial._tutorial._chracter.gameObject.SetActive (true);
	}

	void OnProcess ()
	{
	}

	void OnNext ()
	{
	}
}
