/*
 * Builds, shows and dismisses an NGUI popup that lays out up to 25 daily reward cells from design
 * tables and stamps the days counted in checkedDayCountDayEvent. PopUp builds the frame and item
 * cells once, or reuses them if they already exist, then attaches fresh open tweens. The OK button
 * calls OnOk by name, which reverses those tweens and runs endScale when the scale tween finishes.
 * endScale hides the popup, clears the reward fields and may chain an option popup or a
 * single-game prompt. isOpenCheck carries the PopUp argument through to endScale.
 */
using UnityEngine;
using System.Collections.Generic;
using static designData;

/**
 * 출석체크 팝업
 **/
public class MakePopUpDayEvent : MonoBehaviour
{
	/// <summary>
	/// Value of the last PopUp argument; endScale reads it to decide whether to open the option
	/// popup.
	/// </summary>
	bool isOpenCheck;
	
	public short dailyEventRewardId;
	public long dailyEventRewardRemainData;
	public long dailyEventRewardEventTime;
	
    /// <summary>
    /// Read by PopUp as a guard, and reset to 0 by endScale with the other reward fields.
    /// </summary>
    public short additionDailyEventRewardId;
	public long additionDailyEventRewardRemainData;
	public long additionDailyEventRewardEventTime;

    public long checkedDayEvent;
    /// <summary>
    /// Number of stamped days: every cell whose key is at most this value gets a stamp, and the
    /// cell equal to it is animated when opened with bOpenCheck true.
    /// </summary>
    public long checkedDayCountDayEvent;

	/// <summary>
	/// Full-screen dimmer built by makeFrame; its presence is what makeFrame checks before building
	/// anything.
	/// </summary>
	Transform formBackground;
	/// <summary>
	/// Root of the popup; null means nothing has been built yet, which is how PopUp decides between
	/// building and reusing.
	/// </summary>
	Transform formMain;
	
	bool isMakeItem;
	
	/// <summary>
	/// Keeps the object alive across scene loads, so the fields and the references to the built
	/// popup persist.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Must run before OnOk, because OnOk fetches the TweenScale and TweenAlpha components that
	/// this method attaches to formMain.
	/// </summary>
	public void PopUp( bool bOpenCheck )
	{
		// When opened with bOpenCheck true and additionDailyEventRewardId is 0, nothing is shown
		// and isOpenCheck keeps its previous value.
		if( bOpenCheck && additionDailyEventRewardId == 0 )
		{
			return;
		}
		
		isOpenCheck = bOpenCheck;
		bool bAlredyMade = false;
		
		if( null != formMain )
		{
			bAlredyMade = true;
		}
		else
		{
			// makeFrame must come first: makeItem parents every cell to formMain and offsets by
			// its position. The items are built only here, so their stamp animation reflects the
			// bOpenCheck of the first call only.
			makeFrame();
			makeItem( bOpenCheck );
		}
		formMain.gameObject.SetActive(true);
		formBackground.gameObject.SetActive(true);
		
		// The screen correction is applied only once, right after building, so it is not repeated
		// on a reused popup.
		if( bAlredyMade == false )
		{
			ManageScript.poppScreenCorrect(formMain);
		}
		
		// Starts from a near-zero scale and zero alpha so the tweens below grow and fade the popup
		// in.
		formMain.transform.localScale				= new Vector3( 0.00001f, 0.00001f, 0.00001f );
		formMain.gameObject.GetComponent<UISprite>().alpha	= 0;
		formBackground.gameObject.GetComponent<UISprite>().alpha	= 0;
		
		TweenAlpha tweenAlpha	= null;
		TweenScale tweenScale	= null;
		
		// Any old tween is destroyed and a new one added on each open, so leftover settings from a
		// previous OnOk do not carry over.
		tweenScale				= formMain.gameObject.GetComponent<TweenScale>();
		if( null != tweenScale ) { Destroy(tweenScale); }
		tweenScale				= formMain.gameObject.AddComponent<TweenScale>();
		tweenScale.from			= ManageScript.PopUpCloseScale;
		tweenScale.to			= ManageScript.PopUpOpenScale;
		tweenScale.duration		= ManageScript.PopUpOpenScaleDuration;
		tweenScale.animationCurve	= ManageScript.PopUpOpenScaleCurve;
		tweenScale.style		= UITweener.Style.Once;
		tweenScale.delay		= ManageScript.PopUpOpenFirstDelay;
		
		tweenAlpha				= formMain.gameObject.GetComponent<TweenAlpha>();
		if( null != tweenAlpha ) { Destroy( tweenAlpha ); }
		tweenAlpha				= formMain.gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.from			= ManageScript.PopUpCloseAlpha;
		tweenAlpha.to			= ManageScript.PopUpOpenAlpha;
		tweenAlpha.duration		= ManageScript.PopUpOpenAlphaDuration;
		tweenAlpha.animationCurve	= ManageScript.PopUpOpenAlphaCurve;
		tweenAlpha.style		= UITweener.Style.Once;
		tweenAlpha.delay		= ManageScript.PopUpOpenFirstDelay;
		
		// The background gets its own fade, using the back-alpha settings, with the same first
		// delay as the main form.
		tweenAlpha				= formBackground.gameObject.GetComponent<TweenAlpha>();
		if( null != tweenAlpha ) { Destroy( tweenAlpha ); }
		tweenAlpha				= formBackground.gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.from			= ManageScript.PopUpCloseBackAlpha;
		tweenAlpha.to			= ManageScript.PopUpOpenBackAlpha;
		tweenAlpha.duration		= ManageScript.PopUpOpenBackAlphaDuration;
		tweenAlpha.animationCurve	= ManageScript.PopUpOpenBackAlphaCurve;
		tweenAlpha.style		= UITweener.Style.Once;
		tweenAlpha.delay		= ManageScript.PopUpOpenFirstDelay;
	}
	
	/// <summary>
	/// Invoked by name through InvokeUI from the OK button, so renaming it breaks the button. It
	/// relies on the tweens from PopUp and turns each one around instead of adding new ones.
	/// </summary>
	public void OnOk()
	{
		TweenScale tweenScale	= null;
		TweenAlpha tweenAlpha	= null;
		
		tweenAlpha				= formMain.gameObject.GetComponent<TweenAlpha>();
		tweenAlpha.from			= ManageScript.PopUpOpenAlpha;
		tweenAlpha.to			= 1.0f;
		tweenAlpha.duration		= ManageScript.PopUpCloseAlphaDuration;
		tweenAlpha.animationCurve	= ManageScript.PopUpCloseAlphaCurve;
		tweenAlpha.style		= UITweener.Style.Once;
		tweenAlpha.delay		= 0;
		// ResetToBeginning plus enabled replays a tween that has already finished, now with the
		// closing values.
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled		= true;
		
		tweenAlpha				= formBackground.gameObject.GetComponent<TweenAlpha>();
		tweenAlpha.from			= ManageScript.PopUpOpenBackAlpha;
		tweenAlpha.to			= ManageScript.PopUpCloseBackAlpha;
		tweenAlpha.duration		= ManageScript.PopUpCloseBackAlphaDuration;
		tweenAlpha.animationCurve	= ManageScript.PopUpCloseBackAlphaCurve;
		tweenAlpha.style		= UITweener.Style.Once;
		tweenAlpha.delay		= 0;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled		= true;
		
		// The scale tween drives the close; endScale is registered on it, so hiding and clean-up
		// wait until the shrink completes.
		tweenScale				= formMain.gameObject.GetComponent<TweenScale>();
		tweenScale.from			= ManageScript.PopUpOpenScale;
		tweenScale.to			= ManageScript.PopUpCloseScale;
		tweenScale.duration		= ManageScript.PopUpCloseScaleDuration;
		tweenScale.animationCurve	= ManageScript.PopUpCloseScaleCurve;
		tweenScale.style		= UITweener.Style.Once;
		tweenScale.delay		= 0;
		tweenScale.ResetToBeginning();
		tweenScale.enabled		= true;
		
		// 애니메이션 종료
		tweenScale.SetOnFinished( endScale );
	}
	
	/// <summary>
	/// Runs only as the finish callback of the closing scale tween set in OnOk.
	/// </summary>
	void endScale()
	{
		// 이벤트 팝업을 끈다
		formMain.gameObject.SetActive(false);
		// Only the popup objects are deactivated, not destroyed, so the next PopUp finds formMain
		// and reuses it.
		formBackground.gameObject.SetActive(false);
		
        // Clears the reward fields; checkedDayEvent and checkedDayCountDayEvent are left
        // unchanged.
        dailyEventRewardId = 0;
        dailyEventRewardRemainData = 0;
        dailyEventRewardEventTime = 0;

        additionDailyEventRewardId = 0;
        additionDailyEventRewardRemainData = 0;
        additionDailyEventRewardEventTime = 0;

        // 홈에서의 출석체크이면
        if( false == isOpenCheck )
        {
            // Reached when the popup was opened with bOpenCheck false; the option popup gets its
            // component added and is initialised right away.
            GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Option);
            PopupOption option = popup.AddComponent<PopupOption>();

            option.InitPopup();
        }
        
        // 싱글게임 이어하기 체크
        if( true == ManageScript.MyInformation.isExistsSingleData() )
        {
            // If single-game data exists, a confirm popup is built whose OK and cancel call
            // OnSingleContinue and OnSingleNotContinue by name on m_MakeHome. Those method names
            // must stay in step with that script.
            ManageScript.instance.TopPopUpObject = new GameObject( "TopPopUp" );
            TopPopUpSimple pop = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
            // The four numbers are ids passed to the popup's string setters.
            pop.setMainString( 9456 );
            pop.setDescriptionString( 9457 );
            pop.setOkString( 6139 );
            pop.setCancelString( 6140 );
            pop.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
            pop.scriptToInvoke = ManageScene.m_Instance.m_MakeHome;
            pop.OKmethodToInvoke = "OnSingleContinue";
            pop.CancelmethodToInvoke = "OnSingleNotContinue";
            pop.showTopPopUp();
        }
	}
	
	/// <summary>
	/// Builds the main sprite, the dimmed background, two text labels and the OK button. It does
	/// nothing if formBackground already exists.
	/// </summary>
	void makeFrame()
	{
		GameObject popObject			= null;
		Transform popObjectTransform	= null;
		
		Transform makeObjectTransform	= null;
		Transform labelTransform		= null;
		Transform okButtonTransform		= null;
		
		UISprite		formUiSprite	= null;
		UILabel			formUiLabel		= null;
		
		TweenAlpha		tweenAlpha		= null;
		TweenColor		tweenColor		= null;
		TweenScale		tweenScale		= null;
		
		InvokeUI		invokeUi		= null;
		if( null == formBackground )
		{
			popObject					= NGUITools.AddChild( ManageScene.m_Instance.m_ParentObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject );
			popObjectTransform			= popObject.transform;
			popObjectTransform.name		= "DayEventPopUp";
			// Main form sits at z -40 with panel depth 15, in front of the background at z -30
			// with panel depth 14.
			popObjectTransform.localPosition	= new Vector3( 0, 0, -40 );
			formMain					= popObjectTransform;
			
			UIPanel panel				= popObjectTransform.gameObject.AddComponent<UIPanel>();
			panel.depth					= 15;
			
			formUiSprite				= popObjectTransform.gameObject.GetComponent<UISprite>();
			formUiSprite.atlas			= (AssetBundleManager.Instance.GetAssetBundle( "game_renewal_02/", "Prefab_UI_02_Image" ) as GameObject).GetComponent<UIAtlas>();
			formUiSprite.spriteName		= "attendance_01";
			formUiSprite.type			= UISprite.Type.Simple;
			formUiSprite.depth			= 8;
			formUiSprite.pivot			= UIWidget.Pivot.Center;
			
			// The position and scale helpers take screen fractions; here the frame is centred
			// horizontally and set slightly below the middle.
			ManageScript.setLocalPositionXY( popObjectTransform, 0.5f, -0.4695f );
			ManageScript.setLocalScaleXY( popObjectTransform, 0.974f, 0.829f );
			
			// The background is instantiated and parented by hand, not through NGUITools.AddChild,
			// so its transform is set explicitly below.
			makeObjectTransform			= (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity );
			makeObjectTransform.name	= "Back";
			makeObjectTransform.parent	= ManageScene.m_Instance.m_ParentObject.transform;
			
			makeObjectTransform.localPosition	= new Vector3( 0, 0, -30 );
			formBackground				= makeObjectTransform;
			
			panel						= makeObjectTransform.gameObject.AddComponent<UIPanel>();
			panel.depth					= 14;

			ManageScript.MyInformation.strValue	= "" + makeObjectTransform.position.z + ", " + makeObjectTransform.localPosition.z + ", " + makeObjectTransform.parent.name + "";
			
			formUiSprite				= makeObjectTransform.gameObject.GetComponent<UISprite>();
			formUiSprite.atlas			= (AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject).GetComponent<UIAtlas>();
			formUiSprite.spriteName		= "game_box_4";
			formUiSprite.depth			= 7;
			formUiSprite.type			= UISprite.Type.Simple;
			formUiSprite.pivot			= UIWidget.Pivot.TopLeft;
			
			tweenColor					= makeObjectTransform.gameObject.GetComponent<TweenColor>();
			if( null != tweenColor ) { Destroy( tweenColor ); }
			// Black tint with a TweenAlpha whose from and to are both 0.7, giving a fixed 70% dim
			// once tweened.
			formUiSprite.color			= Color.black;
			
			tweenAlpha					= makeObjectTransform.gameObject.AddComponent<TweenAlpha>();
			tweenAlpha.to = tweenAlpha.from = 0.7f;
			
			ManageScript.setLocalPositionXY( makeObjectTransform, -0.1f, 0.1f );
			ManageScript.setLocalScaleXY( makeObjectTransform, 1.2f, 1.2f );
			
			// 타이틀
			popObject					= NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject );
			// Labels are children of formMain, so after placing them with screen fractions their
			// position is shifted by formMain's local position.
			popObjectTransform			= popObject.transform;
			popObjectTransform.name		= "DayEventTitleLabel";
			formUiLabel				= popObjectTransform.GetComponent<UILabel>();
			formUiLabel.depth			= 9;
			formUiLabel.pivot			= UIWidget.Pivot.Center;
			// Text comes from the language table through setLabelfromTable with the given id.
			ManageScript.setLabelfromTable( 9709, formUiLabel );
			ManageScript.setLocalPositionXY( popObjectTransform, 0.5f, -0.133f );
			popObjectTransform.localPosition	-= formMain.localPosition;
			ManageScript.setLocalScaleXY( popObjectTransform, 0.576f, 0.042f );
			
			popObject					= NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject );
			popObjectTransform			= popObject.transform;
			popObjectTransform.name		= "DayEventBottomLabel";
			formUiLabel				= popObjectTransform.GetComponent<UILabel>();
			formUiLabel.depth			= 9;
			formUiLabel.pivot			= UIWidget.Pivot.Center;
			ManageScript.setLabelfromTable( 9712, formUiLabel );
			ManageScript.setLocalPositionXY( popObjectTransform, 0.5f, -0.831f );
			popObjectTransform.localPosition	-= formMain.localPosition;
			ManageScript.setLocalScaleXY( popObjectTransform, 0.858f, 0.024f );
						
			// Ok 버튼
			popObject					= NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject );
			okButtonTransform			= popObject.transform;
			okButtonTransform.name		= "OkButton";
			okButtonTransform.localPosition	= new Vector3( 0, 0, -40 );
			
			// InvokeUI wires the button to this component's OnOk by method name and uses the added
			// TweenScale as its press effect.
			invokeUi						= okButtonTransform.gameObject.AddComponent<InvokeUI>();
			invokeUi.scriptWithMethodToInvoke = this;
			invokeUi.methodToInvoke			= "OnOk";
			tweenScale						= okButtonTransform.gameObject.AddComponent<TweenScale>();
			invokeUi.nguiScaleButton		= tweenScale;
			formUiSprite					= okButtonTransform.gameObject.GetComponent<UISprite>();
			formUiSprite.atlas				= (AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject).GetComponent<UIAtlas>();
			formUiSprite.spriteName			= "button_01";
			formUiSprite.type				= UISprite.Type.Simple;
			// Button depth 16, with its label at 17 drawn above it; both are higher than the
			// frame's 8 and the cells' 9.
			formUiSprite.depth				= 16;
			formUiSprite.pivot				= UIWidget.Pivot.Center;
			
			ManageScript.setLocalPositionXY( okButtonTransform, 0.5f, -0.935f );
			okButtonTransform.localPosition	-= formMain.localPosition;
			ManageScript.setLocalScaleXY( okButtonTransform, 0.297f, 0.078f );
			
			popObject					= NGUITools.AddChild( okButtonTransform.gameObject, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject );
			labelTransform				= popObject.transform;
			labelTransform.name			= "OkButtonLabel";
			formUiLabel					= labelTransform.GetComponent<UILabel>();
			formUiLabel.depth			= 17;
			formUiLabel.pivot			= UIWidget.Pivot.Center;
			ManageScript.setLabelfromTable( 6166, formUiLabel );
			// These overloads size and place the label relative to the button, filling it fully at
			// offset 0.
			ManageScript.setLocalPositionXY( labelTransform, okButtonTransform, 0, 0 );
			ManageScript.setLocalScaleXY( labelTransform, okButtonTransform, 1, 1 );
		}
	}
	
	/// <summary>
	/// Creates one icon and one caption per day entry in m_dicDesignDayEvent, plus a stamp for
	/// checked days. It must run after makeFrame because everything is parented to formMain.
	/// </summary>
	void makeItem( bool bOpenCheck )
	{
		if( true == isMakeItem )
		{
			return;
		}
		
		GameObject popObject			= null;
		Transform popObjectTransform	= null;
		
		Transform labelTransform		= null;
		
		UISprite		formUiSprite	= null;
		UILabel			formUiLabel		= null;

		TweenScale		tweenScale		= null;
		TweenAlpha		tweenAlpha		= null;
		
		// Keys are day numbers. Key 0 and keys above 25 are skipped, so the 5 by 5 grid holds days
		// 1 to 25. Entries with no reward, no sprite name or no item string are also skipped, and
		// leave their cell empty.
		foreach( KeyValuePair< short, stDesignDayEvent > pair in ManageScript.MyInformation.design.m_dicDesignDayEvent )
		{
			if( 0 == pair.Key )
			{
				continue;
			}
			
			if( 25 < pair.Key )
			{
				continue;
			}

			if( false == ManageScript.MyInformation.design.m_dicDesignReward.ContainsKey( pair.Value.m_tRewardId ) )
			{
				continue;
			}
			
			stDesignReward design	= new stDesignReward();
			if( false == ManageScript.MyInformation.design.m_dicDesignReward.TryGetValue( pair.Value.m_tRewardId, out design ) )
			{
				continue;
			}

			// The folder, bundle, sprite name and item text all come from the reward type of the
			// linked reward row.
			string folder	= ManageScript.getItemSpriteAtlasFolder( design.m_tSRewardType );
			string bundle	= ManageScript.getItemSpriteAtlas( design.m_tSRewardType );
			string atlas	= ManageScript.getItemSpriteName( design.m_tSRewardType );
			if( true == string.IsNullOrEmpty( atlas ) )
			{
				continue;
			}
			
			string str		= ManageScript.getItemString( design.m_tSRewardType );
			if( true == string.IsNullOrEmpty( str ) )
			{
				continue;
			}
			
			popObject					= NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject );
			popObjectTransform			= popObject.transform;
			popObjectTransform.name		= "Item " + pair.Key;
			
			formUiSprite							= popObjectTransform.gameObject.GetComponent<UISprite>();
			// If either the folder or the bundle name is empty, the icon falls back to the shared
			// UI atlas bundle.
			if( false == string.IsNullOrEmpty( folder ) && false == string.IsNullOrEmpty( bundle ) )
			{
				formUiSprite.atlas					= (AssetBundleManager.Instance.GetAssetBundle( folder, bundle ) as GameObject).GetComponent<UIAtlas>();
			}
			else
			{
				formUiSprite.atlas					= (AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject).GetComponent<UIAtlas>();
			}
			
			formUiSprite.spriteName					= atlas;
			formUiSprite.type						= UISprite.Type.Simple;
			formUiSprite.depth						= 9;
			formUiSprite.pivot						= UIWidget.Pivot.Center;
			
			// Day 7 gives column (7-1)%5 = 1 and row (7-1)/5 = 1, so x 0.328, icon y -0.362 and
			// caption y -0.410. Day 25 gives column 4 and row 4.
			int column			= ( pair.Key - 1 ) % 5;
			int row				= ( pair.Key - 1 ) / 5;
			float positionWidth	= 0;
			float positionHeight	= 0;
			if( 0 == column )
			{
				positionWidth	= 0.155f;
			}
			else if( 1 == column )
			{
				positionWidth	= 0.328f;
			}
			else if( 2 == column )
			{
				positionWidth	= 0.501f;
			}
			else if( 3 == column )
			{
				positionWidth	= 0.671f;
			}
			else if( 4 == column )
			{
				positionWidth	= 0.845f;
			}
			
			if( 0 == row )
			{
				positionHeight	= -0.244f;
			}
			else if( 1 == row )
			{
				positionHeight	= -0.362f;
			}
			else if( 2 == row )
			{
				positionHeight	= -0.485f;
			}
			else if( 3 == row )
			{
				positionHeight	= -0.604f;
			}
			else if( 4 == row )
			{
				positionHeight	= -0.724f;
			}
			
			ManageScript.setLocalPositionXY( popObjectTransform, positionWidth, positionHeight );
			popObjectTransform.localPosition	-= formMain.localPosition;
			// Every icon gets the same fixed size, whatever the sprite's native size.
			ManageScript.setLocalScaleXY( popObjectTransform, 0.133f, 0.089f );
			
			popObject					= NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject );
			labelTransform				= popObject.transform;
			labelTransform.name			= "Item " + pair.Key + " Label";
			formUiLabel					= labelTransform.GetComponent<UILabel>();
			formUiLabel.depth			= 9;
			formUiLabel.pivot			= UIWidget.Pivot.Center;

			// Drops the first 8 and last 3 characters of the item text, so that text must be at
			// least 11 characters long, or Remove throws.
			str		= str.Remove( 0, 8 );
			str		= str.Remove( str.Length - 3, 3 );

            // Reward types up to 22 use format 9711 with the name and reward count; higher types
            // use 9710 with the name only.
            if (design.m_tSRewardType <= 22)
            {
                ManageScript.setLabelfromTable(9711, formUiLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9711].getString(), str, design.m_nSRewardCount ) );
            }
            else
            {
                ManageScript.setLabelfromTable(9710, formUiLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9710].getString(), str ) );
            }
			
			// Captions reuse the icon columns but sit lower in each row, about 0.05 below their
			// icon.
			if( 0 == column )
			{
				positionWidth	= 0.155f;
			}
			else if( 1 == column )
			{
				positionWidth	= 0.328f;
			}
			else if( 2 == column )
			{
				positionWidth	= 0.501f;
			}
			else if( 3 == column )
			{
				positionWidth	= 0.671f;
			}
			else if( 4 == column )
			{
				positionWidth	= 0.845f;
			}
			
			if( 0 == row )
			{
				positionHeight	= -0.290f;
			}
			else if( 1 == row )
			{
				positionHeight	= -0.410f;
			}
			else if( 2 == row )
			{
				positionHeight	= -0.532f;
			}
			else if( 3 == row )
			{
				positionHeight	= -0.652f;
			}
			else if( 4 == row )
			{
				positionHeight	= -0.773f;
			}
			
			ManageScript.setLocalPositionXY( labelTransform, positionWidth, positionHeight );
			labelTransform.localPosition	-= formMain.localPosition;
			ManageScript.setLocalScaleXY( labelTransform, 0.154f, 0.015f );
			
			// A day is stamped when its key is at most checkedDayCountDayEvent; with a count of 0,
			// no cell is stamped.
			if( pair.Key <= checkedDayCountDayEvent )
			{
				popObject					= NGUITools.AddChild( formMain.gameObject, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject );
				popObjectTransform			= popObject.transform;
				popObjectTransform.name		= "Check Item " + pair.Key;
				
				formUiSprite							= popObjectTransform.gameObject.GetComponent<UISprite>();
				formUiSprite.atlas						= (AssetBundleManager.Instance.GetAssetBundle( "game_renewal_02/", "Prefab_UI_02_Image" ) as GameObject).GetComponent<UIAtlas>();

				formUiSprite.spriteName					= "stamp_01";
				formUiSprite.type						= UISprite.Type.Simple;
				formUiSprite.depth						= 10;
				formUiSprite.pivot						= UIWidget.Pivot.Center;
				
				// The stamp reuses the icon's grid slot and is only slightly smaller, so it covers
				// the item.
				column			= ( pair.Key - 1 ) % 5;
				row				= ( pair.Key - 1 ) / 5;
				positionWidth	= 0;
				positionHeight	= 0;
				if( 0 == column )
				{
					positionWidth	= 0.155f;
				}
				else if( 1 == column )
				{
					positionWidth	= 0.328f;
				}
				else if( 2 == column )
				{
					positionWidth	= 0.501f;
				}
				else if( 3 == column )
				{
					positionWidth	= 0.671f;
				}
				else if( 4 == column )
				{
					positionWidth	= 0.845f;
				}
				
				if( 0 == row )
				{
					positionHeight	= -0.244f;
				}
				else if( 1 == row )
				{
					positionHeight	= -0.362f;
				}
				else if( 2 == row )
				{
					positionHeight	= -0.485f;
				}
				else if( 3 == row )
				{
					positionHeight	= -0.604f;
				}
				else if( 4 == row )
				{
					positionHeight	= -0.724f;
				}
				
				ManageScript.setLocalPositionXY( popObjectTransform, positionWidth, positionHeight );
				popObjectTransform.localPosition	-= formMain.localPosition;
				ManageScript.setLocalScaleXY( popObjectTransform, 0.131f, 0.088f );
				
				// Odd widths or heights are bumped by one, so both dimensions end up even.
				if( formUiSprite.width % 2 != 0 )
				{
					formUiSprite.SetDimensions( formUiSprite.width + 1, formUiSprite.height );
				}
				if( formUiSprite.height % 2 != 0 )
				{
					formUiSprite.SetDimensions( formUiSprite.width, formUiSprite.height + 1 );
				}
				
				// Only the newest checked day, and only when opened with bOpenCheck true, plays
				// the stamp-down effect. It starts invisible at 20 times scale, then after 1
				// second shrinks to 1 and fades in over 0.2 seconds.
				if( true == bOpenCheck )
				{
					if( checkedDayCountDayEvent == pair.Key )
					{
						{
							// The starting scale and alpha are set by hand so the stamp stays
							// hidden for the 1 second delay before the tweens begin.
							popObjectTransform.localScale		= new Vector3( 20, 20, 1 );
							formUiSprite.alpha					= 0;
							
							tweenScale							= popObjectTransform.gameObject.AddComponent<TweenScale>();
							tweenScale.delay					= 1.0f;
							tweenScale.from						= new Vector3( 20, 20, 1 );
							tweenScale.to						= Vector3.one;
							tweenScale.duration					= 0.2f;
							tweenScale.style					= UITweener.Style.Once;
							
							tweenAlpha							= popObjectTransform.gameObject.AddComponent<TweenAlpha>();
							tweenAlpha.delay					= 1.0f;
							tweenAlpha.from						= 0;
							tweenAlpha.to						= 1;
							tweenAlpha.duration					= 0.2f;
							tweenAlpha.style					= UITweener.Style.Once;
						}
					}
				}
			}
		}
	}
}
