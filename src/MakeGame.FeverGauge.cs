/*
 * Builds the two fever gauges on the game screen and keeps the score and tower-monster progress
 * gauges and their key markers in step with the player's state. MakeFever creates each gauge's
 * NGUI objects: a label, a back, a filled foreground and a pulsing thumb, tied together by a
 * UISlider. It keeps the two foreground sprites in fields so later code can drive them. updateKeys
 * stores the five key thresholds and places markers 1, 2 and 4. updateScore reads those
 * thresholds, so it needs updateKeys first. In tower stages only updateMonsterGauge does work, and
 * updateScore and updateKeys return at once.
 */
using UnityEngine;
using System;

public partial class MakeGame : MonoBehaviour {
	/// <summary>
	/// Must run after PrefabNGUIObject and ParentObject are set. Each instance is expected to carry
	/// UISprite, UIAnchor and UIStretch, since the code calls GetComponent on them without null
	/// checks.
	/// </summary>
	public void MakeFever() {
		// These locals keep the back, foreground and thumb objects after objectNGUI is reused, so
		// the sliders built later can link them.
		Transform myFeverBack = null;
		Transform otherFeverBack = null;
		Transform myFever = null;
		Transform otherFever = null;
		Transform objectNGUI = null;
		UISprite spriteNGUI = null;
		UISprite thumbSpriteNGUI = null;
		UIAnchor anchorNGUI = null;
		UIStretch stretchNGUI = null;
		UISlider sliderNGUI = null;
		TweenScale tweenScale = null;
		//my fever
		objectNGUI = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0, 0, -19), Quaternion.identity);
		objectNGUI.name = string.Format ("My Fever text");
		objectNGUI.parent = ParentObject;
		spriteNGUI = objectNGUI.gameObject.GetComponent<UISprite> ();
		spriteNGUI.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas> ();
		spriteNGUI.spriteName = "fever_gauge_font";
		spriteNGUI.type = UISprite.Type.Simple;
		// Drawing order per gauge is back at 4, fill at 5 and label at 6. The label therefore
		// draws over the bar.
		spriteNGUI.depth = 6;
		spriteNGUI.pivot = UIWidget.Pivot.TopLeft;
		anchorNGUI = objectNGUI.gameObject.GetComponent<UIAnchor> ();
		anchorNGUI.side = UIAnchor.Side.TopLeft;
		anchorNGUI.relativeOffset = new Vector2 (0.069f, -0.216f);
		// In debug the anchor keeps recomputing every frame, so layout can be tuned live.
		// Otherwise it places the widget once and then stops. The same switch repeats for every
		// anchor and stretch in this method except the thumbs.
		if(ManageScript.isDebug) {
			anchorNGUI.runOnlyOnce = false;
		} else {
			anchorNGUI.runOnlyOnce = true;
		}
		stretchNGUI = objectNGUI.gameObject.GetComponent<UIStretch> ();
		stretchNGUI.style = UIStretch.Style.Both;
		// Sizes are fractions of the screen. The label is 7% wide and 1.1% tall, while the bars
		// are 19.1% by 2%.
		stretchNGUI.relativeSize = new Vector2 (0.07f, 0.011f);
		if(ManageScript.isDebug) {
			stretchNGUI.runOnlyOnce = false;
		} else {
			stretchNGUI.runOnlyOnce = true;
		}

		objectNGUI = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0, 0, -19), Quaternion.identity);
		objectNGUI.name = string.Format ("My Fever Back");
		objectNGUI.parent = ParentObject;
		myFeverBack = objectNGUI;
		spriteNGUI = objectNGUI.gameObject.GetComponent<UISprite> ();
		spriteNGUI.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas> ();
		spriteNGUI.spriteName = "fever_gauge_back";
		spriteNGUI.type = UISprite.Type.Simple;
		spriteNGUI.depth = 4;
		spriteNGUI.pivot = UIWidget.Pivot.TopLeft;
		anchorNGUI = objectNGUI.gameObject.GetComponent<UIAnchor> ();
		anchorNGUI.side = UIAnchor.Side.TopLeft;
		// The back and the fill of the same gauge share offset and size, so the fill lies exactly
		// over its back.
		anchorNGUI.relativeOffset = new Vector2 (0.056f, -0.213f);
		if(ManageScript.isDebug) {
			anchorNGUI.runOnlyOnce = false;
		} else {
			anchorNGUI.runOnlyOnce = true;
		}
		stretchNGUI = objectNGUI.gameObject.GetComponent<UIStretch> ();
		stretchNGUI.style = UIStretch.Style.Both;
		stretchNGUI.relativeSize = new Vector2 (0.191f, 0.02f);
		if(ManageScript.isDebug) {
			stretchNGUI.runOnlyOnce = false;
		} else {
			stretchNGUI.runOnlyOnce = true;
		}

		//내 피버
		objectNGUI = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0, 0, -20), Quaternion.identity);
		objectNGUI.name = string.Format ("My Fever");
		objectNGUI.parent = ParentObject;
		myFever = objectNGUI;
		spriteNGUI = objectNGUI.gameObject.GetComponent<UISprite> ();
		spriteNGUI.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas> ();
		spriteNGUI.spriteName = "fever_gauge";
		// The foreground is a horizontal filled sprite starting empty, so its fill amount alone
		// shows the gauge level.
		spriteNGUI.type = UISprite.Type.Filled;
		spriteNGUI.depth = 5;
		spriteNGUI.pivot = UIWidget.Pivot.TopLeft;
		spriteNGUI.fillDirection = UISprite.FillDirection.Horizontal;
		spriteNGUI.fillAmount = 0f;
		// This reference is the handle other code uses to change my gauge.
		nguiSpriteMyFever = spriteNGUI;
		anchorNGUI = objectNGUI.gameObject.GetComponent<UIAnchor> ();
		anchorNGUI.side = UIAnchor.Side.TopLeft;
		anchorNGUI.relativeOffset = new Vector2 (0.056f, -0.213f);
		if(ManageScript.isDebug) {
			anchorNGUI.runOnlyOnce = false;
		} else {
			anchorNGUI.runOnlyOnce = true;
		}
		stretchNGUI = objectNGUI.gameObject.GetComponent<UIStretch> ();
		stretchNGUI.style = UIStretch.Style.Both;
		stretchNGUI.relativeSize = new Vector2 (0.191f, 0.02f);
		if(ManageScript.isDebug) {
			stretchNGUI.runOnlyOnce = false;
		} else {
			stretchNGUI.runOnlyOnce = true;
		}

		objectNGUI = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0, 0, -21), Quaternion.identity);
		objectNGUI.name = string.Format ("thumb object");
		// The thumb is a child of the fill so it moves with the bar. It starts far out of view
		// until the slider positions it.
		objectNGUI.parent = myFever.transform;
		objectNGUI.localPosition = new Vector3 (10000f, 10000f, 0f);
		tweenScale = objectNGUI.gameObject.AddComponent<TweenScale> ();
		tweenScale.from = new Vector3 (0.9f, 0.9f, 1f);
		tweenScale.from = new Vector3(1.15f, 1.15f, 1f);
		// PingPong with a 0.3 second duration keeps the thumb pulsing in size without end.
		tweenScale.style = UITweener.Style.PingPong;
		tweenScale.duration = 0.3f;
		thumbSpriteNGUI = objectNGUI.gameObject.GetComponent<UISprite> ();
		thumbSpriteNGUI.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas> ();
		thumbSpriteNGUI.spriteName = "gauge_line_fx";
		thumbSpriteNGUI.type = UISprite.Type.Simple;
		thumbSpriteNGUI.depth = 5;
		thumbSpriteNGUI.pivot = UIWidget.Pivot.Center;
		// The thumb's stretch always runs once, whatever the debug setting.
		stretchNGUI = objectNGUI.gameObject.GetComponent<UIStretch> ();
		stretchNGUI.style = UIStretch.Style.Both;
		stretchNGUI.relativeSize = new Vector2 (0.02f, 0.03f);
		stretchNGUI.runOnlyOnce = true;

		// The slider joins back, fill and thumb. It lives on the fill object and starts at 0 to
		// match fillAmount.
		sliderNGUI = myFever.gameObject.AddComponent<UISlider> ();
		sliderNGUI.backgroundWidget = myFeverBack.gameObject.GetComponent<UIWidget> ();
		sliderNGUI.foregroundWidget = myFever.gameObject.GetComponent<UIWidget> ();
		sliderNGUI.thumb = objectNGUI;
		sliderNGUI.value = 0f;
		// spriteNGUI still refers to my fill sprite here, because the thumb was set up through
		// thumbSpriteNGUI. Routing the thumb through spriteNGUI instead would hook the wrong
		// sprite to the slider.
		spriteNGUI.useSlider = true;
		spriteNGUI.slider = sliderNGUI;

		//other fever
		objectNGUI = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0, 0, -19), Quaternion.identity);
		objectNGUI.name = string.Format ("other Fever text");
		objectNGUI.parent = ParentObject;
		spriteNGUI = objectNGUI.gameObject.GetComponent<UISprite> ();
		spriteNGUI.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas> ();
		spriteNGUI.spriteName = "fever_gauge_font";
		spriteNGUI.type = UISprite.Type.Simple;
		spriteNGUI.depth = 6;
		spriteNGUI.pivot = UIWidget.Pivot.TopLeft;
		anchorNGUI = objectNGUI.gameObject.GetComponent<UIAnchor> ();
		anchorNGUI.side = UIAnchor.Side.TopLeft;
		// The opponent's gauge repeats the same layout at x 0.756, ending at 0.947 once the 0.191
		// width is added. Its label sits at 0.864, near the bar's right end, where my label at
		// 0.069 sits near the left end.
		anchorNGUI.relativeOffset = new Vector2 (0.864f, -0.216f);
		if(ManageScript.isDebug) {
			anchorNGUI.runOnlyOnce = false;
		} else {
			anchorNGUI.runOnlyOnce = true;
		}
		stretchNGUI = objectNGUI.gameObject.GetComponent<UIStretch> ();
		stretchNGUI.style = UIStretch.Style.Both;
		stretchNGUI.relativeSize = new Vector2 (0.07f, 0.011f);
		if(ManageScript.isDebug) {
			stretchNGUI.runOnlyOnce = false;
		} else {
			stretchNGUI.runOnlyOnce = true;
		}

		objectNGUI = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0, 0, -19), Quaternion.identity);
		objectNGUI.name = string.Format ("Other Fever Back");
		objectNGUI.parent = ParentObject;
		otherFeverBack = objectNGUI;
		spriteNGUI = objectNGUI.gameObject.GetComponent<UISprite> ();
		spriteNGUI.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas> ();
		spriteNGUI.spriteName = "fever_gauge_back";
		spriteNGUI.type = UISprite.Type.Simple;
		spriteNGUI.depth = 4;
		spriteNGUI.pivot = UIWidget.Pivot.TopLeft;
		anchorNGUI = objectNGUI.gameObject.GetComponent<UIAnchor> ();
		anchorNGUI.side = UIAnchor.Side.TopLeft;
		anchorNGUI.relativeOffset = new Vector2 (0.756f, -0.213f);
		if(ManageScript.isDebug) {
			anchorNGUI.runOnlyOnce = false;
		} else {
			anchorNGUI.runOnlyOnce = true;
		}
		stretchNGUI = objectNGUI.gameObject.GetComponent<UIStretch> ();
		stretchNGUI.style = UIStretch.Style.Both;
		stretchNGUI.relativeSize = new Vector2 (0.191f, 0.02f);
		if(ManageScript.isDebug) {
			stretchNGUI.runOnlyOnce = false;
		} else {
			stretchNGUI.runOnlyOnce = true;
		}
		//상대 피버
		objectNGUI = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0, 0, -20), Quaternion.identity);
		objectNGUI.name = string.Format ("Other Fever");
		objectNGUI.parent = ParentObject;
		otherFever = objectNGUI;
		spriteNGUI = objectNGUI.gameObject.GetComponent<UISprite> ();
		spriteNGUI.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas> ();
		spriteNGUI.spriteName = "fever_gauge";
		spriteNGUI.type = UISprite.Type.Filled;
		spriteNGUI.depth = 5;
		spriteNGUI.pivot = UIWidget.Pivot.TopLeft;
		spriteNGUI.fillDirection = UISprite.FillDirection.Horizontal;
		spriteNGUI.fillAmount = 0f;
		// invert on the sprite and RightToLeft on the slider together mirror this bar, so it fills
		// from the right edge inward.
		spriteNGUI.invert = true;
		// This reference is the handle other code uses to change the opponent's gauge.
		nguiSpriteOtherFever = spriteNGUI;
		anchorNGUI = objectNGUI.gameObject.GetComponent<UIAnchor> ();
		anchorNGUI.side = UIAnchor.Side.TopLeft;
		anchorNGUI.relativeOffset = new Vector2 (0.756f, -0.213f);
		if(ManageScript.isDebug) {
			anchorNGUI.runOnlyOnce = false;
		} else {
			anchorNGUI.runOnlyOnce = true;
		}
		stretchNGUI = objectNGUI.gameObject.GetComponent<UIStretch> ();
		stretchNGUI.style = UIStretch.Style.Both;
		stretchNGUI.relativeSize = new Vector2 (0.191f, 0.02f);
		if(ManageScript.isDebug) {
			stretchNGUI.runOnlyOnce = false;
		} else {
			stretchNGUI.runOnlyOnce = true;
		}

		objectNGUI = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0, 0, -21), Quaternion.identity);
		objectNGUI.name = string.Format ("thumb object");
		objectNGUI.parent = otherFever.transform;
		objectNGUI.localPosition = new Vector3 (10000f, 10000f, 0f);
		tweenScale = objectNGUI.gameObject.AddComponent<TweenScale> ();
		tweenScale.from = new Vector3 (0.9f, 0.9f, 1f);
		tweenScale.from = new Vector3(1.15f, 1.15f, 1f);
		tweenScale.style = UITweener.Style.PingPong;
		tweenScale.duration = 0.3f;
		thumbSpriteNGUI = objectNGUI.gameObject.GetComponent<UISprite> ();
		thumbSpriteNGUI.atlas = (AssetBundleManager.Instance.GetAssetBundle ("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas> ();
		thumbSpriteNGUI.spriteName = "gauge_line_fx";
		thumbSpriteNGUI.type = UISprite.Type.Simple;
		thumbSpriteNGUI.depth = 5;
		thumbSpriteNGUI.pivot = UIWidget.Pivot.Center;
		stretchNGUI = objectNGUI.gameObject.GetComponent<UIStretch> ();
		stretchNGUI.style = UIStretch.Style.Both;
		stretchNGUI.relativeSize = new Vector2 (0.02f, 0.03f);
		stretchNGUI.runOnlyOnce = true;

		sliderNGUI = otherFever.gameObject.AddComponent<UISlider> ();
		sliderNGUI.backgroundWidget = otherFeverBack.gameObject.GetComponent<UIWidget> ();
		sliderNGUI.foregroundWidget = otherFever.gameObject.GetComponent<UIWidget> ();
		sliderNGUI.fillDirection = UIProgressBar.FillDirection.RightToLeft;
		sliderNGUI.thumb = objectNGUI;
		sliderNGUI.value = 0f;
		spriteNGUI.useSlider = true;
		spriteNGUI.slider = sliderNGUI;
		// The opponent's gauge, with its child thumb, starts hidden. Its label and back stay
		// visible.
		otherFever.gameObject.SetActive (false);
	}
	/// <summary>
	/// The first bar fills toward key 3. Once full, the view switches to the second bar, which
	/// fills from key 3 toward key 5. Any key whose threshold is met gets a one-time pop.
	/// </summary>
	public void updateScore() {
		if (null == nguiSpriteScore) {
			return;
		}
		if (ManageScript.MyInformation.typeStage == eStageType.tower) {
			return;
		}

		float fRate = 0f;
		// If keyScore3 is zero or negative the rate stays 0, which avoids a division by zero. The
		// total counts score plus bonus.
		if (0 < keyScore3) {
			fRate = 1f * (ManageScript.MyInformation.score + ManageScript.MyInformation.scoreBonus) / keyScore3;
		}
		fRate = Mathf.Min (1f, fRate);
		setScoreFillAmount (fRate);
		// fRate equals 1 only after clamping, so the swap to the second bar happens once the score
		// reaches keyScore3. Checking formKeySecond's active state makes the swap happen only
		// once.
		if (fRate == 1f) {
			if (!formKeySecond.gameObject.activeSelf) {
				nguiSpriteScore.gameObject.SetActive (false);
				formKeyFirst.gameObject.SetActive (false);
				nguiSpriteScoreSecond.gameObject.SetActive (true);
				formKeySecond.gameObject.SetActive (true);
			}
			// The second rate counts only the score past key 3. For example, with key3 4000, key5
			// 10000 and a total of 7000, the rate is 3000 / 6000 = 0.5. The outer test already
			// needs key5 above key3, so the inner keyScore5 check always holds there.
			if (0 < (keyScore5 - keyScore3) && 0 < (ManageScript.MyInformation.score + ManageScript.MyInformation.scoreBonus - keyScore3)) {
				float fRate2 = 0f;
				if (0 < keyScore5) {
					fRate2 = 1f * (ManageScript.MyInformation.score + ManageScript.MyInformation.scoreBonus - keyScore3) / (keyScore5 - keyScore3);
				}
				fRate2 = Mathf.Min (1f, fRate2);
				setScore2FillAmount (fRate2);
			}
		}

		// Setting the sprite field to null after the pop makes each key animate and play its sound
		// only once, even though this method is called again. A new TweenScale is added to the
		// marker each time one fires.
		if (keyScore1 <= ManageScript.MyInformation.score + ManageScript.MyInformation.scoreBonus && null != nguiSpriteKey1) {
			TweenScale tScale = nguiSpriteKey1.gameObject.AddComponent<TweenScale> ();
			tScale.from = Vector3.one;
			tScale.to = new Vector3 (1.14f, 1.14f, 1f);
			tScale.style = UITweener.Style.Once;
			tScale.duration = 0.25f;
			tScale.animationCurve = ManageScript.MyInformation.design.getAnimationCurve ("ScoreKey1");
			tScale.ResetToBeginning ();
			tScale.enabled = true;
			ManageScript.instance.PlaySoundEffect (eSoundName.interface___button_01);
			nguiSpriteKey1 = null;
		}
		if (keyScore2 <= ManageScript.MyInformation.score + ManageScript.MyInformation.scoreBonus && null != nguiSpriteKey2) {
			TweenScale tScale = nguiSpriteKey2.gameObject.AddComponent<TweenScale> ();
			tScale.from = Vector3.one;
			tScale.to = new Vector3 (1.14f, 1.14f, 1f);
			tScale.style = UITweener.Style.Once;
			tScale.duration = 0.25f;
			tScale.animationCurve = ManageScript.MyInformation.design.getAnimationCurve ("ScoreKey2");
			tScale.ResetToBeginning ();
			tScale.enabled = true;
			ManageScript.instance.PlaySoundEffect (eSoundName.interface___button_01);
			nguiSpriteKey2 = null;
		}
		if (keyScore3 <= ManageScript.MyInformation.score + ManageScript.MyInformation.scoreBonus && null != nguiSpriteKey3) {
			TweenScale tScale = nguiSpriteKey3.gameObject.AddComponent<TweenScale> ();
			tScale.from = Vector3.one;
			tScale.to = new Vector3 (1.14f, 1.14f, 1f);
			tScale.style = UITweener.Style.Once;
			tScale.duration = 0.25f;
			tScale.animationCurve = ManageScript.MyInformation.design.getAnimationCurve ("ScoreKey3");
			tScale.ResetToBeginning ();
			tScale.enabled = true;
			ManageScript.instance.PlaySoundEffect (eSoundName.interface___button_01);
			nguiSpriteKey3 = null;
		}
		if (keyScore4 <= ManageScript.MyInformation.score + ManageScript.MyInformation.scoreBonus && null != nguiSpriteKey4) {
			TweenScale tScale = nguiSpriteKey4.gameObject.AddComponent<TweenScale> ();
			tScale.from = Vector3.one;
			tScale.to = new Vector3 (1.14f, 1.14f, 1f);
			tScale.style = UITweener.Style.Once;
			tScale.duration = 0.25f;
			tScale.animationCurve = ManageScript.MyInformation.design.getAnimationCurve ("ScoreKey4");
			tScale.ResetToBeginning ();
			tScale.enabled = true;
			ManageScript.instance.PlaySoundEffect (eSoundName.interface___button_01);
			nguiSpriteKey4 = null;
		}
		if (keyScore5 <= ManageScript.MyInformation.score + ManageScript.MyInformation.scoreBonus && null != nguiSpriteKey5) {
			TweenScale tScale = nguiSpriteKey5.gameObject.AddComponent<TweenScale> ();
			tScale.from = Vector3.one;
			tScale.to = new Vector3 (1.14f, 1.14f, 1f);
			tScale.style = UITweener.Style.Once;
			tScale.duration = 0.25f;
			tScale.animationCurve = ManageScript.MyInformation.design.getAnimationCurve ("ScoreKey5");
			tScale.ResetToBeginning ();
			tScale.enabled = true;
			ManageScript.instance.PlaySoundEffect (eSoundName.interface___button_01);
			nguiSpriteKey5 = null;
		}
	}
	/// <summary>
	/// In tower stages the score bar instead shows the share of the stage's monsters that have left
	/// floorMonsterQueue. For example, with 20 total and 5 queued, the rate is 15 / 20 = 0.75.
	/// </summary>
	public void updateMonsterGauge() {
		if (null == nguiSpriteScore) {
			return;
		}
		if (ManageScript.MyInformation.typeStage != eStageType.tower) {
			return;
		}

		float fRate = 1f * (nTowerMonsterTotalCount - floorMonsterQueue.Count) / nTowerMonsterTotalCount;
		fRate = Mathf.Min (1f, fRate);
		setScoreFillAmount (fRate);
	}
	/// <summary>
	/// The thresholds are stored before the anchor checks. That way updateScore gets them even when
	/// the markers are missing. sector is not read here.
	/// </summary>
	public void updateKeys(short sector, int score1, int score2, int score3, int score4, int score5) {
		if (ManageScript.MyInformation.typeStage == eStageType.tower) {
			return;
		}
		keyScore1 = score1;
		keyScore2 = score2;
		keyScore3 = score3;
		keyScore4 = score4;
		keyScore5 = score5;

		// Only markers 1, 2 and 4 are placed here, and placing them needs all three anchors.
		if (null == nguiAnchorKey1 || null == nguiAnchorKey2) {
			return;
		}
		if (null == nguiAnchorKey4) {
			return;
		}

		float fRate = 0f;
		int nValue = 0;
		// Markers map onto a track that starts at x 0.177 and spans 0.756, then get cut to two
		// decimals. For example, score1 1000 and score3 4000 give 0.25 × 0.756 + 0.177 = 0.366,
		// which becomes 0.36.
		fRate = 1f * score1 / score3 * 0.756f + 0.177f;
		nValue = (int)(fRate * 100);
		fRate = (nValue) / 100f;
		nguiAnchorKey1.relativeOffset = new Vector2 (fRate, -0.853f);
		fRate = 1f * score2 / score3 * 0.756f + 0.177f;
		nValue = (int)(fRate * 100);
		fRate = (nValue) / 100f;
		nguiAnchorKey2.relativeOffset = new Vector2 (fRate, -0.853f);
		// Marker 4 lies between keys 3 and 5, so its fraction is taken within that range on the
		// same track. This matches the second bar in updateScore.
		fRate = 1f * (score4 - score3) / (score5 - score3) * 0.756f + 0.177f;
		nValue = (int)(fRate * 100);
		fRate = (nValue) / 100f;
		nguiAnchorKey4.relativeOffset = new Vector2 (fRate, -0.853f);
	}
}
