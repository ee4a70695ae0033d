/*
 * Builds the tower lobby screen in NGUI and runs its floor popup, its item picks and the start
 * request. Make calls the builders in a fixed order. StartMakeFloor then waits for layout, and
 * MakeFloor fills a recycled scroll list in which each row gets its own MakeTower carrying one
 * floor number. Tapping a row asks the server for the floor's record holder on the normal tower,
 * or opens the event popup directly on event towers. The popup's enter button has its own
 * MakeTower, which parks the floor in the static _towerInfo slots and opens the party popup;
 * OnStart later sends the start request with the item choices held by
 * ManageScene.m_Instance.m_MakeTower. Most popup widgets live in static fields, so whichever
 * instance builds them first shares them with every other instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// Lobby screen for the tower mode. One instance, ManageScene.m_Instance.m_MakeTower, builds the
/// whole screen. Further instances are added to each floor row and to the enter button, and each of
/// those only carries a towerInfo for its InvokeUI callbacks.
/// </summary>
public class MakeTower : MonoBehaviour
{
  /// <summary>
  /// The static UI references below survive between instances, so a popup built once is reused on
  /// every later open. Several builders treat a null reference as "not built yet".
  /// </summary>
  private static UIDraggablePanel2 scrollview = null;
  /// <summary>
  /// Created the first time MakeScrollview runs and kept afterwards. Each later MakeScrollview call
  /// reparents this same object under that call's new sizing object and adds another
  /// UIDraggablePanel2 to it, so scrollview always points at the newest panel component.
  /// </summary>
  private static GameObject scrollviewObj = null;

  /// <summary>
  /// Floor row template. MakeListItem fills it through its ref parameter. StartMakeFloor polls its
  /// BoxCollider, MakeFloor gives it to the scroll view as TemplatePrefab and reads the cell size
  /// from it, and the low-floor shift reads its UISprite height.
  /// </summary>
  public static Transform floorForm = null;
  /// <summary>
  /// Quit button of the floor popup. While it is null, AddQuitButton and AddEventQuitButton build
  /// or bind it. Once it exists, OnUpdateTowerTutorial treats it as proof that a popup was opened
  /// during tutorial step 3.
  /// </summary>
  public static Transform quit_form = null;

  /// <summary>
  /// Dimmed backdrop behind the floor popup. AddMainFrame or AddEventMainFrame replaces it on the
  /// instance that builds the popup. The open methods fade it in, OnTowerInfoQuit fades it out, and
  /// endScale deactivates it.
  /// </summary>
  public Transform formBackground;

  /// <summary>
  /// Per-slot handles for the item quick shop, filled by AddQuickShop or AddEventQuickShop. For
  /// slots 5 and 6, the TweenColor's from colour holds the pick state: grey means not picked and
  /// white means picked. The count transforms hold the UILabel that OnLineClear, OnBoost and
  /// refreshItemCount parse and rewrite.
  /// </summary>
  public TweenColor colorItemSlot4Back;
  public Transform item_slot4_form;
  public Transform item_slot4_count_form;
  public TweenColor colorItemSlot5Back;
  public Transform item_slot5_form;
  public Transform item_slot5_count_form;
  public TweenColor colorItemSlot6Back;
  public Transform item_slot6_form;
  public Transform item_slot6_count_form;

  /// <summary>
  /// Root transform for everything this class builds. AddEventMainFrame and AddMainFrame also
  /// search it by child name for TowerInfoPopUpMain, so the popup must stay a direct child of it.
  /// </summary>
  public Transform ParentObject;
  /// <summary>
  /// The builders call GetComponent for UISprite, UIAnchor, UIStretch and BoxCollider on clones of
  /// these prefabs and use the result with no null check, so each prefab must carry those
  /// components.
  /// </summary>
  public Transform PrefabObject;
  public Transform PrefabNGUIObject;
  public Transform PrefabNGUILabel;
  public Transform PrefabCharacter_i_Image;
  public Transform PrefabCharacter_c_Image;

  /// <summary>
  /// Enter button of the floor popup. Each open shows it only for floors up to lastFloor + 1. Its
  /// own MakeTower holds the floor that OnStartBefore will start.
  /// </summary>
  private static Transform enterForm = null;
  /// <summary>
  /// Root of the floor popup. Being non-null before an open tells MakeTowerInfo and
  /// MakeEventTowerInfo that this is a reopen. OnTowerInfoQuit and endScale animate it and
  /// deactivate it.
  /// </summary>
  private static Transform PopUpTowerInfo = null;
  /// <summary>
  /// Title label of the floor popup. It is rewritten on every open with the floor number followed
  /// by the Explord_Stage text.
  /// </summary>
  private static UILabel   current_floor_label = null;

  /// <summary>
  /// Caption of the quick shop. AddQuickShop and AddEventQuickShop both skip building while it is
  /// set, so only the first of the two to run creates or binds the item slots.
  /// </summary>
  private static UILabel   item_change_label = null;

  /// <summary>
  /// Clear-info labels created by AddClearInfo on its first call. Every later call rewrites their
  /// texts for the floor being shown.
  /// </summary>
  private static UILabel   current_floor_clear_owner_label = null;
  private static UILabel   current_floor_clear_time_label = null;
  private static UILabel   current_floor_clear_score_label = null;

  /// <summary>
  /// Portrait of the floor's record holder, named "i" followed by party slot 0's character id.
  /// OnStart copies its sprite name into s_towerOwnerSprite before starting a game.
  /// </summary>
  private static UISprite  current_floor_owner_photo = null;

  /// <summary>
  /// Puzzle size label. It shows the floor's puzzle X and Y from the design table, or from the
  /// event table on event towers.
  /// </summary>
  private static UILabel   current_puzzle_count_label = null;

  private static UILabel   current_floor_party_owner_label = null;

  /// <summary>
  /// Containers swapped by MakeTowerInfo. Clear info and party info are shown when the floor has a
  /// record holder, and the not-exists art is shown when it does not.
  /// </summary>
  private static Transform clear_info_form = null;
  private static Transform party_info_form = null;
  private static Transform not_exists_form = null;

  /// <summary>
  /// One entry per party slot, index 0 to 2. AddPartyInfo fills these arrays on its first call, and
  /// every later call writes into the same widgets.
  /// </summary>
  private static UISprite[] current_floor_party_slot_sprite      = new UISprite[ 3 ];
  private static UISprite[] current_floor_party_rank_sprite      = new UISprite[ 3 ];
  private static UILabel[]  current_floor_party_level_label      = new UILabel[ 3 ];
  private static UILabel[]  current_floor_party_name_label       = new UILabel[ 3 ];
  private static UISprite[] current_floor_party_skill_icon_sprite = new UISprite[ 3 ];
  private static UILabel[]  current_floor_party_skill_name_label = new UILabel[ 3 ];
  private static UILabel[]  current_floor_party_skill_desc_label = new UILabel[ 3 ];

  /// <summary>
  /// Cleared-floor count label. refreshFloorCount writes it only when it is non-null, because
  /// nothing in this class assigns it.
  /// </summary>
  public static UILabel my_floor_count_label = null;

  /// <summary>
  /// Counts OnNextTowerTutorial calls. Step 1 builds the overlay, 2 changes the text, 3 highlights
  /// quick start, and 4 closes the overlay and locks the popup's item buttons.
  /// </summary>
  private int tutorialStep = 0;

  /// <summary>
  /// Tutorial overlay parts, assigned by OnMakeTowerTutorial. Because Update polls the tutorial
  /// only while formComment is set, assigning it is what switches on per-frame tutorial checks for
  /// this instance.
  /// </summary>
  public Transform formComment;
  public UILabel   labelComment;
  public UILabel   labelComment2;
  public Transform formNext;
  public Transform formShadow;
  public Transform formTouch;

  /// <summary>
  /// formParentFinger receives a UIPanel in tutorial step 3 and parents the pulsing finger sprite.
  /// MakeTowerInfo moves formFinger onto the enter button when the popup first opens.
  /// </summary>
  public Transform formParentFinger;
  public Transform formFinger;

  /// <summary>
  /// Set by MakekButtonUI. Tutorial step 3 lifts this button and its label above the dim layer, and
  /// step 4 hides the button.
  /// </summary>
  private Transform formQuickStartButton;
  private Transform formQuickStartButtonLabel;

  /// <summary>
  /// Parent of all tutorial widgets. Step 3 also moves the quick start button under it so the
  /// overlay panel draws the button.
  /// </summary>
  public Transform formTutorialParent;

  /// <summary>
  /// Vertical offset subtracted from every popup child's Y position. AddMainFrame sets it to 0.11
  /// before building its children, so every builder that reads it must run after that line.
  /// </summary>
  private float fCenterCorrectPosition = 0f;

  /// <summary>
  /// Quick shop root, set by the quick shop builder that ran. Tutorial step 4 disables every
  /// InvokeUI found beneath it.
  /// </summary>
  private Transform formQuickShopParent;

  /// <summary>
  /// tower_size is not a real tower. It is the "no tower" value the side buttons use to mean
  /// "disabled".
  /// </summary>
  public enum towerType
  {
    /// <summary>
    /// tower and tower_story are aliases with the same value as tower_normal, so a comparison
    /// against either of them matches the normal tower.
    /// </summary>
    tower_normal, tower_daily, tower_period, tower_size, tower = tower_normal, tower_story = tower_normal
  }

  /// <summary>
  /// The static _towerInfo copies hand a selected floor from the instance on the enter button to
  /// the screen instance; OnStartBefore writes them and OnStart reads them back.
  /// </summary>
  static public cTowerInfo _towerInfoDaily = new cTowerInfo();

  /// <summary>
  /// Default-constructed, so a read before any write returns floor 0 with empty record fields.
  /// </summary>
  static public cTowerInfo _towerInfoPeriod = new cTowerInfo();
  static public cTowerInfo _towerInfoNormal = new cTowerInfo();


  /// <summary>
  /// Per-instance floor record for whichever tower type is current. With no MyInformation, it falls
  /// back to the normal slot.
  /// </summary>
  public cTowerInfo towerInfo
  {
    get
    {
      // The getter and setter both branch on currentTowerType at call time. A value written under
      // one type is invisible after the type changes, because the other type has its own field.
      if( ManageScript.MyInformation != null )
      {
        if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
        {
          return towerInfoDaily;
        }
        else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
        {
          return towerInfoPeriod;
        }
        else
        {
          return towerInfoNormal;
        }
      }
      else
      {
        return towerInfoNormal;
      }
    }
    set
    {
      if( ManageScript.MyInformation != null )
      {
        if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
        {
          towerInfoDaily = value;
        }
        else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
        {
          towerInfoPeriod = value;
        }
        else
        {
          towerInfoNormal = value;
        }
      }
      else
      {
        towerInfoNormal = value;
      }
    }
  }
  /// <summary>
  /// Static counterpart of towerInfo, chosen by the same current tower type. Reading it after
  /// currentTowerType changes returns a different object than the one written.
  /// </summary>
  static public cTowerInfo _towerInfo
  {
    get
    {
      // The same three-way choice as the towerInfo getter, but over the static fields, which makes
      // the slot global across all instances of this class.
      if( ManageScript.MyInformation != null )
      {
        if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
        {
          return _towerInfoDaily;
        }
        else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
        {
          return _towerInfoPeriod;
        }
        else
        {
          return _towerInfoNormal;
        }
      }
      else
      {
        return _towerInfoNormal;
      }
    }
    set
    {
      if( ManageScript.MyInformation != null )
      {
        if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
        {
          _towerInfoDaily = value;
        }
        else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
        {
          _towerInfoPeriod = value;
        }
        else
        {
          _towerInfoNormal = value;
        }
      }
      else
      {
        _towerInfoNormal = value;
      }
    }
  }

  /// <summary>
  /// Per-instance storage behind towerInfo, one field per tower type. SetFloorData and the popup
  /// builders write only the field for the type that is current when they run.
  /// </summary>
  public cTowerInfo towerInfoPeriod = new cTowerInfo();
  public cTowerInfo towerInfoDaily = new cTowerInfo();
  public cTowerInfo towerInfoNormal = new cTowerInfo();

  /// <summary>
  /// A floor's record holder as the popup shows it. The three slot arrays are indexed by party
  /// slot, 0 to 2, and slot 0's character id also picks the owner photo.
  /// </summary>
  public class cTowerInfo
  {
    /// <summary>
    /// Floor number as shown on the list; rows count from 1 upwards. OnStart and the popups compare
    /// it with lastFloor + 1 to decide whether the floor can be entered.
    /// </summary>
    public int     nFloorNumber;
    public int     nUserId;
    public string  strUserName;
    /// <summary>
    /// Play time in milliseconds, which AddClearInfo splits into minutes and seconds. Play score is
    /// truncated to int when OnStart stores it in lastFloorOwnerScore.
    /// </summary>
    public long    lPlayTime;
    public long    lPlayScore;
    public string  porfileURL;
    /// <summary>
    /// Fixed length 3. AddPartyInfo indexes 0 to 2 with no bounds check, so any replacement array
    /// must keep at least three entries.
    /// </summary>
    public short[]  tSlotCharacterId = new short[3];
    public int[]   nSlot_exp         = new int[3];
    public int[]   nSlot_maxLevel    = new int[3];
    public short[] nSlot_skillLevel  = new short[3];
    public cProfile _profile = new cProfile();
    /// <summary>
    /// Copies porfileURL into the shared _profile on every read, so the returned object always
    /// reflects the latest URL.
    /// </summary>
    public cProfile profile
    {
      get
      {
        _profile.url = porfileURL;
        return _profile;
      }
    }
  }


  /// <summary>
  /// Background panel, replaced on each MakeBackGround call. MakekButtonUI and MakeAddEventPrefab
  /// parent their objects under it, so they read whichever panel the latest Make created.
  /// </summary>
  static private GameObject panelObj = null;
  /// <summary>
  /// Cleared at the start of Make and set right after MakeFloor, so it is true only once the floor
  /// list of the current build has been filled.
  /// </summary>
  static private bool isMakeFloor = false;

  /// <summary>
  /// Builds the floor list only once the layout has produced sizes other than the ones checked
  /// below. Before that, cell size and view height would give a wrong grid.
  /// </summary>
  System.Collections.IEnumerator StartMakeFloor()
  {
    if( floorForm != null )
    {
      // The template's collider. Its size is read again every frame, because the loop waits for it
      // to change.
      BoxCollider col = floorForm.GetComponent<BoxCollider>();
      // Captured once before the loop. Inside the loop, only the collider size is re-read each
      // frame.
      var vec         = scrollview.panel.GetViewSize();
      while( true )
      {
        // Waiting one frame before the first check gives NGUI's anchors and stretches a chance to
        // apply before the sizes are compared.
        yield return null;
        var vecCollider = col.size;
        // Because vec is fixed before the loop, a view width that already differs on entry lets
        // the list build after exactly one frame. Otherwise only a change in the collider width
        // ends the wait.
        if( vecCollider.x != 20f || vec.x != 100f )
        {
          // Set after MakeFloor returns, so code that checks isMakeFloor never sees true while
          // rows are still being filled.
          MakeFloor();
          isMakeFloor = true;
          break;
        }
      }
    }
  }

  /// <summary>
  /// Runs on every instance, including the ones that SetFloorData and the popup builders add to
  /// rows and to the enter button, because AddComponent triggers Awake.
  /// </summary>
  private void Awake()
  {
    FixedRoot.Instance.InitRoot( true, true );
  }

  /// <summary>
  /// Instances created with AddComponent start with formComment null, so only an instance whose
  /// overlay was built, or was assigned in the scene, checks the tutorial each frame.
  /// </summary>
  void Update()
  {
    if( ( formComment != null ) )
    {
      OnUpdateTowerTutorial();
    }
  }

  public void Initialize()
  {
  }

  private bool isOnce = true;

  /// <summary>
  /// Builds the whole lobby for one tower type. For event towers the current tower id is refreshed
  /// first, because later builders and SendTowerStart read it.
  /// </summary>
  public void Make( towerType _towerType = towerType.tower_normal, short _towerId = 0 )
  {
    // The tower type parameter steers every builder below. The towerInfo slot and MakeFloor
    // instead read MyInformation.currentTowerType, so the two should agree.
    MyDebug.Log( "Current Tower Type : " + _towerType );

    if( _towerType == towerType.tower_daily )
    {
      // Requires _eventManager and its event tower objects to exist. Later popups and
      // SendTowerStart use currentTowerId for event towers.
      ManageScript.MyInformation.currentTowerId = ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getTowerId();
    }
    else if( _towerType == towerType.tower_period )
    {
      ManageScript.MyInformation.currentTowerId = ManageScript.MyInformation._eventManager.getPeriodTower().getTowerId();
    }

    // Cleared so OnDragFinished and other code can tell the list is not rebuilt yet;
    // StartMakeFloor sets it back after MakeFloor.
    isMakeFloor = false;

    ManageScript.MyInformation.releaseRetryValue();

    // MakeBackGround must run first, because it replaces panelObj, which the next builder and
    // MakeAddEventPrefab parent to.
    MakeBackGround( _towerType );
    MakekButtonUI( _towerType );
    // Assigns the static scrollview that StartMakeFloor and MakeFloor read. It must therefore run
    // before the coroutine below starts.
    MakeScrollview();
    // The row built here is only a template: MakeFloor hands it to the scroll view, which clones
    // it per visible floor.
    MakeListItem( _towerType, ref floorForm, PrefabObject, ParentObject, 5 );

    // MakeInfo and MakeAddEventPrefab return without building anything for the normal tower.
    MakeInfo( _towerType );
    MakeAddEventPrefab( _towerType );

    // The tutorial runs only while the tower tutorial bit is unset; the first call advances
    // tutorialStep to 1 and builds the overlay.
    if( ManageScript.getIntToBit( ManageScript.MyInformation.isTutorial, (int)ManageScript.eTutorialAction.tutorealAction_tower ) == false )
    {
      // The tower tutorial bit is checked with getIntToBit. Calling OnNextTowerTutorial here moves
      // tutorialStep from 0 to 1, and the touch plane drives the later steps.
      OnNextTowerTutorial();
    }

    // The flags that auto-open a floor popup after a game are honoured only for the normal tower,
    // and are cleared so they fire once.
    if( _towerType == towerType.tower_normal )
    {
      if( ManageScript.MyInformation.isNextTowerFloor == true )
      {
        MyDebug.Log( "MakeTower.Make - NextTowerFloor" );
        ManageScript.MyInformation.isNextTowerFloor = false;
        // For the normal tower this only sends the owner query, so the popup appears after the
        // server answers rather than inside Make.
        OnQuickStart();
      }
      else if( ManageScript.MyInformation.isCurrentTowerFloor == true )
      {
        MyDebug.Log( "MakeTower.Make - CurrentTowerFloor" );
        ManageScript.MyInformation.isCurrentTowerFloor = false;
        OnQuickCuurentFloorStart();
      }
    }

    // Started last, so floorForm and the scroll view built above exist when the coroutine first
    // checks them.
    StartCoroutine( "StartMakeFloor" );

  }


  /// <summary>
  /// Builds the tutorial overlay under one panel at depth 8: comment box, two text labels, a "next"
  /// arrow, a dim layer, an invisible full-screen touch plane and an empty finger parent. Comment,
  /// next and touch start hidden; step 1 shows them.
  /// </summary>
  public void OnMakeTowerTutorial()
  {
    GameObject obj = null;
    Transform  form;
    Transform  subForm;

    InvokeUI inputInvokeUI;

    UISprite sprite;

    UIAnchor anchor;
    UIStretch stretch;

    UILabel label;

    UIPanel panel;

    TweenColor tween_color;

    obj              = new GameObject();
    form             = obj.transform;
    form.name        = string.Format( "Tutorial" );
    form.parent      = ParentObject;
    // Every later tutorial widget is parented here. Tutorial step 3 also reparents the quick start
    // button under this object.
    formTutorialParent = form;

    panel       = form.gameObject.AddComponent<UIPanel>();
    // The overlay panel draws at depth 8, above the lobby panels built in Make that use lower
    // depths.
    panel.depth = 8;


    // Instantiate takes a world position, and parenting afterwards keeps that world position. The
    // touch plane below therefore sets localPosition again after parenting.
    form                 = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3( 0.0f, 0.0f, -20.0f ) , Quaternion.identity );
    form.name            = string.Format( "Comment" );
    form.parent          = formTutorialParent;
    subForm              = form;

    formComment = form;

    sprite                                 = form.gameObject.GetComponent<UISprite>();

    sprite.atlas                           = ( AssetBundleManager.Instance.GetAssetBundle( "game_bg/" , "Prefab_Game_BG_01" ) as GameObject ).GetComponent<UIAtlas>();
    sprite.spriteName                      = "OUTLINE_BOX_06";
    sprite.depth                           = 20;
    sprite.type                            = UISprite.Type.Simple;
    sprite.pivot                           = UIWidget.Pivot.TopLeft;

    anchor                                 = form.gameObject.GetComponent<UIAnchor>();

    // With runOnlyOnce false, the anchor and stretch reapply every frame, so the comment box
    // follows resolution or orientation changes while the tutorial is shown.
    anchor.runOnlyOnce                     = false;
    anchor.side                            = UIAnchor.Side.TopLeft;
    // Relative offsets are fractions of the screen from the top-left side. The box starts 2.3% in
    // and 39.8% down, and is 95.5% wide and 25.1% high.
    anchor.relativeOffset                  = new Vector2( 0.023f, -0.398f );

    stretch                                = form.gameObject.GetComponent<UIStretch>();

    stretch.runOnlyOnce = false;
    stretch.style = UIStretch.Style.Both;
    stretch.relativeSize = new Vector2( 0.955f, 0.251f );

    form                                   = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity );
    form.name                              = string.Format( "Comment Label" );
    form.parent                            = subForm;

    label                           = form.gameObject.GetComponent<UILabel>();
    label.pivot                     = UIWidget.Pivot.TopLeft;
    label.depth                     = 21;
    label.alignment                 = NGUIText.Alignment.Center;

    // Sets the first text while building. Step 1 sets the same entry again, so this text is only
    // what shows before step 1 applies its own.
    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tutorial, label );

    labelComment = label;

    anchor                          = form.gameObject.GetComponent<UIAnchor>();
    anchor.runOnlyOnce              = false;
    anchor.side                     = UIAnchor.Side.TopLeft;
    // The two comment labels share x 0.147 and width 0.706. The first starts 43.2% down and is
    // 5.1% high, and the second starts 52.1% down and is 11.4% high, so they sit one above the
    // other inside the box.
    anchor.relativeOffset           = new Vector2( 0.147f, -0.432f );

    stretch                         = form.gameObject.GetComponent<UIStretch>();
    stretch.runOnlyOnce             = false;
    stretch.style                   = UIStretch.Style.Both;
    stretch.relativeSize            = new Vector2( 0.706f, 0.051f );

    form                                   = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity );
    form.name                              = string.Format( "Comment Label 2" );
    form.parent                            = subForm;

    label                           = form.gameObject.GetComponent<UILabel>();
    label.pivot                     = UIWidget.Pivot.TopLeft;
    label.depth                     = 21;
    label.alignment                 = NGUIText.Alignment.Center;

    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tutorial_2, label );

    labelComment2 = label;

    anchor                          = form.gameObject.GetComponent<UIAnchor>();
    anchor.runOnlyOnce              = false;
    anchor.side                     = UIAnchor.Side.TopLeft;
    anchor.relativeOffset           = new Vector2( 0.147f, -0.521f );

    stretch                         = form.gameObject.GetComponent<UIStretch>();
    stretch.runOnlyOnce             = false;
    stretch.style                   = UIStretch.Style.Both;
    stretch.relativeSize            = new Vector2( 0.706f, 0.114f );

    form                 = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3( 0.0f, 0.0f, -20.0f ) , Quaternion.identity );
    form.name            = string.Format( "Next" );
    form.parent          = formTutorialParent;
    subForm              = form;

    // The next arrow spans the full width in a 5.6% strip starting 94.4% down, which is the bottom
    // edge of the screen.
    formNext = form;

    sprite                                 = form.gameObject.GetComponent<UISprite>();

    sprite.atlas                           = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/" , "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
    sprite.spriteName                      = "touch_next_icon";
    sprite.depth = 20;
    sprite.type                            = UISprite.Type.Simple;
    sprite.pivot                           = UIWidget.Pivot.TopLeft;

   
    anchor                                 = form.gameObject.GetComponent<UIAnchor>();

    anchor.runOnlyOnce                     = false;
    anchor.side                            = UIAnchor.Side.TopLeft;
    anchor.relativeOffset                  = new Vector2( 0.000f, -0.944f );

    stretch                                = form.gameObject.GetComponent<UIStretch>();

    stretch.runOnlyOnce = false;
    stretch.style = UIStretch.Style.Both;
    stretch.relativeSize = new Vector2( 1f, 0.056f );

    form                 = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3( 0.0f, 0.0f, -45.0f ) , Quaternion.identity );
    form.name            = string.Format( "Shadow Up" );
    form.parent          = formTutorialParent;
    formShadow           = form;
    subForm              = form;

    // The sprite prefab may carry a TweenColor. It is removed so it cannot overwrite the fixed dim
    // colour set below.
    tween_color = form.gameObject.GetComponent<TweenColor>();
    if( tween_color != null )
    {
      Destroy( tween_color );
    }

    sprite                                 = form.gameObject.GetComponent<UISprite>();

    sprite.atlas                           = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/" , "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
    sprite.spriteName                      = "game_box_1";
    // The dim layer at depth 19 draws under the comment box at depth 20 and its labels at depth
    // 21, so the text stays bright over the darkened screen.
    sprite.depth                           = 19;
    sprite.type                            = UISprite.Type.Simple;
    sprite.pivot                           = UIWidget.Pivot.TopLeft;

    // Alpha 0.7 black dims everything behind the overlay.
    sprite.color                           = Color.black;
    sprite.color                           = new Color( 0.0f, 0.0f, 0.0f, 0.7f );

    anchor                                 = form.gameObject.GetComponent<UIAnchor>();

    anchor.runOnlyOnce                     = false;
    anchor.side                            = UIAnchor.Side.TopLeft;
    // Offset -0.1 and size 1.2 overshoot the screen on every side so no edge is left undimmed. The
    // touch plane below uses the same values.
    anchor.relativeOffset                  = new Vector2( -0.1f, 0.1f );

    stretch                                = form.gameObject.GetComponent<UIStretch>();

    stretch.runOnlyOnce = false;
    stretch.style = UIStretch.Style.Both;
    stretch.relativeSize = new Vector2( 1.2f, 1.2f );

    // Sits at z -100, in front of the lobby, so a tap anywhere reaches its collider and advances
    // the tutorial instead of the buttons underneath.
    form                 = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3( 0.0f, 0.0f, -100.0f ) , Quaternion.identity );
    form.name            = string.Format( "Touch Plane" );
    form.parent          = formTutorialParent;
    // Reapplied after parenting so the plane sits at local z -100 under the overlay, rather than
    // at the world position given to Instantiate.
    form.localPosition   = new Vector3( 0.0f, 0.0f, -100.0f );
    subForm              = form;

    formTouch = form;

    sprite                                 = form.gameObject.GetComponent<UISprite>();

    sprite.atlas                           = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/" , "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
    sprite.spriteName                      = "game_box_1";
    sprite.depth = 19;
    sprite.type                            = UISprite.Type.Simple;
    sprite.pivot                           = UIWidget.Pivot.TopLeft;

    // Invisible but still collidable, because AddWidgetCollider below sizes the collider from the
    // widget, not from its alpha.
    sprite.alpha                           = 0.0f;

    tween_color = form.gameObject.GetComponent<TweenColor>();
    if( tween_color != null )
    {
      Destroy( tween_color );
    }

    anchor                                 = form.gameObject.GetComponent<UIAnchor>();

    anchor.runOnlyOnce                     = false;
    anchor.side                            = UIAnchor.Side.TopLeft;
    anchor.relativeOffset                  = new Vector2( -0.1f, 0.1f );

    stretch                                = form.gameObject.GetComponent<UIStretch>();

    stretch.runOnlyOnce = false;
    stretch.style = UIStretch.Style.Both;
    stretch.relativeSize = new Vector2( 1.2f, 1.2f );

    inputInvokeUI                                = form.gameObject.AddComponent<InvokeUI>();
    // The tap calls OnNextTowerTutorial on this same instance, which also owns tutorialStep and
    // the Update polling.
    inputInvokeUI.scriptWithMethodToInvoke       = this;

    inputInvokeUI.methodToInvoke                 = "OnNextTowerTutorial";

    // Adds a BoxCollider sized to the widget's current dimensions so that NGUI touch events reach
    // InvokeUI on this object.
    NGUITools.AddWidgetCollider( form.gameObject );


    obj              = new GameObject();
    form             = obj.transform;
    form.name        = string.Format( "Finger Parent" );
    form.parent      = formTutorialParent;
    formParentFinger = form;
    // The finger parent stays empty here. Step 3 adds its UIPanel and the finger sprite.
    formParentFinger.localPosition = Vector3.zero;

    formComment.gameObject.SetActive( false );
    formNext.gameObject.SetActive( false );
    formTouch.gameObject.SetActive( false );
  }

  /// <summary>
  /// Called every frame from Update. During step 3, the first frame in which quit_form exists (the
  /// popup was opened) moves the tutorial on to step 4.
  /// </summary>
  public void OnUpdateTowerTutorial()
  {
    if( quit_form != null && tutorialStep == 3 )
    {
      OnNextTowerTutorial();
    }
  }

  /// <summary>
  /// Advances the tutorial by one step. The touch plane calls this on each tap for steps 1 and 2;
  /// step 3 ends through OnUpdateTowerTutorial.
  /// </summary>
  public void OnNextTowerTutorial()
  {
    Transform form = null;

    BoxCollider collider            = null;

    UISprite sprite                 = null;
    UILabel label                   = null;

    UIStretch stretch = null;

    TweenAlpha tween_alpha = null;

    // The step is incremented before the switch, so the first call runs case 1. Any call after
    // step 4 matches no case and does nothing.
    tutorialStep++;

    switch( tutorialStep )
    {
      case 1:
        // Because the overlay is built from inside step 1, no tutorial widget exists before the
        // first OnNextTowerTutorial call.
        OnMakeTowerTutorial();

        formComment.gameObject.SetActive( true );
        formNext.gameObject.SetActive( true );
        formTouch.gameObject.SetActive( true );

        ManageScript.instance.PlaySoundEffect( eSoundName.interface___pop_up_01 );

        // Writes the same two texts that OnMakeTowerTutorial set while building. Step 2 replaces
        // them.
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tutorial, labelComment );
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tutorial_2, labelComment2 );
      break;
      case 2:
        ManageScript.instance.PlaySoundEffect( eSoundName.interface___pop_up_01 );

        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tutorial_3, labelComment );
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tutorial_4, labelComment2 );
      break;
      case 3:
        // Hiding the touch plane ends tap-driven progress. From here the tutorial advances only
        // when OnUpdateTowerTutorial sees quit_form appear.
        formComment.gameObject.SetActive( false );
        formNext.gameObject.SetActive( false );
        formTouch.gameObject.SetActive( false );

        // Reparenting under the overlay panel and raising depth and z lifts the quick start button
        // above the dim layer, so it is the only lit control.
        formQuickStartButton.parent                     = formTutorialParent;

        // Keeps the button's x and y but moves it to z -55, in front of the dim layer, so that it
        // receives the tap.
        formQuickStartButton.localPosition              = new Vector3( formQuickStartButton.localPosition.x, 
                                                                       formQuickStartButton.localPosition.y, -55.0f );

        sprite                                          = formQuickStartButton.GetComponent<UISprite>();
        sprite.depth                                    = 20;

        label                                           = formQuickStartButtonLabel.GetComponent<UILabel>();
        label.depth                                     = 21;


        // Toggling the object off and on makes NGUI re-register the widgets under their new panel
        // after the reparent.
        formQuickStartButton.gameObject.SetActive( false );
        formQuickStartButton.gameObject.SetActive( true );


        // The finger gets its own panel at depth 18, which draws above the overlay panel at depth
        // 8.
        UIPanel panel = formParentFinger.gameObject.AddComponent<UIPanel>();
        panel.depth   = 18;

        form                 = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero , Quaternion.identity );
        form.name            = string.Format( "Finger 1" );
        form.parent          = formParentFinger;
        formFinger           = form;

        sprite                                 = form.gameObject.GetComponent<UISprite>();

        sprite.atlas                           = ( AssetBundleManager.Instance.GetAssetBundle( "game_bg/" , "Prefab_Game_BG_01" ) as GameObject ).GetComponent<UIAtlas>();
        sprite.spriteName                      = "tuto_finger";
        sprite.depth                           = 32;
        sprite.type                            = UISprite.Type.Simple;
        sprite.pivot                           = UIWidget.Pivot.TopLeft;

        // The finger is placed over the quick start button. Its collider is removed below so it
        // never swallows the tap meant for the button.
        ManageScript.setLocalPositionXY( form, 0.54f, -0.65f );

        stretch                                = form.gameObject.GetComponent<UIStretch>();

        stretch.runOnlyOnce = true;
        stretch.style = UIStretch.Style.Both;
        stretch.relativeSize = new Vector2( 0.352f, 0.234f );

        // Pulses the finger between full and 40% alpha, one second per leg, starting after half a
        // second. PingPong repeats this until the object is hidden.
        tween_alpha = formFinger.gameObject.AddComponent<TweenAlpha>();
        tween_alpha.from = 1.0f;
        tween_alpha.to = 0.4f;
        tween_alpha.delay = 0.5f;
        tween_alpha.duration = 1.0f;
        tween_alpha.style = UITweener.Style.PingPong;


        collider = formFinger.gameObject.GetComponent<BoxCollider>();
        if( collider != null )
        {
          Destroy( collider );
        }
      break;
      // By step 4 the popup is open: the highlight and quit button are hidden, so the only way on
      // is the enter button. The item buttons are disabled so the tutorial game starts without
      // shop prompts.
      case 4:
        // Removes the dim layer so the popup beneath is fully visible. The finger stays, and
        // MakeTowerInfo moves it onto the enter button on the first open.
        formShadow.gameObject.SetActive( false );

        formQuickStartButton.gameObject.SetActive( false );
          
        quit_form.gameObject.SetActive( false );

        // GetComponentsInChildren without its includeInactive argument returns only components on
        // active objects. Any InvokeUI on an inactive child keeps its enabled state.
        InvokeUI[] invokeUIs = formQuickShopParent.GetComponentsInChildren<InvokeUI>();
        foreach( InvokeUI itemInvoke in invokeUIs )
        {
          itemInvoke.enabled = false;
        }

      break;
    }
  }

  /// <summary>
  /// Builds a vertically clipped scroll view with a grid. The static scrollviewObj is reused when
  /// it already exists, but a new UIDraggablePanel2 is added on each call.
  /// </summary>
  private void MakeScrollview()
  {
    UISprite sprite  = null;

    // A fresh sizing object is created under ParentObject on each call, and the scroll view is
    // anchored to it.
    GameObject obj = new GameObject( "scrollViewSize" );
    obj.transform.parent = ParentObject;

    sprite = obj.AddComponent<UISprite>();
    sprite.type = UISprite.Type.Simple;
    sprite.depth = 11;
    sprite.pivot = UIWidget.Pivot.TopLeft;

    // Fractions passed to setLocalPositionXY and setLocalScaleXY: the list area starts at x 0.1625
    // and y 0.086 and covers 0.68 by 0.684.
    ManageScript.setLocalPositionXY( obj.transform, 0.1625f, 0.086f );
    ManageScript.setLocalScaleXY( obj.transform, 0.68f, 0.684f );

    if( scrollviewObj == null )
    {
      // The ScrollView object is created only when the static reference is null. Later calls reuse
      // it.
      scrollviewObj = new GameObject( "ScrollView" );
    }
    scrollviewObj.transform.parent               = obj.transform;

    scrollview                                   = scrollviewObj.AddComponent<UIDraggablePanel2>();

    scrollview.springDampenUserAmount            = 1.0f;

    scrollview.panel.alpha                       = 1;
    scrollview.panel.depth                       = 1;
    // SoftClip fades rows out at the panel edges instead of cutting them sharply. Rows outside the
    // clip area are not drawn.
    scrollview.panel.clipping                    = UIDrawCall.Clipping.SoftClip;

    // Momentum keeps the list gliding after a drag, and Vertical limits dragging to the Y axis,
    // matching the single-column grid below.
    scrollview.dragEffect                        = UIScrollView.DragEffect.Momentum;

    scrollview.movement                          = UIScrollView.Movement.Vertical;

    // Anchored to the sizing sprite above, so the clip area follows its 0.68 by 0.684 share of the
    // screen.
    scrollview.panel.SetAnchor( obj.transform );

    scrollview.scrollWheelFactor                 = 0.4f;

    sprite = scrollviewObj.gameObject.AddComponent<UISprite>();
    sprite.type = UISprite.Type.Simple;
    sprite.depth = 11;
    sprite.pivot = UIWidget.Pivot.TopLeft;

    ManageScript.setLocalPositionXY( scrollviewObj.transform, obj.transform, 0f, 0f );
    ManageScript.setLocalScaleXY( scrollviewObj.transform, obj.transform, 1f, 1f );

    GameObject gridObj = new GameObject( "GridObj" );
    gridObj.transform.parent = scrollviewObj.gameObject.transform;
    // The grid sits at z -5 so rows draw in front of the scroll view's own sprite.
    gridObj.transform.position = new Vector3( 0f, 0f, -5f );
    scrollview.Grid = gridObj.AddComponent<UIGrid>();
    // Vertical arrangement stacks cells top to bottom, one per row. MakeFloor sets the cell size
    // from the template.
    scrollview.Grid.arrangement  = UIGrid.Arrangement.Vertical;

    ManageScript.setLocalPositionXY( gridObj.transform, scrollviewObj.transform, 0f, 0f );
    ManageScript.setLocalScaleXY( gridObj.transform, scrollviewObj.transform, 1f, 1f );
  }

  /// <summary>
  /// Event towers may name an extra decoration prefab in their design data. An empty name adds
  /// nothing. It is parented to the background panel, so MakeBackGround must run first.
  /// </summary>
  private void MakeAddEventPrefab( towerType _towerType )
  {
    if( _towerType == towerType.tower_daily || _towerType == towerType.tower_period )
    {
      // Daily towers read the decoration name from the daily info, and period towers from
      // getPeriodTower().
      string strPrefabObjectName = string.Empty;
      
      if( _towerType == towerType.tower_daily )
      {
        strPrefabObjectName = ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getDesignEventTowerInfo().m_strPrefabObjectName;
      }
      else if( _towerType == towerType.tower_period )
      {
        strPrefabObjectName = ManageScript.MyInformation._eventManager.getPeriodTower().getDesignEventTowerInfo().m_strPrefabObjectName;
      }

      if( strPrefabObjectName.Equals( string.Empty ) == false )
      {
        var eventInfoBundle = AssetBundleManager.Instance.GetAssetBundle( "prefab/tower/", strPrefabObjectName ) as GameObject;
        GameObject eventInfo = null;
      
        // NGUITools.AddChild instantiates the prefab under panelObj, so it shares the background
        // panel's layer and draw order.
        eventInfo = NGUITools.AddChild( panelObj.gameObject, eventInfoBundle );
        eventInfo.name = strPrefabObjectName;
        
      }
    }
  }

  /// <summary>
  /// Event towers only: shows the event name and time. The daily tower uses a fixed text, and the
  /// period tower formats start and end as month, day, hour, minute.
  /// </summary>
  private void MakeInfo( towerType _towerType )
  {
    if( _towerType == towerType.tower_daily || _towerType == towerType.tower_period )
    {
      int nLanguageId                                             = 0;

      // Placeholders only: both branches below overwrite start and end, and the method returns
      // early for the normal tower.
      DateTime _startTime = DateTime.Now;
      DateTime _endTime   = DateTime.Now;

      if( _towerType == towerType.tower_daily )
      {
        nLanguageId = ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getDesignEventTowerInfo().m_nName;
        _startTime  = ManageScript.MyInformation._eventManager._eventDailyTowerInfo._startTime;
        _endTime    = ManageScript.MyInformation._eventManager._eventDailyTowerInfo._endTime;
      }
      else if( _towerType == towerType.tower_period )
      {
        nLanguageId = ManageScript.MyInformation._eventManager.getPeriodTower().getDesignEventTowerInfo().m_nName;
        _startTime = ManageScript.MyInformation._eventManager.getPeriodTower()._startTime;
        _endTime = ManageScript.MyInformation._eventManager.getPeriodTower()._endTime;
      }

      var eventInfoBundle = AssetBundleManager.Instance.GetAssetBundle( "prefab/tower/", "EventTowerDesc" ) as GameObject;
      // The prefab must contain panel/TowerName and panel/TowerTime. A missing child makes Find
      // return null and the GetComponent call on it throw.
      GameObject eventInfo = NGUITools.AddChild( ParentObject.gameObject, eventInfoBundle );
      UILabel towerName = eventInfo.transform.Find( "panel" ).Find( "TowerName" ).GetComponent<UILabel>();
      UILabel towerTime = eventInfo.transform.Find( "panel" ).Find( "TowerTime" ).GetComponent<UILabel>();

      // The event name is the Tower_Event_Name format with the event's own name entry, looked up
      // by m_nName, substituted as its first argument.
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tower_Event_Name
        , towerName, string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Tower_Event_Name].getString()
        , ManageScript.MyInformation.design.m_dicDesignLanguage[nLanguageId].getString() ) );

      if( _towerType == towerType.tower_daily )
      {
        // The daily text takes no arguments. string.Format here only passes the table string
        // through.
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tower_Daily
          , towerTime, string.Format( "" + ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Tower_Daily].getString() ) );
      }
      else if( _towerType == towerType.tower_period )
      {
        // This branch uses fixed language ids instead of eLanguageTable members; the format string
        // from entry 6754 takes eight arguments in the order listed.
        ManageScript.setLabelfromTable( 11302
          , towerTime, string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[6754].getString(),
          _startTime.Month,
          _startTime.Day,
          _startTime.Hour,
          _startTime.Minute,

          _endTime.Month,
          _endTime.Day,
          _endTime.Hour,
          _endTime.Minute
          ) );
      }
    }
  }

  /// <summary>
  /// Builds the floor row template: background, a "List Info" hit area with its label, a reward
  /// slot frame and a reward icon. SetFloorData later finds these children by these exact names, so
  /// renaming them breaks it.
  /// </summary>
  private void MakeListItem( towerType _towerType
                           , ref Transform itemForm
                           , Transform uiPrefab
                           , Transform parentForm
                           , int ndepth )
  {
    Transform mainForm = null;
    Transform subForm  = null;

    UILabel label = null;

    UISprite sprite = null;

    // The template is parented to ParentObject, outside the scroll view grid. The scroll view
    // clones it for the visible rows.
    itemForm                        = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, 0.0f ) , Quaternion.identity );
    itemForm.name                   = string.Format( "List Item" );
    itemForm.parent                 = ParentObject;

    itemForm.gameObject.AddComponent<cUIScrollListBase>();

    sprite                          = itemForm.gameObject.GetComponent<UISprite>();
    // Default arguments give the template the tower's floor art at full brightness. SetFloorData
    // later re-tints each row.
    getFloorSprite( _towerType, ref sprite );
    sprite.type                     = UISprite.Type.Simple;
    sprite.depth                    = 12;
    sprite.pivot                    = UIWidget.Pivot.TopLeft;
    ManageScript.setLocalPositionXY( itemForm, -2f, -1f );
    // The row is sized as a share of the screen. MakeBackGround uses the same 0.6777 by 0.1359 for
    // its fixed floors, so both line up.
    ManageScript.setLocalScaleXY( itemForm, 0.67777777f, 0.1359375f );

    // List Info is the tappable area: it fills the row at z -10, in front of the background, and
    // SetFloorData attaches the InvokeUI to it.
    mainForm                        = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, (float)-10f ) , Quaternion.identity );
    mainForm.name                   = string.Format( "List Info" );
    mainForm.parent                 = itemForm;

    mainForm.gameObject.AddComponent<cUIScrollListBase>();

    mainForm.localPosition          = new Vector3( 0.0f, 0.0f, (float)-10f );

    sprite                          = mainForm.gameObject.GetComponent<UISprite>();

    sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/" , "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
    // A blank sprite name keeps the widget, and so the collider from the prefab, while drawing
    // nothing.
    sprite.spriteName               = " ";
    sprite.type                     = UISprite.Type.Simple;
    sprite.depth                    = 10;
    sprite.pivot                    = UIWidget.Pivot.TopLeft;

    ManageScript.setLocalPositionXY( mainForm, itemForm, 0f, 0f );
    ManageScript.setLocalScaleXY( mainForm, itemForm, 1f, 1f );


    subForm                              = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
    subForm.name                         = string.Format( "List Item Label" );
    subForm.parent                       = mainForm;

    label                                = subForm.gameObject.GetComponent<UILabel>();
    label.depth                          = 13;
    label.pivot                          = UIWidget.Pivot.Center;

    // Anchored to List Info, so the floor text follows the row's size when the template is cloned.
    label.SetAnchor( mainForm );


    // Placeholder text: the Stage format with an empty argument. SetFloorData writes the real
    // floor text for each row.
    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Stage,
                          label, string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Stage].getString() , string.Empty ) );

    ManageScript.setLocalPositionXY( subForm, mainForm, 0f, 0f );
    ManageScript.setLocalScaleXY( subForm, mainForm, 1f, 1f );


    mainForm                        = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, (float)-10f ) , Quaternion.identity );
    mainForm.name                   = string.Format( "reward InfoBack" );
    mainForm.parent                 = itemForm;
    mainForm.localPosition          = new Vector3( 0.0f, 0.0f, (float)-10f );

    sprite                          = mainForm.gameObject.GetComponent<UISprite>();

    sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/" , "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
    sprite.spriteName               = "inchant_slot";
    sprite.type                     = UISprite.Type.Simple;
    sprite.depth                    = 13;
    sprite.pivot                    = UIWidget.Pivot.Center;

    // Removing the TweenColor keeps the grey, white or dark tint that SetFloorData assigns from
    // being animated back.
    TweenColor tween_color2 = mainForm.gameObject.GetComponent<TweenColor>();
    if( tween_color2 != null )
    {
      Destroy( tween_color2 );
    }

    // The reward slot and the icon share the point 80% across and halfway down the row. The icon
    // draws above the slot because its depth is 14 against 13.
    ManageScript.setLocalPositionXY( mainForm, itemForm, 0.8f, -0.5f );
    ManageScript.setLocalScaleXY( mainForm, 0.1f, ManageScript.getRelativeSize( 0.1f ) );


    mainForm                        = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, (float)-10f ) , Quaternion.identity );
    mainForm.name                   = string.Format( "reward" );
    mainForm.parent                 = itemForm;
    mainForm.localPosition          = new Vector3( 0.0f, 0.0f, (float)-10f );

    sprite                          = mainForm.gameObject.GetComponent<UISprite>();

    sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/" , "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
    // A placeholder icon that SetFloorData replaces, or clears, for each floor.
    sprite.spriteName               = "bomb_1";
    sprite.type                     = UISprite.Type.Simple;
    sprite.depth                    = 14;
    sprite.pivot                    = UIWidget.Pivot.Center;

    ManageScript.setLocalPositionXY( mainForm, itemForm, 0.8f, -0.5f );
    ManageScript.setLocalScaleXY( mainForm, 0.1f, ManageScript.getRelativeSize( 0.1f ) );

  }

  /// <summary>
  /// Hands the template to the scroll view and fills it. Cell size comes from the template
  /// collider, which is why StartMakeFloor waits for that size.
  /// </summary>
  private void MakeFloor()
  {
    BoxCollider col = null;
    UISprite sprite = null;
    float bottom_position = 0f;

    scrollview.TemplatePrefab                = floorForm.gameObject;
    // Cell width and height equal the template collider, so rows sit edge to edge with no gap or
    // overlap.
    scrollview.mFirstPositionInit            = true;
    col                                      = scrollview.TemplatePrefab.GetComponent<BoxCollider>();
    scrollview.Grid.cellWidth                = col.size.x;
    scrollview.Grid.cellHeight               = col.size.y;

    // Rows shown = lastFloor + 3, clamped to between 5 and the tower's floor count + 3. For
    // example, lastFloor 10 in a 50-floor tower gives 13 rows; lastFloor 0 gives 3, raised to 5;
    // lastFloor 60 gives 53. Rows past the last real floor show as empty floors.
    var nListTotalCount = ManageScript.MyInformation.lastFloor + 3;

    if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
    {
      nListTotalCount = Mathf.Clamp( nListTotalCount, 5, ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getTowerMaxFloor() + 3 );
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
    {
      nListTotalCount = Mathf.Clamp( nListTotalCount, 5, ManageScript.MyInformation._eventManager.getPeriodTower().getTowerMaxFloor() + 3 );
    }
    else
    {
      nListTotalCount = Mathf.Clamp( nListTotalCount, 5, ManageScript.MyInformation.design.m_dicDesignTower.Count + 3 );
    }

    // With few floors cleared, the list is shifted so its bottom, where the low floors are, lines
    // up with the view. The shift is 5 row heights minus the view height, plus the current Y, less
    // 3 pixels at 960 screen height.
    if( ManageScript.MyInformation.lastFloor <= 3 )
    {
        sprite = floorForm.gameObject.GetComponent<UISprite>();
        bottom_position = sprite.localSize.y * 5 - scrollview.panel.GetViewSize().y + (scrollview.transform.localPosition.y - 3 * MyScreen.height / 960f);
        scrollview.transform.localPosition = new Vector3( scrollview.transform.localPosition.x, bottom_position, scrollview.transform.localPosition.z );
    }
    // Index 0 is the top row, so rows count down. With 13 rows, index 0 shows floor 13 and index
    // 12 shows floor 1.
    scrollview.Init( nListTotalCount, (UIListItem item, int index) =>
    {
      // Example: with 13 rows, index 0 is floor 13 and index 12 is floor 1.
      SetFloorData( item.Target.transform, nListTotalCount - index );
    } );

    // Lays out the grid children using the cell size set above, after Init has created the visible
    // rows.
    scrollview.Grid.Reposition();
  }

  public void OnReposition()
  {

  }

  public void OnDragFinished()
  {

  }

  /// <summary>
  /// Fills one recycled row for floorNumber. It can be called again on the same row with a
  /// different floor, so all state is reset rather than added to.
  /// </summary>
  private void SetFloorData( Transform floorForm, int floorNumber )
  {
    Transform subForm = null;

    UILabel label = null;

    InvokeUI inputInvokeUI = null;

    UISprite sprite = null;

    UISprite backSprite = null;

    MakeTower script = null;

    // A fresh MakeTower per fill gives the row its own towerInfo holding this floor. Reusing the
    // old one would leave the previous floor on OnTowerInvoke.
    script = floorForm.gameObject.GetComponent<MakeTower>();
    if( script != null )
    {
      // Destroy is deferred until the end of the frame, so for the rest of this frame the row
      // carries both the old and the new MakeTower. The code keeps only the new one.
      Destroy( script );
    }
    // AddComponent runs Awake on the new instance at once. Its towerInfo fields start as fresh
    // default records.
    script = floorForm.gameObject.AddComponent<MakeTower>();

    backSprite = floorForm.gameObject.GetComponent<UISprite>();

    // Written through the towerInfo setter, so it lands in the slot for the current tower type.
    // OnTowerInvoke reads it back through the same getter.
    script.towerInfo.nFloorNumber = floorNumber;

    // Finds the children that MakeListItem created, by name. A row cloned from another template
    // would need the same child names.
    subForm                        = floorForm.Find( "List Info" );

    sprite                         = subForm.gameObject.GetComponent<UISprite>();
    sprite.type                    = UISprite.Type.Simple;

    inputInvokeUI                  = subForm.gameObject.GetComponent<InvokeUI>();
    if( inputInvokeUI != null )
    {
      Destroy( inputInvokeUI );
    }
    // A fresh InvokeUI targets the new script. The old one would still point at the destroyed
    // instance.
    inputInvokeUI                  = subForm.gameObject.AddComponent<InvokeUI>();

    inputInvokeUI.scriptWithMethodToInvoke = script;
    inputInvokeUI.methodToInvoke           = "OnTowerInvoke";

    // GetComponentInChildren starts at List Info and finds List Item Label, which MakeListItem
    // made its only child.
    label                          = subForm.gameObject.GetComponentInChildren<UILabel>();

    bool isOver = false;

    // Floors above the tower's last floor are the padding rows from MakeFloor: no label, dimmed
    // background.
    if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
    {
      if( floorNumber > ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getTowerMaxFloor() )
      {
        isOver = true;
      }
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
    {
      if( floorNumber > ManageScript.MyInformation._eventManager.getPeriodTower().getTowerMaxFloor() )
      {
        isOver = true;
      }
    }
    else
    {
      if( floorNumber > ManageScript.MyInformation.design.m_dicDesignTower.Count )
      {
        isOver = true;
      }
    }

    if( isOver == true )
    {
      // Padding rows show no text and use the dimmed floor art. No reward is looked up for them
      // beyond the steps below.
      label.text = string.Empty;
      getFloorSprite( ManageScript.MyInformation.currentTowerType, ref backSprite, true );
    }
    else
    {
      // Three states against lastFloor: above the next floor is locked and dimmed, equal to
      // lastFloor + 1 is the floor to play, and below is cleared. With lastFloor 4, floor 6 is
      // locked, 5 is next and 3 is cleared.
      if( ManageScript.MyInformation.lastFloor + 1 < floorNumber )
      {
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Stage, label,
                                        string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Current_SubStage_Off].getString(),
                                                          script.towerInfo.nFloorNumber ) );
        getFloorSprite( ManageScript.MyInformation.currentTowerType, ref backSprite, true );
      }
      else if( ManageScript.MyInformation.lastFloor + 1 == floorNumber )
      {
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Current_SubStage_Off, label,
                                        string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Current_SubStage_On].getString(),
                                                        script.towerInfo.nFloorNumber ) );
        getFloorSprite( ManageScript.MyInformation.currentTowerType, ref backSprite );
      }
      else
      {
        // Cleared floors draw the floor art at full brightness with the Stage text.
        getFloorSprite( ManageScript.MyInformation.currentTowerType, ref backSprite );
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Current_SubStage_On, label,
                                        string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Stage].getString(), 
                                                             script.towerInfo.nFloorNumber ) );
      }

      // Floors the player currently holds are redrawn with isOwner, which keeps full brightness
      // even where a dimmed sprite was set above.
      if( ManageScript.MyInformation.m_listMyFloor.Contains( floorNumber ) == true )
      {
        // Owner brightness overrides the dimming set for locked or padding rows. m_listMyFloor is
        // searched with Contains on each row fill.
        getFloorSprite( ManageScript.MyInformation.currentTowerType, ref backSprite, false, true );
      }
    }
    

    

    Transform tempForm = null;

    
    // Rows without the reward children stop here, after the label and background are set.
    tempForm = floorForm.Find( "reward" );

    if( tempForm == null )
    {
      // Each of the four checks returns early, so a row missing any reward child or sprite keeps
      // only its label and background.
      return;
    }

    Transform tempInfoForm = null;
    tempInfoForm = floorForm.Find( "reward InfoBack" );
    if( tempInfoForm == null )
    {
      return;
    }


    UISprite temoIconSprite = tempForm.gameObject.GetComponent<UISprite>();
    if( temoIconSprite == null )
    {
      return;
    }

    UISprite tempInfoSprite = tempInfoForm.gameObject.GetComponent<UISprite>();
    if( tempInfoSprite == null )
    {
      return;
    }

    // Default-constructed so a floor or reward missing from the tables leaves m_tId at 0, which
    // hides both reward sprites below.
    designData.stDesignTower towerInfo = new designData.stDesignTower();
    designData.stDesignReward rewardInfo = new designData.stDesignReward();



    if( (int)ManageScript.MyInformation.currentTowerType == (int)towerType.tower_normal )
    {
      // On a miss, TryGetValue writes the default struct, so the reward lookup that follows uses
      // that default's reward id.
      ManageScript.MyInformation.design.m_dicDesignTower.TryGetValue( floorNumber, out towerInfo );
      ManageScript.MyInformation.design.m_dicDesignReward.TryGetValue( towerInfo.m_tDefaultRewardId, out rewardInfo );
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
    {
      // Event towers look up the reward through their own floor data from getEventTower, not
      // through m_dicDesignTower.
      ManageScript.MyInformation.design.m_dicDesignReward.TryGetValue( ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getEventTower( (short)floorNumber ).m_tDefaultRewardId, out rewardInfo );
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
    {
      ManageScript.MyInformation.design.m_dicDesignReward.TryGetValue( ManageScript.MyInformation._eventManager.getPeriodTower().getEventTower( (short)floorNumber ).m_tDefaultRewardId, out rewardInfo );
    }


    if( rewardInfo.m_tId < 1 )
    {
      temoIconSprite.spriteName = string.Empty;
      tempInfoSprite.spriteName = string.Empty;
    }
    else
    {
      // A valid reward restores the slot frame sprite, which an earlier fill of this recycled row
      // may have cleared.
      tempInfoSprite.spriteName = "inchant_slot";
    }

    // Reward tint follows the same floor states: 0.5 grey when locked, white for the next floor,
    // 0.2 dark for cleared floors. "1st_icon" is never shown as a reward icon.
    if( floorNumber > ManageScript.MyInformation.lastFloor + 1 )
    {
      tempInfoSprite.color = new Color( 0.5f, 0.5f, 0.5f );
      // Each of the three branches sets the icon sprite from the reward type and then tints both
      // sprites. Only the colours differ between branches.
      temoIconSprite.spriteName = ManageScript.getItemSpriteName( rewardInfo.m_tSRewardType );
      if( temoIconSprite.spriteName == "1st_icon" )
      {
        temoIconSprite.spriteName = string.Empty;
      }

      string itemSpriteAtlasFolder = ManageScript.getItemSpriteAtlasFolder( rewardInfo.m_tSRewardType );
      string itemSpriteAtlas = ManageScript.getItemSpriteAtlas( rewardInfo.m_tSRewardType );
      // The atlas changes only when both folder and atlas names exist; otherwise the previous
      // atlas is kept.
      if( !string.IsNullOrEmpty( itemSpriteAtlasFolder ) && !string.IsNullOrEmpty( itemSpriteAtlas ) )
      {
        temoIconSprite.atlas = ( AssetBundleManager.Instance.GetAssetBundle( itemSpriteAtlasFolder, itemSpriteAtlas ) as GameObject ).GetComponent<UIAtlas>();
      }
      temoIconSprite.color = new Color( 0.5f, 0.5f, 0.5f );
    }
    else if( floorNumber == ManageScript.MyInformation.lastFloor + 1 )
    {
      tempInfoSprite.color = new Color( 1.0f, 1.0f, 1.0f );
      temoIconSprite.spriteName = ManageScript.getItemSpriteName( rewardInfo.m_tSRewardType );
      if( temoIconSprite.spriteName == "1st_icon" )
      {
        temoIconSprite.spriteName = string.Empty;
      }

      string itemSpriteAtlasFolder = ManageScript.getItemSpriteAtlasFolder( rewardInfo.m_tSRewardType );
      string itemSpriteAtlas = ManageScript.getItemSpriteAtlas( rewardInfo.m_tSRewardType );
      if( !string.IsNullOrEmpty( itemSpriteAtlasFolder ) && !string.IsNullOrEmpty( itemSpriteAtlas ) )
      {
        temoIconSprite.atlas = ( AssetBundleManager.Instance.GetAssetBundle( itemSpriteAtlasFolder, itemSpriteAtlas ) as GameObject ).GetComponent<UIAtlas>();
      }
      temoIconSprite.color = new Color( 1.0f, 1.0f, 1.0f );
    }
    else
    {
      tempInfoSprite.color = new Color( 0.2f, 0.2f, 0.2f );
      temoIconSprite.spriteName = ManageScript.getItemSpriteName( rewardInfo.m_tSRewardType );
      if( temoIconSprite.spriteName == "1st_icon" )
      {
        temoIconSprite.spriteName = string.Empty;
      }

      string itemSpriteAtlasFolder = ManageScript.getItemSpriteAtlasFolder( rewardInfo.m_tSRewardType );
      string itemSpriteAtlas = ManageScript.getItemSpriteAtlas( rewardInfo.m_tSRewardType );
      if( !string.IsNullOrEmpty( itemSpriteAtlasFolder ) && !string.IsNullOrEmpty( itemSpriteAtlas ) )
      {
        temoIconSprite.atlas = ( AssetBundleManager.Instance.GetAssetBundle( itemSpriteAtlasFolder, itemSpriteAtlas ) as GameObject ).GetComponent<UIAtlas>();
      }
      temoIconSprite.color = new Color( 0.2f, 0.2f, 0.2f );
    }
  }

  /// <summary>
  /// Builds the ranking button (normal tower only), the quick start button with its door art, and
  /// the left and right buttons that switch tower type. The ranking button and the button panel
  /// hang under panelObj, so MakeBackGround must run first.
  /// </summary>
  private void MakekButtonUI( towerType _towerType )
  {
    Transform mainForm           = null;
    Transform subForm            = null;
    Transform labelForm          = null;

    UILabel label                = null;

    UISprite sprite              = null;

    UIAnchor anchor;
    UIStretch stretch;

    TweenScale tween_scale;

    InvokeUI inputInvokeUI       = null;

    UIPanel panel;



    // The ranking button is built only for the normal tower. Event towers get no ranking button.
    if( (int)_towerType == (int)towerType.tower_normal )
    {
      mainForm                    =  (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, -5.0f ) , Quaternion.identity );

      mainForm.name               = "towerRankingButton";
      mainForm.parent             = panelObj.transform;

      panel              = mainForm.gameObject.AddComponent<UIPanel>();
      panel.depth        = 2;

      inputInvokeUI                = mainForm.gameObject.AddComponent<InvokeUI>();
      // Bound to the screen instance, not this one, so button callbacks always reach the object
      // that owns the lobby state.
      inputInvokeUI.scriptWithMethodToInvoke       = ManageScene.m_Instance.m_MakeTower;
      inputInvokeUI.methodToInvoke                 = "OnViewRank";

      // The TweenScale is passed to InvokeUI as its press animation, in the same way for every
      // button built here.
      tween_scale                                  = mainForm.gameObject.AddComponent<TweenScale>();

      inputInvokeUI.nguiScaleButton                = tween_scale;

      sprite                      = mainForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/" , "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName           = "tower_ranking_icon";
      sprite.type                 = UISprite.Type.Simple;
      sprite.depth                = 3;
      sprite.pivot                = UIWidget.Pivot.Center;

      anchor                      = mainForm.gameObject.GetComponent<UIAnchor>();

      // Debug builds keep re-anchoring every frame so layout can be tuned live; release builds
      // anchor once.
      if( ManageScript.isDebug == true )
      {
        anchor.runOnlyOnce                     = false;
      }
      else
      {
        anchor.runOnlyOnce                     = true;
      }

      anchor.side                  = UIAnchor.Side.TopLeft;
      anchor.relativeOffset        = new Vector2( 0.109f, -0.141f );

      stretch                      = mainForm.gameObject.GetComponent<UIStretch>();
      stretch.runOnlyOnce          = true;
      stretch.style                = UIStretch.Style.Both;


      // getRelativeSize turns the 0.134 width share into the matching height share, so the icon
      // keeps its proportions across screens.
      stretch.relativeSize         = new Vector2( 0.134f, ManageScript.getRelativeSize( 0.134f ) );


      subForm                   = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      subForm.name              = string.Format( "towerRankingButton Label" );
      subForm.parent            = mainForm;

      label                     = subForm.GetComponent<UILabel>();
      label.depth               = 4;
      label.alignment           = NGUIText.Alignment.Center;
      label.pivot               = UIWidget.Pivot.Center;

      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_TowerRanking, label );

      anchor                    = subForm.GetComponent<UIAnchor>();

      anchor.runOnlyOnce        = false;
      anchor.side               = UIAnchor.Side.TopLeft;
      // The label is anchored slightly lower than the icon, at -0.170 against -0.141, and its
      // stretch uses the button as container so it matches the button's size.
      anchor.relativeOffset     = new Vector2( 0.109f, -0.170f );

      stretch                   = subForm.GetComponent<UIStretch>();
      stretch.runOnlyOnce       = false;
      stretch.style             = UIStretch.Style.Both;
      stretch.container         = mainForm.gameObject;
    }
    


    GameObject buttonParentObject = new GameObject( "buttonParent" );
    buttonParentObject.transform.parent       = panelObj.transform;

    // The button panel uses depth 5, above the ranking button panel at depth 2, so the quick start
    // group draws over it.
    panel              = buttonParentObject.AddComponent<UIPanel>();
    panel.depth        = 5;


    mainForm                    =  (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, -18.0f ) , Quaternion.identity );

    mainForm.name               = "quickStart";
    mainForm.parent             = buttonParentObject.transform;

    // Reapplied after parenting so the button sits at local z -18 under the button panel.
    mainForm.localPosition      = new Vector3( 0.0f, 0.0f, -18.0f );

    formQuickStartButton = mainForm;

    inputInvokeUI               = mainForm.gameObject.AddComponent<InvokeUI>();
    inputInvokeUI.scriptWithMethodToInvoke       = ManageScene.m_Instance.m_MakeTower;
    inputInvokeUI.methodToInvoke                 = "OnQuickStart";

    tween_scale                 = mainForm.gameObject.AddComponent<TweenScale>();

    inputInvokeUI.nguiScaleButton               = tween_scale;

    sprite                      = mainForm.gameObject.GetComponent<UISprite>();

    sprite.atlas                = ( AssetBundleManager.Instance.GetAssetBundle( "tower/" , "Prefab_Tower_01" ) as GameObject ).GetComponent<UIAtlas>();
    sprite.spriteName           = "league_btn";
    sprite.type                 = UISprite.Type.Sliced;
    sprite.depth                = 4;
    sprite.pivot                = UIWidget.Pivot.Center;

    anchor                      = mainForm.gameObject.GetComponent<UIAnchor>();

    if( ManageScript.isDebug == true )
    {
      anchor.runOnlyOnce          = false;
    }
    else
    {
      anchor.runOnlyOnce          = true;
    }

    anchor.side                 = UIAnchor.Side.TopLeft;
    anchor.relativeOffset       = new Vector2( 0.499f, -0.670f );

    // The stretch is removed because fixed pixel sizes are set next; a stretch would override
    // them.
    stretch                     = mainForm.gameObject.GetComponent<UIStretch>();

    GameObject.Destroy( stretch );

    sprite.SetDimensions( 635, 80 );

 


    subForm                   = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, -16.0f ) , Quaternion.identity );
    subForm.name              = "quickStartBack";
    subForm.parent            = mainForm.transform;

    sprite                    = subForm.gameObject.GetComponent<UISprite>();

    sprite.atlas              = ( AssetBundleManager.Instance.GetAssetBundle( "tower/" , "Prefab_Tower_01" ) as GameObject ).GetComponent<UIAtlas>();
    sprite.spriteName         = "tower_door";
    sprite.type               = UISprite.Type.Simple;
    sprite.depth              = 3;
    sprite.pivot              = UIWidget.Pivot.Center;

    stretch                   = subForm.gameObject.GetComponent<UIStretch>();
    GameObject.Destroy( stretch );

    // The door art is fixed at 373 by 314 behind the button, depth 3 against 4. Its collider is
    // removed so taps reach the button.
    sprite.SetDimensions( 373, 314 );

    BoxCollider collider      = subForm.GetComponent<BoxCollider>();
    GameObject.Destroy( collider );



    labelForm                 = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
    labelForm.name            = "quickStart Label";
    labelForm.parent          = mainForm.transform;

    formQuickStartButtonLabel = labelForm;

    label                     = labelForm.gameObject.GetComponent<UILabel>();

    label.color = Color.black;

    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_QuickStart, label );

    label.depth 					= 6;
    label.pivot 					= UIWidget.Pivot.Center;

    // Anchored to the button, so the label follows the button's fixed 635 by 80 size.
    label.SetAnchor( mainForm.gameObject );

    // Target tower for each side button. tower_size means there is none: the button gets no
    // InvokeUI, so taps do nothing, and its label is greyed. These mappings must agree with
    // OnQuickLeft and OnQuickRight.
    towerType nTowerLeft = towerType.tower_size;
    towerType nTowerRight = towerType.tower_size;

    // Event towers appear only while their event time is open; the period tower may also be absent
    // entirely (null).
    if( (int)ManageScript.MyInformation.currentTowerType == (int)towerType.tower_normal )
    {
      // checkEventTime decides whether the daily tower is open now. A closed daily tower leaves
      // the left button disabled.
      if( ManageScript.MyInformation._eventManager._eventDailyTowerInfo.checkEventTime() == true )
      {
        nTowerLeft = towerType.tower_daily;
      }

      if( ManageScript.MyInformation._eventManager.getPeriodTower() != null )
      {
        if( ManageScript.MyInformation._eventManager.getPeriodTower().checkEventTime() == true )
        {
          nTowerRight = towerType.tower_period;
        }
      }
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
    {
      nTowerLeft = towerType.tower_normal;

      if( ManageScript.MyInformation._eventManager.getPeriodTower() != null )
      {
        if( ManageScript.MyInformation._eventManager.getPeriodTower().checkEventTime() == true )
        {
          nTowerRight = towerType.tower_period;
        }
      }
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
    {
      if( ManageScript.MyInformation._eventManager._eventDailyTowerInfo.checkEventTime() == true )
      {
        nTowerLeft = towerType.tower_daily;
      }

      nTowerRight = towerType.tower_normal;
    }


    // left QuickStart
    mainForm                    =  (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, -30.0f ) , Quaternion.identity );

    mainForm.name               = "leftQuickStart";
    mainForm.parent             = buttonParentObject.transform;

    mainForm.localPosition      = new Vector3( 0.0f, 0.0f, -30.0f );

    if( nTowerLeft != towerType.tower_size )
    {
      inputInvokeUI               = mainForm.gameObject.AddComponent<InvokeUI>();
      inputInvokeUI.scriptWithMethodToInvoke       = ManageScene.m_Instance.m_MakeTower;
      inputInvokeUI.methodToInvoke                 = "OnQuickLeft";

      tween_scale                 = mainForm.gameObject.AddComponent<TweenScale>();

      inputInvokeUI.nguiScaleButton               = tween_scale;
    }

    sprite                      = mainForm.gameObject.GetComponent<UISprite>();

    sprite.atlas                = ( AssetBundleManager.Instance.GetAssetBundle( "multiplay/" , "Prefab_MultiPlay_01" ) as GameObject ).GetComponent<UIAtlas>();
    sprite.spriteName           = "multi_btn";
    sprite.type                 = UISprite.Type.Sliced;
    sprite.depth                = 5;
    sprite.pivot                = UIWidget.Pivot.Center;

    anchor                      = mainForm.gameObject.GetComponent<UIAnchor>();

    if( ManageScript.isDebug == true )
    {
      anchor.runOnlyOnce          = false;
    }
    else
    {
      anchor.runOnlyOnce          = true;
    }

    anchor.side                 = UIAnchor.Side.TopLeft;
    anchor.relativeOffset       = new Vector2( 0.326f, -0.754f );

    stretch                     = mainForm.gameObject.GetComponent<UIStretch>();
    stretch.runOnlyOnce         = true;
    stretch.style               = UIStretch.Style.Both;
    // The side buttons share size 0.296 by 0.049 and sit 75.4% down. The left one is 32.6% across
    // and the right one 67.9%.
    stretch.relativeSize        = new Vector2( 0.296f, 0.049f );



    labelForm                 = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
    labelForm.name            = string.Format( "dailyQuickStart Label" );
    labelForm.parent          = mainForm.transform;

    label                     = labelForm.gameObject.GetComponent<UILabel>();

    label.color               = Color.black;

    if( (int)ManageScript.MyInformation.currentTowerType == (int)towerType.tower_normal )
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Daily_Tower, label );
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Normal_Tower, label );
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Daily_Tower, label );
    }

    if( nTowerLeft == towerType.tower_size )
    {
      // A disabled side button keeps its label but greys it to 0.35, and has no InvokeUI to
      // respond.
      label.color = new Color( 0.35f, 0.35f, 0.35f );
    }

    label.depth               = 6;
    label.pivot               = UIWidget.Pivot.Center;
    label.SetAnchor( mainForm.gameObject );






    // right QuickStart
    mainForm                    =  (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, -30.0f ) , Quaternion.identity );

    mainForm.name               = "rightQuickStart";
    mainForm.parent             = buttonParentObject.transform;

    mainForm.localPosition      = new Vector3( 0.0f, 0.0f, -30.0f );

    if( nTowerRight != towerType.tower_size )
    {
      inputInvokeUI               = mainForm.gameObject.AddComponent<InvokeUI>();
      inputInvokeUI.scriptWithMethodToInvoke       = ManageScene.m_Instance.m_MakeTower;
      inputInvokeUI.methodToInvoke                 = "OnQuickRight";

      tween_scale                 = mainForm.gameObject.AddComponent<TweenScale>();

      inputInvokeUI.nguiScaleButton               = tween_scale;
    }

    sprite                      = mainForm.gameObject.GetComponent<UISprite>();

    sprite.atlas                = ( AssetBundleManager.Instance.GetAssetBundle( "multiplay/" , "Prefab_MultiPlay_01" ) as GameObject ).GetComponent<UIAtlas>();
    sprite.spriteName           = "multi_btn";
    sprite.type                 = UISprite.Type.Sliced;
    sprite.depth                = 5;
    sprite.pivot                = UIWidget.Pivot.Center;

    anchor                      = mainForm.gameObject.GetComponent<UIAnchor>();

    if( ManageScript.isDebug == true )
    {
      anchor.runOnlyOnce          = false;
    }
    else
    {
      anchor.runOnlyOnce          = true;
    }

    anchor.side                 = UIAnchor.Side.TopLeft;
    anchor.relativeOffset       = new Vector2( 0.679f, -0.754f );

    stretch                     = mainForm.gameObject.GetComponent<UIStretch>();
    stretch.runOnlyOnce         = true;
    stretch.style               = UIStretch.Style.Both;
    stretch.relativeSize        = new Vector2( 0.296f, 0.049f );



    labelForm                 = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
    labelForm.name            = string.Format( "periodQuickStart Label" );
    labelForm.parent          = mainForm.transform;

    label                     = labelForm.gameObject.GetComponent<UILabel>();

    label.color               = Color.black;

    // The right button's label matches its target: the period tower from normal or daily, and the
    // normal tower from period.
    if( (int)ManageScript.MyInformation.currentTowerType == (int)towerType.tower_normal )
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Periodic_Tower, label );
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Periodic_Tower, label );
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Normal_Tower, label );
    }

    
    if( nTowerRight == towerType.tower_size )
    {
      label.color = new Color( 0.35f, 0.35f, 0.35f );
    }

    label.depth               = 6;
    label.pivot               = UIWidget.Pivot.Center;
    label.SetAnchor( mainForm.gameObject );
  }


  /// <summary>
  /// Sets the floor art: the event tower's own image if it names one, otherwise the default floor.
  /// isActive dims to 0.5 grey, unless isOwner is also set.
  /// </summary>
  public static void getFloorSprite( towerType _towerType, ref UISprite _FloorSprite, bool isActive = false, bool isOwner = false )
  {
    string strFloorSprite = string.Empty;

    if( _towerType == towerType.tower_daily )
    {
      strFloorSprite = ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getDesignEventTowerInfo().m_strImage;
    }
    else if( _towerType == towerType.tower_period )
    {
      strFloorSprite = ManageScript.MyInformation._eventManager.getPeriodTower().getDesignEventTowerInfo().m_strImage;
    }

    // Both branches load the Prefab_Tower_01 atlas, so a custom event floor image must exist in
    // that atlas.
    if( strFloorSprite.Equals( string.Empty ) == true )
    {
      _FloorSprite.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "tower/", "Prefab_Tower_01" ) as GameObject ).GetComponent<UIAtlas>();
      _FloorSprite.spriteName = "tower_lobby_floor";
    }
    else
    {
      _FloorSprite.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "tower/", "Prefab_Tower_01" ) as GameObject ).GetComponent<UIAtlas>();
      _FloorSprite.spriteName = strFloorSprite;
    }


    // The colour is reset to opaque white first, so a recycled row that was dimmed for an earlier
    // floor regains full brightness.
    _FloorSprite.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

    // Example: isActive true with isOwner false gives 0.5 grey; isOwner true gives white whatever
    // isActive is.
    if( isOwner == false )
    {
      if( isActive == true )
      {
        _FloorSprite.color = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
      }
    }
  }


  /// <summary>
  /// Background art: an event tower may override the atlas and the sprite separately. An empty
  /// value falls back to the default for that part only.
  /// </summary>
  private void getBackGroundSprite( towerType _towerType, ref UISprite _backSprite )
  {
    string strBackGroundImageName    = string.Empty;
    string strBackGroundImageAtlas    = string.Empty;

    if( _towerType == towerType.tower_daily )
    {
      strBackGroundImageName    = ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getDesignEventTowerInfo().m_strBackGround;
      strBackGroundImageAtlas = ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getDesignEventTowerInfo().m_strBackGroundAtlas;
    }
    else if( _towerType == towerType.tower_period )
    {
      strBackGroundImageName = ManageScript.MyInformation._eventManager.getPeriodTower().getDesignEventTowerInfo().m_strBackGround;
      strBackGroundImageAtlas = ManageScript.MyInformation._eventManager.getPeriodTower().getDesignEventTowerInfo().m_strBackGroundAtlas;
    }

    // A custom atlas is loaded from the tower/ folder under its own name, so it must be bundled
    // there.
    if( strBackGroundImageAtlas.Equals( string.Empty ) == true )
    {
      _backSprite.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "tower/", "Prefab_Tower_01" ) as GameObject ).GetComponent<UIAtlas>();
    }
    else
    {
      _backSprite.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "tower/", strBackGroundImageAtlas ) as GameObject ).GetComponent<UIAtlas>();
    }

    if( strBackGroundImageName.Equals( string.Empty ) == true )
    {
      _backSprite.spriteName = "tower_lobby_bg";
    }
    else
    {
      _backSprite.spriteName = strBackGroundImageName;
    }
  }



  /// <summary>
  /// Creates panelObj, the background panel. It also stacks three fixed floor images under the
  /// list, at -0.663, -0.798 and -0.934, so the lowest screen area looks like tower floors.
  /// </summary>
  private void MakeBackGround( towerType _towerType )
  {
    Transform mainForm = null;

    UISprite sprite                 = null;

    // panelObj is replaced on each call, so the ranking button, button panel and event decoration
    // built afterwards attach to the newest panel.
    panelObj              = new GameObject( "BackParent" );
    panelObj.transform.parent = ParentObject;

    // The panel keeps UIPanel's default depth, which is below the button panels that MakekButtonUI
    // adds at depths 2 and 5.
    panelObj.AddComponent<UIPanel>();

    mainForm                        = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero , Quaternion.identity );
    mainForm.name                   = "BackGround";
    mainForm.parent                 = panelObj.transform;

    // The generic prefab carries tweens that would animate the background; all four kinds are
    // removed.
    TweenScale tween_scale = mainForm.GetComponent<TweenScale>();
    if( tween_scale != null )
    {
      Destroy( tween_scale );
    }

    TweenAlpha tween_alpha = mainForm.GetComponent<TweenAlpha>();
    if( tween_alpha != null )
    {
      Destroy( tween_alpha );
    }

    TweenColor tween_color = mainForm.GetComponent<TweenColor>();
    if( tween_color != null )
    {
      Destroy( tween_color );
    }

    TweenRotation tween_rotation = mainForm.GetComponent<TweenRotation>();
    if( tween_rotation != null )
    {
      Destroy( tween_rotation );
    }

    sprite                          = mainForm.gameObject.GetComponent<UISprite>();

    getBackGroundSprite( _towerType, ref sprite );

    sprite.pivot                    = UIWidget.Pivot.TopLeft;



    // The background fills the screen from the top-left corner at full scale, because its pivot is
    // TopLeft.
    ManageScript.setLocalPositionXY( mainForm, 0.0f, 0.0f );
    ManageScript.setLocalScaleXY( mainForm, 1f, 1f );




    mainForm                        = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, (float)-5f ) , Quaternion.identity );
    mainForm.name                   = string.Format( "BackGround Floor" );
    mainForm.parent                 = panelObj.transform;

    mainForm.gameObject.AddComponent<cUIScrollListBase>();

    sprite                          = mainForm.gameObject.GetComponent<UISprite>();
    getFloorSprite( _towerType, ref sprite );

    sprite.type                     = UISprite.Type.Simple;
    sprite.depth                    = 3;
    sprite.pivot                    = UIWidget.Pivot.Center;
    // The three floors are centred at x 0.5, and their Y values step by about 0.136, the same as
    // the row height, so they stack edge to edge.
    ManageScript.setLocalPositionXY( mainForm, 0.5f, -0.663f );
    ManageScript.setLocalScaleXY( mainForm, 0.67777777f, 0.1359375f );

    
    mainForm                        = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, (float)-5f ) , Quaternion.identity );
    mainForm.name                   = string.Format( "BackGround Floor" );
    mainForm.parent                 = panelObj.transform;

    mainForm.gameObject.AddComponent<cUIScrollListBase>();

    sprite                          = mainForm.gameObject.GetComponent<UISprite>();
    getFloorSprite( _towerType, ref sprite );

    sprite.type                     = UISprite.Type.Simple;
    sprite.depth                    = 3;
    sprite.pivot                    = UIWidget.Pivot.Center;
    ManageScript.setLocalPositionXY( mainForm, 0.5f, -0.798f );
    ManageScript.setLocalScaleXY( mainForm, 0.67777777f, 0.1359375f );

    
    mainForm                        = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
    mainForm.name                   = string.Format( "BackGround Floor" );
    mainForm.parent                 = panelObj.transform;

    mainForm.gameObject.AddComponent<cUIScrollListBase>();

    sprite                          = mainForm.gameObject.GetComponent<UISprite>();
    getFloorSprite( _towerType, ref sprite );

    sprite.type                     = UISprite.Type.Simple;
    sprite.depth                    = 3;
    sprite.pivot                    = UIWidget.Pivot.Center;
    ManageScript.setLocalPositionXY( mainForm, 0.5f, -0.934f );
    ManageScript.setLocalScaleXY( mainForm, 0.67777777f, 0.1359375f );
  }


  /// <summary>
  /// Runs when the stamina-purchase popup from OnStartBefore is confirmed, and opens the stamina
  /// shop.
  /// </summary>
  private void OnOKBuyTicket()
  {
    var obj = PopupManager.Instance.Show( PopupManager.POPUPTYPE.Shop );
    var script = obj.AddComponent<PopupShop>();
    script.InitPopup( PopupShop.eShopType.shop_ap );
  }

  /// <summary>
  /// Entry point from the popup's enter button. It checks stamina, then either offers a stamina
  /// purchase or opens the party popup for this floor.
  /// </summary>
  private void OnStartBefore()
  {
    designData.stDesignTower designTowerInfo;
    // For a normal-tower floor missing from the table, designTowerInfo keeps its default value, so
    // the cost compared below is that default's m_nStamina.
    ManageScript.MyInformation.design.m_dicDesignTower.TryGetValue( towerInfo.nFloorNumber, out designTowerInfo );
    var isBuyTry = false;
    if( (int)ManageScript.MyInformation.currentTowerType == (int)towerType.tower_normal )
    {
      // The normal tower skips the stamina check until the tower tutorial is done, so the tutorial
      // floor can start on any stamina; the popup label shows a cost of 0 in that case.
      if( ManageScript.getIntToBit( ManageScript.MyInformation.isTutorial, (int)ManageScript.eTutorialAction.tutorealAction_tower ) == true )
      {
        // Example: apSingle 3 against a cost of 5 opens the purchase prompt, while apSingle 5 lets
        // the party popup open.
        if( ManageScript.MyInformation.apSingle < designTowerInfo.m_nStamina )
        {
          isBuyTry = true;
        }
      }
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
    {
      // Event towers check stamina on every start. They have no tutorial exemption.
      if( ManageScript.MyInformation.apSingle < ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getEventTower( (short)towerInfo.nFloorNumber ).m_nStamina )
      {
        isBuyTry = true;
      }
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
    {
      if( ManageScript.MyInformation.apSingle < ManageScript.MyInformation._eventManager.getPeriodTower().getEventTower( (short)towerInfo.nFloorNumber ).m_nStamina )
      {
        isBuyTry = true;
      }
    }

    if( isBuyTry == true )
    {
      // Only one top popup at a time: a tap while one is open does nothing.
      if( ManageScript.instance.TopPopUpObject == null )
      {
        ManageScript.instance.TopPopUpObject = new GameObject( "TopPopUp" );

        var script     = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyTicket>();
        script.popupType          = MakeTopPopUp.ePopUpType.popup_ok_renewal;
        script.scriptToInvoke     = ManageScene.m_Instance.m_MakeTower;
        script.OKmethodToInvoke   = "OnOKBuyTicket";
        script.showTopPopUp();
      }
    }
    else
    {
      // Stores the floor through the static slot, since PopupParty leads to OnStart on the screen
      // instance, not on this enter-button instance.
      _towerInfo = towerInfo;
      var obj    = PopupManager.Instance.Show( PopupManager.POPUPTYPE.Party, Define.POPUPANIMATION.Popup_Fade );
      var script = obj.AddComponent<PopupParty>();
      // The party popup receives the floor number directly. The full record travels through the
      // static slot.
      script._towerCurrentFloor = _towerInfo.nFloorNumber;
      script.InitPopup(PopupParty.PartyType.TowerStart);
    }

  }
  /// <summary>
  /// Sends the start request for the floor stored by OnStartBefore. It records the owner photo and
  /// score first, so the result screen can compare against them.
  /// </summary>
  public void OnStart()
  {
    // Reads the static slot for the current tower type, so currentTowerType must not change
    // between OnStartBefore and OnStart.
    towerInfo = _towerInfo;

    MyDebug.Log( "Start" + towerInfo.nFloorNumber );

    if( current_floor_owner_photo != null )
    {
      // Saved only when the clear-info photo exists, which requires a normal-tower popup to have
      // been built.
      ManageScript.MyInformation.s_towerOwnerSprite = (string)current_floor_owner_photo.spriteName.Clone();
    }

    // The record holder's score is stored before the floor check below, so it is set even when the
    // start request is not sent.
    ManageScript.MyInformation.lastFloorOwnerScore = (int)towerInfo.lPlayScore;

    // Floors past the next unlocked one are never sent.
    if( ( towerInfo.nFloorNumber > ManageScript.MyInformation.lastFloor + 1 ) )
    {
      return;
    }

    // beforeOwner keeps only the floor number. Its other fields stay at their defaults.
    stInstanceRankTower rTemp = new stInstanceRankTower();
    rTemp.floor = towerInfo.nFloorNumber;
    ManageScript.MyInformation.beforeOwner = rTemp;

    // The three item flags come from the screen instance, where OnLineClear and OnBoost record the
    // player's picks.
    networkMain.Instance.net.SendTowerStart( ManageScript.MyInformation.currentTowerType, ManageScript.MyInformation.currentTowerId, towerInfo.nFloorNumber, ManageScript.MyInformation.isRetryCount,
                                            ManageScene.m_Instance.m_MakeTower.isUseItemSlot4,
                                            ManageScene.m_Instance.m_MakeTower.isUseItemSlot5,
                                            ManageScene.m_Instance.m_MakeTower.isUseItemSlot6 );
  }

  public void updateMyResource()
  {
    FixedRoot.Instance.UpdateTopInfo();
  }

  /// <summary>
  /// Opens the event-tower floor popup. Reopening while it exists (isUnActived) plays the open
  /// animation with no delay.
  /// </summary>
  public void MakeEventTowerInfo( towerType _towerType, cTowerInfo towerInfo )
  {
    // Read before AddEventMainFrame runs, because that call assigns PopUpTowerInfo and would make
    // every open look like a reopen.
    var isUnActived = false;
    if( PopUpTowerInfo != null )
    {
      isUnActived = true;
    }

    // AddEventMainFrame builds once and then reuses, and AddEventQuitButton and AddEventQuickShop
    // look up children of this frame by name.
    PopUpTowerInfo = AddEventMainFrame( _towerType, towerInfo );

    // Example: with lastFloor 4, floor 5 shows the enter button and floor 6 hides it.
    if( ( towerInfo.nFloorNumber > ManageScript.MyInformation.lastFloor + 1 ) )
    {
      if( enterForm != null )
      {
        enterForm.gameObject.SetActive( false );
      }
    }
    else
    {
      if( enterForm != null )
      {
        enterForm.gameObject.SetActive( true );
      }
    }

    // Both helpers bind prefab children by name only on their first call, and return at once after
    // that.
    AddEventQuitButton( PopUpTowerInfo.transform );

    AddEventQuickShop( PopUpTowerInfo.transform );

    // Activated before the tweens are set up. The near-zero scale and zero alpha set next keep it
    // invisible until the tweens run.
    PopUpTowerInfo.gameObject.SetActive( true );
    formBackground.gameObject.SetActive( true );


    // Starts from near-zero scale and zero alpha, so the tweens below grow and fade the popup in;
    // a zero scale could break layout maths.
    PopUpTowerInfo.transform.localScale                         = new Vector3( 0.00001f, 0.00001f, 0.00001f );
    PopUpTowerInfo.gameObject.GetComponent<UISprite>().alpha    = 0.0f;
    formBackground.gameObject.GetComponent<UISprite>().alpha    = 0.0f;

    TweenScale tempTweenScale = null;
    TweenAlpha tempTweenAlpha = null;

    // An old tween is destroyed and a new one added, so every open starts with fresh from, to and
    // delay values.
    tempTweenScale = PopUpTowerInfo.gameObject.GetComponent<TweenScale>();
    if( tempTweenScale != null )
    {
      Destroy( tempTweenScale );
    }
    tempTweenScale               = PopUpTowerInfo.gameObject.AddComponent<TweenScale>();
    tempTweenScale.from          = ManageScript.PopUpCloseScale;
    tempTweenScale.to            = ManageScript.PopUpOpenScale;
    tempTweenScale.duration      = ManageScript.PopUpOpenScaleDuration;
    tempTweenScale.animationCurve= ManageScript.PopUpOpenScaleCurve;
    tempTweenScale.style         = UITweener.Style.Once;
    // The first open waits PopUpOpenFirstDelay. Reopens start at once.
    if( isUnActived == false )
    {
      tempTweenScale.delay         = ManageScript.PopUpOpenFirstDelay;
    }
    else
    {
      tempTweenScale.delay       = 0.0f;
    }

    tempTweenAlpha = PopUpTowerInfo.gameObject.GetComponent<TweenAlpha>();
    if( tempTweenAlpha != null )
    {
      Destroy( tempTweenAlpha );
    }
    tempTweenAlpha               = PopUpTowerInfo.gameObject.AddComponent<TweenAlpha>();
    tempTweenAlpha.from          = ManageScript.PopUpCloseAlpha;
    tempTweenAlpha.to            = ManageScript.PopUpOpenAlpha;
    tempTweenAlpha.duration      = ManageScript.PopUpOpenAlphaDuration;
    tempTweenAlpha.animationCurve= ManageScript.PopUpOpenAlphaCurve;
    tempTweenAlpha.style         = UITweener.Style.Once;
    if( isUnActived == false )
    {
      tempTweenAlpha.delay         = ManageScript.PopUpOpenFirstDelay;
    }
    else
    {
      tempTweenAlpha.delay         = 0.0f;
    }

    // The backdrop fades with its own alpha values and curve, independently of the popup's scale
    // and alpha tweens.
    tempTweenAlpha = formBackground.gameObject.GetComponent<TweenAlpha>();
    if( tempTweenAlpha != null )
    {
      Destroy( tempTweenAlpha );
    }
    tempTweenAlpha               = formBackground.gameObject.AddComponent<TweenAlpha>();
    tempTweenAlpha.from          = ManageScript.PopUpCloseBackAlpha;
    tempTweenAlpha.to            = ManageScript.PopUpOpenBackAlpha;
    tempTweenAlpha.duration      = ManageScript.PopUpOpenBackAlphaDuration;
    tempTweenAlpha.animationCurve= ManageScript.PopUpOpenBackAlphaCurve;
    tempTweenAlpha.style         = UITweener.Style.Once;
    if( isUnActived == false )
    {
      tempTweenAlpha.delay         = ManageScript.PopUpOpenFirstDelay;
    }
    else
    {
      tempTweenAlpha.delay         = 0.0f;
    }      
  }

  /// <summary>
  /// Opens the normal-tower floor popup with the record holder's time, score and party. A floor
  /// with no holder (nUserId 0) shows the "no data" art instead.
  /// </summary>
  public void MakeTowerInfo( cTowerInfo towerInfo )
  {
    bool isUnActived = false;
    if( PopUpTowerInfo != null )
    {
      isUnActived = true;
    }

    // Returns null when the floor is not in the design tower table; every line after this
    // dereferences it.
    PopUpTowerInfo = AddMainFrame( towerInfo );

    // AddClearInfo and AddPartyInfo build once and then refresh texts. Their positions subtract
    // fCenterCorrectPosition, which AddMainFrame sets.
    AddClearInfo( PopUpTowerInfo.transform, towerInfo );
    AddPartyInfo( PopUpTowerInfo.transform, towerInfo );
 
    // The not-exists art is built once and then only shown or hidden by the block below.
    AddDataNotExistsImage( PopUpTowerInfo.transform );

    

    // nUserId 0 means the floor has no record holder, so the not-exists art is shown instead of
    // clear and party info.
    if( towerInfo.nUserId != 0 )
    {
      if( clear_info_form != null )
      {
        clear_info_form.gameObject.SetActive( true );
      }

      if( party_info_form != null )
      {
        party_info_form.gameObject.SetActive( true );
      }

      if( not_exists_form != null )
      {
        not_exists_form.gameObject.SetActive( false );
      }
      
    }
    else
    {
      if( not_exists_form != null )
      {
        not_exists_form.gameObject.SetActive( true );
      }

      if( clear_info_form != null )
      {
        clear_info_form.gameObject.SetActive( false );
      }

      if( party_info_form != null )
      {
        party_info_form.gameObject.SetActive( false );
      }
    }


    // Example: with lastFloor 4, floor 5 shows the enter button and floor 6 hides it.
    if( ( towerInfo.nFloorNumber > ManageScript.MyInformation.lastFloor + 1 ) )
    {
      if( enterForm != null )
      {
        enterForm.gameObject.SetActive( false );
      }
    }
    else
    {
      if( enterForm != null )
      {
        enterForm.gameObject.SetActive( true );
      }
    }

    AddQuitButton(PopUpTowerInfo.transform);

    AddQuickShop( PopUpTowerInfo.transform );

    PopUpTowerInfo.gameObject.SetActive( true );
    formBackground.gameObject.SetActive( true );

    // The screen correction and finger placement run only on the first open. The finger is moved
    // onto the enter button so the tutorial points at it.
    if( isUnActived == false )
    {
      ManageScript.poppScreenCorrect(PopUpTowerInfo.transform);

      if( formFinger != null )
      {
        // Copies the enter button's world position, so the pulsing finger from tutorial step 3
        // points at it.
        formFinger.position = new Vector3( enterForm.transform.position.x, enterForm.transform.position.y, enterForm.transform.position.z );
      }
    }

    // The same start state and tweens as MakeEventTowerInfo: near-zero scale and zero alpha, then
    // animated to the open values.
    PopUpTowerInfo.transform.localScale                         = new Vector3( 0.00001f, 0.00001f, 0.00001f );
    PopUpTowerInfo.gameObject.GetComponent<UISprite>().alpha    = 0.0f;
    formBackground.gameObject.GetComponent<UISprite>().alpha    = 0.0f;


    TweenScale tempTweenScale = null;
    TweenAlpha tempTweenAlpha = null;

    tempTweenScale = PopUpTowerInfo.gameObject.GetComponent<TweenScale>();
    if( tempTweenScale != null )
    {
      Destroy( tempTweenScale );
    }
    tempTweenScale               = PopUpTowerInfo.gameObject.AddComponent<TweenScale>();
    tempTweenScale.from          = ManageScript.PopUpCloseScale;
    tempTweenScale.to            = ManageScript.PopUpOpenScale;
    tempTweenScale.duration      = ManageScript.PopUpOpenScaleDuration;
    tempTweenScale.animationCurve= ManageScript.PopUpOpenScaleCurve;
    tempTweenScale.style         = UITweener.Style.Once;
    if( isUnActived == false )
    {
      tempTweenScale.delay         = ManageScript.PopUpOpenFirstDelay;
    }
    else
    {
      tempTweenScale.delay         = 0.0f;
    }

    tempTweenAlpha = PopUpTowerInfo.gameObject.GetComponent<TweenAlpha>();
    if( tempTweenAlpha != null )
    {
      Destroy( tempTweenAlpha );
    }
    tempTweenAlpha               = PopUpTowerInfo.gameObject.AddComponent<TweenAlpha>();
    tempTweenAlpha.from          = ManageScript.PopUpCloseAlpha;
    tempTweenAlpha.to            = ManageScript.PopUpOpenAlpha;
    tempTweenAlpha.duration      = ManageScript.PopUpOpenAlphaDuration;
    tempTweenAlpha.animationCurve= ManageScript.PopUpOpenAlphaCurve;
    tempTweenAlpha.style         = UITweener.Style.Once;
    if( isUnActived == false )
    {
      tempTweenAlpha.delay         = ManageScript.PopUpOpenFirstDelay;
    }
    else
    {
      tempTweenAlpha.delay         = 0.0f;
    }

    tempTweenAlpha = formBackground.gameObject.GetComponent<TweenAlpha>();
    if( tempTweenAlpha != null )
    {
      Destroy( tempTweenAlpha );
    }
    tempTweenAlpha               = formBackground.gameObject.AddComponent<TweenAlpha>();
    tempTweenAlpha.from          = ManageScript.PopUpCloseBackAlpha;
    tempTweenAlpha.to            = ManageScript.PopUpOpenBackAlpha;
    tempTweenAlpha.duration      = ManageScript.PopUpOpenBackAlphaDuration;
    tempTweenAlpha.animationCurve= ManageScript.PopUpOpenBackAlphaCurve;
    tempTweenAlpha.style         = UITweener.Style.Once;
    if( isUnActived == false )
    {
      tempTweenAlpha.delay         = ManageScript.PopUpOpenFirstDelay;
    }
    else
    {
      tempTweenAlpha.delay         = 0.0f;
    }
  }

  /// <summary>
  /// Built once; later calls leave the cached frame untouched.
  /// </summary>
  private void AddDataNotExistsImage( Transform parentForm )
  {
    Transform subForm  = null;
    Transform thridForm  = null;

    UISprite sprite    = null;

    UILabel lable = null;

    if( not_exists_form == null )
    {
      not_exists_form               = (new GameObject("DataNotExistsFrame")).transform;
      not_exists_form.parent        = parentForm;
      not_exists_form.localScale    = new Vector3( 1.0f, 1.0f, 1.0f );
      not_exists_form.localPosition = new Vector3(0.0f, 0.0f, 0.0f);


      subForm                         = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabCharacter_c_Image, Vector3.zero, Quaternion.identity );
      subForm.name                    = "DataNotExists";
      subForm.parent                  = not_exists_form;
      subForm.localPosition           = Vector3.zero;
      sprite                          = subForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "puzzle_clear/", "Prefab_PuzzleClear_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = string.Format( "g_4" );
      sprite.type                     = UISprite.Type.Simple;
      sprite.depth                    = 17;
      sprite.pivot                    = UIWidget.Pivot.TopLeft;
      // Positions subtract fCenterCorrectPosition. With 0.11 set by AddMainFrame, y -0.119 becomes
      // -0.229.
      ManageScript.setLocalPositionXY( subForm, 0.006f, -0.119f - fCenterCorrectPosition );
      // Dividing by target height and multiplying by width keeps the image square on the target
      // resolution.
      ManageScript.setLocalScaleXY( subForm, 0.806f, 0.806f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );


      subForm                         = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabCharacter_c_Image, Vector3.zero, Quaternion.identity );
      subForm.name                    = "DataNotExistsBack";
      subForm.parent                  = not_exists_form;
      subForm.localPosition           = Vector3.zero;
      sprite                          = subForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_bg/", "Prefab_Game_BG_01" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = "g_back";
      sprite.type                     = UISprite.Type.Simple;
      sprite.depth                    = 16;
      sprite.pivot                    = UIWidget.Pivot.TopLeft;
      // The back art draws behind the not-exists image, at depth 16 against 17.
      ManageScript.setLocalPositionXY( subForm, 0.156f, -0.242f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( subForm, 0.589f, 0.589f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );

      
      subForm                         = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3( 0.0f, 0.0f, -9.5f ), Quaternion.identity );
      subForm.name                    = "DataNotExists LabelForm";
      subForm.parent                  = not_exists_form;
      subForm.localPosition           = new Vector3( 0.0f, 0.0f, -9.5f );
      sprite                          = subForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "tower/", "Prefab_Tower_01" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = "tower_outline_box_01";
      sprite.type                     = UISprite.Type.Simple;
      sprite.depth                    = 18;
      sprite.pivot                    = UIWidget.Pivot.TopLeft;
      // Y -0.143 minus the 0.11 correction places the text box at -0.253, beside the image.
      ManageScript.setLocalPositionXY( subForm, 0.491f, -0.143f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( subForm, 0.334f, 0.174f );
      


      thridForm                     = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      thridForm.name                = string.Format( "DataNotExists Label" );
      thridForm.parent              = subForm;
      thridForm.localPosition       = Vector3.zero;

      lable                   = thridForm.gameObject.GetComponent<UILabel>();
      lable.pivot             = UIWidget.Pivot.Center;
      lable.alignment         = NGUIText.Alignment.Center;
      lable.depth             = 19;

      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_No_Data, lable, ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_No_Data].getString() );

      // The label sits at the centre of its box, (0.5, -0.5), and matches the box's size.
      ManageScript.setLocalPositionXY( thridForm, subForm, 0.5f, -0.5f );
      ManageScript.setLocalScaleXY( thridForm, subForm, 1f, 1f );
    }
  }

  /// <summary>
  /// Builds the clear-info widgets on the first call only. The texts at the end are refreshed on
  /// every call.
  /// </summary>
  private void AddClearInfo( Transform mainform, cTowerInfo towerInfo )
  {
    Transform sideForm;
    Transform thridForm;

    UISprite sprite;

    designData.stDesignLanguage tempLanguage;


    if( clear_info_form == null )
    {
      clear_info_form               = (new GameObject( "ClearInfoFrame" )).transform;
      clear_info_form.parent        = mainform;
      clear_info_form.localScale    = new Vector3( 1.0f, 1.0f, 1.0f );
      clear_info_form.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );


      sideForm                        = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
      sideForm.name                   = string.Format( "clearTime Back" );
      sideForm.parent                 = clear_info_form;
      sideForm.localPosition          = Vector3.zero;

      sprite                          = sideForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = "outline_03_5";
      sprite.type                     = UISprite.Type.Simple;
      sprite.depth                    = 16;
      sprite.pivot                    = UIWidget.Pivot.TopLeft;
      // Y -0.15 minus the 0.11 correction gives -0.26 for the clear-time strip.
      ManageScript.setLocalPositionXY( sideForm, 0.517f, -0.15f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( sideForm, 0.302f, 0.025f );



      thridForm                     = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      thridForm.name                = string.Format( "clearTime Label" );
      thridForm.parent              = sideForm;
      thridForm.localPosition       = Vector3.zero;

      current_floor_clear_time_label                   = thridForm.gameObject.GetComponent<UILabel>();
      current_floor_clear_time_label.depth             = 17;
      current_floor_clear_time_label.fontSize          = (int)ManageScript.eFontSize.eFontSize_SettleInform;
      current_floor_clear_time_label.pivot             = UIWidget.Pivot.Right;
      current_floor_clear_time_label.color             = Color.black;

      // The time label is pinned to the strip's right edge with a Right pivot, so longer text
      // grows leftward.
      ManageScript.setLocalPositionXY( thridForm, sideForm, 1f, -0.5f );
      ManageScript.setLocalScaleXY( thridForm, sideForm, 1f, 1f );



      thridForm                     = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      thridForm.name                = string.Format( "clearScore Label" );
      thridForm.parent              = clear_info_form;
      thridForm.localPosition       = Vector3.zero;

      current_floor_clear_score_label                   = thridForm.gameObject.GetComponent<UILabel>();
      current_floor_clear_score_label.depth             = 17;
      current_floor_clear_score_label.alignment         = NGUIText.Alignment.Right;
      current_floor_clear_score_label.fontSize          = (int)ManageScript.eFontSize.eFontSize_SettleInform;
      current_floor_clear_score_label.color             = Color.black;

      // A missing Score entry leaves the label empty instead of throwing. The refresh at the end
      // of this method applies the same rule.
      if( ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue( (int)ManageScript.eLanguageTable.eLanguageTable_Score,
                                                                           out tempLanguage ) == false )
      {
        current_floor_clear_score_label.text           = string.Empty;
      }
      else
      {
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Score,
                          current_floor_clear_score_label, string.Format( tempLanguage.getString() , towerInfo.lPlayScore ) );
      }

      current_floor_clear_score_label.pivot          = UIWidget.Pivot.Right;


      ManageScript.setLocalPositionXY( thridForm, 0.819f, -0.232f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( thridForm, 0.306f, 0.046f );




      thridForm                     = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      thridForm.name                = string.Format( "towerOwner" );
      thridForm.parent              = clear_info_form;
      thridForm.localPosition       = Vector3.zero;

      UILabel tempLabel                   = thridForm.gameObject.GetComponent<UILabel>();
      tempLabel.depth                     = 17;
      tempLabel.alignment                 = NGUIText.Alignment.Left;
      tempLabel.pivot                     = UIWidget.Pivot.Left;
      tempLabel.fontSize                  = (int)ManageScript.eFontSize.eFontSize_SettleInform;
      tempLabel.color                     = Color.black;


      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_TowerOwner, tempLabel );

      // Pivot is set after the text, so the label is right-aligned on its final size.
      tempLabel.pivot                     = UIWidget.Pivot.Right;


      ManageScript.setLocalPositionXY( thridForm, 0.480f, -0.164f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( thridForm, 0.144f, 0.027f );




      thridForm                     = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      thridForm.name                = string.Format( "clearOwner Label" );
      thridForm.parent              = clear_info_form;
      thridForm.localPosition       = Vector3.zero;

      current_floor_clear_owner_label                   = thridForm.gameObject.GetComponent<UILabel>();
      current_floor_clear_owner_label.depth             = 17;
      current_floor_clear_owner_label.pivot             = UIWidget.Pivot.Left;
      current_floor_clear_owner_label.alignment         = NGUIText.Alignment.Left;

      // The owner name is built here with the user name and rewritten with the current holder on
      // every call below.
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Stage_Owner, current_floor_clear_owner_label,
                                     string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Stage_Owner].getString(),
                                                      towerInfo.strUserName ) );

      ManageScript.setLocalPositionXY( thridForm, 0.331f, -0.196f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( thridForm, 0.314f, 0.035f );







      thridForm                       = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
      thridForm.name                  = "photoBackform";
      thridForm.parent                = clear_info_form;
      thridForm.localPosition         = Vector3.zero;

      sprite                          = thridForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = "player_icon_04";
      sprite.type                     = UISprite.Type.Simple;
      sprite.depth                    = 17;
      sprite.pivot                    = UIWidget.Pivot.Center;
      ManageScript.setLocalPositionXY( thridForm, 0.259f, -0.201f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( thridForm, 0.123f, 0.123f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );

      // The frame sprite is hidden; it only positions and parents the photo.
      sprite.enabled = false;




      sideForm                       = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
      sideForm.name                  = "userPhoto";
      sideForm.parent                = thridForm;
      sideForm.localPosition         = Vector3.zero;

      current_floor_owner_photo                            = sideForm.gameObject.GetComponent<UISprite>();
      current_floor_owner_photo.atlas                      = ( AssetBundleManager.Instance.GetAssetBundle( "characterList_renewal/" , "prefab_character-i" ) as GameObject ).GetComponent<UIAtlas>();
      // Example: character id 12 in slot 0 gives sprite "i12" from the prefab_character-i atlas.
      current_floor_owner_photo.spriteName                 = string.Format( "i{0}", towerInfo.tSlotCharacterId[0] );
      current_floor_owner_photo.depth                      = 16;
      current_floor_owner_photo.pivot                      = UIWidget.Pivot.Center;
      current_floor_owner_photo.alpha                      = 1f;

      ManageScript.setLocalPositionXY( sideForm, thridForm, 0.0f, 0.0f );
      ManageScript.setLocalScaleXY( sideForm, 0.184f, 0.184f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );



      sideForm                        = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
      sideForm.name                   = "RankIcon";
      sideForm.parent                 = clear_info_form;
      sideForm.localPosition          = Vector3.zero;

      sprite                          = sideForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = "tower_ranking_icon";
      sprite.type                     = UISprite.Type.Simple;
      sprite.depth                    = 18;
      sprite.pivot                    = UIWidget.Pivot.Center;
      // The rank icon sits left of the owner name, at x 0.202 against 0.331, on depth 18 above the
      // photo.
      ManageScript.setLocalPositionXY( sideForm, 0.202f, -0.166f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( sideForm, 0.073f, 0.073f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );
    }


    // lPlayTime is in milliseconds. For example, 125500 ms gives 2 min and (125500 - 120000) /
    // 1000 = 5.5, floored to 5 s.
    int fMin    = Mathf.FloorToInt( towerInfo.lPlayTime / 1000.0f / 60.0f  );
    // fMin * 1000 * 60 is int arithmetic, subtracted from the long lPlayTime, so the division
    // yields the leftover seconds.
    int fSecond = Mathf.FloorToInt( ( towerInfo.lPlayTime - ( fMin * 1000 * 60 ) ) / 1000.0f );

    if( ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue( (int)ManageScript.eLanguageTable.eLanguageTable_Stage_ClearTime,
                                                                         out tempLanguage ) == false )
    {
        current_floor_clear_score_label.text           = "0";
    }
    else
    {
      // The clear-time format receives minutes and seconds as arguments 0 and 1.
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Stage_ClearTime, 
        current_floor_clear_time_label, string.Format( tempLanguage.getString(), fMin, fSecond ) );
    }

    if( ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue( (int)ManageScript.eLanguageTable.eLanguageTable_Score,
                                                                         out tempLanguage ) == false )
    {
      current_floor_clear_score_label.text           = string.Empty;
    }
    else
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Score
        , current_floor_clear_score_label, string.Format( tempLanguage.getString(), towerInfo.lPlayScore ) );
    }

    // Written directly, without setLabelfromTable, using the Stage_Owner format with the current
    // holder's name.
    current_floor_clear_owner_label.text           = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Stage_Owner].getString(),
                                                      towerInfo.strUserName );
    
    // The portrait is refreshed on every call from party slot 0's character id.
    current_floor_owner_photo.spriteName = string.Format( "i{0}", towerInfo.tSlotCharacterId[0] );
  }

  /// <summary>
  /// Builds three party slots on the first call, then fills them from the record holder's data
  /// every call. Slot X positions step by 0.239 of the popup width.
  /// </summary>
  private void AddPartyInfo( Transform mainform, cTowerInfo towerInfo )
  {
    Transform sideForm;
    Transform thridForm;

    UISprite sprite;

    if( party_info_form == null )
    {
      party_info_form               = ( new GameObject( "PartyInfoFrame" ) ).transform;
      party_info_form.parent        = mainform;
      party_info_form.localScale    = new Vector3( 1.0f, 1.0f, 1.0f );
      party_info_form.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
      // The party frame is moved to (0.5, -0.483), and every party widget below is positioned
      // inside this frame.
      ManageScript.setLocalPositionXY( party_info_form, 0.5f, -0.483f );



      sideForm                        = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
      sideForm.name                   = "PartyInfo";
      sideForm.parent                 = party_info_form;
      sideForm.localPosition          = Vector3.zero;

      sprite                          = sideForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "tower/", "Prefab_Tower_01" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = "OUTLINE_BOX_09";
      sprite.type                     = UISprite.Type.Simple;
      sprite.depth                    = 16;
      sprite.pivot                    = UIWidget.Pivot.TopLeft;
      ManageScript.setLocalPositionXY( sideForm, 0.133f, -0.265f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( sideForm, 0.734f, 0.334f );



      sideForm                     = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      sideForm.name                = string.Format( "PartyOwner Label" );
      sideForm.parent              = party_info_form;
      sideForm.localPosition       = Vector3.zero;

      current_floor_party_owner_label                   = sideForm.gameObject.GetComponent<UILabel>();
      current_floor_party_owner_label.depth             = 17;
      current_floor_party_owner_label.fontSize          = (int)ManageScript.eFontSize.eFontSize_SettleInform;
      current_floor_party_owner_label.color             = Color.black;

      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Current_Party, current_floor_party_owner_label );

      current_floor_party_owner_label.pivot             = UIWidget.Pivot.Center;
      current_floor_party_owner_label.alignment         = NGUIText.Alignment.Center;

      ManageScript.setLocalPositionXY( sideForm, 0.266f, -0.292f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( sideForm, 0.264f, 0.044f );

      

      var nPositionX = (float)0.239f;

      for( int i = 0; i < 3; ++i )
      {
        sideForm                           = (Transform)Instantiate( PrefabCharacter_i_Image, Vector3.zero, Quaternion.identity );
        sideForm.name                      = string.Format( "Slot Number : " + i );
        sideForm.parent                    = party_info_form;
        sideForm.localPosition             = Vector3.zero;

        current_floor_party_slot_sprite[i]           = sideForm.gameObject.GetComponent<UISprite>();
        current_floor_party_slot_sprite[i].type      = UISprite.Type.Simple;
        current_floor_party_slot_sprite[i].depth     = 17;
        current_floor_party_slot_sprite[i].pivot     = UIWidget.Pivot.Center;
        // Example: slot 2's portrait x is 0.255 + 0.239 * 2 = 0.733.
        ManageScript.setLocalPositionXY( sideForm, 0.255f + nPositionX * i, -0.392f - fCenterCorrectPosition );
        ManageScript.setLocalScaleXY( sideForm, 0.184f, 0.184f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );


        /* rank frame*/
        sideForm                           = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
        // The object name takes the character id at build time only. Later refreshes change
        // sprites and texts but not names.
        sideForm.name                      = string.Format( "Character Rank : " + towerInfo.tSlotCharacterId[i] );
        sideForm.parent                    = party_info_form;
        sideForm.localPosition             = Vector3.zero;

        current_floor_party_rank_sprite[i]           = sideForm.gameObject.GetComponent<UISprite>();
        current_floor_party_rank_sprite[i].type      = UISprite.Type.Simple;
        current_floor_party_rank_sprite[i].depth     = 18;
        current_floor_party_rank_sprite[i].pivot     = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY( sideForm, 0.206f + nPositionX * i, -0.36f - fCenterCorrectPosition );
        ManageScript.setLocalScaleXY( sideForm, 0.056f, 0.056f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );




        // The skill icon is cloned from ManageScene's prefab, not from this instance's
        // PrefabCharacter_i_Image field.
        sideForm = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabCharacter_i_Image, Vector3.zero, Quaternion.identity );
        sideForm.name = string.Format( "Character skill : " + towerInfo.tSlotCharacterId[i] );
        sideForm.parent = party_info_form;
        sideForm.localPosition = Vector3.zero;

        current_floor_party_skill_icon_sprite[i]           = sideForm.gameObject.GetComponent<UISprite>();
        current_floor_party_skill_icon_sprite[i].type      = UISprite.Type.Simple;
        current_floor_party_skill_icon_sprite[i].depth     = 18;
        current_floor_party_skill_icon_sprite[i].pivot      = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY( sideForm, 0.188f + nPositionX * i, -0.498f - fCenterCorrectPosition );
        ManageScript.setLocalScaleXY( sideForm, 0.055f, 0.055f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );


        /* level frame*/
        sideForm                           = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
        sideForm.name                      = string.Format( "Character level back : " + towerInfo.tSlotCharacterId[i] );
        sideForm.parent                    = party_info_form;
        sideForm.localPosition             = Vector3.zero;


        sprite                                = sideForm.gameObject.GetComponent<UISprite>();

        sprite.atlas                          = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
        sprite.spriteName                     = "c_base_grade_2";
        sprite.type                           = UISprite.Type.Simple;
        sprite.depth                          = 18;
        sprite.pivot                          = UIWidget.Pivot.TopLeft;
        ManageScript.setLocalPositionXY( sideForm, 0.26f + nPositionX * i, -0.416f - fCenterCorrectPosition );
        ManageScript.setLocalScaleXY( sideForm, 0.081f, 0.02f );



        thridForm                           = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
        thridForm.name                      = string.Format( "Character Level Label" );
        thridForm.parent                    = sideForm;
        thridForm.localPosition             = Vector3.zero;

        current_floor_party_level_label[i]                   = thridForm.gameObject.GetComponent<UILabel>();
        current_floor_party_level_label[i].pivot             = UIWidget.Pivot.Center;
        current_floor_party_level_label[i].depth             = 19;

        // Placeholder text built with an empty argument. The refresh loop writes the real level,
        // name and skill texts.
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Level, current_floor_party_level_label[i],
                                        string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Level].getString(), string.Empty ) );



        ManageScript.setLocalPositionXY( thridForm, sideForm, 0.5f, -0.5f );
        ManageScript.setLocalScaleXY( thridForm, sideForm, 1f, 1f );





        thridForm                         = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
        thridForm.name                    = string.Format( "Character Name Label" );
        thridForm.parent                  = party_info_form;
        thridForm.localPosition           = Vector3.zero;

        current_floor_party_name_label[i]      = thridForm.gameObject.GetComponent<UILabel>();
        current_floor_party_name_label[i].pivot = UIWidget.Pivot.Center;
        current_floor_party_name_label[i].alignment = NGUIText.Alignment.Center;
        current_floor_party_name_label[i].depth = 19;

        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Name, current_floor_party_name_label[i],
                                        string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Level].getString(), string.Empty ) );
        


        // Name, skill name and skill description sit below the portrait at y -0.463, -0.497 and
        // -0.54, each shifted by the same 0.239 step per slot.
        ManageScript.setLocalPositionXY( thridForm, 0.266f + nPositionX * i, -0.463f - fCenterCorrectPosition );
        ManageScript.setLocalScaleXY( thridForm, 0.216f, 0.031f );



        thridForm                         = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
        thridForm.name                    = string.Format( "skill Name Label" );
        thridForm.parent                  = party_info_form;
        thridForm.localPosition           = Vector3.zero;

        current_floor_party_skill_name_label[i]               = thridForm.gameObject.GetComponent<UILabel>();
        current_floor_party_skill_name_label[i].pivot         = UIWidget.Pivot.Left;
        current_floor_party_skill_name_label[i].alignment     = NGUIText.Alignment.Left;
        current_floor_party_skill_name_label[i].depth         = 19;

        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_SkillAsrr, current_floor_party_skill_name_label[i],
                                        string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Level].getString(), string.Empty ) );

        ManageScript.setLocalPositionXY( thridForm, 0.206f + nPositionX * i, -0.497f - fCenterCorrectPosition );
        ManageScript.setLocalScaleXY( thridForm, 0.159f, 0.027f );

        thridForm                         = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
        thridForm.name                    = string.Format( "skill Desc Label" );
        thridForm.parent                  = party_info_form;
        thridForm.localPosition           = Vector3.zero;

        current_floor_party_skill_desc_label[i]               = thridForm.gameObject.GetComponent<UILabel>();
        current_floor_party_skill_desc_label[i].pivot         = UIWidget.Pivot.Center;
        current_floor_party_skill_desc_label[i].alignment     = NGUIText.Alignment.Center;
        current_floor_party_skill_desc_label[i].depth         = 19;

        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_SkillEffect, current_floor_party_skill_desc_label[i],
                                        string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Level].getString(), string.Empty ) );


        ManageScript.setLocalPositionXY( thridForm, 0.258f + nPositionX * i, -0.54f - fCenterCorrectPosition );
        ManageScript.setLocalScaleXY( thridForm, 0.233f, 0.06f );



      }
    }


    

    // For each slot, the grade and portrait are always set. The skill and name parts stop at the
    // first missing table entry, so a slot can show a level with its old skill text.
    for( int i = 0; i < 3; ++i )
    {
      designData.stDesignCharacter tempDesignCharacter;
      designData.stDesignLanguage  tempDesignLanguage;

      // TryGetValue below replaces this instance with the skill's per-level dictionary, or with
      // null on a miss.
      Dictionary<byte, designData.stDesignSkill> tempDesignSkill = new Dictionary<byte, designData.stDesignSkill>();

      // Skill level comes from the record and indexes the skill's per-level dictionary; that level
      // must exist there.
      Byte tLevel = 1;


      float fSkillCondition = 0.0f;
      float fSkillValue = 0.0f;

      int nLevel = 0;
      int nGrade = 0;
      int nNowExp = 0;

      nNowExp = towerInfo.nSlot_exp[i];
      int nMaxLevel = towerInfo.nSlot_maxLevel[i];

      // Grade is derived from the slot's max level, and the shown level from its exp.
      nGrade = ManageScript.MyInformation.getCharacterGrade( nMaxLevel );
      nLevel = ManageScript.MyInformation.getCharacterLevel( nNowExp );

      // The cast to byte keeps the low eight bits of the short, so a skill level stored as 300
      // becomes 44.
      tLevel = (byte)towerInfo.nSlot_skillLevel[i];



      current_floor_party_rank_sprite[i].atlas  = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      // A grade matching none of the five ranks leaves the rank sprite's previous name in place.
      if( nGrade == (int)ManageScript.eRank.eRank_ex )
      {
        current_floor_party_rank_sprite[i].spriteName = "small_ex_grade";
      }
      else if( nGrade == (int)ManageScript.eRank.eRank_ur )
      {
        current_floor_party_rank_sprite[i].spriteName = "small_ur_grade";
      }
      else if( nGrade == (int)ManageScript.eRank.eRank_sr )
      {
        current_floor_party_rank_sprite[i].spriteName = "small_sr_grade";
      }
      else if( nGrade == (int)ManageScript.eRank.eRank_r )
      {
        current_floor_party_rank_sprite[i].spriteName = "small_r_grade";
      }
      else if( nGrade == (int)ManageScript.eRank.eRank_n )
      {
        current_floor_party_rank_sprite[i].spriteName = "small_n_grade";
      }


      // The portrait is always set from the slot's character id, even when the design lookups
      // below fail.
      current_floor_party_slot_sprite[i].spriteName = string.Format( "i" + towerInfo.tSlotCharacterId[i] );



      // The level text is written before any lookup, so it is current even when a later table miss
      // ends this slot's refresh.
      current_floor_party_level_label[i].text = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Level].getString(), nLevel );
      if( ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue( towerInfo.tSlotCharacterId[i], out tempDesignCharacter ) == false )
      {
        continue;
      }

      if( ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue( tempDesignCharacter.m_tDefaultSkill1, out tempDesignSkill ) == false )
      {
        continue;
      }

      // The skill icon uses the image of the record's skill level within the character's first
      // default skill.
      current_floor_party_skill_icon_sprite[i].spriteName = string.Format( tempDesignSkill[tLevel].m_strImage );

      if( ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue( tempDesignCharacter.m_nNameLanguageId, out tempDesignLanguage ) == false )
      {
        continue;
      }
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Name
        , current_floor_party_name_label[i]
        , string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Name].getString(), tempDesignLanguage.getString() ) );

      if( ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue( tempDesignSkill[tLevel].m_nNameLanguageId, out tempDesignLanguage ) == false )
      {
        continue;
      }

      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_SkillAsrr, current_floor_party_skill_name_label[i]
        , string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_SkillAsrr].getString(), tempDesignLanguage.getString() ) );

      if( ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue( tempDesignSkill[tLevel].m_nPartyInfoDescriptionLanguageId, out tempDesignLanguage ) == false )
      {
        continue;
      }

      // Percent-based condition and value win when positive; otherwise the integer fields are
      // used.
      if( tempDesignSkill[tLevel].m_fConditionPercent > 0.0f )
      {
        fSkillCondition = tempDesignSkill[tLevel].m_fConditionPercent;
      }
      else
      {
        fSkillCondition = tempDesignSkill[tLevel].m_tCondition;
      }

      if( tempDesignSkill[tLevel].m_fValue > 0.0f )
      {
        fSkillValue = tempDesignSkill[tLevel].m_fValue;
      }
      else
      {
        fSkillValue = tempDesignSkill[tLevel].m_nValue;
      }

      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_SkillEffect
        , current_floor_party_skill_desc_label[i], string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_SkillEffect].getString()
        , string.Format( tempDesignLanguage.getString(), fSkillCondition, fSkillValue ) ) );
    }


  }


  /// <summary>
  /// Event-tower version of AddMainFrame. The popup comes from a bundled prefab whose child names
  /// (Floor Label, TowerEnter, puzzle Count, monsterInfo and so on) must stay as searched here.
  /// </summary>
  private Transform AddEventMainFrame( towerType _towerType, cTowerInfo towerInfo )
  {
    Transform mainForm;
    Transform subForm;
    Transform backForm;

    UISprite sprite;

    UIPanel panel;

    UILabel label;

    InvokeUI inputInvokeUI;

    TweenScale tween_scale;

    MakeTower tempScript;

    TweenColor tween_color = null;
    TweenAlpha tween_alpha = null;

    // current_floor_label doubles as the "popup built" flag. It is shared with AddMainFrame, so
    // whichever tower type opens first decides which frame exists.
    if( current_floor_label == null )
    {
      // The event popup comes from a prefab instantiated under ParentObject. AddEventQuickShop and
      // AddEventQuitButton bind its children by name.
      var eventInfoBundle = AssetBundleManager.Instance.GetAssetBundle( "prefab/tower/", "Popup_EventTowerStart" ) as GameObject;
      GameObject eventInfo = NGUITools.AddChild( ParentObject.gameObject, eventInfoBundle );
      mainForm = eventInfo.transform;

      mainForm.name = "TowerInfoPopUpMain";
      // Shifts the prefab 110 units up and 30 toward the camera from its own position, in front of
      // the lobby.
      mainForm.localPosition += new Vector3( 0f, 110f, -30f );

      // back
      backForm                        = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
      backForm.name                   = string.Format( "Back" );
      backForm.parent                 = ParentObject;
      backForm.localPosition          = new Vector3( 0.0f, 0.0f, -30.0f );
      formBackground                  = backForm;

      panel              = backForm.gameObject.AddComponent<UIPanel>();
      // The backdrop panel at depth 14 catches taps through its collider, so lobby buttons beneath
      // do not react while the popup is open.
      panel.depth        = 14;
      NGUITools.AddWidgetCollider( backForm.gameObject );

      sprite                               = backForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                         = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName                    = "game_box_4";
      sprite.depth                         = 14;
      sprite.type                          = UISprite.Type.Simple;
      sprite.pivot                         = UIWidget.Pivot.TopLeft;

      tween_color = backForm.gameObject.GetComponent<TweenColor>();
      if( tween_color != null )
      {
        Destroy( tween_color );
      }
      sprite.color = Color.black;

      tween_alpha                     = backForm.gameObject.AddComponent<TweenAlpha>();
      // from and to are both 0.7, so this tween holds the backdrop at 0.7 alpha.
      tween_alpha.to                  = tween_alpha.from = 0.7f;

      ManageScript.setLocalPositionXY( backForm, -0.1f, 0.1f);
      // Offset -0.1 and scale 1.2 overshoot the screen on every side, as the tutorial's dim layer
      // does.
      ManageScript.setLocalScaleXY( backForm, 1.2f, 1.2f );



      // floor
      subForm                        = mainForm.Find( "Floor Label" );

      // The prefab label is reused when present. A UILabel is added only when the child lacks one.
      current_floor_label                   = subForm.gameObject.GetComponent<UILabel>();

      if( current_floor_label == null )
      {
        current_floor_label                   = subForm.gameObject.AddComponent<UILabel>();
      }

      current_floor_label.depth             = 16;
      // Placeholder title. The Explord_Stage text written after this block replaces it on every
      // call.
      current_floor_label.text              = string.Format( "floor " + 0 );
      current_floor_label.fontSize          = (int)ManageScript.eFontSize.eFontSize_Inform3;
      current_floor_label.pivot             = UIWidget.Pivot.Left;
      current_floor_label.alignment         = NGUIText.Alignment.Left;




      // floor2
      subForm                        = mainForm.Find( "Floor Label2" );

      label                   = subForm.gameObject.GetComponent<UILabel>();

      if( label == null )
      {
          label = subForm.gameObject.AddComponent<UILabel>();
      }

      label.depth 					= 16;
      label.pivot 					= UIWidget.Pivot.Right;
      label.alignment 				= NGUIText.Alignment.Right;

      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Another_Stroy, label );




      // enter button and script
      enterForm                      = mainForm.Find( "TowerEnter" );

      // The enter button gets its own MakeTower holding this floor's record; OnStartBefore runs on
      // that instance.
      tempScript                            = enterForm.gameObject.GetComponent<MakeTower>();
      if( tempScript == null )
      {
          tempScript                            = enterForm.gameObject.AddComponent<MakeTower>();
      }
      // The setter writes the slot for the current tower type on the enter button's instance,
      // which OnStartBefore later reads.
      tempScript.towerInfo                  = towerInfo;

      inputInvokeUI                         = enterForm.gameObject.GetComponent<InvokeUI>();
      if( inputInvokeUI == null )
      {
          inputInvokeUI                         = enterForm.gameObject.AddComponent<InvokeUI>();
      }
      inputInvokeUI.scriptWithMethodToInvoke= tempScript;
      // The press animation comes from an existing TweenScale when the prefab has one; otherwise
      // one is added.
      inputInvokeUI.methodToInvoke          = "OnStartBefore";


      tween_scale = enterForm.gameObject.GetComponent<TweenScale>();
      if( tween_scale == null )
      {
        tween_scale = enterForm.gameObject.AddComponent<TweenScale>();
      }
      inputInvokeUI.nguiScaleButton         = tween_scale;


      // puzzle count
      subForm                        = mainForm.Find( "puzzle Count" );
      current_puzzle_count_label                   = subForm.gameObject.GetComponent<UILabel>();

      if( current_puzzle_count_label == null )
      {
          current_puzzle_count_label                   = subForm.gameObject.AddComponent<UILabel>();
      }



    }
    else
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Current_Stage, current_floor_label,
                                      string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Current_Stage].getString()
                                      + " " + ManageScript.MyInformation.currentStage ) );

      // On reuse, the frame is the existing popup and the enter button is rebound to this call's
      // floor record.
      mainForm                        = PopUpTowerInfo;
      
      tempScript                            = enterForm.gameObject.GetComponent<MakeTower>();
      if( tempScript == null )
      {
          tempScript                            = enterForm.gameObject.AddComponent<MakeTower>();
      }
      tempScript.towerInfo                  = towerInfo;

      inputInvokeUI                         = enterForm.gameObject.GetComponent<InvokeUI>();
      if( inputInvokeUI == null )
      {
          inputInvokeUI                         = enterForm.gameObject.AddComponent<InvokeUI>();
      }
      // The method name bound at build time stays in place. Only the target script is switched to
      // the new instance.
      inputInvokeUI.scriptWithMethodToInvoke= tempScript;
    }


    // Stays default-constructed unless the type is daily or period, and the default's zero m_tId
    // skips the stamina text.
    designData.stDesignEventTower towerDesignInfo = new designData.stDesignEventTower();

    if( _towerType == towerType.tower_daily )
    {
      towerDesignInfo = ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getEventTower( (short)towerInfo.nFloorNumber );
    }
    else if( _towerType == towerType.tower_period )
    {
      towerDesignInfo = ManageScript.MyInformation._eventManager.getPeriodTower().getEventTower( (short)towerInfo.nFloorNumber );
    }

    if( current_puzzle_count_label != null )
    {
      // The puzzle size format receives the floor's X and Y as arguments 0 and 1.
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_PuzzleSize, current_puzzle_count_label
        , string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_PuzzleSize].getString()
          , towerDesignInfo.m_byPuzzleX
          , towerDesignInfo.m_byPuzzleY ) );
    }


    // Example: floor 7 gives "7" followed by the Explord_Stage text.
    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Explord_Stage, current_floor_label,
                                    string.Format( string.Concat( towerInfo.nFloorNumber, "", ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Explord_Stage].getString() ) ) ); 
    
    

    // Stamina text only for floors found in the event design (m_tId above 0).
    if( towerDesignInfo.m_tId > 0 )
    {
      // stamina information label
      var staminaInforRightTransform = mainForm.Find( "Stamina Information Right Label" );

      label = staminaInforRightTransform.GetComponent<UILabel>();

      if(label == null)
      {
          label = staminaInforRightTransform.gameObject.AddComponent<UILabel>();
      }

      // The stamina format receives the event floor's m_nStamina cost as argument 0.
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tower_Stamina, label
        , string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Tower_Stamina].getString()
        ,
        towerDesignInfo.m_nStamina ) );
    }

    // Looked up by name under ParentObject, so only one TowerInfoPopUpMain may exist there.
    Transform parent = ParentObject.Find( "TowerInfoPopUpMain" );

        
    UILabel highlightLabel = parent.Find( "monsterStatic" ).Find( "label" ).GetComponent<UILabel>();
        
    UISprite monsterImage = parent.Find( "monsterInfo" ).Find( "monsterStaticImage" ).GetComponent<UISprite>();
    UISprite elementImage = parent.Find( "monsterInfo" ).Find( "attr" ).GetComponent<UISprite>();
    UILabel nameLabel = parent.Find( "monsterInfo" ).Find( "name" ).GetComponent<UILabel>();
    Transform stat = parent.Find( "monsterInfo" ).Find("stat");
    UILabel hpLabel = stat.Find( "hp" ).Find( "value" ).GetComponent<UILabel>();
    UILabel atkLabel = stat.Find( "atk" ).Find( "value" ).GetComponent<UILabel>();
    UILabel defLabel = stat.Find( "def" ).Find( "value" ).GetComponent<UILabel>();

    designData.stDesignMonster monsterInfo = new designData.stDesignMonster();
    // Stays default-constructed for the normal tower, so the monster fields below read default
    // values.
    if( _towerType == towerType.tower_daily )
    {
      monsterInfo = ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getTowerMonster( (short)towerInfo.nFloorNumber );
    }
    else if( _towerType == towerType.tower_period )
    {
      monsterInfo = ManageScript.MyInformation._eventManager.getPeriodTower().getTowerMonster( (short)towerInfo.nFloorNumber );
    }

    // The monster image comes from the monster id, and the element icon from its attribute byte.
    monsterImage.spriteName = designData.getMonsterImage( monsterInfo.m_tId );
    elementImage.spriteName = ManageScript.MyInformation.getAttributeSpriteName( monsterInfo.m_byAttribute );

    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tower_MonsterName, highlightLabel,
      string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Tower_MonsterName].getString(), towerInfo.nFloorNumber ) );

    // The boss name uses the Dictionary indexer with the monster's name id, which throws
    // KeyNotFoundException when that id is missing.
    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tower_FloorBoss, nameLabel,
      string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Tower_FloorBoss].getString(),
        ManageScript.MyInformation.design.m_dicDesignLanguage[monsterInfo.m_nNameLanguageId].getString() ) );

    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tower_Monster_Hp, hpLabel,
      string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Tower_Monster_Hp].getString(),
        monsterInfo.m_tHp ) );

    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tower_Monster_Attack, atkLabel,
      string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Tower_Monster_Attack].getString(),
        monsterInfo.m_tAtk ) );

    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tower_Monster_Defense, defLabel,
      string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Tower_Monster_Defense].getString(),
        monsterInfo.m_tDef ) );



    return mainForm;
  }

  /// <summary>
  /// Builds the normal-tower popup in code on first use. Later calls reuse it and only rebind the
  /// enter button's floor. Returns null for floors missing from the design tower table.
  /// </summary>
  private Transform AddMainFrame( cTowerInfo towerInfo )
  {
    Transform mainForm;
    Transform subForm;
    Transform backForm;

    UIPanel panel;

    UISprite sprite;
    UILabel label;

    InvokeUI inputInvokeUI;

    TweenScale tween_scale;

    MakeTower tempScript;

    designData.stDesignTower designTowerInfo;

    TweenColor tween_color = null;
    TweenAlpha tween_alpha = null;

    if( current_floor_label == null )
    {
      // Unlike the event popup, the normal popup is built in code, with its own panel at depth 15,
      // above the backdrop's 14.
      mainForm                        = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, -30.0f ), Quaternion.identity );
      mainForm.name                   = "TowerInfoPopUpMain";
      mainForm.parent                 = ParentObject;
      mainForm.localPosition          = new Vector3( 0.0f, 0.0f, -30.0f );

      panel                           = mainForm.gameObject.AddComponent<UIPanel>();
      panel.depth                     = 15;
      panel.SetAnchor( mainForm.gameObject );

      sprite                          = mainForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = "pop_main_2";
      sprite.type                     = UISprite.Type.Simple;
      sprite.depth                    = 15;
      sprite.pivot                    = UIWidget.Pivot.Center;


      // Must come before any child placement below, because they all subtract it.
      fCenterCorrectPosition = 0.11f;
      // The popup is centred at (0.5, -0.39) and covers 0.766 by 0.692 of the screen.
      ManageScript.setLocalPositionXY( mainForm, 0.5f, -0.39f );
      ManageScript.setLocalScaleXY( mainForm, 0.766f, 0.692f );

        
      backForm                        = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
      backForm.name                   = string.Format( "Back" );
      backForm.parent                 = ParentObject;
      backForm.localPosition          = new Vector3( 0.0f, 0.0f, -30.0f );
      formBackground                  = backForm;

      panel                           = backForm.gameObject.AddComponent<UIPanel>();
      panel.depth                     = 14;
      NGUITools.AddWidgetCollider( backForm.gameObject );

      sprite                          = backForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = "game_box_4";
      sprite.depth                    = 14;
      sprite.type                     = UISprite.Type.Simple;
      sprite.pivot                    = UIWidget.Pivot.TopLeft;

      tween_color = backForm.gameObject.GetComponent<TweenColor>();
      if( tween_color != null )
      {
        Destroy( tween_color );
      }
      sprite.color = Color.black;

      tween_alpha                     = backForm.gameObject.AddComponent<TweenAlpha>();
      tween_alpha.to                  = tween_alpha.from = 0.7f;

      ManageScript.setLocalPositionXY( backForm, -0.1f, 0.1f );
      ManageScript.setLocalScaleXY( backForm, 1.2f, 1.2f );



      // floor
      subForm                         = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      subForm.name                    = string.Format( "Floor Label" );
      subForm.parent                  = mainForm;

      current_floor_label                   = subForm.gameObject.GetComponent<UILabel>();
      current_floor_label.depth             = 16;
      current_floor_label.text              = string.Format( "floor " + 0 );
      current_floor_label.fontSize          = (int)ManageScript.eFontSize.eFontSize_Inform3;
      current_floor_label.pivot             = UIWidget.Pivot.Left;
      current_floor_label.alignment         = NGUIText.Alignment.Left;

      // Y -0.089 minus 0.11 puts the title at -0.199.
      ManageScript.setLocalPositionXY( subForm, 0.184f, -0.089f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( subForm, 0.166f, 0.051f );



      // floor2
      subForm                         = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      subForm.name                    = string.Format( "Floor Label2" );
      subForm.parent                  = mainForm;

      label                   = subForm.gameObject.GetComponent<UILabel>();

      label.depth 					= 16;
      label.pivot 					= UIWidget.Pivot.Right;
      label.alignment 				= NGUIText.Alignment.Right;

      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Another_Stroy, label );

      ManageScript.setLocalPositionXY( subForm, 0.802f, -0.101f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( subForm, 0.467f, 0.029f );



      // enter button and script
      enterForm                       = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, -30.0f ), Quaternion.identity );
      enterForm.name                  = "TowerEnter";
      enterForm.parent                = mainForm;
      enterForm.localPosition         = new Vector3( 0.0f, 0.0f, -30.0f );

      // Built once. On reopen, only towerInfo and the InvokeUI target are refreshed in the else
      // branch below.
      tempScript                      = enterForm.gameObject.AddComponent<MakeTower>();
      tempScript.towerInfo            = towerInfo;

      inputInvokeUI = enterForm.gameObject.AddComponent<InvokeUI>();
      inputInvokeUI.scriptWithMethodToInvoke       = tempScript;
      inputInvokeUI.methodToInvoke                 = "OnStartBefore";


      tween_scale                           = enterForm.gameObject.AddComponent<TweenScale>();
      inputInvokeUI.nguiScaleButton         = tween_scale;

      sprite                          = enterForm.gameObject.GetComponent<UISprite>();

      sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = "button_02";
      sprite.type                     = UISprite.Type.Simple;
      sprite.depth                    = 18;
      sprite.pivot                    = UIWidget.Pivot.Center;
      // Y -0.664 - 0.11 - 0.02 gives -0.794 for the enter button.
      ManageScript.setLocalPositionXY( enterForm, 0.5f, -0.664f - fCenterCorrectPosition - 0.020f );
      // Height is corrected by the screen's aspect against the target resolution, so the button
      // keeps its shape on other aspects.
      ManageScript.setLocalScaleXY( enterForm, 0.363f, 0.077f * ManageScript.targetResolution_Height / MyScreen.height * ( MyScreen.width / ManageScript.targetResolution_Width ) );


      subForm                         = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      subForm.name                    = string.Format( "TowerEnter Label" );
      subForm.parent                  = enterForm;

      label                           = subForm.gameObject.GetComponent<UILabel>();
      label.depth                     = 19;
      label.alignment                 = NGUIText.Alignment.Center;
      label.pivot                     = UIWidget.Pivot.Center;
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tutorial_Stamina, label );

      label.pivot                     = UIWidget.Pivot.Center;
      ManageScript.setLocalPositionXY( subForm, enterForm, 0.0f, 0.0f );
      ManageScript.setLocalScaleXY( subForm, enterForm, 1f, 1f );





      // The stamina widgets exist only if the floor shown first is in the table. Later calls find
      // the right label by name, and so need it.
      if( ManageScript.MyInformation.design.m_dicDesignTower.ContainsKey( towerInfo.nFloorNumber ) == true &&
        ManageScript.MyInformation.design.m_dicDesignTower.TryGetValue( towerInfo.nFloorNumber, out designTowerInfo ) == true )
      {
        // tutorial stamina text
        subForm                       = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
        subForm.name                  = "Stamina Information Left Label";
        subForm.parent                = mainForm;
        label                         = subForm.gameObject.GetComponent<UILabel>();

        label.depth                   = 18;
        label.pivot                   = UIWidget.Pivot.Center;
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tutorial_Stamina_Small, label );
        // The stamina row sits at -0.664 - 0.11 + 0.048 = -0.726, just above the enter button. The
        // left text is at x 0.4, the icon at 0.65 and the cost at 0.75.
        ManageScript.setLocalPositionXY( subForm, 0.4f, -0.664f - fCenterCorrectPosition + 0.048f );
        ManageScript.setLocalScaleXY( subForm, 0.5f, 0.106f );


        // stamina icon
        subForm                         = (Transform)Instantiate( PrefabNGUIObject, Vector3.zero, Quaternion.identity );
        subForm.name                    = "Stamina Information Icon";
        subForm.parent                  = mainForm;
        // The icon is pulled to z -40, in front of the popup sprite and labels.
        subForm.localPosition           = new Vector3( 0.0f, 0.0f, -40.0f );

        sprite                          = subForm.gameObject.GetComponent<UISprite>();

        sprite.atlas                    = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
        sprite.spriteName               = "ap_icon";
        sprite.type                     = UISprite.Type.Simple;
        sprite.depth                    = 18;
        sprite.pivot                    = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY( subForm,0.650f, -0.664f - fCenterCorrectPosition + 0.048f );
        ManageScript.setLocalScaleXY( subForm, 0.138f, 0.138f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );



        // stamina information label
        subForm                       = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
        subForm.name                  = "Stamina Information Right Label";
        subForm.parent                = mainForm;
        label                         = subForm.gameObject.GetComponent<UILabel>();

        label.depth                   = 18;

        label.pivot                   = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY( subForm, 0.75f, -0.664f - fCenterCorrectPosition + 0.048f);
        ManageScript.setLocalScaleXY( subForm, 0.1f, 0.06f );




      }




      subForm                         = (Transform)Instantiate( PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      subForm.name                    = string.Format( "puzzle Count" );
      subForm.parent                  = mainForm;

      current_puzzle_count_label              = subForm.gameObject.GetComponent<UILabel>();
      current_puzzle_count_label.depth        = 16;
      current_puzzle_count_label.fontSize     = (int)ManageScript.eFontSize.eFontSize_Inform3;
      current_puzzle_count_label.pivot        = UIWidget.Pivot.Right;
      current_puzzle_count_label.alignment    = NGUIText.Alignment.Right;

      // Y -0.076 minus 0.11 gives -0.186, on the title's row at the right side.
      ManageScript.setLocalPositionXY( subForm, 0.8f, -0.076f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( subForm, 0.269f, 0.03f ); 
    }
    else
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Current_Stage, current_floor_label,
                                      string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Current_Stage].getString()
                                      + " " + ManageScript.MyInformation.currentStage ) );

      mainForm                        = PopUpTowerInfo;
      
      // No null checks: on reuse, the MakeTower and InvokeUI added during the build are expected
      // on the enter button.
      tempScript                      = enterForm.gameObject.GetComponent<MakeTower>();
      tempScript.towerInfo            = towerInfo;

      inputInvokeUI                   = enterForm.gameObject.GetComponent<InvokeUI>();
      inputInvokeUI.scriptWithMethodToInvoke       = tempScript;
    }





    
    if( ManageScript.MyInformation.design.m_dicDesignTower.TryGetValue( towerInfo.nFloorNumber, out designTowerInfo ) == false )
    {
        return null;
    }


    // puzzle count
    if( current_puzzle_count_label != null )
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_PuzzleSize, current_puzzle_count_label
        , string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_PuzzleSize].getString()
          , designTowerInfo.m_byPuzzleX
          , designTowerInfo.m_byPuzzleY ) );
    }
     

    // stamina information label


    var staminaInforRightTransform = ParentObject.Find( "TowerInfoPopUpMain" ).Find( "Stamina Information Right Label" );

    UILabel tempLabel = staminaInforRightTransform.gameObject.GetComponent<UILabel>();
    // The cost is shown only after the tower tutorial; before that the text shows 0, matching
    // OnStartBefore's skipped check.
    if( ManageScript.getIntToBit( ManageScript.MyInformation.isTutorial, (int)ManageScript.eTutorialAction.tutorealAction_tower ) == true )
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tower_Stamina, tempLabel
        , string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Tower_Stamina].getString()
        ,
        designTowerInfo.m_nStamina ) );
    }
    else
    {
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Tower_Stamina, tempLabel
        , string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Tower_Stamina].getString()
        ,
        0 ) );
    }

    ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Explord_Stage, current_floor_label,
                                    string.Format( string.Concat( towerInfo.nFloorNumber, "", ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Explord_Stage].getString() ) ) );

    return mainForm;
  }

  /// <summary>
  /// Binds the event prefab's quick shop. It works by name lookup and adds components only where
  /// the prefab lacks them.
  /// </summary>
  private void AddEventQuickShop( Transform mainform )
  {
    Transform labelForm;
    Transform subForm;

    UISprite sprite;

    UILabel label;

    InvokeUI inputInvokeUI = null;
    TweenColor tween_color;
    TweenScale tween_scale;



    if( item_change_label == null )
    {
      // formQuickShopParent points at the prefab's Quick Shop child, where tutorial step 4 looks
      // for InvokeUIs.
      subForm                        = mainform.Find( "Quick Shop" );
      formQuickShopParent = subForm;

      labelForm                      = mainform.Find( "Quick Shop Label" );

      item_change_label              = labelForm.gameObject.GetComponent<UILabel>();
      item_change_label.depth        = 12;
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_BasicItem, item_change_label );
      // fCenterCorrectPosition is set only by AddMainFrame, so on an instance that has built only
      // the event popup it is 0 here.
      ManageScript.setLocalPositionXY( labelForm, 0.184f, -0.788f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( labelForm, 0.316f, 0.039f );



      Vector2 [] vecPositionItemBack = new Vector2[3];
      vecPositionItemBack[1].Set( 0.3835f, -0.893f );
      vecPositionItemBack[2].Set( 0.6185f, -0.893f );

      Vector2[] vecPositionItemCount = new Vector2[3];
      vecPositionItemCount[1].Set( 0.4535f, -0.845f );
      vecPositionItemCount[2].Set( 0.6885f, -0.845f );

      Vector2[] vecPositionItemIcon = new Vector2[3];
      vecPositionItemIcon[1].Set( 0.3835f, -0.884f );
      vecPositionItemIcon[2].Set( 0.6185f, -0.884f );

      int nItemSlotIndex = 0;

      // i runs over 1 and 2 only, so the two shown slots are slot 5 (line clear) and slot 6
      // (boost). Child names use suffix 1 and 2, which must match the prefab.
      for( int i = 1; i < 3; i++ )
      {
        ++nItemSlotIndex;
        // item bg
        subForm                        = mainform.Find( "Quick Shop item bg : " + nItemSlotIndex );

        // The found child is moved directly under mainform, which keeps the later name searches on
        // mainform valid.
        subForm.parent                 = mainform;

        sprite                         = subForm.gameObject.GetComponent<UISprite>();



        tween_color = subForm.gameObject.GetComponent<TweenColor>();
        // A TweenColor is added when the prefab lacks one. Its colour is the pick state that
        // OnLineClear and OnBoost read.
        if( tween_color == null )
        {
          tween_color = subForm.gameObject.AddComponent<TweenColor>();
        }
        // Grey means "not selected". OnLineClear and OnBoost read this colour as the toggle state.
        tween_color.from = tween_color.to = Color.gray;
        tween_color.enabled = true;

        if( i == 0 )
        {
          colorItemSlot4Back = tween_color;
        }
        else if( i == 1 )
        {
          colorItemSlot5Back = tween_color;
        }
        else if( i == 2 )
        {
          colorItemSlot6Back = tween_color;
        }


        labelForm                      = subForm.Find( "Quick Shop item Label : " + nItemSlotIndex );

        label                          = labelForm.gameObject.GetComponent<UILabel>();

        if( label == null )
        {
            label                          = labelForm.gameObject.AddComponent<UILabel>();
        }

        label.depth                    = 12;

        if( i == 0 )
        {
          ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_START_ITEM_0, label );
        }
        else if( i == 1 )
        {
          ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_ITEM_1_1, label );
        }
        else if( i == 2 )
        {
          ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_ITEM_3_1, label );
        }

        // item icon

        subForm                        = mainform.Find( "Quick Shop item : " + nItemSlotIndex );

        sprite                         = subForm.gameObject.GetComponent<UISprite>();

        if( sprite == null )
        {
            sprite                         = subForm.gameObject.AddComponent<UISprite>();
        }

        sprite.atlas                   = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();

        if( i == 0 )
        {
          sprite.spriteName            = "fever_icon";
        }
        else if( i == 1 )
        {
          sprite.spriteName            = "line_break_icon";
        }
        else if( i == 2 )
        {
          sprite.spriteName            = "boost_icon";
        }

        sprite.type                    = UISprite.Type.Simple;
        sprite.depth                   = 12;
        sprite.pivot                   = UIWidget.Pivot.Center;

        if( i != 0 )
        {
          inputInvokeUI                  = subForm.gameObject.GetComponent<InvokeUI>();
          if( inputInvokeUI == null )
          {
              inputInvokeUI                  = subForm.gameObject.AddComponent<InvokeUI>();
          }
          // this is the instance that opened the popup, normally the screen instance. Its pick
          // flags are the ones OnStart sends.
          inputInvokeUI.scriptWithMethodToInvoke = this;

          tween_scale                    = subForm.gameObject.GetComponent<TweenScale>();
          if( tween_scale == null )
          {
              tween_scale                    = subForm.gameObject.AddComponent<TweenScale>();
          }
          inputInvokeUI.nguiScaleButton  = tween_scale;
        }


        if( i == 1 )
        {
          inputInvokeUI.methodToInvoke = "OnLineClear";
        }
        else if( i == 2 )
        {
          inputInvokeUI.methodToInvoke = "OnBoost";
        }

        // item count bg

        subForm                        = mainform.Find( "Quick Shop item count bg : " + nItemSlotIndex );

        if( i == 0 )
        {
          item_slot4_form = subForm;
        }
        else if( i == 1 )
        {
          item_slot5_form = subForm;
        }
        else if( i == 2 )
        {
          item_slot6_form = subForm;
        }

        sprite                         = subForm.gameObject.GetComponent<UISprite>();

        if( sprite == null )
        {
            sprite                         = subForm.gameObject.AddComponent<UISprite>();
        }

        // Counts come from MyInformation's item slots as Int16 and are shown through the
        // Item_Count format.
        Int16 nItemCount = 0;
        if( i == 0 )
        {
          nItemCount = ManageScript.MyInformation.itemSlot4;
        }
        else if( i == 1 )
        {
          nItemCount = ManageScript.MyInformation.itemSlot5;
        }
        else if( i == 2 )
        {
          nItemCount = ManageScript.MyInformation.itemSlot6;
        }

        sprite.spriteName = "resource_01";

        // item count label

        labelForm = subForm.Find( "Quick Shop item count Label : " + nItemSlotIndex );
        if( i == 0 )
        {
          item_slot4_count_form = labelForm;
        }
        else if( i == 1 )
        {
          item_slot5_count_form = labelForm;
        }
        else if( i == 2 )
        {
          item_slot6_count_form = labelForm;
        }

        label                          = labelForm.gameObject.GetComponent<UILabel>();

        if( label == null )
        {
          label                          = labelForm.gameObject.AddComponent<UILabel>();
        }

        // The shown count is what OnLineClear and OnBoost parse and change. refreshItemCount
        // resets it from MyInformation.
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Item_Count, label
                , string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Item_Count].getString(), nItemCount.ToString() ) );

      }
    }
  }

  /// <summary>
  /// Code-built quick shop for the normal popup, built once, with the same two slots and child
  /// names as the event version.
  /// </summary>
  private void AddQuickShop( Transform mainform )
  {
    Transform labelForm;
    Transform subForm;

    UISprite sprite;

    UILabel label;

    InvokeUI inputInvokeUI;
    TweenColor tween_color;
    TweenScale tween_scale;



    if( item_change_label == null )
    {
      subForm                        = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity );
      subForm.name                   = "Quick Shop";
      subForm.parent                 = mainform;

      formQuickShopParent = subForm;

      sprite                         = subForm.gameObject.GetComponent<UISprite>();
      sprite.atlas                   = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName              = "pop_main_6";
      sprite.type                    = UISprite.Type.Simple;
      sprite.depth                   = 10;
      sprite.pivot                   = UIWidget.Pivot.TopLeft;
      // The shop panel sits at y -0.753 - 0.11 = -0.863 and spans 0.766 by 0.227.
      ManageScript.setLocalPositionXY( subForm, 0.117f, -0.753f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( subForm, 0.766f, 0.227f );



      labelForm                      = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity );
      labelForm.name                 = "Quick Shop Label";
      labelForm.parent               = mainform;

      item_change_label              = labelForm.gameObject.GetComponent<UILabel>();
      item_change_label.depth        = 12;
      ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_BasicItem, item_change_label );
      item_change_label.pivot        = UIWidget.Pivot.Top;
      item_change_label.alignment    = NGUIText.Alignment.Left;
      item_change_label.pivot        = UIWidget.Pivot.Left;
      ManageScript.setLocalPositionXY( labelForm, 0.184f, -0.788f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( labelForm, 0.316f, 0.039f );



      Vector2 [] vecPositionItemBack = new Vector2[3];
      vecPositionItemBack[1].Set( 0.3835f, -0.893f );
      vecPositionItemBack[2].Set( 0.6185f, -0.893f );

      Vector2[] vecPositionItemCount = new Vector2[3];
      vecPositionItemCount[1].Set( 0.4535f, -0.845f );
      vecPositionItemCount[2].Set( 0.6885f, -0.845f );

      Vector2[] vecPositionItemIcon = new Vector2[3];
      vecPositionItemIcon[1].Set( 0.3835f, -0.884f );
      vecPositionItemIcon[2].Set( 0.6185f, -0.884f );

      int nItemSlotIndex = 0;

      for( int i = 1; i < 3; i++ )
      {
        ++nItemSlotIndex;
        // item bg
        subForm                        = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity );
        subForm.name                   = string.Format( "Quick Shop item bg : " + nItemSlotIndex );
        subForm.parent                 = mainform;

        sprite                         = subForm.gameObject.GetComponent<UISprite>();

        sprite.atlas                   = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
        sprite.spriteName              = "start_item_slot_01";

        sprite.type                    = UISprite.Type.Simple;
        sprite.depth                   = 11;
        sprite.pivot                   = UIWidget.Pivot.Center;
        // Slot 1 sits at x 0.3835 and slot 2 at 0.6185, both at y -0.893 - 0.11 = -1.003.
        ManageScript.setLocalPositionXY( subForm, vecPositionItemBack[i].x, vecPositionItemBack[i].y - fCenterCorrectPosition );
        ManageScript.setLocalScaleXY( subForm, 0.147f, 0.117f );



        tween_color = subForm.gameObject.GetComponent<TweenColor>();
        // GetComponent is used without a null check, so the sprite prefab must carry a TweenColor.
        tween_color.from = tween_color.to = Color.gray;
        tween_color.enabled = true;

        if( i == 0 )
        {
          colorItemSlot4Back = tween_color;
        }
        else if( i == 1 )
        {
          colorItemSlot5Back = tween_color;
        }
        else if( i == 2 )
        {
          colorItemSlot6Back = tween_color;
        }


        labelForm                      = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity );
        labelForm.name                 = string.Format( "Quick Shop item Label : " + nItemSlotIndex );
        labelForm.parent               = subForm;

        label                          = labelForm.gameObject.GetComponent<UILabel>();
        label.depth                    = 12;

        if( i == 0 )
        {
          ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_START_ITEM_0, label );
        }
        else if( i == 1 )
        {
          ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_ITEM_1_1, label );
        }
        else if( i == 2 )
        {
          ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_ITEM_3_1, label );
        }

        label.pivot                    = UIWidget.Pivot.Center;
        // The item name label sits under its slot, 0.39 of the slot's height down.
        ManageScript.setLocalPositionXY( labelForm, subForm, 0f, -0.39f );
        ManageScript.setLocalScaleXY( labelForm, subForm, 1f, 1f );


        // item icon
        subForm                        = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity );
        subForm.name                   = string.Format( "Quick Shop item : " + nItemSlotIndex );
        subForm.parent                 = mainform;
        // The icon is pulled to z -75, in front of the slot, so the icon's collider receives the
        // tap.
        subForm.localPosition          = new Vector3( 0.0f, 0.0f, -75f );

        sprite                         = subForm.gameObject.GetComponent<UISprite>();

        sprite.atlas                   = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();

        if( i == 0 )
        {
          sprite.spriteName            = "fever_icon";
        }
        else if( i == 1 )
        {
          sprite.spriteName            = "line_break_icon";
        }
        else if( i == 2 )
        {
          sprite.spriteName            = "boost_icon";
        }

        sprite.type                    = UISprite.Type.Simple;
        sprite.depth                   = 12;
        sprite.pivot                   = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY( subForm, vecPositionItemIcon[i].x, vecPositionItemIcon[i].y - fCenterCorrectPosition );
        ManageScript.setLocalScaleXY( subForm, 0.145f, 0.145f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );

        inputInvokeUI = null;
        // Item buttons stay inert until the tower tutorial is done, so the tutorial game cannot
        // trigger item purchases.
        if( i != 0 
          &&
          ManageScript.getIntToBit( ManageScript.MyInformation.isTutorial, (int)ManageScript.eTutorialAction.tutorealAction_tower ) == true )
        {
          inputInvokeUI                         = subForm.gameObject.AddComponent<InvokeUI>();
          inputInvokeUI.scriptWithMethodToInvoke = this;

          tween_scale                           = subForm.gameObject.AddComponent<TweenScale>();
          inputInvokeUI.nguiScaleButton         = tween_scale;
        }

        // During the tutorial no InvokeUI exists, so this check keeps the method name assignment
        // from running on null.
        if( inputInvokeUI != null )
        {
          if( i == 1 )
          {
            inputInvokeUI.methodToInvoke          =  "OnLineClear";
          }
          else if( i == 2 )
          {
            inputInvokeUI.methodToInvoke          =  "OnBoost";
          }
        }

        // item count bg
        subForm                        = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity );
        subForm.name                   = string.Format( "Quick Shop item count bg : " + nItemSlotIndex );
        subForm.parent                 = mainform;
        if( i == 0 )
        {
          item_slot4_form = subForm;
        }
        else if( i == 1 )
        {
          item_slot5_form = subForm;
        }
        else if( i == 2 )
        {
          item_slot6_form = subForm;
        }

        sprite                         = subForm.gameObject.GetComponent<UISprite>();
        sprite.atlas                   = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/", "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();

        Int16 nItemCount = 0;
        if( i == 0 )
        {
          nItemCount = ManageScript.MyInformation.itemSlot4;
        }
        else if( i == 1 )
        {
          nItemCount = ManageScript.MyInformation.itemSlot5;
        }
        else if( i == 2 )
        {
          nItemCount = ManageScript.MyInformation.itemSlot6;
        }

        sprite.spriteName = "resource_01";

        sprite.type                    = UISprite.Type.Simple;
        sprite.depth                   = 12;
        sprite.pivot                   = UIWidget.Pivot.Center;
        // Example: slot 1's count badge sits at x 0.4535 and y -0.845 - 0.11, up and right of the
        // slot at 0.3835.
        ManageScript.setLocalPositionXY( subForm, vecPositionItemCount[i].x, vecPositionItemCount[i].y - fCenterCorrectPosition );
        ManageScript.setLocalScaleXY( subForm, 0.053f, 0.053f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width );


        labelForm                      = (Transform)Instantiate( ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity );
        labelForm.name                 = string.Format( "Quick Shop item count Label : " + nItemSlotIndex );
        labelForm.parent               = subForm;
        if( i == 0 )
        {
          item_slot4_count_form = labelForm;
        }
        else if( i == 1 )
        {
          item_slot5_count_form = labelForm;
        }
        else if( i == 2 )
        {
          item_slot6_count_form = labelForm;
        }

        label                          = labelForm.gameObject.GetComponent<UILabel>();
        label.depth                    = 13;
        ManageScript.setLabelfromTable( (int)ManageScript.eLanguageTable.eLanguageTable_Item_Count, label
                , string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Item_Count].getString(), nItemCount.ToString() ) );

        label.pivot                    = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY( labelForm, subForm, 0f, 0f );
        // The count text covers 0.735 by 0.556 of the badge, centred.
        ManageScript.setLocalScaleXY( labelForm, subForm, 0.735f, 0.556f );


      }
    }
  }

  /// <summary>
  /// Binds the event prefab's quit child, named "quit", only once. It targets the screen instance
  /// so the close animation runs there.
  /// </summary>
  private void AddEventQuitButton( Transform mainform )
  {
    InvokeUI inputInvokeUI;
    TweenScale tween_scale;

    if( quit_form == null )
    {
      quit_form                     = mainform.Find( "quit" );
      inputInvokeUI                 = quit_form.gameObject.GetComponent<InvokeUI>();

      if( inputInvokeUI == null )
      {
          inputInvokeUI                 = quit_form.gameObject.AddComponent<InvokeUI>();
      }

      // Targets the screen instance, whose PopUpTowerInfo and formBackground the close animation
      // uses.
      inputInvokeUI.scriptWithMethodToInvoke       = ManageScene.m_Instance.m_MakeTower;
      inputInvokeUI.methodToInvoke                 = "OnTowerInfoQuit";

      tween_scale                   = quit_form.gameObject.GetComponent<TweenScale>();
      if( tween_scale == null )
      {
          tween_scale                   = quit_form.gameObject.AddComponent<TweenScale>();
      }

      inputInvokeUI.nguiScaleButton = tween_scale;
    }
  }

  /// <summary>
  /// Builds the quit button for the code-built popup, once, at the popup's top right.
  /// </summary>
  private void AddQuitButton   ( Transform mainform )
  {
    UISprite sprite;
    InvokeUI inputInvokeUI;
    TweenScale tween_scale;

    if( quit_form == null )
    {
      quit_form                       = (Transform)Instantiate( PrefabNGUIObject, new Vector3( 0.0f, 0.0f, -30.0f ), Quaternion.identity );
      quit_form.name                  = string.Format( "quit button" );
      quit_form.parent                = mainform;
      quit_form.localPosition         = new Vector3( 0.0f, 0.0f, -30.0f );

      sprite                          = quit_form.gameObject.GetComponent<UISprite>();

      sprite.atlas = ( AssetBundleManager.Instance.GetAssetBundle( "game_renewal_01/" , "Prefab_UI_01_Image" ) as GameObject ).GetComponent<UIAtlas>();
      sprite.spriteName               = "CLOSE_BUTTON_01";
      sprite.type                     = UISprite.Type.Simple;
      sprite.depth                    = 16;
      sprite.pivot                    = UIWidget.Pivot.Center;
      // The button sits at x 0.861 and y -0.048 - 0.11 = -0.158, the top-right corner of the
      // popup.
      ManageScript.setLocalPositionXY( quit_form, 0.861f, -0.048f - fCenterCorrectPosition );
      ManageScript.setLocalScaleXY( quit_form, 0.1f, 0.1f / ManageScript.targetResolution_Height * ManageScript.targetResolution_Width);
      

      inputInvokeUI                 = quit_form.gameObject.AddComponent<InvokeUI>();
      inputInvokeUI.scriptWithMethodToInvoke       = ManageScene.m_Instance.m_MakeTower;
      inputInvokeUI.methodToInvoke                 = "OnTowerInfoQuit";
      tween_scale                   = quit_form.gameObject.AddComponent<TweenScale>();
      inputInvokeUI.nguiScaleButton = tween_scale;
    }
  }

  /// <summary>
  /// Plays the close animation. The popup stays active until endScale, so it must not be reopened
  /// by reference before then.
  /// </summary>
  private void OnTowerInfoQuit()
  {
    MyDebug.Log( "OnTowerInfoQuit" );

    TweenScale tempTweenScale = null;
    TweenAlpha tempTweenAlpha = null;

    // The tween left by the open is reused when present. ResetToBeginning followed by enabling
    // replays it from the new from value.
    tempTweenAlpha = PopUpTowerInfo.gameObject.GetComponent<TweenAlpha>();
    if( tempTweenAlpha == null )
    {
      tempTweenAlpha = PopUpTowerInfo.gameObject.AddComponent<TweenAlpha>();
    }

    // Runs the open values in reverse, from open alpha to close alpha, with no delay.
    tempTweenAlpha.from              = ManageScript.PopUpOpenAlpha;
    tempTweenAlpha.to                = ManageScript.PopUpCloseAlpha;
    tempTweenAlpha.duration          = ManageScript.PopUpCloseAlphaDuration;
    tempTweenAlpha.animationCurve    = ManageScript.PopUpCloseAlphaCurve;
    tempTweenAlpha.style             = UITweener.Style.Once;
    tempTweenAlpha.delay             = 0.0f;

    tempTweenAlpha.ResetToBeginning();
    tempTweenAlpha.enabled           = true;


    // The backdrop fade is guarded, because formBackground is assigned only on the instance that
    // built the popup.
    if( formBackground != null )
    {
      tempTweenAlpha               = formBackground.gameObject.GetComponent<TweenAlpha>();
      if( tempTweenAlpha == null )
      {
        tempTweenAlpha               = formBackground.gameObject.AddComponent<TweenAlpha>();
      }
      tempTweenAlpha.from          = ManageScript.PopUpOpenBackAlpha;
      tempTweenAlpha.to            = ManageScript.PopUpCloseBackAlpha;
      tempTweenAlpha.duration      = ManageScript.PopUpCloseBackAlphaDuration;
      tempTweenAlpha.animationCurve= ManageScript.PopUpCloseBackAlphaCurve;
      tempTweenAlpha.style         = UITweener.Style.Once;
      tempTweenAlpha.delay         = 0.0f;

      tempTweenAlpha.ResetToBeginning();
      tempTweenAlpha.enabled       = true;
    }



    tempTweenScale = PopUpTowerInfo.gameObject.GetComponent<TweenScale>();
    if( tempTweenScale == null )
    {
      tempTweenScale = PopUpTowerInfo.gameObject.AddComponent<TweenScale>();
    }
    tempTweenScale.from              = ManageScript.PopUpOpenScale;
    tempTweenScale.to                = ManageScript.PopUpCloseScale;
    tempTweenScale.duration          = ManageScript.PopUpCloseScaleDuration;
    tempTweenScale.animationCurve    = ManageScript.PopUpCloseScaleCurve;
    tempTweenScale.style             = UITweener.Style.Once;
    tempTweenScale.delay             = 0.0f;

    tempTweenScale.ResetToBeginning();
    tempTweenScale.enabled           = true;
    // Deactivation happens on the scale tween's finish so the fade is visible.
    tempTweenScale.SetOnFinished( new EventDelegate.Callback( endScale ) );
  }
  /// <summary>
  /// Runs when the close scale tween finishes. Deactivating the popup here hides it only after the
  /// shrink has played.
  /// </summary>
  private void endScale()
  {
    if( MakeStage.instance != null )
    {
      // Clears MakeStage's isPrevPopUpOpen flag when a MakeStage instance exists.
      MakeStage.instance.isPrevPopUpOpen = false;
    }
    PopUpTowerInfo.gameObject.SetActive( false );
    formBackground.gameObject.SetActive( false );

  }

  private void OnGoWorldMap()
  {
    ManageScript.ChangeScene( "worldMap" );
  }

  private void OnViewRank()
  {
    MyDebug.Log("OnViewRank");
    ManageScript.instance.PopUpTowerRank( true, MakePopUpTowerRank.ePopUpType.tower_rank );
  }

  /// <summary>
  /// Opens the next floor to play, lastFloor + 1, capped at the last floor. With 50 floors and
  /// lastFloor 50, it opens floor 50. The normal tower asks the server for the floor owner first,
  /// and the reply opens the popup.
  /// </summary>
  private void OnQuickStart()
  {
    MyDebug.Log( "OnQuickStart()" );
    if( (int)ManageScript.MyInformation.currentTowerType == (int)towerType.tower_normal )
    {
      // Example: lastFloor 12 in a 50-floor tower asks for floor 13.
      var tJumpFloor = ManageScript.MyInformation.lastFloor + 1;
      tJumpFloor = Mathf.Min( ManageScript.MyInformation.design.m_dicDesignTower.Count, tJumpFloor );

      // STANDALONE_FLAG "1" sends the owner query through the main connection instead of the
      // ranking one.
      if(ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
      {
        networkMain.Instance.net.SendRankTowerOwnerInfoGet(tJumpFloor);
      }
      else
      {
        networkMain.Instance.rank_net.SendRankTowerOwnerInfoGet(tJumpFloor);
      }

    }
    else
    {
      // Event floors have no record holder lookup: nUserId 0 is set and the popup opens at once.
      cTowerInfo towerOwnerInfo = new cTowerInfo();
      towerOwnerInfo.nUserId = 0;


      var tJumpFloor = ManageScript.MyInformation.lastFloor + 1;

      if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
      {
        // Example: a 30-floor daily tower with lastFloor 30 gives 31, capped to 30.
        tJumpFloor = Mathf.Min( ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getTowerMaxFloor(), tJumpFloor );
      }
      else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
      {
        tJumpFloor = Mathf.Min( ManageScript.MyInformation._eventManager.getPeriodTower().getTowerMaxFloor(), tJumpFloor );
      }
      else
      {
        tJumpFloor = Mathf.Min( ManageScript.MyInformation.design.m_dicDesignTower.Count, tJumpFloor );
      }

      towerOwnerInfo.nFloorNumber = tJumpFloor;
      // The popup is always opened on the screen instance, whichever instance received the tap.
      ManageScene.m_Instance.m_MakeTower.MakeEventTowerInfo( ManageScript.MyInformation.currentTowerType, towerOwnerInfo );
    }
  }

  /// <summary>
  /// Left button: normal goes to daily, daily to normal, period to daily. The scene reloads so Make
  /// rebuilds everything for the new type.
  /// </summary>
  private void OnQuickLeft()
  {
    MyDebug.Log( "OnQuickLeft()" );

    towerType nTowerType = towerType.tower_normal;
    if( ManageScript.MyInformation.currentTowerType == towerType.tower_normal )
    {
      nTowerType = towerType.tower_daily;
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
    {
      nTowerType = towerType.tower_normal;
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
    {
      nTowerType = towerType.tower_daily;
    }

    // Written to MyInformation before ChangeScene, so the rebuilt lobby's MakeFloor, SetFloorData
    // and towerInfo read the new type.
    ManageScript.MyInformation.currentTowerType = nTowerType;

    ManageScript.ChangeScene( "tower" );
  }

  /// <summary>
  /// Right button: normal and daily go to period, period to normal.
  /// </summary>
  private void OnQuickRight()
  {
    MyDebug.Log( "OnQuickRight()" );

    towerType nTowerType = towerType.tower_normal;
    if( ManageScript.MyInformation.currentTowerType == towerType.tower_normal )
    {
      nTowerType = towerType.tower_period;
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
    {
      nTowerType = towerType.tower_period;
    }
    else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
    {
      nTowerType = towerType.tower_normal;
    }

    ManageScript.MyInformation.currentTowerType = nTowerType;

    ManageScript.ChangeScene( "tower" );
  }

  /// <summary>
  /// Like OnQuickStart, but event towers reopen currentFloor instead of the next floor.
  /// </summary>
  private void OnQuickCuurentFloorStart()
  {
    MyDebug.Log( "OnQuickCuurentFloorStart()" );

    if( (int)ManageScript.MyInformation.currentTowerType == (int)towerType.tower_normal )
    {
      var tJumpFloor = ManageScript.MyInformation.lastFloor + 1;
      tJumpFloor = Mathf.Min( ManageScript.MyInformation.design.m_dicDesignTower.Count, tJumpFloor );

      if(ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
      {
        networkMain.Instance.net.SendRankTowerOwnerInfoGet(tJumpFloor);
      }
      else
      {
        networkMain.Instance.rank_net.SendRankTowerOwnerInfoGet(tJumpFloor);
      }
    }
    else
    {
      cTowerInfo towerOwnerInfo = new cTowerInfo();
      towerOwnerInfo.nUserId = 0;


      // Example: currentFloor 8 in a 30-floor period tower reopens floor 8; currentFloor 40 is
      // capped to 30.
      var tJumpFloor = ManageScript.MyInformation.currentFloor;

      if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
      {
        tJumpFloor = Mathf.Min( ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getTowerMaxFloor(), tJumpFloor );
      }
      else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
      {
        tJumpFloor = Mathf.Min( ManageScript.MyInformation._eventManager.getPeriodTower().getTowerMaxFloor(), tJumpFloor );
      }
      else
      {
        tJumpFloor = Mathf.Min( ManageScript.MyInformation.design.m_dicDesignTower.Count, tJumpFloor );
      }

      towerOwnerInfo.nFloorNumber = tJumpFloor;
      ManageScene.m_Instance.m_MakeTower.MakeEventTowerInfo( ManageScript.MyInformation.currentTowerType, towerOwnerInfo );
    }


  }

  /// <summary>
  /// Runs when the not-enough-funds popup from OnOKBuyItemTry is confirmed.
  /// </summary>
  private void OnMedalShop()
  {
    var obj = PopupManager.Instance.Show( PopupManager.POPUPTYPE.Shop );
    var script = obj.AddComponent<PopupShop>();
    script.InitPopup( PopupShop.eShopType.shop_medal );

    MyDebug.Log( "OnMedalShop()" );
  }

  private void OnApShop()
  {
    var obj = PopupManager.Instance.Show( PopupManager.POPUPTYPE.Shop );
    var script = obj.AddComponent<PopupShop>();
    script.InitPopup( PopupShop.eShopType.shop_ap );

    MyDebug.Log( "OnApShop()" );
  }

  /// <summary>
  /// Runs on a floor row's own MakeTower. Floors below 1 or missing from the design tower table are
  /// ignored, for event towers too.
  /// </summary>
  private void OnTowerInvoke()
  {
    MakeTower tempScript = null;

    // Runs on the row's own instance, so this returns the instance that SetFloorData attached,
    // holding the row's floor.
    tempScript = gameObject.GetComponent<MakeTower>();

    // Floor numbers below 1 are ignored.
    if( tempScript.towerInfo.nFloorNumber < 1 )
    {
      return;
    }

    if( ManageScript.MyInformation.design.m_dicDesignTower.ContainsKey( tempScript.towerInfo.nFloorNumber ) == false )
    {
      return;
    }

    MyDebug.Log( "OnTowerInvoke() - " + tempScript.towerInfo.nFloorNumber + ", " + ManageScript.MyInformation.lastFloor );

    if( (int)ManageScript.MyInformation.currentTowerType == (int)towerType.tower_normal )
    {
      // The normal tower sends the owner query for the tapped floor. The Min cap matters only if
      // the row's floor exceeds the table count.
      var nJumpFloor = tempScript.towerInfo.nFloorNumber;

      nJumpFloor = Mathf.Min( ManageScript.MyInformation.design.m_dicDesignTower.Count, nJumpFloor );

      if(ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
      {
        networkMain.Instance.net.SendRankTowerOwnerInfoGet(nJumpFloor);
      }
      else
      {
        networkMain.Instance.rank_net.SendRankTowerOwnerInfoGet(nJumpFloor);
      }

    }
    else
    {
      cTowerInfo towerOwnerInfo = new cTowerInfo();
      towerOwnerInfo.nUserId = 0;


      var tJumpFloor = tempScript.towerInfo.nFloorNumber;

      if( ManageScript.MyInformation.currentTowerType == towerType.tower_daily )
      {
        tJumpFloor = Mathf.Min( ManageScript.MyInformation._eventManager._eventDailyTowerInfo.getTowerMaxFloor(), tJumpFloor );
      }
      else if( ManageScript.MyInformation.currentTowerType == towerType.tower_period )
      {
        tJumpFloor = Mathf.Min( ManageScript.MyInformation._eventManager.getPeriodTower().getTowerMaxFloor(), tJumpFloor );
      }
      else
      {
        tJumpFloor = Mathf.Min( ManageScript.MyInformation.design.m_dicDesignTower.Count, tJumpFloor );
      }

      // Event rows open the popup for the tapped floor, capped at the event tower's max floor,
      // with no record holder.
      towerOwnerInfo.nFloorNumber = tJumpFloor;
      ManageScene.m_Instance.m_MakeTower.MakeEventTowerInfo( ManageScript.MyInformation.currentTowerType, towerOwnerInfo );
    }
  }


  /// <summary>
  /// Buys selectedItem. Cash or gold below its cost instead opens a popup leading to the medal
  /// shop; other sell types are ignored. m_nIdx must be positive to send.
  /// </summary>
  private void OnOKBuyItemTry()
  {
    MyDebug.Log( "OnOkBuyItemTry()" );

    bool isCash = false;
    // Cash items compare against cash and gold items against money. Any other sell type returns
    // before anything is sent.
    switch( (ManageScript.eSellType)selectedItem.m_bySellType )
    {
      case ManageScript.eSellType.sell_type_cash:
        if( ManageScript.MyInformation.cash < selectedItem.m_nCost )
        {
          isCash = true;
        }
        break;
      case ManageScript.eSellType.sell_type_gold:
        if( ManageScript.MyInformation.money < selectedItem.m_nCost )
        {
          isCash = true;
        }
        break;
      default:
        return;
    }

    if( isCash == true && ManageScript.instance.TopPopUpObject == null )
    {
      ManageScript.instance.TopPopUpObject = new GameObject( "TopPopUp" );

      TopPopUpBuyItem script      = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
      script.popupType             = MakeTopPopUp.ePopUpType.popup_ok;
      script.scriptToInvoke        = this;
      script.OKmethodToInvoke      = "OnMedalShop";
      script.step                  = TopPopUpBuyItem.stepType.step2_require_cash_gold;
      script.itemShop              = selectedItem;
      script.showTopPopUp();
      return;
    }

    if( selectedItem.m_nIdx > 0 )
    {
      // SendBuyItem receives the item's index. An index of 0 or below sends nothing.
      networkMain.Instance.net.SendBuyItem( selectedItem.m_nIdx );
    }
  }

  /// <summary>
  /// The selection state sent with SendTowerStart. OnStart reads it from the screen instance.
  /// </summary>
  bool isUseItemSlot4 = false;
  bool isUseItemSlot5 = false;
  bool isUseItemSlot6 = false;

  /// <summary>
  /// Static and shared: the last slot tapped, line clear or boost, decides what OnOKBuyItemTry
  /// buys.
  /// </summary>
  static designData.stDesignShop selectedItem = new designData.stDesignShop();

  public void OnFever()
  {
  }

  /// <summary>
  /// Toggles line clear for the next game. Grey with count below 1 offers a purchase; otherwise,
  /// selecting takes one from the shown count and deselecting returns it. For example, 3 becomes 2
  /// on select and 3 again on deselect. The label must hold a plain integer for int.Parse.
  /// </summary>
  public void OnLineClear()
  {
    // Each guard returns quietly, so a tap before the quick shop exists does nothing.
    if( colorItemSlot5Back == null )
    {
      return;
    }

    if( item_slot5_count_form == null )
    {
      return;
    }

    UILabel itemLabel = item_slot5_count_form.gameObject.GetComponent<UILabel>();
    if( itemLabel == null )
    {
      return;
    }

    // Id 1 of the pre-game shop items backs this slot; boost uses 4.
    selectedItem = designData.getShopItem( designData.stDesignShop.eShopType.before_ingame, 1 );

    // Example: grey with count 0 opens the purchase prompt; grey with 1 picks the item and shows
    // 0; tapping again from white unpicks it and shows 1.
    if( colorItemSlot5Back.from == Color.gray && int.Parse( itemLabel.text ) < 1 )
    {
      if( ManageScript.instance.TopPopUpObject == null )
      {
        ManageScript.instance.TopPopUpObject = new GameObject( "TopPopUp" );

        TopPopUpBuyItem script = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
        script.popupType = MakeTopPopUp.ePopUpType.popup_ok;
        script.scriptToInvoke = this;
        script.OKmethodToInvoke = "OnOKBuyItemTry";
        script.step = TopPopUpBuyItem.stepType.step1_try;
        script.itemShop = selectedItem;
        script.showTopPopUp();
      }
    }
    else
    {
      if( colorItemSlot5Back.from == Color.white )
      {
        // Unpicking turns the slot grey again and returns the item to the shown count.
        isUseItemSlot5 = false;
        colorItemSlot5Back.from = colorItemSlot5Back.to = Color.gray;
        colorItemSlot5Back.enabled = true;


        int nItemCount = int.Parse( itemLabel.text );
        nItemCount++;
        itemLabel.text = nItemCount.ToString();
      }
      else
      {
        // Picking turns the slot white, sets the flag OnStart sends and takes one from the shown
        // count.
        isUseItemSlot5 = true;
        colorItemSlot5Back.from = colorItemSlot5Back.to = Color.white;
        colorItemSlot5Back.enabled = true;

        int nItemCount = int.Parse( itemLabel.text );
        nItemCount--;
        itemLabel.text = nItemCount.ToString();
      }
    }

  }

  /// <summary>
  /// Same toggle as OnLineClear, for boost (slot 6).
  /// </summary>
  public void OnBoost()
  {
    if( colorItemSlot6Back == null )
    {
      return;
    }

    if( item_slot6_count_form == null )
    {
      return;
    }

    UILabel itemLabel = item_slot6_count_form.gameObject.GetComponent<UILabel>();
    if( itemLabel == null )
    {
      return;
    }

    selectedItem = designData.getShopItem( designData.stDesignShop.eShopType.before_ingame, 4 );

    // The same trace as OnLineClear: grey with count 0 prompts a purchase, and otherwise each tap
    // flips between picked and unpicked.
    if( colorItemSlot6Back.from == Color.gray && int.Parse( itemLabel.text ) < 1 )
    {    
      if( ManageScript.instance.TopPopUpObject == null )
      {
        ManageScript.instance.TopPopUpObject = new GameObject( "TopPopUp" );

        TopPopUpBuyItem script      = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
        script.popupType             = MakeTopPopUp.ePopUpType.popup_ok;
        script.scriptToInvoke        = this;
        script.OKmethodToInvoke      = "OnOKBuyItemTry";
        script.step                  = TopPopUpBuyItem.stepType.step1_try;
        script.itemShop              = selectedItem;
        script.showTopPopUp();
      }
    }
    else
    {
      if( colorItemSlot6Back.from == Color.white )
      {
        isUseItemSlot6 = false;
        colorItemSlot6Back.from = colorItemSlot6Back.to = Color.gray;
        colorItemSlot6Back.enabled = true;

        int nItemCount = int.Parse( itemLabel.text );
        nItemCount++;
        itemLabel.text = nItemCount.ToString();
      }
      else
      {
        isUseItemSlot6 = true;
        colorItemSlot6Back.from = colorItemSlot6Back.to = Color.white;
        colorItemSlot6Back.enabled = true;

        int nItemCount = int.Parse( itemLabel.text );
        nItemCount--;
        itemLabel.text = nItemCount.ToString();
      }
    }
  }

  /// <summary>
  /// Resets the shown counts from the stored counts. This drops any pending selection's minus one,
  /// but the grey/white state is left as it is.
  /// </summary>
  public void refreshItemCount()
  {
    if( ( item_slot4_form == null ) || ( item_slot5_form == null ) || ( item_slot6_form == null ) )
    {
      MyDebug.Log( "item_slot_count_form is null" );
    }

    UILabel label = null;
    Int16 nItemCount = 0;

    // Only slots 5 and 6 are refreshed, the two slots the quick shop shows.
    nItemCount = ManageScript.MyInformation.itemSlot5;
    label      = item_slot5_count_form.gameObject.GetComponent<UILabel>();
    if( label != null )
    {
      label.text = nItemCount.ToString();
    }

    nItemCount = ManageScript.MyInformation.itemSlot6;
    label      = item_slot6_count_form.gameObject.GetComponent<UILabel>();
    if( label != null )
    {
      label.text = nItemCount.ToString();
    }
  }

  /// <summary>
  /// Writes the Congratulation_StageClear format with the number of floors in m_listMyFloor.
  /// </summary>
  public void refreshFloorCount()
  {
    if( my_floor_count_label != null)
    {
      // Example: three floors in m_listMyFloor give the format with 3 as argument 0.
      my_floor_count_label.text = string.Format( ManageScript.MyInformation.design.m_dicDesignLanguage[(int)ManageScript.eLanguageTable.eLanguageTable_Congratulation_StageClear].getString()
          , ManageScript.MyInformation.m_listMyFloor.Count );
    }
  }

  /// <summary>
  /// Refreshes both ranking lists when the ranking screen exists, then the cleared-floor count.
  /// </summary>
  public void resetRank()
  {
    // Both ranking lists are refreshed only while scriptMakeTowerRank exists. The floor count
    // refresh runs either way.
    if( ManageScript.instance.scriptMakeTowerRank != null )
    {
      ManageScript.instance.scriptMakeTowerRank.refreshListRank1();
    }

    if( ManageScript.instance.scriptMakeTowerRank != null )
    {
      ManageScript.instance.scriptMakeTowerRank.refreshListRank2();
    }

    refreshFloorCount();

  }
}
