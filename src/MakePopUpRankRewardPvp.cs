/*
 * Builds an NGUI pop-up listing the weekly PvP rank rewards with a countdown to the next reset,
 * and animates it open and closed. PopUp builds the frame, close button, info text and reward list
 * under the scene's shared parent object, then adds fresh scale and alpha tweens that grow and
 * fade it in. The close button calls OnQuit by name through InvokeUI. OnQuit replays the tweens
 * PopUp added, reversed, and when the scale tween ends endScale hides the window and its backdrop.
 * The two fields hold the built objects between calls, so PopUp must run before OnQuit.
 */
using UnityEngine;

public class MakePopUpRankRewardPvp : MonoBehaviour {

	/// <summary>
	/// Root of the pop-up window; null until the first PopUp, after which later calls reuse it.
	/// </summary>
	Transform formMain;
	/// <summary>
	/// Dimmed backdrop drawn under the window; created once in makeFrame and shown and hidden
	/// together with formMain.
	/// </summary>
	Transform formBackground;
	
	private void Awake() {
		// Keeps this component's object across scene loads, so the two fields still point at the
		// built pop-up on later PopUp calls.
		DontDestroyOnLoad (this);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Can be called repeatedly; each call ends with the window active and tweening open from a
	/// near-zero scale and zero alpha.
	/// </summary>
	public void PopUp() {
		
		bool bAlreadyPopUp = false;
		
		// formMain is built only once. Later calls reuse the same objects, restart the tweens and
		// build the info part again, so its countdown counts from now.
		if( null != formMain ) { // 이미 팝업을 한적이 있다면,
			
			bAlreadyPopUp = true;
			
			// These three names must match the ones makeInfo gives its objects, since makeInfo is
			// called right after to make them again.
			Destroy( formMain.FindChild( "RankRewardPvp Bottom" ).gameObject );
			Destroy( formMain.FindChild( "RankRewardPvp Up Label" ).gameObject );
			Destroy( formMain.FindChild( "RankRewardPvp Down Label" ).gameObject );
			makeInfo();
			
		} else { // 한 번도 팝업을 띄운적이 없다면
			
			makeFrame();
			makeQuit();
			makeInfo();
			makeList();
			
		}
		
		// Both objects are activated first because endScale may have deactivated them on the last
		// close.
		formMain.gameObject.SetActive( true );
		formBackground.gameObject.SetActive( true );
		
		// Front,
		if( false == bAlreadyPopUp )
			ManageScript.poppScreenCorrect( formMain );
		
		// 팝업 준비.
		formMain.transform.localScale = new Vector3( 0.00001f, 0.00001f, 0.00001f );
		// Starting from a near-zero scale and zero alpha keeps the window unseen until the delayed
		// tweens below begin.
		formMain.gameObject.GetComponent<UISprite>().alpha = 0.0f;
		formBackground.gameObject.GetComponent<UISprite>().alpha = 0.0f;
		
		
		TweenAlpha TA = null;
		TweenScale TS = null;

		// Any tween left from an earlier open or close is removed and a new one added, so each
		// open starts from its configured from values rather than where the last close ended.
		TS = formMain.gameObject.GetComponent<TweenScale>();
		if( null != TS ) {
			Destroy( TS );
		}
		TS = formMain.gameObject.AddComponent<TweenScale>();
		
		// The scale tween runs once from the closed to the open scale after PopUpOpenFirstDelay;
		// both alpha tweens below use the same delay, so all three start together.
		TS.from = ManageScript.PopUpCloseScale;
		TS.to = ManageScript.PopUpOpenScale;
		TS.duration = ManageScript.PopUpOpenScaleDuration;
		TS.animationCurve = ManageScript.PopUpOpenScaleCurve;
		TS.style = UITweener.Style.Once;
		TS.delay = ManageScript.PopUpOpenFirstDelay;

		
		TA = formMain.gameObject.GetComponent<TweenAlpha>();
		if( null != TA ) {
			Destroy( TA );
		}
		TA = formMain.gameObject.AddComponent<TweenAlpha>();
		
		TA.from = ManageScript.PopUpCloseAlpha;
		TA.to = ManageScript.PopUpOpenAlpha;
		TA.duration = ManageScript.PopUpOpenAlphaDuration;
		TA.animationCurve = ManageScript.PopUpOpenAlphaCurve;
		TA.style = UITweener.Style.Once;
		TA.delay = ManageScript.PopUpOpenFirstDelay;
		
		
		// The backdrop fades with its own back alpha values, separate from the window's.
		TA = formBackground.gameObject.GetComponent<TweenAlpha>();
		if( null != TA ) {
			Destroy( TA );
		}
		TA = formBackground.gameObject.AddComponent<TweenAlpha>();
		
		TA.from = ManageScript.PopUpCloseBackAlpha;
		TA.to = ManageScript.PopUpOpenBackAlpha;
		TA.duration = ManageScript.PopUpOpenBackAlphaDuration;
		TA.animationCurve = ManageScript.PopUpOpenBackAlphaCurve;
		TA.style = UITweener.Style.Once;
		TA.delay = ManageScript.PopUpOpenFirstDelay;
	}
	
	// InvokeUI 에 의해서 호출.
	public void OnQuit() {
		
		TweenScale TS = null;
		TweenAlpha TA = null;
		
		// OnQuit needs PopUp to have run first, because it reuses the tweens PopUp added.
		// ResetToBeginning with enabled set true makes each tween replay from its new from value.
		TA = formMain.gameObject.GetComponent<TweenAlpha>();
		TA.from = ManageScript.PopUpOpenAlpha;
		TA.to = 1.0f;
		TA.duration = ManageScript.PopUpCloseAlphaDuration;
		TA.animationCurve = ManageScript.PopUpCloseAlphaCurve;
		TA.style = UITweener.Style.Once;
		TA.delay = 0.0f;
		TA.ResetToBeginning();
		TA.enabled = true;
		
		TA = formBackground.gameObject.GetComponent<TweenAlpha>();
		TA.from = ManageScript.PopUpOpenBackAlpha;
		TA.to = ManageScript.PopUpCloseBackAlpha;
		TA.duration = ManageScript.PopUpCloseBackAlphaDuration;
		TA.animationCurve = ManageScript.PopUpCloseBackAlphaCurve;
		TA.style = UITweener.Style.Once;
		TA.delay = 0.0f;
		TA.ResetToBeginning();
		TA.enabled = true;
		
		TS = formMain.gameObject.GetComponent<TweenScale>();
		TS.from = ManageScript.PopUpOpenScale;
		TS.to = ManageScript.PopUpCloseScale;
		TS.duration = ManageScript.PopUpCloseScaleDuration;
		TS.animationCurve = ManageScript.PopUpCloseScaleCurve;
		TS.style = UITweener.Style.Once;
		TS.delay = 0.0f;
		TS.ResetToBeginning();
		TS.enabled = true;
		
		// Only the scale tween gets a finish callback, so hiding waits until the shrink is done.
		TS.SetOnFinished( endScale );
	}
	
	void endScale() {
		
		// Deactivating rather than destroying keeps the built objects for the next PopUp to reuse.
		formMain.gameObject.SetActive( false );
		formBackground.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Creates the window sprite, the backdrop when none exists yet, and the title label.
	/// </summary>
	void makeFrame() {
		
		// 팝업 창을 띄우기.
		GameObject NGUIobj = null;
		NGUIobj = NGUITools.AddChild( ManageScene.m_Instance.m_ParentObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject );
		
		Transform TR = null;
		TR = NGUIobj.transform;
		TR.name = "RankRewardPvp PopUp";
		// The window sits at z -80, in front of the backdrop at -70.
		TR.localPosition = new Vector3( 0.0f, 0.0f, -80.0f );
		
		formMain = TR;
		
		UIPanel UP = null;
		UP = TR.gameObject.AddComponent<UIPanel>();
		// Panel depth 6002 draws the window above the backdrop panel at 6001.
		UP.depth = 6002;
		
		UISprite UI = null;
		UI = TR.gameObject.GetComponent<UISprite>();
		UI.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
		UI.spriteName = "pop_main_2";
		UI.type = UISprite.Type.Simple;
		UI.depth = 8;
		UI.pivot = UIWidget.Pivot.Center;
		
		ManageScript.setLocalPositionXY( TR, 0.5f, -0.5f );
		ManageScript.setLocalScaleXY( TR, 0.767f, 0.693f );
		
		
		// The null check means a backdrop made once is kept rather than created again.
		if( null == formBackground ) {
			
			// 뒷 배경 만들기.
			Transform backTR = ( Transform )( GameObject.Instantiate( ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity ) );
			backTR.name = "Back";
			backTR.parent = ManageScene.m_Instance.m_ParentObject.transform;
			backTR.localPosition = new Vector3( 0.0f, 0.0f, -70.0f );
			
			formBackground = backTR;
			
			UP = backTR.gameObject.AddComponent<UIPanel>();
			UP.depth = 6001;
			
			UI = backTR.gameObject.GetComponent<UISprite>();
			UI.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
			UI.spriteName = "game_box_4";
			UI.depth = 7;
			UI.type = UISprite.Type.Simple;
			UI.pivot = UIWidget.Pivot.TopLeft;
			
			
			TweenColor tc = backTR.gameObject.GetComponent<TweenColor>();
			if( null != tc ) {
				
				Destroy( tc );
			}
			
			// Black at 0.7 alpha dims what lies behind the pop-up; the tween added next has from
			// and to both set to 0.7.
			UI.color = Color.black;
			UI.alpha = 0.7f;
			
			TweenAlpha ta = backTR.gameObject.AddComponent<TweenAlpha>();
			
			ta.to = ta.from = 0.7f;
			
			ManageScript.setLocalPositionXY( backTR, -0.1f, 0.1f );
			ManageScript.setLocalScaleXY( backTR, 1.2f, 1.2f );
		}
		
		
		NGUIobj = NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject );
		
		Transform titleTR = null;
		titleTR = NGUIobj.transform;
		titleTR.name = "RankRewardPvp Title Label";
		
		UILabel UL = null;
		UL = titleTR.GetComponent<UILabel>();
		UL.depth = 9;
		UL.pivot = UIWidget.Pivot.Center;
		
		// Title text comes from language table entry 9717.
		ManageScript.setLabelfromTable( 9717, UL );
		
		ManageScript.setLocalPositionXY( titleTR, 0.5f, -0.2f );
		// The title is a child of formMain, so formMain's offset is subtracted from the position
		// the helper set.
		titleTR.localPosition -= formMain.localPosition;
		ManageScript.setLocalScaleXY( titleTR, 0.494f, 0.038f );
	}
	
	/// <summary>
	/// Adds the close button as a child of the window.
	/// </summary>
	void makeQuit() {
		
		GameObject NGUIobj = null;
		NGUIobj = NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject );
		
		Transform TR = null;
		TR = NGUIobj.transform;
		TR.name = string.Format( "quit button" );
		TR.localPosition = new Vector3( 0.0f, 0.0f, -75.0f );
		
		InvokeUI IU = null;
		IU = TR.gameObject.AddComponent<InvokeUI>();
		IU.scriptWithMethodToInvoke = this;
		// InvokeUI finds the method by this name string, so renaming OnQuit means changing the
		// string too.
		IU.methodToInvoke = "OnQuit";
		
		TweenScale TS = null;
		TS = TR.gameObject.AddComponent<TweenScale>();
		IU.nguiScaleButton = TS; // InvokeUI에 TweenScale을 강제로 넣어준다.
		
		UISprite UI = null;
		UI = TR.gameObject.GetComponent<UISprite>();
		UI.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
		UI.spriteName = "CLOSE_BUTTON_01";
		UI.type = UISprite.Type.Simple;
		UI.depth = 9;
		UI.pivot = UIWidget.Pivot.Center;
		
		ManageScript.setLocalPositionXY( TR,  0.861f, -0.166f );
		ManageScript.setLocalScaleXY( TR, 0.088f, 0.058f );
	}
	
	/// <summary>
	/// Builds the bottom strip and two labels; PopUp destroys and rebuilds exactly these three
	/// objects by name on each later open.
	/// </summary>
	void makeInfo() {
		
		GameObject NGUIobj = null;
		UISprite UI = null;
		
		// 버튼 배경.
		NGUIobj = NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject );
		
		Transform bottomBoxTR = null;
		bottomBoxTR = NGUIobj.transform;
		bottomBoxTR.name = string.Format( "RankRewardPvp Bottom" );
		
		UI = bottomBoxTR.gameObject.GetComponent<UISprite>();
		UI.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
		UI.spriteName = "pop_main_2_add_01";
		UI.type = UISprite.Type.Simple;
		UI.depth = 9;
		UI.pivot = UIWidget.Pivot.TopLeft;
		

		ManageScript.setLocalPositionXY( bottomBoxTR, 0.13f, -0.779f );
		ManageScript.setLocalScaleXY( bottomBoxTR, 0.739f, 0.0582f );
		
		
		NGUIobj = NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject );
		
		Transform infoTR = null;
		infoTR = NGUIobj.transform;
		infoTR.name = "RankRewardPvp Up Label";
		
		UILabel UL = null;
		UL = infoTR.GetComponent<UILabel>();
		UL.depth = 10;
		UL.pivot = UIWidget.Pivot.Center;
		
		ManageScript.setLabelfromTable( 9718, UL );
		
		ManageScript.setLocalPositionXY( infoTR, 0.497f, -0.2785f );
		ManageScript.setLocalScaleXY( infoTR, 0.638f, 0.053f );
		

		NGUIobj = NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject );
		
		Transform infoTR2 = null;
		infoTR2 = NGUIobj.transform;
		infoTR2.name = "RankRewardPvp Down Label";
		
		UL = infoTR2.GetComponent<UILabel>();
		UL.depth = 10;
		UL.pivot = UIWidget.Pivot.Center;
		
		
		// The value counts days, not seconds, until Thursday, with DayOfWeek running from Sunday 0
		// to Saturday 6. Monday gives 4 - 1 = 3; Saturday gives -2, which becomes 5 below.
		int remainSeconds = 4 - (int)System.DateTime.Now.DayOfWeek;
		if( 0 > remainSeconds ) { // 목요일이 지났을 경우,
			
			remainSeconds += 7;
			
		} else if( 0 == remainSeconds ) { // 목요일이면,
			
			// On Thursday it stays 0 before 4:15 and becomes 7 from 4:15 on; for example 4:10
			// keeps 0 and 5:00 gives 7.
			if( 4 <= System.DateTime.Now.Hour ) { // 4시가 넘은 경우에는 다음 목요일까지 남은 시간을 구한다.
				if( 4 < System.DateTime.Now.Hour || 15 <= System.DateTime.Now.Minute ) { // 바로 다음 리셋시간인 4시 15분이 넘은 경우
					
					remainSeconds += 7;
				}
			}
		}
		
		// Entry 6063 is a format string filled with the day count.
		string d = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[6063].getString(), remainSeconds );
		ManageScript.setLabelfromTable( 6063, UL, d ); // 언어 다르게
		
		// When the day count is 0 the label is replaced by entry 9914 with the hours left until 4
		// o'clock; at 1:40 that is 4 - 1 = 3, and at 4:10 it is 0.
		if( 0 == remainSeconds ) {
			
			int h = 4 - System.DateTime.Now.Hour;
			d = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[9914].getString(), h );
			ManageScript.setLabelfromTable( 9914, UL, d ); // 언어 다르게
			
		}
		
		
		ManageScript.setLocalPositionXY( infoTR2, 0.497f, -0.81f );
		ManageScript.setLocalScaleXY( infoTR2, 0.64f, 0.031f );
	}
	
	/// <summary>
	/// Builds the clipped, vertically scrolling list of rank rows, one row per entry counted in
	/// m_dicBattleWeekRankInfo.
	/// </summary>
	void makeList() {
		
		GameObject NGUIobj = null;
		
		// 팝업 범위를 정해준다.
		NGUIobj = NGUITools.AddChild( formMain.gameObject ); // content
		
		Transform sizeTR = null;
		sizeTR = NGUIobj.transform;
		sizeTR.name = "RankRewardPvp ScrollView Size";
		UISprite UI = sizeTR.gameObject.AddComponent<UISprite>(); // 눈으로 확인하기위해. 범위 값을 구할때 사용한다.
		
		ManageScript.setLocalPositionXY( sizeTR, 0.5000f, -0.5517f );
		ManageScript.setLocalScaleXY( sizeTR, 0.738f, 0.465f );
		
		
		// 팝업창 크기에 맞게 ScrollView를 만든다.
		NGUIobj = NGUITools.AddChild( sizeTR.gameObject ); // content
		
		Transform boardTR = null;
		boardTR = NGUIobj.transform;
		boardTR.name = "RankRewardPvp ScrollView";
		
		UIScrollView US = boardTR.gameObject.AddComponent<UIScrollView>();
		// Content is held inside the panel's bounds, and dragging stays on even when every row
		// fits.
		US.restrictWithinPanel = true;
		US.disableDragIfFits = false;
		
		US.contentPivot = UIWidget.Pivot.TopLeft;
		US.movement = UIScrollView.Movement.Vertical;
		
		// The scroll view's panel gets depth 6003 so the list draws above the window panel at
		// 6002.
		boardTR.GetComponent<UIScrollView>().panel.depth = 6003;
		// Soft clipping hides rows outside the panel with a one-unit soft edge; anchoring to
		// sizeTR makes the visible area follow that box.
		boardTR.GetComponent<UIScrollView>().panel.clipping = UIDrawCall.Clipping.SoftClip;
		boardTR.GetComponent<UIScrollView>().panel.clipOffset = Vector2.zero;
		boardTR.GetComponent<UIScrollView>().panel.clipSoftness = Vector2.one;
		
		boardTR.GetComponent<UIScrollView>().panel.SetAnchor( sizeTR );
		
		
		// 스크롤 뷰 안에 한칸 만들기
		
		designData.stDesignReward stDesignReward = new designData.stDesignReward();
		
		string itemSpriteAtlasFolder = string.Empty;
		string itemSpriteAtlas = string.Empty;
		string itemSpriteName = string.Empty;
		string itemNString = string.Empty;
		int itemCount = 0;
		
		// Rows are looked up by key i + 1, so the keys are read as 1 to Count; each row's rewardId
		// then selects its entry in m_dicDesignReward.
		for( int i=0; i<ManageScript.MyInformation.design.m_dicBattleWeekRankInfo.Count; ++i ) {
			
			designData.stWeekRankInfo stWeekRankInfo = new designData.stWeekRankInfo();
			ManageScript.MyInformation.design.m_dicBattleWeekRankInfo.TryGetValue( (short)( i + 1 ), out stWeekRankInfo );
			
			ManageScript.MyInformation.design.m_dicDesignReward.TryGetValue( ( short )stWeekRankInfo.rewardId, out stDesignReward );
			
			itemSpriteAtlasFolder = ManageScript.getItemSpriteAtlasFolder( stDesignReward.m_tSRewardType );
			itemSpriteAtlas = ManageScript.getItemSpriteAtlas( stDesignReward.m_tSRewardType );
			itemSpriteName = ManageScript.getItemSpriteName( stDesignReward.m_tSRewardType );
			itemNString = ManageScript.getItemString( stDesignReward.m_tSRewardType );
			itemCount = stDesignReward.m_nSRewardCount;
			
			NGUIobj = NGUITools.AddChild( boardTR.gameObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject ); // content
			
			Transform rankTR = null;
			rankTR = NGUIobj.transform;
			rankTR.name = "RankRewardPvp Item";
			
			UI = rankTR.gameObject.GetComponent<UISprite>();
			UI.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
			// Even and odd rows alternate between two slot sprites.
			if( i % 2 == 0 ) {
				UI.spriteName = "pop_main_2_slot_01";
			} else {
				UI.spriteName = "pop_main_2_slot_02";	
			}
			UI.type = UISprite.Type.Simple;
			UI.depth = 14;
			UI.pivot = UIWidget.Pivot.TopLeft;
			
			
			UIDragScrollView UDSV = null;
			// UIDragScrollView links the row to the list's scroll view, and the collider added
			// next lets the row receive the touches that drag it.
			UDSV = rankTR.gameObject.AddComponent<UIDragScrollView>();
			
			UDSV.scrollView = US;
			
			NGUITools.AddWidgetCollider( rankTR.gameObject );
			
			// Each row moves down 0.0985 from -0.3192; the third row, i = 2, lands at -0.3192 -
			// 0.197 = -0.5162. The row sits under the scroll view inside sizeTR, so sizeTR's
			// offset is then subtracted.
			ManageScript.setLocalPositionXY( rankTR, 0.132f, -0.3192f - ( i * 0.0985f ) );
			rankTR.localPosition -= boardTR.parent.localPosition;
			ManageScript.setLocalScaleXY( rankTR, 0.7375f, 0.1f );
			
			
			// ranking
			
			NGUIobj = NGUITools.AddChild( rankTR.gameObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject ); // content
			
			Transform rankIconTR = null;
			rankIconTR = NGUIobj.transform;
			rankIconTR.name = "RankRewardPvp RankIcon";
			
			UI = rankIconTR.gameObject.GetComponent<UISprite>();
			UI.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_02/", "Prefab_UI_02_Image" ) as GameObject ).GetComponent<UIAtlas>();
			// Rows 0 and 1 get their own rank icon; every later row shares ranking_3.
			if( 0 == i ) {
				UI.spriteName = "ranking_1";
			} else if( 1 == i ) {
				UI.spriteName = "ranking_2";
			} else {
				UI.spriteName = "ranking_3";
			}
			UI.type = UISprite.Type.Simple;
			UI.depth = 15;
			UI.pivot = UIWidget.Pivot.Center;
			
			ManageScript.setLocalPositionXY( rankIconTR, rankTR, 0.162f, -0.485f );
			ManageScript.setLocalScaleXY( rankIconTR, rankTR, 0.183f, 0.887f );
			
			
			NGUIobj = NGUITools.AddChild( rankTR.gameObject, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject ); // content
			
			Transform rankNameTR = null;
			rankNameTR = NGUIobj.transform;
			rankNameTR.name = "RankRewardPvp RankLabel";
			
			UILabel rankUL = null;
			rankUL = rankNameTR.GetComponent<UILabel>();
			rankUL.depth = 16;
			rankUL.pivot = UIWidget.Pivot.Bottom;
			
			// Rank text comes from consecutive table entries: 9800 for the first row, 9801 for the
			// second, and so on.
			ManageScript.setLabelfromTable( 9800 + i, rankUL );
			
			ManageScript.setLocalPositionXY( rankNameTR, rankTR, 0.162f, -0.87f );
			ManageScript.setLocalScaleXY( rankNameTR, rankTR, 0.3f, 0.392f );
			
			
			// rewardName
			
			NGUIobj = NGUITools.AddChild( rankTR.gameObject, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject );
			
			Transform itemNameTR = null;
			itemNameTR = NGUIobj.transform;
			itemNameTR.name = "RankRewardPvp RewardName";
			
			UILabel itemUL = null;
			itemUL = itemNameTR.GetComponent<UILabel>();
			itemUL.depth = 15;
			itemUL.pivot = UIWidget.Pivot.Center;
			
			// Entry 9719 is formatted with the item name and count taken from the row's reward.
			ManageScript.setLabelfromTable( 9719, itemUL, string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[9719].getString(), itemNString, itemCount ) ); // 언어 다르게
			
			ManageScript.setLocalPositionXY( itemNameTR, rankTR, 0.542f, -0.495f );
			ManageScript.setLocalScaleXY( itemNameTR, rankTR, 0.448f, 0.306f );
			
			
			// rewardIcon
			
			NGUIobj = NGUITools.AddChild( rankTR.gameObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject );
			
			Transform itemIconTR = null;
			itemIconTR = NGUIobj.transform;
			itemIconTR.name = "RankRewardPvp RewardIcon";
			
			UI = itemIconTR.gameObject.GetComponent<UISprite>();
			
			// An empty folder or atlas name falls back to the common UI atlas, while the sprite
			// name from the reward type is still used.
			if( !string.IsNullOrEmpty( itemSpriteAtlasFolder ) && !string.IsNullOrEmpty( itemSpriteAtlas ) ) {
				
				UI.atlas = ( AssetBundleManager.Instance.GetAssetBundle( itemSpriteAtlasFolder, itemSpriteAtlas ) as GameObject ).GetComponent<UIAtlas>();
				
			} else {
				
				UI.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
			}
			
			UI.spriteName = itemSpriteName;
			UI.type = UISprite.Type.Simple;
			UI.depth = 15;
			UI.pivot = UIWidget.Pivot.Center;
			
			ManageScript.setLocalPositionXY( itemIconTR, rankTR, 0.853f, -0.505f );
			ManageScript.setLocalScaleXY( itemIconTR, rankTR, 0.183f, 0.887f );
		}
	}
	
	/// <summary>
	/// Nested UIWrapContent subclass whose UpdateItem override has an empty body, so wrapped items
	/// are left as they are.
	/// </summary>
	public class MyUIWrapContent : UIWrapContent {
		
		protected override void UpdateItem(Transform item, int index)
		{			
		}
	}
	
}
