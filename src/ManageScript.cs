/*
 * A central MonoBehaviour that holds game-wide static state and routes scene changes, popups,
 * sound, network callbacks and assorted UI helpers. Initialize must run before most members: it
 * finds or creates the MyInformation object, takes the sound maker from ManageScene, adds popup
 * makers to this GameObject and builds the content for whichever level is loaded. ChangeScene is
 * the single entry for scene switches; it records the previous and new scene type, wipes account
 * data on return to title, may divert to a tutorial prompt, asks the server for notices and hands
 * the load to AutoFade. Update polls flags raised elsewhere (isCarrierUse, isDisconnect), the
 * Android back key and the loading-bar alpha, and does nothing while isLoadScene is set. Static
 * helpers cover label styling from the language table, screen-relative sizing, bit flags,
 * screenshots, texture downloads and local file caching.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using nsNetwork;

public partial class ManageScript : MonoBehaviour {
	
	public static bool isDebug = true;     					// debug mode
	/// <summary>
	/// isDevelopment is the only one of these flags read in this class; it enables the OnGUI
	/// counting below.
	/// </summary>
	public static bool isDevelopment = true;				// 개발자 모드 [ false: service, true: Development ]
	public static bool isRaltarex = true; 					// raltarex 전용 [ false: service, true: raltarex ]
	public static bool isRuleModify = true;					// pvp 등급전 rule
	
	/// <summary>
	/// Shared random generator; public, so assigning it directly replaces the generator every
	/// caller of the property gets.
	/// </summary>
	public static MersenneTwister mMersenneTwister = null;	
	
	/// <summary>
	/// Lazily creates the generator on the first read and returns the same object on every later
	/// read.
	/// </summary>
	public static MersenneTwister MersenneTwister{
		get{
			if(null == mMersenneTwister){
				mMersenneTwister = new MersenneTwister();
			}
			
			return mMersenneTwister;
		}
	}
			
	/// <summary>
	/// nCount1 counts draws of 0 and nCount2 draws of 1 made in OnGUI.
	/// </summary>
	public static long nCount1 = 0;
	public static long nCount2 = 0;
	/// <summary>
	/// Unity can call OnGUI several times per frame (once per GUI event), so each call, not each
	/// frame, draws a value and bumps one counter; nothing happens until MyInformation exists or
	/// outside development mode.
	/// </summary>
	void OnGUI() {
		if(isDevelopment){
			if(null != MyInformation) {
				
				GUIStyle _style = new GUIStyle((GUIStyle)"label");
				_style.fontSize = 10;

				_style.normal.textColor = new Color(1.0f, 0.61960787f, 0.3137255f, 1.0f);
				
				// Next(0, 2) returns 0 or 1, so the two counters split the calls between them.
				if( 0 == MersenneTwister.Next(0, 2 ) )
				{
					nCount1++;
				}
				else
				{
					nCount2++;
				}			
			}
		}	
	}

	/// <summary>
	/// Set by OnEnable and Initialize and cleared by OnDestroy; static members such as ChangeScene
	/// and the quiesce handlers reach instance fields through it, so they need a live, enabled
	/// ManageScript.
	/// </summary>
	public static ManageScript instance = null;
	public static GameObject MyObject = null;
	/// <summary>
	/// Found or created in Initialize; most static helpers below dereference it and its design
	/// tables with no null check, so Initialize must have set it first.
	/// </summary>
	public static ManageInformation MyInformation = null;
	/// <summary>
	/// The one full-screen black sprite built by MakeLoadingBar or MakeLoadingBar2; Update destroys
	/// it once its alpha drops below 0.01, and the OnLoadingBarFinish handlers destroy it directly.
	/// </summary>
	public static Transform formLoadingBar = null;
	public static bool isAbnormalLoadScene = false;								// 로딩창 멈춤시 로그인화면으로 떙김
	public static Connector.ConnectServer isAbnormalLoadScene_connectServer = Connector.ConnectServer.connect_size;
	
	/// <summary>
	/// Latch set when ChangeScene starts a switch; while true, later ChangeScene calls return at
	/// once and Update skips all its work. ChangeScene itself clears it only on the paths where it
	/// cancels the switch.
	/// </summary>
	public static bool isLoadScene = false;										// 씬 비정상 로드 방지
	
	/// <summary>
	/// When not empty, OnLoadingBarFinish loads this level; the name is reset to empty after every
	/// finish call.
	/// </summary>
	private string strNextSceneName = string.Empty;
	/// <summary>
	/// Scene name that the parameterless ChangeScene overload passes on.
	/// </summary>
	public string delayScene = string.Empty;
	/// <summary>
	/// The 640×960 design resolution (aspect 0.667) that the sizing helpers and poppScreenCorrect
	/// compare the real screen against.
	/// </summary>
	public static float targetResolution_Width = 640.0f;						// 기기 대응 1
	public static float targetResolution_Height = 960.0f;						// 기기 대응 2
	/// <summary>
	/// Both this object and screenShot are replaced by getRenderTexture, which destroys the
	/// previous ones before building new ones.
	/// </summary>
	public static GameObject objectScreenShot = null;							// screenShot object
	public static Texture2D screenShot = null;									// screenShot force restore
	
	/// <summary>
	/// Start and end values for popup tweens: scale closes down to 0.001, content alpha runs 1 to 0
	/// and the backdrop 0.7 to 0. Each pairs with a curve from InitAnimationCurve and a 0.2 second
	/// duration below.
	/// </summary>
	public static Vector3 PopUpOpenScale = new Vector3(1.0f, 1.0f, 1.0f);
	public static Vector3 PopUpCloseScale = new Vector3(0.001f, 0.001f, 0.001f);
	
	public static float PopUpOpenAlpha = 1.0f;
	public static float PopUpCloseAlpha = 0.0f;
	
	public static float PopUpOpenBackAlpha = 0.7f;
	public static float PopUpCloseBackAlpha = 0.0f;
	
	/// <summary>
	/// These six curves stay null until InitAnimationCurve copies them from the design data.
	/// </summary>
	public static AnimationCurve PopUpOpenScaleCurve;
	public static AnimationCurve PopUpCloseScaleCurve;
	
	public static AnimationCurve PopUpOpenAlphaCurve;
	public static AnimationCurve PopUpCloseAlphaCurve;
	
	public static AnimationCurve PopUpOpenBackAlphaCurve;
	public static AnimationCurve PopUpCloseBackAlphaCurve;
	
	public static float PopUpOpenScaleDuration = 0.2f;
	public static float PopUpCloseScaleDuration = 0.2f;
	
	public static float PopUpOpenAlphaDuration = 0.2f;
	public static float PopUpCloseAlphaDuration = 0.2f;
	
	public static float PopUpOpenBackAlphaDuration = 0.2f;
	public static float PopUpCloseBackAlphaDuration = 0.2f;
	
	/// <summary>
	/// ParentObject and PrefabNGUIObject are handed, with ManageScene's label prefab, to each popup
	/// maker that Initialize creates.
	/// </summary>
	public Transform ParentObject = null;
	public Transform PrefabObject = null;
	public Transform PrefabNGUIObject = null;
	
	public bool isSFXUse = true;
	
	public bool isTimerView = false;
	
	/// <summary>
	/// Taken from ManageScene in Initialize; the sound wrappers below only touch it after checking
	/// isInitialize, which Initialize sets right after this assignment.
	/// </summary>
	private MakeSound scriptMakeSound = null;
	private MakeOpenning scriptMakeOpenning = null;
	private MakeTitle scriptMakeTitle = null;
	/// <summary>
	/// Each scene maker is fetched from ManageScene only when its level is the one loaded during
	/// Initialize, so on other levels these stay null.
	/// </summary>
	private MakeStage scriptMakeStage = null;
	private MakeGame scriptMakeGame = null;
	private MakePuzzle scriptMakePuzzle = null;
	private MakeCharacter scriptMakeCharacter = null;
	private MakeTutorial scriptMakeTutorial = null;
	private MakeTower scriptMakeTower = null;
	private MakeCollection scriptMakeCollection = null;
	public MakeMulti scriptMakeMulti = null;
	
	/// <summary>
	/// Initialize adds each popup maker to this GameObject only when its field is still null, so a
	/// component already assigned is kept.
	/// </summary>
	public MakePopUpRewardDefeat scriptMakePopUpRewardDefeat = null;
	public MakePopUpRewardVictory scriptMakePopUpRewardVictory = null;
	public MakePopUpRewardRenewal scriptMakePopUpRewardRenewal = null;
	public MakePopUpStorage scriptMakePopUpStorage = null;
	public MakePopUpStage scriptMakePopUpStage = null;
	private MakeTopPopUp scriptMakeTopPopUp = null;
	public MakePopUpTowerRank scriptMakeTowerRank = null;
	
	public MakePopUpDayEvent scriptMakePopUpDayEvent = null;
	public MakePopUpRankRewardPvp scriptMakePopUpRankRewardPvp = null;
	public MakePopUpRankRewardTower scriptMakePopUpRankRewardTower = null;

	// background
	private static Transform BackGround = null;
	
	
	/// <summary>
	/// isSoundEffect gates the PlaySoundEffect overloads, isBackgroundMusic gates
	/// PlayBackgroundMusic and isVibrate gates Vibrate.
	/// </summary>
	public bool isSoundEffect = true;
	public bool isBackgroundMusic = true;
	public bool isPushNotify = true;
	public bool isVibrate = true;
	public bool isDontDestroyTopPopUp = false;									// 맨팝
	/// <summary>
	/// Holds at most one TopPopUpSimple popup: every place here that builds one destroys the
	/// previous object first.
	/// </summary>
	public GameObject TopPopUpObject = null;			// 맨팝
	
	public byte rejectType = 0;
	
	/// <summary>
	/// Set when PlayBackgroundMusic picks a track, including the hidden-stage case that plays none,
	/// and cleared by StopSound.
	/// </summary>
	public bool isAlreadyBackgroundMusic = false;
	/// <summary>
	/// Set once by Initialize; sound wrappers return early until it is true, and a second
	/// Initialize call on the same component returns at once.
	/// </summary>
	public bool isInitialize = false;
	
	/// <summary>
	/// Raised through setCarrierUse; the next Update not blocked by isLoadScene clears it and shows
	/// the OK/cancel download popup.
	/// </summary>
	private bool isCarrierUse = false;												// 3G warning
	
	public int nReason;
	/// <summary>
	/// Polled by Update, which turns it and disconnectReason into one message box and then clears
	/// this flag; disconnectReason is left as is for callBackDisconnect to read.
	/// </summary>
	public bool isDisconnect = false;
	public ANSWER disconnectReason = ANSWER.ANS_SIZE;
	public string strReason = string.Empty;

	/// <summary>
	/// Name being added to or removed from quiesceList; the quiesce handlers reset it to empty
	/// after reshowing the IDMatchOption popup.
	/// </summary>
	public string userName = string.Empty;
	
	
	/// <summary>
	/// Locale parses lowercased config text against these member names, so DEFAULT_LANGUAGE values
	/// must spell kor, jpn or id (in any case) to be recognised.
	/// </summary>
	public enum eLocale {
		none=0,
		kor=1,
		jpn=2,
		id=3,
	}

	public eLocale locale; 

	/// <summary>
	/// Clears the static reference so static callers do not reach a destroyed component; OnEnable
	/// sets it again for whichever ManageScript is enabled last.
	/// </summary>
	void OnDestroy() {
		instance = null;
	}
	
	void OnDisable() {
	}
	
	void OnEnable() {
		instance = this;
	}

	void Awake() {
	}
	
	/// <summary>
	/// The EncryptedPlayerPrefs key list is set before option data is loaded; MyInformation must
	/// already be set at this point or LoadOptionData throws.
	/// </summary>
	void Start() {
		EncryptedPlayerPrefs.keys = new string[]{"KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5"};
		MyInformation.LoadOptionData();
	}

	/// <summary>
	/// Copies six named curves from the design data into the static popup curves; call after the
	/// design tables are loaded, as the popup fields have no other source here.
	/// </summary>
	public static void InitAnimationCurve() {
		PopUpOpenScaleCurve = MyInformation.design.getAnimationCurve("PopupOpenScale");
		PopUpCloseScaleCurve = MyInformation.design.getAnimationCurve("PopupCloseScale");
		
		PopUpOpenAlphaCurve = MyInformation.design.getAnimationCurve("PopupOpenAlpha");
		PopUpCloseAlphaCurve = MyInformation.design.getAnimationCurve("PopupCloseAlpha");
		
		PopUpOpenBackAlphaCurve = MyInformation.design.getAnimationCurve("PopupOpenBackAlpha");
		PopUpCloseBackAlphaCurve = MyInformation.design.getAnimationCurve("PopupCloseBackAlpha");
	}

	/// <summary>
	/// On pause, mutes all audio and pauses the network ping. On resume, unmutes and resumes the
	/// ping unless a shop popup has isPingBlockFlag set or an option popup is open; in those cases
	/// the ping stays paused.
	/// </summary>
	void OnApplicationPause(bool isPause) {
	    if (isPause ) {
	        AudioListener.pause = true;
			if(null != networkMain.Instance)
			{
				networkMain.Instance.pingPause(true);
			}				
			
            // Application is exiting or just pausing...
        } else {
			AudioListener.pause = false;
			if(null != networkMain.Instance)
			{
				// Despite its name, this also turns true when the option popup is open, which
				// likewise keeps the ping paused.
				bool bShopStatus = false;
				GameObject objectShop = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Shop);

				if(null != objectShop)
				{
					PopupShop popupShop = objectShop.GetComponent<PopupShop>();
				
					if(null != popupShop)
					{
						if(popupShop.isPingBlockFlag)
						{
							bShopStatus = true;
						}
					}
				}
				
				if(PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Option ) != null)
				{
					bShopStatus = true;
				}
				
				if(!bShopStatus)
				{
					networkMain.Instance.pingResume();
				}
				
			}
        }
	}
	
	void OnApplicationFocus(bool isFocus) {
	}
	
	void OnApplicationQuit() {
		this.StopSound();
	}
	
	/// <summary>
	/// Invoked by name as the OK handler of the home-scene tutorial popup built in ChangeScene; it
	/// only switches to the tutorial when the title level is loaded.
	/// </summary>
	void OnTutorial() {
		if("title" == Application.loadedLevelName) {
			ChangeScene("tutorial");
		}
	}
	
	/// <summary>
	/// Resets stage state and sends getBitToInt(0), which is 1, as the tutorial value.
	/// </summary>
	void OnNotTutorial() {
		MyInformation.resetStage(false);
		networkMain.Instance.net.SendMyTutorial(ManageScript.getBitToInt(0));
	}
    
	/// <summary>
	/// Coroutine that loads a level asynchronously, yielding the AsyncOperation and logging
	/// progress until isDone.
	/// </summary>
	IEnumerator OnBackgroundChangeScene(string sceneName) {
		AsyncOperation async = Application.LoadLevelAsync(sceneName);
		while (!async.isDone) {
		    MyDebug.Log("================ Loading progress ================ : " + async.progress);
		    yield return async;
		}
	 
		MyDebug.Log ("================ Loading complete ================");
	}
	
	/// <summary>
	/// If a next scene is pending it loads that level; otherwise it destroys the loading bar.
	/// Either way the pending name is cleared so a second call does not reload the same level.
	/// </summary>
	void OnLoadingBarFinish() {
		if (!strNextSceneName.Equals(string.Empty)) {
			Application.LoadLevel(strNextSceneName);
		}
		else if (null != formLoadingBar) {
			Destroy(formLoadingBar.gameObject);
			formLoadingBar = null;
		}
		
		strNextSceneName = string.Empty;
	}
	
	/// <summary>
	/// Destroys the bar without looking at any pending scene name.
	/// </summary>
	void OnLoadingBarFinish2() {
		if (null != formLoadingBar) {
			Destroy(formLoadingBar.gameObject);
			formLoadingBar = null;
		}
	}
	
	/// <summary>
	/// Builds a full-screen black sprite under ManageScene's parent object at z -49 with panel
	/// depth 50, fully transparent at alpha 0. Because Update destroys the bar whenever its alpha
	/// is below 0.01, the alpha must be raised before the next unblocked Update or the bar is
	/// removed right away.
	/// </summary>
	void MakeLoadingBar() {
		Transform formLoading = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
		formLoading.name = "loading";
		formLoading.parent = ManageScene.m_Instance.m_ParentObject.transform;
		formLoading.localPosition = new Vector3(0.0f, 0.0f, -49.0f);
		
		UIPanel panel = formLoading.gameObject.AddComponent<UIPanel>();
		panel.depth = 50;
		
		UISprite sprite = formLoading.GetComponent<UISprite>();
		sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sprite.spriteName = "game_box_4";
		sprite.depth = 10;
		sprite.color = Color.black;
		sprite.alpha = 0.0f;
		
		UIAnchor anchor = formLoading.gameObject.AddComponent<UIAnchor>();
		anchor.runOnlyOnce = false;
		
		// Stretch style Both at relative size 2 makes the sprite twice the screen size on each
		// axis, so the centred box overfills every edge.
		UIStretch stretch = formLoading.gameObject.AddComponent<UIStretch>();
		stretch.runOnlyOnce = false;
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = new Vector2(2.0f, 2.0f);
		
		formLoadingBar = formLoading;
	}
	
	/// <summary>
	/// Same bar named "loading 2" but created opaque (alpha 1), so the screen is covered from the
	/// first frame; it stays until its alpha is taken below 0.01 or a finish handler destroys it.
	/// </summary>
	public void MakeLoadingBar2() {
		Transform formLoading = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
		formLoading.name = "loading 2";
		formLoading.parent = ManageScene.m_Instance.m_ParentObject.transform;
		formLoading.localPosition = new Vector3(0.0f, 0.0f, -49.0f);
		
		UIPanel panel = formLoading.gameObject.AddComponent<UIPanel>();
		panel.depth = 50;
		
		// 처음부터 가려진 상태로 시작
		UISprite sprite = formLoading.GetComponent<UISprite>();
		sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
		sprite.spriteName = "game_box_4";
		sprite.depth = 10;
		sprite.color = Color.black;
		sprite.alpha = 1.0f;
		
		UIAnchor anchor = formLoading.gameObject.AddComponent<UIAnchor>();
		anchor.runOnlyOnce = false;
		
		UIStretch stretch = formLoading.gameObject.AddComponent<UIStretch>();
		stretch.runOnlyOnce = false;
		stretch.style = UIStretch.Style.Both;
		stretch.relativeSize = new Vector2(2.0f, 2.0f);
		
		formLoadingBar = formLoading;
	}
	
	public void ChangeScene()
	{
		ChangeScene(delayScene);
	}
	
	/// <summary>
	/// Steps in order: refuse while a fade runs or a switch is latched; latch isLoadScene; record
	/// previous and new scene type; per-scene resets and the home gates, which may cancel; notice
	/// request; stop sound, clear waiting data, set AutoFade packet waits; start the fade to black.
	/// Enum.Parse throws for a name not in eSceneType, so sceneName must be an exact member name.
	/// </summary>
	public static void ChangeScene(string sceneName)
	{
		if (AutoFade.Fading) {
			return;
		}
		
		if (isLoadScene) {
			return;
		}
		
		MyDebug.Log ("ChangeScene() - prev:" + MyInformation.typeScene.ToString() + ", after:" + sceneName);
		
		isLoadScene = true;
		
		// 씬 이전값을 보관하자.
		if(null != MyInformation) {
			MyInformation.typeScenePrev = MyInformation.typeScene;
			MyInformation.typeScene = (eSceneType)Enum.Parse(typeof(eSceneType), sceneName);
			// Leaving any scene other than tower or game resets the tower type, so a tower type
			// survives only while moving between tower and game.
			if (MyInformation.typeScenePrev != eSceneType.tower &&
				MyInformation.typeScenePrev != eSceneType.game) {
				MyInformation.currentTowerType = MakeTower.towerType.tower_normal;
			}
		}
		
		// Every switch that passes the guards makes slot 1 the playing character, before any
		// per-scene early return below.
		MyInformation.CurrentPlayCharacter = MyInformation.CurrentCharacterSlot1;
		
		// Returning to title wipes cached account data: character, friend, storage and stage
		// collections, all currencies, action points, stage progress, banners, notifications and
		// match flags.
		if (sceneName.Equals("title")) {
			MyInformation.isSingleTestMode = false;
			MyInformation.m_dicCharacter.Clear();
			MyInformation.m_dicFriendInfo.Clear();
			MyInformation.m_dicFriendRequestInfo.Clear();
			MyInformation.m_dicFriendRecommendInfo.Clear();
			MyInformation.m_dicFriendSearchInfo.Clear();
			MyInformation.m_dicGiftStorage.Clear();
			MyInformation.m_dicNormalStorage.Clear();
			MyInformation.m_dicStageClear.Clear();
			MyInformation.m_dicStageClearFixedPuzzleList.Clear();
			MyInformation.m_lstHidden.Clear();
			MyInformation.cash = 0;
			MyInformation.realCash = 0;
			MyInformation.eventCash = 0;
			MyInformation.money = 0;
			MyInformation.key = 0;
			MyInformation.apSingle = 0;
			MyInformation.apMulti = 0;
			MyInformation.apTower = 0;
			MyInformation.lastStage = 0;
			MyInformation.lastMyCharStage = 0;
			MyInformation.resetStage(false);
			MyInformation.dicBanner.Clear();
			MyInformation.nCountTotal = 0;
			MyInformation.byCountPerDay	= 0;
			// Set to 100 rather than 0, as it stands.
			MyInformation.byLastUpdateDay = 100;
			ShowNotification.Instance.Clear();
			
			MyInformation.isPuzzleClear = false;
			MyInformation.isNextSingleStage = false;
			MyInformation.isCurrentSingleStage = false;
			MyInformation.isReMultiMatch = false;
			MyInformation.isCurrentTowerFloor = false;
		}
		
				
		// Home is gated twice. An invalid start party bumps invalidPartyCount; once it exceeds 5
		// the game quits with the latch still set, otherwise party 1 is requested, isInvalidParty
		// is raised and the latch is released so a later call can retry. The switch is abandoned
		// in both cases.
		if (sceneName.Equals("home")) {
			
			if (MyInformation.validateStartAtParty(MyInformation.partyID) == false ) {
				MyInformation.invalidPartyCount ++;
				if (MyInformation.invalidPartyCount > 5) {
					GameQuit();
				}
				else {
					networkMain.Instance.net.SendCharacterActiveParty(1);
					MyInformation.isInvalidParty = true;
					isLoadScene = false;
				}
				return;
			}
			// While isTutorial is 0, a tutorial prompt replaces the switch: any old top popup is
			// destroyed, the prompt is shown without a quit button and the latch is released.
			if( 0 == MyInformation.isTutorial ) {
				if (null != instance.TopPopUpObject) {
			        GameObject.Destroy(instance.TopPopUpObject);
			    }
			    
				instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple TopPopUp = instance.TopPopUpObject.AddComponent<TopPopUpSimple>();				// 맨앞에 중요팝업	
				TopPopUp.setMainString(6121);
				TopPopUp.setDescriptionString(6138);							// 설명
				TopPopUp.setOkString(6001);
	        	TopPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
	        	TopPopUp.setQuitButton(false);
	        	// OKmethodToInvoke holds a method name, so renaming OnTutorial breaks this
	        	// prompt's OK button.
	        	TopPopUp.scriptToInvoke = instance;
	        	TopPopUp.OKmethodToInvoke = "OnTutorial";
				TopPopUp.showTopPopUp();
				isLoadScene = false;
				return;
			}
			else {
				// Reaching home from anything but title discards single-stage data; coming
				// straight from title keeps it.
				if (MyInformation.typeScenePrev != eSceneType.title) {
					MyInformation.DeleteSingleData();
				}
			}
		}
		
		// Maps the target scene to a notice position: openning 1, home 2, worldMap 3, game 4,
		// character 5, tutorial 6, tower 7, collection 8, multiplay 9, gacha 10, friend 11. Title
		// and unlisted names stay 0 and send no request; e.g. "tower" sends 7.
		int callPosition = 0;
		if (sceneName.Equals("openning")) {
			callPosition = 1;
		}
		else if (sceneName.Equals("home")) {
			callPosition = 2;
		}
		else if (sceneName.Equals("worldMap")) {
			callPosition = 3;
		}
		else if (sceneName.Equals("game")) {
			callPosition = 4;
		}
		else if (sceneName.Equals("character")) {
			callPosition = 5;
		}
		else if (sceneName.Equals("tutorial")) {
			callPosition = 6;
		}
		else if (sceneName.Equals("tower")) {
			callPosition = 7;
		}
		else if (sceneName.Equals("collection")) {
			callPosition = 8;
		}
		else if (sceneName.Equals("multiplay")) {
			callPosition = 9;
		}
		else if (sceneName.Equals("gacha")) {
			callPosition = 10;
		}
		else if (sceneName.Equals("friend")) {
			callPosition = 11;
		}
		
		if (callPosition > 0) {
			networkMain.Instance.net.SendRequestNotice(callPosition);
		}
		
		instance.StopSound();
		WaitingScreen.LoadData(string.Empty);
		AutoFade.Instance.m_WaitForFadeInPakcet = false;
		AutoFade.Instance.m_WaitForPacket = false;
		
		// typeScene already holds the destination here, so multiplay, tower and gacha set both
		// AutoFade packet-wait flags, which were cleared for every other scene just above.
		if (MyInformation.SceneEquals(eSceneType.multiplay)) {
			AutoFade.Instance.m_WaitForPacket = true;
			AutoFade.Instance.m_WaitForFadeInPakcet = true;
		}
		else if (MyInformation.SceneEquals(eSceneType.tower)) {
			AutoFade.Instance.m_WaitForPacket = true;
			AutoFade.Instance.m_WaitForFadeInPakcet = true;
		}
		else if (MyInformation.SceneEquals(eSceneType.gacha)) {
			AutoFade.Instance.m_WaitForPacket = true;
			AutoFade.Instance.m_WaitForFadeInPakcet = true;
		}
		
		// Fade to the new level over 2.5 and 2.5 seconds through black.
		AutoFade.LoadLevel(sceneName, 2.5f, 2.5f, Color.black);
		
	}
	
	/// <summary>
	/// Plays the popup sound only when showing, then forwards to the stage popup maker from
	/// Initialize; the tower-rank and PopUp*Action wrappers below follow the same pattern.
	/// </summary>
	public void PopUpStage(bool bShow, MakePopUpStage.ePopUpType eType) {
		if(bShow) {
			this.PlaySoundEffect(eSoundName.interface___pop_up_01);
		}
		
		this.scriptMakePopUpStage.PopUp(bShow, eType);
		MyDebug.Log("PopUpStage");
	}
	public void PopUpTowerRank(bool bShow, MakePopUpTowerRank.ePopUpType eType) {
		if(bShow) {
			this.PlaySoundEffect(eSoundName.interface___pop_up_01);
		}
		
		this.scriptMakeTowerRank.PopUp(bShow, eType);
		MyDebug.Log("PopUpTowerRank");
	}
	
	/// <summary>
	/// Adds a fresh PopupShop to the popup object PopupManager returns and initialises it with the
	/// requested shop type.
	/// </summary>
	public void PopUpShop(bool bShow, PopupShop.eShopType eType) {
		if(bShow) {
			this.PlaySoundEffect(eSoundName.interface___pop_up_01);
		}
		
		MyDebug.Log("PopUpShop() - " + MyInformation.BirthDate);
		
		// While BirthDate is still 0 the birth-date popup opens instead, carrying eType, and the
		// shop does not open in this call.
		if(0 == MyInformation.BirthDate) {
			GameObject objectPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.BirthDate);
			PopupBirthDate popupBirthDate = objectPopup.AddComponent<PopupBirthDate>();
			popupBirthDate.InitPopup(eType);
		
			return;
		}
		
		GameObject objectShop = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
		PopupShop popupShop = objectShop.AddComponent<PopupShop>();
		popupShop.InitPopup(eType);
		
		MyDebug.Log("PopUpShop");
	}
	
	/// <summary>
	/// Unlike the wrappers above, this and the two rank-reward popups play the sound on every call.
	/// </summary>
	public void PopUpDayEvent(bool bOpenCheck)
	{
		PlaySoundEffect(eSoundName.interface___pop_up_01);
		
		scriptMakePopUpDayEvent.PopUp(bOpenCheck);
	}
	
	public void PopUpRankRewardPvp()
	{
		PlaySoundEffect(eSoundName.interface___pop_up_01);
		
		scriptMakePopUpRankRewardPvp.PopUp();
	}
	
	public void PopUpRankRewardTower()
	{
		PlaySoundEffect(eSoundName.interface___pop_up_01);
		
		scriptMakePopUpRankRewardTower.PopUp();
	}


	/// <summary>
	/// With no live ManageScript it skips ChangeScene's guards, fade and bookkeeping and loads the
	/// game level directly.
	/// </summary>
	public static void GameStart() {
		if (null != instance)
		{
			ChangeScene("game");
		}
		else
		{
			Application.LoadLevel("game");
		}
	}
	
	public void PopUpRewardDefeatAction(bool bShow, MakePopUpRewardDefeat.ePopUpType eType) {
		if(bShow) {
			this.PlaySoundEffect(eSoundName.interface___pop_up_01);
		}
		
		this.scriptMakePopUpRewardDefeat.PopUp(bShow, eType);
	}
	
	public void PopUpRewardVictoryAction(bool bShow, MakePopUpRewardVictory.ePopUpType eType) {
		if(bShow) {
			this.PlaySoundEffect(eSoundName.interface___pop_up_01);
		}
		
		this.scriptMakePopUpRewardVictory.PopUp(bShow, eType);
	}
	
	/// <summary>
	/// Also clears the puzzle's sound effects when a puzzle maker exists, whether showing or
	/// hiding.
	/// </summary>
	public void PopUpRewardRenewalAction(bool bShow, MakePopUpRewardRenewal.ePopUpType eType) {
		if(bShow) {
			this.PlaySoundEffect(eSoundName.interface___pop_up_01);
		}
		
		this.scriptMakePopUpRewardRenewal.PopUp(bShow, eType);
		
		if(null != MakePuzzle.instance) {
			MakePuzzle.instance.clearSFX();
		}
	}
	
	public void PopUpStorageAction(bool bShow, MakePopUpStorage.ePopUpType eType) {
		if(bShow) {
			this.PlaySoundEffect(eSoundName.interface___pop_up_01);
		}
		
		this.scriptMakePopUpStorage.PopUp(bShow, eType);
	}
	

	/// <summary>
	/// While this option popup exists, OnApplicationPause keeps the network ping paused on resume.
	/// </summary>
	public void PopUpOption() {
		GameObject objectPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Option);
		PopupOption popupOption = objectPopup.AddComponent<PopupOption>();
		popupOption.InitPopup();
	}
	
	/// <summary>
	/// Always stops the current sound first, then returns without playing if setup has not run or
	/// music is off. The loop chosen depends on typeScene and, for game and tutorial, on typeStage;
	/// e.g. game with multi_ai plays the multi-battle loop. Hidden stages set the flag but play
	/// nothing, and unlisted scenes or stage types leave music stopped.
	/// </summary>
	public void PlayBackgroundMusic() {
		this.StopSound();
		
		if(false == isInitialize) {
			return;
		}
		if(false == isBackgroundMusic) {
			return;
		}
			
		if (ManageInformation.instance.typeScene.Equals(eSceneType.title)) {
			MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_single_stage_01);
			isAlreadyBackgroundMusic = true;
		}
		else if (ManageInformation.instance.typeScene.Equals(eSceneType.game)) {
			switch(ManageInformation.instance.typeStage) {
			case eStageType.normal:
				MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_single_stage_01);
				isAlreadyBackgroundMusic = true;
				break;
			case eStageType.hidden:
				isAlreadyBackgroundMusic = true;
				break;
			case eStageType.multi:
			case eStageType.multi_ai:
				MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_multi_battle_01);
				isAlreadyBackgroundMusic = true;
				break;
			case eStageType.tower:
				MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_tower_in_game_01);
				isAlreadyBackgroundMusic = true;
				break;
			}
		}
		else if (ManageInformation.instance.typeScene.Equals(eSceneType.home)) {
			MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_character_lobby_01);
			isAlreadyBackgroundMusic = true;
		}
		else if (ManageInformation.instance.typeScene.Equals(eSceneType.worldMap)) {
			MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_lobby_01);
			isAlreadyBackgroundMusic = true;
		}
		else if (ManageInformation.instance.typeScene.Equals(eSceneType.tower)) {
			MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_tower_lobby_01);
			isAlreadyBackgroundMusic = true;
		}
		else if (ManageInformation.instance.typeScene.Equals(eSceneType.character)) {
			MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_character_lobby_01);
			isAlreadyBackgroundMusic = true;
		}
		else if (ManageInformation.instance.typeScene.Equals(eSceneType.multiplay)) {
			MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_multi_lobby_01);
			isAlreadyBackgroundMusic = true;
		}
		else if (ManageInformation.instance.typeScene.Equals(eSceneType.collection)) {
			MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_single_stage_01);
			isAlreadyBackgroundMusic = true;
		}
		else if (ManageInformation.instance.typeScene.Equals(eSceneType.tutorial)) {
			switch(ManageInformation.instance.typeStage) {
			case eStageType.normal:
				MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_single_stage_01);
				isAlreadyBackgroundMusic = true;
				break;
			case eStageType.hidden:
				isAlreadyBackgroundMusic = true;
				break;
			case eStageType.multi:
			case eStageType.multi_ai:
				MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_multi_battle_01);
				isAlreadyBackgroundMusic = true;
				break;
			case eStageType.tower:
				MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_tower_in_game_01);
				isAlreadyBackgroundMusic = true;
				break;
			}
		}
		else if (ManageInformation.instance.typeScene.Equals(eSceneType.gacha)) {
			MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_character_lobby_01);
			isAlreadyBackgroundMusic = true;
		}
		else if (ManageInformation.instance.typeScene.Equals(eSceneType.friend)) {
			MakeSound.instance.PlayLoopSound(eSoundName.bgm___bgm_lobby_01);
			isAlreadyBackgroundMusic = true;
		}
	}
	
	/// <summary>
	/// Silently ignored before Initialize or when effects are off; the two overloads below add a
	/// target object and looping under the same checks.
	/// </summary>
	public void PlaySoundEffect(eSoundName soundName) {
		if(false == isInitialize) {
			return;
		}
		if(false == isSoundEffect) {
			return;
		}
		
		scriptMakeSound.PlaySound(soundName);
	}
	
	public void PlaySoundEffect(GameObject targetObject, eSoundName soundName) {
		if(false == isInitialize) {
			return;
		}
		if(false == isSoundEffect) {
			return;
		}
		
		scriptMakeSound.PlaySound(targetObject, soundName);
	}
	
	public void PlaySoundEffectLoop(GameObject targetObject, eSoundName soundName) {
		if(false == isInitialize) {
			return;
		}
		if(false == isSoundEffect) {
			return;
		}
		
		scriptMakeSound.PlayLoopSound(targetObject, soundName);
	}
	
	/// <summary>
	/// Also clears isAlreadyBackgroundMusic, so the flag reads false whenever nothing has been
	/// started since.
	/// </summary>
	private void StopSound() {
		if(false == isInitialize) {
			return;
		}
		
		scriptMakeSound.StopSound();
		
		isAlreadyBackgroundMusic = false;
	}
	
	public void PauseBackgroundSound() {
		this.PauseSound();
	}
	
	private void PauseSound() {
		if(false == isInitialize) {
			return;
		}
		
		scriptMakeSound.PauseSound();
	}
	
	private void ResumeSound() {
		if(false == isInitialize) {
			return;
		}
		
		scriptMakeSound.ResumeSound();
	}
	
	/// <summary>
	/// Does nothing when the vibrate option is off; otherwise it calls the device vibration.
	/// </summary>
	private void Vibrate() {
		if(false == isVibrate) {
			return;
		}
		
		Handheld.Vibrate();
	}
	
	/// <summary>
	/// One-time setup per component: finds the GameObject tagged MyInformation or creates it with
	/// ManageInformation, instanceData and designData, wires sound, registers this as instance,
	/// adds missing popup makers, then runs the setup for the level named by
	/// Application.loadedLevelName.
	/// </summary>
	public void Initialize() {
		if(true == isInitialize) {
			return;
		}
		
        // When the tagged object is found, MyInformation is not reassigned here, so the static
        // must already hold its component.
        MyObject = GameObject.FindWithTag("MyInformation");
        if (null == MyObject) {
            MyObject = new GameObject("MyInformation");
            MyObject.tag = "MyInformation";
            MyInformation = MyObject.AddComponent<ManageInformation>();
			MyInformation.myInfo = MyObject.AddComponent<instanceData>();
			MyInformation.design = MyObject.AddComponent<designData>();
        }
			
		scriptMakeSound = ManageScene.m_Instance.m_MakeSound;
		
		isInitialize = true;
		
		instance = this;
		
		// The first six makers get the parent and prefabs; the day-event and rank-reward makers
		// are only added.
		if(null == scriptMakePopUpRewardDefeat) {
			scriptMakePopUpRewardDefeat = this.gameObject.AddComponent<MakePopUpRewardDefeat>();
			scriptMakePopUpRewardDefeat.initialize(ParentObject, PrefabNGUIObject, ManageScene.m_Instance.m_PrefabNGUILabel);
		}
		
		if(null == scriptMakePopUpRewardVictory) {
			this.scriptMakePopUpRewardVictory = this.gameObject.AddComponent<MakePopUpRewardVictory>();
			scriptMakePopUpRewardVictory.initialize(ParentObject, PrefabNGUIObject, ManageScene.m_Instance.m_PrefabNGUILabel);
		}
		
		if(null == scriptMakePopUpRewardRenewal) {
			this.scriptMakePopUpRewardRenewal = this.gameObject.AddComponent<MakePopUpRewardRenewal>();
			this.scriptMakePopUpRewardRenewal.initialize(ParentObject, PrefabNGUIObject, ManageScene.m_Instance.m_PrefabNGUILabel);
		}
		
		if(null == scriptMakePopUpStorage) {
			scriptMakePopUpStorage = this.gameObject.AddComponent<MakePopUpStorage>();
			scriptMakePopUpStorage.initialize(ParentObject, PrefabNGUIObject, ManageScene.m_Instance.m_PrefabNGUILabel);
		}
		
		if(null == scriptMakeTowerRank) {
			this.scriptMakeTowerRank = this.gameObject.AddComponent<MakePopUpTowerRank>();
			scriptMakeTowerRank.initialize(ParentObject, PrefabNGUIObject, ManageScene.m_Instance.m_PrefabNGUILabel);
		}
		
		if(null == scriptMakePopUpStage) {
			scriptMakePopUpStage = this.gameObject.AddComponent<MakePopUpStage>();
			scriptMakePopUpStage.initialize(ParentObject, PrefabNGUIObject, ManageScene.m_Instance.m_PrefabNGUILabel);
		}
		if(null == scriptMakeTopPopUp) {													// 맨앞에 중요팝업
			scriptMakeTopPopUp = this.gameObject.AddComponent<MakeTopPopUp>();
			scriptMakeTopPopUp.initialize(ParentObject, PrefabNGUIObject, ManageScene.m_Instance.m_PrefabNGUILabel);
		}
		
		if(null == scriptMakePopUpDayEvent) {
			scriptMakePopUpDayEvent = this.gameObject.AddComponent<MakePopUpDayEvent>();
		}
		if(null == scriptMakePopUpRankRewardPvp) {
			scriptMakePopUpRankRewardPvp = this.gameObject.AddComponent<MakePopUpRankRewardPvp>();
		}
		if(null == scriptMakePopUpRankRewardTower) {
			scriptMakePopUpRankRewardTower = this.gameObject.AddComponent<MakePopUpRankRewardTower>();
		}
		
		// 오프닝
		if ("openning" == Application.loadedLevelName) {
			
			// Opening level: initialise and build the opening maker.
			this.scriptMakeOpenning = ManageScene.m_Instance.m_MakeOpenning;
			this.scriptMakeOpenning.Initialize();
			this.scriptMakeOpenning.Make();
		}
        // 타이틀
        else if ("title" == Application.loadedLevelName) {
			// 데이터 초기화
			if (null != MyInformation) {
				// Title level resets game data on MyInformation before building the title screen.
				MyInformation.initData();
			}
			
            this.scriptMakeTitle = ManageScene.m_Instance.m_MakeTitle;
            this.scriptMakeTitle.Initialize();
            this.scriptMakeTitle.Make();
        }
		// 홈
		else if ("home" == Application.loadedLevelName) {
			// Home only starts its music; no maker is built here.
			this.PlayBackgroundMusic();
		}
		else if ("worldMap" == Application.loadedLevelName) {
			
			// Entering worldMap, tower or multiplay shuts down any running PvP AI and resets
			// typeStage to none before building the scene.
			if (null != AiPvp.m_instance) {
				AiPvp.m_instance.finalizeAI();
			}
			MyInformation.typeStage= eStageType.none;
			this.scriptMakeStage = ManageScene.m_Instance.m_MakeStage;
			this.scriptMakeStage.Initialize();
			this.scriptMakeStage.Make();

			this.PlayBackgroundMusic();
		}
		else if ("game" == Application.loadedLevelName) {
            // The puzzle is initialised and built first and receives scriptMakeGame by ref; the
            // multi_ai AI is configured next, then the game maker. Normal stages then copy the
            // saved sector and five key scores from the puzzle into the game, and move arrows are
            // refreshed last.
            this.scriptMakeGame = ManageScene.m_Instance.m_MakeGame;
            this.scriptMakePuzzle = ManageScene.m_Instance.m_MakePuzzle;
            this.scriptMakePuzzle.Initialize(ref scriptMakeGame);
            this.scriptMakePuzzle.Make();
			
			if( MyInformation.typeStage == eStageType.multi_ai )
			{
				bool bHold = false;
				
				
				// Three or more consecutive losses seal the AI match: a count of 3 gives bHold
				// true, 2 gives false.
				if( MyInformation.loseCountConsecutively >= 3 )
				{
					bHold = true;
				}
				
				AiPvp.GetInstance().setPvpAI((byte)MyInformation.pvpGrade, 
							bHold,										// 대전 봉인 여부
							MyInformation.tTotalCrashCount,
							MyInformation.byPuzzleSizeX,
							MyInformation.byPuzzleSizeY );
				
			}
			
			this.scriptMakeGame.Initialize();
            this.scriptMakeGame.Make();

			if (MyInformation.typeStage == eStageType.normal) {
				MakeGame.instance.updateKeys((short)MakePuzzle.instance.save_Sector, MakePuzzle.instance.save_KeyScore1, MakePuzzle.instance.save_KeyScore2, 
					MakePuzzle.instance.save_KeyScore3, MakePuzzle.instance.save_KeyScore4, MakePuzzle.instance.save_KeyScore5);
			}
			
			this.scriptMakePuzzle.changeMoveArrow();
        }
        else if ("character" == Application.loadedLevelName) {
            this.scriptMakeCharacter = ManageScene.m_Instance.m_MakeCharacter;
            this.scriptMakeCharacter.Initialize();
			
			this.PlayBackgroundMusic();
		}
        else if ("tutorial" == Application.loadedLevelName) {
			MyDebug.Log("ManageScript.Initialize() - tutorial");
			
			// Tutorial builds the game maker before the puzzle, the reverse of the game level
			// order, and sets up no AI.
			this.scriptMakeTutorial = ManageScene.m_Instance.m_MakeTutorial;
			this.scriptMakeTutorial.Initialize();
			
            this.scriptMakeGame = ManageScene.m_Instance.m_MakeGame;
            this.scriptMakePuzzle = ManageScene.m_Instance.m_MakePuzzle;
			
            this.scriptMakeGame.Initialize();
            this.scriptMakeGame.Make();
            this.scriptMakePuzzle.Initialize(ref scriptMakeGame);
            this.scriptMakePuzzle.Make();
									
			if(MyInformation.typeStage == eStageType.normal) {
				MakeGame.instance.updateKeys((short)MakePuzzle.instance.save_Sector, MakePuzzle.instance.save_KeyScore1, MakePuzzle.instance.save_KeyScore2, 
					MakePuzzle.instance.save_KeyScore3, MakePuzzle.instance.save_KeyScore4, MakePuzzle.instance.save_KeyScore5);
				
			}
			
		}
		else if ("tower" == Application.loadedLevelName) {
			
			if (null != AiPvp.m_instance) {
				AiPvp.m_instance.finalizeAI();
			}
			MyInformation.typeStage = eStageType.none;
			this.scriptMakeTower = ManageScene.m_Instance.m_MakeTower;
			this.scriptMakeTower.Initialize();
			
			// Builds the tower for the type kept by ChangeScene, with 0 as the second argument.
			this.scriptMakeTower.Make(MyInformation.currentTowerType, 0);
			
			this.PlayBackgroundMusic();
		}
		else if ("collection" == Application.loadedLevelName) {
			this.scriptMakeCollection = ManageScene.m_Instance.m_MakeCollection;
			this.scriptMakeCollection.Initialize();
			this.scriptMakeCollection.Make();
			
			this.PlayBackgroundMusic();
		}
		else if ("multiplay" == Application.loadedLevelName) {
			
			if (null != AiPvp.m_instance) {
				AiPvp.m_instance.finalizeAI();
			}
			MyInformation.typeStage= eStageType.none;
			// Multiplay only takes the maker reference; no Initialize or Make call is made on it
			// here.
			this.scriptMakeMulti = ManageScene.m_Instance.m_MakeMulti;
			
			this.PlayBackgroundMusic();
		}
		else if ("gacha" == Application.loadedLevelName) {
			
			this.PlayBackgroundMusic();
		}
		else if ("friend" == Application.loadedLevelName) {
			
			this.PlayBackgroundMusic();
		}
	}
	
	/// <summary>
	/// Disposes each thread object of the current process, kills the process, then calls
	/// Application.Quit; the Quit call only runs if Kill returns.
	/// </summary>
	public static void GameQuit()
	{
		{
	        System.Diagnostics.ProcessThreadCollection processThreadCollection = System.Diagnostics.Process.GetCurrentProcess().Threads;
	        foreach (System.Diagnostics.ProcessThread processThread in processThreadCollection)
	        {
	            processThread.Dispose();
	        }
	
	        System.Diagnostics.Process.GetCurrentProcess().Kill();
		}
		
		Application.Quit();
	}
	
	public void OnQuitOk() {
		GameQuit();
	}
	
	/// <summary>
	/// Restores the arrow and trail that Update hid when the quit box opened.
	/// </summary>
	public void OnQuitCancel() {
		
		if( null != ManageScene.m_Instance.m_MakeGame )
		{
			ManageScene.m_Instance.m_MakeGame.showArrow(true);
			ManageScene.m_Instance.m_MakeGame.showTrailCurve(true);	
		}
	}
	
	/// <summary>
	/// Only raises the flag; the popup appears on the next unblocked Update, not here.
	/// </summary>
	public void setCarrierUse(bool _isCarrierUse ) {
		isCarrierUse = _isCarrierUse;
	}
	
	public bool getCarrierUse() {
		return isCarrierUse;
	}

	public enum eSellType : int
	{
		sell_type_none,
		sell_type_gold,
		sell_type_cash,
		sell_type_reward,
		sell_type_size
	}

    /// <summary>
    /// Each frame that no scene switch is latched: carrier warning, Android back key, loading-bar
    /// cleanup, then disconnect handling, in that order.
    /// </summary>
    void Update() {
        if (isLoadScene) {
            return;
        }
		
		if(true == isCarrierUse) {
			MyDebug.Log("ManageScript.Update() - isCarrierUse 1");
			
			isCarrierUse = false;
			
			if(null != instance.TopPopUpObject) {
				GameObject.Destroy(instance.TopPopUpObject);
			}
			
			instance.TopPopUpObject = new GameObject("TopPopUp");
			TopPopUpSimple TopPopUp = instance.TopPopUpObject.AddComponent<TopPopUpSimple>();				// 맨앞에 중요팝업	
			TopPopUp.setMainString(9505);
			TopPopUp.setDescriptionString(9460);
			TopPopUp.setOkString(6139);
			TopPopUp.setCancelString(6140);
        	TopPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
        	// The popup's buttons call ContinueDownLoadOK or ContinueDownLoadCancel on the opening
        	// maker by name, so that maker must exist when the user answers.
        	TopPopUp.scriptToInvoke = ManageScene.m_Instance.m_MakeOpenning;
        	TopPopUp.OKmethodToInvoke = "ContinueDownLoadOK";
        	TopPopUp.CancelmethodToInvoke = "ContinueDownLoadCancel";
			TopPopUp.showTopPopUp();
			
			MyDebug.Log("ManageScript.Update() - isCarrierUse 2");
			
		}
		
		// GetKey is true every frame the key is held, so PlayerPrefs are saved on each such frame;
		// the "Quit" marker object keeps repeat frames from stacking message boxes until
		// callBackQuit removes it.
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) {
           PlayerPrefs.Save();
          
            // 중복 팝업 방지
            GameObject objectQuit = GameObject.Find("Quit");
            
            // Hides the game arrow and trail while the box is open; OnQuitCancel shows them again.
            if (null == objectQuit) {
                objectQuit = new GameObject("Quit");
                
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 6343, new MsgBox.MsgBoxMessage(callBackQuit));
                if( null != ManageScene.m_Instance.m_MakeGame )
				{
					ManageScene.m_Instance.m_MakeGame.showTrailCurve(false);
					ManageScene.m_Instance.m_MakeGame.showArrow(false);
				}
            }
        }
		
		// Removes a loading bar that has faded out: alpha 0.005 is destroyed, alpha 0.01 is kept.
		if (null != formLoadingBar) {
			UISprite sprite = formLoadingBar.GetComponent<UISprite>();
			if (0.01f > sprite.alpha) {
				Destroy(formLoadingBar.gameObject);
				formLoadingBar = null;
			}
		}

        // A forced disconnect is consumed silently. Any other reason destroys the top popup and
        // shows one box whose caption depends on the reason, with 9450 as the default.
        if (isDisconnect) {
            MyDebug.Log("ManageScript.Update() isDisconnect - " + disconnectReason);
            // 강제 연결 끊음일 경우 - 호출 되지 않도록 조치
            if (ANSWER.ANS_FORCE_DISCONNECT == disconnectReason) {
                isDisconnect = false;
                return;
            }

			if (null != instance.TopPopUpObject) {
		        GameObject.Destroy(instance.TopPopUpObject);
		    }


			int nCaption = 9450;
			switch (disconnectReason) {
				case ANSWER.ANS_ERR_OVERLAPPED_LOGIN: nCaption = 9451 ; break;
				case ANSWER.ANS_ERR_END : nCaption = 9413 ; break;
				case ANSWER.ANS_ERR_MY_REQUEST_DATA_TRANSFER:	nCaption = 9484;	break;
				default: break;
			}

			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, nCaption, new MsgBox.MsgBoxMessage(callBackDisconnect));
			isDisconnect = false;
        }
    }
    /// <summary>
    /// Yes quits and No restores the game arrows; any button then removes the Quit marker so the
    /// back key works again, and closes the box.
    /// </summary>
    public void callBackQuit(GameObject obj, UIButton btn){
    	if(btn.name.Equals("Yes"))
    	{
    		OnQuitOk();	
    	}else if(btn.name.Equals("No"))
    	{
    		OnQuitCancel();	
    	}
    	
    	GameObject Quit = GameObject.Find("Quit");
    	
    	if(null != Quit) {
    		GameObject.Destroy(Quit);
    	}
    	
    	MsgBox.Instance.Close(obj);
    }
    
    /// <summary>
    /// Only a Yes button acts. ANS_ERR_END and the data-transfer reason go through
    /// reConnectChangeScene, the rest through disConnectChangeScene; both end in
    /// ChangeScene("openning"), so they differ only in their log line.
    /// </summary>
    public void callBackDisconnect(GameObject obj, UIButton btn){
    	if(btn.name.Equals("Yes"))
    	{
			switch(disconnectReason)
			{
				case ANSWER.ANS_ERR_END :
				case ANSWER.ANS_ERR_MY_REQUEST_DATA_TRANSFER:
					reConnectChangeScene();
					break;
				
				default: disConnectChangeScene();
					break;
			}
    	   	
    	}
		
		
    	MsgBox.Instance.Close(obj);	
    }

	public void reConnectChangeScene()
	{
		MyDebug.Log("ManageScript.reConnectChangeScene()");
		
        ChangeScene("openning");		// 재접속
	}
	
    public void disConnectChangeScene(){
    	MyDebug.Log("ManageScript.disConnectChangeScene()" );
    	
        ChangeScene("openning");		// 강제 종료
    }
	
    /// <summary>
    /// Shaped as a message box callback: switches to the opening scene, then closes the box that
    /// called it.
    /// </summary>
    public void networkFailedChangeScene(GameObject obj, UIButton btn){
    	MyDebug.Log("ManageScript.networkFailedChangeScene()");
    	
        ChangeScene("openning");		// 재전 시작
		
		MsgBox.Instance.Close(obj);	
    }

	/// <summary>
	/// Stores the push registration token and sets tokenRefreshType to 1.
	/// </summary>
	public void ackRegistrationId( string registerId ){	//토큰 획득
		MyInformation.deviceToken = registerId;
		MyInformation.tokenRefreshType = 1;
		
		MyDebug.Log(registerId);
	}
	
	/// <summary>
	/// Closes an open IAP popup, then clears the ping block and resumes the ping if this GameObject
	/// itself carries a PopupShop component.
	/// </summary>
	public void cancleIAP(string strResult)
	{
		GameObject objectPopupIAP = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);

		if(null != objectPopupIAP)
		{
			
			PopupIAP popupIAP = objectPopupIAP.GetComponent<PopupIAP>();
			
			if(null != popupIAP)
			{
				popupIAP.Close();
			}
		}
		
		PopupShop popupShop = instance.GetComponent<PopupShop>();
		if(null != popupShop)
		{
			popupShop.isPingBlockFlag = false;
			networkMain.Instance.pingResume();
		}
	}
	
	
	/// <summary>
	/// Same cleanup as cancleIAP, then shows message 6125.
	/// </summary>
	public void failedIAP(string strResult)
	{
		GameObject objectPopupIAP = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);

		if(null != objectPopupIAP)
		{
			
			PopupIAP popupIAP = objectPopupIAP.GetComponent<PopupIAP>();
			
			if(null != popupIAP)
			{
				popupIAP.Close();
			}
		}
		
		PopupShop popupShop = instance.GetComponent<PopupShop>();
		if(null != popupShop)
		{
			popupShop.isPingBlockFlag = false;
			networkMain.Instance.pingResume();
		}

		MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6125);
		
	}
	
	/// <summary>
	/// Unblocks the shop popup's ping before forwarding the receipt; only the receipt length is
	/// logged. The Android version below follows the same steps.
	/// </summary>
	public void SendReceiptValidationForIOS(string strReceipt)
	{
		if( null != networkMain.Instance )
		{
			GameObject objectShop = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Shop);
			if(null != objectShop)
			{
				PopupShop popupShop = objectShop.GetComponent<PopupShop>();
				if(null != popupShop)
				{
					popupShop.isPingBlockFlag = false;
					networkMain.Instance.pingResume();
				}
			}
		}
		
		
		MyDebug.Log("--Start---");
		MyDebug.Log( "" + strReceipt.Length);
		MyDebug.Log("--End---");
		networkMain.Instance.net.SendReceiptValidationForIOS( strReceipt );
	}
	
	public void SendReceiptValidationForAndroid(string strReceipt)
	{
		if( null != networkMain.Instance )
		{
			GameObject objectShop = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Shop);
			if(null != objectShop)
			{
				PopupShop popupShop = objectShop.GetComponent<PopupShop>();
				if(null != popupShop)
				{
					popupShop.isPingBlockFlag = false;
					networkMain.Instance.pingResume();
				}
			}
		}
		
		
		MyDebug.Log("--Start---");
		MyDebug.Log( "" + strReceipt.Length);
		MyDebug.Log("--End---");
		
		networkMain.Instance.net.SendReceiptValidationForAndroid( strReceipt );
	}

	// 스케일 조정을 위한 코드
	// curScreen을 기폭지로 사용함 (dpi 떄문에 실제 길이로 사용할 수는 없음)
	public static float getRelativeSize(float fSize) {
		// Converts a height-based size to width: on a 1080×1920 screen, 960 becomes 960 / 1920 ×
		// 1080 = 540.
		return (fSize / MyScreen.height) * MyScreen.width;
	}
	
	public static float getRelativeSize2(float fSize) {
		// Inverse of getRelativeSize: on 1080×1920, 540 × 1920 / 1080 = 960.
		return (fSize * MyScreen.height) / MyScreen.width;
	}
	
	public static int getRelativeSizeFromTargetRatio(int nSize) {
		return nSize;
	}
	
	public static int getRelativeSizeFromTargetRatio2(int nSize) {
		return nSize;
	}
	
	public static float getRelativeSizeFromTargetRatio2(float nSize) {
		return nSize;
	}
	
	public static float getRelativeHeightSizeFromTargetWidth(float nSize) {
		// size × 960 × (screen width / 640) / screen height; on 1080×1920, 100 × 960 × 1.6875 /
		// 1920 = 84.375.
		return (float)(((float)(nSize)) * targetResolution_Height * (float)(MyScreen.width / targetResolution_Width) / MyScreen.height);
	}
	
	/// <summary>
	/// Adds the offset to every active UIWidget under each direct child, the child included;
	/// widgets on _parentObj itself are left unchanged.
	/// </summary>
	public static void setChildUIDepth(Transform _parentObj, int _offset)
	{
		foreach(Transform eachObj in _parentObj ){
			UIWidget[] widgetList = eachObj.GetComponentsInChildren<UIWidget>();
			
			foreach(UIWidget eachWidget in widgetList)
			{
				eachWidget.depth += _offset;
			}
		}
	}
	
	// 래퍼토치 변경 및 통합
	// 빈 테이블임 - 경고 return name 만 붙임
	// 한번에 바꾸도록 하는데 단점은.. 개별 size로 조절해야하나 문제 현재까지는 보이지 않음
	public static string getLanguageString(int key) {
		// A missing key returns its digits, e.g. an unknown 6121 gives "6121", so absent text
		// shows on screen instead of throwing.
		if (MyInformation.design.m_dicDesignLanguage.ContainsKey(key)) {
			return MyInformation.design.m_dicDesignLanguage[key].getString();
		}
		return key.ToString();
	}
	
	/// <summary>
	/// Styles a label from its language row without setting text; returns false and leaves the
	/// label untouched when the key is missing.
	/// </summary>
	public static bool setLabelfromTableAttribute(int nTableKey, UILabel nguiLabel) {
		
		if (MyInformation.design.m_dicDesignLanguage.ContainsKey(nTableKey) == false) {
			return false;
		}
		
		designData.stDesignLanguage language = new designData.stDesignLanguage();
		if (MyInformation.design.m_dicDesignLanguage.TryGetValue(nTableKey, out language) == false) {
			return false;

		}
		
		// 시작처리
		nguiLabel.color = Color.white;
		nguiLabel.fontSize = language.m_nFontSize;
		// Shadow wins when both shadow and outline flags are set.
		if (language.m_nFontShadow != 0) {
			nguiLabel.effectStyle = UILabel.Effect.Shadow;
		}
		else if (language.m_nFontOutline != 0) {
			nguiLabel.effectStyle = UILabel.Effect.Outline;
		}
		else {
			nguiLabel.effectStyle = UILabel.Effect.None;
		}
		nguiLabel.effectColor = language.m_colorFontEffectColor;
		nguiLabel.effectDistance = language.m_v2FontEffectDistance;
		nguiLabel.spacingX = language.m_nFontSpacingX;
		nguiLabel.spacingY = language.m_nFontSpacingY;
		// Gradient is only switched on here, so a label restyled from a row without one keeps any
		// earlier gradient.
		if (language.m_nFontGradient != 0) {
			nguiLabel.applyGradient = true;
			nguiLabel.gradientTop = language.m_colorGradientTopColor;
			nguiLabel.gradientBottom = language.m_colorGradientBottomColor;
		}
		
		return true;
	}
	
	/// <summary>
	/// Same styling as setLabelfromTableAttribute, then the row's text is applied.
	/// </summary>
	public static bool setLabelfromTable(int nTableKey, UILabel nguiLabel) {
		if (MyInformation.design.m_dicDesignLanguage.ContainsKey(nTableKey) == false) {
			return false;
		}

		designData.stDesignLanguage language = new designData.stDesignLanguage();
		if (MyInformation.design.m_dicDesignLanguage.TryGetValue(nTableKey, out language) == false) {
			return false;

		}
		
		// 시작처리
		nguiLabel.color = Color.white;
		nguiLabel.fontSize = language.m_nFontSize;
		if (language.m_nFontShadow != 0) {
			nguiLabel.effectStyle = UILabel.Effect.Shadow;
		}
		else if (language.m_nFontOutline != 0) {
			nguiLabel.effectStyle = UILabel.Effect.Outline;
		}
		else {
			nguiLabel.effectStyle = UILabel.Effect.None;
		}
		nguiLabel.effectColor = language.m_colorFontEffectColor;
		nguiLabel.effectDistance = language.m_v2FontEffectDistance;
		nguiLabel.spacingX = language.m_nFontSpacingX;
		nguiLabel.spacingY = language.m_nFontSpacingY;
		if (language.m_nFontGradient != 0) {
			nguiLabel.applyGradient = true;
			nguiLabel.gradientTop = language.m_colorGradientTopColor;
			nguiLabel.gradientBottom = language.m_colorGradientBottomColor;
		}
		
		nguiLabel.text = language.getString();
		
		return true;
	}
	
	/// <summary>
	/// Resolved on first read while locale is none. Empty config falls back to jpn; otherwise the
	/// lowercased value must name a member ("KOR" gives kor) or an error is logged and jpn is used.
	/// </summary>
	public eLocale Locale {
		get {
			if (locale.Equals(eLocale.none)) {
				string _locale = getDesignGameConfig("DEFAULT_LANGUAGE");
				if (string.IsNullOrEmpty(_locale)) {
					locale = eLocale.jpn;
				}
				else {
					_locale = _locale.ToLower();
					
					try {
						// Enum.Parse also accepts numeric text: "2" gives jpn, and "0" gives none,
						// which makes the next read resolve again.
						locale = (eLocale)Enum.Parse(typeof(eLocale), _locale);
					}
					catch (ArgumentException) {
						Debug.LogError("setLocale() falied.");
						locale = eLocale.jpn;
					}
				}
			}
			
			return locale;
		}
		set {
			this.locale = value;
		}
	}
	
	public void setLocale() {
	}
	
	/// <summary>
	/// Unlike the other two, this overload scales spacing to the screen and explicitly clears the
	/// gradient when the row has none. A null strChangeLanguage uses the table text; an empty
	/// string is applied as is and blanks the label.
	/// </summary>
	public static bool setLabelfromTable(int nTableKey, UILabel nguiLabel, string strChangeLanguage) {
		
		
		if (MyInformation.design.m_dicDesignLanguage.ContainsKey(nTableKey) == false) {
			return false;
		}

		designData.stDesignLanguage language = new designData.stDesignLanguage();
		if (MyInformation.design.m_dicDesignLanguage.TryGetValue(nTableKey, out language) == false) {
			return false;
		}

		nguiLabel.color = Color.white;
		nguiLabel.fontSize = language.m_nFontSize;
		if (language.m_nFontShadow != 0) {
			nguiLabel.effectStyle = UILabel.Effect.Shadow;
		}
		else if (language.m_nFontOutline != 0) {
			nguiLabel.effectStyle = UILabel.Effect.Outline;
		}
		else {
			nguiLabel.effectStyle = UILabel.Effect.None;
		}
		nguiLabel.effectColor = language.m_colorFontEffectColor;
		nguiLabel.effectDistance = language.m_v2FontEffectDistance;
		// Spacing scales with the screen: X spacing 2 on a 1280-wide screen becomes 2 × 1280 / 640
		// = 4; the int cast truncates fractions.
		nguiLabel.spacingX = (int)((float)language.m_nFontSpacingX * MyScreen.width / targetResolution_Width);
		nguiLabel.spacingY = (int)((float)language.m_nFontSpacingY * MyScreen.height / targetResolution_Height);
		if (language.m_nFontGradient != 0) {
			nguiLabel.applyGradient = true;
			nguiLabel.gradientTop = language.m_colorGradientTopColor;
			nguiLabel.gradientBottom = language.m_colorGradientBottomColor;
		}
		else {
			nguiLabel.applyGradient = false;
		}
		
		if (null == strChangeLanguage) {
			nguiLabel.text = language.getString();
		}
		else {
			nguiLabel.text = strChangeLanguage;
		}
		
		return true;
	}
	
	/// <summary>
	/// Sets the layer on form and every descendant, depth first; each child gets the layer from the
	/// loop and again from its own call.
	/// </summary>
	public static void changeLayersRecursively(Transform form, int layer) {
		
		form.gameObject.layer = layer;
		foreach (Transform child in form) {
			
			child.gameObject.layer = layer;
			
			changeLayersRecursively(child, layer);
		}
	}
	
	/// <summary>
	/// Transform enumeration still lists inactive children, so deactivating form first does not
	/// stop the whole tree getting the same state.
	/// </summary>
	public static void changeActiveRecursively(Transform form, bool isActive) {
		
		form.gameObject.SetActive(isActive);
		foreach (Transform child in form) {
			
			child.gameObject.SetActive(isActive);
			
			changeActiveRecursively(child, isActive);
		}
	}
	
	/// <summary>
	/// Rank 1 → 180, 2 → 500, 3 → 1250, 4 → 3125, 5 → 5500; any other rank, including 0, negatives
	/// and 6 or above, gives 1.
	/// </summary>
	public static int GetRequireExpEachLevel(int nRank) {
		
		if (nRank == 5) {
			return 5500;
		}
		else if (nRank == 4) {
			return 3125;
		}
		else if (nRank == 3) {
			return 1250;
		}
		else if (nRank == 2) {
			return 500;
		}
		else if (nRank == 1) {
			return 180;
		}
		else {
			return 1;
		}
	}
	
	

	
	/// <summary>
	/// Coroutine: after the frame finishes rendering, it renders the object named "Camera" into a
	/// screen-sized texture, copies that into screenShot and shows it on a screenShot UITexture at
	/// z -30, depth 6, with the "Blur Only" shader.
	/// </summary>
	public static IEnumerator getRenderTexture() {
		yield return new WaitForEndOfFrame();
		
		// Screen-sized with a 24-bit depth buffer; it is destroyed at the end whether or not a
		// camera was found.
		RenderTexture rdTex = new RenderTexture(MyScreen.width, MyScreen.height, 24);
		
		if (null != screenShot) {
			GameObject.Destroy(screenShot);
		}
		screenShot = new Texture2D(MyScreen.width, MyScreen.height, TextureFormat.ARGB32, false);
		
		GameObject camObj = null;
		Camera makeCam = null;
		camObj = GameObject.Find("Camera");
		if (null != camObj) {
			makeCam = camObj.GetComponent<Camera>();
			if( null != makeCam )
			{
				makeCam.targetTexture = rdTex;
				
				makeCam.Render();
				// ReadPixels reads from the active render texture, so this must be set first;
				// active and the camera target are cleared afterwards.
				RenderTexture.active = rdTex;
				
				// If no Camera object or component exists, screenShot is still recreated above but
				// never filled.
				screenShot.ReadPixels(new Rect(0, 0, MyScreen.width, MyScreen.height), 0, 0);
				screenShot.Apply();
				
				RenderTexture.active = null;
				makeCam.targetTexture = null;
				
				// screenShot
				if (null != objectScreenShot) {
					GameObject.Destroy(objectScreenShot);
					objectScreenShot = null;
				}

				objectScreenShot = new GameObject("screenShot");
				UITexture nguiTex = objectScreenShot.AddComponent<UITexture>();
				screenShot.filterMode = FilterMode.Trilinear;
				screenShot.anisoLevel = 3;
				nguiTex.mainTexture = screenShot;
				objectScreenShot.transform.localPosition = new Vector3 (0.0f, 0.0f, -30.0f);
				
				UITexture tex = objectScreenShot.GetComponent<UITexture>();
				if (null != tex) {
					tex.depth = 6;
					tex.SetDimensions (MyScreen.width, MyScreen.height);
					tex.shader = Shader.Find("Blur Only");
				}
			}
			else
			{
				MyDebug.Log("getRenderTexture - null == makeCamera");
			}
			
		}
		else {
			MyDebug.Log("getRenderTexture - null == gameObject");
		}
		
		Destroy(rdTex);
		
		yield return null;
	}
	
	/// <summary>
	/// Creates a "Blur Back" object holding a screen-sized UITexture at depth 6 that uses
	/// ManageScene's blur material with _Size set to 0.
	/// </summary>
	public static UITexture getBlurTexture() {

		GameObject obj = null;
		UITexture textureImage = null;
		
		obj = new GameObject("Blur Back");
		textureImage = obj.AddComponent<UITexture>();
		if( null == textureImage )
		{
			return textureImage;
		}
		textureImage.material = ManageScene.m_Instance.m_MaterialBlur;
		textureImage.material.SetInt( "_Size", 0 );
		textureImage.depth = 6;
		
		textureImage.SetDimensions(MyScreen.width, MyScreen.height);
		
		return textureImage;
	}
	
	/// <summary>
	/// Maps each gift reason to language keys 6238 to 6243; unknown reasons reuse 6242. The
	/// dictionary is indexed directly, so a missing key throws KeyNotFoundException instead of
	/// returning digits as getLanguageString does.
	/// </summary>
	public static string getGiftReasonString(eGiftReasonType type) {
		string strResult = string.Empty;
		
		if (type == eGiftReasonType.gift_reason_single_reward) {
			strResult = ManageScript.MyInformation.design.m_dicDesignLanguage[6238].getString();
		}
		else if (type == eGiftReasonType.gift_reason_multi_reward) {
			strResult = ManageScript.MyInformation.design.m_dicDesignLanguage[6239].getString();
		}
		else if (type == eGiftReasonType.gift_reason_tower_reward) {
			strResult = ManageScript.MyInformation.design.m_dicDesignLanguage[6240].getString();
		}
		else if (type == eGiftReasonType.gift_reason_for_friend) {
			strResult = ManageScript.MyInformation.design.m_dicDesignLanguage[6241].getString();
		}
		else if (type == eGiftReasonType.gift_reason_for_gm) {
			strResult = ManageScript.MyInformation.design.m_dicDesignLanguage[6242].getString();
		}
		else if (type == eGiftReasonType.gift_reason_random_box) {
			strResult = ManageScript.MyInformation.design.m_dicDesignLanguage[6243].getString();
		}
		else {
			strResult = ManageScript.MyInformation.design.m_dicDesignLanguage[6242].getString();
		}
		
		return strResult;
	}
	
	/// <summary>
	/// Values are item ids, not positions: item_size is 5 while ids reach 22, so it is not a count
	/// or bound of these ids.
	/// </summary>
	public enum eItemId : int {
		item_none = 0,
		item_bomb = 13,
		item_potion = 11,
		item_vision = 12,
		item_lineclear = 21,
		item_boost = 22,
		item_size = 5
	}

	/// <summary>
	/// Looks up the item's name language id and resolves it through getLanguageString.
	/// </summary>
	public static string getItemString(int itemId) {
		return getLanguageString(MyInformation.design.getItem(itemId).m_nNameLanguageId);
	}
	
	/// <summary>
	/// Returns an empty string for an unknown id; getItemSpriteAtlas below behaves the same.
	/// </summary>
	public static string getItemSpriteAtlasFolder(short id) {
		string strResult = string.Empty;
		
        designData.stDesignItem item = new designData.stDesignItem();
		if (MyInformation.design.m_dicDesignItem.TryGetValue(id, out item) == false) {
			return strResult;
		}
		
		strResult = item.m_strAtlasFolder;
		return strResult;
	}
	
	public static string getItemSpriteAtlas(short id) {
		string strResult = string.Empty;
		
        designData.stDesignItem item = new designData.stDesignItem();
		if (MyInformation.design.m_dicDesignItem.TryGetValue(id, out item) == false) {
			return strResult;
		}
		
		strResult = item.m_strAtlas;
		return strResult;
	}
	
	/// <summary>
	/// Unknown ids fall back to the "1st_icon" sprite instead of an empty name.
	/// </summary>
	public static string getItemSpriteName(short id) {
		string strResult = "1st_icon";
		
        designData.stDesignItem item = new designData.stDesignItem();
		if (MyInformation.design.m_dicDesignItem.TryGetValue(id, out item) == false) {
			return strResult;
		}
		
		strResult = item.m_strImage;
		
		return strResult;
	}
	
	/// <summary>
	/// Removes any UIAnchor so it cannot override the new position, then maps fractions of the
	/// screen to centred coordinates, keeping z.
	/// </summary>
	public static void setLocalPositionXY (Transform form, float percentX, float percentY) {
		
		if (null == form) {
			return;
		}
		
		UIAnchor anchor = null;
		
		anchor = form.gameObject.GetComponent<UIAnchor>();
		if (null != anchor) {
			Destroy(anchor);
		}
		
		Vector3 position = Vector3.zero;
		// x = w·px − w/2 and y = h·py + h/2, so y is measured from the top edge: on 640×960, py 0
		// gives 480 and py −1 gives −480; callers pass negative fractions to move down.
		position.x = (MyScreen.width * percentX) - (MyScreen.width / 2.0f);
		position.y = (MyScreen.height * percentY) + (MyScreen.height / 2.0f);
		position.z = form.localPosition.z;

		form.localPosition = position;
		
	}
	
	/// <summary>
	/// Places form at the container's size times the fractions: a 200×100 container at (0.25, −0.5)
	/// gives (50, −50).
	/// </summary>
	public static void setLocalPositionXY (Transform form, Transform containerForm, float percentX, float percentY) {
		
		if (null == form || null == containerForm) {
			return;
		}
		
		UIWidget containerTexture = null;
		UIAnchor anchor = null;
		
		anchor = form.gameObject.GetComponent<UIAnchor>();
		if (null != anchor) {
			Destroy(anchor);
		}
		
		// Looks for a UISprite, then a UILabel; with neither, form keeps its position, though its
		// anchor has already been removed.
		containerTexture = containerForm.gameObject.GetComponent<UISprite>();
		if (null == containerTexture) {
			containerTexture = containerForm.gameObject.GetComponent<UILabel>();
		}
		if (null == containerTexture) {
			return;
		}
		
		Vector3 position = Vector3.zero;
		Vector2 dimesion = new Vector2(containerTexture.width, containerTexture.height);
		Vector2 distance = new Vector2(dimesion.x * percentX, dimesion.y * percentY);
		
		position.x = distance.x;
		position.y = distance.y;
		position.z = form.localPosition.z;

		form.localPosition = position;
		
	}
	
	/// <summary>
	/// Despite the name, resets scale to 1 and sets widget dimensions to container size ×
	/// fractions, e.g. a 200×100 container at (0.5, 1) gives 100×100. Any UIStretch is removed
	/// first so it cannot resize the widget back.
	/// </summary>
	public static void setLocalScaleXY (Transform form, Transform containerForm, float percentX, float percentY) {
		
		if (null == form || null == containerForm) {
			return;
		}
		
		UIStretch stretch = null;
		UIWidget containerTexture = null;
		
		stretch = form.gameObject.GetComponent<UIStretch>();
		if (null != stretch) {
			Destroy(stretch);
		}
		
		containerTexture = containerForm.gameObject.GetComponent<UISprite>();
		if (null == containerTexture) {
			containerTexture = containerForm.gameObject.GetComponent<UILabel>();
		}
		if (null == containerTexture) {
			return;
		}
		
		Vector3 position = Vector3.zero;
		Vector2 dimesion = new Vector2(containerTexture.width, containerTexture.height);
		Vector2 distance = new Vector2(dimesion.x * percentX, dimesion.y * percentY);
		
		position.x = distance.x;
		position.y = distance.y;
		position.z = form.localScale.z;

		{
			// Applies the size to each of UISprite, UILabel and UITexture found on form; the int
			// cast truncates, so 0.333 × 100 gives 33.
			form.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			containerTexture = form.gameObject.GetComponent<UISprite>();
			if (null != containerTexture) {
				containerTexture.SetDimensions((int)position.x, (int)position.y);
			}
			containerTexture = form.gameObject.GetComponent<UILabel>();
			if (null != containerTexture) {
				containerTexture.SetDimensions((int)position.x, (int)position.y);
			}
			containerTexture = form.gameObject.GetComponent<UITexture>();
			if (null != containerTexture) {
				containerTexture.SetDimensions((int)position.x, (int)position.y);
			}
		}
	}
	
	/// <summary>
	/// Screen version of the above: the size is screen × fractions, e.g. 640×960 at (0.5, 0.25)
	/// gives 320×240.
	/// </summary>
	public static void setLocalScaleXY (Transform form, float percentX, float percentY) {
		
		if (null == form) {
			return;
		}
		
		UIStretch stretch = null;
		UIWidget containerTexture = null;
		
		stretch = form.gameObject.GetComponent<UIStretch>();
		if (null != stretch) {
			Destroy(stretch);
		}
		
		Vector3 position = Vector3.zero;
		position.x = MyScreen.width * percentX;
		position.y = MyScreen.height * percentY;

		{
			form.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			containerTexture = form.gameObject.GetComponent<UISprite>();
			if (null != containerTexture) {
				containerTexture.SetDimensions((int)position.x, (int)position.y);
			}
			containerTexture = form.gameObject.GetComponent<UILabel>();
			if (null != containerTexture) {
				containerTexture.SetDimensions((int)position.x, (int)position.y);
			}
			containerTexture = form.gameObject.GetComponent<UITexture>();
			if (null != containerTexture) {
				containerTexture.SetDimensions((int)position.x, (int)position.y);
			}
		}
	}

	/// <summary>
	/// Rate from the last frame only, rounded to one decimal through string formatting; ToString
	/// and float.Parse both use the current culture, so the round trip holds.
	/// </summary>
	float getFPS() {
		return float.Parse((1.0f / Time.deltaTime).ToString("0.0"));
	}

	public static void poppScreenCorrect(Transform parentForm) {
		UIWidget parentTexture = parentForm.gameObject.GetComponent<UIWidget>();
		if (null == parentTexture) {
			return;
		}

		bool isVerticalCorrection = true;
		float fCorrectEllapse = 0.0f;
		float fSizeCorrectRatio = 0.0f;
		// Screens at least as wide as 640:960 correct width; narrower screens correct height.
		if(MyScreen.width * 1.0f / MyScreen.height >= targetResolution_Width / targetResolution_Height ) {
			isVerticalCorrection = false;
		} else {
			isVerticalCorrection = true;
		}
		
		if (isVerticalCorrection) {
			// The ratio works out to screen aspect / target aspect: on 1080×1920, 0.5625 / 0.6667
			// = 0.84375, so a 960-high parent becomes 810.
			fCorrectEllapse = ((float)parentTexture.height - ((float)parentTexture.height * targetResolution_Height / MyScreen.height) * (MyScreen.width / targetResolution_Width));
			fSizeCorrectRatio = (parentTexture.height - fCorrectEllapse) / (float)parentTexture.height;
			parentTexture.height = (int)(parentTexture.height - fCorrectEllapse);
		}
		else {
			// Here the ratio is target aspect / screen aspect: on 768×1024, 0.6667 / 0.75 = 0.889,
			// so a 640-wide parent becomes 568 after truncation.
			fCorrectEllapse = ((float)parentTexture.width - ((float)parentTexture.width * targetResolution_Width / MyScreen.width) * (MyScreen.height / targetResolution_Height));
			fSizeCorrectRatio = (parentTexture.width - fCorrectEllapse) / (float)parentTexture.width;
			parentTexture.width = (int)(parentTexture.width - fCorrectEllapse);
		}
		
		poppChildScreenCorrect(parentForm, fSizeCorrectRatio, isVerticalCorrection);
	}

	/// <summary>
	/// The third parameter is the size ratio from poppScreenCorrect. Each descendant gets its
	/// position and size on the chosen axis multiplied by it; UITexture is checked first and
	/// resized through SetDimensions, other widgets through width or height.
	/// </summary>
	public static void poppChildScreenCorrect(Transform parentForm, float fCorrectEllapse, bool isVerticalCorrection) {
		UIWidget childWidget = null;
		UITexture childTexture = null;
		foreach (Transform child in parentForm) {
	
			childWidget = child.GetComponent<UIWidget>();
			childTexture = child.GetComponent<UITexture>();
			if (null != childTexture) {
				if (isVerticalCorrection) {
					child.transform.localPosition = new Vector3 (child.transform.localPosition.x, child.transform.localPosition.y * fCorrectEllapse, child.transform.localPosition.z);
					childTexture.SetDimensions(childTexture.width, (int)((float)childTexture.height * fCorrectEllapse));
				}
				else {
					child.transform.localPosition = new Vector3 (child.transform.localPosition.x * fCorrectEllapse, child.transform.localPosition.y, child.transform.localPosition.z);
					childTexture.SetDimensions((int)((float)childTexture.width * fCorrectEllapse), childTexture.height);
				}
			}
			else if (null != childWidget) {
				if (isVerticalCorrection) {
					child.transform.localPosition = new Vector3 (child.transform.localPosition.x, child.transform.localPosition.y * fCorrectEllapse, child.transform.localPosition.z);
					childWidget.height = (int)((float)childWidget.height * fCorrectEllapse);
				}
				else {
					child.transform.localPosition = new Vector3 (child.transform.localPosition.x * fCorrectEllapse, child.transform.localPosition.y, child.transform.localPosition.z);
					childWidget.width = (int)((float)childWidget.width * fCorrectEllapse);
				}
			}

			// Positions are local, so scaling each level's offset by the same ratio scales the
			// accumulated offset of deep children by that ratio too.
			poppChildScreenCorrect(child, fCorrectEllapse, isVerticalCorrection);
		}
	}
	
	
	public static float PopUpOpenFirstDelay {
		get {
			return 0.5f;
		}
	}
	
	/// <summary>
	/// Single-bit mask: index 3 gives 8. C# masks int shift counts to five bits, so index 32 gives
	/// 1 and 31 gives int.MinValue.
	/// </summary>
	public static int getBitToInt(int nIndex) {
		return (1 << nIndex);
	}
	
	/// <summary>
	/// True when bit nIndex is set: nBits 10 (binary 1010) gives true for index 1 and false for
	/// index 2.
	/// </summary>
	public static bool getIntToBit(int nBits, int nIndex) {
		int nCheck = 1 << nIndex;
		
		if (nCheck == (nBits & nCheck)) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// This and the wrappers below forward to the design data on MyInformation and need it set.
	/// </summary>
	public static string getDesignGameConfig(string key) {
		return ManageScript.MyInformation.design.getGameConfig(key);
	}
	
	public static int getDesignCollection_GroupToCharacter(int nGroupID) {
		return ManageScript.MyInformation.design.getCollection_GroupToCharacter(nGroupID);
	}
	
	public static int getDesignLastWorldMapID() {
		return ManageScript.MyInformation.design.m_lstWorldMapID;
	}
	
	public static designData.stCollectionInfo getCollectionInfo(short id) {
		return ManageScript.MyInformation.design.getCollectionInfo(id);
	}
	
	public static string getDesignRewardItemName(short id) {
		return ManageScript.MyInformation.design.getRewardItemName(id);
	}
	
	public static short getDesignRewardItemId(short id) {
		return ManageScript.MyInformation.design.getRewardItemId(id);
	}
	
	public static int getDesignRewardItemCount(short id) {
		return ManageScript.MyInformation.design.getRewardItemCount(id);
	}
	
	public static designData.stDesignCollection getDesignCollection(int id) {
		return ManageScript.MyInformation.design.getCollection(id);
	}
	
	/// <summary>
	/// Diagonal pixel count divided by dpi, rounded to one decimal: 1080×1920 at 480 dpi gives
	/// √4852800 ≈ 2202.9, / 480 ≈ 4.59, so 4.6.
	/// </summary>
	public static float GetScreenInch()
	{
	    float width = Screen.width * Screen.width;
	    float height = Screen.height * Screen.height ;
	    
	    float value = width + height ;

	    value = Mathf.Sqrt(value);

	    float dpi = Screen.dpi;

	    // A dpi outside 25 to 1000, including 0, is replaced by 150.
	    if(dpi < 25.0f || dpi > 1000.0f)
	    {
	    	dpi = 150.0f ;
	    }

	    
	    float inches = value / dpi ;
	    inches = (float)Mathf.Round(inches * 10.0f) / 10.0f ;
	    return inches;
	}
	
	public static string GetDeviceModel(){
		return SystemInfo.deviceModel ;
	}
	
	public static string GetDeviceName(){
		return SystemInfo.deviceName;
	}
	
	public static RuntimePlatform GetPlatformEnum()
	{
		return Application.platform;
	}
	
	/// <summary>
	/// Name of the RuntimePlatform member, used as one part of GetUniqueID.
	/// </summary>
	public static string GetPlatform(){
		return GetPlatformEnum().ToString();
	}
	
	/// <summary>
	/// Builds a hex candidate from system language, platform, seconds since a fixed UTC reference,
	/// Time.time in microseconds and a random number. An ID already stored under "ID" is returned
	/// instead, so the candidate is kept only when none is stored yet.
	/// </summary>
	public static string GetUniqueID()
	{
		const string STR_ID_KEY = "ID";
		
		System.Random	rd = new System.Random() ;
		
		DateTime	utcDt = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc );
		DateTime	now	= DateTime.UtcNow ;
		double secCount = (now - utcDt).TotalSeconds;
		
		string message = Application.systemLanguage + "-" + GetPlatform()
									+ "-" + string.Format("{0:X}", Convert.ToInt32(secCount))
									+ "-" + string.Format("{0:X}", Convert.ToInt64( Time.time * 1000000))
									+ "-" + string.Format("{0:X}", rd.Next( 1000000000))
									;
		
		MyDebug.Log( "" + message.Length );
		
		MyDebug.Log( "Generated Unique ID: " + message );
		
		// The candidate is logged on every call, even when the stored ID is returned.
		if( EncryptedPlayerPrefs.HasKey(STR_ID_KEY) )
		{
			message = EncryptedPlayerPrefs.GetString( STR_ID_KEY );
			
			return message;
		}
		
		EncryptedPlayerPrefs.SetString(STR_ID_KEY, message);
        
		return message;
	}
	
	//=========================================
	// Download Sprite image
	//=========================================
	public static IEnumerator DownloadTexture(string strURL, UITexture tex) {
		
		// On success assigns the texture and makes the widget fully opaque; on error it only logs,
		// leaving tex as it was. The WWW is disposed in both cases.
		WWW www = new WWW(strURL);
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {
			tex.mainTexture = www.texture;
			tex.alpha = 1.0f;
		}
		else {
			MyDebug.Log ("DownloadTexture() - error: " + www.error);
		}
		
		www.Dispose();
	}
	
	public static void OpenURL(string strURL) {
		Application.OpenURL(strURL);
	}

	public static string EscapeURL(string str) {
		return UnityEngine.WWW.EscapeURL(str).Replace("+", "%20");
	}
	
	/// <summary>
	/// An empty address does nothing.
	/// </summary>
	public static void OpenEmail(string strAddress, string strSubject, string strBody) {
		string strURL = string.Empty;
		
		if (string.IsNullOrEmpty(strAddress)) {
			return;
		}
	
		// Every branch emits both subject= and body= keys, escaping only non-empty parts: subject
		// "Hi there" with no body gives ?subject=Hi%20there&body=.
		if (string.IsNullOrEmpty(strSubject) && string.IsNullOrEmpty(strBody)) {
			strURL = "mailto:" + strAddress + "?subject=" + "" + "&body=" + "";
		}
		else if (!string.IsNullOrEmpty(strSubject) && string.IsNullOrEmpty(strBody)) {
			strURL = "mailto:" + strAddress + "?subject=" + EscapeURL(strSubject) + "&body=" + "";
		}
		else if (string.IsNullOrEmpty(strSubject) && !string.IsNullOrEmpty(strBody)) {
			strURL = "mailto:" + strAddress + "?subject=" + "" + "&body=" + EscapeURL(strBody);
		}
		else {
			strURL = "mailto:" + strAddress + "?subject=" + EscapeURL(strSubject) + "&body=" + EscapeURL(strBody);
		}
		
		MyDebug.Log("OpenEmail() - " + strURL);
		
		OpenURL(strURL);
	}
	
	public void OnEmpty() {
	}
	

	
	/// <summary>
	/// On success the image is saved as PNG under persistentDataPath/saveName through
	/// textureSaveForTemporary; textureLoadForTemporary reads it back.
	/// </summary>
	public static IEnumerator DownloadTexture2D(string strURL, Texture2D tex, string saveName) {
		
		WWW www = new WWW(strURL);
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {
			MyDebug.Log("DownloadTexture() - succeed: ");
			tex = www.texture;
			textureSaveForTemporary(tex, saveName);
		}
		else {
			MyDebug.Log ("DownloadTexture() - error: " + www.error);
		}
		
		www.Dispose();
	}
	
	/// <summary>
	/// Coroutine that fills user.profileImage, falling back to the photo_icon texture from the
	/// asset bundle.
	/// </summary>
	public static IEnumerator DownloadTexture2D(string strURL, cProfile user) {
		
		WWW www = new WWW(strURL);
		yield return www;

		bool bResult = false;
		
		if(string.IsNullOrEmpty(www.error) && !strURL.Equals("EMPTY") && !strURL.Equals(string.Empty))
		{	
			if(null != www.texture )
			{
				user.profileImage = www.texture;
				bResult = true;
			}
			else
			{
				bResult = false;
			}
		}
		else
		{
			bResult = false;
		}
			
		if (!bResult)
		{
			user.profileImage = AssetBundleManager.Instance.GetAssetBundle("imageIcon/", "photo_icon") as Texture2D;
		}

		www.Dispose();
	}
	
	/// <summary>
	/// Instance wrapper, since StartCoroutine needs a MonoBehaviour.
	/// </summary>
	public void DownloadTexture2D_req(string strURL, cProfile user) {
		StartCoroutine(DownloadTexture2D(strURL, user));
	}
	
	/// <summary>
	/// Copies pixels into a new RGB24 texture, which drops alpha, encodes it as PNG and overwrites
	/// the file; GetPixels needs a readable source texture.
	/// </summary>
	public static void textureSaveForTemporary(Texture2D _texture, string _fileName){
		
		Texture2D texture = new Texture2D(_texture.width, _texture.height, TextureFormat.RGB24, false);
		texture.SetPixels(0, 0, _texture.width, _texture.height, _texture.GetPixels());
		texture.Apply();
		
		byte[] mAryPicBytes = texture.EncodeToPNG();
		File.WriteAllBytes(Application.persistentDataPath + "/" + _fileName, mAryPicBytes);
		
		MyDebug.Log("load" + Application.persistentDataPath + "/" + _fileName);
	}
	
	/// <summary>
	/// Returns null when the file does not exist.
	/// </summary>
	public static Texture2D textureLoadForTemporary(string _fileName){

		string _filePath = Application.persistentDataPath + "/" + _fileName;
		
		if(!File.Exists(_filePath))								// 파일이 있는지 체크
		{
			return null;	
		}
		
		// 4×4 placeholder; LoadImage resizes it to the image's own size.
		Texture2D texture = new Texture2D(4, 4);
		
		MyDebug.Log("load" + _filePath);
		
		
		using(FileStream fileStream = new FileStream(_filePath, FileMode.Open))
		{
			byte[] mAryPicBytes = new byte[fileStream.Length];
			
			fileStream.Read(mAryPicBytes, 0, (int)fileStream.Length);
			
			texture.LoadImage( mAryPicBytes );
		}
		
		
		
		return texture;
	}
	
	/// <summary>
	/// Milliseconds since the Unix epoch computed from UTC now plus nGMT_Offset hours, so the
	/// result runs 9 × 3 600 000 = 32 400 000 ms ahead of a plain UTC timestamp.
	/// </summary>
	public static long gettimeof64bit()
	{
		const int nGMT_Offset = 9;
		
		DateTime currentdate = DateTime.UtcNow;
		// The offset is added before subtracting, so it shifts the whole value.
		DateTime retdate = currentdate.AddHours(nGMT_Offset);

		DateTime oraginalTime = Convert.ToDateTime("1/1/1970 0:00:00 AM");
		TimeSpan subTime = retdate.Subtract(oraginalTime);
		long ret = (long)subTime.TotalMilliseconds;

		return ret;
	}
	
	/////////////////////////////////////////////////////////////////////
	// Shop +-
	// Add Quiesce
	public void addQuiesce() {
		
		// Destroys any top popup, adds userName to quiesceList if absent, reshows the
		// IDMatchOption popup and clears userName.
		if(null != instance.TopPopUpObject) {				// 무조건 팝업 지워주는 처리(경고팝업이 만들어 질 때만 있어서 방어적으로 박아둠)
			GameObject.Destroy(instance.TopPopUpObject);
		}
		
		// The Exists check keeps each name in the list at most once.
		if(!ManageInformation.instance.quiesceList.Exists(x => x.Equals( userName ))){
			ManageInformation.instance.quiesceList.Add(userName);	
		}
		
    	GameObject objectPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IDMatchOption);
    	PopupIDMatchOption popupQuiesceOption = objectPopup.AddComponent<PopupIDMatchOption>();
		popupQuiesceOption.InitPopup();
		userName = string.Empty;
	}
	
	
	// Del Quiesce
	public void delQuiesce() {
		
		// Destroys any top popup, removes userName if listed, closes the current IDMatchOption
		// popup and shows a fresh one, then clears userName.
		if(null != instance.TopPopUpObject) {				// 무조건 팝업 지워주는 처리(경고팝업이 만들어 질 때만 있어서 방어적으로 박아둠)
			GameObject.Destroy(instance.TopPopUpObject);
		}
		
		if(ManageInformation.instance.quiesceList.Exists(x => x.Equals( userName ))){
			ManageInformation.instance.quiesceList.Remove(userName);
		}
		// The old popup is closed before a new one is shown, unlike addQuiesce, which only shows.
		GameObject popup = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IDMatchOption);
		PopupManager.Instance.Close(popup);
		
    	GameObject objectPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IDMatchOption);
    	PopupIDMatchOption popupQuiesceOption = objectPopup.AddComponent<PopupIDMatchOption>();
		popupQuiesceOption.InitPopup();
		userName = string.Empty;
	}
	
	// Add button
	public void OnUserNameAdd() {
		// A userName already in the list reshows the option popup, drops the top popup and returns
		// without sending.
		if(!(userName.Equals(string.Empty))){
			
			if(ManageInformation.instance.quiesceList.Exists(x => x.Equals( userName ))){
				
				GameObject objectPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IDMatchOption);
		    	PopupIDMatchOption popupQuiesceOption = objectPopup.AddComponent<PopupIDMatchOption>();
				popupQuiesceOption.InitPopup();
				userName = string.Empty;
				
				if(null != instance.TopPopUpObject) {				// 무조건 팝업 지워주는 처리(경고팝업이 만들어 질 때만 있어서 방어적으로 박아둠)
					GameObject.Destroy(instance.TopPopUpObject);
				}
				return;
			}
		}
		
		// Otherwise the name comes from the top popup's input; with no top popup nothing happens.
		// Empty input reshows the option popup; non-empty input is uppercased, stored in userName
		// and sent with SendQuiesceAdd. This method never changes quiesceList itself; addQuiesce
		// does, using the stored userName.
		if(null != instance.TopPopUpObject) {				// 무조건 팝업 지워주는 처리(경고팝업이 만들어 질 때만 있어서 방어적으로 박아둠)
			instance.isDontDestroyTopPopUp = false;
			TopPopUpSimple desc = instance.TopPopUpObject.GetComponent<TopPopUpSimple>();
			if(null != desc){
				if(string.IsNullOrEmpty(desc.popup_input_string)) {
					GameObject.Destroy(instance.TopPopUpObject);
					GameObject objectPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IDMatchOption);
			    	PopupIDMatchOption popupQuiesceOption = objectPopup.AddComponent<PopupIDMatchOption>();
					popupQuiesceOption.InitPopup();
					return;
				}
				// Uppercasing happens before the send, so the server and a later addQuiesce see
				// the same uppercase name.
				userName = desc.popup_input_string;
				userName = userName.ToUpper();
				networkMain.Instance.net.SendQuiesceAdd(userName);
			}
			GameObject.Destroy(instance.TopPopUpObject);
		}
	}
	
	public void OnUserNameDel(string _name) {
		
		// A name not in the list reshows the option popup, clears userName and sends nothing.
		if(!(ManageInformation.instance.quiesceList.Exists(x => x.Equals( _name )))){

			GameObject objectPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IDMatchOption);
	    	PopupIDMatchOption popupQuiesceOption = objectPopup.AddComponent<PopupIDMatchOption>();
			popupQuiesceOption.InitPopup();
			userName = string.Empty;
			return;
		}

		// Stores the name for delQuiesce, which removes userName from the list; the delete request
		// is sent only for a non-empty name.
		userName = _name;
		if(_name.Length > 0 ) {
			networkMain.Instance.net.SendQuiesceDelete(_name);
		}
	}
	/////////////////////////////////////////////////////////////////////
}
