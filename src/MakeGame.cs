/*
 * Runs one game map's battle scene and publishes itself through the static instance while enabled.
 * Each frame it resends the PvP ready, set and go messages until they are acknowledged, and starts
 * the ready-go sequence once fading ends. It also restores the layers and scale of shared scene
 * parents, then hands off to the timer, line-clear item, gauge and tutorial updaters. nextMonster
 * replaces the shown opponent and derives its HP from design data and carried-over damage; in
 * normal stages it also ends the stage. In tower stages it starts coroutines that wait for the
 * puzzle to clear or for leftover damage to drain, then move to the next floor or open the retry
 * popup through towerRetry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

/// <summary>
/// 하나의 Game Map을 구성하는 Class입니다.
/// </summary>
public partial class MakeGame : MonoBehaviour {
	/// <summary>
	/// Set on every OnEnable and cleared only in OnDestroy, so it still points here after
	/// OnDisable. nextMonster reads killMonster and currentTime through it when building the
	/// stage-end parameters.
	/// </summary>
	public static MakeGame instance = null;
    public Transform ParentObject;
    public Transform PrefabObject;
    public Transform PrefabNGUIObject;
    public Transform PrefabNGUILabel;
	public Transform PrefabCharacter_c_Image;
	public Transform PrefabNGUIProgressBar;
	public Transform PrefabMonster_m_Image;

	public Transform item_slot1_form;
	public Transform item_slot1_count_form;
	public Transform item_slot2_form;
	public Transform item_slot2_count_form;
	public Transform item_slot3_form;
    public Transform item_slot3_count_form;

    /// <summary>
    /// Compared with killMonster: the difference is the number of monsters still left on the
    /// current tower floor, and it is checked in nextMonster and CheckTowerRemainDamageEnd.
    /// </summary>
    public int nTowerMonsterTotalCount = 0;
	static public bool isAbnormalPvpState = false;

	private Transform tower_door_form = null;

    public Transform TouchLabelObject = null;
    /// <summary>
    /// Set by nextMonster when the tower floor runs out of monsters and the next tutorial bit is
    /// already set; in the other case the tutorial step is started instead.
    /// </summary>
    bool isFloorMonsterClear = false;

    public int selectMonster = 0;
    public ManageSFXBattle sfxBattle;
    public ManageSFXFever sfxFever;
    bool towerWinCheck = false;
    public ManageSFXTowerDoor sfxOpenDoor;
    public ManageSFXTowerBossGauge sfxBossGauge;

	/// <summary>
	/// Hidden by towerRetry before the retry popup is shown.
	/// </summary>
	static public GameObject TouchObject;

	public Transform toolTipForm = null;
	public Transform tollTipSubBack1 = null;
	public Transform tollTipSubBack2 = null;
	public Transform tollTipSubBack3 = null;

	public Transform toolTipItemBuyForm = null;
	public Transform toolTipItemUseForm = null;
	public Transform toolTipItemUseLabelForm = null;
	
	public UILabel toolTipItemName = null;
	public UILabel toolTipItemDescription = null;
    static int selectedItemType = 0;
    static designData.stDesignShop selectedItem = new designData.stDesignShop();
    
	public static UISprite itemCost1Image = null;
    public static UISprite itemCost2Image = null;
    public static UISprite itemCost3Image = null;

    public static UILabel itemCost1Label = null;
    public static UILabel itemCost2Label = null;
    public static UILabel itemCost3Label = null;

    public static UISprite itemCount1Sprite = null;
    public static UISprite itemCount2Sprite = null;
    public static UISprite itemCount3Sprite = null;

    public static UISprite itemSprite = null;
    public static UILabel itemDescriptionLabel = null;

    public static Transform BuyPopUp = null;
    public static UILabel item_buy_label = null;

	private UILabel myHpLabel;
	private UILabel otherHpLabel;
    
    /// <summary>
    /// Raised by one for each monster replaced in nextMonster. Outside towers it also rises by one
    /// for each 1000 of overflow damage, and a normal-stage win adds one more after the result
    /// parameters are captured.
    /// </summary>
    public int killMonster = 0;

	public Transform formMyCharacter = null;
	private Transform formCurrentMonster = null;
	private Transform formOtherCharacter = null;
	Transform formBG = null;
	bool isStartResetAIwin = false;
	public UISprite nguiSpriteMyHP = null;
	public UISprite nguiSpriteOtherHP = null;
	bool isLoseEffect = false;
	bool isStartResetAIlose = false;
	
	UILabel labelMyHP = null;
	bool isWinEffect = false;
	
	UILabel nguiLabelMyName = null;
	UILabel nguiLabelOtherName = null;
    Transform OtherNameBackForm = null;
    Transform MyNameBackForm = null;
    
    public int nTimeLimit = 0;
    UILabel nguiLabelTime = null;
    public UISprite nguiSpriteTime = null;
    UILabel nguiLabelScore = null;
    UILabel nguiLabelPuzzleSize = null;

    int puzzleSizeX;
    int puzzleSizeY;

    public int prevSaveSeconds = -1;    //  최초 저장시간
    public float lastSaveTime = 0.0f;  //  마지막 저장시간

	public bool isTimerStart = false;
	/// <summary>
	/// Sent as currentTime / 100, cast to int, in the single-stage end parameters.
	/// </summary>
	public float currentTime = 0.0f;

    bool isShowCombo = false;
	//	누적 Combo 점수
    UILabel nguiLabelComboNumber = null;

	UISprite nguiSpriteMyFever = null;
    UISprite nguiSpriteOtherFever = null;

	UISprite nguiSpriteMyHpBack = null;
    UISprite nguiSpriteOtherHpBack = null;
    
    UISprite nguiSpriteScore = null;
    UISprite nguiSpriteScoreSecond = null;

    UIAnchor nguiAnchorKey1 = null;
    UIAnchor nguiAnchorKey2 = null;
    UIAnchor nguiAnchorKey4 = null;

	private UISprite nguiSpriteKey1 = null;
	private UISprite nguiSpriteKey2 = null;
	private UISprite nguiSpriteKey3 = null;
	private UISprite nguiSpriteKey4 = null;
	private UISprite nguiSpriteKey5 = null;

	int keyScore1 = 0;
	int keyScore2 = 0;
	int keyScore3 = 0;
	int keyScore4 = 0;
	int keyScore5 = 0;

	Transform formScoreBack = null;
	Transform formKeyFirst = null;
	Transform formKeySecond = null;

    UISprite nguiSpriteMyProgress = null;
    UISprite nguiSpriteOtherProgress = null;

    public ManageSFXMoveArrow sfxMoveArrowTopLeft = null;
    public ManageSFXMoveArrow sfxMoveArrowTopRight = null;
    public ManageSFXMoveArrow sfxMoveArrowLeftTop = null;
    public ManageSFXMoveArrow sfxMoveArrowLeftBottom = null;
    /// <summary>
    /// Handshake flags for the PvP start. The three send flags are raised by this class, and each
    /// paired Ack flag stops the resend loop for that step in Update.
    /// </summary>
    public bool isReady = false;
    public bool isReadyAck = false;
    /// <summary>
    /// Counts Time.deltaTime * 100, so 10 units is about 0.1 s and 500 units is about 5 s. The
    /// initial ready delay and the ready resend timer both use it, and it is reset to 0 each time a
    /// message is sent.
    /// </summary>
    float fReadyDelayTime = 0.0f;
    public bool isSet = false;
    public bool isSetAck = false;
    float fSetDelayTime = 0.0f;
    public bool isGo = false;
    public bool isGoAck = false;
    float fGoDelayTime = 0.0f;
    
    public bool isStart = false;

    float currentTime_LineClearItem = 0.0f;
    bool isUseLineClearItem = false;
    bool isChoiceLine = false;
    float fChoiceTime_LineClearItem = -0.1f;
    Transform formChoicePlane = null;
    int nCurrentLine_LineClearItem = 0;
    Transform formPrevLine_LineClearItem = null;
    float fPrevCheckTime_LineClearItem = 0.0f;
    bool isFirstOnLineClearItemChoice = true;

    public Transform formTouchLimit = null;
    public GameObject objParentSkillBlock = null;
    public bool isMake = false;

    bool fTouchHoldTimerStart = false;
    float fTouchHoldTimer = 0.0f;
    float fPrevTouchHoldTimer = 0.0f;

    //	현재 Skill Info
    public byte byCurrentSkillType;
    public int nCurrentSkillValue;

    public Transform formTutorialParent = null;
    public Transform formComment = null;
    public UILabel labelComment = null;
    public Transform formShadow = null;
    public Transform formTouch = null;
    public Transform formParentFinger = null;
    public Transform formTouchScreen = null;
    public bool isSingleTutorial = false;
    int tutorialStep = 0;

    public Transform formComment2 = null;
    public UILabel labelComment2 = null;

    public eGameInputType inputDragDelete;

    //## Tween ##
	TweenColor nguiColorCrash = null;
	public TweenColor nguiColorCancel = null;
	TweenColor nguiColorPaint = null;

	public ManageSFXItemBombSelect sfxItemBombSelect;

    public bool isTowerRetry = false;
    public bool isRetryPopUp = false;
    public bool isReadyGo = false;

    public Transform formTowerBossGauge = null;

    public float remainScoreGauge = 0.0f;
    public float remainScoreGauge2 = 0.0f;
    public float remainMyFeverGauge = 0.0f;
    public float remainOtherFeverGauge = 0.0f;
    public float remainMyHpGauge = 0.0f;
    public float remainOtherHpGauge = 0.0f;

    float updateHpGauge = 0.01f;
    float updateScoreGauge = 0.01f;
    float updateFeverGauge = 0.01f;


    /// <summary>
    /// Clears the static reference so that code going through MakeGame.instance does not reach a
    /// destroyed component.
    /// </summary>
    void OnDestroy() {
        instance = null;
    }

    void OnDisable() {

    }

    /// <summary>
    /// The last enabled MakeGame becomes the shared instance.
    /// </summary>
    void OnEnable () {
        instance = this;
	}

    void Start () {
	}

	/// <summary>
	/// Runs before OnEnable and Start. It prepares the fixed root UI and hides the top info bar at
	/// once, without an animation.
	/// </summary>
	void Awake () {
        FixedRoot.Instance.InitRoot(false, true);
        FixedRoot.Instance.HideTopInfoImmediate();
	}

	// Update is called once per frame
	void Update () {
        // While a scene is loading, every per-frame step below is skipped, including the handshake
        // timers and the delegated updates.
        if (ManageScript.isLoadScene) {
            return;
        }

		// The HP label is rewritten from MyInformation every frame, so changes made elsewhere show
		// up without an explicit refresh.
		if (null != labelMyHP)
			labelMyHP.text = string.Format("{0}", ManageScript.MyInformation.curHp);

		// In multi stages, once fading has finished, the first ready message is sent after about
		// 0.1 s. STANDALONE_FLAG "1" selects the net connection and any other value selects
		// pvp_net, and the same choice is made for every send below.
		if (false == isReady && false == AutoFade.Fading && eStageType.multi == ManageScript.MyInformation.typeStage) {
			fReadyDelayTime += Time.deltaTime*100;
			if (10 <= fReadyDelayTime) {
				fReadyDelayTime = 0;
				isReady = true;
                if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
                {
                    networkMain.Instance.net.SendPvpReady();
                }
                else
                {
                    networkMain.Instance.pvp_net.SendPvpReady();
                }
			}
		}

		// Because the counter restarted at 0 when isReady was set, ready is resent roughly every 5
		// s until isReadyAck turns true.
		if (true == isReady && false == isReadyAck && eStageType.multi == ManageScript.MyInformation.typeStage) {
			fReadyDelayTime += Time.deltaTime*100;
			if (500 <= fReadyDelayTime) {
				fReadyDelayTime = 0;
                if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
                {
                    networkMain.Instance.net.SendPvpReady();
                }
                else
                {
                    networkMain.Instance.pvp_net.SendPvpReady();
                }
			}
		}

		// Set and go are only resent here, at about 5 s intervals, while their flag is on and the
		// matching Ack is off; Update never raises isSet or isGo itself.
		if (true == isSet && false == isSetAck && eStageType.multi == ManageScript.MyInformation.typeStage) {
			fSetDelayTime += Time.deltaTime*100;
			if (500 <= fSetDelayTime) {
				fSetDelayTime = 0;
                if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
                {
                    networkMain.Instance.net.SendPvpSet();
                }
                else
                {
                    networkMain.Instance.pvp_net.SendPvpSet();
                }
			}
		}

		if (true == isGo && false == isGoAck && eStageType.multi == ManageScript.MyInformation.typeStage) {
			fGoDelayTime += Time.deltaTime*100;
			if (500 <= fGoDelayTime) {
				fGoDelayTime = 0;
                if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
                {
                    networkMain.Instance.net.SendPvpGo();
                }
                else
                {
                    networkMain.Instance.pvp_net.SendPvpGo();
                }
			}
		}

        // isStart latches this block to run once per component, on the first frame after fading
        // stops.
        if (false == isStart && false == AutoFade.Fading) {
            isStart = true;


            ManageSFXOnce readygo = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_ready_go);
            // The ready-go sound calls OnSFXReadyGoEnd on this component by name when it ends, so
            // renaming that method breaks the start sequence.
            readygo.m_scriptWithMethodToInvoke = this;
            readygo.m_methodToInvoke = "OnSFXReadyGoEnd";

            ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___voice_ready_01);

            if(null != MakePuzzle.instance) {
                MakePuzzle.instance.runPuzzleRotation();
            }

            // In normal stages outside the tutorial scene, the Lock popup is shown while the Quest
            // tutorial group is not yet done. The GetPopup check keeps it from being opened a
            // second time.
            if(eStageType.normal == ManageScript.MyInformation.typeStage && eSceneType.tutorial != ManageScript.MyInformation.typeScene && !Tutorial.CheckTutorial(designData.stDesignTutorial.TutorialGroup.Quest)) {
                if(null == PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Lock)) {
                    PopupManager.Instance.Show(PopupManager.POPUPTYPE.Lock, Define.POPUPANIMATION.Popup_None);
                }
            }
        }

        #region Layer 확인
        // Only each parent's own layer is checked; if it differs, the layer is reapplied to the
        // whole subtree, so a child whose layer changes by itself is not corrected.
        if (null != ManageScene.m_Instance.m_ParentObject_PuzzleSFX) {
            if(!ManageScene.m_Instance.m_ParentObject_PuzzleSFX.layer.Equals(LayerMask.NameToLayer("PuzzleFX"))) {
                ManageScript.changeLayersRecursively(ManageScene.m_Instance.m_ParentObject_PuzzleSFX.transform, LayerMask.NameToLayer("PuzzleFX"));
            }
        }

		if (null != ManageScene.m_Instance.m_ParentObject_UIBack) {
			if(!ManageScene.m_Instance.m_ParentObject_UIBack.layer.Equals(LayerMask.NameToLayer("WorldMap"))) {
				ManageScript.changeLayersRecursively(ManageScene.m_Instance.m_ParentObject_UIBack.transform, LayerMask.NameToLayer("WorldMap"));
			}
		}

        // Only the x scale is tested, but all three axes are reset to 1 whenever x grows above 1.
        if(null != ManageScene.m_Instance.m_ParentObject_Hide1) {
            if (ManageScene.m_Instance.m_ParentObject_Hide1.transform.localScale.x>1.0f) {
                ManageScene.m_Instance.m_ParentObject_Hide1.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }

        if (null != ManageScene.m_Instance.m_ParentObject_Hide2) {
            if (ManageScene.m_Instance.m_ParentObject_Hide2.transform.localScale.x > 1.0f) {
                ManageScene.m_Instance.m_ParentObject_Hide2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }

        if (null != ManageScene.m_Instance.m_ParentObject_Hide3) {
            if (ManageScene.m_Instance.m_ParentObject_Hide3.transform.localScale.x > 1.0f) {
                ManageScene.m_Instance.m_ParentObject_Hide3.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
        #endregion

        // These updates run after the handshake and layer fixes, in this fixed order, on every
        // frame that is not loading.
        UpdateTime();
		UpdateLineClearItem();
		
		UpdateGauge();

		OnUpdateTutorial();
        OnUpdateSingleTutorial();
		OnUpdateTowerTutorial();
		OnUpdateTower2Tutorial();
        OnUpdateTower3Tutorial();
        OnUpdateTower4Tutorial();
        OnUpdateTower5Tutorial();
	}









    /// <summary>
    /// After 0.5 s it asks the PvP AI whether it won. If AIwin returns false, any top popup is
    /// destroyed and the scene's MakeGame gets RoundWinLose(false); otherwise an AI end with code 0
    /// is sent after a further 0.5 s. In both branches isGameEnd is reset to false at the end.
    /// </summary>
    IEnumerator resetAIwin() {
        yield return new WaitForSeconds(0.5f);
        if (!AiPvp.GetInstance().AIwin()) {
            if (null != ManageScript.instance.TopPopUpObject) {
                GameObject.Destroy(ManageScript.instance.TopPopUpObject);
                ManageScript.instance.TopPopUpObject = null;
            }
            ManageScene.m_Instance.m_MakeGame.RoundWinLose(false);
            yield return new WaitForSeconds(0.5f);
        }
        else {
            yield return new WaitForSeconds(0.5f);
            if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
            {
                networkMain.Instance.net.SendPvpEndAI(0);
            }
            else
            {
                networkMain.Instance.pvp_net.SendPvpEndAI(0);
            }
        }
        ManageScript.MyInformation.isGameEnd = false;
    }

    /// <summary>
    /// Mirror of resetAIwin for a loss: a false AIlose leads to RoundWinLose(true), and a true
    /// result sends the AI end code 1.
    /// </summary>
    IEnumerator resetAIlose() {
        yield return new WaitForSeconds(0.5f);
        if (!AiPvp.GetInstance().AIlose()) {
            if (null != ManageScript.instance.TopPopUpObject) {
                GameObject.Destroy(ManageScript.instance.TopPopUpObject);
                ManageScript.instance.TopPopUpObject = null;
            }
            ManageScene.m_Instance.m_MakeGame.RoundWinLose(true);
            yield return new WaitForSeconds(0.5f);
        }
        else {
            yield return new WaitForSeconds(0.5f);
            if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
            {
                networkMain.Instance.net.SendPvpEndAI(1);
            }
            else
            {
                networkMain.Instance.pvp_net.SendPvpEndAI(1);
            }
        }

        ManageScript.MyInformation.isGameEnd = false;
    }

    public void Initialize() {
    }

    /// <summary>
    /// Polls once per frame until the puzzle reports clear, then waits 2.5 s before GoNextFloor.
    /// nextMonster starts it by its string name, so the method name must stay in step with that
    /// call.
    /// </summary>
    private IEnumerator CheckTowerClearEnd() {
        do {
            yield return null;
        } while (!ManageScene.m_Instance.m_MakePuzzle.isClear());

        yield return new WaitForSeconds(2.5f);

        GoNextFloor();
    }
    /// <summary>
    /// Waits until no leftover damage remains, then 2.5 s more. It acts only if monsters are still
    /// left on the floor: before the tower_retry tutorial bit is set it runs that tutorial step,
    /// and after that it opens the retry popup. When no monsters remain it does nothing.
    /// </summary>
    private IEnumerator CheckTowerRemainDamageEnd() {
        do {
            yield return null;
        } while (0 < ManageScript.MyInformation.nRemainDamage);

        yield return new WaitForSeconds(2.5f);

        if (ManageScene.m_Instance.m_MakeGame.nTowerMonsterTotalCount - ManageScene.m_Instance.m_MakeGame.killMonster > 0) {
            if (!ManageScript.getIntToBit(ManageScript.MyInformation.isTutorial, (int)eTutorialFlagBit.tower_retry)) {
                OnNextTower3Tutorial();
            }
            else {
                towerRetry();
            }
        }
    }
    /// <summary>
    /// Design ids of the current floor's monsters, taken in order by nextMonster in tower stages.
    /// The moment it becomes empty, the monster just taken is treated as the boss and the boss
    /// gauge is enabled.
    /// </summary>
    public Queue<short> floorMonsterQueue = new Queue<short>();

    public Queue<Transform> trailScoreQueue = new Queue<Transform>();
    bool isToolTip = false;
    /// <summary>
    /// Marks the stage as not cleared and flags the puzzle crash as ended. The rest runs only when
    /// no top popup exists, so repeated calls do not stack retry popups.
    /// </summary>
    public void towerRetry() {
		ManageScript.MyInformation.SetIsStageClear(false);
        if (null != MakePuzzle.instance) {
            MakePuzzle.instance.isCrashEnd = true;
        }

        if (null == ManageScript.instance.TopPopUpObject) {
            if(null != TouchObject) {
                TouchObject.SetActive(false);
            }

            if (null != ManageScene.m_Instance.m_MakeGame)
                ManageScene.m_Instance.m_MakeGame.appearResource();  // 여기서 리젠 초기화

            //  Tower Retry AP 백업
			if (eStageType.tower == ManageScript.MyInformation.typeStage) {
				designData.stDesignTower design_tower = new designData.stDesignTower();
				design_tower.m_nStamina = 1;
				// The AP for a retry comes from the tower design table for regular towers, where
				// it is left unchanged when the floor is not in the table, and from the event
				// tower data for daily and period towers.
				if((int)MakeTower.towerType.tower == (int)ManageScript.MyInformation.currentTowerType) {
	                if (ManageScript.MyInformation.design.m_dicDesignTower.TryGetValue(ManageScript.MyInformation.currentFloor, out design_tower)) {
						ManageScript.MyInformation.retryTowerAp = design_tower.m_nStamina;
	                }
				}
				else if(MakeTower.towerType.tower_daily == ManageScript.MyInformation.currentTowerType) {
					ManageScript.MyInformation.retryTowerAp = (short)ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getEventTower((short)ManageScript.MyInformation.currentFloor).m_nStamina;
				}
				else if(MakeTower.towerType.tower_period == ManageScript.MyInformation.currentTowerType) {
					ManageScript.MyInformation.retryTowerAp = (short)ManageScript.MyInformation._eventManager.getPeriodTower().getEventTower((short)ManageScript.MyInformation.currentFloor).m_nStamina;
				}
            }

            // The popup calls back into the scene's MakeGame by method name for OK, cancel and
            // hint, so those three method names must match these strings.
            ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
			TopPopUpTowerRetry script = (TopPopUpTowerRetry)ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpTowerRetry>();
            script.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancle_view_item;
            script.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
            script.itemSpriteName = "Resurrection_icon";
            script.OKmethodToInvoke = "OnOKTowerRetry";
            script.OK2methodToInvoke = "OnCancleTowerRetry";
			script.OK3methodToInvoke = "OnHintTowerRetry";
            script.step = TopPopUpTowerRetry.stepType.step1_try;
            script.showTopPopUp();
			
			// The timer is stopped and the arrow and trail guides are hidden while the retry popup
			// is open.
			isTimerStart = false;

			ManageScene.m_Instance.m_MakeGame.showArrow(false);
			ManageScene.m_Instance.m_MakeGame.showTrailCurve(false);
        }
    }
    /// <summary>
    /// Replaces the defeated opponent with the next one. It counts the kill, builds a new monster
    /// widget, picks its id, sets its HP from design data minus carried-over damage and refreshes
    /// the name and HP bar. In normal stages it can also finish the stage.
    /// </summary>
    public void nextMonster() {
        UnityEngine.Transform Monster = null;

        UISprite SpriteMonster = null;
        UIAnchor AnchorMonster = null;
        UIStretch StretchMonster = null;
        
        sfxBattle.die(ManageSFXBattle.SFXtype.sfx_monster_action);
        killMonster++;

        // Outside towers, each 1000 of overflow damage above 1000 counts as one more kill. For
        // example, 2500 loops twice and leaves 500 with two extra kills, while 2000 loops once and
        // stops at 1000, because the test is strict.
        if (ManageScript.MyInformation.typeStage != eStageType.tower) {
            while (1000 < ManageScript.MyInformation.nRemainDamage) {
	            killMonster++;
                ManageScript.MyInformation.nRemainDamage -= 1000;
            }
        }

        // The old monster object is destroyed before the new one takes its place, and the field is
        // pointed at the new one further down.
        if (null != formCurrentMonster) {
            Destroy(formCurrentMonster.gameObject);
        }

        // Created far off-screen and parented under Hide1. The anchor and stretch settings below
        // then place it, first with a TopRight side and later with TopLeft plus a relative offset.
        Monster = (Transform)(Instantiate(ManageScene.m_Instance.m_PrefabSFX_Monster, new Vector3(1000, 1000, 25), Quaternion.identity) as Transform);
        ((UnityEngine.Object)Monster).name = string.Format("Other Character");
        ((UnityEngine.Component)Monster).gameObject.AddComponent<UIWidget>();
        {
            Monster.parent = ManageScene.m_Instance.m_ParentObject_Hide1.transform;

			SpriteMonster = ((UnityEngine.Component)Monster).gameObject.GetComponentInChildren<UISprite>();
            SpriteMonster.atlas = (AssetBundleManager.Instance.GetAssetBundle("monster_renewal_01/", "prefab_monster_m_01") as UnityEngine.GameObject).GetComponent<UIAtlas>();
            SpriteMonster.type = UISprite.Type.Simple;
            SpriteMonster.depth = -11;

			AnchorMonster = ((UnityEngine.Component)Monster).gameObject.GetComponentInChildren<UIAnchor>();
            AnchorMonster.runOnlyOnce = false;

			StretchMonster = ((UnityEngine.Component)Monster).gameObject.GetComponentInChildren<UIStretch>();
            StretchMonster.style = UIStretch.Style.Both;
            // In debug builds the stretch is recalculated every frame; otherwise it is applied
            // once.
            if (ManageScript.isDebug) {
                StretchMonster.runOnlyOnce = false;
            }
            else {
                StretchMonster.runOnlyOnce = true;
            }

            AnchorMonster.side = UIAnchor.Side.TopRight;
            SpriteMonster.pivot = UIWidget.Pivot.Center;
        }
        int nRemainDamage = 0;
        int maxHp = 1000;

        if (eStageType.tower == ManageScript.MyInformation.typeStage) {
            // A monster is taken from the queue only while the queue has entries and the floor
            // still has monsters left; anything else is treated as a cleared floor.
            if ((0 < floorMonsterQueue.Count) &&(0 != (nTowerMonsterTotalCount - ManageScene.m_Instance.m_MakeGame.killMonster))) {     //  몬스터가 큐에 저장되어있으면
                selectMonster = floorMonsterQueue.Dequeue();
                updateMonsterGauge();
                
                if(0 == floorMonsterQueue.Count && null != sfxBossGauge) {
                    sfxBossGauge.enableBossGauge();
                }
            }
            else {
                // Floor cleared: the boss gauge is turned off, CheckTowerClearEnd waits for the
                // puzzle, the door opens and the touch label shows. selectMonster becomes 0 so
                // that the design lookup below can fail and the sprite uses id 0.
                MyDebug.Log("isClear() "+ ManageScene.m_Instance.m_MakePuzzle.isClear());
                MyDebug.Log("ManageScript.MyInformation.nRemainDamage "+ ManageScript.MyInformation.nRemainDamage);
                MyDebug.Log("killMonster"+ killMonster);
                MyDebug.Log("TowerKillMonster"+ ManageScene.m_Instance.m_MakeGame.nTowerMonsterTotalCount);

                if(null != ManageScene.m_Instance.m_MakeGame.sfxBossGauge) {
                    ManageScene.m_Instance.m_MakeGame.sfxBossGauge.disableBossGauge();
                }
                StartCoroutine("CheckTowerClearEnd");

                sfxOpenDoor.OnDoorRight();

                if (null != TouchLabelObject) TouchLabelObject.gameObject.SetActive(true);

                if (!ManageScript.getIntToBit(ManageScript.MyInformation.isTutorial, (int)eTutorialFlagBit.next)
                    && eStageType.tower == ManageScript.MyInformation.typeStage) {
                    OnNextTower2Tutorial();
                }
                else {
                    isFloorMonsterClear = true;
                }

                selectMonster = 0;
            }
        }
        else {
            // Every stage type other than tower picks a random monster id.
            selectMonster = getRandomMonster();
        }
        
        // Tower monsters take HP from their design entry and get an AiInstance driven by the
        // design AI id. Other stages use the QUESTMONSTERHP config value for every monster, and
        // Convert.ToInt32 throws if that value is not numeric. An id missing from the table gives
        // 0 HP and an empty name.
        if (ManageScript.MyInformation.design.m_dicDesignMonster.ContainsKey((short)selectMonster)) {
            designData.stDesignMonster design_monster = new designData.stDesignMonster();
            if (ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue((short)selectMonster, out design_monster)) {
				if (eStageType.tower == ManageScript.MyInformation.typeStage) {	
					maxHp = design_monster.m_tHp;
					// floor monster는 AiId를 따로 정의한다.


					AiInstance mAi = ((UnityEngine.Component)Monster).gameObject.AddComponent<AiInstance>();
					mAi.initializeAI(AiInstance.eObjectState.ai_state_tower, design_monster.m_tAiId, design_monster.m_tId, ManageScript.MyInformation.tTotalCrashCount, ManageScript.MyInformation.byPuzzleSizeX, ManageScript.MyInformation.byPuzzleSizeY, null);
				}
				else {
					maxHp = System.Convert.ToInt32(ManageScript.getDesignGameConfig("QUESTMONSTERHP"));
				}
                // The language table is read with the indexer, so the monster's name id must exist
                // in it or a KeyNotFoundException is thrown.
                updateOtherName(ManageScript.MyInformation.design.m_dicDesignLanguage[design_monster.m_nNameLanguageId].getString(), 30);
            }
            else {
                maxHp = 0;
                updateOtherName(string.Empty);
            }
        }
        else {
            maxHp = 0;
            updateOtherName(string.Empty);
        }
        
      
        ManageScript.MyInformation.curOtherId = (short)selectMonster; 
        SpriteMonster.atlas = (AssetBundleManager.Instance.GetAssetBundle("monster_renewal_01/", "prefab_monster_m_01") as UnityEngine.GameObject).GetComponent<UIAtlas>();
        SpriteMonster.spriteName = designData.getMonsterImage((short)selectMonster);

        ManageScript.MyInformation.maxOtherHp = maxHp;

        // Leftover damage is spent on the new monster. With maxHp 1000 and 400 left, HP becomes
        // 600. With 1300 left, the local value is -300, so 300 is carried on and HP is 0.
        if(0 < ManageScript.MyInformation.nRemainDamage) {
            nRemainDamage = maxHp - ManageScript.MyInformation.nRemainDamage;
            ManageScript.MyInformation.nRemainDamage = 0;


            if (nRemainDamage < 0) {
                ManageScript.MyInformation.nRemainDamage += -nRemainDamage;
                ManageScript.MyInformation.curOtherHp = 0;
            }
            else {
                ManageScript.MyInformation.curOtherHp = nRemainDamage;
            }
        }
        else {
            ManageScript.MyInformation.curOtherHp = maxHp;
        }

        // A tower floor with no monsters left always shows an empty bar. Otherwise the bar is the
        // current-to-max ratio, and the curOtherHp check further down resends 0 whenever the
        // monster starts with no HP.
        if (eStageType.tower == ManageScript.MyInformation.typeStage
            && 0 >= ManageScene.m_Instance.m_MakeGame.nTowerMonsterTotalCount - ManageScene.m_Instance.m_MakeGame.killMonster) {
            updateOtherHP(0);
        }
        else {
            MyDebug.Log(string.Empty + (float)ManageScript.MyInformation.curOtherHp);
            MyDebug.Log(string.Empty + (float)ManageScript.MyInformation.maxOtherHp);
            MyDebug.Log(string.Empty + (float)ManageScript.MyInformation.curOtherHp / ManageScript.MyInformation.maxOtherHp);

            updateOtherHP((float)ManageScript.MyInformation.curOtherHp / ManageScript.MyInformation.maxOtherHp);
        }

        AnchorMonster.side = UIAnchor.Side.TopLeft;
        AnchorMonster.relativeOffset = new Vector2(0.769f, -0.114f);

        // Vertical padding is the gap between 0.231 and its width-relative height, scaled by the
        // screen height.
        StretchMonster.borderPadding = new Vector2(0, (0.231f - ManageScript.getRelativeHeightSizeFromTargetWidth(0.231f)) * MyScreen.height);

        formCurrentMonster = Monster;
		
		// The battle effect is rebound to the new monster before its regen animation plays.
		sfxBattle.setSFX(ManageScene.m_Instance.m_MakeGame.formCurrentMonster, ManageSFXBattle.SFXtype.sfx_monster_action);
		sfxBattle.rezen(ManageSFXBattle.SFXtype.sfx_monster_action);

        if (0 >= ManageScript.MyInformation.curOtherHp) {
            updateOtherHP(0);
        }

		setOtherStat(eStageType.tower);

        // Runs once per stage, guarded by isWinEffect: a normal, non-tutorial stage whose puzzle
        // is clear and whose leftover damage is exactly 0. The bonus is added to the score, and
        // the end request goes through the win sound's reward callback on the net connection.
        if (MakePuzzle.instance.isClear() && false == isWinEffect && eStageType.normal == ManageScript.MyInformation.typeStage && 0 == ManageScript.MyInformation.nRemainDamage && eSceneType.tutorial != ManageScript.MyInformation.typeScene) {
			ManageScript.MyInformation.SetIsStageClear(true);

            int key_bonus_score = ManageScript.MyInformation.calcBonusScore();

            ManageScript.MyInformation.scoreBonus = key_bonus_score;
            updateScore();

            // Order: result flag 1, score plus bonus, max combo, double count, current HP, max HP,
            // kills and time / 100. The kill count is boxed here, so the increment below is not
            // included in the values sent.
            object[] parameters = new object[8] {
                (byte)(1)
                , (int)(ManageScript.MyInformation.score) + key_bonus_score
                , (int)(ManageScript.MyInformation.maxCombo)
                , ManageScript.MyInformation.sumDouble
                , ManageScript.MyInformation.curHp
                , ManageScript.MyInformation.maxHp
				, instance.killMonster
				, (int)(instance.currentTime / 100)
            };

            ManageSFXOnce sfxStageWin = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_win);
			sfxStageWin.sfxRewardResultFunc += new ManageSFXOnce.rewardMethod(networkMain.Instance.net.SendSingleEnd);
            sfxStageWin.MethodParameter = parameters;

            // The monster that was just spawned is removed at once, counted as a kill, and its HP
            // and name are cleared.
            sfxBattle.die(ManageSFXBattle.SFXtype.sfx_monster_action);
            killMonster++;


            if (null != formCurrentMonster) {
                Destroy(formCurrentMonster.gameObject);
            }

            ManageScript.MyInformation.curOtherHp = 0;
            updateOtherHP((float)0);

            ManageScript.MyInformation.maxOtherHp = 0;
            updateOtherName(string.Empty);




            isWinEffect = true;
        }

        // The kill sound plays only when a real monster id was chosen, so it stays silent after a
        // tower floor is cleared.
        if (0 < selectMonster) {
            ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___monster_kill_01);
        }

        // Normal stages save single-play progress after every monster change, including the final
        // one that ends the stage.
        if (eStageType.normal == ManageScript.MyInformation.typeStage) {
            ManageScript.MyInformation.SaveSingleData();
        }

	}
}
