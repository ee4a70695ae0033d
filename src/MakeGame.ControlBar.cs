/*
 * Builds the in-game control bar from NGUI prefabs: a background strip, three input-mode buttons,
 * an optional pause button, and three item buttons with count badges. Each element is instantiated
 * from PrefabNGUIObject or PrefabNGUILabel and parented under ParentObject or an earlier element.
 * It takes its sprite from one atlas fetched through AssetBundleManager and is placed by UIAnchor
 * and UIStretch fractions of its container or the screen. Buttons get an InvokeUI that calls a
 * method of this MakeGame by name, plus a TweenScale for press feedback. The mode-button color
 * tweens and the badge transforms go into fields, and the last block relies on those color fields
 * to show crash as the starting mode.
 */
using UnityEngine;

using static designData;

public partial class MakeGame : MonoBehaviour {


	/////////////////////////////////////////////////////////////////////////////////////////
	//
	// 입력 방식
	//
	public eGameInputType inputType = eGameInputType.Crash;
	//
	/////////////////////////////////////////////////////////////////////////////////////////
	
	/////////////////////////////////////////////////////////////////////////////////////////
	//
	// NGUI 컬러 트윈(MakeUI에서 초기화)
	//
	////	크래쉬, 캔슬, 칠하기: nguiColorCrash, nguiColorCancel, nguiColorPaint (declared in MakeGame.cs)
	//
	/////////////////////////////////////////////////////////////////////////////////////////
	
	/////////////////////////////////////////////////////////////////////////////////////////
	//
	// 기능
	//
	public void MakeUI(){
		// Backgrounds and NGUILabel are reused by every section and overwritten each time, so
		// later code can reach an earlier element only through the fields stored along the way
		// (the three color tweens and the item_slot form transforms).
		Transform Backgrounds, NGUILabel;
		
		InvokeUI InvokeUI; UISprite NGUISprite; UIAnchor NGUIAnchor; UIStretch NGUIStretch;
		TweenScale NGUIScaleButton; UILabel NGUILabel_Component;
		
		/////////////////////////////////////////////////////////////////////////////////////////
		//
		// 하단 바
		//
		Backgrounds = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0f, 0f, -17f), Quaternion.identity);
		// string.Format with no arguments returns the text unchanged; the result becomes the
		// GameObject name.
		Backgrounds.name=string.Format("Bottom Bar");
		// The bar is created at z -17 while every button uses -20. Assigning Transform.parent
		// through the property keeps that world position under ParentObject.
		Backgrounds.parent=ParentObject;
		// UISprite 설정
		NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
		// Every sprite in this method takes its atlas from the same bundle path and asset name.
		// The loaded asset is cast to GameObject and its UIAtlas component is used, so the asset
		// must be a GameObject carrying a UIAtlas.
		NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		NGUISprite.spriteName = "worldmap_bar_01";
		NGUISprite.type = UISprite.Type.Simple;
		// Depths layer the bar at 0, the buttons at 1, their labels and badges at 2, and the count
		// labels at 3. NGUI draws higher depth on top, so the numbers keep that stacking.
		NGUISprite.depth = 0;
		// With a TopLeft pivot, the anchor offset below places the bar's top-left corner rather
		// than its centre.
		NGUISprite.pivot = UIWidget.Pivot.TopLeft;
		// UIAnchor 설정
		NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
		NGUIAnchor.side = UIAnchor.Side.TopLeft;
		// Offsets are fractions of the screen measured from its top-left corner, and negative y
		// goes down. The bar starts 2.5% from the left and 91.6% down; with the 0.95 width it ends
		// at 97.5%, so it is centred horizontally. With the 0.064 height it reaches 98.0% of the
		// screen height.
		NGUIAnchor.relativeOffset = new Vector2(0.025f, -0.916f);
		// 해상도가 바뀌어도 갱신
		if(ManageScript.isDebug){
			// In debug builds the anchor keeps recalculating, so resizing the game view re-lays
			// out the bar. Otherwise it places the bar once and then stops, and a later resolution
			// change does not move it.
			NGUIAnchor.runOnlyOnce = false;
		}else{
			NGUIAnchor.runOnlyOnce = true;
		}
		// UIStretch 설정
		NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
		// Style.Both sizes the sprite on both axes: 95% of screen width and 6.4% of screen height.
		NGUIStretch.style = UIStretch.Style.Both;
		NGUIStretch.relativeSize=new Vector2(0.95f, 0.064f);
		// 해상도가 바뀌어도 갱신
		if(ManageScript.isDebug){
			NGUIStretch.runOnlyOnce = false;
		}else{
			NGUIStretch.runOnlyOnce = true;
		}
		
		/////////////////////////////////////////////////////////////////////////////////////////
		//
		// 칠하기
		//
		Backgrounds = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0f, 0f, -20f), Quaternion.identity);
		Backgrounds.name=string.Format("Paint");
		Backgrounds.parent=ParentObject;
		// UISprite 설정
		NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
		NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		NGUISprite.spriteName = "shield_icon";
		NGUISprite.type = UISprite.Type.Simple;
		NGUISprite.depth = 1;
		// Buttons use a Center pivot, so each anchor offset gives the button's centre. The three
		// mode buttons sit at x 0.625 (crash), 0.765 (paint) and 0.905 (cancel), 0.14 apart.
		NGUISprite.pivot = UIWidget.Pivot.Center;
		// UIAnchor 설정
		NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
		NGUIAnchor.side = UIAnchor.Side.TopLeft;
		// The paint button's centre is 76.5% across and 95% down, which lies inside the bar's
		// 91.6% to 98.0% band.
		NGUIAnchor.relativeOffset = new Vector2(0.765f, -0.950f);
		// 해상도가 바뀌어도 갱신
		if(ManageScript.isDebug){
			NGUIAnchor.runOnlyOnce = false;
		}else{
			NGUIAnchor.runOnlyOnce = true;
		}
		// UIStretch 설정
		NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
		NGUIStretch.style = UIStretch.Style.Both;
		// The width is 20% of the screen. The height comes from ManageScript.getRelativeSize with
		// the same factor instead of a fixed fraction.
		NGUIStretch.relativeSize=new Vector2(0.2f, ManageScript.getRelativeSize(0.2f));
		// Unlike the anchor above, the stretch runs only once in both debug and release builds.
		NGUIStretch.runOnlyOnce = true;
		// InvokeUI 추가
		InvokeUI = Backgrounds.gameObject.AddComponent<InvokeUI>();
		// InvokeUI calls back into this instance. The target method is named by a string, so
		// nothing at compile time ties OnPaint to a method on this class, and renaming one side
		// silently breaks the link.
		InvokeUI.scriptWithMethodToInvoke = this;
		InvokeUI.methodToInvoke = "OnPaint";
		// 컬러 트윈
		nguiColorPaint = Backgrounds.gameObject.GetComponent<TweenColor>();
		// 눌렀을 때 효과
		NGUIScaleButton = Backgrounds.gameObject.AddComponent<TweenScale>();
		// The TweenScale added just above is handed to InvokeUI as its press effect.
		InvokeUI.nguiScaleButton = NGUIScaleButton as TweenScale;
		// 자식
		NGUILabel = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity );
		NGUILabel.name=string.Format("PaintButton Label");
		NGUILabel.parent = Backgrounds;
		NGUILabel_Component=NGUILabel.GetComponent<UILabel>();
		NGUILabel_Component.depth = 2;
		NGUILabel_Component.alignment=NGUIText.Alignment.Left;
		NGUILabel_Component.pivot=UIWidget.Pivot.Left;
		// The text comes from entry 6811 of the table that ManageScript reads.
		ManageScript.setLabelfromTable(6811, NGUILabel_Component);
		// UIAnchor 설정
		NGUIAnchor = NGUILabel.GetComponent<UIAnchor>();
		// Child labels always keep their anchor and stretch running, whatever the build. This way
		// they follow their button's current bounds even after the button's own layout has
		// stopped.
		NGUIAnchor.runOnlyOnce = false;
		NGUIAnchor.side = UIAnchor.Side.TopLeft;
		NGUIAnchor.container = Backgrounds.gameObject;
		// Measured inside the button, the label's left-centre point sits 28.7% from the left and
		// 68.8% down. Its box is stretched to 74.2% by 35.9% of the button.
		NGUIAnchor.relativeOffset = new Vector2(0.287f, -0.688f);
		// UIStretch 설정
		NGUIStretch = NGUILabel.GetComponent<UIStretch>();
		NGUIStretch.runOnlyOnce = false;
		NGUIStretch.style = UIStretch.Style.Both;
		NGUIStretch.container = Backgrounds.gameObject;
		NGUIStretch.relativeSize=new Vector2(0.742f, 0.359f);
		
		/////////////////////////////////////////////////////////////////////////////////////////
		//
		// 캔슬
		//
		Backgrounds = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0f, 0f, -20f), Quaternion.identity);
		Backgrounds.name=string.Format("Cancel");
		// The cancel button repeats the paint layout and differs only in sprite, x position,
		// callback, label name and text entry.
		Backgrounds.parent=ParentObject;
		// UISprite 설정
		NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
		NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		NGUISprite.spriteName = "cancel_icon";
		NGUISprite.type = UISprite.Type.Simple;
		NGUISprite.depth = 1;
		NGUISprite.pivot = UIWidget.Pivot.Center;
		// UIAnchor 설정
		NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
		NGUIAnchor.side = UIAnchor.Side.TopLeft;
		// Centre at 90.5% across, the rightmost of the mode buttons.
		NGUIAnchor.relativeOffset = new Vector2(0.905f, -0.950f);
		// 해상도가 바뀌어도 갱신
		if(ManageScript.isDebug){
			NGUIAnchor.runOnlyOnce = false;
		}else{
			NGUIAnchor.runOnlyOnce = true;
		}
		// UIStretch 설정
		NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
		NGUIStretch.style = UIStretch.Style.Both;
		NGUIStretch.relativeSize = new Vector2(0.2f, ManageScript.getRelativeSize(0.2f));
		NGUIStretch.runOnlyOnce = true;
		// InvokeUI 추가
		InvokeUI = Backgrounds.gameObject.AddComponent<InvokeUI>();
		InvokeUI.scriptWithMethodToInvoke = this;
		// A press calls OnCancel on this instance through InvokeUI.
		InvokeUI.methodToInvoke = "OnCancel";
		// 컬러 트윈
		nguiColorCancel = Backgrounds.gameObject.GetComponent<TweenColor>();
		// 눌렀을 때 효과
		NGUIScaleButton = Backgrounds.gameObject.AddComponent<TweenScale>();
		InvokeUI.nguiScaleButton = NGUIScaleButton as TweenScale;
		// 자식
		NGUILabel = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity );
		NGUILabel.name=string.Format("CancelButton Label");
		NGUILabel.parent = Backgrounds;
		NGUILabel_Component=NGUILabel.GetComponent<UILabel>();
		NGUILabel_Component.depth = 2;
		NGUILabel_Component.alignment=NGUIText.Alignment.Left;
		NGUILabel_Component.pivot=UIWidget.Pivot.Left;
		// The label text comes from table entry 6816.
		ManageScript.setLabelfromTable(6816, NGUILabel_Component);
		// UIAnchor 설정
		NGUIAnchor = NGUILabel.GetComponent<UIAnchor>();
		NGUIAnchor.runOnlyOnce = false;
		NGUIAnchor.side = UIAnchor.Side.TopLeft;
		NGUIAnchor.container = Backgrounds.gameObject;
		NGUIAnchor.relativeOffset = new Vector2(0.287f, -0.688f);
		// UIStretch 설정
		NGUIStretch = NGUILabel.GetComponent<UIStretch>();
		NGUIStretch.runOnlyOnce = false;
		NGUIStretch.style = UIStretch.Style.Both;
		NGUIStretch.container = Backgrounds.gameObject;
		NGUIStretch.relativeSize=new Vector2(0.742f, 0.359f);
		
		/////////////////////////////////////////////////////////////////////////////////////////
		//
		// 크래쉬
		//
		Backgrounds = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0f, 0f, -20f), Quaternion.identity);
		Backgrounds.name=string.Format("Crash");
		// The crash button uses the same layout as paint and cancel.
		Backgrounds.parent=ParentObject;
		// UISprite 설정
		NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
		NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		NGUISprite.spriteName = "crash_icon";
		NGUISprite.type = UISprite.Type.Simple;
		NGUISprite.depth = 1;
		NGUISprite.pivot = UIWidget.Pivot.Center;
		// UIAnchor 설정
		NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
		NGUIAnchor.side = UIAnchor.Side.TopLeft;
		// Centre at 62.5% across, the leftmost of the three mode buttons.
		NGUIAnchor.relativeOffset = new Vector2(0.625f, -0.950f);
		// 해상도가 바뀌어도 갱신
		if(ManageScript.isDebug){
			NGUIAnchor.runOnlyOnce = false;
		}else{
			NGUIAnchor.runOnlyOnce = true;
		}
		// UIStretch 설정
		NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
		NGUIStretch.style = UIStretch.Style.Both;
		NGUIStretch.relativeSize=new Vector2(0.2f, ManageScript.getRelativeSize(0.2f));
		NGUIStretch.runOnlyOnce = true;
		// InvokeUI 추가
		InvokeUI = Backgrounds.gameObject.AddComponent<InvokeUI>();
		InvokeUI.scriptWithMethodToInvoke = this;
		// A press calls OnCrash on this instance through InvokeUI.
		InvokeUI.methodToInvoke = "OnCrash";
		// 컬러 트윈
		nguiColorCrash = Backgrounds.gameObject.GetComponent<TweenColor>();
		// 눌렀을 때 효과
		NGUIScaleButton = Backgrounds.gameObject.AddComponent<TweenScale>();
		InvokeUI.nguiScaleButton = NGUIScaleButton as TweenScale;
		// 자식
		NGUILabel = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity );
		NGUILabel.name=string.Format("CrashButton Label");
		NGUILabel.parent = Backgrounds;
		NGUILabel_Component=NGUILabel.GetComponent<UILabel>();
		NGUILabel_Component.depth = 2;
		NGUILabel_Component.alignment=NGUIText.Alignment.Left;
		NGUILabel_Component.pivot=UIWidget.Pivot.Left;
		// The label text comes from table entry 6810.
		ManageScript.setLabelfromTable(6810, NGUILabel_Component);
		// UIAnchor 설정
		NGUIAnchor = NGUILabel.GetComponent<UIAnchor>();
		NGUIAnchor.runOnlyOnce = false;
		NGUIAnchor.side = UIAnchor.Side.TopLeft;
		NGUIAnchor.container = Backgrounds.gameObject;
		NGUIAnchor.relativeOffset = new Vector2(0.287f, -0.688f);
		// UIStretch 설정
		NGUIStretch = NGUILabel.GetComponent<UIStretch>();
		NGUIStretch.runOnlyOnce = false;
		NGUIStretch.style = UIStretch.Style.Both;
		NGUIStretch.container = Backgrounds.gameObject;
		NGUIStretch.relativeSize=new Vector2(0.742f, 0.359f);
		
		// In multi and multi_ai stages no Pause object is created at all, so other code cannot
		// expect a child named Pause under ParentObject in those stages.
		if(ManageScript.MyInformation.typeStage != eStageType.multi && ManageScript.MyInformation.typeStage != eStageType.multi_ai){
			/////////////////////////////////////////////////////////////////////////////////////////
			//
			// 일시정지
			//
			Backgrounds = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0f, 0f, -20f), Quaternion.identity);
			Backgrounds.name=string.Format("Pause");
			Backgrounds.parent=ParentObject;
			// UISprite 설정
			NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
			NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			NGUISprite.spriteName = "pause_icon";
			NGUISprite.type = UISprite.Type.Simple;
			NGUISprite.depth = 1;
			NGUISprite.pivot = UIWidget.Pivot.Center;
			// UIAnchor 설정
			NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
			NGUIAnchor.side = UIAnchor.Side.TopLeft;
			// Centre at 49.8% across and 94.1% down, between the item buttons and the mode
			// buttons.
			NGUIAnchor.relativeOffset = new Vector2(0.498f, -0.941f);
			// 해상도가 바뀌어도 갱신
			if(ManageScript.isDebug){
				NGUIAnchor.runOnlyOnce = false;
			}else{
				NGUIAnchor.runOnlyOnce = true;
			}
			// UIStretch 설정
			NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
			NGUIStretch.style = UIStretch.Style.Both;
			// The pause button is smaller than the mode buttons: 13.4% of screen width, with the
			// height again derived by getRelativeSize.
			NGUIStretch.relativeSize=new Vector2(0.134f, ManageScript.getRelativeSize(0.134f));
			NGUIStretch.runOnlyOnce = true;
			// InvokeUI 추가
			InvokeUI = Backgrounds.gameObject.AddComponent<InvokeUI>();
			InvokeUI.scriptWithMethodToInvoke = this;
			// The pause button gets a callback and a press tween, but no label, and no color tween
			// is taken from it.
			InvokeUI.methodToInvoke = "OnPause";
			// 눌렀을 때 효과
			NGUIScaleButton = Backgrounds.gameObject.AddComponent<TweenScale>();
			InvokeUI.nguiScaleButton = NGUIScaleButton as TweenScale;
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		//
		// 비전
		//
		Backgrounds = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0f, 0f, -20f), Quaternion.identity);
		Backgrounds.name=string.Format("Vision");
		Backgrounds.parent=ParentObject;
		// UISprite 설정
		NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
		NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		NGUISprite.spriteName = "vision_icon";
		NGUISprite.type = UISprite.Type.Simple;
		NGUISprite.depth = 1;
		NGUISprite.pivot = UIWidget.Pivot.Center;
		// UIAnchor 설정
		NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
		NGUIAnchor.side = UIAnchor.Side.TopLeft;
		// The item buttons sit at x 0.100 (potion), 0.227 (bomb) and 0.348 (vision), 94.5% down.
		NGUIAnchor.relativeOffset = new Vector2(0.348f, -0.945f);
		// 해상도가 바뀌어도 갱신
		if(ManageScript.isDebug){
			NGUIAnchor.runOnlyOnce = false;
		}else{
			NGUIAnchor.runOnlyOnce = true;
		}
		// UIStretch 설정
		NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
		NGUIStretch.style = UIStretch.Style.Both;
		NGUIStretch.relativeSize=new Vector2(0.138f, ManageScript.getRelativeSize(0.138f));
		NGUIStretch.runOnlyOnce = true;
		// InvokeUI 추가
		InvokeUI = Backgrounds.gameObject.AddComponent<InvokeUI>();
		InvokeUI.scriptWithMethodToInvoke = this;
		// A press calls OnVision on this instance through InvokeUI. Unlike the mode buttons, no
		// TweenColor is taken from it.
		InvokeUI.methodToInvoke = "OnVision";
		// 눌렀을 때 효과
		NGUIScaleButton = Backgrounds.gameObject.AddComponent<TweenScale>();
		InvokeUI.nguiScaleButton = NGUIScaleButton as TweenScale;
		// 자식
		NGUILabel = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity );
		NGUILabel.name=string.Format("visionButton Label");
		NGUILabel.parent = Backgrounds;
		NGUILabel_Component=NGUILabel.GetComponent<UILabel>();
		NGUILabel_Component.depth = 2;
		NGUILabel_Component.alignment=NGUIText.Alignment.Left;
		NGUILabel_Component.pivot=UIWidget.Pivot.Left;
		ManageScript.setLabelfromTable(6809, NGUILabel_Component);
		// UIAnchor 설정
		NGUIAnchor = NGUILabel.GetComponent<UIAnchor>();
		NGUIAnchor.runOnlyOnce = false;
		NGUIAnchor.side = UIAnchor.Side.TopLeft;
		NGUIAnchor.container = Backgrounds.gameObject;
		// Item labels use a larger box than the mode-button labels: 95.5% by 43.8% of the button,
		// anchored 26.9% from the left and 86.5% down.
		NGUIAnchor.relativeOffset = new Vector2(0.269f, -0.865f);
		// UIStretch 설정
		NGUIStretch = NGUILabel.GetComponent<UIStretch>();
		NGUIStretch.runOnlyOnce = false;
		NGUIStretch.style = UIStretch.Style.Both;
		NGUIStretch.container = Backgrounds.gameObject;
		NGUIStretch.relativeSize=new Vector2(0.955f, 0.438f);
		// UISprite 추가
		Backgrounds = (Transform)Instantiate(PrefabNGUIObject, Vector3.zero, Quaternion.identity );
		Backgrounds.name=string.Format("Vision Count");
		Backgrounds.parent=NGUILabel;
		item_slot3_form=Backgrounds;
		// UISprite 설정
		NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
		NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
		// The same short local serves all three item badges and is reassigned from itemSlot2 and
		// itemSlot1 further down. A count above zero picks "3st_icon"; zero or a negative value
		// picks "2st_icon".
		short sCount = ManageScript.MyInformation.itemSlot3;
		if(0 < sCount){
			NGUISprite.spriteName = "3st_icon";
		}else{
			NGUISprite.spriteName = "2st_icon";
		}
		NGUISprite.type = UISprite.Type.Simple;
		NGUISprite.depth = 2;
		NGUISprite.pivot = UIWidget.Pivot.TopLeft;
		// UIAnchor 설정
		NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
		NGUIAnchor.side = UIAnchor.Side.TopLeft;
		// No container is set on this anchor, so the offset is a screen fraction like the
		// top-level buttons. Example: 29.4% across puts the badge's top-left corner just left of
		// the vision button's 34.8% centre.
		NGUIAnchor.relativeOffset = new Vector2(0.294f, -0.901f);
		// 해상도가 바뀌어도 갱신
		if(ManageScript.isDebug){
			NGUIAnchor.runOnlyOnce = false;
		}else{
			NGUIAnchor.runOnlyOnce = true;
		}
		// UIStretch 설정
		NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
		NGUIStretch.style = UIStretch.Style.Both;
		// The badge is 4.7% of screen width, with its height derived by getRelativeSize.
		NGUIStretch.relativeSize=new Vector2(0.047f, ManageScript.getRelativeSize(0.047f));
		NGUIStretch.runOnlyOnce = true;
		// 자식
		item_slot3_count_form = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity );
		item_slot3_count_form.name=string.Format("Vision Count Label");
		item_slot3_count_form.parent=Backgrounds;
		NGUILabel_Component=item_slot3_count_form.gameObject.GetComponent<UILabel>();
		NGUILabel_Component.depth = 3;
		NGUILabel_Component.pivot=UIWidget.Pivot.Center;
		// The format string of table entry 6334 receives the count as its first argument. For
		// example, a count of 4 is passed as "4", and the formatted text is handed to
		// setLabelfromTable with that same entry id.
		ManageScript.setLabelfromTable(6334, NGUILabel_Component, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6334].getString(),sCount.ToString()));
		// UIAnchor 설정
		NGUIAnchor = item_slot3_count_form.gameObject.GetComponent<UIAnchor>();
		// The count text is centred on the badge, nudged by 1% of the badge size on each axis.
		NGUIAnchor.side = UIAnchor.Side.Center;
		NGUIAnchor.relativeOffset = new Vector2(-0.010f, -0.010f);
		NGUIAnchor.container = Backgrounds.gameObject;
		// 해상도가 바뀌어도 갱신
		if(ManageScript.isDebug){
			NGUIAnchor.runOnlyOnce = false;
		}else{
			NGUIAnchor.runOnlyOnce = true;
		}
		
		/////////////////////////////////////////////////////////////////////////////////////////
		//
		// 포션
		//
		{
			// The potion block follows the vision layout, but in multiplayer stages it is shown
			// greyed out and cannot be pressed.
			Backgrounds = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0f, 0f, -20f), Quaternion.identity );
			Backgrounds.name=string.Format("Potion");
			Backgrounds.parent=ParentObject;
			// UISprite 설정
			NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
			NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			NGUISprite.spriteName = "potion_1_icon";
			NGUISprite.type = UISprite.Type.Simple;
			NGUISprite.depth = 1;
			NGUISprite.pivot = UIWidget.Pivot.Center;
			// UIAnchor 설정
			NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
			NGUIAnchor.side = UIAnchor.Side.TopLeft;
			NGUIAnchor.relativeOffset = new Vector2(0.100f, -0.945f);
			// 해상도가 바뀌어도 갱신
			if(ManageScript.isDebug){
				NGUIAnchor.runOnlyOnce = false;
			}else{
				NGUIAnchor.runOnlyOnce = true;
			}
			// UIStretch 설정
			NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
			NGUIStretch.style = UIStretch.Style.Both;
			NGUIStretch.relativeSize=new Vector2(0.138f, ManageScript.getRelativeSize(0.138f));
			NGUIStretch.runOnlyOnce = true;
			// In multi and multi_ai stages the potion button gets no InvokeUI and no TweenScale,
			// so pressing it does nothing.
			if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai){
				TweenColor tweenColor;
				tweenColor = NGUISprite.gameObject.GetComponent<TweenColor>();
				// The TweenColor is destroyed, if the prefab carries one, so that it cannot later
				// change the grey tint set on the next line.
				if(null != tweenColor){ Destroy(tweenColor); }
				NGUISprite.color = Color.gray;
			}else{
				// InvokeUI 추가
				InvokeUI = Backgrounds.gameObject.AddComponent<InvokeUI>();
				InvokeUI.scriptWithMethodToInvoke = this;
				InvokeUI.methodToInvoke = "OnPotion";
				// 눌렀을 때 효과
				NGUIScaleButton = Backgrounds.gameObject.AddComponent<TweenScale>();
				InvokeUI.nguiScaleButton = NGUIScaleButton as TweenScale;
			}
			// 자식
			NGUILabel = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity );
			NGUILabel.name=string.Format("potionButton Label");
			NGUILabel.parent = Backgrounds;
			NGUILabel_Component=NGUILabel.GetComponent<UILabel>();
			NGUILabel_Component.depth = 2;
			NGUILabel_Component.alignment=NGUIText.Alignment.Left;
			NGUILabel_Component.pivot=UIWidget.Pivot.Left;
			ManageScript.setLabelfromTable(6807, NGUILabel_Component);
			// The potion label is greyed in the same multiplayer stages so that it matches the
			// disabled button.
			if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai){ NGUILabel_Component.color = Color.gray; }
			// UIAnchor 설정
			NGUIAnchor = NGUILabel.GetComponent<UIAnchor>();
			NGUIAnchor.runOnlyOnce = false;
			NGUIAnchor.side = UIAnchor.Side.TopLeft;
			NGUIAnchor.container = Backgrounds.gameObject;
			NGUIAnchor.relativeOffset = new Vector2(0.109f, -0.865f);
			// UIStretch 설정
			NGUIStretch = NGUILabel.GetComponent<UIStretch>();
			NGUIStretch.runOnlyOnce = false;
			NGUIStretch.style = UIStretch.Style.Both;
			NGUIStretch.container = Backgrounds.gameObject;
			NGUIStretch.relativeSize=new Vector2(0.955f, 0.438f);
			// UISprite 추가
			Backgrounds = (Transform)Instantiate(PrefabNGUIObject, Vector3.zero, Quaternion.identity );
			Backgrounds.name=string.Format("Potion Count");
			Backgrounds.parent=NGUILabel;
			// The potion badge transform is kept in item_slot2_form.
			item_slot2_form=Backgrounds;
			// UISprite 설정
			NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
			NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			// The count is reloaded from itemSlot2 and chooses the badge sprite with the same rule
			// as the vision badge.
			sCount = ManageScript.MyInformation.itemSlot2;
			if(0 < sCount){
				NGUISprite.spriteName = "3st_icon";
			}else{
				NGUISprite.spriteName = "2st_icon";
			}
			NGUISprite.type = UISprite.Type.Simple;
			NGUISprite.depth = 2;
			NGUISprite.pivot = UIWidget.Pivot.TopLeft;
			// UIAnchor 설정
			NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
			NGUIAnchor.side = UIAnchor.Side.TopLeft;
			// The badge's top-left corner sits 4.5% across, to the left of the potion button's 10%
			// centre.
			NGUIAnchor.relativeOffset = new Vector2(0.045f, -0.901f);
			// 해상도가 바뀌어도 갱신
			if(ManageScript.isDebug){
				NGUIAnchor.runOnlyOnce = false;
			}else{
				NGUIAnchor.runOnlyOnce = true;
			}
			// UIStretch 설정
			NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
			NGUIStretch.style = UIStretch.Style.Both;
			NGUIStretch.relativeSize=new Vector2(0.047f, ManageScript.getRelativeSize(0.047f));
			NGUIStretch.runOnlyOnce = true;
			// The multiplayer greying covers the badge too, again removing any TweenColor first so
			// it cannot recolor the sprite.
			if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai){
				TweenColor tweenColor;
				tweenColor = NGUISprite.gameObject.GetComponent<TweenColor>();
				if(null != tweenColor){ Destroy(tweenColor); }
				NGUISprite.color = Color.gray;
			}
			// 자식
			item_slot2_count_form = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity );
			item_slot2_count_form.name=string.Format("Potion Count Label");
			item_slot2_count_form.parent=Backgrounds;
			NGUILabel_Component=item_slot2_count_form.gameObject.GetComponent<UILabel>();
			NGUILabel_Component.depth = 3;
			NGUILabel_Component.pivot=UIWidget.Pivot.Center;
			// The potion count text is built the same way as the vision count, from table entry
			// 6334 and the reloaded count.
			ManageScript.setLabelfromTable(6334, NGUILabel_Component, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6334].getString(),sCount.ToString()));
			// The count text is greyed only in multiplayer stages, alongside the badge and label.
			if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai){ NGUILabel_Component.color = Color.gray; }
			// UIAnchor 설정
			NGUIAnchor = item_slot2_count_form.gameObject.GetComponent<UIAnchor>();
			NGUIAnchor.side = UIAnchor.Side.Center;
			// This count label sits 2% below centre, while the vision and bomb counts use 1%.
			NGUIAnchor.relativeOffset = new Vector2(-0.010f, -0.020f);
			NGUIAnchor.container = Backgrounds.gameObject;
			// 해상도가 바뀌어도 갱신
			if(ManageScript.isDebug){
				NGUIAnchor.runOnlyOnce = false;
			}else{
				NGUIAnchor.runOnlyOnce = true;
			}
		}
		
		/////////////////////////////////////////////////////////////////////////////////////////
		//
		// 폭탄
		//
		{
			Backgrounds = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0f, 0f, -20f), Quaternion.identity );
			Backgrounds.name=string.Format("Bomb");
			Backgrounds.parent=ParentObject;
			// UISprite 설정
			NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
			NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			// The bomb button keeps its InvokeUI in every stage type, unlike the potion button.
			NGUISprite.spriteName = "bomb_1";
			NGUISprite.type = UISprite.Type.Simple;
			NGUISprite.depth = 1;
			NGUISprite.pivot = UIWidget.Pivot.Center;
			// UIAnchor 설정
			NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
			NGUIAnchor.side = UIAnchor.Side.TopLeft;
			NGUIAnchor.relativeOffset = new Vector2(0.227f, -0.945f);
			// 해상도가 바뀌어도 갱신
			if(ManageScript.isDebug){
				NGUIAnchor.runOnlyOnce = false;
			}else{
				NGUIAnchor.runOnlyOnce = true;
			}
			// UIStretch 설정
			NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
			NGUIStretch.style = UIStretch.Style.Both;
			NGUIStretch.relativeSize=new Vector2(0.138f, ManageScript.getRelativeSize(0.138f));
			NGUIStretch.runOnlyOnce = true;
			// InvokeUI 추가
			InvokeUI = Backgrounds.gameObject.AddComponent<InvokeUI>();
			InvokeUI.scriptWithMethodToInvoke = this;
			// A press calls OnBomb on this instance through InvokeUI.
			InvokeUI.methodToInvoke = "OnBomb";
			// 눌렀을 때 효과
			NGUIScaleButton = Backgrounds.gameObject.AddComponent<TweenScale>();
			InvokeUI.nguiScaleButton = NGUIScaleButton as TweenScale;
			// 자식
			NGUILabel = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity );
			NGUILabel.name=string.Format("bombButton Label");
			NGUILabel.parent = Backgrounds;
			NGUILabel_Component=NGUILabel.GetComponent<UILabel>();
			NGUILabel_Component.depth = 2;
			NGUILabel_Component.alignment=NGUIText.Alignment.Left;
			NGUILabel_Component.pivot=UIWidget.Pivot.Left;
			ManageScript.setLabelfromTable(6808, NGUILabel_Component);
			// UIAnchor 설정
			NGUIAnchor = NGUILabel.GetComponent<UIAnchor>();
			NGUIAnchor.runOnlyOnce = false;
			NGUIAnchor.side = UIAnchor.Side.TopLeft;
			NGUIAnchor.container = Backgrounds.gameObject;
			// The bomb label is anchored 30.9% from the left of its button, slightly further right
			// than the vision and potion labels.
			NGUIAnchor.relativeOffset = new Vector2(0.309f, -0.865f);
			// UIStretch 설정
			NGUIStretch = NGUILabel.GetComponent<UIStretch>();
			NGUIStretch.runOnlyOnce = false;
			NGUIStretch.style = UIStretch.Style.Both;
			NGUIStretch.container = Backgrounds.gameObject;
			NGUIStretch.relativeSize=new Vector2(0.955f, 0.438f);
			// UISprite 추가
			Backgrounds = (Transform)Instantiate(PrefabNGUIObject, Vector3.zero, Quaternion.identity );
			Backgrounds.name=string.Format("Bomb Count");
			Backgrounds.parent=NGUILabel;
			// The bomb badge transform is kept in item_slot1_form.
			item_slot1_form=Backgrounds;
			// UISprite 설정
			NGUISprite = Backgrounds.gameObject.GetComponent<UISprite>();
			NGUISprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
			// The count is reloaded from itemSlot1 and chooses the badge sprite with the same rule
			// as the other badges.
			sCount = ManageScript.MyInformation.itemSlot1;
			if(0 < sCount){
				NGUISprite.spriteName = "3st_icon";
			}else{
				NGUISprite.spriteName = "2st_icon";
			}
			NGUISprite.type = UISprite.Type.Simple;
			NGUISprite.depth = 2;
			NGUISprite.pivot = UIWidget.Pivot.TopLeft;
			// UIAnchor 설정
			NGUIAnchor = Backgrounds.gameObject.GetComponent<UIAnchor>();
			NGUIAnchor.side = UIAnchor.Side.TopLeft;
			// The badge's top-left corner sits 17.2% across, left of the bomb button's 22.7%
			// centre.
			NGUIAnchor.relativeOffset = new Vector2(0.172f, -0.901f);
			// 해상도가 바뀌어도 갱신
			if(ManageScript.isDebug){
				NGUIAnchor.runOnlyOnce = false;
			}else{
				NGUIAnchor.runOnlyOnce = true;
			}
			// UIStretch 설정
			NGUIStretch = Backgrounds.gameObject.GetComponent<UIStretch>();
			NGUIStretch.style = UIStretch.Style.Both;
			NGUIStretch.relativeSize=new Vector2(0.047f, ManageScript.getRelativeSize(0.047f));
			NGUIStretch.runOnlyOnce = true;
			// 자식
			item_slot1_count_form = (Transform)Instantiate(PrefabNGUILabel, Vector3.zero, Quaternion.identity );
			item_slot1_count_form.name=string.Format("Bomb Count Label");
			item_slot1_count_form.parent=Backgrounds;
			NGUILabel_Component=item_slot1_count_form.gameObject.GetComponent<UILabel>();
			NGUILabel_Component.depth = 3;
			NGUILabel_Component.pivot=UIWidget.Pivot.Center;
			// The bomb count text is built the same way as the other counts, from table entry 6334
			// and itemSlot1.
			ManageScript.setLabelfromTable(6334, NGUILabel_Component, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6334].getString(),sCount.ToString()));
			// UIAnchor 설정
			NGUIAnchor = item_slot1_count_form.gameObject.GetComponent<UIAnchor>();
			NGUIAnchor.side = UIAnchor.Side.Center;
			NGUIAnchor.relativeOffset = new Vector2(-0.010f, -0.010f);
			NGUIAnchor.container = Backgrounds.gameObject;
			// 해상도가 바뀌어도 갱신
			if(ManageScript.isDebug){
				NGUIAnchor.runOnlyOnce = false;
			}else{
				NGUIAnchor.runOnlyOnce = true;
			}
		}
		
		/////////////////////////////////////////////////////////////////////////////////////////
		//
		// 입력 방식 크래쉬 적용
		//
		{
			// This block must run after the three mode buttons are built, because it uses the
			// color-tween fields they assign. It requires PrefabNGUIObject to carry a TweenColor;
			// otherwise GetComponent returns null and these lines throw.
			inputType = eGameInputType.Crash;
			// 크래시
			nguiColorCrash.from = nguiColorCrash.to = Color.white;
			nguiColorCrash.enabled = true;
			// 캔슬
			nguiColorCancel.from = nguiColorCancel.to = MakePuzzle.colorDisable;
			nguiColorCancel.enabled = true;
			// 칠하기
			nguiColorPaint.from = nguiColorPaint.to = MakePuzzle.colorDisable;
			// Enabling the tweens applies these tints. Code that changes the mode can rewrite from
			// and to on the same three fields.
			nguiColorPaint.enabled = true;
		}
	}
	//
	/////////////////////////////////////////////////////////////////////////////////////////
}
