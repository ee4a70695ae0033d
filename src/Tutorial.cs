/*
 * Runs one tutorial group as an overlay. StartTutorial finds or creates the single tutorial object
 * under FixedRoot, stores it in the static _tutorial and calls InitTutorial, which loads the
 * group's steps and shows the first. Each NextTutorial call, from a tap on the overlay or from
 * other screens, moves forward one step and rebuilds the character, balloon and optional prefab
 * image, then reports the step through the delegate. Running out of steps or confirming skip marks
 * the group's bit as done, sends it to the server and destroys the overlay. Reaching _endStep
 * destroys the overlay without marking the group.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Called with Step and the step number after each step is shown, and with End or Skip and step
	/// 0 when the group finishes.
	/// </summary>
	public delegate void TutorialDelegate (Tutorial_State state, int step);
	
	public enum Tutorial_State
	{
		Step,
		End,
		Skip,
		Start = Step, Begin = Step, Invoke = Step, // names the scene callbacks give the per-step call
	}
	
	public GameObject							_tutorialObject;
	public GameObject							_prefabImage;
	public designData.stDesignTutorial.TutorialGroup		_tutorialGroup;
	
	private Dictionary <int, designData.stDesignTutorial>	_tutorialList;
	private int										_curTutorialStep;
	private designData.stDesignTutorial					_designTutorial;
	
	private bool									_isTouchLock;

	private GameObject 								_touch;
	public UITexture								_chracter;
	public Transform								_comment;
	private GameObject								_background;
	
	public static Tutorial							_tutorial		= null;
	private float									_touchTime		= 0;

	private bool									_isShowSkip		= false;

	public TutorialDelegate							_tutorialDelegate;

	/// <summary>
	/// When not -1, reaching this step number reports the step and destroys the overlay without
	/// marking the group done.
	/// </summary>
	public int										_endStep		= -1;
	
	private void Update ()
	{
		if (_isTouchLock)
			return;
		
		// After an accepted tap, further taps are ignored for 0.2 seconds, so one touch cannot
		// skip several steps.
		if (_touchTime > 0)
		{
			_touchTime		-= Time.deltaTime;
			
			if ((_touchTime < 0))
				_touchTime	= 0;
			
			return;
		}	
		
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				// Only a touch that ends on the overlay's own collider, which StartTutorial names
				// "TutorialObj", advances the step.
				if (null != UICamera.lastHit.collider)
				{
					if (UICamera.lastHit.collider.gameObject.name.Equals("TutorialObj"))
					{
						NextTutorial();
						_touchTime		= 0.2f;
					}
				}
			}
		}
	}

	private void InitTutorial( designData.stDesignTutorial.TutorialGroup tutorialGroup, TutorialDelegate del, int startTutorialStep)
	{
		_tutorialGroup	= tutorialGroup;
		_tutorialDelegate	= del;
		
		_tutorialList	= ManageScript.MyInformation.design.GetTutorial ((int)tutorialGroup);

		// With no steps for this group, nothing else is set up and no step is shown.
		if (_tutorialList == null)
			return;
		
		// NextTutorial increments before reading, so a start step of 0 shows step 1 first.
		_curTutorialStep	= startTutorialStep;

		_touch				= base.transform.FindChild("Touch").gameObject;
		_background			= base.transform.FindChild("Background").gameObject;

		_comment			= base.transform.FindChild("Comment");

		_chracter			= base.transform.FindChild("Character").GetComponent <UITexture>();
		_chracter.mainTexture =  AssetBundleManager.Instance.GetAssetBundle("characterList/", "c9")	as Texture2D;
		
		{
			UIButton skipButton	= base.transform.FindChild("Skip").GetComponent <UIButton>();
			// Listeners are cleared before adding, so a reused overlay does not call OnSkip twice.
			skipButton.onClick.Clear();
			EventDelegate	skipDelegate	= new EventDelegate(this, "OnSkip");
			skipButton.onClick.Add(skipDelegate);
		}

		_tutorialObject				= NGUITools.AddChild(this.gameObject);
		_tutorialObject.name		= "TutorialObject";

		NextTutorial();
	}
	
	private void EndTutorial (bool isSkip)
	{
		// The group's bit is OR-ed into the completion mask that CheckTutorial later reads; bits
		// already set are unchanged.
		int iBit					= ManageScript.getBitToInt((int)_tutorialGroup);
		ManageScript.MyInformation.isTutorial	= ManageScript.MyInformation.isTutorial | iBit;
		
		networkMain.Instance.net.SendMyTutorial(ManageScript.MyInformation.isTutorial);
		
		if (_tutorialDelegate != null)
			_tutorialDelegate (isSkip ? Tutorial_State.Skip : Tutorial_State.End, 0);
		
		_tutorial				= null;
		Destroy(this.gameObject);
	}

	public void NextTutorial()
	{
		ManageScript.instance.PlaySoundEffect (eSoundName.interface___toggle_01);
		
		_curTutorialStep++;
		
		designData.stDesignTutorial tutorial	= null;
		// The first missing step number ends the group normally, so step numbers must run
		// consecutively from the start step.
		if (!_tutorialList.TryGetValue (_curTutorialStep, out tutorial))
		{
			EndTutorial (false);
			return;
		}

		
		if (_endStep != -1 && _endStep == _curTutorialStep)
		{
			if (_tutorialDelegate != null)
				_tutorialDelegate (Tutorial_State.Step, _curTutorialStep);
			
			Destroy (this.gameObject);
			return;
		}
		
		// Clears the previous step's children of _tutorialObject.
		RemoveTutorialObject ();
		
		BoxCollider collider			= this.gameObject.GetComponent<BoxCollider>();
		// Turned back on at each step, since EnableBackgroundTouch may have disabled it for the
		// previous one.
		collider.enabled				= true;

		_designTutorial					= tutorial;
		
		_background.SetActive (_designTutorial._isBackground);
		_touch.SetActive (_designTutorial._isTouchScreenText);
		
		designData.stDesignTutorial.BALLOON_POSITION balloonPos	= designData.stDesignTutorial.BALLOON_POSITION.Bottom;
		
		// The balloon sits at the bottom unless this step's description type is Position.
		if (_designTutorial._descType == designData.stDesignTutorial.TUTORIAL_DESCTYPE.Position)
		{
			balloonPos	= _designTutorial._balloonPos;
		}
		
		Transform comment	= null;
		for (int index=0; index<_comment.childCount; index++)
		{
			// Child index 0 matches balloon position value 1, so the comment children must be
			// ordered by that enum, offset by one.
			if (index + 1 == (int)balloonPos)
			{
				comment	= _comment.GetChild (index);
				comment.gameObject.SetActive (true);
			}
			else
			{
				_comment.GetChild (index).gameObject.SetActive (false);
			}
		}
		
		UISprite bg			= comment.FindChild ("CommentBG").GetComponent <UISprite> ();
		UILabel txt			= comment.FindChild ("CommentLabel").GetComponent <UILabel> ();
		
		ManageScript.setLabelfromTable (_designTutorial._languageID, txt);

		if (_designTutorial._descType == designData.stDesignTutorial.TUTORIAL_DESCTYPE.Hide)
		{
			_chracter.gameObject.SetActive (false);
			_comment.gameObject.SetActive (false);
		}
		else
		{
			_chracter.gameObject.SetActive (true);
			_comment.gameObject.SetActive (true);
		}

		// Left puts the character at x -295. Right mirrors it to x 295 with a negative x scale and
		// flips the balloon, except when the balloon is on the ground; in that case the character
		// keeps its previous placement.
		if (_designTutorial._characterPos == designData.stDesignTutorial.CHARACTER_POSITION.Left)
		{
			_chracter.transform.localPosition	= new Vector3 (-295, -586, 0);
			_chracter.transform.localScale		= new Vector3 (1, 1, 1);
			
			bg.flip								= UISprite.Flip.Nothing;
		}
		else if (_designTutorial._characterPos == designData.stDesignTutorial.CHARACTER_POSITION.Right &&
		         balloonPos != designData.stDesignTutorial.BALLOON_POSITION.Ground)
		{
			_chracter.transform.localPosition	= new Vector3 (295, -586, 0);
			_chracter.transform.localScale		= new Vector3 (-1, 1, 1);
			
			bg.flip								= UISprite.Flip.Horizontally;
		}
		
		// The previous step's image is destroyed before this step's image is loaded.
		if (_prefabImage != null)
			Destroy (_prefabImage);
		
		if (_designTutorial._prefabName.Length > 0)
		{
			GameObject prefabObj		= AssetBundleManager.Instance.GetAssetBundle("prefab/Tutorial/", _designTutorial._prefabName) as GameObject;
			
			if (prefabObj != null)
			{
				_prefabImage			= NGUITools.AddChild (this.gameObject, prefabObj);
				_prefabImage.name		= "PrefabImage";
			}
		}
		
		if (_tutorialDelegate != null)
			_tutorialDelegate (Tutorial_State.Step, _curTutorialStep);	
		
	}
	
	private void OnSkip()
	{
		// Stops a second confirmation box from opening while one is already up.
		if (_isShowSkip)
			return;
		
		_isShowSkip			= true;
		ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
		
		MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 6165, OnTutorialSkip);
	}

	/// <summary>
	/// Only "Yes" ends the tutorial as skipped; any other button just closes the box.
	/// </summary>
	public void OnTutorialSkip(GameObject obj, UIButton btn)
	{
		if (btn.gameObject.name.Equals("Yes"))
		{
			EndTutorial (true);
		}

		_isShowSkip	= false;
		MsgBox.Instance.Close (obj);
	}
	
	public void SetTouchLock (bool isLock)
	{
		_isTouchLock	= isLock;
	}
	
	public void HideTouchScreen ()
	{
		_touch.SetActive (false);
	}
	
	public void SetPanelDepth(int depth)
	{
		UIPanel panel	= this.gameObject.GetComponent <UIPanel> ();
		panel.depth		= depth;
		
		panel			= _comment.GetComponent <UIPanel> ();
		panel.depth		= depth + 50;
		
		// GetComponentsInChildren includes the comment's own panel, so that panel also ends at
		// depth + 51. For example, depth 100 gives the overlay 100 and every comment panel 151.
		UIPanel[] panels	= _comment.GetComponentsInChildren <UIPanel> (true);
		for (int i=0; i<panels.Length; i++)
		{
			panels [i].depth		= depth + 51;
		}
	}
	
	public void EnableBackgroundTouch()
	{
		BoxCollider collider			= this.gameObject.GetComponent<BoxCollider>();
		collider.enabled				= false;
	}
	
	public void HideSkip()
	{
		// In the editor the skip button stays visible.
		if (Application.isEditor)
			return;
		
		base.transform.FindChild("Skip").gameObject.SetActive(false);
	}
	
	public void ShowSkip()
	{
		base.transform.FindChild("Skip").gameObject.SetActive(true);
	}
	
	public bool CheckStep(int step)
	{
		return _curTutorialStep == step ? true : false;
	}
	
	public int GetStep()
	{
		return _curTutorialStep;
	}
	
	public void RemoveTutorialObject ()
	{
		SolsaVan.WeldeLix.RemoveChild (_tutorialObject.transform, true);
	}
	
	public static bool CheckTutorial(designData.stDesignTutorial.TutorialGroup tutorialGroup)
	{
		return ManageScript.getIntToBit(ManageScript.MyInformation.isTutorial, (int)tutorialGroup);
	}

	public static void StartTutorial(designData.stDesignTutorial.TutorialGroup tutorialGroup, TutorialDelegate del, int startTutorialStep = 0)
	{
		// The Home2 and Tutorial groups start even when already marked done; any other group
		// starts only while its bit is unset.
		if (tutorialGroup != designData.stDesignTutorial.TutorialGroup.Home2 && tutorialGroup != designData.stDesignTutorial.TutorialGroup.Tutorial)
		{
			if (CheckTutorial(tutorialGroup) == true)
				return;
		}
		
		GameObject obj		= null;
		// Reuses an overlay already under FixedRoot; otherwise it instantiates the prefab at z
		// -30.
		Transform objTrans	= FixedRoot.GetRoot().transform.FindChild("TutorialObj");
		if (objTrans == null)
		{
			GameObject prefabObj		= AssetBundleManager.Instance.GetAssetBundle("prefab/Tutorial/", "Prefab_Tutorial_Main") as GameObject;
			
			obj							= FixedRoot.AddChild(prefabObj);
			obj.name					= "TutorialObj";
			obj.transform.localPosition	= new Vector3 (0, 0, -30);
			_tutorial					= obj.AddComponent <Tutorial>();
		}
		else
		{
			obj				= objTrans.gameObject;
			_tutorial		= obj.GetComponent <Tutorial>();
		}
		
		if (_tutorial == null)
			return;
		
		_tutorial.InitTutorial (tutorialGroup, del, startTutorialStep);
	}
}
