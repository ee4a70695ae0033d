using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The nonogram ("Nemo") board of the game scene. Make builds one InvokePuzzle cell per board square
/// (x = column, y = row, y 0 on top), the row and column hints, the five-line guides and the drag
/// length label. A cell whose resultState is Crash is a filled square to break, Paint an empty one.
/// Crash input is registered with AddCrash as a pending group; the group settles after fTimeCrash
/// (or at once through OnPuzzle / puzzleCrash): cells to break are fixed with InvokePuzzle.fixCrash,
/// an empty cell broken is a wrong move (InvokePuzzle.failCrash). Each settled move feeds the combo,
/// score, fever, trail, damage to the foe (BattleCalculation.getDamage) or the PvP report.
/// </summary>
public class MakePuzzle : MonoBehaviour
{
    public class stPuzzle
    {
        public Transform form;
        public InvokePuzzle invokePuzzle;
        public UISprite nguiSprite;
        public bool isStandByCrash;
        public ManageSFXPuzzleCrash sfxCrash;
        public ManageSFXPuzzleShield sfxShield;
        public ManageSFXPuzzleBomb sfxBomb;
    }

    public class stPuzzleFiveLine
    {
        public Transform form;
    }

    // One pending crash: the cells of a drag line, a tap, an item or a skill, in walking order.
    class stCrashGroup
    {
        public List<InvokePuzzle> cells = new List<InvokePuzzle>();
        public float fTime;
        public bool isCombo;
        public bool isDoubleTab;
    }

    public static MakePuzzle instance = null;

    // Cell size in pixels, set by Make.
    public static int puzzleSize = 48;
    // Time a crash stays pending (and the crashing overlay fades in) before it settles.
    public static float fTimeCrash = 1.0f;

    public static Color colorSelect = new Color(1f, 0.8f, 0.4f, 1f);
    public static Color colorCrossHair = new Color(0.85f, 0.92f, 1f, 1f);
    public static Color colorCrossHair2 = new Color(1f, 0.55f, 0.25f, 1f);
    public static Color colorDisable = new Color(0.5f, 0.5f, 0.5f, 1f);
    public static Color colorNumBackCrashX = new Color(0.96f, 0.9f, 0.78f, 1f);
    public static Color colorNumBackCrashY = new Color(0.9f, 0.83f, 0.7f, 1f);
    public static Color colorNumBackPaint = new Color(0.75f, 0.86f, 0.96f, 1f);

    const float COMBO_TIME = 2.5f;          // same as the combo label fade in MakeGame.OnCombo
    const int SCORE_PER_CELL = 100;
    const float FEVER_PER_CELL = 0.04f;
    const float FEVER_WRONG = 0.1f;
    const float FEVER_DECAY = 0.02f;        // per second outside fever
    const float FEVER_TIME = 10f;           // seconds a full gauge lasts in fever
    const float GENERATED_DENSITY = 0.6f;
    const float MAX_SCALE = 2f;

    public Transform ParentObject;
    public Transform PrefabObject;
    public Transform PrefabFontObject;
    public Transform ParentObject_NemoScale;
    public Transform ParentObject_Nemo;
    public Transform ParentObject_Hint;
    public Transform ParentObject_HintXScale;
    public Transform ParentObject_HintX;
    public Transform ParentObject_HintYScale;
    public Transform ParentObject_HintY;
    public Transform ParentObject_Line;
    public Transform ParentObject_LineXScale;
    public Transform ParentObject_LineX;
    public Transform ParentObject_LineYScale;
    public Transform ParentObject_LineY;

    public List<Transform> arrFormHintX = new List<Transform>();
    public List<Transform> arrFormHintY = new List<Transform>();
    public List<UILabel> arrLabelHintX = new List<UILabel>();
    public List<UILabel> arrLabelHintY = new List<UILabel>();
    public List<stPuzzleFiveLine> arrPuzzleFineLineX = new List<stPuzzleFiveLine>();
    public List<stPuzzleFiveLine> arrPuzzleFineLineY = new List<stPuzzleFiveLine>();
    public Transform formDragLineNumber;
    // Cells broken during the running combo, keys 1..Count (MakeGame.activeSkill draws from it).
    public Dictionary<int, stPuzzle> m_dicCrashPuzzle = new Dictionary<int, stPuzzle>();
    public List<Transform> m_ListTrail = new List<Transform>();

    public bool isCrashEnd = false;
    public int save_Sector;
    public int save_KeyScore1;
    public int save_KeyScore2;
    public int save_KeyScore3;
    public int save_KeyScore4;
    public int save_KeyScore5;

    MakeGame scriptMakeGame;
    stPuzzle[,] m_arrPuzzle = null;
    bool[,] m_arrPattern = null;
    int m_nSizeX;
    int m_nSizeY;
    int m_nTotalCrash;

    readonly List<stCrashGroup> m_listCrashGroup = new List<stCrashGroup>();
    float m_fLastTapTime = -1f;

    int m_nCombo = 0;
    float m_fComboTime = 0f;

    float m_fFever = 0f;
    bool m_isFever = false;

    // View: board rectangle in the "Puzzle" root (pixels, screen centre = 0, y up), pan and zoom.
    Vector3 m_v3BoardTopLeft;
    float m_fViewW;
    float m_fViewH;
    Vector2 m_v2Offset = Vector2.zero;
    float m_fScale = 1f;
    float m_fSaveScale = 1f;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void Initialize(ref MakeGame game)
    {
        instance = this;
        scriptMakeGame = game;
    }

    // ------------------------------------------------------------------------------------------
    // Board access
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// The cell at x, y. Outside the board an empty entry (form and invokePuzzle null) comes back, as
    /// the effects' EndSFX and the line-clear check expect (they test the fields, not the entry).
    /// </summary>
    public stPuzzle getPuzzle(int x, int y)
    {
        if (null == m_arrPuzzle || x < 0 || y < 0 || x > m_nSizeX - 1 || y > m_nSizeY - 1)
        {
            return new stPuzzle();
        }
        return m_arrPuzzle[x, y];
    }

    public stPuzzle[,] getPuzzleArray()
    {
        return m_arrPuzzle;
    }

    public int GetPuzzleSizeX()
    {
        return m_nSizeX - 1;
    }

    public int GetPuzzleSizeY()
    {
        return m_nSizeY - 1;
    }

    /// <summary>
    /// Every cell to break has been broken and settled. A cell restored as Crash from saved data
    /// (not in a pending group) counts as broken too.
    /// </summary>
    public bool isClear()
    {
        if (null == m_arrPuzzle)
        {
            return false;
        }
        for (int x = 0; x < m_nSizeX; x++)
        {
            for (int y = 0; y < m_nSizeY; y++)
            {
                stPuzzle st = m_arrPuzzle[x, y];
                InvokePuzzle cell = st.invokePuzzle;
                if (null == cell || ePuzzleState.Crash != cell.resultState)
                {
                    continue;
                }
                if (cell.isFixCrash)
                {
                    continue;
                }
                if (ePuzzleState.Crash == cell.state && false == st.isStandByCrash)
                {
                    continue;
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// False where a released crash line must stop (after handling the cell): a still solid cell
    /// that is empty in the answer. Paint mode lines never stop.
    /// </summary>
    public bool isCrashable(int x, int y)
    {
        stPuzzle st = getPuzzle(x, y);
        if (null == st.invokePuzzle)
        {
            return false;
        }
        if (eGameInputType.Crash != GetInputType())
        {
            return true;
        }
        InvokePuzzle cell = st.invokePuzzle;
        if (ePuzzleState.Solid == cell.state && false == cell.isFixCrash && ePuzzleState.Paint == cell.resultState)
        {
            return false;
        }
        return true;
    }

    // ------------------------------------------------------------------------------------------
    // Make
    // ------------------------------------------------------------------------------------------

    public void Make()
    {
        instance = this;
        InvokePuzzle.arrObjectRunCrash.Clear();
        m_listCrashGroup.Clear();
        m_dicCrashPuzzle.Clear();
        m_ListTrail.Clear();
        arrFormHintX.Clear();
        arrFormHintY.Clear();
        arrLabelHintX.Clear();
        arrLabelHintY.Clear();
        arrPuzzleFineLineX.Clear();
        arrPuzzleFineLineY.Clear();
        isCrashEnd = false;
        m_nCombo = 0;
        m_fFever = 0f;
        m_isFever = false;
        m_fLastTapTime = -1f;

        MakePattern();

        m_nTotalCrash = 0;
        for (int x = 0; x < m_nSizeX; x++)
        {
            for (int y = 0; y < m_nSizeY; y++)
            {
                if (m_arrPattern[x, y])
                {
                    m_nTotalCrash++;
                }
            }
        }

        ManageScript.MyInformation.byPuzzleSizeX = (byte)m_nSizeX;
        ManageScript.MyInformation.byPuzzleSizeY = (byte)m_nSizeY;
        ManageScript.MyInformation.tTotalCrashCount = (short)m_nTotalCrash;
        // The HUD's size caption (MakeGame keeps it and draws it once its label exists).
        if (null != scriptMakeGame)
        {
            scriptMakeGame.updatePuzzleSize(m_nSizeX, m_nSizeY);
        }

        MakeLayout();
        MakeCells();
        MakeHints();
        MakeFiveLines();
        MakeDragLineNumber();
        MakeKeys();

        ManageInputPuzzle.puzzle = m_arrPuzzle;
        ApplyView();
    }

    /// <summary>
    /// Size and answer of the board: the fixed puzzle the stage names in the design tables, or a
    /// generated pattern (PvP: the server's size and count of cells to break; AI match: the size
    /// picked by the caller).
    /// </summary>
    void MakePattern()
    {
        ManageInformation info = ManageScript.MyInformation;
        eStageType stage = info.typeStage;
        int sizeX = 0;
        int sizeY = 0;
        int count = -1;
        bool[,] pattern = null;

        if (eStageType.multi == stage)
        {
            sizeX = info.byPuzzleSizeX;
            sizeY = info.byPuzzleSizeY;
            count = info.tTotalCrashCount;
        }
        else if (eStageType.multi_ai == stage)
        {
            sizeX = info.byPuzzleSizeX;
            sizeY = info.byPuzzleSizeY;
        }
        else if (eStageType.tower == stage)
        {
            if (MakeTower.towerType.tower_daily == info.currentTowerType)
            {
                designData.stDesignEventTower eventTower = info._eventManager._eventDailyTowerInfo.getEventTower((short)info.currentFloor);
                sizeX = eventTower.m_byPuzzleX;
                sizeY = eventTower.m_byPuzzleY;
            }
            else if (MakeTower.towerType.tower_period == info.currentTowerType)
            {
                designData.stDesignEventTower eventTower = info._eventManager.getPeriodTower().getEventTower((short)info.currentFloor);
                sizeX = eventTower.m_byPuzzleX;
                sizeY = eventTower.m_byPuzzleY;
            }
            else
            {
                designData.stDesignTower tower;
                if (info.design.m_dicDesignTower.TryGetValue(info.currentFloor, out tower))
                {
                    sizeX = tower.m_byPuzzleX;
                    sizeY = tower.m_byPuzzleY;
                }
            }
        }
        else
        {
            save_Sector = 0;
            // Puzzle type 0 is a generated board; fixed (1) and mixed (2) stages name a fixed puzzle
            // through MyInformation.fixedPuzzleIndex (MakePopUpStage). Without a stage row a fixed
            // puzzle keyed by the index is still used.
            bool isFixed = true;
            designData.stDesignMainStage mainStage;
            if (info.design.m_dicDesignMainStage.TryGetValue(info.currentStageinTable, out mainStage) && null != mainStage)
            {
                designData.stDesignStage designStage;
                if (mainStage.m_dicDesignStage.TryGetValue((short)1, out designStage))
                {
                    sizeX = designStage.m_byPuzzleX;
                    sizeY = designStage.m_byPuzzleY;
                    save_Sector = designStage.m_tSector;
                    isFixed = 0 != designStage.m_byPuzzleType;
                }
            }
            if (isFixed)
            {
                pattern = LoadFixedPattern(info.fixedPuzzleIndex);
                if (null == pattern)
                {
                    pattern = LoadFixedPattern(info.currentStageinTable);
                }
            }
        }

        if (null != pattern)
        {
            m_arrPattern = pattern;
            m_nSizeX = pattern.GetLength(0);
            m_nSizeY = pattern.GetLength(1);
            return;
        }

        if (1 > sizeX) sizeX = (eSceneType.tutorial == info.typeScene) ? 5 : 10;
        if (1 > sizeY) sizeY = (eSceneType.tutorial == info.typeScene) ? 5 : 10;
        if (0 > count) count = Mathf.RoundToInt(sizeX * sizeY * GENERATED_DENSITY);

        // A normal stage draws its board from the stage's own seed, so a resumed session
        // (ManageInformation.LoadSingleData) gets the same answer back.
        MersenneTwister random = ManageScript.MersenneTwister;
        if (eStageType.multi != stage && eStageType.multi_ai != stage && eStageType.tower != stage)
        {
            random = new MersenneTwister(0 < info.fixedPuzzleIndex ? info.fixedPuzzleIndex : info.currentStageinTable);
        }

        m_nSizeX = sizeX;
        m_nSizeY = sizeY;
        m_arrPattern = GeneratePattern(sizeX, sizeY, count, random);

        // The tutorial's own steps break cells [0,0],[0,1],[0,2],[0,4] and show a wrong break on [0,3].
        if (eSceneType.tutorial == info.typeScene && 5 <= sizeY)
        {
            m_arrPattern[0, 0] = true;
            m_arrPattern[0, 1] = true;
            m_arrPattern[0, 2] = true;
            m_arrPattern[0, 3] = false;
            m_arrPattern[0, 4] = true;
        }
    }

    /// <summary>Exactly count cells to break, placed at random.</summary>
    bool[,] GeneratePattern(int sizeX, int sizeY, int count, MersenneTwister random)
    {
        bool[,] pattern = new bool[sizeX, sizeY];
        int total = sizeX * sizeY;
        count = Mathf.Max(0, Mathf.Min(total, count));
        int[] order = new int[total];
        for (int i = 0; i < total; i++)
        {
            order[i] = i;
        }
        for (int i = 0; i < count; i++)
        {
            int j = random.Next(i, total);
            int temp = order[i];
            order[i] = order[j];
            order[j] = temp;
            pattern[order[i] % sizeX, order[i] / sizeX] = true;
        }
        return pattern;
    }

    /// <summary>
    /// The answer of fixed puzzle index from designData.m_dicDesignFixedPuzzle, [x, y] true = a cell
    /// to break; null when the table has no such puzzle.
    /// </summary>
    bool[,] LoadFixedPattern(short index)
    {
        designData.stDesignFixedPuzzle fixedPuzzle;
        if (!ManageScript.MyInformation.design.m_dicDesignFixedPuzzle.TryGetValue(index, out fixedPuzzle) || null == fixedPuzzle
            || 1 > fixedPuzzle.m_byPuzzleX || 1 > fixedPuzzle.m_byPuzzleY)
        {
            return null;
        }
        bool[,] pattern = new bool[fixedPuzzle.m_byPuzzleX, fixedPuzzle.m_byPuzzleY];
        for (int x = 0; x < fixedPuzzle.m_byPuzzleX; x++)
        {
            for (int y = 0; y < fixedPuzzle.m_byPuzzleY; y++)
            {
                pattern[x, y] = fixedPuzzle.isCrash(x, y);
            }
        }
        return pattern;
    }

    static bool IsMulti
    {
        get { return eStageType.multi == ManageScript.MyInformation.typeStage || eStageType.multi_ai == ManageScript.MyInformation.typeStage; }
    }

    void MakeLayout()
    {
        float width = MyScreen.width;
        float height = MyScreen.height;
        if (1f > width || 1f > height)
        {
            width = 720f;
            height = 1280f;
        }

        // The board box built by MakeGame ("Puzzle Background Center"): x 0.273 to 0.942 of the
        // screen width, y 0.364 to 0.808 of the height from the top.
        m_v3BoardTopLeft = new Vector3((0.273f - 0.5f) * width, (0.5f - 0.364f) * height, 0f);
        m_fViewW = 0.669f * width;
        m_fViewH = 0.444f * height;

        // Up to ten cells a side fit the box; bigger boards are panned, but a multi game's fits whole: the touch plane
        // MakeGame.MatchSetup lays over everything but the board leaves no border to pan with.
        float cellW = m_fViewW / (IsMulti ? m_nSizeX : Mathf.Min(m_nSizeX, 10));
        float cellH = m_fViewH / (IsMulti ? m_nSizeY : Mathf.Min(m_nSizeY, 10));
        puzzleSize = Mathf.Max(8, Mathf.FloorToInt(Mathf.Min(cellW, cellH)));

        m_v2Offset = Vector2.zero;
        m_fScale = 1f;
        m_fSaveScale = 1f;

        SetLocal(ParentObject_NemoScale, m_v3BoardTopLeft);
        SetLocal(ParentObject_HintXScale, m_v3BoardTopLeft);
        SetLocal(ParentObject_HintYScale, m_v3BoardTopLeft);
        SetLocal(ParentObject_LineXScale, m_v3BoardTopLeft);
        SetLocal(ParentObject_LineYScale, m_v3BoardTopLeft);
    }

    void MakeCells()
    {
        int size = puzzleSize;
        m_arrPuzzle = new stPuzzle[m_nSizeX, m_nSizeY];
        UIAtlas atlas = GetAtlas("game_bg/", "Prefab_Game_BG_01");
        // A multi game lays its touch plane at -100 over everything for the whole match (MakeGame.MatchSetup): there the
        // cells lie in front of it, at -101, so a press on the board still reaches them.
        float z = IsMulti ? -101f : 20f;

        for (int x = 0; x < m_nSizeX; x++)
        {
            for (int y = 0; y < m_nSizeY; y++)
            {
                Transform form = NewSprite(string.Format("Puzzle {0} {1}", x, y), ParentObject_Nemo);
                // z 20 (a multi game's: above): behind the hint borders MakeGame puts at -25 (a press
                // there pans) and the skill blocks at 10, in front of the board box at 30.
                form.localPosition = new Vector3((x + 0.5f) * size, -(y + 0.5f) * size, z);
                form.gameObject.tag = "Puzzle";
                RemoveLayout(form, true);

                UISprite sprite = form.gameObject.GetComponent<UISprite>();
                if (null != atlas)
                {
                    sprite.atlas = atlas;
                }
                sprite.spriteName = SolidSpriteName(x, y);
                sprite.type = UISprite.Type.Simple;
                sprite.pivot = UIWidget.Pivot.Center;
                sprite.depth = 0;
                sprite.color = Color.white;
                sprite.SetDimensions(size, size);

                BoxCollider collider = form.gameObject.GetComponent<BoxCollider>();
                if (null == collider)
                {
                    collider = form.gameObject.AddComponent<BoxCollider>();
                }
                collider.center = Vector3.zero;
                collider.size = new Vector3(size, size, 1f);

                InvokePuzzle cell = form.gameObject.AddComponent<InvokePuzzle>();
                cell.indexX = x;
                cell.indexY = y;
                cell.resultState = m_arrPattern[x, y] ? ePuzzleState.Crash : ePuzzleState.Paint;
                cell.state = ePuzzleState.Solid;
                cell.dragState = ePuzzleState.Solid;
                cell.scriptMakeGame = scriptMakeGame;

                cell.scriptWithMethodToInvoke = cell;
                cell.methodToInvoke = "OnPuzzle";
                cell.scriptWithMethodToInvoke_DragLine = cell;
                cell.methodToInvoke_DragLine = "OnPuzzleDragLine";
                cell.scriptWithMethodToInvoke_DragLineDelete = cell;
                cell.methodToInvoke_DragLineDelete = "OnPuzzleDragLineDelete";
                cell.scriptWithMethodToInvoke_DragRelease = cell;
                cell.methodToInvoke_DragRelease = "OnPuzzleDragRelease";
                cell.scriptWithMethodToInvoke_DragPaintDeleteLine = cell;
                cell.methodToInvoke_DragPaintDeleteLine = "OnPuzzleDragPaintDeleteLine";
                cell.scriptWithMethodToInvoke_DragPaintDeleteRelease = cell;
                cell.methodToInvoke_DragPaintDeleteRelease = "OnPuzzleDragPaintDeleteRelease";
                cell.scriptWithMethodToInvoke_DragCrossHair = cell;
                cell.methodToInvoke_DragCrossHair = "OnPuzzleDragCrossHair";
                cell.scriptWithMethodToInvoke_DragCrossHairDelete = cell;
                cell.methodToInvoke_DragCrossHairDelete = "OnPuzzleDragCrossHairDelete";

                stPuzzle st = new stPuzzle();
                st.form = form;
                st.invokePuzzle = cell;
                st.nguiSprite = sprite;
                m_arrPuzzle[x, y] = st;
            }
        }
    }

    /// <summary>Run lengths of cells to break along a column (isColumn) or a row.</summary>
    List<int> GetRuns(int index, bool isColumn)
    {
        List<int> runs = new List<int>();
        int length = isColumn ? m_nSizeY : m_nSizeX;
        int run = 0;
        for (int i = 0; i < length; i++)
        {
            bool filled = isColumn ? m_arrPattern[index, i] : m_arrPattern[i, index];
            if (filled)
            {
                run++;
            }
            else if (0 < run)
            {
                runs.Add(run);
                run = 0;
            }
        }
        if (0 < run)
        {
            runs.Add(run);
        }
        if (0 == runs.Count)
        {
            runs.Add(0);
        }
        return runs;
    }

    void MakeHints()
    {
        int size = puzzleSize;
        float height = 1f > MyScreen.height ? 1280f : MyScreen.height;
        float width = 1f > MyScreen.width ? 720f : MyScreen.width;
        // Column hints sit in the strip above the board (0.228 to 0.35 of the height from the top),
        // row hints in the strip left of it (0.055 to 0.25 of the width).
        int hintH = Mathf.FloorToInt(0.118f * height);
        int hintW = Mathf.FloorToInt(0.19f * width);
        float gapY = 0.016f * height;
        float gapX = 0.025f * width;
        int fontSize = Mathf.Max(10, Mathf.Min(size / 2, 28));
        UIAtlas atlas = GetAtlas("game_renewal_01/", "Prefab_UI_01_Image");

        for (int x = 0; x < m_nSizeX; x++)
        {
            Vector3 pos = new Vector3((x + 0.5f) * size, gapY, 0f);
            Transform form = MakeHintBack(string.Format("Puzzle Hint X {0}", x), ParentObject_HintX, atlas, pos, UIWidget.Pivot.Bottom, size - 2, hintH, colorNumBackCrashX);
            arrFormHintX.Add(form);

            List<int> runs = GetRuns(x, true);
            UILabel label = MakeHintLabel(string.Format("Puzzle Hint X Label {0}", x), ParentObject_HintX, pos + new Vector3(0f, 4f, -1f), UIWidget.Pivot.Bottom, fontSize);
            label.text = string.Join("\n", runs.ConvertAll(r => r.ToString()).ToArray());
            arrLabelHintX.Add(label);
        }

        for (int y = 0; y < m_nSizeY; y++)
        {
            Vector3 pos = new Vector3(-gapX, -(y + 0.5f) * size, 0f);
            Transform form = MakeHintBack(string.Format("Puzzle Hint Y {0}", y), ParentObject_HintY, atlas, pos, UIWidget.Pivot.Right, hintW, size - 2, colorNumBackCrashY);
            arrFormHintY.Add(form);

            List<int> runs = GetRuns(y, false);
            UILabel label = MakeHintLabel(string.Format("Puzzle Hint Y Label {0}", y), ParentObject_HintY, pos + new Vector3(-4f, 0f, -1f), UIWidget.Pivot.Right, fontSize);
            label.text = string.Join(" ", runs.ConvertAll(r => r.ToString()).ToArray());
            arrLabelHintY.Add(label);
        }
    }

    Transform MakeHintBack(string name, Transform parent, UIAtlas atlas, Vector3 pos, UIWidget.Pivot pivot, int w, int h, Color color)
    {
        Transform form = NewSprite(name, parent);
        form.localPosition = pos;
        RemoveLayout(form, false);
        UISprite sprite = form.gameObject.GetComponent<UISprite>();
        if (null != atlas)
        {
            sprite.atlas = atlas;
        }
        sprite.spriteName = "game_box_4";
        sprite.type = UISprite.Type.Sliced;
        sprite.pivot = pivot;
        sprite.depth = 0;
        sprite.color = color;
        sprite.SetDimensions(w, h);

        // Highlight and mode colours are set through this tween (from = to, then enabled).
        TweenColor tween = form.gameObject.GetComponent<TweenColor>();
        if (null == tween)
        {
            tween = form.gameObject.AddComponent<TweenColor>();
        }
        tween.from = tween.to = (eGameInputType.Paint == GetInputType()) ? colorNumBackPaint : color;
        tween.duration = 0f;
        tween.style = UITweener.Style.Once;
        tween.enabled = true;
        return form;
    }

    UILabel MakeHintLabel(string name, Transform parent, Vector3 pos, UIWidget.Pivot pivot, int fontSize)
    {
        Transform form = NewLabel(name, parent);
        form.localPosition = pos;
        UILabel label = form.gameObject.GetComponent<UILabel>();
        label.pivot = pivot;
        label.alignment = (UIWidget.Pivot.Right == pivot) ? NGUIText.Alignment.Right : NGUIText.Alignment.Center;
        label.fontSize = fontSize;
        label.depth = 2;
        label.color = Color.black;
        return label;
    }

    void MakeFiveLines()
    {
        int size = puzzleSize;
        UIAtlas atlas = GetAtlas("game_renewal_01/", "Prefab_UI_01_Image");
        Color color = new Color(0.25f, 0.2f, 0.15f, 1f);

        for (int x = 5; x < m_nSizeX; x += 5)
        {
            stPuzzleFiveLine line = new stPuzzleFiveLine();
            line.form = MakeLine(string.Format("Puzzle Five Line X {0}", x), ParentObject_LineX, atlas, new Vector3(x * size, 0f, -2f), UIWidget.Pivot.Top, 3, m_nSizeY * size, color);
            arrPuzzleFineLineX.Add(line);
        }
        for (int y = 5; y < m_nSizeY; y += 5)
        {
            stPuzzleFiveLine line = new stPuzzleFiveLine();
            line.form = MakeLine(string.Format("Puzzle Five Line Y {0}", y), ParentObject_LineY, atlas, new Vector3(0f, -y * size, -2f), UIWidget.Pivot.Left, m_nSizeX * size, 3, color);
            arrPuzzleFineLineY.Add(line);
        }
    }

    Transform MakeLine(string name, Transform parent, UIAtlas atlas, Vector3 pos, UIWidget.Pivot pivot, int w, int h, Color color)
    {
        Transform form = NewSprite(name, parent);
        form.localPosition = pos;
        RemoveLayout(form, false);
        UISprite sprite = form.gameObject.GetComponent<UISprite>();
        if (null != atlas)
        {
            sprite.atlas = atlas;
        }
        sprite.spriteName = "game_box_4";
        sprite.type = UISprite.Type.Sliced;
        sprite.pivot = pivot;
        sprite.depth = 3;
        sprite.color = color;
        sprite.SetDimensions(w, h);
        return form;
    }

    /// <summary>
    /// The bubble that shows the length of the line being dragged. ManageInputPuzzle moves it with
    /// its UIAnchor.pixelOffset (pixels from the screen's top-left) and fills its child label.
    /// </summary>
    void MakeDragLineNumber()
    {
        Transform form = NewSprite("Drag Line Number", ParentObject);
        form.localPosition = new Vector3(0f, 0f, -30f);
        RemoveLayout(form, false);
        UISprite sprite = form.gameObject.GetComponent<UISprite>();
        UIAtlas atlas = GetAtlas("game_renewal_01/", "Prefab_UI_01_Image");
        if (null != atlas)
        {
            sprite.atlas = atlas;
        }
        sprite.spriteName = "game_box_4";
        sprite.type = UISprite.Type.Sliced;
        sprite.pivot = UIWidget.Pivot.Center;
        sprite.depth = 40;
        sprite.color = Color.white;
        sprite.SetDimensions(puzzleSize * 2, puzzleSize);

        UIAnchor anchor = form.gameObject.GetComponent<UIAnchor>();
        if (null == anchor)
        {
            anchor = form.gameObject.AddComponent<UIAnchor>();
        }
        anchor.enabled = true;
        anchor.side = UIAnchor.Side.TopLeft;
        anchor.relativeOffset = Vector2.zero;
        anchor.pixelOffset = Vector2.zero;
        anchor.runOnlyOnce = false;

        Transform labelForm = NewLabel("Drag Line Number Label", form);
        labelForm.localPosition = new Vector3(0f, 0f, -1f);
        UILabel label = labelForm.gameObject.GetComponent<UILabel>();
        label.pivot = UIWidget.Pivot.Center;
        label.alignment = NGUIText.Alignment.Center;
        label.fontSize = Mathf.Max(12, puzzleSize / 2);
        label.depth = 41;
        label.color = Color.black;
        label.text = string.Empty;

        formDragLineNumber = form;
        form.gameObject.SetActive(false);
    }

    /// <summary>
    /// Key thresholds of the score bar: breaking every cell one by one scores 100 each, which is
    /// key 3 (the end of the first bar); combos, double taps and fever reach keys 4 and 5.
    /// </summary>
    void MakeKeys()
    {
        int baseScore = Mathf.Max(1, m_nTotalCrash) * SCORE_PER_CELL;
        save_KeyScore1 = Mathf.RoundToInt(baseScore * 0.5f);
        save_KeyScore2 = Mathf.RoundToInt(baseScore * 0.8f);
        save_KeyScore3 = baseScore;
        save_KeyScore4 = Mathf.RoundToInt(baseScore * 1.3f);
        save_KeyScore5 = Mathf.RoundToInt(baseScore * 1.6f);
    }

    // ------------------------------------------------------------------------------------------
    // Crash flow
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// Registers the straight line start..end as one pending crash. b is true for the player's own
    /// moves (taps, drags, bomb, vision), which count towards the combo; items and skills pass false.
    /// A tap within ManageInputPuzzle._minTime of the previous tap is a double tap.
    /// </summary>
    public void AddCrash(InvokePuzzle start, InvokePuzzle end, bool b)
    {
        if (null == start || null == end)
        {
            return;
        }

        List<InvokePuzzle> cells = new List<InvokePuzzle>();
        if (start.indexY == end.indexY)
        {
            int step = end.indexX >= start.indexX ? 1 : -1;
            for (int x = start.indexX; ; x += step)
            {
                cells.Add(getPuzzle(x, start.indexY).invokePuzzle);
                if (x == end.indexX)
                {
                    break;
                }
            }
        }
        else if (start.indexX == end.indexX)
        {
            int step = end.indexY >= start.indexY ? 1 : -1;
            for (int y = start.indexY; ; y += step)
            {
                cells.Add(getPuzzle(start.indexX, y).invokePuzzle);
                if (y == end.indexY)
                {
                    break;
                }
            }
        }
        else
        {
            cells.Add(start);
            cells.Add(end);
        }

        bool isDoubleTab = false;
        if (b && start == end)
        {
            if (0f <= m_fLastTapTime && ManageInputPuzzle._minTime >= Time.time - m_fLastTapTime)
            {
                isDoubleTab = true;
                m_fLastTapTime = -1f;
            }
            else
            {
                m_fLastTapTime = Time.time;
            }
        }

        AddGroup(cells, b, isDoubleTab);
    }

    public void AddCrash(List<InvokePuzzle> cells, bool b)
    {
        if (null == cells)
        {
            return;
        }
        AddGroup(cells, b, false);
    }

    void AddGroup(List<InvokePuzzle> cells, bool isCombo, bool isDoubleTab)
    {
        if (isCrashEnd || null == m_arrPuzzle || eGameInputType.Crash != GetInputType())
        {
            return;
        }

        List<InvokePuzzle> pending = new List<InvokePuzzle>();
        foreach (InvokePuzzle cell in cells)
        {
            if (null == cell || pending.Contains(cell))
            {
                continue;
            }
            stPuzzle st = getPuzzle(cell.indexX, cell.indexY);
            if (null == st || st.isStandByCrash || cell.isFixCrash)
            {
                continue;
            }
            // Solid: not handled yet (the cell's own handler runs a frame later, or, under the
            // modified rule, only draws the crash). Crash: the normal rule's items set it first.
            if (ePuzzleState.Solid != cell.state && (ManageScript.isRuleModify || ePuzzleState.Crash != cell.state))
            {
                continue;
            }
            pending.Add(cell);
        }
        if (0 == pending.Count)
        {
            return;
        }

        // Item and skill crashes made in the same frame (e.g. the line-clear item) form one move.
        stCrashGroup group = null;
        if (!isCombo && 0 < m_listCrashGroup.Count)
        {
            stCrashGroup last = m_listCrashGroup[m_listCrashGroup.Count - 1];
            if (!last.isCombo && last.fTime == Time.time)
            {
                group = last;
            }
        }
        if (null == group)
        {
            group = new stCrashGroup();
            group.fTime = Time.time;
            group.isCombo = isCombo;
            group.isDoubleTab = isDoubleTab;
            m_listCrashGroup.Add(group);
        }
        foreach (InvokePuzzle cell in pending)
        {
            getPuzzle(cell.indexX, cell.indexY).isStandByCrash = true;
            group.cells.Add(cell);
        }
    }

    /// <summary>Settles every pending crash now ("제거").</summary>
    public void OnPuzzle()
    {
        while (0 < m_listCrashGroup.Count)
        {
            stCrashGroup group = m_listCrashGroup[0];
            m_listCrashGroup.RemoveAt(0);
            SettleGroup(group);
        }
    }

    /// <summary>
    /// bCrash true settles the cells at once (as a move that counts towards the combo when bCombo),
    /// false cancels them back to solid.
    /// </summary>
    public void puzzleCrash(bool bCrash, List<InvokePuzzle> cells, bool bCombo)
    {
        if (null == cells || null == m_arrPuzzle)
        {
            return;
        }
        stCrashGroup group = new stCrashGroup();
        group.fTime = Time.time;
        group.isCombo = bCombo;
        foreach (InvokePuzzle cell in cells)
        {
            if (null == cell || group.cells.Contains(cell))
            {
                continue;
            }
            RemoveFromGroups(cell);
            group.cells.Add(cell);
        }
        if (bCrash)
        {
            SettleGroup(group);
        }
        else
        {
            CancelGroup(group);
        }
    }

    public void puzzleCrash(bool bCrash, InvokePuzzle start, InvokePuzzle end, bool bCombo)
    {
        if (null == start || null == end)
        {
            return;
        }
        List<InvokePuzzle> cells = new List<InvokePuzzle>();
        int stepX = Math.Sign(end.indexX - start.indexX);
        int stepY = Math.Sign(end.indexY - start.indexY);
        int x = start.indexX;
        int y = start.indexY;
        while (true)
        {
            InvokePuzzle cell = getPuzzle(x, y).invokePuzzle;
            if (null != cell)
            {
                cells.Add(cell);
            }
            if ((x == end.indexX && y == end.indexY) || (0 != stepX && 0 != stepY))
            {
                break;
            }
            x += stepX;
            y += stepY;
        }
        if (!cells.Contains(end))
        {
            cells.Add(end);
        }
        puzzleCrash(bCrash, cells, bCombo);
    }

    /// <summary>Cancel button: every pending crash goes back to solid.</summary>
    public void puzzleCrashCancel()
    {
        while (0 < m_listCrashGroup.Count)
        {
            stCrashGroup group = m_listCrashGroup[0];
            m_listCrashGroup.RemoveAt(0);
            CancelGroup(group);
        }
    }

    void RemoveFromGroups(InvokePuzzle cell)
    {
        for (int i = m_listCrashGroup.Count - 1; i >= 0; i--)
        {
            m_listCrashGroup[i].cells.Remove(cell);
            if (0 == m_listCrashGroup[i].cells.Count)
            {
                m_listCrashGroup.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Walks the move's cells in order. Under the modified rule (cells stay solid while pending) a
    /// cell to break is fixed and the first empty cell is a wrong break that ends the line; the rest
    /// goes back to solid. Under the normal rule the cells already took their state on input.
    /// </summary>
    void SettleGroup(stCrashGroup group)
    {
        List<InvokePuzzle> crashed = new List<InvokePuzzle>();
        bool isWrong = false;
        bool isStop = false;

        foreach (InvokePuzzle cell in group.cells)
        {
            if (null == cell)
            {
                continue;
            }
            stPuzzle st = getPuzzle(cell.indexX, cell.indexY);
            if (null == st)
            {
                continue;
            }
            st.isStandByCrash = false;

            if (isStop)
            {
                CancelCell(cell);
                continue;
            }
            if (cell.isFixCrash)
            {
                continue;
            }

            if (ManageScript.isRuleModify)
            {
                if (ePuzzleState.Solid != cell.state)
                {
                    RemoveCrashing(cell);
                    continue;
                }
                if (ePuzzleState.Crash == cell.resultState)
                {
                    cell.fixCrash();
                    crashed.Add(cell);
                }
                else
                {
                    RemoveCrashing(cell);
                    cell.sfxCrashCancel();
                    cell.sfxBombCancel();
                    cell.sfxVisionCancel();
                    cell.failCrash();
                    isWrong = true;
                    isStop = true;
                }
            }
            else
            {
                if (ePuzzleState.Crash == cell.state)
                {
                    cell.fixCrash();
                    crashed.Add(cell);
                }
                else if (ePuzzleState.FailCrash == cell.state)
                {
                    isWrong = true;
                }
                else
                {
                    RemoveCrashing(cell);
                }
            }
        }

        ApplyMove(crashed, isWrong, group.isCombo, group.isDoubleTab);
    }

    void CancelGroup(stCrashGroup group)
    {
        foreach (InvokePuzzle cell in group.cells)
        {
            if (null == cell)
            {
                continue;
            }
            stPuzzle st = getPuzzle(cell.indexX, cell.indexY);
            if (null != st)
            {
                st.isStandByCrash = false;
            }
            if (!cell.isFixCrash)
            {
                CancelCell(cell);
            }
        }
    }

    void CancelCell(InvokePuzzle cell)
    {
        RemoveCrashing(cell);
        if (!ManageScript.isRuleModify && ePuzzleState.Crash == cell.state && !cell.isFixCrash)
        {
            cell.state = ePuzzleState.Solid;
            cell.isClear = false;
            if (eStageType.normal == ManageScript.MyInformation.typeStage)
            {
                ManageScript.MyInformation.SaveSingleData(cell.indexX, cell.indexY, ' ');
            }
        }
        if (ePuzzleState.Solid == cell.state)
        {
            UISprite sprite = cell.gameObject.GetComponent<UISprite>();
            sprite.spriteName = SolidSpriteName(cell.indexX, cell.indexY);
            sprite.color = Color.white;
            cell.sfxCrashCancel();
            cell.sfxBombCancel();
            cell.sfxVisionCancel();
        }
        cell.dragState = cell.state;
    }

    /// <summary>Removes the fading "crashing" overlay that InvokePuzzle.runCrash put on the cell.</summary>
    void RemoveCrashing(InvokePuzzle cell)
    {
        Transform overlay = cell.transform.FindChild("crashing");
        if (null == overlay)
        {
            return;
        }
        InvokePuzzle.arrObjectRunCrash.Remove(overlay.gameObject);
        overlay.name = "crashing_removed";
        Destroy(overlay.gameObject);
    }

    /// <summary>Combo, score, fever, trail and damage of one settled move.</summary>
    void ApplyMove(List<InvokePuzzle> crashed, bool isWrong, bool isCombo, bool isDoubleTab)
    {
        MakeGame game = GetGame();
        ManageInformation info = ManageScript.MyInformation;

        if (isWrong)
        {
            EndCombo();
            if (!m_isFever)
            {
                SetFever(m_fFever - FEVER_WRONG);
            }
        }

        int count = crashed.Count;
        if (0 == count)
        {
            return;
        }

        if (isCombo && !isWrong)
        {
            if (0 < m_nCombo && COMBO_TIME < Time.time - m_fComboTime)
            {
                EndCombo();
            }
            if (0 == m_nCombo)
            {
                m_dicCrashPuzzle.Clear();
            }
            m_nCombo++;
            m_fComboTime = Time.time;
            if (2 <= m_nCombo && info.maxCombo < m_nCombo)
            {
                info.maxCombo = m_nCombo;
            }
            foreach (InvokePuzzle cell in crashed)
            {
                m_dicCrashPuzzle.Add(m_dicCrashPuzzle.Count + 1, getPuzzle(cell.indexX, cell.indexY));
            }
        }
        if (isDoubleTab)
        {
            info.sumDouble++;
        }

        // Score: 100 a cell, +10% a combo step, +10% on a double tap, doubled in fever.
        float rate = 1f + 0.1f * Mathf.Max(0, m_nCombo - 1);
        if (isDoubleTab) rate *= 1.1f;
        if (m_isFever) rate *= 2f;
        int score = Mathf.FloorToInt(count * SCORE_PER_CELL * rate);
        info.score += score;

        // A combo is two or more successful moves in a row.
        Attack(count, isDoubleTab, 2 <= m_nCombo ? m_nCombo : 0);

        // A tower board cleared with floor monsters left: once the damage has landed, the retry
        // (MakeGame.CheckTowerRemainDamageEnd checks the monsters again).
        if (null != game && eStageType.tower == info.typeStage && isClear() && 0 < game.nTowerMonsterTotalCount - game.killMonster)
        {
            game.StartCoroutine("CheckTowerRemainDamageEnd");
        }

        if (!m_isFever)
        {
            SetFever(m_fFever + FEVER_PER_CELL * count);
        }

        // The trail carries the score to the counter (ManageCurve dequeues it at its end).
        bool isTrail = MakeTrail(crashed[count - 1], count);
        if (null != game)
        {
            if (isCombo && !isWrong && 2 <= m_nCombo)
            {
                game.OnCombo(m_nCombo);
            }
            if (isTrail)
            {
                info.m_QueueScore.Enqueue(score);
            }
            else
            {
                game.MakeTrailScoreLabel(score);
            }
            game.updateScore();
        }
    }

    /// <summary>
    /// A combo ends when a move goes wrong or COMBO_TIME passes without a new one; it then turns
    /// into skill blocks on the cells broken during it (MakeGame.activeSkill).
    /// </summary>
    void EndCombo()
    {
        if (0 == m_nCombo)
        {
            return;
        }
        int combo = m_nCombo;
        m_nCombo = 0;
        MakeGame game = GetGame();
        if (null != game && eSceneType.tutorial != ManageScript.MyInformation.typeScene)
        {
            game.activeSkill(combo);
        }
    }

    /// <summary>
    /// Damage of a move to the foe. PvP sends the move to the server, which computes the damage.
    /// Otherwise BattleCalculation gives it and the own character's attack applies it when its
    /// animation lands (OnAttackHit).
    /// </summary>
    void Attack(int count, bool isDoubleTab, int combo)
    {
        MakeGame game = GetGame();
        ManageInformation info = ManageScript.MyInformation;

        if (eStageType.multi == info.typeStage)
        {
            if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
            {
                networkMain.Instance.net.SendPvpGame((short)count, isDoubleTab, (short)combo);
            }
            else
            {
                networkMain.Instance.pvp_net.SendPvpGame((short)count, isDoubleTab, (short)combo);
            }
            if (null != game && null != game.sfxBattle)
            {
                game.sfxBattle.attackMove(ManageSFXBattle.SFXtype.sfx_own_action, null, null);
            }
            return;
        }

        if (null == game || null == game.sfxBattle)
        {
            return;
        }

        int damage = BattleCalculation.getDamage(info.CurrentPlayCharacter, info.curOtherId, (short)count, (short)Mathf.Max(1, m_nTotalCrash), isDoubleTab, (short)combo);

        int myHp = info.curHp;
        int otherHp = info.curOtherHp;
        short skillType = 0;
        BattleCalculation.getSkillForAttack(ref myHp, ref otherHp, ref damage, ref skillType);
        if (myHp != info.curHp && 0 < info.maxHp)
        {
            info.curHp = Mathf.Min(myHp, info.maxHp);
            game.updateMyHP((float)info.curHp / info.maxHp);
        }

        // Completing the board first is a finishing blow, as the AI's is (AiPvp).
        if (eStageType.multi_ai == info.typeStage && isClear())
        {
            damage = Mathf.Max(damage, info.curOtherHp);
        }
        object[] param = { -damage };
        if (eStageType.multi_ai == info.typeStage && 0 >= info.curOtherHp - damage)
        {
            game.sfxBattle.finish(ManageSFXBattle.SFXtype.sfx_own_action, OnAttackHit, param);
            game.sfxBattle.hide(ManageSFXBattle.SFXtype.sfx_other_action);
            game.sfxBattle.backGroundOut(ManageSFXBattle.SFXtype.sfx_background_out);
        }
        else
        {
            game.sfxBattle.attackMove(ManageSFXBattle.SFXtype.sfx_own_action, OnAttackHit, param);
        }
    }

    /// <summary>
    /// The attack lands: damage beyond the current monster's HP is carried in nRemainDamage for the
    /// next monster (MakeGame.nextMonster), then the foe's HP is updated.
    /// </summary>
    void OnAttackHit(int hp)
    {
        MakeGame game = GetGame();
        if (null == game)
        {
            return;
        }
        ManageInformation info = ManageScript.MyInformation;
        if (0 > hp)
        {
            bool isNext = eStageType.normal == info.typeStage || eStageType.hidden == info.typeStage;
            if (eStageType.tower == info.typeStage)
            {
                isNext = 1 < game.nTowerMonsterTotalCount - game.killMonster;
            }
            int over = -hp - info.curOtherHp;
            if (isNext && 0 < over)
            {
                info.nRemainDamage += over;
                hp = -info.curOtherHp;
            }
        }
        game.updateOtherHP(hp);
    }

    bool MakeTrail(InvokePuzzle cell, int count)
    {
        if (null == ManageScene.m_Instance || null == ManageScene.m_Instance.m_PrefabSFX_Trail || null == ManageScene.m_Instance.m_ParentObject_SFX)
        {
            return false;
        }
        for (int i = m_ListTrail.Count - 1; i >= 0; i--)
        {
            if (null == m_ListTrail[i])
            {
                m_ListTrail.RemoveAt(i);
            }
        }

        Transform trail = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_Trail, Vector3.zero, Quaternion.identity);
        trail.name = "Trail SFX";
        trail.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
        ManageScript.changeLayersRecursively(trail, LayerMask.NameToLayer("TransparentFX"));
        trail.position = cell.transform.position;

        // Without an animator and its controller the trail cannot run (ManageCurve drives it through
        // animator states), so none is kept and the score label is shown at once instead.
        Animator animator = trail.gameObject.GetComponentInChildren<Animator>();
        if (null == animator || null == animator.runtimeAnimatorController)
        {
            Destroy(trail.gameObject);
            return false;
        }
        ManageCurve curve = trail.gameObject.AddComponent<ManageCurve>();
        curve.init(count);
        curve.startTrail();
        m_ListTrail.Add(trail);
        return true;
    }

    void SetFever(float fever)
    {
        m_fFever = Mathf.Max(0f, Mathf.Min(1f, fever));
        MakeGame game = GetGame();
        if (null != game)
        {
            game.updateMyFever(m_fFever);
        }
        if (!m_isFever && 1f <= m_fFever)
        {
            m_isFever = true;
            ManageSFXFever sfx = GetFeverSFX(true);
            if (null != sfx)
            {
                sfx.OnFever();
            }
        }
    }

    ManageSFXFever GetFeverSFX(bool isCreate)
    {
        MakeGame game = GetGame();
        if (null == game || null == ManageScene.m_Instance)
        {
            return null;
        }
        ManageSFXFever sfx = game.getSFXFever();
        if (null == sfx && isCreate)
        {
            Transform prefab = ManageScene.m_Instance.m_PrefabSFX_Fever;
            if (null == prefab || null == prefab.gameObject.GetComponentInChildren<Animator>())
            {
                return null;
            }
            sfx = game.createSFXFever();
        }
        return sfx;
    }

    void Update()
    {
        if (null == m_arrPuzzle || null == ManageScript.MyInformation)
        {
            return;
        }

        if (!isCrashEnd)
        {
            while (0 < m_listCrashGroup.Count && fTimeCrash <= Time.time - m_listCrashGroup[0].fTime)
            {
                stCrashGroup group = m_listCrashGroup[0];
                m_listCrashGroup.RemoveAt(0);
                SettleGroup(group);
            }

            if (0 < m_nCombo && COMBO_TIME < Time.time - m_fComboTime)
            {
                EndCombo();
            }
        }

        if (isCrashEnd || ManageScript.MyInformation.isFeverHoldTime)
        {
            return;
        }
        if (m_isFever)
        {
            m_fFever -= Time.deltaTime / FEVER_TIME;
            if (0f >= m_fFever)
            {
                m_isFever = false;
                ManageSFXFever sfx = GetFeverSFX(false);
                if (null != sfx)
                {
                    sfx.OnFeverStop();
                }
            }
            SetFever(m_fFever);
        }
        else if (0f < m_fFever)
        {
            SetFever(m_fFever - FEVER_DECAY * Time.deltaTime);
        }
    }

    /// <summary>Ends every effect on the cells (crash, shield and bomb/vision).</summary>
    public void clearSFX()
    {
        if (null == m_arrPuzzle)
        {
            return;
        }
        foreach (stPuzzle st in m_arrPuzzle)
        {
            if (null != st.sfxCrash)
            {
                st.sfxCrash.EndSFX();
                st.sfxCrash = null;
            }
            if (null != st.sfxShield)
            {
                st.sfxShield.EndSFX();
                st.sfxShield = null;
            }
            if (null != st.sfxBomb)
            {
                st.sfxBomb.EndSFX();
                st.sfxBomb = null;
            }
        }
    }

    // ------------------------------------------------------------------------------------------
    // View: pan, zoom, arrows, intro
    // ------------------------------------------------------------------------------------------

    /// <summary>
    /// Pans by a screen delta: the cells and guides on both axes, the column hints along x only and
    /// the row hints along y only, kept so that the board cannot leave the view.
    /// </summary>
    public void movePuzzle(Vector2 delta)
    {
        m_v2Offset = m_v2Offset + new Vector2(delta.x / m_fScale, delta.y / m_fScale);
        ApplyView();
    }

    public void saveCurScale()
    {
        m_fSaveScale = m_fScale;
    }

    /// <summary>
    /// Pinch zoom from the scale saved by saveCurScale: spreading the fingers by half the screen
    /// width doubles it. The smallest scale shows the whole board.
    /// </summary>
    public void scalePuzzle(float pixelDelta, bool b)
    {
        float width = 1f > MyScreen.width ? 720f : MyScreen.width;
        float scale = m_fSaveScale * (1f + pixelDelta / (0.5f * width));
        float minScale = Mathf.Min(1f, Mathf.Min(m_fViewW / (m_nSizeX * puzzleSize), m_fViewH / (m_nSizeY * puzzleSize)));
        m_fScale = Mathf.Max(minScale, Mathf.Min(MAX_SCALE, scale));
        ApplyView();
    }

    void ApplyView()
    {
        float boardW = m_nSizeX * puzzleSize;
        float boardH = m_nSizeY * puzzleSize;
        float viewW = m_fViewW / m_fScale;
        float viewH = m_fViewH / m_fScale;
        // x: 0 shows the left edge, negative moves the board left; y: positive moves it up.
        float x = Mathf.Max(Mathf.Min(0f, viewW - boardW), Mathf.Min(0f, m_v2Offset.x));
        float y = Mathf.Min(Mathf.Max(0f, boardH - viewH), Mathf.Max(0f, m_v2Offset.y));
        m_v2Offset = new Vector2(x, y);

        Vector3 scale = new Vector3(m_fScale, m_fScale, 1f);
        SetScale(ParentObject_NemoScale, scale);
        SetScale(ParentObject_HintXScale, scale);
        SetScale(ParentObject_HintYScale, scale);
        SetScale(ParentObject_LineXScale, scale);
        SetScale(ParentObject_LineYScale, scale);

        SetLocal(ParentObject_Nemo, new Vector3(x, y, 0f));
        SetLocal(ParentObject_HintX, new Vector3(x, 0f, 0f));
        SetLocal(ParentObject_HintY, new Vector3(0f, y, 0f));
        SetLocal(ParentObject_LineX, new Vector3(x, y, 0f));
        SetLocal(ParentObject_LineY, new Vector3(x, y, 0f));

        changeMoveArrow();
    }

    /// <summary>
    /// Starts the move arrow of each side on which part of the board lies outside the view and ends
    /// the others (top-left arrow = left, top-right = right, left-top = up, left-bottom = down).
    /// </summary>
    public void changeMoveArrow()
    {
        MakeGame game = GetGame();
        if (null == game || null == m_arrPuzzle)
        {
            return;
        }
        float boardW = m_nSizeX * puzzleSize;
        float boardH = m_nSizeY * puzzleSize;
        float viewW = m_fViewW / m_fScale;
        float viewH = m_fViewH / m_fScale;
        const float epsilon = 0.5f;

        SetArrow(game.sfxMoveArrowTopLeft, m_v2Offset.x < -epsilon);
        SetArrow(game.sfxMoveArrowTopRight, m_v2Offset.x + boardW > viewW + epsilon);
        SetArrow(game.sfxMoveArrowLeftTop, m_v2Offset.y > epsilon);
        SetArrow(game.sfxMoveArrowLeftBottom, boardH - m_v2Offset.y > viewH + epsilon);
    }

    void SetArrow(ManageSFXMoveArrow arrow, bool isShow)
    {
        if (null == arrow)
        {
            return;
        }
        if (isShow)
        {
            arrow.SetStart();
        }
        else
        {
            arrow.SetEnd();
        }
    }

    /// <summary>Intro after Ready-Go: the cells turn in one after another from the top-left corner.</summary>
    public void runPuzzleRotation()
    {
        if (null == m_arrPuzzle)
        {
            return;
        }
        foreach (stPuzzle st in m_arrPuzzle)
        {
            if (null == st.form)
            {
                continue;
            }
            TweenRotation tween = st.form.gameObject.GetComponent<TweenRotation>();
            if (null == tween)
            {
                tween = st.form.gameObject.AddComponent<TweenRotation>();
            }
            st.form.localEulerAngles = new Vector3(0f, 90f, 0f);
            tween.from = new Vector3(0f, 90f, 0f);
            tween.to = Vector3.zero;
            tween.duration = 0.3f;
            tween.delay = 0.03f * (st.invokePuzzle.indexX + st.invokePuzzle.indexY);
            tween.style = UITweener.Style.Once;
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    // ------------------------------------------------------------------------------------------
    // Helpers
    // ------------------------------------------------------------------------------------------

    MakeGame GetGame()
    {
        if (null != scriptMakeGame)
        {
            return scriptMakeGame;
        }
        if (null != MakeGame.instance)
        {
            return MakeGame.instance;
        }
        return null != ManageScene.m_Instance ? ManageScene.m_Instance.m_MakeGame : null;
    }

    eGameInputType GetInputType()
    {
        MakeGame game = GetGame();
        return null != game ? game.inputType : eGameInputType.Crash;
    }

    /// <summary>The 5x5 checker of the board: "_2" where exactly one of x/5, y/5 is odd.</summary>
    static string SolidSpriteName(int x, int y)
    {
        bool oddX = 1 == x / 5 % 2;
        bool oddY = 1 == y / 5 % 2;
        return (oddX != oddY) ? "block_sample_3_2" : "block_sample_3";
    }

    static UIAtlas GetAtlas(string bundle, string asset)
    {
        GameObject obj = AssetBundleManager.Instance.GetAssetBundle(bundle, asset) as GameObject;
        return null != obj ? obj.GetComponent<UIAtlas>() : null;
    }

    static void SetLocal(Transform form, Vector3 position)
    {
        if (null != form)
        {
            form.localPosition = position;
        }
    }

    static void SetScale(Transform form, Vector3 scale)
    {
        if (null != form)
        {
            form.localScale = scale;
        }
    }

    /// <summary>A widget from the scene's NGUI sprite prefab (UISprite, anchor, stretch, tween, collider).</summary>
    static Transform NewSprite(string name, Transform parent)
    {
        Transform form;
        if (null != ManageScene.m_Instance && null != ManageScene.m_Instance.m_PrefabNGUISprite)
        {
            form = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, Vector3.zero, Quaternion.identity);
        }
        else
        {
            form = new GameObject(name).transform;
        }
        form.name = name;
        form.parent = parent;
        form.localPosition = Vector3.zero;
        form.localScale = Vector3.one;
        form.localRotation = Quaternion.identity;
        if (null == form.gameObject.GetComponent<UISprite>())
        {
            form.gameObject.AddComponent<UISprite>();
        }
        return form;
    }

    /// <summary>A label from the puzzle's font prefab.</summary>
    Transform NewLabel(string name, Transform parent)
    {
        Transform form;
        if (null != PrefabFontObject)
        {
            form = (Transform)Instantiate(PrefabFontObject, Vector3.zero, Quaternion.identity);
        }
        else
        {
            form = new GameObject(name).transform;
        }
        form.name = name;
        form.parent = parent;
        form.localPosition = Vector3.zero;
        form.localScale = Vector3.one;
        form.localRotation = Quaternion.identity;
        if (null == form.gameObject.GetComponent<UILabel>())
        {
            form.gameObject.AddComponent<UILabel>();
        }
        RemoveLayout(form, false);
        return form;
    }

    /// <summary>
    /// Board pieces are placed by position, so the prefab's screen anchor, stretch and colour tween
    /// are switched off; only cells keep a collider (the touch raycast must hit the cell, not a hint).
    /// </summary>
    static void RemoveLayout(Transform form, bool isKeepCollider)
    {
        UIAnchor anchor = form.gameObject.GetComponent<UIAnchor>();
        if (null != anchor)
        {
            anchor.enabled = false;
        }
        UIStretch stretch = form.gameObject.GetComponent<UIStretch>();
        if (null != stretch)
        {
            stretch.enabled = false;
        }
        TweenColor tween = form.gameObject.GetComponent<TweenColor>();
        if (null != tween)
        {
            tween.enabled = false;
        }
        if (!isKeepCollider)
        {
            BoxCollider collider = form.gameObject.GetComponent<BoxCollider>();
            if (null != collider)
            {
                Destroy(collider);
            }
        }
    }
}
