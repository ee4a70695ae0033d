/*
 * Builds and removes the overlay used by the tower tutorials. Everything hangs under one root
 * transform beneath ParentObject: a group holding a speech bubble, its label and a character
 * picture; a second, anchored bubble with its own label; a dark shadow; an invisible full-screen
 * touch plane; and a pulsing touch icon. OnMakeTowerTutorial and OnMakeTower2Tutorial build the
 * same tree but use different text ids, bubble layouts and touch handlers. OnNextTower2Tutorial
 * moves tutorialStep forward on each accepted touch, and the clear methods reset the shared step
 * and timer fields, destroy the root and send an updated tutorial bit mask.
 */
using UnityEngine;

public partial class MakeGame : MonoBehaviour
{
	public void OnMakeTowerTutorial()
	{
		// Each object below is built in the same variable, and its Transform is kept in a form or
		// label field when later steps must show, hide or retext it.
		GameObject newGameObject = null;
		Transform makeObject = null;
		Transform parentObject = null;

		BoxCollider boxCollider;
		InvokeUI invokeUI;

		UISprite uiSprite;
		UIAnchor uiAnchor;
		UIStretch uiStretch;
		UILabel uiLabel;

		TweenColor tweenColor;
		TweenAlpha tweenAlpha;

		// 전체 폼
		newGameObject = new GameObject();
		makeObject = newGameObject.transform;
		// This root owns every object made here, so destroying it in a clear method removes the
		// whole overlay at once.
		makeObject.name = string.Format("Tutorial");
		makeObject.parent = ParentObject;
		makeObject.localScale = new Vector3(1f, 1f, 1f);

		formTutorialParent = makeObject;

		// 말풍선 전체 폼
		newGameObject = new GameObject();
		makeObject = newGameObject.transform;
		// An empty group holding the first bubble, its label and the character, so one SetActive
		// call on formComment shows or hides all three.
		makeObject.name = string.Format("Comment Parent");
		makeObject.parent = formTutorialParent;
		makeObject.localScale = new Vector3(1f, 1f, 1f);

		parentObject = makeObject;

		formComment = makeObject;

		// 말풍선
		makeObject = ((Transform)Object.Instantiate(
			ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -20f),
			Quaternion.identity));

		makeObject.name = string.Format("Comment");
		makeObject.parent = parentObject;

		uiSprite = makeObject.gameObject.GetComponent<UISprite>();
		// The atlas is read from the asset bundle again each time it is needed; each sprite here
		// takes its images from that atlas.
		uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.
			GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		uiSprite.spriteName = "OUTLINE_BOX_03";
		// Depths layer the overlay: shadow and touch plane 19, bubbles 20, labels and character
		// 21, touch icon 31.
		uiSprite.depth = 20;
		uiSprite.type = UISprite.Type.Sliced;
		uiSprite.pivot = UIWidget.Pivot.TopLeft;

		// This bubble and the pieces beside it are placed with fixed local XY values rather than a
		// UIAnchor and UIStretch like the second bubble.
		ManageScript.setLocalPositionXY(makeObject, 0.323f, -0.686f);
		ManageScript.setLocalScaleXY(makeObject, 0.519f, 0.196f);

		// 말풍선 텍스트
		makeObject = ((Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity));
		makeObject.name = string.Format("Comment Label");
		makeObject.parent = parentObject;

		uiLabel = makeObject.gameObject.GetComponent<UILabel>();
		uiLabel.pivot = UIWidget.Pivot.Center;
		uiLabel.depth = 21;
		uiLabel.alignment = NGUIText.Alignment.Center;

		// Text comes from the string table by id; labelComment keeps the label so later steps can
		// set new text on it.
		ManageScript.setLabelfromTable(9013, uiLabel);
		labelComment = uiLabel;

		ManageScript.setLocalPositionXY(makeObject, 0.578f, -0.7815f);
		ManageScript.setLocalScaleXY(makeObject, 0.456f, 0.123f);

		// 말풍선 캐릭터
		newGameObject = new GameObject();
		makeObject = newGameObject.transform;
		// localPosition is set before parenting, and setLocalPositionXY below sets X and Y again
		// after the parent is assigned.
		makeObject.localPosition = Vector3.zero;
		makeObject.name = "Comment Character";
		makeObject.parent = parentObject;

		UITexture texture = makeObject.gameObject.AddComponent<UITexture>();
		texture.mainTexture = AssetBundleManager.Instance.
			GetAssetBundle("characterList/", "c9") as Texture2D;
		texture.uvRect = new Rect(0f, 0f, 1f, 1f);
		// The texture is drawn with an unlit transparent shader so the alpha in the character
		// image is kept.
		texture.shader = Shader.Find("Unlit/Transparent Colored");
		texture.depth = 21;
		texture.pivot = UIWidget.Pivot.Center;

		ManageScript.setLocalPositionXY(makeObject, 0.149f, -0.925f);
		ManageScript.setLocalScaleXY(makeObject, 0.988f, 0.658f);

		// 말풍선 2
		makeObject = ((Transform)Object.Instantiate(
			ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -20f),
			Quaternion.identity));

		makeObject.name = string.Format("Comment 2");
		// The second bubble is parented straight to the root, not to the comment group, so it can
		// be shown while the first group stays hidden.
		makeObject.parent = formTutorialParent;

		parentObject = makeObject;

		formComment2 = makeObject;

		uiSprite = makeObject.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.
			GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		uiSprite.spriteName = "OUTLINE_BOX_03";
		uiSprite.depth = 20;
		uiSprite.type = UISprite.Type.Sliced;
		uiSprite.pivot = UIWidget.Pivot.TopLeft;
		// Flipping horizontally mirrors the bubble outline, so its tail points the other way from
		// the first bubble's.
		uiSprite.flip = UISprite.Flip.Horizontally;

		uiAnchor = makeObject.gameObject.GetComponent<UIAnchor>();
		// With runOnlyOnce false the anchor and stretch are applied again on later updates, so the
		// bubble keeps the same screen-relative place and size when the screen changes.
		uiAnchor.runOnlyOnce = false;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		// Offsets and sizes are fractions of the screen measured from the top-left corner; here
		// the bubble starts 18.1% in from the left and 72.1% down, and it is 75.3% wide and 9.7%
		// tall.
		uiAnchor.relativeOffset = new Vector2(0.181f, -0.721f);

		uiStretch = makeObject.gameObject.GetComponent<UIStretch>();
		uiStretch.runOnlyOnce = false;
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.relativeSize = new Vector2(0.753f, 0.097f);

		// 말풍선 2 텍스트
		makeObject = ((Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity));
		makeObject.name = string.Format("Comment 2 Label");
		makeObject.parent = parentObject;

		uiLabel = makeObject.gameObject.GetComponent<UILabel>();
		uiLabel.pivot = UIWidget.Pivot.Center;
		uiLabel.depth = 21;
		uiLabel.alignment = NGUIText.Alignment.Center;

		ManageScript.setLabelfromTable(9014, uiLabel);
		labelComment2 = uiLabel;

		// The label gets its own anchor and stretch, so it is placed against the screen and not by
		// its parent bubble's transform.
		uiAnchor = makeObject.gameObject.GetComponent<UIAnchor>();
		uiAnchor.runOnlyOnce = false;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		uiAnchor.relativeOffset = new Vector2(0.556f, -0.765f);
		
		uiStretch = makeObject.gameObject.GetComponent<UIStretch>();
		uiStretch.runOnlyOnce = false;
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.relativeSize = new Vector2(0.7f, 0.036f);

		// 그림자(위)
		makeObject = ((Transform)Object.Instantiate(
			ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -25f),
			Quaternion.identity));

		makeObject.name = string.Format("Shadow Up");
		makeObject.parent = formTutorialParent;

		// formShadow is never hidden in this method, so the dark layer shows as soon as the
		// overlay is built, while the other parts wait for a step to activate them.
		formShadow = makeObject;

		parentObject = makeObject;

		// Any TweenColor that comes with the prefab is removed so it cannot override the fixed
		// black colour set below.
		tweenColor = makeObject.gameObject.GetComponent<TweenColor>();
		if (null != tweenColor)
		{
			Destroy(tweenColor);
		}

		uiSprite = makeObject.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.
			GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		uiSprite.spriteName = "game_box_1";
		uiSprite.depth = 19;
		uiSprite.type = UISprite.Type.Simple;
		uiSprite.pivot = UIWidget.Pivot.TopLeft;
		uiSprite.color = Color.black;
		// The alpha of 0.7 dims the game behind the overlay without hiding it fully.
		uiSprite.color = new Color(0f, 0f, 0f, 0.7f);

		uiAnchor = makeObject.gameObject.GetComponent<UIAnchor>();
		uiAnchor.runOnlyOnce = false;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		// An offset of -0.1, 0.1 with a size of 1.2 makes the shadow reach past every edge; for a
		// screen width of 1.0 it runs from -0.1 to 1.1, so a margin of 10% lies outside the screen
		// on each side.
		uiAnchor.relativeOffset = new Vector2(-0.1f, 0.1f);

		uiStretch = makeObject.gameObject.GetComponent<UIStretch>();
		uiStretch.runOnlyOnce = false;
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.relativeSize = new Vector2(1.2f, 1.2f);

		// 그림자(아래), 터치 전담
		makeObject = ((Transform)Object.Instantiate(
			ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -100f),
			Quaternion.identity));

		makeObject.name = string.Format("Touch Plane");
		makeObject.parent = formTutorialParent;
		// localPosition is set again after parenting so that the z of -100 is measured from the
		// root rather than in world space.
		makeObject.localPosition = new Vector3(0f, 0f, -100f);

		formTouch = makeObject;

		uiSprite = makeObject.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.
			GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		uiSprite.spriteName = "game_box_1";
		uiSprite.depth = 19;
		uiSprite.type = UISprite.Type.Simple;
		uiSprite.pivot = UIWidget.Pivot.TopLeft;
		// With alpha 0 the plane cannot be seen, but it keeps the collider added below and so
		// takes every touch on the screen.
		uiSprite.alpha = 0f;

		tweenColor = makeObject.gameObject.GetComponent<TweenColor>();
		if (null != tweenColor)
		{
			Destroy(tweenColor);
		}

		uiAnchor = makeObject.gameObject.GetComponent<UIAnchor>();
		uiAnchor.runOnlyOnce = false;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		uiAnchor.relativeOffset = new Vector2(-0.1f, 0.1f);

		uiStretch = makeObject.gameObject.GetComponent<UIStretch>();
		uiStretch.runOnlyOnce = false;
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.relativeSize = new Vector2(1.2f, 1.2f);

		// InvokeUI is given this script and a method name, so a touch on the plane leads to
		// OnNextTowerTutorial; the name must match a public method here exactly.
		invokeUI = makeObject.gameObject.AddComponent<InvokeUI>();
		invokeUI.scriptWithMethodToInvoke = this;
		invokeUI.methodToInvoke = "OnNextTowerTutorial";
		// The collider is sized from the widget, so it covers the same 1.2-by-1.2 stretched area
		// as the shadow.
		NGUITools.AddWidgetCollider(makeObject.gameObject);

		// 클릭해주세요
		makeObject = ((Transform)Object.Instantiate(
			ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -30f),
			Quaternion.identity));

		makeObject.name = string.Format("Tutorial Touch Screen");
		makeObject.parent = formTutorialParent;

		formTouchScreen = makeObject;

		uiSprite = makeObject.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.
			GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image")).GetComponent<UIAtlas>();
		uiSprite.depth = 31;
		// This icon uses the second UI atlas and the highest depth in the overlay, so it draws
		// above the bubbles.
		uiSprite.spriteName = "touch_screen_icon";
		uiSprite.type = UISprite.Type.Simple;
		uiSprite.pivot = UIWidget.Pivot.Center;

		uiAnchor = makeObject.gameObject.GetComponent<UIAnchor>();
		uiAnchor.runOnlyOnce = false;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		uiAnchor.relativeOffset = new Vector2(0.498f, -0.404f);

		uiStretch = makeObject.gameObject.GetComponent<UIStretch>();
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.relativeSize = new Vector2(0.62f, 0.059f);

		boxCollider = makeObject.gameObject.GetComponent<BoxCollider>();
		// Removing the prefab's collider leaves the icon with no collider of its own, so touches
		// over it reach the touch plane.
		if (null != boxCollider)
		{
			Destroy(boxCollider);
		}

		tweenAlpha = makeObject.gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
		// Ping-pong from alpha 0 to 1 with a delay of 1 and a duration of 1: after one second the
		// icon fades in over one second, then fades back and forth for as long as the tween is
		// enabled.
		tweenAlpha.delay = 1f;
		tweenAlpha.duration = 1f;
		tweenAlpha.style = UITweener.Style.PingPong;
		tweenAlpha.enabled = true;

		// Bubbles, touch plane and icon start hidden; a step method must activate the parts it
		// needs, and the touch plane must be active before any touch can be taken.
		formComment.gameObject.SetActive(false);
		formComment2.gameObject.SetActive(false);
		formTouch.gameObject.SetActive(false);
		formTouchScreen.gameObject.SetActive(false);
	}

	public void OnNextTowerTutorial()
	{
		// A touch in the first tower tutorial is passed on to Tutorial.StartTutorial with the
		// tower group, TowerTutorialState and 0.
		Tutorial.StartTutorial(designData.stDesignTutorial.TutorialGroup.Tower, TowerTutorialState, 0);
	}

	/// <summary>
	/// Ends the second tower tutorial and puts back the fields that step 1 of OnNextTower2Tutorial
	/// changed.
	/// </summary>
	public void OnClearTower2Tutorial()
	{
		// Setting the step to 0 and stopping the hold timer means a later call to
		// OnNextTower2Tutorial begins again at step 1 and passes the hold check.
		tutorialStep = 0;
		fTouchHoldTimerStart = false;
		fTouchHoldTimer = 0f;
		fPrevTouchHoldTimer = 0f;

		// Destroying the root takes every child built by the make methods with it; the form fields
		// are then set to null so they no longer point at destroyed objects.
		Destroy(formTutorialParent.gameObject);
		formTutorialParent = null;
		formComment = null;
		formComment2 = null;
		formShadow = null;
		formParentFinger = null;
		formTouchScreen = null;

		// getBitToInt(4) is ORed into the current isTutorial mask and the result is sent, so
		// earlier bits stay set; the isTutorial field itself is not assigned here.
		networkMain.Instance.net.SendMyTutorial(ManageScript.MyInformation.isTutorial | ManageScript.getBitToInt(4));
		// Undoes step 1: the fever hold is turned off and the timer runs again, and
		// isFloorMonsterClear is then set to true.
		ManageScript.MyInformation.isFeverHoldTime = false;
		isTimerStart = true;
		isFloorMonsterClear = true;
	}

	public void OnUpdateTower2Tutorial()
	{
	}

    /// <summary>
    /// Builds the same overlay as OnMakeTowerTutorial, with text ids 9017 and 9016, a larger second
    /// bubble near the top-left, a shadow placed after parenting, an icon at depth 34, and a touch
    /// plane that leads to OnNextTower2Tutorial.
    /// </summary>
    public void OnMakeTower2Tutorial()
	{
		GameObject newGameObject = null;
		Transform makeObject = null;
		Transform parentObject = null;
		
		BoxCollider boxCollider;
		InvokeUI invokeUI;
		
		UISprite uiSprite;
		UIAnchor uiAnchor;
		UIStretch uiStretch;
		UILabel uiLabel;
		
		TweenColor tweenColor;
		TweenAlpha tweenAlpha;
		
		// 전체 폼
		newGameObject = new GameObject();
		makeObject = newGameObject.transform;
		makeObject.name = string.Format("Tutorial");
		makeObject.parent = ParentObject;
		makeObject.localScale = new Vector3(1f, 1f, 1f);
		
		formTutorialParent = makeObject;
		
		// 말풍선 전체 폼
		newGameObject = new GameObject();
		makeObject = newGameObject.transform;
		makeObject.name = string.Format("Comment Parent");
		makeObject.parent = formTutorialParent;
		makeObject.localScale = new Vector3(1f, 1f, 1f);
		
		parentObject = makeObject;
		
		formComment = makeObject;
		
		// 말풍선
		makeObject = ((Transform)Object.Instantiate(
			ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -20f),
			Quaternion.identity));
		
		makeObject.name = string.Format("Comment");
		makeObject.parent = parentObject;
		
		uiSprite = makeObject.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.
			GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		uiSprite.spriteName = "OUTLINE_BOX_03";
		uiSprite.depth = 20;
		uiSprite.type = UISprite.Type.Sliced;
		uiSprite.pivot = UIWidget.Pivot.TopLeft;
		
		ManageScript.setLocalPositionXY(makeObject, 0.323f, -0.686f);
		ManageScript.setLocalScaleXY(makeObject, 0.519f, 0.196f);
		
		// 말풍선 텍스트
		makeObject = ((Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity));
		makeObject.name = string.Format("Comment Label");
		makeObject.parent = parentObject;
		
		uiLabel = makeObject.gameObject.GetComponent<UILabel>();
		uiLabel.pivot = UIWidget.Pivot.Center;
		uiLabel.depth = 21;
		uiLabel.alignment = NGUIText.Alignment.Center;
		
		// Step 2 of OnNextTower2Tutorial sets id 9017 on this label again when it shows the
		// comment group.
		ManageScript.setLabelfromTable(9017, uiLabel);
		labelComment = uiLabel;
		
		ManageScript.setLocalPositionXY(makeObject, 0.578f, -0.7815f);
		ManageScript.setLocalScaleXY(makeObject, 0.456f, 0.123f);
		
		// 말풍선 캐릭터
		newGameObject = new GameObject();
		makeObject = newGameObject.transform;
		makeObject.localPosition = Vector3.zero;
		makeObject.name = "Comment Character";
		makeObject.parent = parentObject;
		
		UITexture texture = makeObject.gameObject.AddComponent<UITexture>();
		texture.mainTexture = AssetBundleManager.Instance.
			GetAssetBundle("characterList/", "c9") as Texture2D;
		texture.uvRect = new Rect(0f, 0f, 1f, 1f);
		texture.shader = Shader.Find("Unlit/Transparent Colored");
		texture.depth = 21;
		texture.pivot = UIWidget.Pivot.Center;
		
		ManageScript.setLocalPositionXY(makeObject, 0.149f, -0.925f);
		ManageScript.setLocalScaleXY(makeObject, 0.988f, 0.658f);
		
		// 말풍선 2
		makeObject = ((Transform)Object.Instantiate(
			ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -20f),
			Quaternion.identity));
		
		makeObject.name = string.Format("Comment 2");
		makeObject.parent = formTutorialParent;
		
		parentObject = makeObject;
		
		formComment2 = makeObject;
		
		uiSprite = makeObject.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.
			GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		uiSprite.spriteName = "OUTLINE_BOX_03";
		uiSprite.depth = 20;
		uiSprite.type = UISprite.Type.Sliced;
		uiSprite.pivot = UIWidget.Pivot.TopLeft;
		uiSprite.flip = UISprite.Flip.Horizontally;
		
		uiAnchor = makeObject.gameObject.GetComponent<UIAnchor>();
		uiAnchor.runOnlyOnce = false;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		// The second bubble here sits almost at the top-left corner, starting 1.3% in and 1.4%
		// down, and covers 65.2% of the width and 19% of the height.
		uiAnchor.relativeOffset = new Vector2(0.013f, -0.014f);
		
		uiStretch = makeObject.gameObject.GetComponent<UIStretch>();
		uiStretch.runOnlyOnce = false;
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.relativeSize = new Vector2(0.652f, 0.19f);
		
		// 말풍선 2 텍스트
		makeObject = ((Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity));
		makeObject.name = string.Format("Comment 2 Label");
		makeObject.parent = parentObject;
		
		uiLabel = makeObject.gameObject.GetComponent<UILabel>();
		uiLabel.pivot = UIWidget.Pivot.Center;
		uiLabel.depth = 21;
		uiLabel.alignment = NGUIText.Alignment.Center;
		
		ManageScript.setLabelfromTable(9016, uiLabel);
		labelComment2 = uiLabel;
		
		uiAnchor = makeObject.gameObject.GetComponent<UIAnchor>();
		uiAnchor.runOnlyOnce = false;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		// The label sits inside the bubble above: it starts 34.5% in and 10.6% down, and it is
		// 55.8% wide and 8.3% tall.
		uiAnchor.relativeOffset = new Vector2(0.345f, -0.106f);
		
		uiStretch = makeObject.gameObject.GetComponent<UIStretch>();
		uiStretch.runOnlyOnce = false;
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.relativeSize = new Vector2(0.558f, 0.083f);
		
		// 그림자(위)
		makeObject = ((Transform)Object.Instantiate(
			ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero,
			Quaternion.identity));
		
		makeObject.name = string.Format("Shadow Up");
		makeObject.parent = formTutorialParent;
		makeObject.localPosition = new Vector3(0f, 0f, -25f);
		
		formShadow = makeObject;
		
		parentObject = makeObject;
		
		tweenColor = makeObject.gameObject.GetComponent<TweenColor>();
		if (null != tweenColor)
		{
			Destroy(tweenColor);
		}
		
		uiSprite = makeObject.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.
			GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		uiSprite.spriteName = "game_box_1";
		uiSprite.depth = 19;
		uiSprite.type = UISprite.Type.Simple;
		uiSprite.pivot = UIWidget.Pivot.TopLeft;
		uiSprite.color = Color.black;
		uiSprite.color = new Color(0f, 0f, 0f, 0.7f);
		
		uiAnchor = makeObject.gameObject.GetComponent<UIAnchor>();
		uiAnchor.runOnlyOnce = false;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		uiAnchor.relativeOffset = new Vector2(-0.1f, 0.1f);
		
		uiStretch = makeObject.gameObject.GetComponent<UIStretch>();
		uiStretch.runOnlyOnce = false;
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.relativeSize = new Vector2(1.2f, 1.2f);
		
		// 그림자(아래), 터치 전담
		makeObject = ((Transform)Object.Instantiate(
			ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -100f),
			Quaternion.identity));
		
		makeObject.name = string.Format("Touch Plane");
		makeObject.parent = formTutorialParent;
		makeObject.localPosition = new Vector3(0f, 0f, -100f);
		
		formTouch = makeObject;
		
		uiSprite = makeObject.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.
			GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		uiSprite.spriteName = "game_box_1";
		uiSprite.depth = 19;
		uiSprite.type = UISprite.Type.Simple;
		uiSprite.pivot = UIWidget.Pivot.TopLeft;
		uiSprite.alpha = 0f;
		
		tweenColor = makeObject.gameObject.GetComponent<TweenColor>();
		if (null != tweenColor)
		{
			Destroy(tweenColor);
		}
		
		uiAnchor = makeObject.gameObject.GetComponent<UIAnchor>();
		uiAnchor.runOnlyOnce = false;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		uiAnchor.relativeOffset = new Vector2(-0.1f, 0.1f);
		
		uiStretch = makeObject.gameObject.GetComponent<UIStretch>();
		uiStretch.runOnlyOnce = false;
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.relativeSize = new Vector2(1.2f, 1.2f);
		
		invokeUI = makeObject.gameObject.AddComponent<InvokeUI>();
		invokeUI.scriptWithMethodToInvoke = this;
		// Each touch on this plane calls OnNextTower2Tutorial, which moves the tutorial steps on.
		invokeUI.methodToInvoke = "OnNextTower2Tutorial";
		NGUITools.AddWidgetCollider(makeObject.gameObject);
		
		// 클릭해주세요
		makeObject = ((Transform)Object.Instantiate(
			ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0f, 0f, -30f),
			Quaternion.identity));
		
		makeObject.name = string.Format("Tutorial Touch Screen");
		makeObject.parent = formTutorialParent;
		
		formTouchScreen = makeObject;
		
		uiSprite = makeObject.gameObject.GetComponent<UISprite>();
		uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.
			GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image")).GetComponent<UIAtlas>();
		// Depth 34 keeps the icon above every other widget in this overlay.
		uiSprite.depth = 34;
		uiSprite.spriteName = "touch_screen_icon";
		uiSprite.type = UISprite.Type.Simple;
		uiSprite.pivot = UIWidget.Pivot.Center;
		
		uiAnchor = makeObject.gameObject.GetComponent<UIAnchor>();
		uiAnchor.runOnlyOnce = false;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		uiAnchor.relativeOffset = new Vector2(0.498f, -0.404f);
		
		uiStretch = makeObject.gameObject.GetComponent<UIStretch>();
		uiStretch.style = UIStretch.Style.Both;
		uiStretch.relativeSize = new Vector2(0.62f, 0.059f);
		
		boxCollider = makeObject.gameObject.GetComponent<BoxCollider>();
		if (null != boxCollider)
		{
			Destroy(boxCollider);
		}
		
		tweenAlpha = makeObject.gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
		tweenAlpha.delay = 1f;
		tweenAlpha.duration = 1f;
		tweenAlpha.style = UITweener.Style.PingPong;
		tweenAlpha.enabled = true;
		
		// The parts are hidden here only to be activated again straight away by the step that
		// called this method.
		formComment.gameObject.SetActive(false);
		formComment2.gameObject.SetActive(false);
		formTouch.gameObject.SetActive(false);
		formTouchScreen.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Moves the second tower tutorial on by one step per accepted touch: step 1 builds the overlay
	/// and shows the second bubble, step 2 swaps to the first bubble, and step 3 clears everything.
	/// </summary>
	public void OnNextTower2Tutorial()
	{
		// While the hold timer is running, touches are ignored until fTouchHoldTimer reaches 100,
		// so a touch at 99.9 does nothing and leaves the step unchanged; the timer is not advanced
		// in this method.
		if (fTouchHoldTimerStart && fTouchHoldTimer < 100f)
			return;

		// The step is increased before the switch, so a first call with tutorialStep at 0 runs
		// case 1; values above 3 match no case and do nothing.
		tutorialStep++;

		switch (tutorialStep)
		{
		case 1:
		{
			// Building here replaces the form and label fields with the new objects before the
			// lines below use them.
			OnMakeTower2Tutorial();

			// Holds fever time and stops the game timer during the tutorial; the clear methods put
			// both back.
			ManageScript.MyInformation.isFeverHoldTime = true;
			isTimerStart = false;

			// TouchLabelObject is optional; when present it is moved under the main scene parent
			// and given depth 20, so it is drawn at the same depth as the bubbles.
			if (null != TouchLabelObject)
			{
				TouchLabelObject.parent = ManageScene.m_Instance.m_ParentObject.transform;

				UILabel label = TouchLabelObject.GetComponent<UILabel>();
				if (null != label)
				{
					label.depth = 20;
				}
			}

			// Starts the hold timer, so the next touch is accepted only once the timer reaches
			// 100.
			fTouchHoldTimerStart = true;
				
			formComment2.gameObject.SetActive(true);
				formTouchScreen.gameObject.SetActive(true);
				
				// Resetting before enabling restarts the icon's pulse from alpha 0, with its
				// one-second delay.
				TweenAlpha tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;
				
				// The touch plane is activated last, so touches reach this method only after the
				// step is fully set up.
				formTouch.gameObject.SetActive(true);
				
			ManageScript.instance.PlaySoundEffect(eSoundName.interface___pop_up_01);
			
			ManageScript.setLabelfromTable(9016, labelComment2);
		}
		break;

		case 2:
		{
			if (null != TouchLabelObject)
			{
				// Moves TouchLabelObject to the m_ParentObject_Hide1 parent and lowers its depth
				// to 10, reversing the changes made in step 1.
				TouchLabelObject.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;

				UILabel label = TouchLabelObject.GetComponent<UILabel>();
				if (null != label)
				{
					label.depth = 10;
				}
			}

			// The timer fields are cleared and the timer then started again, so the next touch
			// must wait for a new count from 0 up to 100.
			fTouchHoldTimerStart = false;
			fTouchHoldTimer = 0f;
			fPrevTouchHoldTimer = 0f;

			// The second bubble is hidden and the first comment group shown, while the touch plane
			// and icon stay active from step 1.
			formComment2.gameObject.SetActive(false);

			fTouchHoldTimerStart = true;
			formComment.gameObject.SetActive(true);
			
			TweenAlpha tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
			tweenAlpha.ResetToBeginning();
			tweenAlpha.enabled = true;
			
			ManageScript.instance.PlaySoundEffect(eSoundName.interface___pop_up_01);
			
			ManageScript.setLabelfromTable(9017, labelComment);
		}
		break;

		case 3:
		{
			// The third accepted touch ends the tutorial and destroys the overlay, touch plane
			// included, so no more touches reach this method.
			OnClearTower2Tutorial();
		}
		break;
		}
	}

	/// <summary>
	/// Clears the overlay like OnClearTower2Tutorial, but sends bit 5 and calls towerRetry instead
	/// of setting isFloorMonsterClear.
	/// </summary>
	public void OnClearTower3Tutorial()
	{
		tutorialStep = 0;
		fTouchHoldTimerStart = false;
		fTouchHoldTimer = 0f;
		fPrevTouchHoldTimer = 0f;

		Destroy(formTutorialParent.gameObject);
		formTutorialParent = null;
		formComment = null;
		formComment2 = null;
		formShadow = null;
		formParentFinger = null;
		formTouchScreen = null;
		
		// ORs getBitToInt(5) into the current isTutorial mask and sends the result, keeping any
		// bits already set.
		networkMain.Instance.net.SendMyTutorial(ManageScript.MyInformation.isTutorial | ManageScript.getBitToInt(5));
		ManageScript.MyInformation.isFeverHoldTime = false;
		isTimerStart = true;
		// Called last, after the overlay is destroyed, the fields are reset and the timer is
		// started again.
		towerRetry();
	}
	
	public void OnUpdateTower3Tutorial()
	{
	}

}
