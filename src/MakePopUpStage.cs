/*
 * Builds, animates and tears down the pre-game stage window: a frame with the stage title, a
 * puzzle-piece progress grid or the finished picture, two quick-use item toggles with counts, and
 * start and close buttons. PopUp drives makeStage, which destroys the old window and rebuilds it,
 * calling AddMainFrame first because the other builders parent into its frame and read the layout
 * offsets it sets. Buttons are wired to this component through InvokeUI with handler names given
 * as strings, so renaming a handler means updating those strings too. Item choices live in the
 * isUseItemSlot flags and the slot tints until OnStageStart sends them to the server with the
 * chosen fixed puzzle. A pending puzzle-clear flag diverts PopUp into PuzzleClearSFX.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


    /// <summary>
    /// One instance keeps references to every widget it builds so that later calls can reuse,
    /// toggle or destroy them. initialize must run before PopUp, because every builder clones the
    /// prefabs it stores.
    /// </summary>
    public	class MakePopUpStage : MonoBehaviour {

        /// <summary>
        /// Kinds of window a caller may request. PopUp acts only on stage and ignores the rest.
        /// popUpSize comes after none and the six real kinds, so its value is 7.
        /// </summary>
        public enum ePopUpType
		{
            none = 0,
            invitation,
            storage,
            itemshop,
            stage,
            singleReward,
            multiReward,
            popUpSize,
        }
        /// <summary>
        /// Shop entry most recently picked by OnLineClear or OnBoost. OnOKBuyItemTry reads it when
        /// the purchase popup's OK is pressed. Because it is static, every instance shares it and
        /// it keeps its value from one window to the next.
        /// </summary>
        public static designData.stDesignShop selectItem = new designData.stDesignShop();


        /// <summary>
        /// Opaque and transparent end points, with one-second durations, for the crossfade that
        /// OnChangeView runs between the progress grid and the finished picture.
        /// </summary>
        private const float openClearAlphaValue = 1.0f;

        private const float closeClearAlphaValue = 0.0f;

        private const float openClearDuration = 1.0f;

        private const float closeClearDuration = 1.0f;

        void Awake()
        {
            //---------------------------------------
            // 다른 씬으로 전환시 사라지지 않는다.
            //---------------------------------------
            DontDestroyOnLoad(this);
        }

        void OnEnable()
        {
        }

        void OnDisable()
        {
        }

		// initialize
        bool bInitializeFlag = false;
        /// <summary>
        /// Stores the sprite prefab and the label prefab that every builder clones with
        /// Transform.Instantiate, and sets the flag PopUp checks. Until this runs, PopUp returns
        /// before building anything.
        /// </summary>
        public void initialize(Transform ParentObj, Transform PrefabNGUIObj, Transform PrefabNGUILabelObj)
        {
            prefabNGUIObject = PrefabNGUIObj;
			bInitializeFlag = true;
            prefabNUGILabelObject = PrefabNGUILabelObj;
        }

        /// <summary>
        /// Label prefab cloned for every UILabel. prefabNGUIObject below is the sprite prefab
        /// cloned for every sprite widget, button and panel root.
        /// </summary>
        Transform prefabNUGILabelObject;
        Transform prefabNGUIObject;
        /// <summary>
        /// Entry point. DeleteSingleData is called before the initialization check, so it runs even
        /// when nothing is built. Only the stage type builds a window. The puzzle-clear flag is
        /// checked afterwards whatever type was asked for.
        /// </summary>
        public void PopUp(bool bShow, ePopUpType eType)
        {
            ManageScript.MyInformation.DeleteSingleData();
            
			if( bInitializeFlag == false )
			{
				return;
			}

            switch (eType)
            {
                case ePopUpType.stage: {
                    makeStage(bShow);
                } break;
            }

            // PuzzleClearSFX must run after makeStage because it hides the window just built and
            // takes over its progress grid. It also resets isPuzzleClear, so the effect plays once
            // per flag. Otherwise nGroup goes back to 0, so it holds the stage's puzzle group only
            // while a window is being built or celebrated.
            if (ManageScript.MyInformation.isPuzzleClear == true)
            {
                PuzzleClearSFX();
            }
            else
            {
                nGroup = 0;
            }
        }

        

        /// <summary>
        /// Root of the window. makeStage destroys and recreates it, so the cached child references
        /// below have to be reset along with it.
        /// </summary>
        Transform stageObj;
        /// <summary>
        /// Title and piece-count labels created by AddMainFrame and refreshed every time the window
        /// is built.
        /// </summary>
        UILabel current_stage_label;
        UILabel current_puzzle_count_label;
        /// <summary>
        /// Cached buttons. AddQuitButton and AddSingleStart build theirs only while the field is
        /// null.
        /// </summary>
        Transform quit_form;
        Transform start_form;

        Transform changeView_form;
        /// <summary>
        /// Holds the quick-shop panel. AddQuickShop builds the whole shop, including the slot tints
        /// and count labels, only while this is null.
        /// </summary>
        Transform rank_form;
        UILabel rank_change_label;

        /// <summary>
        /// True when every cell of the stage's puzzle group has been cleared. AddStageClear sets
        /// it, and AddChangeView reads it to show or hide the view-switch button.
        /// </summary>
        bool isGroupClear = false;
        /// <summary>
        /// Records which view is showing: true for the finished picture, false for the piece grid.
        /// OnChangeView flips it each time it starts a crossfade.
        /// </summary>
        bool isClearImage = false;
        /// <summary>
        /// Puzzle group of the current stage, set in AddStageClear. PuzzleClearSFX and the finished
        /// picture use it to choose the character texture.
        /// </summary>
        public int nGroup = 0;
        /// <summary>
        /// Root of the piece grid, parented to the window, or to the clear effect after
        /// PuzzleClearSFX runs.
        /// </summary>
        public Transform formParentStageClear = null;
        /// <summary>
        /// Root of the finished-picture view, built only when the whole group is cleared.
        /// </summary>
        public Transform formParentStageClearImage = null;
        /// <summary>
        /// The tint of each item-slot background also serves as its selection state. Gray means not
        /// chosen and white means chosen, and OnLineClear and OnBoost test it through the tween's
        /// from colour.
        /// </summary>
        public TweenColor colorItemSlot4Back;
        /// <summary>
        /// The count forms hold bare-integer labels that the toggle handlers parse and rewrite.
        /// AddQuickShop fills these fields.
        /// </summary>
        public Transform item_slot4_form;
        public Transform item_slot4_count_form;
        public TweenColor colorItemSlot5Back;
        public Transform item_slot5_form;
        public Transform item_slot5_count_form;
        public TweenColor colorItemSlot6Back;
        public Transform item_slot6_form;
        public Transform item_slot6_count_form;

        /// <summary>
        /// Item choices sent by OnStageStart. makeStage resets all three to false when it shows the
        /// window.
        /// </summary>
        bool isUseItemSlot4 = false;
        bool isUseItemSlot5 = false;
        bool isUseItemSlot6 = false;

        /// <summary>
        /// Layout offsets that most y positions subtract. AddMainFrame sets them before any other
        /// builder reads them.
        /// </summary>
        float fRelativeSizeY = 0.0f;
        float fCenterCorrectPosition = 0.0f;

        /// <summary>
        /// Extra grid offsets that AddStageClear sets, first for the finished picture and then for
        /// the piece grid. The second setting is the one the pieces use.
        /// </summary>
        float fCenterCorrectXPosition2 = 0.0f;
        float fCenterCorrectYPosition2 = 0.0f;

        /// <summary>
        /// Dim layer drawn behind the window on its own lower panel. It is a sibling of the window
        /// root rather than a child.
        /// </summary>
        Transform formBackground;

        /// <summary>
        /// Rebuilds the stage window and, when bShow is true, resets the item choices and starts
        /// the opening animation. Calling it again replaces the previous window rather than
        /// stacking a second one.
        /// </summary>
        void makeStage(bool bShow)
        {
            // Destroying the root takes all its children with it. The cached child references are
            // nulled so that the builders, which create widgets only while their field is null,
            // make fresh ones.
            if (null != stageObj)
            {
                UnityEngine.GameObject.Destroy(stageObj.gameObject);
                stageObj = null;

                quit_form = null;
                rank_form = null;
                start_form = null;

                changeView_form = null;

            }

            // The dim background is not under stageObj, so it has to be destroyed separately, or
            // each rebuild would leave another one behind.
            if (null != formBackground)
            {
                UnityEngine.GameObject.Destroy(formBackground.gameObject);
                formBackground = null;
            }


            MyDebug.Log("makeStagePopUp()");

            bool bCorrectionAlignAnchors = false;
            if (null != stageObj)
            {
                bCorrectionAlignAnchors = true;
            }
            // AddMainFrame must come first. The other builders parent into the frame it returns
            // and read fRelativeSizeY and fCenterCorrectPosition, which it sets.
            stageObj = AddMainFrame();

            AddQuitButton(stageObj);

			// AddStageClear runs before AddChangeView because AddChangeView reads the isGroupClear
			// flag it computes. AddQuickShop must run before the bShow block below, which uses the
			// slot tints and count labels it stores.
			AddStageClear( stageObj );
            AddQuickShop(stageObj);
			AddSingleStart( stageObj );

            AddChangeView(stageObj);

			if( bShow == true )
			{
				stageObj.gameObject.SetActive(true);
                formBackground.gameObject.SetActive(true);

                UILabel item_slot_count_form = null;


                // Each slot starts unselected: the flag is false, the tint is gray, and the count
                // label is rewritten as a bare integer from the player's stock. This replaces the
                // formatted text the shop gave it and is what OnLineClear and OnBoost later parse.
                isUseItemSlot4 = false;
                {
                    if (null != colorItemSlot4Back)
                    {
                        colorItemSlot4Back.from = colorItemSlot4Back.to = Color.gray;
                        colorItemSlot4Back.enabled = true;
                    }

                    if (null != item_slot4_count_form)
                    {
                        item_slot_count_form = item_slot4_count_form.gameObject.GetComponent<UILabel>();
                        if (null != item_slot_count_form)
                        {
                            item_slot_count_form.text = ManageScript.MyInformation.itemSlot4.ToString();
                        }
                    }
                }


                isUseItemSlot5 = false;
                {
                    if (null != colorItemSlot5Back)
                    {
                        colorItemSlot5Back.from = colorItemSlot5Back.to = Color.gray;
                        colorItemSlot5Back.enabled = true;
                    }

                    if (null != item_slot5_count_form)
                    {
                        item_slot_count_form = item_slot5_count_form.gameObject.GetComponent<UILabel>();
                        if (null != item_slot_count_form)
                        {
                            item_slot_count_form.text = ManageScript.MyInformation.itemSlot5.ToString();
                        }
                    }
                }

                isUseItemSlot6 = false;
                {
                    if (null != colorItemSlot6Back)
                    {
                        colorItemSlot6Back.from = colorItemSlot6Back.to = Color.gray;
                        colorItemSlot6Back.enabled = true;
                    }

                    if (null != item_slot6_count_form)
                    {
                        item_slot_count_form = item_slot6_count_form.gameObject.GetComponent<UILabel>();
                        if (null != item_slot_count_form)
                        {
                            item_slot_count_form.text = ManageScript.MyInformation.itemSlot6.ToString();
                        }
                    }
                }


                // The title is rebuilt from language entry 6078 followed by the current stage
                // number, the same text AddMainFrame already wrote.
                ManageScript.setLabelfromTable(6078, current_stage_label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6078].getString() + " " + ManageScript.MyInformation.currentStage));

                if (false == bCorrectionAlignAnchors)
                {
                    ManageScript.poppScreenCorrect(stageObj);
                }

                // A normal opening starts almost zero-scaled and fully transparent, so the tweens
                // below grow and fade the window in. With a pending clear this setup is skipped,
                // because PuzzleClearSFX hides the window at once.
                if (false == ManageScript.MyInformation.isPuzzleClear)
                {
                    stageObj.transform.localScale = new Vector3(0.00001f, 0.00001f, 0.00001f);
                    stageObj.gameObject.GetComponent<UISprite>().alpha = 0.0f;

                    formBackground.gameObject.GetComponent<UISprite>().alpha = 0.0f;
                }

                TweenScale ts = null;
                TweenAlpha ta = null;

                // Any tween left from an earlier opening is destroyed and a new one is added.
                // OnQuit later fetches these components with GetComponent and runs them in
                // reverse, so they must be the ones configured here.
                ts = stageObj.gameObject.GetComponent<TweenScale>();
                if (null != ts)
                {
                    Destroy(ts);
                }
                ts = stageObj.gameObject.AddComponent<TweenScale>();
                ts.from = ManageScript.PopUpCloseScale;
                ts.to = ManageScript.PopUpOpenScale;
                ts.duration = ManageScript.PopUpOpenScaleDuration;
                ts.animationCurve = ManageScript.PopUpOpenScaleCurve;
                ts.style = UITweener.Style.Once;

				// With bCorrectionAlignAnchors false, each opening tween waits
				// PopUpOpenFirstDelay; the other branch starts it at once.
				if( false == bCorrectionAlignAnchors )
				{
                	ts.delay = ManageScript.PopUpOpenFirstDelay;
				}
				else
				{
					ts.delay = 0.0f;
				}




                ta = stageObj.gameObject.GetComponent<TweenAlpha>();
                if (null != ta)
                {
                    Destroy(ta);
                }
                ta = stageObj.gameObject.AddComponent<TweenAlpha>();
                // The window alpha runs from 1 to PopUpOpenAlpha. OnQuit runs the same pair
                // backwards to close.
                ta.from = 1.0f;
                ta.to = ManageScript.PopUpOpenAlpha;
                ta.duration = ManageScript.PopUpOpenAlphaDuration;
                ta.animationCurve = ManageScript.PopUpOpenAlphaCurve;
                ta.style = UITweener.Style.Once;
                ta.delay = ManageScript.PopUpOpenFirstDelay;



				if( false == bCorrectionAlignAnchors )
				{
                	ta.delay = ManageScript.PopUpOpenFirstDelay;
				}
				else
				{
					ta.delay = 0.0f;
				}


                // This replaces the fixed 0.7 alpha tween that AddMainFrame put on the background
                // with an animated fade from PopUpCloseBackAlpha to PopUpOpenBackAlpha.
                ta = formBackground.gameObject.GetComponent<TweenAlpha>();
                if (null != ta)
                {
                    Destroy(ta);
                }
                ta = formBackground.gameObject.AddComponent<TweenAlpha>();
                ta.from = ManageScript.PopUpCloseBackAlpha;
                ta.to = ManageScript.PopUpOpenBackAlpha;
                ta.duration = ManageScript.PopUpOpenBackAlphaDuration;
                ta.animationCurve = ManageScript.PopUpOpenBackAlphaCurve;
                ta.style = UITweener.Style.Once;
                ta.delay = ManageScript.PopUpOpenFirstDelay;


				if( false == bCorrectionAlignAnchors )
				{
                	ta.delay = ManageScript.PopUpOpenFirstDelay;
				}
				else
				{
					ta.delay = 0.0f;
				}


            }
        }
		/// <summary>
		/// Builds the start button, whose press calls OnStageStartBefore, and a stamina row showing
		/// the stage's normal-difficulty stamina cost. Everything is built only while start_form is
		/// null.
		/// </summary>
		void AddSingleStart( Transform mainform )
		{
            Transform form;
            UISprite ui_sprite;
            UILabel ui_label;
            InvokeUI button_invoke;
            TweenScale tweenScale;

			if( null == start_form )
			{
                start_form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                start_form.name = "Start";
                start_form.parent = mainform;
                start_form.localPosition = new Vector3(0.0f, 0.0f, -40.0f);



                button_invoke = start_form.gameObject.AddComponent<InvokeUI>();
                button_invoke.scriptWithMethodToInvoke = this;
                button_invoke.methodToInvoke = "OnStageStartBefore";

                tweenScale = start_form.gameObject.AddComponent<TweenScale>();
                button_invoke.nguiScaleButton = tweenScale;




                ui_sprite = start_form.gameObject.GetComponent<UISprite>();
                ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                ui_sprite.spriteName = "button_02";
                ui_sprite.type = UISprite.Type.Simple;
                ui_sprite.depth = 16;
                ui_sprite.pivot = UIWidget.Pivot.Center;

                // With the fixed offsets AddMainFrame sets (fRelativeSizeY 0 and
                // fCenterCorrectPosition 0.110000014), the y value works out to about -0.664 -
                // 0.11 - 0.02 = -0.794.
                ManageScript.setLocalPositionXY(start_form, 0.5f, -0.664f + fRelativeSizeY - (fRelativeSizeY / 2) - fCenterCorrectPosition - 0.02f);
                // The height is scaled by targetResolution_Height / MyScreen.height times
                // MyScreen.width / targetResolution_Width, so it adapts to how the screen's shape
                // differs from the target resolution.
                ManageScript.setLocalScaleXY(start_form, 0.363f, 0.077f * ManageScript.targetResolution_Height / MyScreen.height * (MyScreen.width / ManageScript.targetResolution_Width));

                form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
                form.name = string.Format("Start Label");
                form.parent = start_form;
                ui_label = form.GetComponent<UILabel>();
                ui_label.depth = 17;
                ui_label.pivot = UIWidget.Pivot.Center;
                ManageScript.setLabelfromTable(6080, ui_label);

                ManageScript.setLocalPositionXY(form, start_form, 0.0f, 0.0f);
                ManageScript.setLocalScaleXY(form, start_form, 1.0f, 1.0f);
				
				designData.stDesignMainStage sDesignMainStage = null;
				// The stamina row appears only when the current stage has a design entry. Without
				// one, the start button is shown with no cost information.
				if( true == ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey(ManageScript.MyInformation.currentStageinTable ) )
				{
					if( true == ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(ManageScript.MyInformation.currentStageinTable, out sDesignMainStage ) )
					{
		                form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		                form.name = "Stamina Information Left Label";
		                form.parent = mainform;
		                ui_label = form.GetComponent<UILabel>();
		                ui_label.depth = 16;
		                ui_label.pivot = UIWidget.Pivot.Center;
		                ManageScript.setLabelfromTable(6871, ui_label);
		                // The left label, the icon and the right label share one y value, -0.664 -
		                // 0.11 + 0.048 ≈ -0.726, at x values of 0.4, 0.65 and 0.75, forming a
		                // single row above the start button.
		                ManageScript.setLocalPositionXY(form, 0.4f, -0.664f + fRelativeSizeY - (fRelativeSizeY / 2) - fCenterCorrectPosition + 0.048f);
		                ManageScript.setLocalScaleXY(form, 0.5f, 0.106f);


						
		                form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
		                form.name = "Stamina Information Icon";
		                form.parent = mainform;
		                form.localPosition = new Vector3(0.0f, 0.0f, -40.0f);
		                ui_sprite = form.gameObject.GetComponent<UISprite>();
		                ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		                ui_sprite.spriteName = "ap_icon";
		                ui_sprite.type = UISprite.Type.Simple;
		                ui_sprite.depth = 16;
		                ui_sprite.pivot = UIWidget.Pivot.Center;
						ManageScript.setLocalPositionXY(form, 0.7f - 0.05f, -0.664f + fRelativeSizeY - (fRelativeSizeY / 2) - fCenterCorrectPosition + 0.048f);
		                // Multiplying by width over height keeps the icon square. For example,
		                // with a 720 by 1280 target the height becomes 0.138 × 0.5625 ≈ 0.0776.
		                ManageScript.setLocalScaleXY(form, 0.138f, 0.138f /ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );




		                form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
		                form.name = "Stamina Information Right Label";
		                form.parent = mainform;
		                ui_label = form.GetComponent<UILabel>();
		                ui_label.depth = 16;
		                ui_label.pivot = UIWidget.Pivot.Center;
		                // Entry 6872 is used as a format string, with the normal-difficulty
		                // m_nStamina filling its placeholder.
		                ManageScript.setLabelfromTable(6872, ui_label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6872].getString(), sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_nStamina) );
		                ManageScript.setLocalPositionXY(form, 0.75f, -0.664f + fRelativeSizeY - (fRelativeSizeY / 2) - fCenterCorrectPosition + 0.048f);
		                ManageScript.setLocalScaleXY(form, 0.1f,   0.06f);
		             }
	             }
            }
		}
		
		
		/// <summary>
		/// Builds the swipe button once, wired to OnChangeView. Its visibility is recomputed on
		/// every call from isGroupClear, so it appears only when the finished picture exists to
		/// switch to.
		/// </summary>
		void AddChangeView( Transform mainform )
		{
            UISprite ui_sprite;
            InvokeUI button_invoke;
            TweenScale tweenScale;

			if( null == changeView_form )
			{
                changeView_form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                changeView_form.name = "ButtonchangeView";
                changeView_form.parent = mainform;
                changeView_form.localPosition = new Vector3(0.0f, 0.0f, -40.0f);

                button_invoke = changeView_form.gameObject.AddComponent<InvokeUI>();
                button_invoke.scriptWithMethodToInvoke = this;
                button_invoke.methodToInvoke = "OnChangeView";

                tweenScale = changeView_form.gameObject.AddComponent<TweenScale>();
                button_invoke.nguiScaleButton = tweenScale;


                ui_sprite = changeView_form.gameObject.GetComponent<UISprite>();
                ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                ui_sprite.spriteName = "image_swipe_icon";
                ui_sprite.type = UISprite.Type.Simple;
                ui_sprite.depth = 22;
                ui_sprite.pivot = UIWidget.Pivot.Center;

                // With the fixed offsets, the y value is -0.6 - 0.11 + 0.05 ≈ -0.66, which places
                // the button near the lower right of the window.
                ManageScript.setLocalPositionXY(changeView_form, 0.78f, -0.6f + fRelativeSizeY - (fRelativeSizeY / 2) - fCenterCorrectPosition + 0.05f);
                ManageScript.setLocalScaleXY(changeView_form, 0.131f, 0.131f /ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );


            }



            if (true == isGroupClear)
			{
                changeView_form.gameObject.SetActive(true);
            }
			else
			{
                changeView_form.gameObject.SetActive(false);
            }
        }

		/// <summary>
		/// Replaces the stage window with the puzzle-clear celebration. It hides the window, moves
		/// the piece grid into a first effect object, creates a second effect, and swaps that
		/// effect's "stage_sprite" for the group's character picture.
		/// </summary>
		void PuzzleClearSFX()
        {
			UIPanel panel = null;

            // OnQuit runs while isPuzzleClear is still true, so it hides the window at once
            // through endScale instead of animating it. The flag is cleared only further down.
            OnQuit();

            // Sprites whose names begin with "Clear Puzzle item : " stay enabled: the group
            // picture and the hide-panel masks over unsolved cells. All other sprites under the
            // grid are disabled, including its background (GetComponentsInChildren includes the
            // root) and the "item 2" sprites.
            UISprite[] asd = formParentStageClear.gameObject.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in asd)
            {
                if (false == sprite.transform.name.StartsWith("Clear Puzzle item : "))
                {
                    sprite.enabled = false;
                }
            }

            // Every UITexture under the grid is disabled, which includes the sliced "item 2"
            // textures over unsolved cells.
            UITexture[] texture = formParentStageClear.gameObject.GetComponentsInChildren<UITexture>();
            foreach (UITexture ui_texture in texture)
            {
                ui_texture.enabled = false;
            }


            Transform form;

            // particle trans 
            form = (Transform)Transform.Instantiate((UnityEngine.Object)ManageScene.m_Instance.m_PrefabSFX_PuzzleClear, Vector3.zero, Quaternion.identity);
            form.name = string.Format("Puzzle Clear SFX");
            form.parent = ManageScene.m_Instance.m_ParentObject.transform;

            // After this reparenting the grid follows the effect and is no longer a child of the
            // window root. This is why AddStageClear destroys it explicitly on the next rebuild.
            formParentStageClear.parent = form;

            UISprite uiSprite = formParentStageClear.GetComponent<UISprite>();
            if (null != uiSprite)
            {
                uiSprite.enabled = false;
            }

            // The effect gets its own panel at depth 20, above the window panel (15) and its
            // background (14).
            panel = form.gameObject.AddComponent<UIPanel>();
            panel.depth = 20;

            UIStretch i_stretch = form.gameObject.GetComponent<UIStretch>();
            // The stretch height is 0.73 × width / height + 0.04. For example, with a 720 by 1280
            // target it is 0.73 × 0.5625 + 0.04 = 0.450625. The prefab must already carry a
            // UIStretch, because GetComponent's result is used without a null check.
            Vector2 stretch_datum = new Vector2(0.73f, ((0.73f + 0.04f * ManageScript.targetResolution_Height / ManageScript.targetResolution_Width) / ManageScript.targetResolution_Height) * ManageScript.targetResolution_Width);
            i_stretch.relativeSize = new Vector2(stretch_datum.x, stretch_datum.y);

            form.gameObject.AddComponent<ManageSFXPuzzleClear>();
            



            // Switching the effect parent's panel to an explicit render queue starting at 3001
            // fixes where its geometry sorts against other queued renderers.
            panel = ManageScene.m_Instance.m_ParentObject_SFX.transform.GetComponent<UIPanel>();
            if (null != panel)
            {
                panel.renderQueue = UIPanel.RenderQueue.Explicit;
                panel.startingRenderQueue = 3001;
            }



            // The second effect sits under the effect parent at panel depth 21, and all its
            // objects are moved to the TransparentFX layer.
            form = (Transform)Transform.Instantiate((UnityEngine.Object)ManageScene.m_Instance.m_PrefabSFX_PuzzleClear2, Vector3.zero, Quaternion.identity);
            form.name = string.Format("Puzzle Clear 2 SFX");
            form.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
            panel = form.gameObject.AddComponent<UIPanel>();
            panel.depth = 21;

            ManageScript.changeLayersRecursively(form, LayerMask.NameToLayer("TransparentFX"));

            i_stretch = form.gameObject.GetComponent<UIStretch>();
            stretch_datum = new Vector2(0.73f, ((0.73f + 0.04f * ManageScript.targetResolution_Height / ManageScript.targetResolution_Width) / ManageScript.targetResolution_Height) * ManageScript.targetResolution_Width);
            i_stretch.relativeSize = new Vector2(stretch_datum.x, stretch_datum.y);

            form.gameObject.AddComponent<ManageSFXPuzzleClear>();




            // Clearing the flag here makes the next PopUp open the window normally.
            ManageScript.MyInformation.isPuzzleClear = false;
            // The first child named "stage_sprite" loses its UISprite and gets a 128 by 128
            // UITexture at alpha 0 showing the character for nGroup. The loop stops after that
            // first match.
            UISprite[] temp = form.gameObject.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in temp)
            {
                if (sprite.transform.name.Equals("stage_sprite"))
                {
                    form = sprite.transform;
                    UnityEngine.GameObject.Destroy(sprite);

                    UITexture uiTexture = form.gameObject.AddComponent<UITexture>();
                    // The texture asset name is "c" followed by the character number that
                    // getDesignCollection_GroupToCharacter returns for the group.
                    uiTexture.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + ManageScript.getDesignCollection_GroupToCharacter(nGroup)) as Texture2D;
                    uiTexture.uvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
                    uiTexture.shader = Shader.Find("Unlit/Transparent Colored");
                    uiTexture.depth = 14;
                    uiTexture.pivot = UIWidget.Pivot.Center;
                    uiTexture.SetDimensions(128, 128);

                    uiTexture.alpha = 0.0f;

                    break;
                }
            }
        }


		/// <summary>
		/// Builds the progress area. When the group is complete it builds a finished-picture view,
		/// and it always builds a piece grid in which each cleared piece shows part of the group
		/// picture and each unsolved piece is covered by a mask and a slice of the hide texture. It
		/// also sets isGroupClear, isClearImage and nGroup.
		/// </summary>
		void AddStageClear( Transform mainform )
		{
            UISprite ui_sprite;
            UITexture ui_texture;
            GameObject gameObj;
            Transform form;


            // These roots are destroyed explicitly because PuzzleClearSFX can move the grid out
            // from under the window root, where destroying the root would not reach it.
            if (null != formParentStageClear)
            {
                UnityEngine.GameObject.Destroy(formParentStageClear.gameObject);
                formParentStageClear = null;
            }

            if (null != formParentStageClearImage)
            {
                UnityEngine.GameObject.Destroy(formParentStageClearImage.gameObject);
                formParentStageClearImage = null;
            }

            isGroupClear = false;
            

			designData.stDesignMainStage sDesignMainStage = null;
            List<Int16> sDesignClearPuzzle = null;
            List<Int16> sDesignClearPuzzleGroupIndex = null;

            // Both lists are keyed by the stage's normal-difficulty puzzle group. The cleared list
            // comes from the player's data and the full index list from design data. A group of 0
            // or less, or a missing key, leaves the list null.
            if (ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey(ManageScript.MyInformation.currentStageinTable))
            {
                if (ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(ManageScript.MyInformation.currentStageinTable, out sDesignMainStage))
                {
                    if (0 < sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup)
                    {
                        if (ManageScript.MyInformation.m_dicStageClearFixedPuzzleList.ContainsKey(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup))
                        {
                            ManageScript.MyInformation.m_dicStageClearFixedPuzzleList.TryGetValue(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup, out sDesignClearPuzzle);
                        }

                        if (ManageScript.MyInformation.design.m_dicDesignStageFixedPuzzleIndex.ContainsKey(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup))
                        {
                            ManageScript.MyInformation.design.m_dicDesignStageFixedPuzzleIndex.TryGetValue(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup, out sDesignClearPuzzleGroupIndex);
                        }
                    }
                }
            }
            // nGroup is read before sDesignMainStage is tested for null in the block below.
            nGroup = sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup;
            if (false == ManageScript.MyInformation.isPuzzleClear)
            {
                if (null != sDesignMainStage)
                {
                    if (0 < sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup)
                    {
                        if (null != sDesignClearPuzzle)
                        {
                            // The group counts as complete when the cleared list holds one entry
                            // per cell, X × Y. A 3 by 3 group needs 9 entries. The finished view
                            // is then shown first, so isClearImage starts true.
                            if (sDesignClearPuzzle.Count == sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX * sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY)
                            {
                                isGroupClear = true;
                                isClearImage = true;

                                // The finished view layers a background sprite at depth 9 with the
                                // character picture at depth 15 above it, both under their own
                                // root so OnChangeView can fade them as one.
                                form = (Transform)Transform.Instantiate((UnityEngine.Object)ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity);
                                form.name = string.Format("Clear Puzzle bg");
                                form.parent = mainform;
                                formParentStageClearImage = form;

                                form.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                                ui_sprite = form.gameObject.GetComponent<UISprite>();
                                ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
                                ui_sprite.spriteName = "g_back";
                                ui_sprite.type = UISprite.Type.Simple;
                                ui_sprite.depth = 9;
                                ui_sprite.pivot = UIWidget.Pivot.Center;
                                ManageScript.setLocalPositionXY(form, 0.483f, -0.365f - fCenterCorrectPosition + 0.02f);
                                ManageScript.setLocalScaleXY(form, 0.528f, 0.528f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);





                                // These offsets centre the picture at about (0.5, -0.506). They
                                // are overwritten before the grid below uses the same fields.
                                fCenterCorrectXPosition2 = 0.0f;
                                fCenterCorrectYPosition2 = 0.13499999f;

                                gameObj = new GameObject();
                                form = gameObj.transform;
                                form.localPosition = Vector3.zero;
                                form.name = string.Format("Clear Puzzle item : " + 1);
                                form.parent = formParentStageClearImage;


                                ui_texture = form.gameObject.AddComponent<UITexture>();
                                ui_texture.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + ManageScript.getDesignCollection_GroupToCharacter(nGroup)) as Texture2D;
                                ui_texture.uvRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
                                ui_texture.shader = Shader.Find("Unlit/Transparent Colored");
                                ui_texture.depth = 15;
                                ui_texture.pivot = UIWidget.Pivot.Center;


                                ManageScript.setLocalPositionXY(form, 0.5f - fCenterCorrectXPosition2, -0.371f - fCenterCorrectYPosition2);
                                ManageScript.setLocalScaleXY(form, 0.816f, 0.816f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
                            }
                        }
                    }
                }
            }






            // The grid background is always built, whether or not the finished view exists.
            form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
            form.name = string.Format("Clear Puzzle item bg");
            form.parent = mainform;
            formParentStageClear = form;

            form.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

            ui_sprite = form.gameObject.GetComponent<UISprite>();
            ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
            ui_sprite.spriteName = "pz_hide_panel_bg";
            ui_sprite.type = UISprite.Type.Sliced;
            ui_sprite.depth = 8;
            ui_sprite.pivot = UIWidget.Pivot.TopLeft;



            // With fRelativeSizeY at 0, the Y offset becomes 0.5 - 0.154 = 0.346. The grid's
            // top-left corner therefore lands at x 0.169 + 0.339 = 0.508 and y -0.159 - 0.346 =
            // -0.505.
            fCenterCorrectXPosition2 = 0.339f;
            fCenterCorrectYPosition2 = 0.5f + ((-0.154f - (fRelativeSizeY / 2) + fRelativeSizeY * 0.128f));

            ManageScript.setLocalPositionXY(form, 0.161f, -0.154f - (fRelativeSizeY / 2) + fRelativeSizeY * 0.128f - fCenterCorrectPosition + 0.02f);
            ManageScript.setLocalScaleXY(form, 0.67301f, 0.66901f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);







            // indexClearPuzzle numbers the piece widgets for their names only. It plays no part in
            // the matching logic.
            Int32 indexClearPuzzle = 0;
            // If there is no stage data, or the group or either grid dimension is below 1, a
            // single full-size mask and hide-panel pair covers the grid instead of individual
            // pieces.
            if (null == sDesignMainStage || 1 > sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup || 1 > sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX || 1 > sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY )
            {
                ++indexClearPuzzle;
                form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                form.name = string.Format("Clear Puzzle item : " + indexClearPuzzle);
                form.parent = formParentStageClear;

                form.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                ui_sprite = form.gameObject.GetComponent<UISprite>();
                ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                ui_sprite.spriteName = "pz_hide_panel";
                ui_sprite.type = UISprite.Type.Simple;
                ui_sprite.depth = 15;
                ui_sprite.pivot = UIWidget.Pivot.TopLeft;

                ManageScript.setLocalPositionXY(form, 0.169f + fCenterCorrectXPosition2, -0.159f - (fRelativeSizeY / 2) + fRelativeSizeY * 0.128f - fCenterCorrectYPosition2);
                ManageScript.setLocalScaleXY(form, 0.65901f, 0.65901f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);


                form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                form.name = string.Format("Clear Puzzle item 2 : " + indexClearPuzzle);
                form.parent = formParentStageClear;

                form.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                ui_sprite = form.gameObject.GetComponent<UISprite>();
                ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                ui_sprite.spriteName = "pz_hide_panel_2";
                ui_sprite.type = UISprite.Type.Simple;
                ui_sprite.depth = 12;
                ui_sprite.pivot = UIWidget.Pivot.TopLeft;

                ManageScript.setLocalPositionXY(form, 0.169f + fCenterCorrectXPosition2, -0.159f - (fRelativeSizeY / 2) + fRelativeSizeY * 0.128f - fCenterCorrectYPosition2);
                ManageScript.setLocalScaleXY(form, 0.65901f, 0.65901f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
            }
            else
            {
                // The whole group picture goes in at depth 11, under the masks at 15 and the hide
                // slices at 12. Wherever a piece's mask is destroyed, that part of the picture
                // shows through.
                form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                form.name = string.Format("Clear Puzzle item : " + sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup);
                form.parent = formParentStageClear;

                form.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                // The atlas holding the group picture is named by the group's collection entry,
                // and the sprite inside it is "<group>_all_stage".
                designData.stDesignCollection m_PuzzleCollectionTable = ManageScript.getDesignCollection(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup);
                ui_sprite = form.gameObject.GetComponent<UISprite>();
                ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("imagePuzzle/", m_PuzzleCollectionTable.m_puzzleAtlas) as GameObject).GetComponent<UIAtlas>();
                ui_sprite.spriteName = string.Format("{0}_all_stage", sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup);
                ui_sprite.type = UISprite.Type.Simple;
                ui_sprite.depth = 11;
                ui_sprite.pivot = UIWidget.Pivot.TopLeft;

                ManageScript.setLocalPositionXY(form, 0.169f + fCenterCorrectXPosition2, -0.159f - (fRelativeSizeY / 2) + fRelativeSizeY * 0.128f - fCenterCorrectYPosition2);
                ManageScript.setLocalScaleXY(form, 0.65901f, 0.65901f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);


                


                // x is the outer loop, so the names count down each column. In a 3 by 3 grid the
                // cell at x 0, y 1 is named 2, even though its row-major puzzle index is 4.
                for (Int32 x = 0; x < sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX; ++x)
                {
                    for (Int32 y = 0; y < sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY; ++y)
                    {
                        ++indexClearPuzzle;
                        bool bDefaultClearPuzzle = false;

                        form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                        form.name = string.Format("Clear Puzzle item : " + indexClearPuzzle);
                        form.parent = formParentStageClear;

                        form.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                        Int16 findPuzzle = 0;
                        ui_sprite = form.gameObject.GetComponent<UISprite>();
						// With no cleared list or no index list, or with either one empty, every
						// cell gets the mask.
						if(null == sDesignClearPuzzle || null == sDesignClearPuzzleGroupIndex || 1 > sDesignClearPuzzle.Count || 1 > sDesignClearPuzzleGroupIndex.Count)
						{
							ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
	                        ui_sprite.spriteName = "pz_hide_panel";
  						    ui_sprite.depth = 15;
							bDefaultClearPuzzle = true;
						}
						else
						{
	                        // Each candidate stage in the group is looked up. It matches this cell
	                        // when its normal-difficulty m_tPuzzleGroupIndex equals the cell's
	                        // one-based row-major index and it is also in the cleared list.
	                        foreach (Int16 index in sDesignClearPuzzleGroupIndex) // find the valid index
	                        {
	                            //--------------------
	                            // 현재 스테이지 검색
	                            //--------------------
	                            designData.stDesignMainStage sDesignMainStagefixedPuzzle = null;
	                            if (true == ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey(index))
	                            {
	                                if (true == ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(index, out sDesignMainStagefixedPuzzle))
	                                {
		                                // The index is y × X + x + 1. For X = 3, the cell at x 2,
		                                // y 1 has index 1 × 3 + 2 + 1 = 6.
		                                if (y * sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX + x + 1 == sDesignMainStagefixedPuzzle.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroupIndex)
		                                {
		                                    if (true == sDesignClearPuzzle.Exists(xi => xi == index))
		                                    {
		                                        findPuzzle = index;
		                                        break;
		                                    }
										}
                                    }
                                }
                            }

						// findPuzzle stays 0 when no cleared stage matches, so the cell gets the
						// mask at depth 15. A match leaves the sprite without an atlas, and the
						// widget is destroyed below anyway.
						if( 0 >= findPuzzle )
						{
	                        ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
	                        ui_sprite.spriteName = "pz_hide_panel";
	                        ui_sprite.depth = 15;
							bDefaultClearPuzzle = true;
						}
						else
						{
                            ui_sprite.depth = 11;
						}
						}

                        ui_sprite.type = UISprite.Type.Simple;
                        ui_sprite.pivot = UIWidget.Pivot.TopLeft;

                        // Each column is 0.65901 / X wide, since 0.21967 × 3 = 0.65901, so the
                        // columns exactly span the group picture. For X = 3 the columns start at
                        // 0.508, 0.72767 and 0.94734. Rows step down by the same amount scaled by
                        // width over height.
                        Vector2 puzzleXYPosition = new Vector2(0.169f + 0.21967f * (3.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX) * (x) + fCenterCorrectXPosition2,
                            (-0.159f - (fRelativeSizeY / 2) + fRelativeSizeY * 0.128f) - (0.21967f * (3.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY) / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width) * y - fCenterCorrectYPosition2);

                        // For non-square grids each cell is sized by the larger dimension, so it
                        // stays square, and is centred in its slot. With X 2 and Y 3, the slot is
                        // 0.3295 wide, the cell is 0.21967 wide, and the shift is 0.65901 × (1/2 −
                        // 1/3) / 2 ≈ 0.0549, which is half the difference.
                        if (sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX != sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY)
                        {
                            if (sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX < sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY)
                            {
                                puzzleXYPosition.x += ((0.65901f * ((1.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX - 1.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY) / 2.0f)));
                            }
                            else if (sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX > sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY)
                            {
                                puzzleXYPosition.y -= (0.65901f * ((1.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY - 1.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX) / 2.0f) / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
                            }


                            ManageScript.setLocalPositionXY(form, puzzleXYPosition.x, puzzleXYPosition.y);
                            ManageScript.setLocalScaleXY(form, 0.21967f * (3.0f / Mathf.Max(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX, sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY)),
                                0.21967f * (3.0f / Mathf.Max(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX, sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY)) / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
                        }
                        else
                        {
                            ManageScript.setLocalPositionXY(form, puzzleXYPosition.x, puzzleXYPosition.y);
                            ManageScript.setLocalScaleXY(form, 0.21967f * (3.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX),
                                0.21967f * (3.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY) / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
                        }

						// A cleared cell's mask is destroyed so that the group picture shows
						// through. An unsolved cell keeps its mask and also gets a hide-texture
						// slice.
						if( 0 < findPuzzle )
						{
                            GameObject.Destroy(form.gameObject);
						}
						else
						{



                            // The slice is created at the origin and then positioned. Only its z
                            // is set here, and it is set to 0.
                            gameObj = new GameObject(string.Format("Clear Puzzle item 2 : " + indexClearPuzzle));
                            form = gameObj.transform;

							form.parent = formParentStageClear;
							form.localPosition = new Vector3(form.localPosition.x, form.localPosition.y, 0.0f);

		                    ui_texture = form.gameObject.AddComponent<UITexture>();
                            ui_texture.mainTexture = AssetBundleManager.Instance.GetAssetBundle("texture/game_renewal_01/", "pz_hide_panel_2") as Texture2D;
		                    // Every cell that reaches this branch had bDefaultClearPuzzle set, so
		                    // the slice sits at depth 12, between the group picture and the mask.
		                    if (true == bDefaultClearPuzzle)
		                    {
		                        ui_texture.depth = 12;
		                    }
		                    else
		                    {
		                        ui_texture.depth = 9;
		                    }
		                    
		                    ui_texture.shader = Shader.Find("Unlit/Transparent Colored");
		                    ui_texture.pivot = UIWidget.Pivot.TopLeft;
		                    // Each slice shows its own 1/X by 1/Y part of the hide texture. Rows
		                    // count down from the top while UV v counts up from the bottom, so v
		                    // is (Y − (y + 1)) / Y. For a 3 by 3 grid, the cell at x 1, y 0 gets
		                    // Rect(0.333, 0.667, 0.333, 0.333), the top-middle third.
		                    ui_texture.uvRect = new Rect(1.0f * ((float)x / (float)sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX),
		                        (sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY == 1 ? 0.0f : 1.0f * ((float)(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY - (y + 1)) / (float)sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY)),
		                        1.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX, 1.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY);

                            // The slice fills its whole 1/X by 1/Y slot and does not take the
                            // centring shift that the mask gets on non-square grids.
                            ManageScript.setLocalPositionXY(form, 0.169f + 0.21967f * (3.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX) * (x) + fCenterCorrectXPosition2,
                                (-0.159f - (fRelativeSizeY / 2) + fRelativeSizeY * 0.128f) - (0.21967f * (3.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY) / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width) * y - fCenterCorrectYPosition2);
							ManageScript.setLocalScaleXY(form, 0.21967f * (3.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupX),
								0.21967f * (3.0f / sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleGroupY) / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );


                            // Both increments are fixed at 1, so each slice's widget grows by one
                            // pixel in width and height from its current size.
                            int widthMinus = 0;
                            int heightMinus = 0;

                            widthMinus = 1;
                            heightMinus = 1;

                            if (0 < widthMinus || 0 < heightMinus)
							{
                                ui_texture.SetDimensions(ui_texture.width + widthMinus, ui_texture.height + heightMinus);
                            }
						}
					}
				}

            }

            // When the group is complete the finished picture is shown first and the grid starts
            // hidden, which matches isClearImage being true.
            if (true == isGroupClear)
            {
                formParentStageClear.gameObject.SetActive(false);
            }
		}
		
		/// <summary>
		/// Builds the quick-shop strip once. For each purchase element after item1 it adds a slot
		/// background, a name label, an icon button and a count badge. It stores each slot's tint
		/// and count forms in the slot fields, which makeStage and the toggle handlers use.
		/// </summary>
		void AddQuickShop( Transform mainform )
		{
            Transform form;
            UISprite ui_sprite;
            UILabel ui_label;
            InvokeUI button_invoke = null;
            TweenColor tweenColor;
            TweenScale tweenScale;

            if (null == rank_form)
            {
                rank_form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                rank_form.name = "Quick Shop";
                rank_form.parent = mainform;

                ui_sprite = rank_form.gameObject.GetComponent<UISprite>();
                ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                ui_sprite.spriteName = "pop_main_6";
                ui_sprite.type = UISprite.Type.Simple;
                ui_sprite.depth = 10;
                ui_sprite.pivot = UIWidget.Pivot.TopLeft;
                ManageScript.setLocalPositionXY(rank_form, 0.117f, (-0.753f + fRelativeSizeY) - (fRelativeSizeY / 2) - fCenterCorrectPosition);
                ManageScript.setLocalScaleXY(rank_form, 0.766f, 0.227f);


                form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
                form.name = "Quick Shop Label";
                form.parent = mainform;
                rank_change_label = form.GetComponent<UILabel>();
                rank_change_label.depth = 12;
                ManageScript.setLabelfromTable(6135, rank_change_label);
                rank_change_label.pivot = UIWidget.Pivot.Top;
                rank_change_label.alignment = NGUIText.Alignment.Left;
                rank_change_label.pivot = UIWidget.Pivot.Left;

                ManageScript.setLocalPositionXY(form, 0.184f, (-0.788f + fRelativeSizeY) - (fRelativeSizeY / 2) - fCenterCorrectPosition);
                ManageScript.setLocalScaleXY(form, 0.316f, 0.039f);

                // The position tables are indexed by PurchaseElement value, and only the item2 and
                // item3 entries are filled, matching the loop, which starts after item1.
                Vector2[] itemBackPositions = new Vector2[3];
                itemBackPositions[(Int32)ManageScript.PurchaseTable.PurchaseElement.item2] = new Vector2(0.3835f, -0.893f);
                itemBackPositions[(Int32)ManageScript.PurchaseTable.PurchaseElement.item3] = new Vector2(0.6185f, -0.893f);

                Vector2[] countBackPositions = new Vector2[3];
                countBackPositions[(Int32)ManageScript.PurchaseTable.PurchaseElement.item2] = new Vector2(0.4535f, -0.845f);
                countBackPositions[(Int32)ManageScript.PurchaseTable.PurchaseElement.item3] = new Vector2(0.6885f, -0.845f);

                Vector2[] itemIconPositions = new Vector2[3];
                itemIconPositions[(Int32)ManageScript.PurchaseTable.PurchaseElement.item2] = new Vector2(0.3835f, -0.884f);
                itemIconPositions[(Int32)ManageScript.PurchaseTable.PurchaseElement.item3] = new Vector2(0.6185f, -0.884f);

                Int32 itemNo = 0;
                // The loop visits the elements after item1 up to PurchaseElementSize. itemNo
                // counts from 1 and is used only in widget names.
                for (Int32 i = (Int32)ManageScript.PurchaseTable.PurchaseElement.item1 + 1; i < (Int32)ManageScript.PurchaseTable.PurchaseElement.PurchaseElementSize; ++i)
                {
                    ++itemNo;
                    form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                    form.name = string.Format("Quick Shop item bg : " + itemNo);
                    form.parent = mainform;

                    ui_sprite = form.gameObject.GetComponent<UISprite>();
                    ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                    ui_sprite.spriteName = "start_item_slot_01";
                    ui_sprite.type = UISprite.Type.Simple;
                    ui_sprite.depth = 11;
                    ui_sprite.pivot = UIWidget.Pivot.Center;

                    ManageScript.setLocalPositionXY(form, itemBackPositions[i].x, itemBackPositions[i].y + (fRelativeSizeY - (fRelativeSizeY / 2) - fCenterCorrectPosition));
                    ManageScript.setLocalScaleXY(form, 0.147f, 0.117f);

                    // The prefab is expected to carry a TweenColor. Holding from and to both at
                    // gray makes the tween keep the slot gray, the unselected state.
                    tweenColor = form.gameObject.GetComponent<TweenColor>();
                    tweenColor.from = tweenColor.to = Color.gray;
                    tweenColor.enabled = true;

                    if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item1)
                    {
                        colorItemSlot4Back = tweenColor;
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item2)
                    {
                        colorItemSlot5Back = tweenColor;
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item3)
                    {
                        colorItemSlot6Back = tweenColor;
                    }

                    // The name label is parented to the slot background and placed relative to it,
                    // slightly below the centre.
                    form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
                    form.name = string.Format("Quick Shop item Label : " + itemNo);
                    form.parent = ui_sprite.gameObject.transform;

                    ui_label = form.GetComponent<UILabel>();
                    ui_label.depth = 12;
                    if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item1)
                    {
                        ManageScript.setLabelfromTable(4004, ui_label);

                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item2)
                    {
                        ManageScript.setLabelfromTable(4005, ui_label);
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item3)
                    {
                        ManageScript.setLabelfromTable(4006, ui_label);
                    }

                    ui_label.pivot = UIWidget.Pivot.Center;

                    ManageScript.setLocalPositionXY(form, ui_sprite.transform, 0.0f, -0.39f);
                    ManageScript.setLocalScaleXY(form, ui_sprite.transform, 1.0f, 1.0f);


                    // Each icon is the clickable part: item2 shows the line-break icon and calls
                    // OnLineClear, and item3 shows the boost icon and calls OnBoost.
                    form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                    form.name = string.Format("Quick Shop item : " + itemNo);
                    form.parent = mainform;

                    form.localPosition = new Vector3(0.0f, 0.0f, -40.0f);
                    ui_sprite = form.gameObject.GetComponent<UISprite>();
                    ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                    if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item1)
                    {
                        ui_sprite.spriteName = "fever_icon";
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item2)
                    {
                        ui_sprite.spriteName = "line_break_icon";
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item3)
                    {
                        ui_sprite.spriteName = "boost_icon";
                    }
                    ui_sprite.type = UISprite.Type.Simple;
                    ui_sprite.depth = 12;
                    ui_sprite.pivot = UIWidget.Pivot.Center;

                    ManageScript.setLocalPositionXY(form, itemIconPositions[i].x, itemIconPositions[i].y + (fRelativeSizeY - (fRelativeSizeY / 2) - fCenterCorrectPosition));
                    ManageScript.setLocalScaleXY(form, 0.145f, 0.145f /ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );


                    if (ManageScript.PurchaseTable.PurchaseElement.item1 < (ManageScript.PurchaseTable.PurchaseElement)i)
                    {
                        // The InvokeUI gets a TweenScale as its nguiScaleButton. The method name
                        // is assigned just below, according to the element.
                        button_invoke = form.gameObject.AddComponent<InvokeUI>();
                        button_invoke.scriptWithMethodToInvoke = this;

                        tweenScale = form.gameObject.AddComponent<TweenScale>();
                        button_invoke.nguiScaleButton = tweenScale;
                    }

                    if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item2)
                    {
                        button_invoke.methodToInvoke = "OnLineClear";
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item3)
                    {
                        button_invoke.methodToInvoke = "OnBoost";
                    }



                    // The count badge is stored as the slot form, and the label created next is
                    // stored as the slot count form that the toggle handlers parse.
                    form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                    form.name = string.Format("Quick Shop item count bg : " + itemNo);
                    form.parent = mainform;
                    if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item1)
                    {
                        item_slot4_form = form;
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item2)
                    {
                        item_slot5_form = form;
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item3)
                    {
                        item_slot6_form = form;
                    }

                    ui_sprite = form.gameObject.GetComponent<UISprite>();
                    ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();

                    Int16 itemCount = 0;
                    if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item1)
                    {
                        itemCount = ManageScript.MyInformation.itemSlot4;
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item2)
                    {
                        itemCount = ManageScript.MyInformation.itemSlot5;
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item3)
                    {
                        itemCount = ManageScript.MyInformation.itemSlot6;
                    }

                    ui_sprite.spriteName = "resource_01";
                    ui_sprite.type = UISprite.Type.Simple;
                    ui_sprite.depth = 12;
                    ui_sprite.pivot = UIWidget.Pivot.Center;

                    ManageScript.setLocalPositionXY(form, countBackPositions[i].x, countBackPositions[i].y + (fRelativeSizeY - (fRelativeSizeY / 2) - fCenterCorrectPosition));
                    ManageScript.setLocalScaleXY(form, 0.053f, 0.053f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);

                    form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
                    form.name = string.Format("Quick Shop item count Label : " + itemNo);
                    form.parent = ui_sprite.gameObject.transform;

                    if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item1)
                    {
                        item_slot4_count_form = form;
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item2)
                    {
                        item_slot5_count_form = form;
                    }
                    else if (i == (Int32)ManageScript.PurchaseTable.PurchaseElement.item3)
                    {
                        item_slot6_count_form = form;
                    }

                    ui_label = form.GetComponent<UILabel>();
                    ui_label.depth = 13;
                    // The initial text comes from format entry 6331 with the stock count. When the
                    // window is shown, makeStage replaces it with the bare integer that
                    // Int32.Parse needs.
                    ManageScript.setLabelfromTable(6331, ui_label,
                        string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6331].getString(), itemCount.ToString()));
                    ui_label.pivot = UIWidget.Pivot.Center;

                    ManageScript.setLocalPositionXY(form, ui_sprite.transform, -0.02f, -0.02f);
                    ManageScript.setLocalScaleXY(form, ui_sprite.transform, 0.735f, 0.556f);

                }

            }
        }

        /// <summary>
        /// Runs as the OK handler of the first purchase popup, for the item in selectItem. If the
        /// player lacks the cash or gold, it opens a second popup about the shortfall. Otherwise it
        /// sends a buy request.
        /// </summary>
        void OnOKBuyItemTry()
        {
            MyDebug.Log("OnOkBuyItemTry()");

            // itemData is fetched only to confirm the item's type exists in the design table. If
            // it does not, nothing happens.
            designData.stDesignItem itemData = null;
            if (false == ManageScript.MyInformation.design.m_dicDesignItem.TryGetValue(selectItem.m_tItemType, out itemData))
            {
                return;
            }

            // An index below 1 is not a purchasable entry, so the method stops here.
            if (1 > selectItem.m_nIdx)
            {
                return;
            }
            

            Boolean bShowContinue = false;
            // The cost is compared with cash or with gold according to the sell type. Any other
            // sell type ends the method without buying.
            switch ((ManageScript.eSellType)selectItem.m_bySellType)
            {
                case ManageScript.eSellType.sell_type_cash:
                    {
                        if (ManageScript.MyInformation.cash < selectItem.m_nCost)
                        {
                            bShowContinue = true;
                        }
                    }
                    break;

                case ManageScript.eSellType.sell_type_gold:
                    {
                        if (ManageScript.MyInformation.money < selectItem.m_nCost)
                        {
                            bShowContinue = true;
                        }
                    }
                    break;

                default:
                    return;
            }
                    
            // The shortfall popup is opened only when no other top popup is open, and it takes
            // selectItem so it can show the item.
            if (true == bShowContinue && null == ManageScript.instance.TopPopUpObject)
            {
                ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
                TopPopUpBuyItem scriptInstance = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
		        scriptInstance.popupType = MakeTopPopUp.ePopUpType.popup_ok;
		        scriptInstance.scriptToInvoke = this;

				// For sell type 2 the OK button is routed to OnMedalShop. For other types
				// OKmethodToInvoke is not set here.
				if(  2 == selectItem.m_bySellType )	// medal shop
				{
			        scriptInstance.OKmethodToInvoke = "OnMedalShop";
				}

                scriptInstance.step = TopPopUpBuyItem.stepType.step2_require_cash_gold;
                scriptInstance.itemShop = selectItem;
				scriptInstance.showTopPopUp();
                return;
            }

            if (0 < selectItem.m_nIdx)
            {
                // The purchase itself goes to the server by the shop index.
                networkMain.Instance.net.SendBuyItem(selectItem.m_nIdx);
            }

        }
        
		
		
		/// <summary>
		/// Handles the line-clear icon. With no stock and the slot unselected, it opens a purchase
		/// prompt. Otherwise it toggles the choice and adjusts the shown count by one. It returns
		/// early if the slot's tint or count widgets were never built.
		/// </summary>
		public void OnLineClear()
		{
            if (null == this.colorItemSlot5Back)
            {
                return;
            }

            if (null == this.item_slot5_count_form)
            {
                return;
            }

            UILabel item_slot_count_form = this.item_slot5_count_form.gameObject.GetComponent<UILabel>();
            if (null == item_slot_count_form)
            {
                return;
            }

            // selectItem is set before the branches so that the purchase prompt and OnOKBuyItemTry
            // both see the line item.
            selectItem = designData.getShopItem(designData.stDesignShop.eShopType.before_ingame, (Int16)ManageScript.ItemType.line);


            // A gray slot with a count below 1 cannot be chosen. Instead, a TopPopUpBuyItem at
            // step1_try opens, unless another top popup exists, and its OK calls OnOKBuyItemTry.
            // The method returns in either case without changing the slot.
            if (colorItemSlot5Back.from == Color.gray && Int32.Parse(item_slot_count_form.text) < 1)
            {
                
                if (null == ManageScript.instance.TopPopUpObject)
                {
                    ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");

                    TopPopUpBuyItem scriptInstance = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
                    scriptInstance.popupType = MakeTopPopUp.ePopUpType.popup_ok;
                    scriptInstance.scriptToInvoke = this;
                    scriptInstance.OKmethodToInvoke = "OnOKBuyItemTry";
                    scriptInstance.step = TopPopUpBuyItem.stepType.step1_try;
                    scriptInstance.itemShop = selectItem;
                    scriptInstance.showTopPopUp();
                }
                return;
            }
            
			// Otherwise a click toggles the slot. White goes back to gray and adds one to the
			// shown count; any other colour turns white and takes one away. From a count of 2: the
			// first click gives white and 1 with isUseItemSlot5 true, and the next gives gray and
			// 2. Int32.Parse throws FormatException if the label does not hold a bare integer.
			if( this.colorItemSlot5Back.from == Color.white )
			{
				isUseItemSlot5 = false;
				this.colorItemSlot5Back.from = this.colorItemSlot5Back.to = Color.gray;
				this.colorItemSlot5Back.enabled = true;

                Int32 itemSlot = Int32.Parse(item_slot_count_form.text);
                itemSlot += 1;
                item_slot_count_form.text = itemSlot.ToString();
            }
			else
			{
				isUseItemSlot5 = true;
				this.colorItemSlot5Back.from = this.colorItemSlot5Back.to = Color.white;
				this.colorItemSlot5Back.enabled = true;

                Int32 itemSlot = Int32.Parse(item_slot_count_form.text);
                itemSlot -= 1;
                item_slot_count_form.text = itemSlot.ToString();
            }
		}
		
		
		/// <summary>
		/// Same flow as OnLineClear, applied to the boost item, slot 6 and isUseItemSlot6.
		/// </summary>
		public void OnBoost()
		{
            if (null == this.colorItemSlot6Back)
            {
                return;
            }

            if (null == this.item_slot6_count_form)
            {
                return;
            }

            UILabel item_slot_count_form = this.item_slot6_count_form.gameObject.GetComponent<UILabel>();
            if (null == item_slot_count_form)
            {
                return;
            }




            selectItem = designData.getShopItem(designData.stDesignShop.eShopType.before_ingame, (Int16)ManageScript.ItemType.boost);

            if (colorItemSlot6Back.from == Color.gray && Int32.Parse(item_slot_count_form.text) < 1)
            {

                if (null == ManageScript.instance.TopPopUpObject)
                {
                    ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");

                    TopPopUpBuyItem scriptInstance = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
                    scriptInstance.popupType = MakeTopPopUp.ePopUpType.popup_ok;
                    scriptInstance.scriptToInvoke = this;
                    scriptInstance.OKmethodToInvoke = "OnOKBuyItemTry";
                    scriptInstance.step = TopPopUpBuyItem.stepType.step1_try;
                    scriptInstance.itemShop = selectItem;
                    scriptInstance.showTopPopUp();
                }
                return;
            }


			if( this.colorItemSlot6Back.from == Color.white )
			{
				isUseItemSlot6 = false;
				this.colorItemSlot6Back.from = this.colorItemSlot6Back.to = Color.gray;
				this.colorItemSlot6Back.enabled = true;

                Int32 itemSlot = Int32.Parse(item_slot_count_form.text);
                itemSlot += 1;
                item_slot_count_form.text = itemSlot.ToString();
            }
			else
			{
				isUseItemSlot6 = true;
				this.colorItemSlot6Back.from = this.colorItemSlot6Back.to = Color.white;
				this.colorItemSlot6Back.enabled = true;

                Int32 itemSlot = Int32.Parse(item_slot_count_form.text);
                itemSlot -= 1;
                item_slot_count_form.text = itemSlot.ToString();
            }
		}

        /// <summary>
        /// Rewrites the slot 5 and slot 6 count labels from the player's current stock, for example
        /// after a purchase. It leaves the tints and isUseItemSlot flags unchanged.
        /// </summary>
        public void refreshItemCount()
        {
            if (null == item_slot4_form || null == item_slot5_form || null == item_slot6_form)
            {
                MyDebug.Log("item_slot_count_form is null");
            }

            UILabel item_slot_count_form = null;

            Int16 itemCount = 0;


            itemCount = ManageScript.MyInformation.itemSlot5;
            item_slot_count_form = item_slot5_count_form.gameObject.GetComponent<UILabel>();
            if (null != item_slot_count_form)
            {
                item_slot_count_form.text = itemCount.ToString();
            }

            itemCount = ManageScript.MyInformation.itemSlot6;
            item_slot_count_form = item_slot6_count_form.gameObject.GetComponent<UILabel>();
            if (null != item_slot_count_form)
            {
                item_slot_count_form.text = itemCount.ToString();
            }
        }



        /// <summary>
        /// Creates the window frame and the dim background on their own panels, along with the
        /// title and piece-count labels, and sets the layout offsets the other builders use. It
        /// returns the frame, or null when the current stage has no design entry.
        /// </summary>
        Transform AddMainFrame()
        {
            Transform form;
            Transform backgoundForm;
            Transform labelForm;
            UISprite backgroundSprite;
            TweenAlpha ta;
            TweenColor tc;
            UIPanel panel;

            // makeStage nulls formBackground before calling this method, so during a rebuild this
            // branch creates a fresh frame.
            if (null == (UnityEngine.Object)formBackground)
            {
                form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                // With a pending clear the frame starts inactive. makeStage still activates it
                // when bShow is true, and PuzzleClearSFX then hides it again.
                if (true == ManageScript.MyInformation.isPuzzleClear)
                {
                    form.gameObject.SetActive(false);
                }
                form.name = "StagePopUp";
                form.parent = ManageScene.m_Instance.m_ParentObject.transform;
                form.localPosition = new Vector3(0.0f, 0.0f, -40.0f);

                // The frame's panel is at depth 15, one above the background panel at 14, so the
                // window is drawn over the dim layer.
                panel = form.gameObject.AddComponent<UIPanel>();
                panel.depth = 15;

                backgroundSprite = form.gameObject.GetComponent<UISprite>();
                backgroundSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                backgroundSprite.spriteName = "pop_main_2";
                backgroundSprite.type = UISprite.Type.Simple;
                backgroundSprite.depth = 8;
				backgroundSprite.pivot = UIWidget.Pivot.Center;
				
                fRelativeSizeY = 0.692f - (0.692f * ManageScript.targetResolution_Height/ MyScreen.height) * (MyScreen.width / ManageScript.targetResolution_Width);
                fCenterCorrectPosition = 0.5f + ((-0.044f - ((0.692f - fRelativeSizeY) / 2)) - (fRelativeSizeY / 2));
                    
                // These are the values every later layout formula uses. With fRelativeSizeY 0,
                // terms like fRelativeSizeY / 2 drop out, and each y just subtracts about 0.11.
                fRelativeSizeY = 0.0f;
                fCenterCorrectPosition = 0.110000014f;
				
				ManageScript.setLocalPositionXY(form, 0.5f, -0.39f);
				// The frame is 0.766 wide and 0.692 high, centred at (0.5, -0.39).
				ManageScript.setLocalScaleXY(form, 0.766f, (0.692f) - fRelativeSizeY);



                backgoundForm = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                backgoundForm.name = string.Format("Back");
                backgoundForm.parent = ManageScene.m_Instance.m_ParentObject.transform;
                // The background sits at z -30, behind the frame at -40.
                backgoundForm.localPosition = new Vector3(0.0f, 0.0f, -30.0f);
                formBackground = backgoundForm;

                panel = backgoundForm.gameObject.AddComponent<UIPanel>();
                panel.depth = 14;

                ManageScript.MyInformation.strValue = "" + backgoundForm.position.z + ", " + backgoundForm.localPosition.z + ", " + backgoundForm.parent.name;

                backgroundSprite = backgoundForm.gameObject.GetComponent<UISprite>();
                backgroundSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                backgroundSprite.spriteName = "game_box_4";
                backgroundSprite.depth = 7;
                backgroundSprite.type = UISprite.Type.Simple;
                backgroundSprite.pivot = UIWidget.Pivot.TopLeft;

                tc = backgoundForm.gameObject.GetComponent<TweenColor>();
                if (null != tc)
                {
                    Destroy(tc);
                }
                {
                    // The background is black, held at alpha 0.7 by a tween whose from and to are
                    // equal. When the window is shown, makeStage replaces that tween with an
                    // animated fade.
                    backgroundSprite.color = Color.black;

                    ta = backgoundForm.gameObject.AddComponent<TweenAlpha>();
                    ta.to = ta.from = 0.7f;
                }

                // Scaled to 1.2 and offset to (-0.1, 0.1) from its top-left pivot, the background
                // overhangs every screen edge.
                ManageScript.setLocalPositionXY(backgoundForm, -0.1f, 0.1f);
                ManageScript.setLocalScaleXY(backgoundForm, 1.2f, 1.2f);





                labelForm = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
                labelForm.name = string.Format("Stage Label");
                labelForm.parent = form;

                current_stage_label = labelForm.GetComponent<UILabel>();
                current_stage_label.depth = 9;
                // Placeholder text, replaced just below with text from language entry 6078.
                current_stage_label.text = string.Format("Stage " + 0);
                current_stage_label.fontSize = 30;
                current_stage_label.pivot = UIWidget.Pivot.Left;
                current_stage_label.alignment = NGUIText.Alignment.Left;

                ManageScript.setLocalPositionXY(labelForm, 0.194f, -0.094f - (fRelativeSizeY / 2) + 0.00376f - fCenterCorrectPosition);
                ManageScript.setLocalScaleXY(labelForm, 0.377f, 0.051f);



                labelForm = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNUGILabelObject, Vector3.zero, Quaternion.identity);
                labelForm.name = string.Format("puzzle Count");
                labelForm.parent = form;

                current_puzzle_count_label = labelForm.GetComponent<UILabel>();
                current_puzzle_count_label.depth = 9;
                current_puzzle_count_label.fontSize = 30;
                current_puzzle_count_label.pivot = UIWidget.Pivot.Left;
                current_puzzle_count_label.alignment = NGUIText.Alignment.Left;

                ManageScript.setLocalPositionXY(labelForm, 0.534f, -0.099f - (fRelativeSizeY / 2) + 0.00376f - fCenterCorrectPosition);
                ManageScript.setLocalScaleXY(labelForm, 0.329f, 0.046f);
            }
            else
            {
                form = stageObj.transform;
            }

            // This runs on both branches, so a reused frame also shows the current stage.
            if (null != current_stage_label)
            {
                ManageScript.setLabelfromTable(6078, current_stage_label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6078].getString() + " " + ManageScript.MyInformation.currentStage));
            }


			designData.stDesignMainStage sDesignMainStage = null;
			// The stage title is updated before this check, so it changes even when null is
			// returned.
			if( false == ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(ManageScript.MyInformation.currentStageinTable, out sDesignMainStage ) )
			{
				return null;
			}
	
            if (null != current_puzzle_count_label)
            {
                // Entry 6410 is used as a format string, filled with the stage's normal-difficulty
                // m_byPuzzleX and m_byPuzzleY.
                ManageScript.setLabelfromTable(6410, current_puzzle_count_label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6410].getString(),
				    sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleX, sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleY ) );
            }

			return form;
		}
		
        /// <summary>
        /// Builds the close button once, at z -45 so it sits in front of the other buttons at -40,
        /// wired to OnQuit.
        /// </summary>
        void AddQuitButton( Transform mainform )
        {
            UISprite ui_sprite;
            InvokeUI button_invoke;
            TweenScale tweenScale;

			if( null == quit_form )
			{
                quit_form = (Transform)Transform.Instantiate((UnityEngine.Object)prefabNGUIObject, Vector3.zero, Quaternion.identity);
                quit_form.name = string.Format("quit button");
                quit_form.parent = mainform;
                quit_form.localPosition = new Vector3(0.0f, 0.0f, -45.0f );

                button_invoke = quit_form.gameObject.AddComponent<InvokeUI>();
                button_invoke.scriptWithMethodToInvoke = this;
                button_invoke.methodToInvoke = "OnQuit";

                tweenScale = quit_form.gameObject.AddComponent<TweenScale>();
                button_invoke.nguiScaleButton = tweenScale;

                ui_sprite = quit_form.gameObject.GetComponent<UISprite>();
                ui_sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                ui_sprite.spriteName = "CLOSE_BUTTON_01";
                ui_sprite.type = UISprite.Type.Simple;
                ui_sprite.depth = 9; 
                ui_sprite.pivot = UIWidget.Pivot.Center;
				
				// With the fixed offsets, the y value is -0.048 - 0.11 ≈ -0.158, which places the
				// button at the window's upper right.
				ManageScript.setLocalPositionXY(quit_form, 0.861f, -0.048f - (fRelativeSizeY / 2) - fCenterCorrectPosition );
				ManageScript.setLocalScaleXY(quit_form, 0.100f, 0.100f /ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );
            }
		}

        /// <summary>
        /// Closes the window. With a pending clear it hides at once. Otherwise it reuses the
        /// opening tweens in reverse and hides when the scale tween ends. It depends on makeStage
        /// having shown the window, since GetComponent's results are used without null checks.
        /// </summary>
        void OnQuit()
        {
            if (true == ManageScript.MyInformation.isPuzzleClear)
            {
                endScale();
                return;
            }


            TweenScale ts = null;
            TweenAlpha ta = null;
    
            ta = stageObj.gameObject.GetComponent<TweenAlpha>();
            ta.from = ManageScript.PopUpOpenAlpha;
            ta.to = 1.0f;
            ta.duration = ManageScript.PopUpCloseAlphaDuration;
            ta.animationCurve = ManageScript.PopUpCloseAlphaCurve;
            ta.style = UITweener.Style.Once;
            ta.delay = 0.0f;
            // ResetToBeginning followed by enabling the tween restarts it from its new from value,
            // instead of leaving it at the end state of the opening.
            ta.ResetToBeginning();
            ta.enabled = true;



            ta = formBackground.gameObject.GetComponent<TweenAlpha>();
            ta.from = ManageScript.PopUpOpenBackAlpha;
            ta.to = ManageScript.PopUpCloseBackAlpha;
            ta.duration = ManageScript.PopUpCloseBackAlphaDuration;
            ta.animationCurve = ManageScript.PopUpCloseBackAlphaCurve;
            ta.style = UITweener.Style.Once;
            ta.delay = 0.0f;
            ta.ResetToBeginning();
            ta.enabled = true;
    
            


            ts = stageObj.gameObject.GetComponent<TweenScale>();
            ts.from = ManageScript.PopUpOpenScale;
            ts.to = ManageScript.PopUpCloseScale;
            ts.duration = ManageScript.PopUpCloseScaleDuration;
            ts.animationCurve = ManageScript.PopUpCloseScaleCurve;
            ts.style = UITweener.Style.Once;
            ts.delay = 0.0f;
            ts.ResetToBeginning();
            ts.enabled = true;
    
            // Hiding waits for the scale tween, so the window stays active until the shrink has
            // finished.
            ts.SetOnFinished(endScale);

        }

        /// <summary>
        /// Clears MakeStage.instance.isPrevPopUpOpen when a MakeStage instance exists, then
        /// deactivates the window and its background without destroying them.
        /// </summary>
        void endScale()
        {
            if( null != MakeStage.instance )
            {
                MakeStage.instance.isPrevPopUpOpen = false;
            }

			stageObj.gameObject.SetActive(false);
            formBackground.gameObject.SetActive(false);
		}

        /// <summary>
        /// Start-button handler. If the player's single-play stamina is below the stage's
        /// normal-difficulty cost, it offers a ticket purchase. Otherwise it opens the party popup
        /// in SingleStart mode. It does not start the stage itself.
        /// </summary>
        void OnStageStartBefore()
        {
            designData.stDesignMainStage sDesignMainStage = null;
            ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(ManageScript.MyInformation.currentStageinTable, out sDesignMainStage);

            // The TryGetValue result is not checked, so the current stage must have a design entry
            // when this button is pressed.
            if (ManageScript.MyInformation.apSingle < sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_nStamina)
            {
                if (null == ManageScript.instance.TopPopUpObject)
                {
                    ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");

                    // The ticket popup's OK goes to the OnOKBuyTicket method on the MakeStage
                    // component held by ManageScene, not to this class.
                    TopPopUpBuyTicket scriptInstance = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyTicket>();
                    scriptInstance.popupType = MakeTopPopUp.ePopUpType.popup_ok;
                    scriptInstance.scriptToInvoke = ManageScene.m_Instance.m_MakeStage;
                    scriptInstance.OKmethodToInvoke = "OnOKBuyTicket";

                    scriptInstance.showTopPopUp();

                    if (null != MakeStage.instance)
                    {
                        MakeStage.instance.isPrevPopUpOpen = false;
                    }

                }
                return;
            }

            GameObject popupObject = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Party, Define.POPUPANIMATION.Popup_Fade);
            PopupParty instance = popupObject.AddComponent<PopupParty>();
            instance.InitPopup(PopupParty.PartyType.SingleStart);
        }

        /// <summary>
        /// Picks the fixed puzzle for the current stage and sends the single-start request with the
        /// three item choices. Any failed lookup logs and returns without sending.
        /// </summary>
        public void OnStageStart()
        {



            MyDebug.Log("InStageStart()" + ManageScript.MyInformation.apSingle);
            // The index is reset before any check, so a failed start leaves fixedPuzzleIndex at 0.
            ManageScript.MyInformation.fixedPuzzleIndex = 0;
			designData.stDesignMainStage sDesignMainStage = null;
			if( false == ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(ManageScript.MyInformation.currentStageinTable, out sDesignMainStage ) )
			{
                MyDebug.Log(string.Format("MakePopUpStage::OnStageStart() failed - m_dicDesignMainStage({0}) not exists", ManageScript.MyInformation.currentStageinTable));
                return;
			}
			// Only normal (0) and hidden (1) stages start from this popup.
			if( 1 < sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byStageType )
			{
                MyDebug.Log(string.Format("MakePopUpStage::OnStageStart() failed - dicDesignStage({0}).m_byStageType({1}) abnormal",
                              ManageScript.MyInformation.currentStageinTable, sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byStageType));
                return;
			}
			if( 1 > sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup )
			{
                MyDebug.Log(string.Format("MakePopUpStage::OnStageStart() failed - dicDesignStage({0}).m_tPuzzleGroup({1}) abnormal",
                              ManageScript.MyInformation.currentStageinTable, sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup));
                return;
			}

			// Stages that are neither fixed-index nor mixed type start with their own table id as
			// the puzzle index.
			Int16 tfixedPuzzleIndex = ManageScript.MyInformation.currentStageinTable;
       		if( (byte)ManageScript.PuzzleType.fixed_puzzle_index == sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleType || (byte)ManageScript.PuzzleType.mixed_puzzle == sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_byPuzzleType )
			{
	            if (false == ManageScript.MyInformation.design.m_dicDesignFixedPuzzle.ContainsKey(ManageScript.MyInformation.currentStageinTable))
	            {
	                MyDebug.Log(string.Format("MakePopUpStage::OnStageStart() failed - dicDesignFixedPuzzle({0}) not exists 1", ManageScript.MyInformation.currentStageinTable));
	                return;
            	}

            	// If the player has no cleared list for the group, this stays an empty list.
            	List<Int16> sDesignClearPuzzle = new List<Int16>();
            	if(true == ManageScript.MyInformation.m_dicStageClearFixedPuzzleList.ContainsKey(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup) )
            	{
	        		if(false == ManageScript.MyInformation.m_dicStageClearFixedPuzzleList.TryGetValue(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup, out sDesignClearPuzzle ) )
	        		{
		                MyDebug.Log(string.Format("MakePopUpStage::OnStageStart() failed - m_dicStageClearFixedPuzzleList({0}) not exists 2",
		                              sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup));
		                return;
	        		}
	            }

                
                MyDebug.Log(string.Format("currentStageinTable {0} , lastStage {1}", ManageScript.MyInformation.currentStageinTable , ManageScript.MyInformation.lastStage ));

                // For a stage past lastStage, the candidates become the group's design indices
                // minus those already cleared. With indices [11, 12, 13] and cleared [12], the
                // pick is made from [11, 13]. Otherwise the pick is made from the cleared list
                // itself.
                if (ManageScript.MyInformation.currentStageinTable > ManageScript.MyInformation.lastStage)
                {
					List<Int16> sDesignClearPuzzleGroupIndex = null;
					if( true == ManageScript.MyInformation.design.m_dicDesignStageFixedPuzzleIndex.ContainsKey(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup) )
					{
						if(false == ManageScript.MyInformation.design.m_dicDesignStageFixedPuzzleIndex.TryGetValue(sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup, out sDesignClearPuzzleGroupIndex ) )
						{  
			                MyDebug.Log(string.Format("MakePopUpStage::OnStageStart() failed - m_dicStageClearFixedPuzzleList({0}) not exists 2",
			                              sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup));
			                return;
						}
					
					}
					else
					{
			            MyDebug.Log(string.Format("MakePopUpStage::OnStageStart() failed - m_dicDesignStageFixedPuzzleIndex({0}) not exists 1",
			                          sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup));
			            return;
						
					}
					
           	        List<Int16> remainLastPuzzle = new List<Int16>();
                    foreach (Int16 deplicatePuzzle in sDesignClearPuzzleGroupIndex)
                    {
                        if (true == sDesignClearPuzzle.Exists(x => x == deplicatePuzzle))
                        {
                            continue;
                        }

                        remainLastPuzzle.Add(deplicatePuzzle);
                    }
                    sDesignClearPuzzle = remainLastPuzzle;
                }
                
                bool findIndex = false;
                MyDebug.Log(string.Format("rand {0} , count {1}", 0, sDesignClearPuzzle.Count ));
                // The walk counts rand down through the list and takes the element where it
                // reaches 0. For example, with [11, 13] and rand 1, the pick is 13. With an empty
                // list or rand past the end, nothing is found and the method returns.
                Int32 rand = ManageScript.MersenneTwister.Next(0, sDesignClearPuzzle.Count);
                foreach (Int16 index in sDesignClearPuzzle)
                {
                    if (0 == rand)
                    {
                        findIndex = true;
                        tfixedPuzzleIndex = index;
                        break;
                    }
                    --rand;
                }
                if( false == findIndex )
                {
	                MyDebug.Log(string.Format("MakePopUpStage::OnStageStart() failed - m_dicStageClearFixedPuzzleList({0}) not exists 3",
	                              sDesignMainStage.m_dicDesignStage[(Int16)ManageScript.Hard.normal].m_tPuzzleGroup));
	                return;
                }
			}

            // The chosen index is kept in MyInformation along with being sent.
            ManageScript.MyInformation.fixedPuzzleIndex = tfixedPuzzleIndex;

            networkMain.Instance.net.SendSingleStart( ManageScript.MyInformation.currentStageinTable, ManageScript.MyInformation.fixedPuzzleIndex,
                                                      isUseItemSlot4, isUseItemSlot5, isUseItemSlot6 );
        }

		/// <summary>
		/// Opens the shop popup in medal mode. It is the target of the shortfall popup's OK for
		/// sell type 2.
		/// </summary>
		void OnMedalShop()
		{
            GameObject popupObject = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
            PopupShop instance = popupObject.AddComponent<PopupShop>();
            instance.InitPopup(PopupShop.eShopType.shop_medal);

			MyDebug.Log("OnMedalShop()");
		}
		
		/// <summary>
		/// Crossfades between the finished picture and the piece grid over one second, then
		/// deactivates whichever view faded out. It expects both roots to exist, which holds when
		/// the swipe button is visible, since that button is shown only when the group is complete.
		/// </summary>
		void OnChangeView()
		{
            ManageScript.instance.PlaySoundEffect(eSoundName.interface___pop_up_01);

            // Both views are activated first so that the one fading out stays visible during the
            // fade.
            formParentStageClear.gameObject.SetActive(true);
            formParentStageClearImage.gameObject.SetActive(true);

            // Tweens from an earlier toggle are destroyed so that their finish callbacks cannot
            // deactivate the view that is now fading in.
            TweenAlpha clearAlpha = formParentStageClear.gameObject.GetComponent<TweenAlpha>();
            if (null != clearAlpha)
            {
                Destroy(clearAlpha);
            }
            TweenAlpha clearImageAlpha = formParentStageClearImage.gameObject.GetComponent<TweenAlpha>();
            if (null != clearImageAlpha)
            {
                Destroy(clearImageAlpha);
            }
            clearAlpha = formParentStageClear.gameObject.AddComponent<TweenAlpha>();
            clearImageAlpha = formParentStageClearImage.gameObject.AddComponent<TweenAlpha>();


            // While the picture is showing, the grid fades in and the picture fades out, and the
            // picture is deactivated at the end. The other branch does the reverse.
            if (true == isClearImage)
            {
                clearAlpha.from = closeClearAlphaValue;
                clearAlpha.to = openClearAlphaValue;
                clearAlpha.duration = openClearDuration;
                clearAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
                clearAlpha.style = UITweener.Style.Once;

                clearImageAlpha.from = openClearAlphaValue;
                clearImageAlpha.to = closeClearAlphaValue;
                clearImageAlpha.duration = closeClearDuration;
                clearImageAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
                clearImageAlpha.style = UITweener.Style.Once;

                clearImageAlpha.SetOnFinished(endCloseAlphaImage);
            }
            else
            {
                clearImageAlpha.from = closeClearAlphaValue;
                clearImageAlpha.to = openClearAlphaValue;
                clearImageAlpha.duration = openClearDuration;
                clearImageAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
                clearImageAlpha.style = UITweener.Style.Once;

                clearAlpha.from = openClearAlphaValue;
                clearAlpha.to = closeClearAlphaValue;
                clearAlpha.duration = closeClearDuration;
                clearAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
                clearAlpha.style = UITweener.Style.Once;

                clearAlpha.SetOnFinished(endCloseAlphaPuzzle);
            }

            // The flag flips as soon as the fade starts, so a second tap during the fade reverses
            // toward the view just left.
            isClearImage = isClearImage ? false : true;
        }

        /// <summary>
        /// Finish callbacks for the crossfade. Each deactivates only the view that faded to
        /// transparent.
        /// </summary>
        private void endCloseAlphaImage()
        {
            formParentStageClearImage.gameObject.SetActive(false);
        }
        private void endCloseAlphaPuzzle()
        {
            formParentStageClear.gameObject.SetActive(false);
        }

	}
