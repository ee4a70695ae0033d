/*
 * Drives a single-puzzle tutorial on MakeGame. Each accepted call to OnNextSingleTutorial
 * increments tutorialStep and sets up that step's screen. Steps 1, 3, 4, 6 and 8 show a comment
 * label from the text table with a pop-up sound. Steps 2, 5 and 7 hide the comment and spawn
 * animated finger and arrow sprites under formParentFinger, which the next step destroys. Step 2
 * moves the puzzle's cells, hints and line forms onto the WorldMap layer, and step 9 returns them
 * before calling OnClearSingleTutorial. OnClearTowerTutorial resets the same step and hold-timer
 * state, sends the tutorial flags and starts the ready-go sequence.
 */
using UnityEngine;
using System;
using System.Linq;
using LitJson;

public partial class MakeGame : MonoBehaviour {

	/// <summary>
	/// Advances the tutorial by one step per accepted call. tutorialStep holds the step already
	/// shown and is incremented before the switch, so a call made at step 4 builds step 5. Calls
	/// past step 9 match no case and change only the counter and isSingleTutorial.
	/// </summary>
	public void OnNextSingleTutorial()
	{
		// Hold gate: while the timer is running, a call returns early until fTouchHoldTimer
		// reaches a threshold. Steps 5 and 7, which show the finger demonstrations, need 200; for
		// example, at step 5 with the timer at 150 the call returns and the step stays at 5.
		if ( fTouchHoldTimerStart == true ) 
		{
			if (tutorialStep == 5 || tutorialStep == 7)
			{
				if (200.0f > fTouchHoldTimer)
				{
					return;
				}
			}
		}

		// Every other step needs only 100. When fTouchHoldTimerStart is false, both gates are
		// skipped and the call goes through at once.
		if ( fTouchHoldTimerStart == true && tutorialStep != 5 && tutorialStep != 7 ) 
		{
			if (100.0f > fTouchHoldTimer)
			{
				return;
			}
		}
			
		
		// Scratch references that each sprite built below overwrites in turn.
		MakePuzzle.stPuzzle[,] puzzle = null;
		
		Transform formParent = null;
		BoxCollider boxCollider = null;
		UISprite uiSprite = null;
		UIAnchor uiAnchor = null;
		UIStretch uiStretch = null;
		TweenPosition tweenPosition = null;
		TweenScale tweenScale = null;
		TweenAlpha tweenAlpha = null;
		TweenRotation tweenRotation = null;

		// Set on every call that passes the gates, before the switch runs.
		isSingleTutorial = true;
				
		tutorialStep++;
		switch( tutorialStep )
		{
			case 1:
				// Step 1 calls OnMakeSingleTutorial and then starts the hold timer, so the next
				// call has to wait for the gate.
				OnMakeSingleTutorial();
				
				fTouchHoldTimerStart = true;
				
				formComment.gameObject.SetActive(true);

				formTouchScreen.gameObject.SetActive(true);
				// Restarting the tween from its first frame replays the fade each time the touch
				// prompt is shown; steps 3, 4, 6 and 8 repeat this.
				tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;

				formTouch.gameObject.SetActive(true);
				
				ManageScript.instance.PlaySoundEffect( eSoundName.interface___pop_up_01 );
				
				// The text comes from entry 9002 of the text table; later comment steps use 9003
				// to 9006 in order.
				ManageScript.setLabelfromTable( 9002, labelComment );
			break;

			case 2:
				// Step 2 moves every X and Y hint form and label, every puzzle cell and every
				// non-null five-line form under the scene's parent object and onto the WorldMap
				// layer. Step 9 moves the same sets back to MakePuzzle's own parent objects and
				// the Default layer, so the two cases must cover the same objects.
				foreach ( Transform formHint in MakePuzzle.instance.arrFormHintX )
				{
					formHint.parent = ManageScene.m_Instance.m_ParentObject.transform;
					ManageScript.changeLayersRecursively(formHint, LayerMask.NameToLayer("WorldMap"));
				}
				foreach ( UILabel labelHint in MakePuzzle.instance.arrLabelHintX )
				{
					labelHint.transform.parent = ManageScene.m_Instance.m_ParentObject.transform;
					ManageScript.changeLayersRecursively(labelHint.transform, LayerMask.NameToLayer("WorldMap"));
				}
				foreach ( Transform formHint in MakePuzzle.instance.arrFormHintY )
				{
					formHint.parent = ManageScene.m_Instance.m_ParentObject.transform;
					ManageScript.changeLayersRecursively(formHint, LayerMask.NameToLayer("WorldMap"));
				}
				foreach ( UILabel labelHint in MakePuzzle.instance.arrLabelHintY )
				{
					labelHint.transform.parent = ManageScene.m_Instance.m_ParentObject.transform;
					ManageScript.changeLayersRecursively(labelHint.transform, LayerMask.NameToLayer("WorldMap"));
				}

				puzzle = MakePuzzle.instance.getPuzzleArray();
				foreach (MakePuzzle.stPuzzle puz in puzzle)
				{
					puz.form.parent = ManageScene.m_Instance.m_ParentObject.transform;
					ManageScript.changeLayersRecursively(puz.form, LayerMask.NameToLayer("WorldMap"));
				}

				// The five-line arrays can hold null entries, which are skipped here and again in
				// step 9.
				foreach ( MakePuzzle.stPuzzleFiveLine fiveLine in MakePuzzle.instance.arrPuzzleFineLineX)
				{
					if (fiveLine == null)
					{
						continue;
					}
					fiveLine.form.parent = ManageScene.m_Instance.m_ParentObject.transform;
					ManageScript.changeLayersRecursively(fiveLine.form, LayerMask.NameToLayer("WorldMap"));
				}

				foreach ( MakePuzzle.stPuzzleFiveLine fiveLine in MakePuzzle.instance.arrPuzzleFineLineY)
				{
					if (fiveLine == null)
					{
						continue;
					}
					fiveLine.form.parent = ManageScene.m_Instance.m_ParentObject.transform;
					ManageScript.changeLayersRecursively(fiveLine.form, LayerMask.NameToLayer("WorldMap"));
				}

				// Restarts the hold timer from zero by stopping it, zeroing the timer and its
				// previous value, then starting it again. Every later step repeats this, so the
				// gate at the top measures time since the current step appeared.
				fTouchHoldTimerStart = false;
				fTouchHoldTimer = 0;
				fPrevTouchHoldTimer = 0;
				
				fTouchHoldTimerStart = true;
				
				// The comment stays hidden while the finger demonstration plays.
				formComment.gameObject.SetActive(false);

				// Finger 1 has its anchor disabled so that only its TweenPosition places it,
				// looping across the screen horizontally.
				formParent = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity) as Transform;
				formParent.name = string.Format("Finger 1");
				formParent.parent = formParentFinger;
				uiSprite = formParent.gameObject.GetComponent<UISprite>();
				// Every demonstration sprite loads its atlas from the Prefab_Game_BG_01 asset in
				// the game_bg/ bundle.
				uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
				uiSprite.spriteName = "tuto_finger";
				uiSprite.depth = 32;
				uiSprite.type = UISprite.Type.Simple;
				uiSprite.pivot = UIWidget.Pivot.TopLeft;
				uiAnchor = formParent.gameObject.GetComponent<UIAnchor>();
				uiAnchor.enabled = false;
				uiStretch = formParent.gameObject.GetComponent<UIStretch>();
				uiStretch.runOnlyOnce = true;
				uiStretch.style = UIStretch.Style.Both;
				uiStretch.relativeSize = new Vector2(0.352f, 0.234f);
				tweenPosition = formParent.gameObject.AddComponent<TweenPosition>();
				// Positions are centre-origin values built from fractions measured from the
				// top-left: x = f*width - width/2 and y = -f*height + height/2. On a 1280x720
				// screen the finger runs from (-332.8, 162) to (448, 162).
				tweenPosition.from = new Vector3((0.24f*MyScreen.width) - (MyScreen.width/2), (-0.275f*MyScreen.height) + (MyScreen.height/2), 0);
				tweenPosition.to = new Vector3((0.85f*MyScreen.width) - (MyScreen.width/2), (-0.275f*MyScreen.height) + (MyScreen.height/2), 0);
				tweenPosition.style = UITweener.Style.Loop;
				// Removes the prefab's collider, if it has one, so the sprite takes no touches;
				// every sprite built in steps 2, 5 and 7 does the same.
				boxCollider = formParent.gameObject.GetComponent<BoxCollider>();
				if ( null != boxCollider ) {
					Destroy(boxCollider);
				}

				// Finger 2 is a sliced arrow drawn one depth below the finger. It is anchored once
				// at 0.2 of the width and 0.275 of the height from the top-left, and its
				// TweenScale loops its x scale from 1 to 3.6.
				formParent = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity) as Transform;
				formParent.name = string.Format("Finger 2");
				formParent.parent = formParentFinger;
				uiSprite = formParent.gameObject.GetComponent<UISprite>();
				uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
				uiSprite.spriteName = "arrow_05";
				uiSprite.depth = 31;
				uiSprite.type = UISprite.Type.Sliced;
				uiSprite.pivot = UIWidget.Pivot.TopLeft;
				uiAnchor = formParent.gameObject.GetComponent<UIAnchor>();
				uiAnchor.runOnlyOnce = true;
				uiAnchor.side = UIAnchor.Side.TopLeft;
				uiAnchor.relativeOffset = new Vector2(0.2f, -0.275f);
				uiStretch = formParent.gameObject.GetComponent<UIStretch>();
				uiStretch.runOnlyOnce = true;
				uiStretch.style = UIStretch.Style.Both;
				uiStretch.relativeSize = new Vector2(0.2f, 0.067f);
				tweenScale = formParent.gameObject.AddComponent<TweenScale>();
				tweenScale.from = Vector3.one;
				tweenScale.to = new Vector3(3.6f, 1, 1);
				tweenScale.style = UITweener.Style.Loop;
				boxCollider = formParent.gameObject.GetComponent<BoxCollider>();
				if ( null != boxCollider ) {
					Destroy(boxCollider);
				}

				// Finger 3 repeats Finger 1 for a vertical swipe: x stays at 0.25 of the width
				// while y loops from 0.33 to 0.7 of the height. Because from equals to, the
				// TweenRotation only holds the sprite turned -90 degrees.
				formParent = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity) as Transform;
				formParent.name = string.Format("Finger 3");
				formParent.parent = formParentFinger;
				uiSprite = formParent.gameObject.GetComponent<UISprite>();
				uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
				uiSprite.spriteName = "tuto_finger";
				uiSprite.depth = 32;
				uiSprite.type = UISprite.Type.Simple;
				uiSprite.pivot = UIWidget.Pivot.TopLeft;
				uiAnchor = formParent.gameObject.GetComponent<UIAnchor>();
				uiAnchor.enabled = false;
				uiStretch = formParent.gameObject.GetComponent<UIStretch>();
				uiStretch.runOnlyOnce = true;
				uiStretch.style = UIStretch.Style.Both;
				uiStretch.relativeSize = new Vector2(0.352f, 0.234f);
				tweenPosition = formParent.gameObject.AddComponent<TweenPosition>();
				tweenPosition.from = new Vector3((0.25f*MyScreen.width) - (MyScreen.width/2), (-0.33f*MyScreen.height) + (MyScreen.height/2), 0);
				tweenPosition.to = new Vector3((0.25f*MyScreen.width) - (MyScreen.width/2), (-0.7f*MyScreen.height) + (MyScreen.height/2), 0);
				tweenPosition.style = UITweener.Style.Loop;
				tweenRotation = formParent.gameObject.GetComponent<TweenRotation>();
				tweenRotation.from = new Vector3(0, 0, -90);
				tweenRotation.to = new Vector3(0, 0, -90);
				tweenRotation.enabled = true;
				boxCollider = formParent.gameObject.GetComponent<BoxCollider>();
				if ( null != boxCollider ) {
					Destroy(boxCollider);
				}

				// Finger 4 is Finger 2 turned -90 degrees and anchored at 0.25, -0.3, so its
				// x-scale stretch to 3.8 runs along the screen's vertical.
				formParent = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity) as Transform;
				formParent.name = string.Format("Finger 4");
				formParent.parent = formParentFinger;
				uiSprite = formParent.gameObject.GetComponent<UISprite>();
				uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
				uiSprite.spriteName = "arrow_05";
				uiSprite.depth = 31;
				uiSprite.type = UISprite.Type.Sliced;
				uiSprite.pivot = UIWidget.Pivot.TopLeft;
				uiAnchor = formParent.gameObject.GetComponent<UIAnchor>();
				uiAnchor.runOnlyOnce = true;
				uiAnchor.side = UIAnchor.Side.TopLeft;
				uiAnchor.relativeOffset = new Vector2(0.25f, -0.3f);
				uiStretch = formParent.gameObject.GetComponent<UIStretch>();
				uiStretch.runOnlyOnce = true;
				uiStretch.style = UIStretch.Style.Both;
				uiStretch.relativeSize = new Vector2(0.2f, 0.067f);
				tweenScale = formParent.gameObject.AddComponent<TweenScale>();
				tweenScale.from = Vector3.one;
				tweenScale.to = new Vector3(3.8f, 1, 1);
				tweenScale.style = UITweener.Style.Loop;
				tweenRotation = formParent.gameObject.GetComponent<TweenRotation>();
				tweenRotation.from = new Vector3(0, 0, -90);
				tweenRotation.to = new Vector3(0, 0, -90);
				tweenRotation.enabled = true;
				boxCollider = formParent.gameObject.GetComponent<BoxCollider>();
				if ( null != boxCollider ) {
					Destroy(boxCollider);
				}
			break;

			case 3:
				// Steps 3, 6 and 8 first destroy every sprite under formParentFinger that the
				// previous demonstration step created.
				UISprite[] fingers = formParentFinger.GetComponentsInChildren<UISprite>();
				foreach ( UISprite finger in fingers ) 
				{
					Destroy(finger.gameObject);
				}

				fTouchHoldTimerStart = false;
				fTouchHoldTimer = 0;
				fPrevTouchHoldTimer = 0;
				
				fTouchHoldTimerStart = true;
				
				formComment.gameObject.SetActive(true);
				
				// This step does not set the tween's delay, so the fade uses whatever delay the
				// component already has; step 4 does the same.
				tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;

				ManageScript.instance.PlaySoundEffect( eSoundName.interface___pop_up_01 );
				ManageScript.setLabelfromTable( 9003, labelComment );
			break;

			case 4:
				// Step 4 shows the next comment without touching formParentFinger, because step 3
				// already cleared it.
				fTouchHoldTimerStart = false;
				fTouchHoldTimer = 0;
				fPrevTouchHoldTimer = 0;
				
				fTouchHoldTimerStart = true;
				
				formComment.gameObject.SetActive(true);
				
				tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;

				ManageScript.instance.PlaySoundEffect( eSoundName.interface___pop_up_01 );

				ManageScript.setLabelfromTable( 9004, labelComment );
			break;
			

			case 5:
				fTouchHoldTimerStart = false;
				fTouchHoldTimer = 0;
				fPrevTouchHoldTimer = 0;
				
				fTouchHoldTimerStart = true;
				
				// Steps 5 and 7 hide the comment and give the prompt's fade a delay of 2. The
				// delay stays on the component until step 6 or step 8 sets it to 1.
				formComment.gameObject.SetActive(false);

				tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
				tweenAlpha.delay = 2.0f;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;

				// Unlike the sprites in step 2, these keep their anchor and stretch running on
				// every update (runOnlyOnce is false), so they follow changes in screen size.
				// Finger 1 is centred at 0.56, -0.6 of the screen and has no tween.
				formParent = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity) as Transform;
				formParent.name = string.Format("Finger 1");
				formParent.parent = formParentFinger;
				uiSprite = formParent.gameObject.GetComponent<UISprite>();
				uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
				uiSprite.spriteName = "tuto_finger_2";
				uiSprite.depth = 32;
				uiSprite.type = UISprite.Type.Simple;
				uiSprite.pivot = UIWidget.Pivot.Center;
				uiAnchor = formParent.gameObject.GetComponent<UIAnchor>();
				uiAnchor.runOnlyOnce = false;
				uiAnchor.side = UIAnchor.Side.TopLeft;
				uiAnchor.relativeOffset = new Vector2(0.56f, -0.6f);
				uiStretch = formParent.gameObject.GetComponent<UIStretch>();
				uiStretch.runOnlyOnce = false;
				uiStretch.style = UIStretch.Style.Both;
				uiStretch.relativeSize = new Vector2(0.294f, 0.267f);
				boxCollider = formParent.gameObject.GetComponent<BoxCollider>();
				if ( null != boxCollider ) {
					Destroy(boxCollider);
				}

				// Two arrows sit beside the finger at fixed angles, since TweenRotation with equal
				// from and to only sets the angle. This arrow is turned -134 degrees and flipped
				// horizontally; the next is turned 20 degrees.
				formParent = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity) as Transform;
				formParent.name = string.Format("Finger 2");
				formParent.parent = formParentFinger;
				uiSprite = formParent.gameObject.GetComponent<UISprite>();
				uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
				uiSprite.spriteName = "tuto_finger_arrow";
				uiSprite.depth = 31;
				uiSprite.type = UISprite.Type.Sliced;
				uiSprite.pivot = UIWidget.Pivot.Center;
				uiSprite.flip = UISprite.Flip.Horizontally;
				uiAnchor = formParent.gameObject.GetComponent<UIAnchor>();
				uiAnchor.runOnlyOnce = false;
				uiAnchor.side = UIAnchor.Side.TopLeft;
				uiAnchor.relativeOffset = new Vector2(0.649f, -0.472f);
				uiStretch = formParent.gameObject.GetComponent<UIStretch>();
				uiStretch.runOnlyOnce = false;
				uiStretch.style = UIStretch.Style.Both;
				uiStretch.relativeSize = new Vector2(0.088f, 0.113f);
				tweenRotation = formParent.gameObject.GetComponent<TweenRotation>();
				tweenRotation.from = new Vector3(0, 0, -134);
				tweenRotation.to = new Vector3(0, 0, -134);
				tweenRotation.enabled = true;
				boxCollider = formParent.gameObject.GetComponent<BoxCollider>();
				if ( null != boxCollider ) {
					Destroy(boxCollider);
				}

				formParent = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity) as Transform;
				formParent.name = string.Format("Finger 3");
				formParent.parent = formParentFinger;
				uiSprite = formParent.gameObject.GetComponent<UISprite>();
				uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
				uiSprite.spriteName = "tuto_finger_arrow";
				uiSprite.depth = 31;
				uiSprite.type = UISprite.Type.Sliced;
				uiSprite.pivot = UIWidget.Pivot.Center;
				uiAnchor = formParent.gameObject.GetComponent<UIAnchor>();
				uiAnchor.runOnlyOnce = false;
				uiAnchor.side = UIAnchor.Side.TopLeft;
				uiAnchor.relativeOffset = new Vector2(0.787f, -0.577f);
				uiStretch = formParent.gameObject.GetComponent<UIStretch>();
				uiStretch.runOnlyOnce = false;
				uiStretch.style = UIStretch.Style.Both;
				uiStretch.relativeSize = new Vector2(0.088f, 0.113f);
				tweenRotation = formParent.gameObject.GetComponent<TweenRotation>();
				tweenRotation.from = new Vector3(0, 0, 20);
				tweenRotation.to = new Vector3(0, 0, 20);
				tweenRotation.enabled = true;
				boxCollider = formParent.gameObject.GetComponent<BoxCollider>();
				if ( null != boxCollider ) {
					Destroy(boxCollider);
				}
			break;
			
			
			case 6:
				// Step 6 clears step 5's sprites and shows the comment from entry 9005.
				UISprite[] fingers1 = formParentFinger.GetComponentsInChildren<UISprite>();
				foreach ( UISprite finger in fingers1 ) 
				{
					Destroy(finger.gameObject);
				}

				fTouchHoldTimerStart = false;
				fTouchHoldTimer = 0;
				fPrevTouchHoldTimer = 0;
				
				fTouchHoldTimerStart = true;
				
				formComment.gameObject.SetActive(true);

				tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
				// A delay of 1 before the prompt fades, shorter than the 2 used while a
				// demonstration is on screen.
				tweenAlpha.delay = 1.0f;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;

				ManageScript.instance.PlaySoundEffect( eSoundName.interface___pop_up_01 );

				ManageScript.setLabelfromTable( 9005, labelComment );
			break;


			case 7:
				fTouchHoldTimerStart = false;
				fTouchHoldTimer = 0;
				fPrevTouchHoldTimer = 0;
				
				fTouchHoldTimerStart = true;
				
				formComment.gameObject.SetActive(false);

				tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
				tweenAlpha.delay = 2.0f;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;

				// Step 7 mirrors step 5 with a different finger sprite and arrows at the same two
				// positions. The arrows are now rotated 0 and -118 degrees, and the flip is on the
				// second arrow instead of the first.
				formParent = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity) as Transform;
				formParent.name = string.Format("Finger 1");
				formParent.parent = formParentFinger;
				uiSprite = formParent.gameObject.GetComponent<UISprite>();
				uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
				uiSprite.spriteName = "tuto_finger_3";
				uiSprite.depth = 32;
				uiSprite.type = UISprite.Type.Simple;
				uiSprite.pivot = UIWidget.Pivot.Center;
				uiAnchor = formParent.gameObject.GetComponent<UIAnchor>();
				uiAnchor.runOnlyOnce = false;
				uiAnchor.side = UIAnchor.Side.TopLeft;
				uiAnchor.relativeOffset = new Vector2(0.56f, -0.6f);
				uiStretch = formParent.gameObject.GetComponent<UIStretch>();
				uiStretch.runOnlyOnce = false;
				uiStretch.style = UIStretch.Style.Both;
				uiStretch.relativeSize = new Vector2(0.294f, 0.267f);
				boxCollider = formParent.gameObject.GetComponent<BoxCollider>();
				if ( null != boxCollider ) {
					Destroy(boxCollider);
				}

				formParent = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity) as Transform;
				formParent.name = string.Format("Finger 2");
				formParent.parent = formParentFinger;
				uiSprite = formParent.gameObject.GetComponent<UISprite>();
				uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
				uiSprite.spriteName = "tuto_finger_arrow";
				uiSprite.depth = 31;
				uiSprite.type = UISprite.Type.Sliced;
				uiSprite.pivot = UIWidget.Pivot.Center;
				uiAnchor = formParent.gameObject.GetComponent<UIAnchor>();
				uiAnchor.runOnlyOnce = false;
				uiAnchor.side = UIAnchor.Side.TopLeft;
				uiAnchor.relativeOffset = new Vector2(0.649f, -0.472f);
				uiStretch = formParent.gameObject.GetComponent<UIStretch>();
				uiStretch.runOnlyOnce = false;
				uiStretch.style = UIStretch.Style.Both;
				uiStretch.relativeSize = new Vector2(0.088f, 0.113f);
				tweenRotation = formParent.gameObject.GetComponent<TweenRotation>();
				tweenRotation.from = new Vector3(0, 0, 0);
				tweenRotation.to = new Vector3(0, 0, 0);
				tweenRotation.enabled = true;
				boxCollider = formParent.gameObject.GetComponent<BoxCollider>();
				if ( null != boxCollider ) {
					Destroy(boxCollider);
				}

				formParent = Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity) as Transform;
				formParent.name = string.Format("Finger 3");
				formParent.parent = formParentFinger;
				uiSprite = formParent.gameObject.GetComponent<UISprite>();
				uiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
				uiSprite.spriteName = "tuto_finger_arrow";
				uiSprite.depth = 31;
				uiSprite.type = UISprite.Type.Sliced;
				uiSprite.pivot = UIWidget.Pivot.Center;
				uiSprite.flip = UISprite.Flip.Horizontally;
				uiAnchor = formParent.gameObject.GetComponent<UIAnchor>();
				uiAnchor.runOnlyOnce = false;
				uiAnchor.side = UIAnchor.Side.TopLeft;
				uiAnchor.relativeOffset = new Vector2(0.787f, -0.577f);
				uiStretch = formParent.gameObject.GetComponent<UIStretch>();
				uiStretch.runOnlyOnce = false;
				uiStretch.style = UIStretch.Style.Both;
				uiStretch.relativeSize = new Vector2(0.088f, 0.113f);
				tweenRotation = formParent.gameObject.GetComponent<TweenRotation>();
				tweenRotation.from = new Vector3(0, 0, -118);
				tweenRotation.to = new Vector3(0, 0, -118);
				tweenRotation.enabled = true;
				boxCollider = formParent.gameObject.GetComponent<BoxCollider>();
				if ( null != boxCollider ) {
					Destroy(boxCollider);
				}
			break;
			

			case 8:
				// Step 8 clears step 7's sprites and shows the last comment, entry 9006; the next
				// accepted call runs step 9.
				UISprite[] fingers2 = formParentFinger.GetComponentsInChildren<UISprite>();
				foreach ( UISprite finger in fingers2 ) 
				{
					Destroy(finger.gameObject);
				}

				fTouchHoldTimerStart = false;
				fTouchHoldTimer = 0;
				fPrevTouchHoldTimer = 0;
				
				fTouchHoldTimerStart = true;
				
				formComment.gameObject.SetActive(true);
				
				tweenAlpha = formTouchScreen.gameObject.GetComponent<TweenAlpha>();
				tweenAlpha.delay = 1.0f;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;

				ManageScript.instance.PlaySoundEffect( eSoundName.interface___pop_up_01 );

				ManageScript.setLabelfromTable( 9006, labelComment );
			break;
			

			case 9:
				// Step 9 undoes step 2. Cells go back under ParentObject_Nemo, hint forms and
				// labels under ParentObject_HintX or ParentObject_HintY, and five-line forms under
				// ParentObject_LineX or ParentObject_LineY, all on the Default layer. The order
				// differs from step 2, but every set is covered.
				puzzle = MakePuzzle.instance.getPuzzleArray();
				foreach (MakePuzzle.stPuzzle puz in puzzle)
				{
					puz.form.parent = MakePuzzle.instance.ParentObject_Nemo;
					ManageScript.changeLayersRecursively(puz.form, LayerMask.NameToLayer("Default"));
				}

				foreach ( Transform formHint in MakePuzzle.instance.arrFormHintX )
				{
					formHint.parent = MakePuzzle.instance.ParentObject_HintX;
					ManageScript.changeLayersRecursively(formHint, LayerMask.NameToLayer("Default"));
				}
				foreach ( UILabel labelHint in MakePuzzle.instance.arrLabelHintX )
				{
					labelHint.transform.parent = MakePuzzle.instance.ParentObject_HintX;
					ManageScript.changeLayersRecursively(labelHint.transform, LayerMask.NameToLayer("Default"));
				}
				foreach ( Transform formHint in MakePuzzle.instance.arrFormHintY )
				{
					formHint.parent = MakePuzzle.instance.ParentObject_HintY;
					ManageScript.changeLayersRecursively(formHint, LayerMask.NameToLayer("Default"));
				}

				foreach ( MakePuzzle.stPuzzleFiveLine fiveLine in MakePuzzle.instance.arrPuzzleFineLineX)
				{
					if (fiveLine == null)
					{
						continue;
					}
					fiveLine.form.parent = MakePuzzle.instance.ParentObject_LineX;
					ManageScript.changeLayersRecursively(fiveLine.form, LayerMask.NameToLayer("Default"));
				}

				foreach ( MakePuzzle.stPuzzleFiveLine fiveLine in MakePuzzle.instance.arrPuzzleFineLineY)
				{
					if (fiveLine == null)
					{
						continue;
					}
					fiveLine.form.parent = MakePuzzle.instance.ParentObject_LineY;
					ManageScript.changeLayersRecursively(fiveLine.form, LayerMask.NameToLayer("Default"));
				}

				foreach ( UILabel labelHint in MakePuzzle.instance.arrLabelHintY )
				{
					labelHint.transform.parent = MakePuzzle.instance.ParentObject_HintY;
					ManageScript.changeLayersRecursively(labelHint.transform, LayerMask.NameToLayer("Default"));
				}

				// Runs only after all puzzle objects have been returned to their usual parents and
				// layer.
				OnClearSingleTutorial();
			break;
		}
	}

	/// <summary>
	/// Ends the tower tutorial and starts play. It resets the step counter and hold timer so that a
	/// later tutorial begins again from step 0, and it clears this component's references to the
	/// tutorial forms.
	/// </summary>
	public void OnClearTowerTutorial()
	{
		tutorialStep = 0;
		
		fTouchHoldTimerStart = false;
		fTouchHoldTimer = 0;
		fPrevTouchHoldTimer = 0;

		formTutorialParent = null;
		formComment = null;
		formComment2 = null;
		formShadow = null;
		formParentFinger = null;
		formTouchScreen = null;
		
		// The bitwise OR keeps every flag already set in MyInformation.isTutorial and adds the
		// value from getBitToInt(3) before the combined value is sent.
		networkMain.Instance.net.SendMyTutorial(ManageScript.MyInformation.isTutorial | ManageScript.getBitToInt(3));

		instance.initBattleSFX();
		
		// The helper receives its target object and method name as a string, which the compiler
		// does not check, so the string must keep matching OnSFXReadyGoEnd exactly.
		ManageSFXOnce sfxOnce = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_ready_go);
		sfxOnce.m_scriptWithMethodToInvoke = instance;
		sfxOnce.m_methodToInvoke = "OnSFXReadyGoEnd";
		
		ManageScript.instance.PlaySoundEffect( eSoundName.stage_sound___voice_ready_01 );
		
		// MakePuzzle.instance can be null at this point; puzzle rotation starts only when it
		// exists.
		if (null != MakePuzzle.instance)
		{
			MakePuzzle.instance.runPuzzleRotation();
		}
	}
	
	public void OnUpdateTowerTutorial()
	{
	}
}
