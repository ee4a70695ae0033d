// The host's part of the game: what the Unity player and the scene files did. It builds each scene's own
// objects when the scene loads (cameras, "UI Root", "FixedRoot/Root", the ManageScene object with its prefab
// fields), gives the placeholder prefabs the parts the game's code reads, runs frames, and interprets the
// typed commands (show, tap, type, touch, drag, release, key, wait, scene, quit). The tests boot through here too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Host
{
    public static TextWriter Out = Console.Out;

    // Real time given to each frame, so the loopback server's answers arrive while frames run.
    public static int FrameSleepMs = 2;

    static bool s_ServerStarted;
    static Vector2 s_Pointer = new Vector2(360f, 640f);

    // ---------------------------------------------------------------- boot

    // dataDir: the player's saved preferences (PlayerPrefs); resourcesDir: the game's data folder
    // (default: the one copied beside the program from Resources).
    public static void Boot(bool startServer, string dataDir, bool log = false, string resourcesDir = null)
    {
        UnityPlayer.Reset();
        UnityPlayer.LogEnabled = log;
        if (resourcesDir != null) UnityPlayer.ResourcesPath = Path.GetFullPath(resourcesDir);
        else if (Directory.Exists(Path.Combine(AppContext.BaseDirectory, "Resources")))
            UnityPlayer.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        if (dataDir != null) UnityPlayer.PersistentDataPath = Path.GetFullPath(dataDir);
        UnityPlayer.SceneBuilder = BuildScene;
        UnityPlayer.AssetBuilder = BuildAsset;
        if (startServer && !s_ServerStarted)
        {
            GameServer.Server.Start();
            s_ServerStarted = true;
        }
        UnityPlayer.LoadFirstScene("empty");
        Frames(1);
    }

    public static void Shutdown()
    {
        PlayerPrefs.Save();
        if (s_ServerStarted) GameServer.Server.Stop();
        s_ServerStarted = false;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !UnityPlayer.QuitRequested; i++)
        {
            UnityPlayer.RunFrame();
            if (FrameSleepMs > 0) Thread.Sleep(FrameSleepMs);
        }
    }

    static int FramesFor(float seconds) { return Math.Max(1, (int)Math.Ceiling(seconds * 30f - 1e-3)); }

    // ---------------------------------------------------------------- scenes

    // What every scene file of the game holds: the NGUI root with its camera (tag "UICamera"), the
    // fixed root the scene scripts add their prefabs under, and the main camera. Both cameras are
    // orthographic over the 720x1280 screen in pixel units with the screen centre at the origin, so
    // ScreenToWorldPoint gives the positions the game's own layout code uses (ManageScript.setLocalPositionXY,
    // PopupManager, MakePuzzle). They sit in front of everything (z -1000) and look along +z, as the
    // game's raycast input (ManageInput, ManageInputWorldMap, ManageInputPuzzle) expects.
    static void BuildScene(string scene)
    {
        GameObject uiRoot = new GameObject("UI Root");
        UIRoot root = uiRoot.AddComponent<UIRoot>();
        root.scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
        root.manualHeight = root.minimumHeight = root.maximumHeight = 1280;
        uiRoot.AddComponent<UIPanel>();
        GameObject uiCam = SceneChild(uiRoot, "Camera");
        uiCam.tag = "UICamera";
        SetupCamera(uiCam.AddComponent<Camera>());
        uiCam.AddComponent<UICamera>();
        GameObject fixedRoot = SceneChild(uiRoot, "FixedRoot");
        GameObject main = SceneChild(fixedRoot, "Root");

        GameObject mainCam = new GameObject("Main Camera");
        mainCam.tag = "MainCamera";
        SetupCamera(mainCam.AddComponent<Camera>());

        string[] parts;
        if (SceneParts.TryGetValue(scene, out parts)) Build(main, parts, false);

        if (scene == "loading")
        {
            new GameObject("Loading").AddComponent<MakeLoading>();
            return;
        }

        // The ManageScene object, its inspector fields set before it wakes (as a scene file does).
        GameObject manager = new GameObject("ManageScene");
        manager.SetActive(false);
        ManageScene ms = manager.AddComponent<ManageScene>();
        foreach (FieldInfo f in typeof(ManageScene).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(Transform) && f.Name.StartsWith("m_Prefab"))
                f.SetValue(ms, ScenePrefab(f.Name).transform);
            else if (f.FieldType == typeof(Material))
                f.SetValue(ms, new Material(Shader.Find("Unlit/Transparent Colored")) { name = f.Name.Substring(2) });
        }
        manager.SetActive(true);
    }

    static void SetupCamera(Camera cam)
    {
        cam.orthographic = true;
        cam.orthographicSize = 640f;
        cam.nearClipPlane = -10f;
        cam.farClipPlane = 2000f;
        cam.transform.localPosition = new Vector3(0f, 0f, -1000f);
    }

    static GameObject SceneChild(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    // Objects each scene file holds under FixedRoot/Root beyond the common ones.
    static readonly Dictionary<string, string[]> SceneParts = new Dictionary<string, string[]>
    {
        // MakeOpenning: the patch state display (shown after the logo) and the logo.
        ["openning"] = new[] { "Patch: off", "Patch/PatchState: UILabel", "Patch/PatchGauge: UISlider", "Patch/PatchSize: UILabel", "Logo: UISprite Animation" },
    };

    // The blank prefabs of ManageScene's inspector fields, with the components the code fetches
    // from their copies (MakeGame.ControlBar: sprite, anchor, stretch, colour tween, collider). The effect
    // prefabs (m_PrefabSFX_*) carry their animator and, below it, an anchored and stretched sprite.
    static GameObject ScenePrefab(string field)
    {
        string[] parts;
        if (!FieldPrefabs.TryGetValue(field, out parts))
            parts = field.StartsWith("m_PrefabSFX_") ? new[] { ".: Animator", "Sprite: sprite UIAnchor UIStretch" } : new string[0];
        GameObject go = UnityPlayer.MakePrefab(field.Substring(8));
        Build(go, parts, true);
        return go;
    }

    static readonly Dictionary<string, string[]> FieldPrefabs = new Dictionary<string, string[]>
    {
        ["m_PrefabPlane"] = new[] { ".: sprite BoxCollider" },
        ["m_PrefabNGUISprite"] = new[] { ".: sprite UIAnchor UIStretch TweenColor TweenRotation BoxCollider" },
        // The sprite-only copies take the game's raycast taps where the code puts an InvokeUI on them (the
        // day-event OK, the collection's buttons, the rank-reward quit): the prefab carries a collider.
        ["m_PrefabNGUISpriteOnly"] = new[] { ".: sprite BoxCollider" },
        ["m_PrefabNGUILabel"] = new[] { ".: UILabel UIAnchor UIStretch" },
        ["m_PrefabNGUILabelOnly"] = new[] { ".: UILabel" },
        ["m_PrefabNGUIProgressBar"] = new[] { ".: sprite UISlider UIAnchor UIStretch" },
        ["m_PrefabNGUIScrollBar"] = new[] { ".: UIScrollBar", "Background: sprite", "Foreground: sprite" },
        ["m_PrefabFont"] = new[] { ".: UILabel" },
        ["m_PrefabFont_Stage"] = new[] { ".: UILabel" },
        ["m_PrefabFont_Combo"] = new[] { ".: UILabel" },
        ["m_PrefabFont_Level"] = new[] { ".: UILabel" },
        ["m_PrefabFont_StageNow"] = new[] { ".: UILabel" },
        ["m_PrefabFont_StageClear"] = new[] { ".: UILabel" },
        ["m_PrefabFont_StageNonClear"] = new[] { ".: UILabel" },
        ["m_PrefabCharacter_i_Image"] = new[] { ".: sprite TweenColor" },   // the reward popup greys its icons through their tween
        ["m_PrefabCharacter_c_Image"] = new[] { ".: sprite" },
        ["m_PrefabMonster_m_Image"] = new[] { ".: sprite" },
        ["m_PrefabCharacter_c_white_Image"] = new[] { ".: sprite" },
        ["m_PrefabSFX_Door"] = new[] { ".: sprite Animator" },
        // The player's battle portrait: the skill effects find its sprite by the name "My Character" (MakeGame.BuyPopup).
        ["m_PrefabSFX_OwnCharacter"] = new[] { ".: Animator", "My Character: sprite UIAnchor UIStretch" },
        // The single-play monster and the PvP opponent: the skill effects find its sprite by the name "Other Character" (MakeGame.BuyPopup).
        ["m_PrefabSFX_Monster"] = new[] { ".: Animator", "Other Character: sprite UIAnchor UIStretch" },
        ["m_PrefabSFX_OtherCharacter"] = new[] { ".: Animator", "Other Character: sprite UIAnchor UIStretch" },
        ["m_PrefabSFX_Heal"] = new[] { ".: sprite Animator" },
        ["m_PrefabSFX_PuzzleClear"] = new[] { ".: sprite Animator UIStretch", "Sprite: sprite" },
        ["m_PrefabSFX_PuzzleClear2"] = new[] { ".: sprite Animator UIStretch", "Sprite: sprite" },
        // The reward star: its controller leaves the idle "del" state for the star count's animation, whose end
        // removes the effect and its touch blocker (ManageSFXRewardStar).
        ["m_PrefabSFX_RewardStar"] = new[] { ".: Animator UIAnchor states=ani_reward_fx_1>star1,ani_reward_fx_2>star2,ani_reward_fx_3>star3,ani_reward_fx_4>star4,ani_reward_fx_5>star5",
            "Sprite: sprite UIAnchor UIStretch", "Label: UILabel" },
    };

    // ---------------------------------------------------------------- placeholder assets

    // Called once for each placeholder asset the game loads: prefabs get the children and components
    // the code reads from them; atlases get their UIAtlas.
    static void BuildAsset(string path, UnityEngine.Object asset)
    {
        GameObject go = asset as GameObject;
        if (go == null) return;
        string key = path.ToLowerInvariant();
        string[] parts;
        if (AssetParts.TryGetValue(key, out parts)) Build(go, parts, true);
        else if (IsAtlas(key)) Configure(go, "UIAtlas", true);
    }

    static bool IsAtlas(string path)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        return name.EndsWith("_image") || path.StartsWith("game_bg/") || path.StartsWith("imagestage/") || path.StartsWith("etc/prefab_etc_")
            || path.StartsWith("characterlist_renewal/prefab_character") || path.StartsWith("monster_renewal_01/prefab_monster")
            || path.StartsWith("imagecollection/prefab_collection") || path == "multiplay/prefab_multiplay_01";
    }

    // Prefab path (bundle folder + asset name, lower case) -> its parts. Each part is
    // "child/path: components and flags"; "." is the prefab itself. Shorthands: sprite = UISprite,
    // btn = a sprite with a collider and a UIButton, toggle = the same with a UIToggle before the button,
    // input = a UILabel with a UIInput showing it, off = inactive, lang=N = a LanguageApply with id N,
    // sprite=NAME = a sprite showing NAME, text=T = a label showing T (its default text in the prefab),
    // vertical = a UIGrid laid out in a column (on a scroll view: one that scrolls up and down), states=BOOL>STATE,... = an Animator whose controller goes to
    // STATE when BOOL is set true, pos=X,Y[,Z] = its place in its parent (pixels; else the parent's centre), screen = a
    // collider over the whole screen, cell=W = a grid's cell width, group=N = a toggle of the set N (one on at a time).
    static readonly Dictionary<string, string[]> AssetParts = new Dictionary<string, string[]>
    {
        // MakeTitle: the title buttons, wired by setEventButton.
        ["title/prefab_titlescene"] = new[] { "Login: btn", "Policy: btn", "Transfer: btn" },

        // MsgBox: the message label (its LanguageApply on the text-only line "{0}" until Show sets the message's id) and
        // the buttons under "Background".
        ["popup/prefab_msgbox_1"] = new[] { "Msg: UILabel lang=6003", "Background: sprite", "Background/Yes: btn", "Background/Yes/Label: UILabel lang=6001" },
        ["popup/prefab_msgbox_2"] = new[] { "Msg: UILabel lang=6003", "Background: sprite", "Background/Yes: btn", "Background/Yes/Label: UILabel lang=6139", "Background/No: btn", "Background/No/Label: UILabel lang=6140" },

        // PopupManager popups.
        ["popup/prefab_popup_policy"] = new[] { "Close: btn", "Scroll: UIScrollView vertical", "Scroll/Desc: UILabel", "Policy", "Policy/Agree: btn", "Policy/Cancel: btn", "Policy/PrivateInfo: btn", "PolicyCancel: off", "PolicyCancel/PolicyClose: btn", "Customer: btn off" },
        ["popup/prefab_popup_datatransfer"] = new[] { "close: btn", "dataSet: btn", "dataTransfer: btn" },
        ["popup/prefab_popup_datatransferinput"] = new[] { "close: btn", "ok: btn", "label: UILabel", "desc1: UILabel", "desc2: UILabel", "id: sprite", "id/label: input", "pw: sprite", "pw/label: input" },
        ["popup/prefab_popup_option"] = new[] { "Close: btn", "Info", "Info/Info: UILabel", "Info/Info2: UILabel", "Toggle", "Toggle/BGM: toggle", "Toggle/SE: toggle", "Toggle/Push: toggle",
            "Daily: btn", "Customer: btn", "Tutorial: btn", "Cafe: btn", "DeviceChange: btn", "Help: btn", "Policy: btn", "Hint: btn" },
        ["popup/prefab_popup_webview"] = new[] { "Background: sprite", "Close: btn" },
        // PopupStop (in-game pause): Quit and Top resume, Center opens the hint page, Bottom asks to leave.
        ["popup/prefab_popup_stop"] = new[] { "Quit: btn", "Top: btn", "Top/Label: UILabel text=Continue", "Center: btn", "Center/Label: UILabel text=Hint",
            "Bottom: btn", "Bottom/Label: UILabel text=Leave" },

        // FixedRoot's top bar and menu.
        ["prefab/prefab_globaltopinfo"] = new[] { ".: UIPanel", "Medal: btn", "Medal/Count: UILabel", "Gold: btn", "Gold/Count: UILabel", "Stamina: btn", "Stamina/Count: UILabel", "Stamina/Time: UILabel" },
        ["prefab/prefab_globalmenu"] = new[] { "home: btn", "worldMap: btn", "multiplay: btn", "tower: btn", "gacha: btn", "character: btn", "Coupon: btn", "Option: btn", "Alert: btn",
            "HomeMenu", "HomeMenu/Mail: btn", "HomeMenu/Mail/NewIcon: sprite=icon_new", "HomeMenu/Friend: btn", "HomeMenu/Friend/NewIcon: sprite=icon_new",
            "QuestMenu", "QuestMenu/collection: btn", "QuestMenu/collection/NewIcon: sprite" },

        // MakeHome: carousel characters, the shown character's info, the user level, boosts, banners.
        ["prefab/prefab_homescene"] = new[] { "Character", "Character/Char1: UITexture Animation", "Character/Char2: UITexture Animation", "Character/Char3: UITexture Animation",
            "CharacterInfo: sprite", "CharacterInfo/Rank: sprite", "CharacterInfo/Attr: sprite", "CharacterInfo/Name: UILabel", "CharacterInfo/Level: UILabel",
            "UserLv", "UserLv/Level: UILabel", "UserLv/Name: UILabel", "UserLv/LevelGauge: sprite UISlider", "UserLv/Exp: UILabel",
            "EventBoost", "EventBoost/BoostSet", "EventBoost/BoostSet/BoostBtn: btn off", "EventBoost/BoostSet/BoostBtn/label: UILabel", "EventBoost/BoostDesc: off", "EventBoost/BoostDesc/label: UILabel", "EventBoost/BoostDesc/day: UILabel",
            "EventBoost/BoostDesc/desc0: UILabel", "EventBoost/BoostDesc/desc0/add0: UILabel", "EventBoost/BoostDesc/desc1: UILabel", "EventBoost/BoostDesc/desc1/add1: UILabel", "EventBoost/BoostDesc/desc2: UILabel", "EventBoost/BoostDesc/desc2/add2: UILabel",
            "BannerScroll: UIScrollView pos=0,-450", "BannerScroll/Grid: UIGrid UICenterOnChild" },
        ["prefab/item/prefab_banneritem"] = new[] { ".: btn UICenterOnClick UIDragScrollView", "Texture: UITexture" },

        // MakeFriend: close at the top right, the tab buttons (Menu) over their panels (MenuObj/<tab>Obj) at the top, the
        // list's scroll view below them with its rows one under the other.
        ["prefab/prefab_friendscene"] = new[] { "Close: btn pos=300,580", "Menu: pos=0,560", "MenuObj: pos=0,480", "Menu/FriendList: btn", "Menu/FriendRequest: btn", "Menu/FriendRequest/NewMark: sprite",
            "Menu/FriendRecommend: btn", "Menu/FriendSearch: btn", "MenuObj", "MenuObj/FriendListObj", "MenuObj/FriendListObj/FriendCountLabel: UILabel",
            "MenuObj/FriendListObj/SortNickName: btn", "MenuObj/FriendListObj/SortNickName/Arrow: sprite", "MenuObj/FriendListObj/SortLevel: btn", "MenuObj/FriendListObj/SortLevel/Arrow: sprite",
            "MenuObj/FriendListObj/SortLogin: btn", "MenuObj/FriendListObj/SortLogin/Arrow: sprite", "MenuObj/FriendListObj/Empty", "MenuObj/FriendListObj/Empty/EmptyCharacter: UITexture",
            "MenuObj/FriendListObj/Empty/EmptyCharactershadow: UITexture", "MenuObj/FriendRequestObj", "MenuObj/FriendRequestObj/Empty", "MenuObj/FriendRequestObj/Empty/EmptyCharacter: UITexture",
            "MenuObj/FriendRequestObj/Empty/EmptyCharactershadow: UITexture", "MenuObj/FriendRecommendObj", "MenuObj/FriendRecommendObj/RefreshRecommend: btn",
            "MenuObj/FriendRecommendObj/RefreshRecommend/Label: UILabel", "MenuObj/FriendSearchObj", "MenuObj/FriendSearchObj/Input: input", "MenuObj/FriendSearchObj/Search: btn",
            "MenuObj/FriendSearchObj/Empty", "MenuObj/FriendSearchObj/Empty/EmptyCharacter: UITexture", "MenuObj/FriendSearchObj/Empty/EmptyCharactershadow: UITexture",
            "MenuObj/FriendSearchObj/Empty/EmptyLabel: UILabel", "Scroll: UIScrollView vertical pos=0,360", "Scroll/Grid: UIGrid vertical" },
        // FriendItem rows: friends (PvP, delete), recommended or found players (request), requests to me (accept, reject).
        ["prefab/friend/prefab_frienditem"] = new[] { "Character: sprite", "Name: UILabel", "PvpGrade: UILabel", "Level: UILabel", "Time: UILabel", "PVP: btn", "Delete: btn" },
        ["prefab/friend/prefab_friendrecommenditem"] = new[] { "Character: sprite", "Name: UILabel", "PvpGrade: UILabel", "Level: UILabel", "Time: UILabel", "SendFriendRequest: btn" },
        ["prefab/friend/prefab_friendrequestitem"] = new[] { "Character: sprite", "Name: UILabel", "PvpGrade: UILabel", "Level: UILabel", "Time: UILabel", "Accept: btn", "Reject: btn" },

        // MakeWorldMap: the "my position" markers (buttons that recentre the map).
        ["prefab/prefab_worldmapscene"] = new[] { "MyPos", "MyPos/Up: btn", "MyPos/Down: btn" },
        // PopupGateInfo: the stars asked and held, the medal price, open with stars or with medals.
        ["popup/prefab_popup_gateinfo"] = new[] { "Close: btn", "MinStarLabel: UILabel", "GetStarLabel: UILabel", "MedalPrice: sprite", "MedalPrice/Label: UILabel",
            "Open: btn", "Open/Label: UILabel text=Open", "CashOpen: btn", "CashOpen/Label: UILabel lang=6111" },
        // MakeStage.AddGateOpenEffect: the gate's opening effect plays its clip on this child.
        ["fx/prefab/complete/prefab_gate_open"] = new[] { "Gate_Effect: Animation" },
        // MakeStage: a sector's ambient effect (design WorldMap ambientPrefab); the stage atlases are the other imageStage assets.
        ["imagestage/prefab_ambient_snow"] = new[] { ".: ParticleSystem" },
        // WorldMapCharacter: the player's marker on the map (idle and jump clips).
        ["prefab/prefab_worldmapchar"] = new[] { ".: Animation" },

        // MakeTower's event towers: the event's name and time over the lobby, and the floor popup.
        ["prefab/tower/eventtowerdesc"] = new[] { "panel/TowerName: UILabel", "panel/TowerTime: UILabel" },
        ["prefab/tower/popup_eventtowerstart"] = EventTowerPopup(),

        // MakeMulti: the PvP lobby's party portraits, rank/grade info with its gauge and event rows, and buttons.
        ["prefab/prefab_multiscene"] = new[] { "Char1: UITexture", "Char2: UITexture", "Char3: UITexture",
            "Info", "Info/RankGrade: sprite", "Info/Rank: UILabel", "Info/WeekPoint: UILabel", "Info/RankPoint: UILabel", "Info/LowPoint: UILabel", "Info/HighPoint: UILabel",
            "Info/PointGauge: sprite UISlider", "Info/Event", "Info/Event/Point", "Info/Event/Point/Label: UILabel", "Info/Event/Time", "Info/Event/Time/Label: UILabel",
            "GradeInfo: btn", "RankInfo: btn", "MultiPlay: btn", "IDMatch: btn", "FriendMatch: btn", "Reward: btn", "Web: btn" },

        // PopupManager's fade (Popup_Fade opening) and PopupParty: party scroll, slots, tip, start/close buttons, stamina.
        ["popup/prefab_popup_fade_effect"] = new[] { ".: UIPanel" },
        ["popup/prefab_popup_party"] = new[] { "Scroll: UIScrollView", "Scroll/Grid: UIGrid UICenterOnChild", "Tip", "Tip/Desc: UILabel",
            "slot", "slot/slot1: btn", "slot/slot2: btn", "slot/slot3: btn", "slot/slot4: btn", "slot/slot5: btn",
            "Start: btn", "Start/MultiLabel", "Start/MultiLabel/Label: UILabel lang=6080", "Start/NormalLabel", "Start/NormalLabel/Label: UILabel lang=6080",
            "Start/NormalLabel/APUse: UILabel lang=6432", "Start/StartEffect", "Start/StartEffect/Label: UILabel", "AP", "AP/HaveAP: UILabel",
            "Close: btn", "Close/Label: UILabel lang=6002" },
        ["popup/item/prefab_partyitem"] = PartyItem(),

        // MakeGacha: the draw list (cards with artwork and a loading indicator, warning below), the banner carousel;
        // PopupGachaBuy, PopupGachaResult (repurchase Menu1 or close Menu2), PopupGachaList_New.
        ["prefab/prefab_gachascene"] = new[] { "GachaList: UIScrollView", "GachaList/Grid: UIGrid", "GachaList/Warning: UILabel", "GachaList/Warning/Background: sprite",
            "BannerScroll: UIScrollView", "BannerScroll/Grid: UIGrid UICenterOnChild" },
        ["prefab/item/prefab_gachaitem"] = new[] { ".: btn", "Background: UITexture", "Indicator: sprite" },
        ["prefab/item/prefab_gachabanneritem"] = new[] { ".: UITexture UICenterOnClick" },
        ["popup/prefab_popup_gachabuy"] = new[] { "BuyName: UILabel", "Buy: btn", "Buy/Label: UILabel", "Buy/Icon: sprite", "Cancel: btn", "Close: btn" },
        ["popup/prefab_popup_gacharesult"] = new[] { "Background: sprite off", "star: sprite off", "Character: UITexture", "Info", "Info/Name: UILabel", "Info/Level: UILabel", "Info/Grade: sprite", "Info/Attribute: sprite",
            "Info/SkillSet", "Info/SkillSet/SkillName: UILabel", "Info/SkillSet/SkillDesc: UILabel", "Info/SkillSet/SkillIcon: sprite", "Info/SkillSet/SkillLevel: UILabel",
            "Info/SkillSet/pvp/label: UILabel", "Info/SkillSet/party/label: UILabel", "Info/statSet/hp/label: UILabel", "Info/statSet/atk/label: UILabel", "Info/statSet/def/label: UILabel",
            "Menu1", "Menu1/Buy: btn", "Menu1/Buy/Label: UILabel", "Menu1/Buy/Icon: sprite", "Menu1/Close: btn", "Menu2", "Menu2/Close: btn", "InventoryFull: UILabel", "Say/SayLabel: UILabel", "TouchClose: btn" },
        ["popup/prefab_popup_gachalist_new"] = GachaListPopup(),
        ["popup/item/prefab_gachacharacteritem"] = new[] { ".: btn", "rank: sprite", "level: sprite", "level/label: UILabel", "attribute: sprite" },
        ["fx/prefab/complete/prefab_gatch_10_grade_1"] = new[] { "grade_1: Animation" },
        ["fx/prefab/complete/prefab_gatch_10_grade_2"] = new[] { "grade_2: Animation" },
        ["fx/prefab/complete/prefab_gatch_10_grade_3"] = new[] { "grade_3: Animation" },
        // PopupShop: the medal and stamina tabs side by side at the top (each a button holding its list of rows one below the
        // other down the middle of the screen, scroll bar and background), quit at the top right and the two legal notices
        // at the bottom; a row (named after its shop idx) with its buy button "UserAction", a drag on either scrolling the
        // list; PopupBirthDate's year, month and day fields with their default text.
        ["popup/prefab_popup_shop"] = new[] { "quitButton: btn pos=300,580", "CashPayment: btn pos=-250,-580", "TradeLaw: btn pos=250,-580",
            "medalShop: btn pos=-150,500", "medalShop/background: sprite", "medalShop/Manager: UIPanel UIScrollView vertical pos=150,-600", "medalShop/Manager/Grid: UIGrid vertical", "medalShop/ScrollBar: UIScrollBar",
            "apShop: btn pos=150,500", "apShop/background: sprite", "apShop/Manager: UIPanel UIScrollView vertical pos=-150,-600", "apShop/Manager/Grid: UIGrid vertical", "apShop/ScrollBar: UIScrollBar" },
        ["popup/item/prefab_shopitem"] = new[] { ".: BoxCollider UIDragScrollView", "itemNumberBox: sprite", "itemIcon: sprite", "itemLabel: UILabel", "buttonItemIcon: sprite",
            "UserAction: btn UIDragScrollView", "UserAction/label: UILabel", "sale: sprite off", "sale/label: UILabel" },
        ["popup/prefab_popup_birthdate"] = new[] { "Input/YYYY BG: sprite", "Input/YYYY BG/YYYY: input text=2000", "Input/MM BG: sprite", "Input/MM BG/MM: input text=1",
            "Input/DD BG: sprite", "Input/DD BG/DD: input text=1", "Yes: btn", "Close: btn" },

        // PvP popups: ID match (ID input, option, match), its options (one reject type of three at the top, the ban list
        // below, add under it, close at the top right), waiting, incoming request, and the rankings (current/accumulated
        // lists with rows, the reward button below them, close at the top right).
        ["popup/prefab_popup_idmatch"] = new[] { "UserInput: input", "Option: btn", "Match: btn", "Close: btn" },
        ["popup/prefab_popup_idmatchoption"] = new[] { ".: UIPanel", "Toggle: pos=0,400", "Toggle/ALL: toggle group=1 pos=-200,0", "Toggle/Friend: toggle group=1", "Toggle/ReciveReject: toggle group=1 pos=200,0",
            "RejectCount: UILabel", "EmptyReject: UILabel", "List", "List/scrollViewSize", "List/ScrollView: UIPanel UIDraggablePanel2", "List/ScrollView/grid: UIGrid",
            "List/ScrollItem: sprite BoxCollider off", "List/ScrollItem/User NameLabel: UILabel", "List/ScrollItem/Cancel: btn", "Plus: btn pos=0,-500", "Close: btn pos=300,580" },
        ["popup/prefab_popup_friendmatch"] = new[] { "Scroll: UIScrollView", "Scroll/Grid: UIGrid", "Empty", "Empty/EmptyCharacter: UITexture", "Empty/EmptyCharactershadow: UITexture", "Close: btn" },
        ["popup/item/prefab_friendmatchitem"] = new[] { "Character: sprite", "Name: UILabel", "Level: UILabel", "PvpGrade: UILabel", "Match: btn" },
        ["popup/prefab_popup_idmatchingwait"] = new[] { "Time: UILabel", "Cancel: btn" },
        ["popup/prefab_popup_idmatchrecive"] = new[] { "Desc: UILabel", "Accept: btn", "Reject: btn" },
        // PopupGradeInfo and PopupEventPvpReward: a list of grades (or event tiers) with points, reward and a done mark.
        ["popup/prefab_popup_gradeinfo"] = new[] { "Scroll: UIScrollView vertical", "Scroll/Grid: UIGrid vertical", "Close: btn" },
        ["popup/prefab_popup_eventpvpreward"] = new[] { "Scroll: UIScrollView vertical", "Scroll/Grid: UIGrid vertical", "Close: btn" },
        // PopupRankChange: the grade went up (with its reward line) or down, the new grade's sprite, and Close.
        ["popup/prefab_popup_rankchange"] = new[] { "RankUp", "RankUp/Msg: UILabel", "RankUp/Msg2: UILabel", "RankUp/RankGrade: sprite",
            "RankDown", "RankDown/Msg: UILabel", "RankDown/RankGrade: sprite", "Close: btn" },
        ["popup/item/prefab_gradeinfoitem"] = new[] { "Background: sprite", "RankIcon: sprite", "Point: UILabel", "RewardIcon: sprite", "RewardCount: UILabel", "Complete: sprite" },
        ["popup/item/prefab_eventpvprewarditem"] = new[] { "Background: sprite", "RankIcon: sprite", "Point: UILabel", "RewardIcon: sprite", "RewardCount: UILabel", "Complete: sprite" },
        ["popup/prefab_popup_rankinginfo"] = new[] { "MyRankingBack", "MyRankingBack/MyRanking: UILabel", "RewardInfo: btn pos=0,-560", "Desc: UILabel", "Close: btn pos=300,580",
            "Ranking: btn", "Ranking/Label: UILabel", "WeekRanking: btn", "WeekRanking/Label: UILabel" }.Concat(RankList("Ranking/List/")).Concat(RankList("WeekRanking/List/")).ToArray(),

        // MakeGame (game and tutorial scenes): the two sides' stat panels and the PvP round lamps.
        ["prefab/prefab_ingame_stat"] = Sides("atk: sprite", "atk/label: UILabel", "def: sprite", "def/label: UILabel", "hp: sprite", "hp/label: UILabel", "hp/HP: sprite", "hp/HP1: sprite", "attr: sprite"),
        ["prefab/prefab_multi_roundlight"] = Sides("1: sprite", "1/win: sprite", "2: sprite", "2/win: sprite"),

        // Tutorial overlay: full-screen collider, touch hint, dimmed background, balloons per position, guide character, skip.
        ["prefab/tutorial/prefab_tutorial_main"] = new[] { ".: UIPanel screen", "Touch: UILabel", "Background: sprite", "Comment: UIPanel",
            "Comment/Bottom: UIPanel", "Comment/Bottom/CommentBG: sprite", "Comment/Bottom/CommentLabel: UILabel",
            "Comment/Ground: UIPanel", "Comment/Ground/CommentBG: sprite", "Comment/Ground/CommentLabel: UILabel",
            "Character: UITexture", "Skip: btn" },
        // Home tutorial steps 3-7: the top bar's medal, gold and stamina slots drawn over the overlay.
        ["prefab/tutorial/prefab_tutorial_medal"] = new[] { "MedalTutorial: sprite", "MedalTutorial/Count: UILabel" },
        ["prefab/tutorial/prefab_tutorial_gold"] = new[] { "GoldTutorial: sprite", "GoldTutorial/Count: UILabel" },
        ["prefab/tutorial/prefab_tutorial_stamina"] = new[] { "StaminaTutorial: sprite", "StaminaTutorial/Count: UILabel", "StaminaTutorial/Time: UILabel" },

        // MakeCharacter (character scene): quit button; party tabs and carousel; inventory count with its extend
        // button, sort keys with arrows, filter, and the list; a carousel page (three slot sets); an inventory row.
        ["prefab/character/quitbutton"] = new[] { ".: btn" },
        // The party carousel lies above the inventory, so an inventory character can be dragged onto a slot set; its pages
        // (three slot sets 200 apart) stand a page's width apart.
        ["prefab/character/partyslot"] = new[] { ".: pos=0,300", "Scroll: UIScrollView", "Scroll/Grid: UIGrid UICenterOnChild cell=600", "slot",
            "slot/slot1: btn", "slot/slot1/label: UILabel", "slot/slot2: btn", "slot/slot2/label: UILabel", "slot/slot3: btn", "slot/slot3/label: UILabel",
            "slot/slot4: btn", "slot/slot4/label: UILabel", "slot/slot5: btn", "slot/slot5/label: UILabel" },
        ["prefab/character/inventory"] = new[] { ".: pos=0,-300", "anchorbackGround", "count", "count/label: UILabel", "count/extend: btn", "sort",
            "sort/grade: btn", "sort/grade/arrow: sprite", "sort/level: btn", "sort/level/arrow: sprite", "sort/attribute: btn", "sort/attribute/arrow: sprite",
            "sort/filter: btn", "sort/filter/label: UILabel", "list: UIDraggablePanel2", "list/grid: UIGrid vertical" },
        ["prefab/character/partyinfo"] = CharacterPage(),
        ["prefab/character/inventoryitem"] = InventoryRow(),
        // The character screen's popups: character info, party slot choice, inventory filter, enchant and its result.
        ["popup/prefab_popup_characterinfo"] = new[] { "Close: btn", "buttonSet", "buttonSet/change: btn", "buttonSet/change/label: UILabel", "buttonSet/enchant: btn", "buttonSet/sell: btn",
            "characterSet/name: UILabel", "characterSet/say/label: UILabel", "characterSet/rank: sprite", "characterSet/image: UITexture",
            "characterSet/description/levelSet/level: UILabel", "characterSet/description/levelSet/graph/foreground: sprite",
            "characterSet/description/statSet/hp/label: UILabel", "characterSet/description/statSet/atk/label: UILabel", "characterSet/description/statSet/def/label: UILabel",
            "characterSet/description/statSet/attr/icon: sprite", "characterSet/description/skillSet/level: UILabel", "characterSet/description/skillSet/name: UILabel",
            "characterSet/description/skillSet/desc: UILabel", "characterSet/description/skillSet/icon: sprite",
            "characterSet/description/skillSet/pvp/label: UILabel", "characterSet/description/skillSet/party/label: UILabel" },
        ["popup/prefab_popup_partychange"] = new[] { "BackgroundAlpha: btn", "partyBtn: UIPanel", "partyBtn/party1st: btn", "partyBtn/party2nd: btn", "partyBtn/party3rd: btn" },
        ["popup/prefab_popup_inventoryfilter"] = FilterPopup(),
        ["popup/prefab_popup_enchant"] = EnchantPopup(),
        ["popup/prefab_popup_enchantresult"] = new[] { "Character: UITexture", "Info/Name: UILabel", "Info/Gauge: sprite UISlider", "Info/Level: UILabel", "Info/Grade: sprite", "Info/Attribute: sprite",
            "Info/SkillSet/SkillName: UILabel", "Info/SkillSet/SkillDesc: UILabel", "Info/SkillSet/SkillIcon: sprite", "Info/SkillSet/SkillLevel: UILabel",
            "Info/SkillSet/pvp/label: UILabel", "Info/SkillSet/party/label: UILabel", "Info/statSet/hp/label: UILabel", "Info/statSet/atk/label: UILabel", "Info/statSet/def/label: UILabel",
            "TouchClose: btn" },
        // The enchant effects: the screen's (character image, material icons) and the result popup's.
        ["fx/prefab/complete/prefab_enchant"] = new[] { "Grade_1: Animation", "Grade_1/Character/Texture: UITexture", "Grade_1/Inchant_Material/Material_1/Icon: sprite",
            "Grade_1/Inchant_Material/Material_2/Icon: sprite", "Grade_1/Inchant_Material/Material_3/Icon: sprite", "Grade_1/Inchant_Material/Material_4/Icon: sprite", "Grade_1/Inchant_Material/Material_5/Icon: sprite" },
        ["prefab/enchant/prefab_jackpot"] = new[] { "Jackpot_Effect: Animation" },
        ["prefab/enchant/prefab_rank_up"] = new[] { "Rankup_Effect: Animation" },
        ["prefab/enchant/prefab_max_level_up"] = new[] { "Max_Levelup_Effect: Animation" },
        ["prefab/enchant/prefab_skill_level_up"] = new[] { "Effect: Animation" },
    };

    // A character-screen carousel page: three slot sets side by side (grade, attribute, image, name, level, stats, "empty").
    static string[] CharacterPage()
    {
        List<string> list = new List<string> { ".: UICenterOnClick" };
        for (int i = 1; i <= 3; i++)
        {
            string c = "character" + i, set = c + "Set/" + c;
            list.AddRange(new[] { c + "Set: btn pos=" + (i - 2) * 200 + ",0", set + "Resource: sprite", set + "Attr: sprite", set + "Image: UITexture", set + "Name: UILabel", set + "Level: UILabel",
                set + "Desc/def/label: UILabel", set + "Desc/atk/label: UILabel", set + "Desc/hp/label: UILabel", set + "Empty: UILabel" });
        }
        return list.ToArray();
    }

    // The event tower's floor popup: the floor and story labels, enter (below), the board size and stamina, the floor's
    // monster, quit (top right) and the quick shop's two boosters (bottom, side by side) with their counts; the buttons
    // stand before the popup's backdrop, as the normal tower's code-built ones do.
    static string[] EventTowerPopup()
    {
        List<string> list = new List<string> { ".: sprite", "Floor Label: UILabel", "Floor Label2: UILabel", "TowerEnter: sprite BoxCollider pos=0,-150,-30", "puzzle Count: UILabel",
            "Stamina Information Right Label: UILabel", "monsterStatic/label: UILabel", "monsterInfo/monsterStaticImage: sprite", "monsterInfo/attr: sprite", "monsterInfo/name: UILabel",
            "monsterInfo/stat/hp/value: UILabel", "monsterInfo/stat/atk/value: UILabel", "monsterInfo/stat/def/value: UILabel", "quit: sprite BoxCollider pos=250,250,-30",
            "Quick Shop: sprite", "Quick Shop Label: UILabel" };
        for (int i = 1; i <= 2; i++)
        {
            string bg = "Quick Shop item bg : " + i, count = "Quick Shop item count bg : " + i;
            list.AddRange(new[] { bg + ": sprite", bg + "/Quick Shop item Label : " + i + ": UILabel", "Quick Shop item : " + i + ": sprite BoxCollider pos=" + (i * 200 - 300) + ",-350,-30",
                count + ": sprite", count + "/Quick Shop item count Label : " + i + ": UILabel" });
        }
        return list.ToArray();
    }

    // An inventory row: the row button (the extend row) with its icon, and five cells side by side whose button is renamed
    // to its position.
    static string[] InventoryRow()
    {
        List<string> list = new List<string> { ".: btn", "extend: sprite" };
        for (int i = 1; i <= 5; i++)
        {
            string b = "item" + i + "/GameObject";
            list.AddRange(new[] { "item" + i + ": pos=" + (i - 3) * 100 + ",0", b + ": btn UIDragScrollView", b + "/icon: sprite", b + "/rank: sprite", b + "/level: sprite", b + "/level/label: UILabel", b + "/attribute: sprite",
                b + "/isSkillLevelUp: sprite", b + "/isMaxLevelUp: sprite", b + "/isParty: sprite", b + "/isNew: sprite" });
        }
        return list.ToArray();
    }

    static string[] FilterPopup()
    {
        List<string> list = new List<string> { "close: btn", "cancle: btn", "ok: btn", "init: btn" };
        foreach (string b in new[] { "grade/grade_all", "grade/grade_1", "grade/grade_2", "grade/grade_3", "grade/grade_4", "grade/grade_5",
            "attr/attr_all", "attr/attr_1", "attr/attr_2", "attr/attr_3", "attr/attr_4" })
            list.AddRange(new[] { "filterSet/" + b + ": btn", "filterSet/" + b + "/label: UILabel" });
        return list.ToArray();
    }

    // The enchant popup: the owner's icon and description, the cost, five material buttons with their icons.
    static string[] EnchantPopup()
    {
        List<string> list = new List<string> { "Close: btn", "enchant: btn", "owner/iconSet/icon: sprite", "owner/iconSet/rank: sprite", "owner/iconSet/attribute: sprite",
            "owner/iconSet/level/label: UILabel", "owner/description/maxLevel/label: UILabel", "owner/description/level/label: UILabel",
            "owner/description/exp/label: UILabel", "owner/description/skillLevel/label: UILabel", "cost/label: UILabel" };
        for (int i = 1; i <= 5; i++)
        {
            string m = "material/material" + i;
            list.AddRange(new[] { m + ": btn", m + "/iconSet/icon: sprite", m + "/iconSet/rank: sprite", m + "/iconSet/attribute: sprite", m + "/iconSet/level/label: UILabel",
                m + "/iconSet/isSkillLevelUp: sprite", m + "/iconSet/isMaxLevelUp: sprite" });
        }
        return list.ToArray();
    }

    // A PvP ranking list: its scroll view with grid, and the row template (portrait with rank badge, name, rank, points).
    static string[] RankList(string list)
    {
        return new[] { list + "ScrollView: UIPanel UIDraggablePanel2 vertical", list + "ScrollView/grid: UIGrid vertical", list + "item: sprite BoxCollider cUIScrollListBase UIDragScrollView off",
            list + "item/User Image Back: sprite", list + "item/User Image Back/User Image: sprite", list + "item/User Image Back/User Image/User RankImage: sprite",
            list + "item/User NameLabel: UILabel", list + "item/User RankNumber: UILabel", list + "item/User RankPoint: UILabel" };
    }

    // PopupParty's party item: per character (1-3) its card (grade, image, name, level, attribute, stats with
    // their cancel lines) and its skill (icon, name, description, the "not in this mode" cover).
    static string[] PartyItem()
    {
        List<string> list = new List<string> { ".: UICenterOnClick" };
        for (int i = 1; i <= 3; i++)
        {
            string c = "character" + i, set = c + "set/", desc = set + c + "Desc/";
            list.AddRange(new[] { set + c + "Resource: sprite", set + c + "Image: UITexture", set + c + "Name: UILabel", set + c + "Level: UILabel", set + c + "Attr: sprite",
                desc + "def/defLabel: UILabel", desc + "def/cancleLine: sprite", desc + "atk/atkLabel: UILabel", desc + "atk/cancleLine: sprite", desc + "hp/hpLabel: UILabel", desc + "hp/cancleLine: sprite",
                c + "Skillset/" + c + "SkillIcon: sprite", c + "Skillset/" + c + "SkillName: UILabel", c + "Skillset/" + c + "SkillDesc: UILabel", c + "SkillPartyEnable/label: UILabel" });
        }
        return list.ToArray();
    }

    // PopupGachaList_New: twelve card places (three to a row, List1-4), the repurchase and close menus.
    static string[] GachaListPopup()
    {
        List<string> list = new List<string> { ".: Animation", "InventoryFull: UILabel off", "Menu1: off", "Menu1/Buy: btn", "Menu1/Buy/Label: UILabel", "Menu1/Buy/Icon: sprite",
            "Menu1/Close: btn", "Menu2: off", "Menu2/Close: btn" };
        for (int i = 1; i <= 12; i++) list.Add("Background_List/List" + ((i + 2) / 3) + "/Effect/Attach" + ((i - 1) % 3 + 1));
        return list.ToArray();
    }

    // The same parts under "my" and under "other".
    static string[] Sides(params string[] parts)
    {
        List<string> list = new List<string>();
        foreach (string side in new[] { "my", "other" })
            foreach (string part in parts) list.Add(side + "/" + part);
        return list.ToArray();
    }

    static Dictionary<string, Type> s_Types;

    static Type FindType(string name)
    {
        if (s_Types == null)
        {
            s_Types = new Dictionary<string, Type>();
            foreach (Assembly a in new[] { typeof(GameObject).Assembly, typeof(ManageScene).Assembly })
                foreach (Type t in a.GetTypes())
                    if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !s_Types.ContainsKey(t.Name)) s_Types[t.Name] = t;
        }
        Type found;
        if (!s_Types.TryGetValue(name, out found)) throw new ArgumentException("host: unknown component " + name);
        return found;
    }

    static void Build(GameObject root, string[] parts, bool asset)
    {
        foreach (string part in parts)
        {
            int colon = part.LastIndexOf(": ", StringComparison.Ordinal);   // a name may hold " : "
            string path = (colon < 0 ? part : part.Substring(0, colon)).Trim();
            string spec = colon < 0 ? "" : part.Substring(colon + 1);
            GameObject go = root;
            if (path != ".")
                foreach (string name in path.Split('/'))
                {
                    Transform t = go.transform.FindChild(name);
                    if (t == null)
                    {
                        GameObject child = asset ? UnityPlayer.MakePrefab(name) : new GameObject(name);
                        child.transform.parent = go.transform;
                        child.transform.localPosition = Vector3.zero;
                        t = child.transform;
                    }
                    go = t.gameObject;
                }
            Configure(go, spec, asset);
        }
    }

    static readonly MethodInfo AddComponentMethod = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes);

    static void Configure(GameObject go, string spec, bool asset)
    {
        bool off = false;
        foreach (string word in spec.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (word == "off") { off = true; continue; }
            if (word.StartsWith("text="))
            {
                ((UILabel)(go.GetComponent<UILabel>() ?? Add(go, typeof(UILabel)))).text = word.Substring(5);
                continue;
            }
            if (word == "screen")
            {
                ((BoxCollider)(go.GetComponent<BoxCollider>() ?? Add(go, typeof(BoxCollider)))).size = new Vector3(Screen.width, Screen.height, 1f);
                continue;
            }
            if (word.StartsWith("pos="))
            {
                string[] xy = word.Substring(4).Split(',');
                go.transform.localPosition = new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture),
                    float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture),
                    xy.Length > 2 ? float.Parse(xy[2], System.Globalization.CultureInfo.InvariantCulture) : go.transform.localPosition.z);
                continue;
            }
            if (word.StartsWith("group="))
            {
                ((UIToggle)(go.GetComponent<UIToggle>() ?? Add(go, typeof(UIToggle)))).group = int.Parse(word.Substring(6));
                continue;
            }
            if (word.StartsWith("cell="))
            {
                ((UIGrid)(go.GetComponent<UIGrid>() ?? Add(go, typeof(UIGrid)))).cellWidth = float.Parse(word.Substring(5), System.Globalization.CultureInfo.InvariantCulture);
                continue;
            }
            if (word == "vertical")
            {
                UIScrollView view = go.GetComponent<UIScrollView>();
                if (view != null) view.movement = UIScrollView.Movement.Vertical;
                else ((UIGrid)(go.GetComponent<UIGrid>() ?? Add(go, typeof(UIGrid)))).arrangement = UIGrid.Arrangement.Vertical;
                continue;
            }
            if (word.StartsWith("states="))
            {
                var controller = new RuntimeAnimatorController();
                foreach (string pair in word.Substring(7).Split(','))
                    controller.transitions[pair.Split('>')[0]] = pair.Split('>')[1];
                ((Animator)(go.GetComponent<Animator>() ?? Add(go, typeof(Animator)))).runtimeAnimatorController = controller;
                continue;
            }
            if (word.StartsWith("sprite="))
            {
                ((UISprite)(go.GetComponent<UISprite>() ?? Add(go, typeof(UISprite)))).spriteName = word.Substring(7);
                continue;
            }
            if (word.StartsWith("lang="))
            {
                Component la = go.GetComponent<LanguageApply>() ?? Add(go, typeof(LanguageApply));
                ((LanguageApply)la)._LanguageID = int.Parse(word.Substring(5));
                if (go.GetComponent<UILabel>() == null) Add(go, typeof(UILabel));
                continue;
            }
            string[] types = word == "sprite" ? new[] { "UISprite" }
                : word == "btn" ? new[] { "UISprite", "BoxCollider", "UIButton" }
                : word == "toggle" ? new[] { "UISprite", "BoxCollider", "UIToggle", "UIButton" }
                : word == "input" ? new[] { "UILabel", "BoxCollider", "UIInput" }
                : new[] { word };
            foreach (string name in types)
            {
                Type t = FindType(name);
                if (!Has(go, t)) Add(go, t);
            }
        }
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null && go.GetComponent<BoxCollider>() != null) widget.autoResizeBoxCollider = true;
        UIInput input = go.GetComponent<UIInput>();
        if (input != null && input.label == null) input.label = go.GetComponent<UILabel>();
        // Tweens on a prefab wait until the code sets and starts them.
        foreach (UITweener tween in go.GetComponentsInChildren<UITweener>(true))
            if (tween.gameObject == go) tween.enabled = false;
        if (off) go.SetActive(false);
    }

    static Component Add(GameObject go, Type t)
    {
        return (Component)AddComponentMethod.MakeGenericMethod(t).Invoke(go, null);
    }

    static readonly MethodInfo GetComponentMethod = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes);

    static bool Has(GameObject go, Type t)
    {
        return GetComponentMethod.MakeGenericMethod(t).Invoke(go, null) != null;
    }

    static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
    {
        foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            if (mb.gameObject == go) yield return mb;
    }

    // ---------------------------------------------------------------- commands

    // Runs one typed command and at least one frame; false after "quit" (or when the game quit).
    public static bool Run(string line)
    {
        line = (line ?? "").Trim();
        if (line.Length == 0 || line.StartsWith("#")) return !UnityPlayer.QuitRequested;
        Out.WriteLine("> " + line);
        string cmd = line, rest = "";
        int sp = line.IndexOf(' ');
        if (sp > 0)
        {
            cmd = line.Substring(0, sp);
            rest = line.Substring(sp + 1).Trim();
        }
        try
        {
            switch (cmd)
            {
                case "quit":
                    return false;
                case "show":
                    Show();
                    Frames(1);
                    break;
                case "scene":
                    Out.WriteLine(Application.loadedLevelName);
                    Frames(1);
                    break;
                case "wait":
                    Frames(FramesFor(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)));
                    break;
                case "tap":
                    Tap(rest);
                    break;
                case "type":
                    TypeText(rest);
                    break;
                case "touch":
                {
                    float[] v = Numbers(rest, 2);
                    s_Pointer = new Vector2(v[0], v[1]);
                    UnityPlayer.SetPointer(s_Pointer, true);
                    Frames(1);
                    break;
                }
                case "drag":
                {
                    float[] v = Numbers(rest, 4);
                    Vector2 a = new Vector2(v[0], v[1]), b = new Vector2(v[2], v[3]);
                    UnityPlayer.SetPointer(a, true);
                    Frames(1);
                    const int steps = 10;
                    for (int i = 1; i <= steps; i++)
                    {
                        s_Pointer = a + (b - a) * (i / (float)steps);
                        UnityPlayer.SetPointer(s_Pointer, true);
                        Frames(1);
                    }
                    break;
                }
                case "release":
                    UnityPlayer.SetPointer(s_Pointer, false);
                    Frames(1);
                    break;
                case "key":
                {
                    // Held for one frame; the Android back key is "escape".
                    KeyCode key;
                    if (!Enum.TryParse(rest, true, out key) || !Enum.IsDefined(typeof(KeyCode), key)) throw new FormatException();
                    UnityPlayer.SetKey(key, true);
                    Frames(1);
                    UnityPlayer.SetKey(key, false);
                    break;
                }
                default:
                    Out.WriteLine("unknown command: " + cmd + " (show, tap, type, touch, drag, release, key, wait, scene, quit)");
                    Frames(1);
                    break;
            }
        }
        catch (FormatException)
        {
            Out.WriteLine("bad arguments: " + line);
            Frames(1);
        }
        if (UnityPlayer.LastOpenedURL != s_LastOpened) Out.WriteLine("(opened " + (s_LastOpened = UnityPlayer.LastOpenedURL) + ")");
        if (UnityPlayer.QuitRequested) Out.WriteLine("(the game quit)");
        return !UnityPlayer.QuitRequested;
    }

    static float[] Numbers(string text, int count)
    {
        string[] w = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length != count) throw new FormatException();
        float[] v = new float[count];
        for (int i = 0; i < count; i++) v[i] = float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
        return v;
    }

    // ---- show

    const string RootPrefix = "UI Root/FixedRoot/Root/";

    public static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path.StartsWith(RootPrefix) ? path.Substring(RootPrefix.Length) : path;
    }

    static void Show()
    {
        Out.WriteLine("scene: " + Application.loadedLevelName);
        foreach (GameObject go in UnityPlayer.SceneObjects)
        {
            if (!go.activeInHierarchy) continue;
            string line = Describe(go);
            if (line != null) Out.WriteLine("  " + line);
            UniWebView web = go.GetComponent<UniWebView>();
            if (web != null && web.enabled && web.shown) Out.WriteLine("  web page: " + UniWebView.LastUrl);
        }
    }

    static string s_LastOpened;

    // A label's text as NGUI prints it: colour and style tags are not drawn.
    static string Printed(UILabel label)
    {
        if (!label.supportEncoding || label.text == null) return label.text;
        return System.Text.RegularExpressions.Regex.Replace(label.text, @"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bius]|/?su[bp]|/?c|url=[^\]]*|/url)\]", "");
    }

    // One line for an object showing a text, a sprite [name], a texture <name> or something to tap;
    // null for the rest.
    static string Describe(GameObject go)
    {
        UILabel label = go.GetComponent<UILabel>();
        UISprite sprite = go.GetComponent<UISprite>();
        bool clickable = ClickKind(go) != null;
        string text = label != null && label.enabled && label.finalAlpha > 0f ? Printed(label) : null;
        string spriteName = sprite != null && sprite.enabled && sprite.finalAlpha > 0f && !string.IsNullOrEmpty(sprite.spriteName) ? sprite.spriteName : null;
        UITexture texture = go.GetComponent<UITexture>();
        string textureName = texture != null && texture.enabled && texture.finalAlpha > 0f && texture.mainTexture != null ? texture.mainTexture.name : null;
        UIInput input = go.GetComponent<UIInput>();
        if (string.IsNullOrEmpty(text) && spriteName == null && textureName == null && !clickable && input == null) return null;
        StringBuilder sb = new StringBuilder(PathOf(go));
        if (!string.IsNullOrEmpty(text)) sb.Append("  \"").Append(text.Replace("\r", "").Replace("\n", "\\n")).Append('"');
        if (spriteName != null) sb.Append("  [").Append(spriteName).Append(']');
        if (textureName != null) sb.Append("  <").Append(textureName).Append('>');
        UIButton button = go.GetComponent<UIButton>();
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null) sb.Append(toggle.value ? "  (on)" : "  (off)");
        if (input != null) sb.Append("  (input)");
        else if (button != null && !button.isEnabled) sb.Append("  (button, disabled)");
        else if (clickable) sb.Append("  (button)");
        return sb.ToString();
    }

    // ---- tap

    // "invoke": picked by the game's own raycast input (an InvokeUI); "ngui": clicked through NGUI's
    // UICamera (buttons, toggles, any OnClick receiver behind a collider; with anyCollider, also a bare
    // collider, which NGUI's camera hits too: the tutorial overlay advances on such a touch).
    static string ClickKind(GameObject go, bool anyCollider = false)
    {
        if (go.GetComponent<InvokeUI>() != null) return "invoke";
        if (go.GetComponent<UIButton>() != null || go.GetComponent<UIToggle>() != null) return "ngui";
        if (go.GetComponent<Collider>() != null)
        {
            if (anyCollider) return "ngui";
            foreach (MonoBehaviour mb in Behaviours(go))
                if (mb != null && mb.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) return "ngui";
        }
        return null;
    }

    static List<GameObject> ActiveObjects()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject go in UnityPlayer.SceneObjects)
            if (go.activeInHierarchy) list.Add(go);
        return list;
    }

    // The active object named by path (full or trailing part), else by name, else by label text; among
    // several, the last one (the newest, drawn on top) that can be tapped.
    static GameObject Find(string what, bool wantClick)
    {
        List<GameObject> all = ActiveObjects();
        List<GameObject> found = new List<GameObject>();
        if (what.IndexOf('/') >= 0)
        {
            foreach (GameObject go in all)
            {
                string p = PathOf(go), full = FullPath(go);
                if (p == what || full == what || full.EndsWith("/" + what)) found.Add(go);
            }
        }
        if (found.Count == 0)
            foreach (GameObject go in all)
                if (go.name == what) found.Add(go);
        if (found.Count == 0)
            foreach (GameObject go in all)
            {
                UILabel l = go.GetComponent<UILabel>();
                if (l != null && l.text != null && l.text.Trim() == what) found.Add(go);
            }
        if (found.Count == 0)
            foreach (GameObject go in all)
            {
                UILabel l = go.GetComponent<UILabel>();
                if (l != null && !string.IsNullOrEmpty(l.text) && l.text.IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0) found.Add(go);
            }
        if (found.Count == 0) return null;
        if (wantClick)
            for (int i = found.Count - 1; i >= 0; i--)
                if (Clickable(found[i]) != null) return found[i];
        return found[found.Count - 1];
    }

    static string FullPath(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    // The object itself or its nearest ancestor that takes clicks (else that has a collider).
    static GameObject Clickable(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (ClickKind(t.gameObject) != null) return t.gameObject;
        for (Transform t = go.transform; t != null; t = t.parent)
            if (ClickKind(t.gameObject, true) != null) return t.gameObject;
        return null;
    }

    static void Tap(string what)
    {
        GameObject target = Find(what, true);
        if (target == null)
        {
            Out.WriteLine("tap: nothing active named \"" + what + "\"");
            Frames(1);
            return;
        }
        GameObject clickable = Clickable(target);
        if (clickable == null)
        {
            Out.WriteLine("tap: " + PathOf(target) + " takes no taps");
            Frames(1);
            return;
        }
        // A press and release where the finger reaches it: the game's own raycast input picks an InvokeUI, NGUI's
        // UICamera the collider on top.
        bool raycast = ClickKind(clickable, true) == "invoke";
        UICamera.aim = raycast ? null : clickable;
        Vector2? at = ScreenPointOn(clickable, raycast);
        if (at == null)
            Out.WriteLine("tap: " + PathOf(clickable) + " is covered (no screen point reaches it)");
        else
        {
            s_Pointer = at.Value;
            UnityPlayer.SetPointer(s_Pointer, true);
            Frames(2);
            UnityPlayer.SetPointer(s_Pointer, false);
        }
        Frames(2);
        UICamera.aim = null;
    }

    // A screen point on the object's collider that a finger reaches: for the game's raycast input (raycast true) the
    // first collider its ray from the main camera meets; for NGUI the collider on top (UICamera.Raycast), where
    // possible at a point where the game's raycast input meets nothing it would act on.
    static Vector2? ScreenPointOn(GameObject go, bool raycast)
    {
        Camera cam = Camera.main;
        Collider col = go.GetComponent<Collider>();
        if (cam == null || col == null) return null;
        Bounds b = col.bounds;
        Vector2? shared = null;
        const int n = 7;
        for (int iy = 0; iy < n; iy++)
            for (int ix = 0; ix < n; ix++)
            {
                // centre first, then a grid over the box
                float fx = iy == 0 && ix == 0 ? 0.5f : (ix + 0.5f) / n, fy = iy == 0 && ix == 0 ? 0.5f : (iy + 0.5f) / n;
                Vector3 world = new Vector3(b.min.x + b.size.x * fx, b.min.y + b.size.y * fy, b.center.z);
                Vector3 vp = cam.WorldToViewportPoint(world);
                Vector2 screen = new Vector2(vp.x * Screen.width, vp.y * Screen.height);
                if (screen.x < 0 || screen.y < 0 || screen.x > Screen.width || screen.y > Screen.height) continue;
                RaycastHit hit;
                bool any = Physics.Raycast(cam.ScreenToWorldPoint(screen), Vector3.forward, out hit);
                if (raycast)
                {
                    if (any && hit.collider.gameObject == go) return screen;
                    continue;
                }
                if (!UICamera.Raycast(screen) || UICamera.hoveredObject != go) continue;
                if (!any || hit.collider.gameObject.GetComponent<InvokeUI>() == null) return screen;
                if (shared == null) shared = screen;
            }
        return shared;
    }

    // ---- type

    // "type PATH TEXT": PATH may be quoted; unquoted, the longest run of leading words naming an object
    // with an input is taken.
    static void TypeText(string rest)
    {
        UIInput input = null;
        string what = rest, text = "";
        if (rest.StartsWith("\""))
        {
            int end = rest.IndexOf('"', 1);
            what = end < 0 ? rest.Substring(1) : rest.Substring(1, end - 1);
            text = end < 0 ? "" : rest.Substring(end + 1).Trim();
            input = InputAt(what);
        }
        else
        {
            string[] words = rest.Split(' ');
            for (int n = words.Length; n >= 1 && input == null; n--)
            {
                what = string.Join(" ", words, 0, n);
                input = InputAt(what);
                if (input != null) text = string.Join(" ", words, n, words.Length - n);
            }
        }
        if (input == null)
        {
            Out.WriteLine("type: no input at \"" + what + "\"");
            Frames(1);
            return;
        }
        input.value = text;
        input.Submit();
        Frames(1);
    }

    static UIInput InputAt(string what)
    {
        GameObject go = Find(what, false);
        if (go == null) return null;
        UIInput input = go.GetComponent<UIInput>() ?? go.GetComponentInChildren<UIInput>();
        for (Transform t = go.transform.parent; input == null && t != null; t = t.parent)
            input = t.GetComponent<UIInput>();
        return input;
    }
}
