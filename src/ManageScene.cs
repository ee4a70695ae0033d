/*
 * Builds the object setup for whichever Unity scene has just loaded. Start applies frame-rate and
 * sleep settings and finds or creates the tagged parent object. It then finds or creates the
 * persistent "Script Manager" and "Script Sound" objects and adds a per-scene SFX UI root. Next,
 * MakeScene picks one builder by the loaded level name; that builder adds the scene's script
 * components and its input handler, and the screen is logged to analytics. Only after this is
 * ManageScript initialized. The static m_Instance points at the enabled instance, sfxTouch spawns
 * touch effects through it, and Update keeps the parent object's scale from growing past 1.
 */
using UnityEngine;
using System;


//AssetBundle


public class ManageScene : MonoBehaviour {
	/// <summary>
	/// Copied into ManageScript.isTimerView only when Start has to create a new Script Manager;
	/// ignored when one already exists from an earlier scene.
	/// </summary>
	public bool m_isTimerView = false;

	/// <summary>
	/// Of these inspector-assigned prefabs, this file itself uses only the plane, NGUI sprite,
	/// label, progress bar, font, the i/c/m character images and the touch SFX, handing them on to
	/// the builders below.
	/// </summary>
	public	Transform   m_PrefabPlane;
    public  Transform   m_PrefabNGUISprite;
    public  Transform   m_PrefabNGUISpriteOnly;
	public  Transform   m_PrefabNGUILabel;
    public  Transform   m_PrefabNGUILabelOnly;
    public  Transform   m_PrefabNGUIProgressBar;
    public  Transform   m_PrefabNGUIScrollBar;
	public	Transform	m_PrefabFont;
	public	Transform	m_PrefabFont_Stage;
	public	Transform	m_PrefabFont_Combo;
	public	Transform	m_PrefabFont_Level;
	public	Transform	m_PrefabFont_StageNow;
	public	Transform	m_PrefabFont_StageClear;
	public	Transform	m_PrefabFont_StageNonClear;
	public	Transform	m_PrefabCharacter_i_Image;
	public	Transform	m_PrefabCharacter_c_Image;
	public	Transform	m_PrefabMonster_m_Image;
	public Transform	m_PrefabCharacter_c_white_Image;
    public  Transform   m_PrefabSFX_Trail;
    public  Transform   m_PrefabSFX_GetOwnerTower;
    public  Transform   m_PrefabSFX_RewardWinLose;
    public  Transform   m_PrefabSFX_TowerBossGauge;
    public  Transform   m_PrefabSFX_Door;
    public  Transform   m_PrefabSFX_DoorOpenEffect;
	public 	Transform	m_PrefabSFX_Monster;
	public 	Transform	m_PrefabSFX_OtherCharacter;
	public 	Transform	m_PrefabSFX_OwnCharacter;
	public	Transform	m_PrefabSFX_GameBG;
	public	Transform	m_PrefabSFX_Touch;
	public	Transform	m_PrefabSFX_Puzzle_Crash;
	public	Transform	m_PrefabSFX_Puzzle_LineClear;
	public	Transform	m_PrefabSFX_ChracterEnchant;
	public	Transform	m_PrefabSFX_EnchantLight;
	public	Transform	m_PrefabSFX_CharacterCashGacha;
	public	Transform	m_PrefabSFX_CharacterGoldGacha;
	public	Transform	m_PrefabSFX_CharacterLevelUp;
	public	Transform	m_PrefabSFX_CharacterRankUp;
	public	Transform	m_PrefabSFX_SkillBlock_Make;
	public	Transform	m_PrefabSFX_SkillBlock_Delete;
	public	Transform	m_PrefabSFX_Item_Potion;
	public	Transform	m_PrefabSFX_Heal;
	public	Transform	m_PrefabSFX_Item_Bomb;
	public	Transform	m_PrefabSFX_Item_Vision;
	public	Transform	m_PrefabSFX_RewardWin;
	public	Transform	m_PrefabSFX_RewardLose;
	public	Transform	m_PrefabSFX_RoundWin;
	public	Transform	m_PrefabSFX_RoundLose;
    public  Transform   m_PrefabSFX_ReadyGo;
	public	Transform	m_PrefabSFX_skillStart;
	public	Transform	m_PrefabSFX_skillSelect;
	public	Transform	m_PrefabSFX_Fever;
	public	Transform	m_PrefabSFX_Blood;
	public	Transform	m_PrefabSFX_Hit;
	public	Transform	m_PrefabSFX_PuzzleClear;
	public	Transform	m_PrefabSFX_PuzzleClear2;
	public	Transform	m_PrefabSFX_RewardStar;
	public	Transform	m_PrefabSFX_Loading;
	public	Transform	m_PrefabSFX_MoveArrow;

    public  Material        m_MaterialPlane;
    public  Material        m_MaterialBlur;

	/// <summary>
	/// Root for the scene content that the builders parent under; found by the "ParentObject" tag
	/// or created in Start, and its scale is clamped in Update.
	/// </summary>
	public	GameObject 		m_ParentObject;
	public	GameObject 		m_ScriptManager;

    /// <summary>
    /// Each builder reference is set only by the Make...Scene method that matches the loaded level;
    /// the rest keep their inspector values.
    /// </summary>
    public  ManageScript    m_ManageScript;
    public  MakeSound       m_MakeSound;
    public  MakeEmpty       m_MakeEmpty;
    public  MakeOpenning    m_MakeOpenning;
    public  MakeTitle       m_MakeTitle;
    public  MakeHome        m_MakeHome;
    public  MakeStage       m_MakeStage;
    public  ManageInputWorldMap m_ManageInputWorldMap;
    public  MakeWorldMap    m_MakeWorldMap;
    public  MakeGame        m_MakeGame;
    public  MakePuzzle      m_MakePuzzle;
    public  MakeCharacter   m_MakeCharacter;
    public  MakeTower       m_MakeTower;
    public  ManageInputPuzzle   m_ManageInputPuzzle;
    /// <summary>
    /// These roots and Hide panels are created only by MakeGameScene, which the tutorial scene also
    /// runs.
    /// </summary>
    public  GameObject      m_ParentObject_PuzzleSFX;
    public  GameObject      m_ParentObject_UIBack;
    public  GameObject      m_ParentObject_Hide1;
    public  GameObject      m_ParentObject_Hide2;
    public  GameObject      m_ParentObject_Hide3;

    public  ManageInput         m_ManageInput;
    public  MakeTutorial        m_MakeTutorial;
    public  MakeCollection      m_MakeCollection;
    public  ManageInputCollection   m_ManageInputCollection;
    public  MakeMulti           m_MakeMulti;
    public  MakeGacha           m_MakeGacha;
    public  MakeFriend          m_MakeFriend;

    /// <summary>
    /// Created anew in every Start (not kept across loads); parent for the touch effects spawned by
    /// sfxTouch.
    /// </summary>
    public  GameObject      m_ParentObject_SFX;

    /// <summary>
    /// Set true at the end of Start; if it is already true when Start runs, Start returns at once
    /// and nothing is built.
    /// </summary>
    public bool             m_isInitialize = false;

	/// <summary>
	/// Set in OnEnable and again at the end of Start, and cleared in OnDestroy; sfxTouch reads
	/// prefabs and the SFX root through it rather than through this.
	/// </summary>
	public static  ManageScene m_Instance = null;
	
	void    OnDestroy()
	{
		// Cleared even if another enabled instance has since registered itself.
		m_Instance = null;
	}
    void    OnDisable()
	{
	}
    void    OnEnable()
    {
        m_Instance = this;
    }
	
	/// <summary>
	/// Every builder follows the same pattern: one new GameObject carrying the scene's builder
	/// component, stored in its field, plus a separate GameObject carrying that scene's input
	/// component.
	/// </summary>
	void    MakeEmptyScene()
	{
        GameObject obj = null;

        // Script
        obj = new GameObject("Script Empty");
        // add component
        MakeEmpty scriptEmpty = obj.AddComponent<MakeEmpty>();
        m_MakeEmpty = scriptEmpty;

        // Script Input
        obj = new GameObject("Script Input");
        // add component
        m_ManageInput = obj.AddComponent<ManageInput>();
    }

    void    MakeOpenning()
    {
        GameObject obj = null;

        // Script
        obj = new GameObject("Script Openning");
        // add component
        m_MakeOpenning = obj.AddComponent<MakeOpenning>();

        // Script Input
        obj = new GameObject("Script Input");
        // add component
        m_ManageInput = obj.AddComponent<ManageInput>();
    }

    void    MakeTitleScene()
    {
        GameObject obj = null;

        // Script
        obj = new GameObject("Script Title");
        // add component
        MakeTitle scriptTitle = obj.AddComponent<MakeTitle>();
        m_MakeTitle = scriptTitle;

        // Script Input
        obj = new GameObject("Script Input");
        // add component
        m_ManageInput = obj.AddComponent<ManageInput>();
    }

    void    MakeHomeScene()
    {
		// Script
		GameObject obj = new GameObject("Script Home");
		// add component
		m_MakeHome = obj.AddComponent<MakeHome>();
		
		// Script Input
		obj = new GameObject("Script Input");
		// add component
		m_ManageInput = obj.AddComponent<ManageInput>();
    }

	/// <summary>
	/// MakeStage and MakeWorldMap sit on the same "Script Stage" object; the stage's parent and
	/// prefab fields are assigned before MakeWorldMap is added and InitWorldMap is called in this
	/// same frame. Input here uses ManageInputWorldMap instead of ManageInput.
	/// </summary>
	void    MakeWorldMapScene()
	{
		GameObject obj = null;
		
		// Script
		obj = new GameObject("Script Stage");
		// add component
        MakeStage scriptStage = obj.AddComponent<MakeStage>();
		scriptStage.ParentObject = m_ParentObject.transform;
		scriptStage.PrefabObject = m_PrefabPlane;
		scriptStage.PrefabNGUIObject = m_PrefabNGUISprite;
		scriptStage.PrefabNGUILabel = m_PrefabNGUILabel;
        m_MakeStage = scriptStage;

        // add component
        m_MakeWorldMap = obj.AddComponent<MakeWorldMap>();
        m_MakeWorldMap.InitWorldMap();
		
		
		// Script Input
		obj = new GameObject("Script Input WorldMap");
		// add component
		m_ManageInputWorldMap = obj.AddComponent<ManageInputWorldMap>();
	}

    /// <summary>
    /// Needs an object named "UI Root" with a UIPanel, a MainCamera-tagged object and an object
    /// named "Camera" already in the scene; if one is missing, Find returns null and the next line
    /// throws. It then adds two extra UI roots with their own cameras, three Hide panels, and the
    /// game and puzzle scripts with their transform hierarchy.
    /// </summary>
    void MakeGameScene()
    {
        GameObject obj = null;
        GameObject objUIRoot = null;
        GameObject objNemo = null;
        Camera cm = null;

        obj = GameObject.Find("UI Root");
        objUIRoot = obj;
        UIPanel panelMShine = obj.GetComponent<UIPanel>();
        // Resulting camera order, lowest draws first: Back camera -2, Puzzle SFX camera 0,
        // "Camera" 2, main camera 4. Every one clears depth only, so each draws over the one
        // before.
        panelMShine.depth = 4;

        obj = GameObject.FindWithTag("MainCamera");
        cm = obj.GetComponent<Camera>();
        cm.depth = 4;
        cm.clearFlags = CameraClearFlags.Depth;

        obj = GameObject.Find("Camera");
        cm = obj.GetComponent<Camera>();
        cm.depth = 2;
        cm.clearFlags = CameraClearFlags.Depth;

        // Puzzle UI Root
        obj = new GameObject("Puzzle SFX Root");
        UIRoot uiRoot = obj.AddComponent<UIRoot>();
        // Fixed 1280-unit height on mobiles, the same settings used for the back root and the SFX
        // root.
        uiRoot.scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
        uiRoot.minimumHeight = 1280;
        uiRoot.maximumHeight = 1280;
        uiRoot.manualHeight = 1280;
        m_ParentObject_PuzzleSFX = obj;

        obj = new GameObject("Puzzle SFX Camera");
        obj.transform.parent = m_ParentObject_PuzzleSFX.transform;
        cm = obj.AddComponent<Camera>();
        cm.depth = 0;
        cm.clearFlags = CameraClearFlags.Depth;
        // This camera renders only the PuzzleFX layer; orthographic size 1 with near -50 and far
        // 50 takes in objects on both sides of the camera's z.
        cm.cullingMask = 1 << LayerMask.NameToLayer("PuzzleFX");
        cm.orthographic = true;        
        cm.orthographicSize = 1.0f;
        cm.nearClipPlane = -50;
        cm.farClipPlane = 50;

        // Back UI Root
        obj = new GameObject("UI Root Back");
        uiRoot = obj.AddComponent<UIRoot>();
        uiRoot.scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
        uiRoot.minimumHeight = 1280;
        uiRoot.maximumHeight = 1280;
        uiRoot.manualHeight = 1280;
        // The back root's panel sits at depth 0, and its camera at depth -2 draws the WorldMap
        // layer behind everything else.
        UIPanel panel = obj.AddComponent<UIPanel>();
        panel.depth = 0;
        m_ParentObject_UIBack = obj;

        obj = new GameObject("Back Camera");
        obj.transform.parent = m_ParentObject_UIBack.transform;
        cm = obj.AddComponent<Camera>();
        cm.depth = -2;
        cm.clearFlags = CameraClearFlags.Depth;
        cm.cullingMask = 1 << LayerMask.NameToLayer("WorldMap");
        cm.orthographic = true;
        cm.orthographicSize = 1.0f;
        cm.nearClipPlane = -50;
        cm.farClipPlane = 50;

        // Parent Hide UI Panel
        obj = new GameObject("Panel Hide1");
        // The three Hide panels hang under the existing UI Root at depths 1, 2 and 3, below that
        // root's own panel depth of 4 set above.
        obj.transform.parent = objUIRoot.transform;
        panel = obj.AddComponent<UIPanel>();
        panel.depth = 1;
        m_ParentObject_Hide1 = obj;

        obj = new GameObject("Panel Hide2");
        obj.transform.parent = objUIRoot.transform;
        panel = obj.AddComponent<UIPanel>();
        panel.depth = 2;
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        // Region is (centre x, centre y, width, height), with its left edge at -0.445 of screen
        // width and its top edge at 0.134 of screen height. With a 720x1280 MyScreen: width
        // 156.96, centre x -320.4 + 78.48 = -241.92; height 565.76, centre y 171.52 - 282.88 =
        // -111.36. Zero softness gives a hard edge.
        panel.baseClipRegion = new Vector4((MyScreen.width * -0.445f) + ((MyScreen.width * 0.218f) / 2.0f), (MyScreen.height * 0.134f) - ((MyScreen.height * 0.442f) / 2.0f), MyScreen.width * 0.218f, MyScreen.height * 0.442f);
        panel.clipSoftness = new Vector2(0,0);
        m_ParentObject_Hide2 = obj;

        obj = new GameObject("Panel Hide3");
        obj.transform.parent = objUIRoot.transform;
        panel = obj.AddComponent<UIPanel>();
        panel.depth = 3;
        m_ParentObject_Hide3 = obj;
        
        // Script
        obj = new GameObject("Script Game");
        // add component
        MakeGame scriptGame = obj.AddComponent<MakeGame>();
        // Game content goes under its own "UI" child of the parent object.
        objNemo = new GameObject("UI");
        objNemo.transform.parent = m_ParentObject.transform;
        scriptGame.ParentObject = objNemo.transform;
        scriptGame.PrefabObject = m_PrefabPlane;
        scriptGame.PrefabNGUIObject = m_PrefabNGUISprite;
        scriptGame.PrefabNGUILabel = m_PrefabNGUILabel;
        scriptGame.PrefabNGUIProgressBar = m_PrefabNGUIProgressBar;
		scriptGame.PrefabCharacter_c_Image = m_PrefabCharacter_c_Image;
		scriptGame.PrefabMonster_m_Image = m_PrefabMonster_m_Image;
        m_MakeGame = scriptGame;

        // Script Puzzle
        obj = new GameObject("Script Puzzle");
        // add component
        MakePuzzle scriptPuzzle = obj.AddComponent<MakePuzzle>();
        // "Puzzle" becomes scriptPuzzle.ParentObject, and the Hint and Line groups below attach to
        // it. objNemo is reused for each new node, so later steps read parents back from
        // scriptPuzzle rather than from objNemo.
        objNemo = new GameObject("Puzzle");
        objNemo.transform.parent = m_ParentObject.transform;
        scriptPuzzle.ParentObject = objNemo.transform;
        scriptPuzzle.PrefabObject = m_PrefabPlane;
        scriptPuzzle.PrefabFontObject = m_PrefabFont;

        // Scaling Nemo
        GameObject parentNemo = NGUITools.AddChild(objNemo, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_NemoScale") as GameObject);
        parentNemo.name = "NemoScale";
        scriptPuzzle.ParentObject_NemoScale = parentNemo.transform;
        objNemo = new GameObject("Nemo");
        objNemo.transform.parent = parentNemo.transform;
        scriptPuzzle.ParentObject_Nemo = objNemo.transform;

        // Scaling Hint
        objNemo = new GameObject("Hint");
        // Parented through scriptPuzzle.ParentObject because objNemo now holds "Nemo", not
        // "Puzzle".
        objNemo.transform.parent = scriptPuzzle.ParentObject;
        scriptPuzzle.ParentObject_Hint = objNemo.transform;
        // X
        parentNemo = NGUITools.AddChild(scriptPuzzle.ParentObject_Hint.gameObject, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_HintXScale") as GameObject);
        parentNemo.name = "HintXScale";
        scriptPuzzle.ParentObject_HintXScale = parentNemo.transform;
        objNemo = new GameObject("Hint X");
        objNemo.transform.parent = parentNemo.transform;
        scriptPuzzle.ParentObject_HintX = objNemo.transform;
        // Y
        parentNemo = NGUITools.AddChild(scriptPuzzle.ParentObject_Hint.gameObject, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_HintYScale") as GameObject);
        parentNemo.name = "HintYScale";
        scriptPuzzle.ParentObject_HintYScale = parentNemo.transform;
        objNemo = new GameObject("Hint Y");
        objNemo.transform.parent = parentNemo.transform;
        scriptPuzzle.ParentObject_HintY = objNemo.transform;

        // Scaling Line
        objNemo = new GameObject("Line");
        objNemo.transform.parent = scriptPuzzle.ParentObject;
        scriptPuzzle.ParentObject_Line = objNemo.transform;
        // X
        parentNemo = NGUITools.AddChild(scriptPuzzle.ParentObject_Line.gameObject, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_LineXScale") as GameObject);
        parentNemo.name = "LineXScale";
        scriptPuzzle.ParentObject_LineXScale = parentNemo.transform;
        objNemo = new GameObject("Line X");
        objNemo.transform.parent = parentNemo.transform;
        scriptPuzzle.ParentObject_LineX = objNemo.transform;
        // Y
        parentNemo = NGUITools.AddChild(scriptPuzzle.ParentObject_Line.gameObject, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_LineYScale") as GameObject);
        parentNemo.name = "LineYScale";
        scriptPuzzle.ParentObject_LineYScale = parentNemo.transform;
        objNemo = new GameObject("Line Y");
        objNemo.transform.parent = parentNemo.transform;
        scriptPuzzle.ParentObject_LineY = objNemo.transform;

        // Only now is the finished puzzle builder stored, after every transform field has been
        // filled in.
        m_MakePuzzle = scriptPuzzle;

        // Script Input Puzzle
        obj = new GameObject("Script Input Puzzle");
        // add component
        m_ManageInputPuzzle = obj.AddComponent<ManageInputPuzzle>();
    }

    void    MakeCharacterScene()
    {
		MyDebug.Log("MakeCharacterScene");
        GameObject obj = null;

        // Script
        obj = new GameObject("Script Character");
        // add component
        MakeCharacter scriptCharacter = obj.AddComponent<MakeCharacter>();
        m_MakeCharacter = scriptCharacter;

        // Script Input
        obj = new GameObject("Script Input");
        // add component
        m_ManageInput = obj.AddComponent<ManageInput>();
    }

    /// <summary>
    /// After adding the tutorial script under its own "Tutorial" child, this runs the full game
    /// setup too, so the tutorial scene needs the same UI Root and cameras as the game scene.
    /// </summary>
    void    MakeTutorialScene()
    {
		MyDebug.Log("MakeTutorialScene");
        GameObject obj = null;
        GameObject objNgui = null;

        // Script
        obj = new GameObject("Script Tutorial");
        // add component
        MakeTutorial scriptTutorial = obj.AddComponent<MakeTutorial>();
        objNgui = new GameObject("Tutorial");
        objNgui.transform.parent = m_ParentObject.transform;
		scriptTutorial.ParentObject = objNgui.transform;
        m_MakeTutorial = scriptTutorial;

        MakeGameScene();
    }

    void    MakeTowerScene()
    {
		MyDebug.Log("MakeTowerScene");
        GameObject obj = null;
        GameObject objNgui = null;

        // Script
        obj = new GameObject("Script Tower");
        // add component
        MakeTower scriptTower = obj.AddComponent<MakeTower>();
        objNgui = new GameObject("UI");
        objNgui.transform.parent = m_ParentObject.transform;
        scriptTower.ParentObject = objNgui.transform;
        scriptTower.PrefabObject = m_PrefabPlane;
        scriptTower.PrefabNGUIObject = m_PrefabNGUISprite;
        scriptTower.PrefabNGUILabel = m_PrefabNGUILabel;
		scriptTower.PrefabCharacter_i_Image = m_PrefabCharacter_i_Image;
		scriptTower.PrefabCharacter_c_Image = m_PrefabCharacter_c_Image;
        // The tower builder is stored and configured before the after-load callback below runs;
        // the input object does not exist yet when that callback fires.
        m_MakeTower = scriptTower;
        
        ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.action( );

		// Script Input
		obj = new GameObject("Script Input");
		// add component
		m_ManageInput = obj.AddComponent<ManageInput>();		
	}
    
    void    MakeCollectionScene()
    {
        GameObject obj = null;

        // Script
        obj = new GameObject("Script Collection");
        // add component
        MakeCollection scriptCollection= obj.AddComponent<MakeCollection>();
        m_MakeCollection = scriptCollection;

        // Script Input Collection
        obj = new GameObject("Script Input Collection");
        // add component
        m_ManageInputCollection = obj.AddComponent<ManageInputCollection>();
    }

    void    MakeMultiPlay()
    {
        MyDebug.Log("MakeMultiPlayScene");
        GameObject obj = null;

        // Script
        obj = new GameObject("Script MultiPlay");
        // add component
        m_MakeMulti = obj.AddComponent<MakeMulti>();
        
        // Fired right after MakeMulti is added and before the input object is created, matching
        // the tower scene's order.
        ManageScript.MyInformation._afterSceneLoad._afterPvpLobbyEnter.action( );

        // Script Input
        obj = new GameObject("Script Input");
        // add component
        m_ManageInput = obj.AddComponent<ManageInput>();
    }
    
    void    MakeGacha()
    {
        GameObject obj = null;

        // Script
        obj = new GameObject("Script Gacha");
        // add component
        m_MakeGacha = obj.AddComponent<MakeGacha>();

        // Script Input
        obj = new GameObject("Script Input");
        // add component
        m_ManageInput = obj.AddComponent<ManageInput>();		
	}
    
    void    MakeFriend()
    {
        GameObject obj = null;

        // Script
        obj = new GameObject("Script Friend");
        // add component
        m_MakeFriend = obj.AddComponent<MakeFriend>();

        // Script Input
        obj = new GameObject("Script Input");
        // add component
        m_ManageInput = obj.AddComponent<ManageInput>();
    }
	
    /// <summary>
    /// Compares Application.loadedLevelName against fixed names; an unknown name builds nothing but
    /// is still logged to analytics.
    /// </summary>
    void    MakeScene()
    {
        // Start sets m_ManageScript first, but it is null here if the existing Script Manager has
        // no ManageScript component.
        if (null != m_ManageScript)
        {
            m_ManageScript.ParentObject = m_ParentObject.transform;
        }

        if (Application.loadedLevelName == "empty")
        {
            MakeEmptyScene();
        }
        else if (Application.loadedLevelName == "openning")
        {
            MakeOpenning();
        }
        else if (Application.loadedLevelName == "title")
        {
            MakeTitleScene();
        }
        else if (Application.loadedLevelName == "home")
        {
            MakeHomeScene();
        }
        else if (Application.loadedLevelName == "worldMap")
        {
            MakeWorldMapScene();
        }
        else if (Application.loadedLevelName == "game")
        {
            MakeGameScene();
        }
        else if (Application.loadedLevelName == "character")
        {
            MakeCharacterScene();
        }
        else if (Application.loadedLevelName == "tutorial")
        {
            MakeTutorialScene();
        }
        else if (Application.loadedLevelName == "tower")
        {
            MakeTowerScene();
        }
        else if (Application.loadedLevelName == "collection")
        {
            MakeCollectionScene();            
        }
        else if (Application.loadedLevelName == "multiplay")
        {
            MakeMultiPlay();
        }
        else if (Application.loadedLevelName == "gacha")
        {
            MakeGacha();            
        }
        else if (Application.loadedLevelName == "friend")
        {
            MakeFriend();
        }

        if (Application.loadedLevelName == "game")
        {
            // The game scene is logged with the stage type appended, as "game_" followed by
            // typeStage.
            AnalyticsIntegration.Instance.LogScreen( Application.loadedLevelName + "_" + ManageScript.MyInformation.typeStage.ToString() );
        }
        else
        {
            AnalyticsIntegration.Instance.LogScreen( Application.loadedLevelName );
        }

    }

	// Use this for initialization
	void Start () {
		// With m_isInitialize already true, none of the setup below runs, and
		// ManageScript.Initialize is not called.
		if(m_isInitialize)	return ;

        MyDebug.Log("ManageScene.Start()");

        MyScreen.sleepTimeout = SleepTimeout.NeverSleep;

        Application.runInBackground = true;
        Application.targetFrameRate = 30;

        // With vSync on, Unity ignores targetFrameRate; a vSyncCount of 2 waits for every second
        // vertical blank, which also gives 30 fps on a 60 Hz display.
        QualitySettings.vSyncCount = 2;

        // Makes Mono's XmlSerializer use reflection rather than generated code, which
        // ahead-of-time compiled platforms cannot run.
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER",  "yes"   );

        MyDebug.Log("ManageScene.Start() - " + MyScreen.width / ManageScript.targetResolution_Width);

		GameObject obj = null;
        UIRoot uiRoot = null;
        UIPanel panel = null;

		// An object tagged "ParentObject" already in the scene is reused; otherwise one is created
		// and tagged so later lookups find it.
		obj = GameObject.FindWithTag("ParentObject");
		if(null == obj)
		{
			obj = new GameObject("Object");
			obj.name = "Object";
			obj.tag = "ParentObject";
		}
		m_ParentObject = obj;
		
		m_ScriptManager = GameObject.FindWithTag("ScriptManager");
		// The first Start creates the Script Manager and Script Sound objects and keeps both
		// across loads with DontDestroyOnLoad. Later scenes find the manager by tag, and the
		// static ManageScript flags are set only on that first creation.
		if(null == m_ScriptManager)
		{
			obj = new GameObject("Script Manager");
			obj.tag = "ScriptManager";
			m_ManageScript = obj.AddComponent<ManageScript>();
            ManageScript.isDebug = true;
            ManageScript.isDevelopment = false;
			ManageScript.isRaltarex = false;
            ManageScript.isRuleModify = true;
			m_ManageScript.isTimerView = m_isTimerView;
			m_ManageScript.ParentObject = m_ParentObject.transform;
			m_ManageScript.PrefabObject = m_PrefabPlane;
			m_ManageScript.PrefabNGUIObject = m_PrefabNGUISprite;

            // memory checker
            AllocMem allocMem = obj.AddComponent<AllocMem>();
			allocMem.show = false;
            allocMem.showFPS = true;
            allocMem.showBattery = true;
            allocMem.showResolution = true;
			allocMem.showInEditor = true;

			DontDestroyOnLoad(obj);
			m_ScriptManager = obj;

			// Script Sound
			obj = new GameObject("Script Sound");
			m_MakeSound = obj.AddComponent<MakeSound>();
			DontDestroyOnLoad(obj);
		}
		else
		{
			m_ManageScript = m_ScriptManager.GetComponent<ManageScript>();
			// Looked up by name, so a missing "Script Sound" object throws here.
			m_MakeSound = GameObject.Find("Script Sound").GetComponent<MakeSound>();
		}

        // SFX Root
        obj = new GameObject("SFX Root");
        // Layer is set while the root has no children; touch effects added later get their layer
        // set individually in sfxTouch.
        ManageScript.changeLayersRecursively(obj.transform, LayerMask.NameToLayer("TransparentFX"));
        uiRoot = obj.AddComponent<UIRoot>();
        uiRoot.scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
        uiRoot.minimumHeight = 1280;
        uiRoot.maximumHeight = 1280;
        uiRoot.manualHeight = 1280;
        panel = obj.AddComponent<UIPanel>();
        panel.depth = 0;
        m_ParentObject_SFX = obj;

        // The scene builders run before ManageScript.Initialize, and isInitialize is reset to
        // false right before that call.
        MakeScene();
        m_isInitialize = true;
        m_Instance = this;
        m_ManageScript.isInitialize = false;
        m_ManageScript.Initialize( );
    }
	
	/// <summary>
	/// pos is in screen pixels from the bottom-left, as Unity input reports them. It becomes a
	/// downward-negative offset from the top-left: with Screen.height 1280 and y = 1000, y becomes
	/// 280 and then -280, 280 pixels below the top.
	/// </summary>
	public	void	sfxTouch( Vector3 pos )
	{
		// 퍼즐 끝에 충돌에서 가끔 1이상으로 튀어나가서 두번 실행하여 막아둠
		if(null != GameObject.Find("Puzzle Clear SFX"))
		{
			MyDebug.Log("GameObject.Find(Puzzle Clear SFX)");
			return ;
		}
		
		pos.y = Screen.height -pos.y;
		pos.y *= -1;
		
		Transform sfxTransform 	= null;
		UIAnchor   uiAnchor 		= null;
		UIStretch  uiStretch 		= null;
		ManageSFX  manageSFX 		= null;
		// Reads prefabs and the SFX root through m_Instance rather than this, so it throws if no
		// instance is enabled.
		sfxTransform = (Transform)Instantiate( m_Instance.m_PrefabSFX_Touch, Vector3.zero, Quaternion.identity );
		sfxTransform.name = string.Format( "Touch SFX" );
		sfxTransform.parent = m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(sfxTransform, LayerMask.NameToLayer("TransparentFX"));
		uiAnchor = sfxTransform.gameObject.AddComponent<UIAnchor>();
        // In debug the anchor and stretch keep re-applying each frame; otherwise they position the
        // effect once.
        if(ManageScript.isDebug)    uiAnchor.runOnlyOnce = false;
        else uiAnchor.runOnlyOnce = true;
		uiAnchor.side = UIAnchor.Side.TopLeft;
		uiAnchor.pixelOffset = new Vector2(pos.x, pos.y);
		uiStretch = sfxTransform.gameObject.AddComponent<UIStretch>();
        if(ManageScript.isDebug)    uiStretch.runOnlyOnce = false;
        else uiStretch.runOnlyOnce = true;
		uiStretch.style = UIStretch.Style.Both;
		// Width is 0.6 of the screen, and height is derived from 0.6 by getRelativeSize; the
		// anchor offset then shifts the effect left and up by fixed screen fractions.
		uiStretch.relativeSize = new Vector2(0.6f, ManageScript.getRelativeSize(0.6f));
		uiAnchor.relativeOffset = new Vector2(-0.097f, 0.034f);
		// ManageSFX plays the touch animation once rather than looping.
		manageSFX = sfxTransform.gameObject.AddComponent<ManageSFX>();
		manageSFX.isLoop = false;
        manageSFX.aniStateDefaultName = "ani_touch_Effect";
	}
	
	// Update is called once per frame
	void Update () {
		if( null != m_ParentObject )
		{
			// Only x is checked: any scale with x above 1 snaps back to (1,1,1), while scales at
			// or below 1 are kept.
			if( 1 < m_ParentObject.transform.localScale.x )
			{
				m_ParentObject.transform.localScale = new Vector3(1, 1, 1);
			} 
		}
	}
}
