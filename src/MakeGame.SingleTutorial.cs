/*
 * Builds the single-player tutorial overlay as a tree of NGUI objects under ParentObject. It keeps
 * the key transforms in MakeGame fields so other members can drive them: formTutorialParent,
 * formComment, labelComment, formShadow, formTouch, formParentFinger and formTouchScreen.
 * OnMakeSingleTutorial creates a comment panel (background, text and character image), a dimming
 * shadow, an invisible touch plane, an empty finger parent and a blinking touch prompt. Taps on
 * the touch plane reach OnNextSingleTutorial through InvokeUI. The panel, touch plane and prompt
 * end inactive, so other code must activate them before they show.
 */
using UnityEngine;
using LitJson;

public partial class MakeGame : MonoBehaviour {
	/// <summary>
	/// Must run before anything reads the form fields or labelComment; a second call builds another
	/// tree and reassigns those fields to the new objects.
	/// </summary>
	public void OnMakeSingleTutorial() {
		GameObject _newObject;
		Transform _xform;
		Transform _xformNewParent;
		BoxCollider _cScript;
		InvokeUI _rScript;
		UISprite _cUISprite;
		UIAnchor _cAnchor;
		UIStretch _cStretch;
		UILabel _cUILabel;
		TweenColor _cTweenColor;
		TweenAlpha _tween;

		// Parent
		_newObject = new GameObject ();
		_xform = _newObject.transform;
		_xform.name = string.Format ("Tutorial");
		_xform.parent = ParentObject;
		// The root is kept so the shadow, touch plane, finger parent and prompt attach to it
		// directly, outside the comment group.
		formTutorialParent = _xform;

		_newObject = new GameObject ();
		_xform = _newObject.transform;
		_xform.name = string.Format ("Comment Parent");
		_xform.parent = formTutorialParent;
		_xform.localScale = new Vector3 (1f, 1f, 1f);
		// The background, label and character below all attach to this group; the variable is
		// later reused for the shadow.
		_xformNewParent = _xform;

		formComment = _xform; 
		
		// Label BG        
		_xform = (Transform)Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite,
		                                 new Vector3 (0f, 0f, -20f),
		                                 Quaternion.identity);
		_xform.name = string.Format ("Comment");
		_xform.parent = _xformNewParent;
		_cUISprite = _xform.gameObject.GetComponent<UISprite>();
		// The atlas is looked up by bundle and name; if the result is not a GameObject, the
		// as-cast yields null and GetComponent throws.
		_cUISprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).
			GetComponent<UIAtlas>();
		_cUISprite.spriteName = "OUTLINE_BOX_03";
		_cUISprite.depth = 20;
		// Sliced lets the outline box scale to the panel size without stretching its border.
		_cUISprite.type = UISprite.Type.Sliced;
		_cUISprite.pivot = UIWidget.Pivot.TopLeft;
		ManageScript.setLocalPositionXY( _xform, 0.323f, -0.686f );		
		ManageScript.setLocalScaleXY( _xform, 0.519f, 0.196f );
		
		// Label Note
		_xform = (Transform)Instantiate (ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity);
		_xform.name = string.Format ("Comment Label");
		_xform.parent = _xformNewParent;
		_cUILabel = _xform.gameObject.GetComponent<UILabel> ();
		_cUILabel.pivot = UIWidget.Pivot.Center;
		// Depth 21 draws the text above the background at depth 20; the character texture also
		// uses 21.
		_cUILabel.depth = 21;
		_cUILabel.alignment = NGUIText.Alignment.Center;
		// The text comes from table entry 9002, and labelComment exposes this label to other
		// members.
		ManageScript.setLabelfromTable(9002, _cUILabel);
		labelComment = _cUILabel;
		ManageScript.setLocalPositionXY( _xform, 0.578f, -0.7815f );		
		ManageScript.setLocalScaleXY( _xform, 0.456f, 0.123f );
		
		// Comment Guide
		_newObject = new GameObject ();
		_xform = _newObject.transform;
		_xform.localPosition = Vector3.zero;
		_xform.name = "Comment Character";
		_xform.parent = _xformNewParent;
		UITexture _cUITexture = _xform.gameObject.AddComponent<UITexture>();
		_cUITexture.mainTexture = (Texture)(AssetBundleManager.Instance.GetAssetBundle ("characterList/", "c9") as Texture2D);
		_cUITexture.uvRect = new Rect( 0f, 0f, 1f, 1f );	
		// Shader.Find returns null if this shader is not included in the build.
		_cUITexture.shader = Shader.Find("Unlit/Transparent Colored");
		_cUITexture.depth = 21;
		_cUITexture.pivot = UIWidget.Pivot.Center;
		ManageScript.setLocalPositionXY( _xform, 0.149f, -0.925f );		
		ManageScript.setLocalScaleXY( _xform, 0.988f, 0.658f);
		
		// Finger Shadow
		// shadowTop
		_xform = (Transform)Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite,
		                                 new Vector3 (0f, 0f, -25f),
		                                 Quaternion.identity);
		_xform.name = string.Format ("Shadow Up");
		_xform.parent = formTutorialParent;
		formShadow = _xform;
		
		_xformNewParent = _xform;
		
		// The sprite prefab may carry a TweenColor; removing it keeps the color set below from
		// being animated away.
		_cTweenColor = _xform.gameObject.GetComponent<TweenColor>();
		if (null != _cTweenColor) {
			Destroy (_cTweenColor);
		}
		
		_cUISprite = _xform.gameObject.GetComponent<UISprite>();
		_cUISprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).
			GetComponent<UIAtlas>();
		_cUISprite.spriteName = "game_box_1";
		_cUISprite.depth = 19;
		_cUISprite.type = UISprite.Type.Simple;
		_cUISprite.pivot = UIWidget.Pivot.TopLeft;
		_cUISprite.color = Color.black;
		// The second assignment replaces plain black with 70 percent opaque black, dimming what
		// lies behind.
		_cUISprite.color = new Color(0f, 0f, 0f, 0.7f);
		
		_cAnchor = _xform.gameObject.GetComponent<UIAnchor>();
		// With runOnlyOnce false the anchor and stretch keep reapplying. With a TopLeft pivot, an
		// offset of -0.1 and a size of 1.2, the box spans from -0.1 to 1.1 of its container on
		// each axis, overhanging every edge by 10 percent.
		_cAnchor.runOnlyOnce = false;
		_cAnchor.side = UIAnchor.Side.TopLeft;
		_cAnchor.relativeOffset = new Vector2(-0.1f , 0.1f);
		
		_cStretch = _xform.gameObject.GetComponent<UIStretch>();
		_cStretch.runOnlyOnce = false;
		_cStretch.style = UIStretch.Style.Both;
		_cStretch.relativeSize = new Vector2( 1.2f, 1.2f );
		
		// touch plane
		_xform = (Transform)Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite,
		                                 new Vector3 (0f, 0f, -100f),
		                                 Quaternion.identity);
		_xform.name = string.Format ("Touch Plane");
		_xform.parent = formTutorialParent;
		// Position is set again after parenting so the plane sits at z -100 in local space.
		_xform.localPosition = new Vector3(0f, 0f, -100f);

		formTouch = _xform;
		
		_cUISprite = _xform.gameObject.GetComponent<UISprite>();
		_cUISprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).
			GetComponent<UIAtlas>();
		_cUISprite.spriteName = "game_box_1";
		_cUISprite.depth = 19;
		_cUISprite.type = UISprite.Type.Simple;
		_cUISprite.pivot = UIWidget.Pivot.TopLeft;
		// Alpha 0 makes the plane invisible while its collider still receives taps.
		_cUISprite.alpha = 0f;

		_cTweenColor = _xform.gameObject.GetComponent<TweenColor>();
		if (null != _cTweenColor) {
			Destroy (_cTweenColor);
		}
		
		_cAnchor = _xform.gameObject.GetComponent<UIAnchor>();
		_cAnchor.runOnlyOnce = false;
		_cAnchor.side = UIAnchor.Side.TopLeft;
		_cAnchor.relativeOffset = new Vector2(-0.1f , 0.1f);
		
		_cStretch = _xform.gameObject.GetComponent<UIStretch>();
		_cStretch.runOnlyOnce = false;
		_cStretch.style = UIStretch.Style.Both;
		_cStretch.relativeSize = new Vector2( 1.2f, 1.2f );
		
		_rScript = _xform.gameObject.AddComponent<InvokeUI>();
		_rScript.scriptWithMethodToInvoke = this;
		// The string must match the name of a method on this MakeGame for the tap to reach it.
		_rScript.methodToInvoke = "OnNextSingleTutorial";
		
		// The collider is sized to the widget, so the whole stretched plane is tappable.
		NGUITools.AddWidgetCollider(_xform.gameObject);
		
		_newObject = new GameObject ();
		_xform = _newObject.transform;
		_xform.name = string.Format ("Finger Parent");
		_xform.parent = formTutorialParent;
		// The finger parent is left empty here; formParentFinger gives other code a place under
		// the root for finger objects.
		formParentFinger = _xform;

		// touch screen
		_xform = (Transform)Instantiate (ManageScene.m_Instance.m_PrefabNGUISprite,
		                                 new Vector3 (0f, 0f, -30f),
		                                 Quaternion.identity);
		_xform.name = string.Format ("Tutorial Touch Screen");
		_xform.parent = formTutorialParent;
		formTouchScreen = _xform;
		
		_cUISprite = _xform.gameObject.GetComponent<UISprite>();
		_cUISprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image") as GameObject).
			GetComponent<UIAtlas>();
		_cUISprite.depth = 31;
		_cUISprite.spriteName = "touch_screen_icon";
		_cUISprite.type = UISprite.Type.Simple;
		_cUISprite.pivot = UIWidget.Pivot.Center;
		
		_cAnchor = _xform.gameObject.GetComponent<UIAnchor>();
		_cAnchor.runOnlyOnce = false;
		_cAnchor.side = UIAnchor.Side.TopLeft;
		_cAnchor.relativeOffset = new Vector2(0.498f, -0.404f);
		
		_cStretch = _xform.gameObject.GetComponent<UIStretch>();
		_cStretch.style = UIStretch.Style.Both;
		_cStretch.relativeSize = new Vector2( 0.62f, 0.059f );

		// The prompt's collider is removed so it takes no input and taps are left to the touch
		// plane.
		_cScript = _xform.gameObject.GetComponent<BoxCollider>();
		if (null != _cScript) {
			Destroy (_cScript);
		}
		
		_tween = _xform.gameObject.AddComponent<TweenAlpha>();
		_tween.from = 0f;
		_tween.to = 1f;
		_tween.delay = 1f;
		_tween.duration = 1f;
		// PingPong with a 1 s duration fades 0 to 1 and back, so after a 1 s delay the prompt
		// blinks on a 2 s cycle.
		_tween.style = UITweener.Style.PingPong;
		_tween.enabled = true;

		// The shadow and the finger parent stay active; only these three start hidden.
		formComment.gameObject.SetActive (false);
		formTouch.gameObject.SetActive (false);
		formTouchScreen.gameObject.SetActive (false);
	}

}
