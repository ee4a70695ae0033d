/*
 * Builds the star/key gauge HUD from clones of PrefabNGUIObject: one background bar, two filled
 * gauge bars that each get a UISlider and a pulsing thumb, and two groups of key icons laid along
 * the bar. Everything is parented under ParentObject, and the main pieces are kept in fields of
 * the partial class (formScoreBack, nguiSpriteScore, nguiSpriteScoreSecond, nguiSpriteKey1 to
 * nguiSpriteKey5, three key anchors, formKeyFirst, formKeySecond). The background must exist
 * before either slider is made, because both sliders use it as their background widget. The second
 * bar and second key group start hidden. Multi stages hide everything, and tower stages build
 * nothing.
 */
using UnityEngine;

public partial class MakeGame : MonoBehaviour {

	public void MakeKey () {
		// Tower stages return before any object is created, so none of the fields listed above is
		// assigned by this call.
		if ( ManageScript.MyInformation.typeStage == eStageType.tower) return;

		// objTemp is reused as the cursor for each new object. objTempFirst and objTempSecond
		// remember the two bars so their thumbs and sliders can attach to them later.
		Transform	objTemp = null, objTempFirst = null, objTempSecond = null;
		UISlider	scrollBar = null;
		UISprite	nguiSprite = null, nguiSpriteThumb = null, nguiSpriteType;
		UIAnchor	nguiAnchor = null;
		UIStretch	nguiStretch = null;
		TweenColor	tweenColor = null;



		// The Z values layer the pieces: the background is at -19, the bars at -20, and the thumbs
		// and keys at -21. The prefab must already carry UISprite, UIAnchor and UIStretch, because
		// every GetComponent result below is used without a null check.
		objTemp = (Transform)Instantiate( PrefabNGUIObject, new Vector3(0, 0, -19), Quaternion.identity);
		objTemp.name = string.Format( "Key Gauge Back");
		objTemp.parent = ParentObject;
		formScoreBack = objTemp;
		
		nguiSprite = objTemp.gameObject.GetComponent<UISprite>();
		// The atlas comes from an asset bundle via an as-cast, so a missing bundle or a
		// non-GameObject asset fails at GetComponent here. The same lookup is repeated for each
		// sprite.
		nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
		nguiSprite.spriteName = "star_gauge_back";
		nguiSprite.type = UISprite.Type.Simple;
		nguiSprite.depth = 1;
		nguiSprite.pivot = UIWidget.Pivot.TopLeft;
		
		nguiAnchor = objTemp.gameObject.GetComponent<UIAnchor>();
		nguiAnchor.side = UIAnchor.Side.TopLeft;
		nguiAnchor.relativeOffset = new Vector2(0.177f, (-0.846f));
		// With runOnlyOnce false, the anchor keeps repositioning while debugging. Otherwise it
		// places the widget once.
		if (ManageScript.isDebug) {
			nguiAnchor.runOnlyOnce = false;
		} else {
			nguiAnchor.runOnlyOnce = true;
		}
		nguiStretch = objTemp.gameObject.GetComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		// With a TopLeft pivot and the anchor offset above, the bar's top-left corner sits 17.7%
		// in from the left and 84.6% down, and its right end reaches 0.177 + 0.756 = 93.3% of the
		// width. On a 1280x720 screen that is x ≈ 226.6 px, width ≈ 967.7 px and height ≈ 13 px.
		nguiStretch.relativeSize = new Vector2(0.756f, 0.018f);
		if (ManageScript.isDebug) {
			nguiStretch.runOnlyOnce = false;
		} else {
			nguiStretch.runOnlyOnce = true;
		}


		objTemp = (Transform)Instantiate( PrefabNGUIObject, new Vector3(0, 0, -20), Quaternion.identity);
		objTemp.name = string.Format( "Key Gauge First");
		objTemp.parent = ParentObject;
		objTempFirst = objTemp;
		
		nguiSprite = objTemp.gameObject.GetComponent<UISprite>();
		nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
		nguiSprite.spriteName = "star_gauge";
		// A horizontally filled sprite that starts at fillAmount 0 is drawn empty and grows to the
		// right as the amount rises toward 1.
		nguiSprite.type = UISprite.Type.Filled;
		nguiSprite.depth = 2;
		nguiSprite.pivot = UIWidget.Pivot.TopLeft;
		nguiSprite.fillDirection = UISprite.FillDirection.Horizontal;		// goes to right
		nguiSprite.fillAmount = 0f;
		nguiSpriteScore = nguiSprite;

		
		nguiAnchor = objTemp.gameObject.GetComponent<UIAnchor>();
		nguiAnchor.side = UIAnchor.Side.TopLeft;
		nguiAnchor.relativeOffset = new Vector2(0.177f, (-0.846f));
		// Unlike the background and the second bar, this bar's anchor ignores isDebug and keeps
		// running.
		nguiAnchor.runOnlyOnce = false;
		nguiStretch = objTemp.gameObject.GetComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		nguiStretch.relativeSize = new Vector2(0.756f, 0.018f);
		if (ManageScript.isDebug) {
			nguiStretch.runOnlyOnce = false;
		} else {
			nguiStretch.runOnlyOnce = true;
		}

		objTemp = (Transform)Instantiate( PrefabNGUIObject, new Vector3(0, 0, -21), Quaternion.identity);
		objTemp.name = string.Format( "thumb object");
		// The thumb is a child of the first bar and is parked at 10000,10000 so it is not seen in
		// the middle of the bar before the slider places it.
		objTemp.parent = objTempFirst.transform;
		objTemp.localPosition = new Vector3(10000, 10000, 0);


		// A PingPong scale between 0.9 and 1.15 x 1.1, with a 0.3 s duration, makes the thumb
		// pulse continuously.
		TweenScale tweenScale = objTemp.gameObject.AddComponent<TweenScale>();
		tweenScale.from = new Vector3(0.9f, 0.9f, 1.0f);
		tweenScale.to = new Vector3(1.15f, 1.1f, 1.0f);
		tweenScale.style = UITweener.Style.PingPong;
		tweenScale.duration = 0.3f;


		nguiSpriteThumb = objTemp.gameObject.GetComponent<UISprite>();
		nguiSpriteThumb.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		nguiSpriteThumb.spriteName = "gauge_line_fx_2";
		nguiSpriteThumb.type = UISprite.Type.Simple;
		nguiSpriteThumb.depth = 2;
		nguiSpriteThumb.pivot = UIWidget.Pivot.Center;

		nguiStretch = objTemp.gameObject.GetComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		// The thumb's size is relative to the screen: on 1280x720 it is about 24 x 19 px.
		nguiStretch.relativeSize = new Vector2(0.019f, 0.027f);
		nguiStretch.runOnlyOnce = true;

		// The slider goes on the bar itself. It uses the shared background and this bar as its
		// foreground, and a value of 0 means empty.
		scrollBar = objTempFirst.gameObject.AddComponent<UISlider>();
		scrollBar.backgroundWidget = formScoreBack.gameObject.GetComponent<UIWidget>();
		scrollBar.foregroundWidget = objTempFirst.gameObject.GetComponent<UIWidget>();
		scrollBar.thumb = objTemp;
		scrollBar.value = 0f;
		// This links the filled bar sprite back to its slider through UISprite's useSlider and
		// slider fields.
		nguiSprite.useSlider = true;
		nguiSprite.slider = scrollBar;




		// 별 게이지 2

		objTemp = (Transform)Instantiate( PrefabNGUIObject, new Vector3(0, 0, -20), Quaternion.identity);
		// The second bar is a copy of the first: it has the same position, size, sprite and depth,
		// so when both are shown they overlap exactly.
		objTemp.name = string.Format( "Key Gauge Second");
		objTemp.parent = ParentObject;
		objTempSecond = objTemp;
		// A TweenColor carried over from the prefab is removed from the second bar and from each
		// key icon. The background and the first bar keep theirs.
		tweenColor = objTemp.GetComponent<TweenColor>();
		if ( null != tweenColor) 	Destroy( tweenColor);
		
		nguiSprite = objTemp.gameObject.GetComponent<UISprite>();
		nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
		nguiSprite.spriteName = "star_gauge";
		nguiSprite.type = UISprite.Type.Filled;
		nguiSprite.depth = 2;
		nguiSprite.pivot = UIWidget.Pivot.TopLeft;
		nguiSprite.fillDirection = UISprite.FillDirection.Horizontal;		// goes to right
		nguiSprite.fillAmount = 0f;
		nguiSpriteScoreSecond = nguiSprite;

		
		nguiAnchor = objTemp.gameObject.GetComponent<UIAnchor>();
		nguiAnchor.side = UIAnchor.Side.TopLeft;
		nguiAnchor.relativeOffset = new Vector2(0.177f, (-0.846f));
		if (ManageScript.isDebug) {
			nguiAnchor.runOnlyOnce = false;
		} else {
			nguiAnchor.runOnlyOnce = true;
		}
		nguiStretch = objTemp.gameObject.GetComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		nguiStretch.relativeSize = new Vector2(0.756f, 0.018f);
		if (ManageScript.isDebug) {
			nguiStretch.runOnlyOnce = false;
		} else {
			nguiStretch.runOnlyOnce = true;
		}
		
		objTemp = (Transform)Instantiate( PrefabNGUIObject, new Vector3(0, 0, -21), Quaternion.identity);
		objTemp.name = string.Format( "thumb object");
		// This thumb belongs to the second bar and is configured just like the first one.
		objTemp.parent = objTempSecond.transform;
		objTemp.localPosition = new Vector3(10000, 10000, 0);
		
		
		tweenScale = objTemp.gameObject.AddComponent<TweenScale>();
		tweenScale.from = new Vector3(0.9f, 0.9f, 1.0f);
		tweenScale.to = new Vector3(1.15f, 1.1f, 1.0f);
		tweenScale.style = UITweener.Style.PingPong;
		tweenScale.duration = 0.3f;
		
		
		nguiSpriteThumb = objTemp.gameObject.GetComponent<UISprite>();
		nguiSpriteThumb.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		nguiSpriteThumb.spriteName = "gauge_line_fx_2";
		nguiSpriteThumb.type = UISprite.Type.Simple;
		nguiSpriteThumb.depth = 2;
		nguiSpriteThumb.pivot = UIWidget.Pivot.Center;
		
		nguiStretch = objTemp.gameObject.GetComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		nguiStretch.relativeSize = new Vector2(0.019f, 0.027f);
		nguiStretch.runOnlyOnce = true;
		
		// The second slider reuses formScoreBack as its background, so both sliders measure
		// against the same backing widget.
		scrollBar = objTempSecond.gameObject.AddComponent<UISlider>();
		scrollBar.backgroundWidget = formScoreBack.gameObject.GetComponent<UIWidget>();
		scrollBar.foregroundWidget = objTempSecond.gameObject.GetComponent<UIWidget>();
		scrollBar.thumb = objTemp;
		scrollBar.value = 0f;
		nguiSprite.useSlider = true;
		nguiSprite.slider = scrollBar;


		// An empty GameObject groups keys 1 to 3 so the whole set can be shown or hidden through
		// formKeyFirst.
		GameObject emptyObject = new GameObject("Key First");
		emptyObject.transform.parent = ParentObject;


		objTemp = (Transform)Instantiate( PrefabNGUIObject, new Vector3(0, 0, -21), Quaternion.identity);
		objTemp.name = string.Format( "Key 1");
		objTemp.parent = emptyObject.transform;
		tweenColor = objTemp.GetComponent<TweenColor>();
		if ( null != tweenColor) 	Destroy( tweenColor);

		nguiSprite = objTemp.gameObject.GetComponent<UISprite>();
		nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
		nguiSprite.spriteName = "star_icon";
		nguiSprite.type = UISprite.Type.Simple;
		nguiSprite.depth = 3;
		nguiSprite.pivot = UIWidget.Pivot.Center;
		nguiSpriteKey1 = nguiSprite;

		nguiAnchor = objTemp.gameObject.GetComponent<UIAnchor>();
		nguiAnchor.side = UIAnchor.Side.TopLeft;
		// Keys are centre-pivoted on the bar's row. Keys 1, 2 and 3 sit at 22.8%, 72.8% and 88.4%
		// of the width, which is about 292, 932 and 1132 px on a 1280-wide screen. Key 3 sits a
		// little higher, at -0.848 instead of -0.853.
		nguiAnchor.relativeOffset = new Vector2(0.228f, (-0.853f));
		nguiAnchor.runOnlyOnce = false;
		// Only the anchors of keys 1, 2 and 4 are stored in fields. The anchors of keys 3 and 5
		// are not kept.
		nguiAnchorKey1 = nguiAnchor;
		nguiStretch = objTemp.gameObject.GetComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		// The width is 12.5% of the screen. The height comes from ManageScript.getRelativeSize
		// applied to that same 0.125.
		nguiStretch.relativeSize = new Vector2(0.125f, ManageScript.getRelativeSize(0.125f));
		nguiStretch.runOnlyOnce = true;


		objTemp = (Transform)Instantiate( PrefabNGUIObject, new Vector3(0, 0, -21), Quaternion.identity);
		objTemp.name = string.Format( "Key 2");
		objTemp.parent = emptyObject.transform;	
		tweenColor = objTemp.GetComponent<TweenColor>();
		if ( null != tweenColor) 	Destroy( tweenColor);
	
		nguiSprite = objTemp.gameObject.GetComponent<UISprite>();
		nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
		nguiSprite.spriteName = "star_icon_2";
		nguiSprite.type = UISprite.Type.Simple;
		nguiSprite.depth = 3;
		nguiSprite.pivot = UIWidget.Pivot.Center;
		nguiSpriteKey2 = nguiSprite;

		nguiAnchor = objTemp.gameObject.GetComponent<UIAnchor>();
		nguiAnchor.side = UIAnchor.Side.TopLeft;
		nguiAnchor.relativeOffset = new Vector2(0.728f, (-0.853f));
		nguiAnchor.runOnlyOnce = false;
		nguiAnchorKey2 = nguiAnchor;
		nguiStretch = objTemp.gameObject.GetComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		nguiStretch.relativeSize = new Vector2(0.125f, ManageScript.getRelativeSize(0.125f));
		nguiStretch.runOnlyOnce = true;


		objTemp = (Transform)Instantiate( PrefabNGUIObject, new Vector3(0, 0, -21), Quaternion.identity);
		objTemp.name = string.Format( "Key 3");
		objTemp.parent = emptyObject.transform;	
		tweenColor = objTemp.GetComponent<TweenColor>();
		if ( null != tweenColor) 	Destroy( tweenColor);

		nguiSprite = objTemp.gameObject.GetComponent<UISprite>();
		nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
		nguiSprite.spriteName = "star_icon_3";
		nguiSprite.type = UISprite.Type.Simple;
		nguiSprite.depth = 3;
		nguiSprite.pivot = UIWidget.Pivot.Center;
		nguiSpriteKey3 = nguiSprite;

		nguiAnchor = objTemp.gameObject.GetComponent<UIAnchor>();
		nguiAnchor.side = UIAnchor.Side.TopLeft;
		nguiAnchor.relativeOffset = new Vector2(0.884f, (-0.848f));
		nguiAnchor.runOnlyOnce = false;
		nguiStretch = objTemp.gameObject.GetComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		nguiStretch.relativeSize = new Vector2(0.125f, ManageScript.getRelativeSize(0.125f));
		nguiStretch.runOnlyOnce = true;

		formKeyFirst = emptyObject.transform;




		// The second group holds keys 4 and 5. Key 4 is centred at 50% of the width, and key 5
		// shares key 3's x of 88.4% but sits at key 1's height.
		emptyObject = new GameObject("Key Second");
		emptyObject.transform.parent = ParentObject;
		
		objTemp = (Transform)Instantiate( PrefabNGUIObject, new Vector3(0, 0, -21), Quaternion.identity);
		objTemp.name = string.Format( "Key 4");
		objTemp.parent = emptyObject.transform;	
		tweenColor = objTemp.GetComponent<TweenColor>();
		if ( null != tweenColor) 	Destroy( tweenColor);
		
		nguiSprite = objTemp.gameObject.GetComponent<UISprite>();
		nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
		nguiSprite.spriteName = "star_icon_4";
		nguiSprite.type = UISprite.Type.Simple;
		nguiSprite.depth = 3;
		nguiSprite.pivot = UIWidget.Pivot.Center;
		nguiSpriteKey4 = nguiSprite;

		nguiAnchor = objTemp.gameObject.GetComponent<UIAnchor>();
		nguiAnchor.side = UIAnchor.Side.TopLeft;
		nguiAnchor.relativeOffset = new Vector2(0.5f, (-0.853f));
		nguiAnchor.runOnlyOnce = false;
		nguiAnchorKey4 = nguiAnchor;
		nguiStretch = objTemp.gameObject.GetComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		nguiStretch.relativeSize = new Vector2(0.125f, ManageScript.getRelativeSize(0.125f));
		nguiStretch.runOnlyOnce = true;

		
		objTemp = (Transform)Instantiate( PrefabNGUIObject, new Vector3(0, 0, -21), Quaternion.identity);
		objTemp.name = string.Format( "Key 5");
		objTemp.parent = emptyObject.transform;	
		tweenColor = objTemp.GetComponent<TweenColor>();
		if ( null != tweenColor) 	Destroy( tweenColor);
		
		nguiSprite = objTemp.gameObject.GetComponent<UISprite>();
		nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
		nguiSprite.spriteName = "star_icon_5";
		nguiSprite.type = UISprite.Type.Simple;
		nguiSprite.depth = 3;
		nguiSprite.pivot = UIWidget.Pivot.Center;
		nguiSpriteKey5 = nguiSprite;

		nguiAnchor = objTemp.gameObject.GetComponent<UIAnchor>();
		nguiAnchor.side = UIAnchor.Side.TopLeft;
		nguiAnchor.relativeOffset = new Vector2(0.884f, (-0.853f));
		nguiAnchor.runOnlyOnce = false;
		nguiStretch = objTemp.gameObject.GetComponent<UIStretch>();
		nguiStretch.style = UIStretch.Style.Both;
		nguiStretch.relativeSize = new Vector2(0.125f, ManageScript.getRelativeSize(0.125f));
		nguiStretch.runOnlyOnce = true;

		formKeySecond = emptyObject.transform;

		// The second bar and its key group start inactive, so only the first bar and keys 1 to 3
		// show at first. Their thumbs are children and are hidden with them.
		nguiSpriteScoreSecond.gameObject.SetActive ( false );
		formKeySecond.gameObject.SetActive ( false );

		// In multi and multi_ai stages, all five root objects are deactivated. This hides both
		// gauges, their thumbs and every key icon, while the references stay set.
		if ( ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai ) {
			formScoreBack.gameObject.SetActive ( false );
			nguiSpriteScore.gameObject.SetActive ( false );
			nguiSpriteScoreSecond.gameObject.SetActive ( false );
			formKeyFirst.gameObject.SetActive( false );
			formKeySecond.gameObject.SetActive( false );
		}
	}
}
