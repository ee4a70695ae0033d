/*
 * Builds the in-game NGUI heads-up display from prefabs parented under ParentObject: the
 * elapsed-time label, a time-attack gauge with its back and caption, the score label, a stage
 * label on normal stages, the puzzle-size label, the combo counter with its caption, and a hidden
 * full-screen touch catcher. Each builder stores the widgets that later updates write to in fields
 * (nguiLabelTime, nguiSpriteTime, nguiLabelScore, nguiLabelPuzzleSize, nguiLabelComboNumber).
 * UpdateTime, OnCombo and the fever setters write to those widgets, so MakeScore and MakeCombo
 * must run before them. A combo fades out through a TweenAlpha whose finish callback resets the
 * counter to zero.
 */
using System;
using LitJson;
using UnityEngine;

public partial class MakeGame : MonoBehaviour {
	///////////////////////////////////////////////////////////////////////////////////////////
	//. NGUI
	
	public void MakeScore() {
		Transform _newTransform = null;
		UISprite _sprite = null;
		UIAnchor _anchor = null;
		UIStretch _stretch = null;
		UILabel _label = null;

		//////////////////////////////////////////////////
		//. 시간
		_newTransform = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
		_newTransform.name = string.Format( "Time" );
		_newTransform.parent = ParentObject;
		_label = _newTransform.gameObject.GetComponent<UILabel>();
		_label.fontSize = 35;
		_label.text = "00:00:00.00";
		_label.depth = 0;
		_label.pivot = UIWidget.Pivot.TopLeft;
		nguiLabelTime = _label;
		
		_anchor = _newTransform.gameObject.GetComponent<UIAnchor>();
		_anchor.side = UIAnchor.Side.TopLeft;
		_anchor.relativeOffset = new Vector2( 0, 0 );
		if (ManageScript.instance.isTimerView)
			_anchor.pixelOffset.y = -40; // 回転されたら影響を受ける
		// In debug builds the anchor and stretch keep re-applying every frame. Otherwise they
		// position the widget once, and later screen changes are not followed. The same switch is
		// repeated for most widgets below.
		if (ManageScript.isDebug)
			_anchor.runOnlyOnce = false;
		else
			_anchor.runOnlyOnce = true;
		
		_stretch = _newTransform.gameObject.GetComponent<UIStretch>();
		_stretch.style = UIStretch.Style.Both;
		_stretch.relativeSize = new Vector2( 1f, 1f );
		if (ManageScript.isDebug)
			_stretch.runOnlyOnce = false;
		else
			_stretch.runOnlyOnce = true;
		
		//. set active
		if (!ManageScript.instance.isTimerView)
			_newTransform.gameObject.SetActive( false );
		
		//////////////////////////////////////////////////
		//. Time Gauge
		_newTransform = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0, 0, -20 ), Quaternion.identity );
		_newTransform.name = string.Format( "Time Gauge" );
		_newTransform.parent = ParentObject;
		_sprite = _newTransform.gameObject.GetComponent<UISprite>();
		_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle( "game_bg/", "Prefab_Game_BG_01" ) as GameObject).GetComponent<UIAtlas>();
		_sprite.spriteName = "time_gauge";
		_sprite.type = UISprite.Type.Filled;
		_sprite.depth = 2;
		_sprite.pivot = UIWidget.Pivot.TopLeft;
		_sprite.fillDirection = UISprite.FillDirection.Horizontal;
		_sprite.fillAmount = 1f;
		nguiSpriteTime = _sprite;
		
		_anchor = _newTransform.gameObject.GetComponent<UIAnchor>();
		_anchor.side = UIAnchor.Side.TopLeft;
		_anchor.relativeOffset = new Vector2( 0.022f, -0.015f );
		if (ManageScript.isDebug)
			_anchor.runOnlyOnce = false;
		else
			_anchor.runOnlyOnce = true;
		
		_stretch = _newTransform.gameObject.GetComponent<UIStretch>();
		_stretch.style = UIStretch.Style.Both;
		_stretch.relativeSize = new Vector2( 0.281f, 0.028f );
		if (ManageScript.isDebug)
			_stretch.runOnlyOnce = false;
		else
			_stretch.runOnlyOnce = true;
		
		
		//. 배경
		_newTransform = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0, 0, -19 ), Quaternion.identity );
		_newTransform.name = string.Format( "Time Gauge Back" );
		// The back and caption sprites are children of the gauge, so hiding or showing
		// nguiSpriteTime hides or shows all three together.
		_newTransform.parent = nguiSpriteTime.transform;
		_sprite = _newTransform.gameObject.GetComponent<UISprite>();
		_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle( "game_bg/", "Prefab_Game_BG_01" ) as GameObject).GetComponent<UIAtlas>();
		_sprite.spriteName = "time_gauge_back";
		_sprite.type = UISprite.Type.Simple;
		_sprite.depth = 1;
		_sprite.pivot = UIWidget.Pivot.TopLeft;
		
		_anchor = _newTransform.gameObject.GetComponent<UIAnchor>();
		_anchor.side = UIAnchor.Side.TopLeft;
		_anchor.relativeOffset = new Vector2( 0.022f, -0.015f );
		if (ManageScript.isDebug)
			_anchor.runOnlyOnce = false;
		else
			_anchor.runOnlyOnce = true;
		
		_stretch = _newTransform.gameObject.GetComponent<UIStretch>();
		_stretch.style = UIStretch.Style.Both;
		_stretch.relativeSize = new Vector2( 0.281f, 0.028f );
		if (ManageScript.isDebug)
			_stretch.runOnlyOnce = false;
		else
			_stretch.runOnlyOnce = true;
		
		//. set active
		if (ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai) {
			nguiSpriteTime.gameObject.SetActive( false );
		}
		
		//. 시간 글자
		_newTransform = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0, 0, -19 ), Quaternion.identity );
		_newTransform.name = string.Format( "Time Text" );
		_newTransform.parent = nguiSpriteTime.transform;
		_sprite = _newTransform.gameObject.GetComponent<UISprite>();
		_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject).GetComponent<UIAtlas>();
		_sprite.spriteName = "time_font";
		_sprite.type = UISprite.Type.Simple;
		_sprite.depth = 2;
		_sprite.pivot = UIWidget.Pivot.TopLeft;
		
		_anchor = _newTransform.gameObject.GetComponent<UIAnchor>();
		_anchor.side = UIAnchor.Side.TopLeft;
		_anchor.relativeOffset = new Vector2( 0.038f, -0.019f );
		if (ManageScript.isDebug)
			_anchor.runOnlyOnce = false;
		else
			_anchor.runOnlyOnce = true;
		
		_stretch = _newTransform.gameObject.GetComponent<UIStretch>();
		_stretch.style = UIStretch.Style.Both;
		_stretch.relativeSize = new Vector2( 0.08f, 0.021f );
		if (ManageScript.isDebug)
			_stretch.runOnlyOnce = false;
		else
			_stretch.runOnlyOnce = true;
		
		//////////////////////////////////////////////////
		//. 숫자
		_newTransform = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
		_newTransform.name = string.Format( "Score" );
		_newTransform.parent = ParentObject;
		_label = _newTransform.gameObject.GetComponent<UILabel>();
		// The font size scales with the ratio of screen width to target width. For example, a
		// ratio of 2 gives 60, and equal widths give 30.
		_label.fontSize = (int)(30f * (MyScreen.width / ManageScript.targetResolution_Width));
		_label.text = "999,999,999";
		_label.depth = 0;
		_label.gradientTop = new Color( 255f/255f, 251f/255f, 98f/255f );
		_label.gradientBottom = new Color( 236f/255f, 112f/255f, 0f/255f );
		_label.applyGradient = true;
		_label.effectStyle = UILabel.Effect.Outline;
		_label.effectDistance = new Vector2( 1.3f, 1.3f );
		_label.effectColor = new Color( 109f/255f, 56f/255f, 0f/255f );
		_label.pivot = UIWidget.Pivot.TopRight;
		nguiLabelScore = _label;
		// The placeholder text is replaced by "0" right after the reference is stored, so the
		// score starts at zero.
		nguiLabelScore.text = "0";
		
		_anchor = _newTransform.gameObject.GetComponent<UIAnchor>();
		_anchor.side = UIAnchor.Side.Top;
		_anchor.relativeOffset = new Vector2( 0.12f, -0.015f );
		if (ManageScript.isDebug)
			_anchor.runOnlyOnce = false;
		else
			_anchor.runOnlyOnce = true;
		
		_stretch = _newTransform.gameObject.GetComponent<UIStretch>();
		_stretch.style = UIStretch.Style.Both;
		_stretch.relativeSize = new Vector2( 1f, 1f );
		if (ManageScript.isDebug)
			_stretch.runOnlyOnce = false;
		else
			_stretch.runOnlyOnce = true;
		
		//. 노말 게임이면...
		if (ManageScript.MyInformation.typeStage == eStageType.normal) {
			//////////////////////////////////////////////////
			//. 스테이지
			_newTransform = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
			_newTransform.name = string.Format( "Stage" );
			_newTransform.parent = ParentObject;
			_label = _newTransform.gameObject.GetComponent<UILabel>();
			_label.fontSize = (int)(24f * (MyScreen.width / ManageScript.targetResolution_Width));
			if (ManageScript.MyInformation.typeScene != eSceneType.tutorial) {
				// The number shown is m_tStageNum of the entry keyed 1 in the current main stage's
				// stage table. The lookup assumes both keys exist.
				_label.text = string.Format( "STAGE {0}", ManageScript.MyInformation.design.m_dicDesignMainStage[ManageScript.MyInformation.currentStageinTable].m_dicDesignStage[(short)1].m_tStageNum );
			} else {
				_label.text = string.Format( "TUTORIAL" );
			}
			_label.depth = 0;
			_label.effectColor = new Color( 77f/255f, 84f/255f, 68f/255f );
			_label.effectStyle = UILabel.Effect.Outline;
			_label.effectDistance = new Vector2( 1.5f, 1.5f );
			_label.color = new Color( 201f/255f, 229f/255f, 241f/255f );
			_label.pivot = UIWidget.Pivot.TopRight;
			
			_anchor = _newTransform.gameObject.GetComponent<UIAnchor>();
			_anchor.side = UIAnchor.Side.Top;
			_anchor.relativeOffset = new Vector2( 0.465f, -0.012f );
			if (ManageScript.isDebug)
				_anchor.runOnlyOnce = false;
			else
				_anchor.runOnlyOnce = true;
			
			_stretch = _newTransform.gameObject.GetComponent<UIStretch>();
			_stretch.style = UIStretch.Style.Both;
			_stretch.relativeSize = new Vector2( 1f, 1f );
			if (ManageScript.isDebug)
				_stretch.runOnlyOnce = false;
			else
				_stretch.runOnlyOnce = true;
		}
		
		//////////////////////////////////////////////////
		//. 퍼즐 크기
		_newTransform = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
		_newTransform.name = string.Format( "Puzzle Size" );
		_newTransform.parent = ParentObject;
		_label = _newTransform.gameObject.GetComponent<UILabel>();
		// Language entry 6366 is used as a format string with two placeholders, filled with 5 and
		// 5 here. updatePuzzleSize reformats it with the stored sizes.
		ManageScript.setLabelfromTable(6366, _label, string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[6366].getString(), 5, 5 ));
		_label.depth = 5;
		_label.pivot = UIWidget.Pivot.Center;
		_label.alignment = NGUIText.Alignment.Center;
		nguiLabelPuzzleSize = _label;
		
		_anchor = _newTransform.gameObject.GetComponent<UIAnchor>();
		_anchor.side = UIAnchor.Side.TopLeft;
		_anchor.relativeOffset = new Vector2( 0.114f, -0.856f );
		// This anchor and stretch re-apply every frame in all builds, unlike the debug-dependent
		// widgets above.
		_anchor.runOnlyOnce = false;
		
		_stretch = _newTransform.gameObject.GetComponent<UIStretch>();
		_stretch.style = UIStretch.Style.Both;
		_stretch.relativeSize = new Vector2( 0.128f, 0.044f );
		_stretch.runOnlyOnce = false;
	
		// The label is hidden and then immediately reformatted and re-activated by
		// updatePuzzleSize, so it ends up visible and showing puzzleSizeX by puzzleSizeY.
		nguiLabelPuzzleSize.gameObject.SetActive( false );
		updatePuzzleSize();
	}
	
	/// <summary>
	/// Only positive arguments overwrite the stored sizes. The -1 defaults keep the previous
	/// values. Sizes set before MakeScore runs are still stored, and are shown once the label
	/// exists.
	/// </summary>
	public void updatePuzzleSize( int _nX = -1, int _nY = -1 ) {
		if (0 < _nX) {
			puzzleSizeX = _nX;
		}
		if (0 < _nY) {
			puzzleSizeY = _nY;
		}
		
		if (null == nguiLabelPuzzleSize)
			return;
		
		nguiLabelPuzzleSize.text = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[6366].getString(), puzzleSizeX, puzzleSizeY );
		nguiLabelPuzzleSize.gameObject.SetActive( true );
	}
	
	//. 타이머
	public void UpdateTime() {
		if (isTimerStart) {
			// currentTime counts hundredths of a second, so each frame adds deltaTime times 100.
			currentTime += Time.deltaTime * 100f;

			// The hundredths are split into fields. For example, 372512 gives hour 1 (360000),
			// leaving 12512; minute 2 (12000), leaving 512; second 5, leaving 12. The label reads
			// "01:02:05.12", and the last field holds hundredths.
			int hour	= Mathf.FloorToInt( currentTime / 100f / 60f / 60f );
			int minute	= Mathf.FloorToInt( (currentTime - (hour * 100 * 60 * 60)) / 100f / 60f );
			int second	= Mathf.FloorToInt( (currentTime - (hour * 100 * 60 * 60) - (minute * 100 * 60)) / 100f );
			int milsec	= Mathf.FloorToInt( currentTime - (hour * 100 * 60 * 60) - (minute * 100 * 60) - (second * 100) );
			string timeLabel = string.Format( "{0:00}:{1:00}:{2:00}.{3:00}", hour, minute, second, milsec );

			if (null != nguiLabelTime) {
				nguiLabelTime.text = timeLabel;
			}

			//. TimeAttack
			if (0 < nTimeLimit) {
				if (!nguiSpriteTime.gameObject.activeSelf) {
					nguiSpriteTime.gameObject.SetActive( true );
				}
				// The fill is the remaining fraction of the limit. With nTimeLimit 60 (6000
				// hundredths) and currentTime 1500, v is 0.75. Past the limit v goes negative and
				// is clamped to 0.
				float v = (float)(nTimeLimit*100f - currentTime)/(float)(nTimeLimit*100f);
				v = Mathf.Max( 0f, v );
				nguiSpriteTime.fillAmount = v;
				
				// A zero lastSaveTime counts as unset, so the first time-attack tick only records
				// a baseline and does not save.
				if (lastSaveTime == 0f)
					lastSaveTime = currentTime;
				// The threshold is 1000 hundredths, so SaveSingleData runs at most once per 10
				// seconds of game time.
				if (100f * 10f <= currentTime - lastSaveTime) { //. 10 SECOND
					lastSaveTime = currentTime;
					ManageScript.MyInformation.SaveSingleData();
				}
			}
		}
	}
	
	//. 콤보
	public void OnCombo(int combo) {
		// nguiLabelComboNumber comes from MakeCombo. The text is written even when the label is
		// about to be hidden.
		nguiLabelComboNumber.text = string.Format( "{0}", combo );
		
		// A zero combo hides the label and sets the tween to a flat alpha of 0. Any other value
		// shows the label and restarts a 2.5 second fade from 1 to 0.
		if (combo == 0) {
			isShowCombo = false;
			nguiLabelComboNumber.gameObject.SetActive( isShowCombo );
			TweenAlpha _tweeneColor = nguiLabelComboNumber.gameObject.GetComponent<TweenAlpha>();
			if (null != _tweeneColor) {
				_tweeneColor.from = _tweeneColor.to = 0f;
				_tweeneColor.duration = 2.5f;
				_tweeneColor.ResetToBeginning();
				_tweeneColor.enabled = true;
			}
		} else {
			isShowCombo = true;
			nguiLabelComboNumber.gameObject.SetActive( isShowCombo );
			TweenAlpha _tweeneColor = nguiLabelComboNumber.gameObject.GetComponent<TweenAlpha>();
			// Each new combo restarts the fade, so the label stays visible as long as combos keep
			// arriving within 2.5 seconds. When a fade finishes, the callback registered in
			// MakeCombo calls OnComboAni.
			if (null != _tweeneColor) {
				_tweeneColor.from = 1f;
				_tweeneColor.to = 0f;
				_tweeneColor.duration = 2.5f;
				_tweeneColor.ResetToBeginning();
				_tweeneColor.enabled = true;
			}
		}
	}

	//. 처음 배경으로 이용하기 위해 입력 체크용 오브젝트(버튼) 생성
	private void MakeTouchObj() {
		// The object sits at z -65 and depth -20, behind the other widgets, and starts inactive
		// until something activates TouchObject.
		Transform _newTransform = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
		_newTransform.name = string.Format( "TouchObject" );
		_newTransform.parent = ParentObject;
		_newTransform.localPosition = new Vector3( 0, 0, -65 );
		_newTransform.gameObject.SetActive( false );
		
		// InvokeUI looks up the target method by its string name, so renaming hideToolTip on
		// MakeGame breaks this link without a compile error.
		InvokeUI	_invokeUI = _newTransform.gameObject.AddComponent<InvokeUI>();
		_invokeUI.scriptWithMethodToInvoke = ManageScene.m_Instance.m_MakeGame;
		_invokeUI.methodToInvoke = "hideToolTip";
		
		// The collider lets the sprite receive touches, which it could not do without one.
		NGUITools.AddWidgetCollider( _newTransform.gameObject );
		UISprite _sprite = _newTransform.gameObject.GetComponent<UISprite>();
		_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject).GetComponent<UIAtlas>();
		_sprite.spriteName = "game_box_4";
		_sprite.depth = -20;
		_sprite.type = UISprite.Type.Simple;
		_sprite.pivot = UIWidget.Pivot.TopLeft;
		// The prefab's TweenColor is removed before the colour is set. The added TweenAlpha has
		// both ends at 0, so whenever it plays it holds the black sprite fully transparent.
		TweenColor _tweenColor = _newTransform.gameObject.GetComponent<TweenColor>();
		if (null != _tweenColor)
			Destroy(_tweenColor);
		_sprite.color = Color.black;
		TweenAlpha _tweenAlpha = _newTransform.gameObject.AddComponent<TweenAlpha>();
		_tweenAlpha.to = _tweenAlpha.from = 0f;
		
		UIAnchor _anchor = _newTransform.gameObject.GetComponent<UIAnchor>();
		if (ManageScript.isDebug)
			_anchor.runOnlyOnce = false;
		else
			_anchor.runOnlyOnce = true;
			
		_anchor.side = UIAnchor.Side.TopLeft;
		// The offset of -0.1 and 0.1, with a stretch of 1.2, lets the object extend 10% beyond
		// each screen edge, so touches anywhere on screen land on it.
		_anchor.relativeOffset = new Vector2( -0.1f, 0.1f );
		
		UIStretch _stretch = _newTransform.gameObject.GetComponent<UIStretch>();
		if (ManageScript.isDebug) {
			_stretch.runOnlyOnce = false;
		} else {
			_stretch.runOnlyOnce = true;
		}
		_stretch.style = UIStretch.Style.Both;
		_stretch.relativeSize = new Vector2( 1.2f, 1.2f );
		
		TouchObject = _newTransform.gameObject;
		TouchObject.SetActive( false );
	}
	
	/// <summary>
	/// This is the tween finish callback: when the combo fade ends, the counter resets to zero and
	/// hides.
	/// </summary>
	public void OnComboAni() {
		OnCombo( 0 );
	}
	
	//. 콤보
	public void MakeCombo() {
		Transform	_newTransform = null;
		Transform	parents		  = null;
		UISprite	_sprite		  = null;
		UIAnchor	_anchor		  = null;
		UIStretch	_stretch	  = null;
		UILabel		_label		  = null;
		TweenAlpha _tweeneColor	  = null;
		
		//////////////////////////////////////////////////
		//. 숫자
		_newTransform = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabFont_Combo, Vector3.zero, Quaternion.identity );
		_newTransform.name = string.Format( "Combo Number" );
		_newTransform.parent = ParentObject;
		parents = _newTransform;
		_label = _newTransform.gameObject.GetComponent<UILabel>();
		_label.fontSize = (int)(32f * (MyScreen.width / ManageScript.targetResolution_Width));
		_label.text = "0";
		_label.depth = 0;
		_label.pivot = UIWidget.Pivot.TopRight;
		nguiLabelComboNumber = _label;
		
		_tweeneColor = _newTransform.gameObject.AddComponent<TweenAlpha>();
		// Both tween ends start at 1 and the style is Once. OnCombo overwrites the ends before
		// each play, and each finish fires OnComboAni.
		_tweeneColor.from = _tweeneColor.to = 1f;
		_tweeneColor.duration = 2.5f;
		_tweeneColor.style = UITweener.Style.Once;
		_tweeneColor.AddOnFinished(OnComboAni);
		
		_anchor = _newTransform.gameObject.AddComponent<UIAnchor>();
		_anchor.side = UIAnchor.Side.Top;
		_anchor.relativeOffset = new Vector2( -0.02f, -0.1f );
		if (ManageScript.isDebug)
			_anchor.runOnlyOnce = false;
		else
			_anchor.runOnlyOnce = true;
		
		_stretch = _newTransform.gameObject.AddComponent<UIStretch>();
		_stretch.style = UIStretch.Style.Both;
		_stretch.relativeSize = new Vector2( 1f, 1f );
		if (ManageScript.isDebug)
			_stretch.runOnlyOnce = false;
		else
			_stretch.runOnlyOnce = true;

		_newTransform = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0, 0, -19 ), Quaternion.identity );
		_newTransform.name = string.Format( "Combo Image" );
		// The caption is a child of the number label, so it appears and hides along with the combo
		// count.
		_newTransform.parent = parents;
		_sprite = _newTransform.gameObject.GetComponent<UISprite>();
		_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject).GetComponent<UIAtlas>();
		_sprite.spriteName = "combo_font";
		_sprite.type = UISprite.Type.Simple;
		_sprite.depth = 1;
		_sprite.pivot = UIWidget.Pivot.Center;
		
		_anchor = _newTransform.gameObject.GetComponent<UIAnchor>();
		_anchor.side = UIAnchor.Side.TopLeft;
		_anchor.relativeOffset = new Vector2( 0.584f, -0.12f );
		_anchor.runOnlyOnce = false;
		
		_stretch = _newTransform.gameObject.GetComponent<UIStretch>();
		_stretch.style = UIStretch.Style.Both;
		_stretch.relativeSize = new Vector2( 0.198f, 0.026f );
		_stretch.runOnlyOnce = false;
		
		// The counter starts hidden at zero.
		OnCombo(0);
	}
	
	/// <summary>
	/// The fever value is clamped to the range 0 to 1 before it is applied, so 1.3 becomes 1 and
	/// -0.2 becomes 0. Nothing is done until the fever sprite exists.
	/// </summary>
	public void updateMyFever( float fever ) {
		if (null == nguiSpriteMyFever)
			return;
		if (1f < fever) fever = 1f;
		if (0 > fever) fever = 0;
		setMyFeverFillAmount( fever );
	}
	
	/// <summary>
	/// This works the same as updateMyFever, but for the other player's fever sprite.
	/// </summary>
	public void updateOtherFever( float fever ) {
		if (null == nguiSpriteOtherFever)
			return;
		if (1f < fever) fever = 1f;
		if (0 > fever) fever = 0;
		setOtherFeverFillAmount( fever );
	}
}
