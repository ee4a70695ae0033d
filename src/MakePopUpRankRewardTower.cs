/*
 * Builds and shows a modal popup with two switchable scrolling reward lists, each built from a
 * design-data weekly rank table, plus a weekday countdown label and a close button. PopUp builds
 * the whole hierarchy on its first call (frame, close button, countdown info, tab buttons, then
 * both lists) and on later calls reuses it, resetting to the left tab and replaying the open
 * tweens. The tab buttons and the close button reach OnLeft, OnRight and OnQuit through InvokeUI
 * by method name. OnQuit reuses the tween components PopUp added, and its finish callback hides
 * the popup and calls ManageScript.instance.PopUpTowerRank, so PopUp must have run before OnQuit.
 */
using UnityEngine;

public class MakePopUpRankRewardTower : MonoBehaviour
{
	/// <summary>
	/// Root of the popup, parented under ManageScene's m_ParentObject; a non-null value is how
	/// PopUp knows the hierarchy already exists.
	/// </summary>
	private Transform formMain;
	/// <summary>
	/// Dimming sprite drawn behind formMain (panel depth 15 against 16, z -70 against -80); created
	/// once and kept.
	/// </summary>
	private Transform formBackground;
	/// <summary>
	/// Scroll view holding the left tab's list; OnLeft and OnRight toggle its active state against
	/// formOwner.
	/// </summary>
	private Transform formHigher;
	/// <summary>
	/// Left tab sprite; its sprite name doubles as the tab state, "button_06_3" meaning selected
	/// and "button_06_3_toggle" meaning not.
	/// </summary>
	private UISprite spriteLeft;
	/// <summary>
	/// Scroll view holding the right tab's list, built fully inactive and shown only through
	/// OnRight.
	/// </summary>
	private Transform formOwner;
	/// <summary>
	/// Right tab sprite, using the same sprite-name convention as spriteLeft.
	/// </summary>
	private UISprite spriteRight;
	
	private void Awake()
	{
		// Keeps this object's GameObject across scene loads, so the cached formMain and
		// formBackground references stay with it.
		DontDestroyOnLoad (this);
	}
	
	// Use this for initialization
	private void Start()
	{
		
	}

	/// <summary>
	/// Order matters here: the make methods assign formMain before the later ones parent to it, and
	/// makeList must run after makeButton so the tab fields and both lists exist before OnLeft is
	/// called.
	/// </summary>
	public void PopUp()
	{
		// Recorded so the screen correction below runs only for a freshly built hierarchy.
		bool makeAlready = false;
		if( null != formMain )
		{
			makeAlready = true;
		}
		else
		{
			makeFrame();
			makeQuit();
			makeInfo();
			
			makeButton();
			makeList();
		}

		// Resets to the left tab on every open. On a first build spriteLeft is already
		// "button_06_3", so this does nothing; it switches back only if the popup was last closed
		// on the right tab.
		OnLeft();

		// Both objects are reactivated because endScale deactivated them at the end of the
		// previous close.
		formMain.gameObject.SetActive(true);
		formBackground.gameObject.SetActive(true);

		// Scale 맞춰 보여 주기
		if( !makeAlready )
			ManageScript.poppScreenCorrect(formMain);

		// Starts near zero scale and zero alpha so nothing flashes at full size before the open
		// tweens take over.
		formMain.transform.localScale
			= new Vector3(0.00001f, 0.00001f, 0.00001f);

		formMain.gameObject.GetComponent<UISprite>().alpha
			= 0.0f;
		formBackground.gameObject.GetComponent<UISprite>().alpha
			= 0.0f;

		TweenAlpha ta = null;
		TweenScale ts = null;
		
		// Main Tween
		ts = formMain.gameObject.GetComponent<TweenScale>();
		// Any earlier tween is destroyed and a fresh one added so from, to and delay start over,
		// whether the old one came from a previous open or close.
		if( null != ts )		Destroy(ts);
		ts = formMain.gameObject.AddComponent<TweenScale>();
		// The TweenScale and TweenAlpha added here are the same components OnQuit later fetches
		// with GetComponent and runs in reverse.
		ts.from = ManageScript.PopUpCloseScale;
		ts.to = ManageScript.PopUpOpenScale;
		ts.duration = ManageScript.PopUpOpenScaleDuration;
		ts.animationCurve = ManageScript.PopUpOpenScaleCurve;
		ts.style = UITweener.Style.Once;
		ts.delay = ManageScript.PopUpOpenFirstDelay;
		// Main Tween
		ta = formMain.gameObject.GetComponent<TweenAlpha>();
		if( null != ta )		Destroy(ta);
		ta = formMain.gameObject.AddComponent<TweenAlpha>();
		ta.from = ManageScript.PopUpCloseAlpha;
		ta.to = ManageScript.PopUpOpenAlpha;
		ta.duration = ManageScript.PopUpOpenAlphaDuration;
		ta.animationCurve = ManageScript.PopUpOpenAlphaCurve;
		ta.style = UITweener.Style.Once;
		ta.delay = ManageScript.PopUpOpenFirstDelay;
		// Back Tween
		ta = formBackground.gameObject.GetComponent<TweenAlpha>();
		if( null != ta )		Destroy(ta);
		ta = formBackground.gameObject.AddComponent<TweenAlpha>();
		ta.from = ManageScript.PopUpCloseBackAlpha;
		ta.to = ManageScript.PopUpOpenBackAlpha;
		ta.duration = ManageScript.PopUpOpenBackAlphaDuration;
		ta.animationCurve = ManageScript.PopUpOpenBackAlphaCurve;
		ta.style = UITweener.Style.Once;
		ta.delay = ManageScript.PopUpOpenFirstDelay;
	}

	/// <summary>
	/// Reached by name through the close button's InvokeUI. It takes the tweens PopUp added, with
	/// no null check, so calling it before PopUp has run would fail.
	/// </summary>
	public void OnQuit()
	{
		TweenScale ts = null;
		TweenAlpha ta = null;

		// Main Tween
		ta = formMain.gameObject.GetComponent<TweenAlpha>();
		ta.from = ManageScript.PopUpOpenAlpha;
		ta.to = 1.0f;
		ta.duration = ManageScript.PopUpCloseAlphaDuration;
		ta.animationCurve = ManageScript.PopUpCloseAlphaCurve;
		ta.style = UITweener.Style.Once;
		ta.delay = 0.0f;
		// ResetToBeginning and enabled = true rerun the same components after they finished their
		// open pass.
		ta.ResetToBeginning();
		ta.enabled = true;
		
		// Back Tween
		ta = formBackground.gameObject.GetComponent<TweenAlpha>();
		ta.from = ManageScript.PopUpOpenBackAlpha;
		ta.to = ManageScript.PopUpCloseBackAlpha;
		ta.duration = ManageScript.PopUpCloseBackAlphaDuration;
		ta.animationCurve = ManageScript.PopUpCloseBackAlphaCurve;
		ta.style = UITweener.Style.Once;
		ta.delay = 0.0f;
		ta.ResetToBeginning();
		ta.enabled = true;
		
		// Main Tween
		ts = formMain.gameObject.GetComponent<TweenScale>();
		ts.from = ManageScript.PopUpOpenScale;
		ts.to = ManageScript.PopUpCloseScale;
		ts.duration = ManageScript.PopUpCloseScaleDuration;
		ts.animationCurve = ManageScript.PopUpCloseScaleCurve;
		ts.style = UITweener.Style.Once;
		ts.delay = 0.0f;
		ts.ResetToBeginning();
		ts.enabled = true;
		// Hiding is done only when the scale tween finishes, so the closing animation plays before
		// endScale deactivates anything.
		ts.SetOnFinished( this.endScale );
	}

	/// <summary>
	/// Finish callback of the closing scale tween.
	/// </summary>
	private void endScale()
	{
		// Deactivates rather than destroys, so PopUp can show the same hierarchy again without
		// rebuilding it.
		formMain.gameObject.SetActive(false);
		formBackground.gameObject.SetActive(false);
		
		// Control passes to ManageScript's tower rank popup with these arguments once this one is
		// hidden.
		ManageScript.instance.PopUpTowerRank(true, MakePopUpTowerRank.ePopUpType.tower_rank);
	}

	/// <summary>
	/// Creates formMain, with its own UIPanel at depth 16, and the title label; creates
	/// formBackground only if none exists yet.
	/// </summary>
	private void makeFrame()
	{
		GameObject createObj = null;
		Transform createTrans = null;
		Transform TempTrans = null;
		
		UISprite mSpr = null;
		UILabel mLabel = null;
		
		UIPanel panel = null;
		TweenColor col = null;
		TweenAlpha alpha = null;

		// NGUITools.AddChild clones the sprite-only prefab under the shared parent; the clone's
		// UISprite is then restyled as the frame.
		createObj = NGUITools.AddChild( ManageScene.m_Instance.m_ParentObject
			, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
		createTrans = createObj.transform;
		createTrans.name = "RankRewardTower PopUp";
		createTrans.localPosition = new Vector3(0,0,-80);
		formMain = createTrans;

		panel = formMain.gameObject.AddComponent<UIPanel>();
		panel.depth
			= 16;

		mSpr = formMain.gameObject.GetComponent<UISprite>();
		mSpr.atlas
			= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		mSpr.spriteName
			= "pop_main_2";
		mSpr.type
			= UISprite.Type.Simple;
		mSpr.depth
			= 8;
		mSpr.pivot
			= UIWidget.Pivot.Center;
		
		// The ManageScript setLocalPositionXY and setLocalScaleXY helpers take fractional values,
		// used for every widget placement in this class.
		ManageScript.setLocalPositionXY(createTrans, 0.5f, -0.5f);
		ManageScript.setLocalScaleXY(createTrans, 0.767f, 0.693f);
		
		// formBackground is not reset by this method, so an existing background is reused as is.
		if( null == formBackground )
		{
			// Built with Instantiate and then reparented, whereas the other widgets use
			// NGUITools.AddChild.
			createTrans = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
			createTrans.name = "Back";
			createTrans.parent = ManageScene.m_Instance.m_ParentObject.transform;
			createTrans.localPosition = new Vector3(0f, 0f, -70);
			formBackground = createTrans;

			panel = formBackground.gameObject.AddComponent<UIPanel>();
			panel.depth
				= 15;

			mSpr = formBackground.gameObject.GetComponent<UISprite>();
			mSpr.atlas
				= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			mSpr.spriteName
				= "game_box_4";
			mSpr.depth
				= 7;
			mSpr.type
				= UISprite.Type.Simple;
			mSpr.pivot
				= UIWidget.Pivot.TopLeft;
			
			// Any TweenColor on the cloned prefab is destroyed so it cannot override the black
			// tint and 0.7 alpha set next.
			col = formBackground.gameObject.GetComponent<TweenColor>();
			if( null != col )		Destroy(col);
			mSpr.color
				= Color.black;
			mSpr.alpha
				= 0.7f;
			// This TweenAlpha holds 0.7 at both ends; PopUp destroys and replaces it with the open
			// fade on every call.
			alpha = formBackground.gameObject.AddComponent<TweenAlpha>();
			alpha.to
				= alpha.from
					= 0.7f;
			
			ManageScript.setLocalPositionXY(formBackground, -0.1f, 0.1f);
			ManageScript.setLocalScaleXY(formBackground, 1.2f, 1.2f);
		}
		
		// The title label is a child of formMain, so it inherits the frame's panel and tweens.
		createObj = NGUITools.AddChild( formMain.gameObject
			, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject);
		TempTrans = createObj.transform;
		TempTrans.name = "RankRewardTower Title Label";
		
		mLabel = TempTrans.GetComponent<UILabel>();
		mLabel.depth
			= 9;
		mLabel.pivot
			= UIWidget.Pivot.Center;
		
		// Sets the label from the language table entry with id 9724, with no format arguments.
		ManageScript.setLabelfromTable(9724, mLabel);
		
		ManageScript.setLocalPositionXY(TempTrans, 0.5f, -0.2f);
		// The helper places the label as if at formMain's level; subtracting formMain's local
		// position converts that into coordinates relative to its new parent.
		TempTrans.localPosition -= formMain.localPosition;
		ManageScript.setLocalScaleXY(TempTrans, 0.494f, 0.038f);
	}
	// 종료 버튼
	private void makeQuit()
	{
		GameObject createObj = null;
		Transform createTrans = null;
		
		UISprite mSpr = null;
		
		InvokeUI invokeUI = null;
		TweenScale nguiTween = null;
		
		createObj = NGUITools.AddChild( formMain.gameObject
			, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
		createTrans = createObj.transform;
		createTrans.name = string.Format("quit button");
		createTrans.localPosition = new Vector3(0,0,-75);
		
		// InvokeUI calls OnQuit by its string name, so renaming OnQuit silently breaks the close
		// button.
		invokeUI = createTrans.gameObject.AddComponent<InvokeUI>();
		invokeUI.scriptWithMethodToInvoke
			= this;
		invokeUI.methodToInvoke
			= "OnQuit";
		
		// The TweenScale given to nguiScaleButton belongs to the button itself and is separate
		// from formMain's open and close tweens.
		nguiTween = createTrans.gameObject.AddComponent<TweenScale>();
		invokeUI.nguiScaleButton
			= nguiTween;
		
		mSpr = createTrans.gameObject.GetComponent<UISprite>();
		mSpr.atlas
			= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		mSpr.spriteName
			= "CLOSE_BUTTON_01";
		mSpr.type
			= UISprite.Type.Simple;
		mSpr.depth
			= 9;
		mSpr.pivot
			= UIWidget.Pivot.Center;
		
		ManageScript.setLocalPositionXY(createTrans, 0.861f, -0.166f);
		ManageScript.setLocalScaleXY(createTrans, 0.088f, 0.058f);
	}

	/// <summary>
	/// Adds the bottom strip sprite and a label counting down to the weekly reset.
	/// </summary>
	private void makeInfo()
	{
		GameObject createObj = null;
		Transform createTrans = null;
		Transform TempTrans = null;
		
		UISprite mSpr = null;
		UILabel mLabel = null;

		string finalLang = string.Empty;
		
		createObj = NGUITools.AddChild( formMain.gameObject
			, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
		createTrans = createObj.transform;
		createTrans.name = string.Format("RankRewardTower Bottom");
		
		mSpr = createTrans.gameObject.GetComponent<UISprite>();
		mSpr.atlas
			= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		mSpr.spriteName
			= "pop_main_2_add_01";
		mSpr.type
			= UISprite.Type.Simple;
		mSpr.depth
			= 9;
		mSpr.pivot
			= UIWidget.Pivot.TopLeft;
		
		ManageScript.setLocalPositionXY(createTrans, 0.13f, -0.779f);
		ManageScript.setLocalScaleXY(createTrans, 0.739f, 0.0582f);
		
		createObj = NGUITools.AddChild( formMain.gameObject
			, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject);
		TempTrans = createObj.transform;
		TempTrans.name = "RankRewardTower Down Label";
		
		mLabel = TempTrans.GetComponent<UILabel>();
		mLabel.depth
			= 10;
		mLabel.pivot
			= UIWidget.Pivot.Center;
		
		// DayOfWeek runs Sunday=0 through Saturday=6, so the base value is 1 minus today's index.
		// Wednesday gives 1-3=-2, wrapped to 5, and Sunday gives 1.
		int remainDay = 1 - (int)System.DateTime.Now.DayOfWeek;
		if( 0 > remainDay )		remainDay += 7;
		else if( 0 == remainDay )
		{
			if( 4 <= System.DateTime.Now.Hour )
			{
				if( 4 < System.DateTime.Now.Hour || 15 <= System.DateTime.Now.Minute )
				{
					remainDay += 7;
				}
			}
		}
		// Language entry 6216 is used as a format string with remainDay as its one argument, then
		// passed back in as the label text.
		finalLang = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6216].getString(), remainDay);
		ManageScript.setLabelfromTable(6216, mLabel, finalLang);

		// When remainDay is still 0 the day text is overwritten by entry 9913 with a
		// remaining-hour count.
		if( 0 == remainDay )
		{
			// Only reached before 04:15, so the result is 4 minus the hour: 01:30 gives 3, and
			// 04:10 gives 0.
			int remainHour = 4 - System.DateTime.Now.Hour;

			finalLang = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9913].getString(), remainHour);
			ManageScript.setLabelfromTable(9913, mLabel, finalLang);
		}
		
		ManageScript.setLocalPositionXY(TempTrans, 0.497f, -0.81f);
		ManageScript.setLocalScaleXY(TempTrans, 0.64f, 0.021f);
	}
	
	/// <summary>
	/// Selects the left tab. It returns early while the tab sprite or list is unbuilt, and does
	/// nothing if the left tab is already selected, so repeated clicks keep the current scroll
	/// offset.
	/// </summary>
	public void OnLeft()
	{
		if( null == spriteLeft )		return;
		if( null == formHigher )		return;
		// Tab state is read from the sprite name alone, so any other code changing these sprite
		// names changes which tab counts as selected.
		if( false == spriteLeft.spriteName.Equals("button_06_3") )
		{
			spriteLeft.spriteName
				= "button_06_3";
			spriteRight.spriteName
				= "button_06_3_toggle";

			// The list is activated before its scroll view is reset, and the other list is hidden
			// only after that, so exactly one list is shown once this branch finishes.
			ManageScript.changeActiveRecursively(formHigher, true);
			
			UIScrollView mScroll = formHigher.GetComponent<UIScrollView>();
			mScroll.ResetPosition();
			
			ManageScript.changeActiveRecursively(formOwner, false);
		}
	}
	
	/// <summary>
	/// Mirror of OnLeft for the right tab: swaps the two sprites, shows formOwner at its top scroll
	/// position and hides formHigher.
	/// </summary>
	public void OnRight()
	{
		if( null == spriteRight )		return;
		if( null == formOwner )		return;
		if( false == spriteRight.spriteName.Equals("button_06_3") )
		{
			spriteRight.spriteName
				= "button_06_3";
			spriteLeft.spriteName
				= "button_06_3_toggle";

			// formOwner and all its items were built inactive in makeList; this recursive
			// activation is what first makes them visible.
			ManageScript.changeActiveRecursively(formOwner, true);
			
			UIScrollView mScroll = formOwner.GetComponent<UIScrollView>();
			mScroll.ResetPosition();
			
			ManageScript.changeActiveRecursively(formHigher, false);
		}
	}

	/// <summary>
	/// Builds the left and right tab buttons side by side at the same height and size, each with a
	/// child label; the left starts selected and the right unselected.
	/// </summary>
	private void makeButton()
	{
		GameObject createObj = null;
		Transform createTrans = null;
		Transform TempTrans = null;
		
		UISprite mSpr = null;
		UILabel mLabel = null;
		
		InvokeUI invokeUI = null;
		
		createObj = NGUITools.AddChild( formMain.gameObject
			, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
		createTrans = createObj.transform;
		createTrans.name = string.Format("RankRewardTower Left");
		createTrans.localPosition = new Vector3(0,0,-75);
		
		mSpr = createTrans.gameObject.GetComponent<UISprite>();
		mSpr.atlas
			= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		mSpr.spriteName
			= "button_06_3";
		mSpr.type
			= UISprite.Type.Simple;
		mSpr.depth
			= 9;
		mSpr.pivot
			= UIWidget.Pivot.Center;
		// Stored so OnLeft and OnRight can read and swap the tab state.
		spriteLeft
			= mSpr;
		
		invokeUI = createTrans.gameObject.AddComponent<InvokeUI>();
		invokeUI.scriptWithMethodToInvoke
			= this;
		// InvokeUI calls OnLeft by its string name.
		invokeUI.methodToInvoke
			= "OnLeft";
		invokeUI.nguiScaleButton
			= createTrans.gameObject.AddComponent<TweenScale>();
		
		ManageScript.setLocalPositionXY(createTrans, 0.359f, -0.279f);
		ManageScript.setLocalScaleXY(createTrans, 0.206f, 0.05f);
		
		createObj = NGUITools.AddChild( createTrans.gameObject
			, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject);
		TempTrans = createObj.transform;
		TempTrans.name = "RankRewardTower Left Label";
		
		mLabel = TempTrans.GetComponent<UILabel>();
		mLabel.depth
			= 10;
		mLabel.pivot
			= UIWidget.Pivot.Center;
		
		// The label text comes from language entry 6305. The three-argument helper places the
		// label relative to the button it is parented to.
		ManageScript.setLabelfromTable(6305, mLabel);
		ManageScript.setLocalPositionXY(TempTrans, createTrans, 0.0f, -0.0f);
		ManageScript.setLocalScaleXY(TempTrans, 0.206f, 0.05f);
		
		createObj = NGUITools.AddChild( formMain.gameObject
			, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
		createTrans = createObj.transform;
		createTrans.name = string.Format("RankRewardTower Right");
		createTrans.localPosition = new Vector3(0,0,-75);
		
		mSpr = createTrans.gameObject.GetComponent<UISprite>();
		mSpr.atlas
			= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		mSpr.spriteName
			= "button_06_3_toggle";
		mSpr.type
			= UISprite.Type.Simple;
		mSpr.depth
			= 9;
		mSpr.pivot
			= UIWidget.Pivot.Center;
		spriteRight
			= mSpr;
		
		invokeUI = createTrans.gameObject.AddComponent<InvokeUI>();
		invokeUI.scriptWithMethodToInvoke
			= this;
		// InvokeUI calls OnRight by its string name.
		invokeUI.methodToInvoke
			= "OnRight";
		invokeUI.nguiScaleButton
			= createTrans.gameObject.AddComponent<TweenScale>();
		
		ManageScript.setLocalPositionXY(createTrans, 0.638f, -0.279f);
		ManageScript.setLocalScaleXY(createTrans, 0.206f, 0.05f);
		
		createObj = NGUITools.AddChild( createTrans.gameObject
			, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject);
		TempTrans = createObj.transform;
		TempTrans.name = "RankRewardTower Right Label";
		
		mLabel = TempTrans.GetComponent<UILabel>();
		mLabel.depth
			= 10;
		mLabel.pivot
			= UIWidget.Pivot.Center;
		
		ManageScript.setLabelfromTable(6306, mLabel);
		ManageScript.setLocalPositionXY(TempTrans, createTrans, 0.0f, -0.0f);
		ManageScript.setLocalScaleXY(TempTrans, 0.206f, 0.05f);
	}
	
	/// <summary>
	/// Builds both lists with the same layout: a sized anchor object, a clipped vertical
	/// UIScrollView under it, and one row per rank entry. The left list uses m_dicTowerWeekRankInfo
	/// and the right uses m_dicTowerOccupyWeekRankInfo.
	/// </summary>
	private void makeList()
	{
		GameObject createObj = null;
		Transform createTrans = null;
		Transform TempTrans = null;
		Transform itemTrans = null;
		Transform scrollForm = null;
		
		UISprite mSpr = null;
		UILabel mLabel = null;

		UIScrollView mScroll = null;
		UIPanel mPanel = null;
		UIDragScrollView dragScroll = null;

		// Reused across iterations as the out target of the reward lookups.
		designData.stDesignReward rewardData
			= new designData.stDesignReward();

		string finalAtlasFolderName = string.Empty;
		string finalAtlasName = string.Empty;
		string finalAtlasSpriteName = string.Empty;
		string finalLang = string.Empty;
		int finalNum = 0;

		// The plain AddChild object with an empty UISprite sets the clip area's position and size;
		// the scroll panel is anchored to it below.
		createObj = NGUITools.AddChild( formMain.gameObject );
		createTrans = createObj.transform;
		createTrans.name = string.Format("RankRewardTower Higher ScrollView Size");
		createTrans.gameObject.AddComponent<UISprite>();
		
		ManageScript.setLocalPositionXY(createTrans, 0.5f, -0.5517f);
		ManageScript.setLocalScaleXY(createTrans, 0.738f, 0.465f);
		
		createObj = NGUITools.AddChild( createTrans.gameObject );
		scrollForm = createObj.transform;
		scrollForm.name = string.Format("RankRewardTower Higher ScrollView");
		formHigher
			= scrollForm;
		
		// add scroll bar
		mScroll = scrollForm.gameObject.AddComponent<UIScrollView>();
		mScroll.restrictWithinPanel
			= true;
		mScroll.disableDragIfFits
			= false;
		mScroll.contentPivot
			= UIWidget.Pivot.TopLeft;
		mScroll.movement
			= UIScrollView.Movement.Vertical;
		
		// Panel depth 17 draws the list above formMain's panel at 16. Soft clipping trims rows
		// outside the anchored area with a one-unit soft edge.
		mPanel = mScroll.panel;
		mPanel.depth
				= 17;
		mPanel.clipping
				= UIDrawCall.Clipping.SoftClip;
		mPanel.clipOffset
				= Vector2.zero;
		mPanel.clipSoftness
				= Vector2.one;
		
		// Anchors the clip rectangle to the sized object, so the scroll area follows its
		// placement.
		mPanel.SetAnchor(createTrans);

		// 탑 개인 랭킹에 대한 보상
		for( int i = 0; i < ManageScript.MyInformation.design.m_dicTowerWeekRankInfo.Count; i++ )
		{
			designData.stWeekRankInfo weekRankInfo = new designData.stWeekRankInfo();
			ManageScript.MyInformation.design.m_dicTowerWeekRankInfo.TryGetValue((short)(i+1), out weekRankInfo);
			ManageScript.MyInformation.design.m_dicDesignReward.TryGetValue((short)weekRankInfo.rewardId, out rewardData);
			
			// Atlas folder, atlas, sprite and item text are all derived from the reward type; the
			// amount shown is m_nSRewardCount.
			finalAtlasFolderName
				= ManageScript.getItemSpriteAtlasFolder(rewardData.m_tSRewardType);
			finalAtlasName
				= ManageScript.getItemSpriteAtlas(rewardData.m_tSRewardType);
			finalAtlasSpriteName
				= ManageScript.getItemSpriteName(rewardData.m_tSRewardType);
			finalLang
				= ManageScript.getItemString(rewardData.m_tSRewardType);
			finalNum = rewardData.m_nSRewardCount;		
			
			createObj = NGUITools.AddChild( scrollForm.gameObject
				, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
			itemTrans = createObj.transform;
			itemTrans.name = string.Format("RankRewardTower Item");
			
			mSpr = itemTrans.gameObject.GetComponent<UISprite>();
			mSpr.atlas
				= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			// Even and odd rows alternate between two slot backgrounds, so row 0 gets slot_01, row
			// 1 slot_02 and row 2 slot_01.
			if( 0 == i % 2 )
				mSpr.spriteName
					= "pop_main_2_slot_01";
			else
				mSpr.spriteName
					= "pop_main_2_slot_02";
			mSpr.type
				= UISprite.Type.Simple;
			mSpr.depth
				= 14;
			mSpr.pivot
				= UIWidget.Pivot.TopLeft;
			
			// Each row gets a drag forwarder and a collider, so dragging on a row scrolls the
			// list.
			dragScroll = itemTrans.gameObject.AddComponent<UIDragScrollView>();
			dragScroll.scrollView = mScroll;
			
			NGUITools.AddWidgetCollider( itemTrans.gameObject );
			
			// Rows are 0.0985 apart, so row 2 sits at -0.3192-0.197=-0.5162. As with the title,
			// the parent's local position is subtracted to move into the list's coordinates.
			ManageScript.setLocalPositionXY(itemTrans, 0.132f, -0.3192f-(i*0.0985f));
			itemTrans.localPosition -= scrollForm.parent.localPosition;
			ManageScript.setLocalScaleXY(itemTrans, 0.7375f, 0.1f );
			
			// 숫자 이미지
			createObj = NGUITools.AddChild( itemTrans.gameObject
				, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
			TempTrans = createObj.transform;
			TempTrans.name = string.Format("RankRewardTower RankIcon");
			
			mSpr = TempTrans.gameObject.GetComponent<UISprite>();
			mSpr.atlas
				= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image") as GameObject).GetComponent<UIAtlas>();
			// Only three rank icons exist: row 0 uses ranking_1, row 1 uses ranking_2 and every
			// later row reuses ranking_3.
			if( 0 == i )		mSpr.spriteName
				= "ranking_1";
			else if( 1 == i )	mSpr.spriteName
				= "ranking_2";
			else				mSpr.spriteName
				= "ranking_3";
			mSpr.type
				= UISprite.Type.Simple;
			mSpr.depth
				= 15;
			mSpr.pivot
				= UIWidget.Pivot.Center;
			
			ManageScript.setLocalPositionXY(TempTrans, itemTrans, 0.162f, -0.485f);
			ManageScript.setLocalScaleXY(TempTrans, itemTrans, 0.183f, 0.887f);

			// 랭킹 레이블
			createObj = NGUITools.AddChild( itemTrans.gameObject
				, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject);
			TempTrans = createObj.transform;
			TempTrans.name = string.Format("RankRewardTower RankLabel");

			mLabel = TempTrans.GetComponent<UILabel>();
			mLabel.depth
				= 16;
			mLabel.pivot
				= UIWidget.Pivot.Bottom;
			
			// Each row's rank label uses language entry 9800 plus the row index, so row 2 reads
			// entry 9802.
			ManageScript.setLabelfromTable(9800 + i, mLabel);
			ManageScript.setLocalPositionXY(TempTrans, itemTrans, 0.162f, -0.87f);
			ManageScript.setLocalScaleXY(TempTrans, itemTrans, 0.3f, 0.392f);

			// 보상 이름 레이블
			createObj = NGUITools.AddChild( itemTrans.gameObject
				, ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject);
			TempTrans = createObj.transform;
			TempTrans.name = string.Format("RankRewardTower RewardName");
			
			mLabel = TempTrans.GetComponent<UILabel>();
			mLabel.depth
				= 15;
			mLabel.pivot
				= UIWidget.Pivot.Center;
			
			// Entry 9719 is a format string given the item text and the count as its two
			// arguments.
			ManageScript.setLabelfromTable(9719,
			                               mLabel,
			                               string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9719].getString(),
			                               finalLang, finalNum));
			ManageScript.setLocalPositionXY(TempTrans, itemTrans, 0.542f, -0.495f);
			ManageScript.setLocalScaleXY(TempTrans, itemTrans, 0.448f, 0.306f);

			// 보상 이미지
			createObj = NGUITools.AddChild( itemTrans.gameObject
				, ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
			TempTrans = createObj.transform;
			TempTrans.name = string.Format("RankRewardTower RewardIcon");
			
			mSpr = TempTrans.gameObject.GetComponent<UISprite>();
			// The reward's own atlas is loaded only when both its folder and name are non-empty;
			// otherwise the default UI atlas is used, while the sprite name still comes from the
			// reward.
			if( false == string.IsNullOrEmpty(finalAtlasFolderName) && false == string.IsNullOrEmpty(finalAtlasName) )
			{
				mSpr.atlas
					= (AssetBundleManager.Instance.GetAssetBundle(finalAtlasFolderName, finalAtlasName) as GameObject).GetComponent<UIAtlas>();
			}
			else
			{
				mSpr.atlas
					= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			}
			mSpr.spriteName
				= finalAtlasSpriteName;
			mSpr.type
				= UISprite.Type.Simple;
			mSpr.depth
				= 15;
			mSpr.pivot
				= UIWidget.Pivot.Center;
			
			ManageScript.setLocalPositionXY(TempTrans, itemTrans, 0.853f, -0.505f);
			ManageScript.setLocalScaleXY(TempTrans, itemTrans, 0.183f, 0.887f);
		}

		// 탑이 받을 수 있는 보상 리스트
		createObj = NGUITools.AddChild( formMain.gameObject );
		createTrans = createObj.transform;
		createTrans.name = string.Format("RankRewardTower Owner ScrollView Size");
		createTrans.gameObject.AddComponent<UISprite>();
		
		ManageScript.setLocalPositionXY(createTrans, 0.5f, -0.5517f);
		ManageScript.setLocalScaleXY(createTrans, 0.738f, 0.465f);
		
		createObj = NGUITools.AddChild( createTrans.gameObject );
		scrollForm = createObj.transform;
		scrollForm.name = string.Format("RankRewardTower Owner ScrollView");
		formOwner
			= scrollForm;
		
		// add scroll bar
		mScroll = scrollForm.gameObject.AddComponent<UIScrollView>();
		mScroll.restrictWithinPanel
			= true;
		mScroll.disableDragIfFits
			= false;
		mScroll.contentPivot
			= UIWidget.Pivot.TopLeft;
		mScroll.movement
			= UIScrollView.Movement.Vertical;
		
		mPanel = mScroll.panel;
		mPanel.depth
			= 17;
		mPanel.clipping
			= UIDrawCall.Clipping.SoftClip;
		mPanel.clipOffset
			= Vector2.zero;
		mPanel.clipSoftness
			= Vector2.one;
		
		mPanel.SetAnchor(createTrans);
		
		// Same row layout as the left list, but each created object is deactivated right after it
		// is set up, and the rank label uses a centre pivot, a different size and language entries
		// 9901 plus the row index.
		for( int i = 0; i < ManageScript.MyInformation.design.m_dicTowerOccupyWeekRankInfo.Count; i++ )
		{
			designData.stWeekRankInfo weekRankInfo = new designData.stWeekRankInfo();
			ManageScript.MyInformation.design.m_dicTowerOccupyWeekRankInfo.TryGetValue((short)(i+1), out weekRankInfo);
			ManageScript.MyInformation.design.m_dicDesignReward.TryGetValue((short)weekRankInfo.rewardId, out rewardData);
			
			finalAtlasFolderName
				= ManageScript.getItemSpriteAtlasFolder(rewardData.m_tSRewardType);
			finalAtlasName
				= ManageScript.getItemSpriteAtlas(rewardData.m_tSRewardType);
			finalAtlasSpriteName
				= ManageScript.getItemSpriteName(rewardData.m_tSRewardType);
			finalLang
				= ManageScript.getItemString(rewardData.m_tSRewardType);
			finalNum = rewardData.m_nSRewardCount;
			
			createObj = NGUITools.AddChild( scrollForm.gameObject
			                               , ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
			itemTrans = createObj.transform;
			itemTrans.name = string.Format("RankRewardTower Item");
			
			mSpr = itemTrans.gameObject.GetComponent<UISprite>();
			mSpr.atlas
				= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			if( 0 == i % 2 )
				mSpr.spriteName
					= "pop_main_2_slot_01";
			else
				mSpr.spriteName
					= "pop_main_2_slot_02";
			mSpr.type
				= UISprite.Type.Simple;
			mSpr.depth
				= 14;
			mSpr.pivot
				= UIWidget.Pivot.TopLeft;
			
			dragScroll = itemTrans.gameObject.AddComponent<UIDragScrollView>();
			dragScroll.scrollView = mScroll;
			
			NGUITools.AddWidgetCollider( itemTrans.gameObject );
			
			ManageScript.setLocalPositionXY(itemTrans, 0.132f, -0.3192f-(i*0.0985f));
			itemTrans.localPosition -= scrollForm.parent.localPosition;
			ManageScript.setLocalScaleXY(itemTrans, 0.7375f, 0.1f );

			// Deactivates the row itself. OnRight later reactivates it through
			// changeActiveRecursively on formOwner.
			createObj.SetActive(false);
			
			// 숫자 이미지
			createObj = NGUITools.AddChild( itemTrans.gameObject
			                               , ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
			TempTrans = createObj.transform;
			TempTrans.name = string.Format("RankRewardTower RankIcon");
			
			mSpr = TempTrans.gameObject.GetComponent<UISprite>();
			mSpr.atlas
				= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image") as GameObject).GetComponent<UIAtlas>();
			if( 0 == i )		mSpr.spriteName
				= "ranking_1";
			else if( 1 == i )	mSpr.spriteName
				= "ranking_2";
			else				mSpr.spriteName
				= "ranking_3";
			mSpr.type
				= UISprite.Type.Simple;
			mSpr.depth
				= 15;
			mSpr.pivot
				= UIWidget.Pivot.Center;
			
			ManageScript.setLocalPositionXY(TempTrans, itemTrans, 0.162f, -0.485f);
			ManageScript.setLocalScaleXY(TempTrans, itemTrans, 0.183f, 0.887f);
			
			createObj.SetActive(false);

			// 랭킹 레이블
			createObj = NGUITools.AddChild( itemTrans.gameObject
			                               , ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject);
			TempTrans = createObj.transform;
			TempTrans.name = string.Format("RankRewardTower RankLabel");
			
			mLabel = TempTrans.GetComponent<UILabel>();
			mLabel.depth
				= 16;
			mLabel.pivot
				= UIWidget.Pivot.Center;
			
			ManageScript.setLabelfromTable(9901 + i, mLabel);
			ManageScript.setLocalPositionXY(TempTrans, itemTrans, 0.162f, -0.763f);
			ManageScript.setLocalScaleXY(TempTrans, itemTrans, 0.241f, 0.196f);
			
			createObj.SetActive(false);
			
			// 보상 이름 레이블
			createObj = NGUITools.AddChild( itemTrans.gameObject
			                               , ManageScene.m_Instance.m_PrefabNGUILabelOnly.gameObject);
			TempTrans = createObj.transform;
			TempTrans.name = string.Format("RankRewardTower RewardName");
			
			mLabel = TempTrans.GetComponent<UILabel>();
			mLabel.depth
				= 15;
			mLabel.pivot
				= UIWidget.Pivot.Center;
			
			ManageScript.setLabelfromTable(9719,
			                               mLabel,
			                               string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9719].getString(),
			                               finalLang, finalNum));
			ManageScript.setLocalPositionXY(TempTrans, itemTrans, 0.542f, -0.495f);
			ManageScript.setLocalScaleXY(TempTrans, itemTrans, 0.448f, 0.306f);
			
			createObj.SetActive(false);
			
			// 보상 이미지
			createObj = NGUITools.AddChild( itemTrans.gameObject
			                               , ManageScene.m_Instance.m_PrefabNGUISpriteOnly.gameObject);
			TempTrans = createObj.transform;
			TempTrans.name = string.Format("RankRewardTower RewardIcon");
			
			mSpr = TempTrans.gameObject.GetComponent<UISprite>();
			if( false == string.IsNullOrEmpty(finalAtlasFolderName) && false == string.IsNullOrEmpty(finalAtlasName) )
			{
				mSpr.atlas
					= (AssetBundleManager.Instance.GetAssetBundle(finalAtlasFolderName, finalAtlasName) as GameObject).GetComponent<UIAtlas>();
			}
			else
			{
				mSpr.atlas
					= (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
			}
			mSpr.spriteName
				= finalAtlasSpriteName;
			mSpr.type
				= UISprite.Type.Simple;
			mSpr.depth
				= 15;
			mSpr.pivot
				= UIWidget.Pivot.Center;
			
			ManageScript.setLocalPositionXY(TempTrans, itemTrans, 0.853f, -0.505f);
			ManageScript.setLocalScaleXY(TempTrans, itemTrans, 0.183f, 0.887f);
			
			createObj.SetActive(false);
		}
		
		// The whole right list starts hidden, matching the left tab being selected at build time.
		scrollForm.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Nested UIWrapContent subclass whose UpdateItem override does nothing, so any item passed to
	/// it is left as it is.
	/// </summary>
	public class MyUIWrapContent : UIWrapContent
	{
		protected override void UpdateItem(Transform item, int index)
		{
		}
	}
}
