/*
 * Builds, advances and tears down the in-game tutorial overlays for towers 3 and 4, and tears down
 * the tower 5 overlay, all inside the partial MakeGame component. A tutorial starts when its
 * OnNext method runs with tutorialStep at 0. Step 1 calls the matching OnMake method, which builds
 * the widget tree under ParentObject and stores its parts in shared fields such as
 * formTutorialParent, formComment, formTouch, formTouchScreen and labelComment. The invisible
 * Touch Plane then calls the same OnNext method by name on each touch, which moves the step
 * counter on. The last step hands off to a Clear method, which destroys the tree, resets the step
 * and timer fields, sends the updated tutorial flags and resumes the game timer.
 */
using System;
using UnityEngine;


public partial class MakeGame : MonoBehaviour
{
	/// <summary>
	/// Creates all widgets for the tower 3 tutorial and leaves the comment, touch plane and touch
	/// icon inactive. OnNextTower3Tutorial turns them on in step 1. Each call adds a new "Tutorial"
	/// root and overwrites the form fields, so it expects any previous tree to have been cleared.
	/// </summary>
	public void OnMakeTower3Tutorial()
	{
		GameObject _go = null;
		Transform _trans = null;
		Transform _parent = null;
		BoxCollider _boxCollider = null;
		InvokeUI _invokeUI = null;
		UISprite _uiSprite = null;
		UIAnchor _uiAnchor = null;
		UIStretch _uiStretch = null;
		UILabel _uiLabel = null;
		TweenColor _tweenColor = null;
		TweenAlpha _tweenAlpha = null;
		
		// The empty root holds every tutorial widget, so a single Destroy of formTutorialParent in
		// a Clear method removes them all.
		_go = new GameObject();
		_trans = _go.transform;
		_trans.name = string.Format("Tutorial");
		_trans.parent = this.ParentObject;
		_trans.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		formTutorialParent = _trans;
		
		/// <summary>
		/// 코멘트
		/// </summary>
		_go = new GameObject();
		// The comment group is the sprite box, the label and the character picture under one
		// parent. Showing or hiding formComment toggles all three together.
		_trans = _go.transform;
		_trans.name = string.Format("Comment Parent");
		_trans.parent = formTutorialParent;
		_trans.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_parent = _trans;
		formComment = _trans;
		
		_trans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0.0f, 0.0f, -20.0f), Quaternion.identity);
		_go = _trans.gameObject;
		_trans.name = string.Format("Comment");
		_trans.parent = _parent;
		
		_uiSprite = _go.GetComponent<UISprite>();
		// The atlas is fetched from the asset bundle and cast to GameObject on every use. If the
		// bundle lookup returns nothing, the cast result is null and GetComponent throws.
		_uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		_uiSprite.spriteName = "OUTLINE_BOX_03";
		_uiSprite.depth = 20;
		_uiSprite.type = UISprite.Type.Sliced;
		_uiSprite.pivot = UIWidget.Pivot.TopLeft;
		
		ManageScript.setLocalPositionXY(_trans, 0.323f, -0.686f);
		ManageScript.setLocalScaleXY(_trans, 0.519f, 0.196f);
		
		_trans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity);
		_go = _trans.gameObject;
		_trans.name = string.Format("Comment Label");
		_trans.parent = _parent;
		
		_uiLabel = _go.GetComponent<UILabel>();
		_uiLabel.pivot = UIWidget.Pivot.Center;
		_uiLabel.depth = 21;
		_uiLabel.alignment = NGUIText.Alignment.Center;
		// labelComment is kept in a field so later steps can swap its text from the table, for
		// example 9019 in step 2, without searching the hierarchy.
		ManageScript.setLabelfromTable(9018, _uiLabel);
		labelComment = _uiLabel;
		
		ManageScript.setLocalPositionXY(_trans, 0.578f, -0.7815f);
		ManageScript.setLocalScaleXY(_trans, 0.456f, 0.123f);
		/// Start : Comment Image 초기화
		_go = new GameObject();
		_trans = _go.transform;
		_trans.localPosition = Vector3.zero;
		_trans.name = "Comment Character";
		_trans.parent = _parent;
		
		// The character picture is a UITexture added to a bare GameObject rather than a prefab
		// instance. The texture, shader, depth and pivot therefore all have to be set here.
		UITexture _texture = _go.AddComponent<UITexture>();
		_texture.mainTexture = (Texture)(AssetBundleManager.Instance.GetAssetBundle ("characterList/", "c9") as Texture2D);
		_texture.uvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		_texture.shader = Shader.Find("Unlit/Transparent Colored");
		_texture.depth = 21;
		_texture.pivot = UIWidget.Pivot.Center;
		
		ManageScript.setLocalPositionXY(_trans, 0.149f, -0.925f);
		ManageScript.setLocalScaleXY(_trans, 0.988f, 0.658f);
		
		/// <summary>
		/// 그림자
		/// </summary>
		_trans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity);
		_go = _trans.gameObject;
		_trans.name = string.Format("Shadow Up");
		_trans.parent = this.formTutorialParent;
		_trans.localPosition = new Vector3(0.0f, 0.0f, -25.0f);
		formShadow = _trans;
		_parent = _trans;

		_tweenColor = _go.GetComponent<TweenColor>();
		// The sprite prefab may carry a TweenColor. Removing it stops that tween from overriding
		// the fixed shadow colour set below.
		if( null != _tweenColor ) { Destroy( _tweenColor ); }

		_uiSprite = _go.GetComponent<UISprite>();
		_uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		_uiSprite.spriteName = "game_box_1";
		_uiSprite.depth = 19;
		_uiSprite.type = UISprite.Type.Simple;
		_uiSprite.pivot = UIWidget.Pivot.TopLeft;
		_uiSprite.color = Color.black;
		// Only the second assignment takes effect: black at 70% opacity, so the scene stays
		// faintly visible through the shadow.
		_uiSprite.color = new Color( 0.0f, 0.0f, 0.0f, 0.7f );

		_uiAnchor = _go.GetComponent<UIAnchor>();
		_uiAnchor.runOnlyOnce = false;
		_uiAnchor.side = UIAnchor.Side.TopLeft;
		// The TopLeft anchor with offset (-0.1, 0.1) and the stretch of 1.2 on both axes work
		// together. The widget starts 10% outside the top-left corner and is 120% of the container
		// size, so it spans about -0.1 to 1.1 on each axis and overhangs every edge by 10%.
		// runOnlyOnce false keeps this fit up to date if the screen size changes.
		_uiAnchor.relativeOffset = new Vector2( -0.1f, 0.1f );
		
		_uiStretch = _go.GetComponent<UIStretch>();
		_uiStretch.runOnlyOnce = false;
		_uiStretch.style = UIStretch.Style.Both;
		_uiStretch.relativeSize = new Vector2( 1.2f, 1.2f );
		
		/// <summary>
		/// 터치 반응 판
		/// </summary>
		_trans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0.0f, 0.0f, -100.0f), Quaternion.identity);
		_go = _trans.gameObject;
		_trans.name = string.Format("Touch Plane");
		_trans.parent = this.formTutorialParent;
		_trans.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
		formTouch = _trans;
		
		_uiSprite = _go.GetComponent<UISprite>();
		_uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		_uiSprite.spriteName = "game_box_1";
		_uiSprite.depth = 19;
		_uiSprite.type = UISprite.Type.Simple;
		_uiSprite.pivot = UIWidget.Pivot.TopLeft;
		_uiSprite.alpha = 0.0f;

		_tweenColor = _go.GetComponent<TweenColor>();
		if( null != _tweenColor ) { Destroy( _tweenColor ); }
		
		_uiAnchor = _go.GetComponent<UIAnchor>();
		_uiAnchor.runOnlyOnce = false;
		_uiAnchor.side = UIAnchor.Side.TopLeft;
		_uiAnchor.relativeOffset = new Vector2( -0.1f, 0.1f );
		
		_uiStretch = _go.GetComponent<UIStretch>();
		_uiStretch.runOnlyOnce = false;
		_uiStretch.style = UIStretch.Style.Both;
		_uiStretch.relativeSize = new Vector2( 1.2f, 1.2f );

		// InvokeUI is given the method name as a string, so renaming OnNextTower3Tutorial without
		// updating this literal silently breaks the tap handling.
		_invokeUI = _go.AddComponent<InvokeUI>();
		_invokeUI.scriptWithMethodToInvoke = this;
		_invokeUI.methodToInvoke = "OnNextTower3Tutorial";
		// The collider is sized from the widget, so the invisible plane still receives touches
		// over its whole stretched area.
		NGUITools.AddWidgetCollider(_go);


		
		/// <summary>
		/// 터치 그림 및 화살표
		/// </summary>
		_trans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0.0f, 0.0f, -30.0f), Quaternion.identity);
		_go = _trans.gameObject;
		_trans.name = string.Format("Tutorial Touch Screen");
		_trans.parent = this.formTutorialParent;
		formTouchScreen = _trans;
		
		_uiSprite = _go.GetComponent<UISprite>();
		_uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image")).GetComponent<UIAtlas>();
		_uiSprite.depth = 31;
		_uiSprite.spriteName = "touch_screen_icon";
		_uiSprite.type = UISprite.Type.Simple;
		_uiSprite.pivot = UIWidget.Pivot.Center;
		
		_uiAnchor = _go.GetComponent<UIAnchor>();
		_uiAnchor.runOnlyOnce = false;
		_uiAnchor.side = UIAnchor.Side.TopLeft;
		_uiAnchor.relativeOffset = new Vector2( 0.498f, -0.404f );
		
		_uiStretch = _go.GetComponent<UIStretch>();
		_uiStretch.style = UIStretch.Style.Both;
		_uiStretch.relativeSize = new Vector2( 0.620f, 0.059f );
		
		// The icon's own collider is removed so the icon cannot take taps itself.
		_boxCollider = _go.GetComponent<BoxCollider>();
		if( null != _boxCollider ) { Destroy( _boxCollider ); }

		// Once enabled, the tween waits 1 second, then fades alpha from 0 to 1 over 1 second and
		// back again, repeating. OnNext calls ResetToBeginning to restart this cycle from alpha 0.
		_tweenAlpha = _go.AddComponent<TweenAlpha>();
		_tweenAlpha.from = 0.0f;
		_tweenAlpha.to = 1.0f;
		_tweenAlpha.delay = 1.0f;
		_tweenAlpha.duration = 1.0f;
		_tweenAlpha.style = UITweener.Style.PingPong;
		_tweenAlpha.enabled = true;

		// Everything is built hidden. Only the shadow stays active, because its object is never
		// deactivated here.
		formComment.gameObject.SetActive(false);
		formTouch.gameObject.SetActive(false);
		formTouchScreen.gameObject.SetActive(false);

	}
	
	/// <summary>
	/// Moves the tower 3 tutorial on one step per call. The first call comes with tutorialStep at 0
	/// and builds the overlay. Later calls come from taps on the Touch Plane.
	/// </summary>
	public void OnNextTower3Tutorial()
	{
		// While the hold timer is running, any call before fTouchHoldTimer reaches 100 returns
		// early, and the step does not change. On the first call the flag is normally false, so
		// the gate is passed.
		if( fTouchHoldTimerStart )
		{
			if( fTouchHoldTimer < 100.0f ) return;
		}
		TweenAlpha _tweenAlpha = null;
		// The counter is increased before the switch, so step 1 runs when tutorialStep was 0. A
		// value above 3 matches no case and does nothing.
		tutorialStep++;
		switch( tutorialStep )
		{
		case 1:
			/// Tower3
			OnMakeTower3Tutorial();

			// Fever hold is set and the game timer is stopped while the tutorial is on screen.
			// OnClear reverses both.
			ManageScript.MyInformation.isFeverHoldTime = true;
			isTimerStart = false;

			// Starting the hold timer here makes the next tap wait for fTouchHoldTimer to reach
			// 100.
			fTouchHoldTimerStart = true;

			formComment.gameObject.SetActive(true);

			formTouchScreen.gameObject.SetActive(true);
			
			// The icon is active at this point, so the tween restarts from alpha 0 with its
			// 1-second delay.
			_tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
			_tweenAlpha.ResetToBeginning();
			_tweenAlpha.enabled = true;
			
			formTouch.gameObject.SetActive(true);

			ManageScript.instance.PlaySoundEffect( eSoundName.interface___pop_up_01 );
			ManageScript.setLabelfromTable(9018, labelComment);
			break;
		case 2:
			// The hold timer is zeroed and restarted, so the 100 threshold applies again before
			// step 3. Turning the comment off and on re-runs OnEnable on its components.
			fTouchHoldTimerStart = false;
			fTouchHoldTimer = 0.0f;
			fPrevTouchHoldTimer = 0.0f;
			formComment.gameObject.SetActive(false);
			fTouchHoldTimerStart = true;
			formComment.gameObject.SetActive(true);
			
			_tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
			_tweenAlpha.ResetToBeginning();
			_tweenAlpha.enabled = true;
			
			ManageScript.instance.PlaySoundEffect( eSoundName.interface___pop_up_01 );
			ManageScript.setLabelfromTable(9019, labelComment);
			break;
		// The third accepted call ends the tutorial through OnClearTower3Tutorial.
		case 3:
			OnClearTower3Tutorial();
			break;
		}
	}
	
	/// <summary>
	/// Ends the tower 4 tutorial. It resets the step and hold-timer fields and destroys the whole
	/// overlay through its root. It then clears the cached references, reports progress, lifts the
	/// fever hold, restarts the game timer and calls OnCancleTowerRetry.
	/// </summary>
	public void OnClearTower4Tutorial()
	{
		tutorialStep = 0;
		fTouchHoldTimerStart = false;
		fTouchHoldTimer = 0.0f;
		fPrevTouchHoldTimer = 0.0f;
		// Destroying the root removes every child widget, including the Touch Plane and its
		// InvokeUI, so no further taps reach OnNextTower4Tutorial.
		Destroy(formTutorialParent.gameObject);
		formTutorialParent = null;
		formComment = null;
		formComment2 = null;
		formShadow = null;
		formParentFinger = null;
		formTouchScreen = null;
		
		// The flag value sent is the current isTutorial combined by bitwise OR with
		// getBitToInt(6). Bits already set in isTutorial stay set.
		networkMain.Instance.net.SendMyTutorial( ManageScript.MyInformation.isTutorial | ManageScript.getBitToInt(6) );
		
		ManageScript.MyInformation.isFeverHoldTime = false;
		isTimerStart = true;
		OnCancleTowerRetry();
	}
	
	/// <summary>
	/// Empty per-frame hook for the tower 4 tutorial. It does nothing.
	/// </summary>
	public void OnUpdateTower4Tutorial()
	{
	}
	
	/// <summary>
	/// Builds the same widget tree as OnMakeTower3Tutorial, with the same fields, layout and
	/// initial hidden state. The Touch Plane calls OnNextTower4Tutorial instead.
	/// </summary>
	public void OnMakeTower4Tutorial()
	{
		GameObject _go = null;
		Transform _trans = null;
		Transform _parent = null;
		BoxCollider _boxCollider = null;
		InvokeUI _invokeUI = null;
		UISprite _uiSprite = null;
		UIAnchor _uiAnchor = null;
		UIStretch _uiStretch = null;
		UILabel _uiLabel = null;
		TweenColor _tweenColor = null;
		TweenAlpha _tweenAlpha = null;
		
		_go = new GameObject();
		_trans = _go.transform;
		_trans.name = string.Format("Tutorial");
		_trans.parent = ParentObject;
		_trans.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		formTutorialParent = _trans;
		
		/// <summary>
		/// 코멘트
		/// </summary>
		_go = new GameObject();
		_trans = _go.transform;
		_trans.name = string.Format("Comment Parent");
		_trans.parent = formTutorialParent;
		_trans.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_parent = _trans;
		formComment = _trans;
		
		_trans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0.0f, 0.0f, -20.0f), Quaternion.identity);
		_go = _trans.gameObject;
		_trans.name = string.Format("Comment");
		_trans.parent = _parent;
		
		_uiSprite = _go.GetComponent<UISprite>();
		_uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		_uiSprite.spriteName = "OUTLINE_BOX_03";
		_uiSprite.depth = 20;
		_uiSprite.type = UISprite.Type.Sliced;
		_uiSprite.pivot = UIWidget.Pivot.TopLeft;
		
		ManageScript.setLocalPositionXY(_trans, 0.323f, -0.686f);
		ManageScript.setLocalScaleXY(_trans, 0.519f, 0.196f);
		
		_trans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity);
		_go = _trans.gameObject;
		_trans.name = string.Format("Comment Label");
		_trans.parent = _parent;
		
		_uiLabel = _go.GetComponent<UILabel>();
		_uiLabel.pivot = UIWidget.Pivot.Center;
		_uiLabel.depth = 21;
		_uiLabel.alignment = NGUIText.Alignment.Center;
		ManageScript.setLabelfromTable(9018, _uiLabel);
		labelComment = _uiLabel;
		
		ManageScript.setLocalPositionXY(_trans, 0.578f, -0.7815f);
		ManageScript.setLocalScaleXY(_trans, 0.456f, 0.123f);
		/// Start : Comment Image 초기화
		_go = new GameObject();
		_trans = _go.transform;
		_trans.localPosition = Vector3.zero;
		_trans.name = "Comment Character";
		_trans.parent = _parent;
		
		UITexture _texture = _go.AddComponent<UITexture>();
		_texture.mainTexture = (Texture)(AssetBundleManager.Instance.GetAssetBundle ("characterList/", "c9") as Texture2D);
		_texture.uvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		_texture.shader = Shader.Find("Unlit/Transparent Colored");
		_texture.depth = 21;
		_texture.pivot = UIWidget.Pivot.Center;
		
		ManageScript.setLocalPositionXY(_trans, 0.149f, -0.925f);
		ManageScript.setLocalScaleXY(_trans, 0.988f, 0.658f);
		
		/// <summary>
		/// 그림자
		/// </summary>
		_trans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity);
		_go = _trans.gameObject;
		_trans.name = string.Format("Shadow Up");
		_trans.parent = formTutorialParent;
		_trans.localPosition = new Vector3(0.0f, 0.0f, -25.0f);
		formShadow = _trans;
		_parent = _trans;
		
		_tweenColor = _go.GetComponent<TweenColor>();
		if( null != _tweenColor ) { Destroy( _tweenColor ); }
		
		_uiSprite = _go.GetComponent<UISprite>();
		_uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		_uiSprite.spriteName = "game_box_1";
		_uiSprite.depth = 19;
		_uiSprite.type = UISprite.Type.Simple;
		_uiSprite.pivot = UIWidget.Pivot.TopLeft;
		_uiSprite.color = Color.black;
		_uiSprite.color = new Color( 0.0f, 0.0f, 0.0f, 0.7f );
		
		_uiAnchor = _go.GetComponent<UIAnchor>();
		_uiAnchor.runOnlyOnce = false;
		_uiAnchor.side = UIAnchor.Side.TopLeft;
		_uiAnchor.relativeOffset = new Vector2( -0.1f, 0.1f );
		
		_uiStretch = _go.GetComponent<UIStretch>();
		_uiStretch.runOnlyOnce = false;
		_uiStretch.style = UIStretch.Style.Both;
		_uiStretch.relativeSize = new Vector2( 1.2f, 1.2f );
		
		/// <summary>
		/// 터치 반응 판
		/// </summary>
		_trans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0.0f, 0.0f, -100.0f), Quaternion.identity);
		_go = _trans.gameObject;
		_trans.name = string.Format("Touch Plane");
		_trans.parent = formTutorialParent;
		_trans.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
		formTouch = _trans;
		
		_uiSprite = _go.GetComponent<UISprite>();
		_uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		_uiSprite.spriteName = "game_box_1";
		_uiSprite.depth = 19;
		_uiSprite.type = UISprite.Type.Simple;
		_uiSprite.pivot = UIWidget.Pivot.TopLeft;
		_uiSprite.alpha = 0.0f;
		
		_tweenColor = _go.GetComponent<TweenColor>();
		if( null != _tweenColor ) { Destroy( _tweenColor ); }
		
		_uiAnchor = _go.GetComponent<UIAnchor>();
		_uiAnchor.runOnlyOnce = false;
		_uiAnchor.side = UIAnchor.Side.TopLeft;
		_uiAnchor.relativeOffset = new Vector2( -0.1f, 0.1f );
		
		_uiStretch = _go.GetComponent<UIStretch>();
		_uiStretch.runOnlyOnce = false;
		_uiStretch.style = UIStretch.Style.Both;
		_uiStretch.relativeSize = new Vector2( 1.2f, 1.2f );
		
		_invokeUI = _go.AddComponent<InvokeUI>();
		_invokeUI.scriptWithMethodToInvoke = this;
		// This string must match the tower 4 step method's name exactly, because InvokeUI finds it
		// by name.
		_invokeUI.methodToInvoke = "OnNextTower4Tutorial";
		NGUITools.AddWidgetCollider(_go);
		
		
		
		/// <summary>
		/// 터치 그림 및 화살표
		/// </summary>
		_trans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0.0f, 0.0f, -30.0f), Quaternion.identity);
		_go = _trans.gameObject;
		_trans.name = string.Format("Tutorial Touch Screen");
		_trans.parent = formTutorialParent;
		formTouchScreen = _trans;
		
		_uiSprite = _go.GetComponent<UISprite>();
		_uiSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image")).GetComponent<UIAtlas>();
		_uiSprite.depth = 31;
		_uiSprite.spriteName = "touch_screen_icon";
		_uiSprite.type = UISprite.Type.Simple;
		_uiSprite.pivot = UIWidget.Pivot.Center;
		
		_uiAnchor = _go.GetComponent<UIAnchor>();
		_uiAnchor.runOnlyOnce = false;
		_uiAnchor.side = UIAnchor.Side.TopLeft;
		_uiAnchor.relativeOffset = new Vector2( 0.498f, -0.404f );
		
		_uiStretch = _go.GetComponent<UIStretch>();
		_uiStretch.style = UIStretch.Style.Both;
		_uiStretch.relativeSize = new Vector2( 0.620f, 0.059f );
		
		_boxCollider = _go.GetComponent<BoxCollider>();
		if( null != _boxCollider ) { Destroy( _boxCollider ); }
		
		_tweenAlpha = _go.AddComponent<TweenAlpha>();
		_tweenAlpha.from = 0.0f;
		_tweenAlpha.to = 1.0f;
		_tweenAlpha.delay = 1.0f;
		_tweenAlpha.duration = 1.0f;
		_tweenAlpha.style = UITweener.Style.PingPong;
		_tweenAlpha.enabled = true;
		
		formComment.gameObject.SetActive(false);
		formTouch.gameObject.SetActive(false);
		formTouchScreen.gameObject.SetActive(false);
		
	}
	
	/// <summary>
	/// Two-step version of the tower 3 flow. Step 1 builds and shows the overlay with text 9020.
	/// The next accepted tap clears it.
	/// </summary>
	public void OnNextTower4Tutorial()
	{
		if( fTouchHoldTimerStart )
		{
			// This uses the same 100 threshold as tower 3. Taps are ignored while the hold timer
			// runs and fTouchHoldTimer has not yet reached 100.
			if( fTouchHoldTimer < 100.0f ) return;
		}
		TweenAlpha _tweenAlpha = null;
		tutorialStep++;
		switch( tutorialStep )
		{
		case 1:
			/// Tower4
			OnMakeTower4Tutorial();
			
			ManageScript.MyInformation.isFeverHoldTime = true;
			isTimerStart = false;
			
			fTouchHoldTimerStart = true;
			
			formComment.gameObject.SetActive(true);
			
			formTouchScreen.gameObject.SetActive(true);
			
			_tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
			_tweenAlpha.ResetToBeginning();
			_tweenAlpha.enabled = true;
			
			formTouch.gameObject.SetActive(true);
			
			ManageScript.instance.PlaySoundEffect( eSoundName.interface___pop_up_01 );
			ManageScript.setLabelfromTable(9020, labelComment);
			break;
		// Unlike tower 3, there is no middle step. The second accepted call goes straight to
		// cleanup.
		case 2:
			OnClearTower4Tutorial();
			break;
		}
	}
	
	/// <summary>
	/// Tear-down for the tower 5 tutorial. It matches OnClearTower4Tutorial except for the flag
	/// value it sends.
	/// </summary>
	public void OnClearTower5Tutorial()
	{
		tutorialStep = 0;
		fTouchHoldTimerStart = false;
		fTouchHoldTimer = 0.0f;
		fPrevTouchHoldTimer = 0.0f;
		Destroy(formTutorialParent.gameObject);
		formTutorialParent = null;
		formComment = null;
		formComment2 = null;
		formShadow = null;
		formParentFinger = null;
		formTouchScreen = null;
		
		// The value sent is isTutorial combined by bitwise OR with getBitToInt(7), so bits set
		// earlier, such as the one added through getBitToInt(6) for tower 4, are kept.
		networkMain.Instance.net.SendMyTutorial( ManageScript.MyInformation.isTutorial | ManageScript.getBitToInt(7) );
		
		ManageScript.MyInformation.isFeverHoldTime = false;
		isTimerStart = true;
		OnCancleTowerRetry();
	}
	
	/// <summary>
	/// Empty per-frame hook for the tower 5 tutorial. It does nothing.
	/// </summary>
	public void OnUpdateTower5Tutorial()
	{
	}
}
