/*
 * Builds and drives the character-management screen. It shows a horizontally scrolling list of
 * parties with three character slots each, a row of party-selector buttons, and a paged inventory
 * grid of the player's characters. Initialize instantiates the prefabs, then wires party
 * resources, the sorted and filtered view list and the inventory scroll view, in that order,
 * because later steps look the earlier objects up by name. The inventory grid is driven entirely
 * by m_list_view. Each cell button is renamed to its 1-based position in that list so that click,
 * drop and badge handlers can map a cell back to a character. Party edits, party and inventory
 * extensions and start-party changes go to the server. A chain of three tutorials (Character, then
 * Enchant, then HomeWebView) gates input and clones UI elements as highlights.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SolsaVan;
using static designData;

/// <summary>
/// One MonoBehaviour holds all screen state. Popups and tutorials reach it through
/// ManageScene.m_Instance.m_MakeCharacter and call back into its public methods.
/// </summary>
public class MakeCharacter : MonoBehaviour {
    /// <summary>
    /// Same signature as DropIcon, which InvokeDrop receives as its callback in
    /// updateInventoryData.
    /// </summary>
    public delegate void DropDelegate(string strValue, long _idx);
    /// <summary>
    /// What a click on an inventory cell means. In enchant it adds the character as a material; in
    /// any other state it opens the info popup.
    /// </summary>
    public enum actionState : int { none = 0, party, enchant, size }
    public enum character_gacha_type : int { gacha_gold = 0, gacha_cash, gacha_rare_cash, gacha_scroll, gacha_size }
    /// <summary>
    /// 1-based id of the party currently centred in the party scroll. It indexes m_Party as
    /// _activeParty - 1 and keys _centerClick directly.
    /// </summary>
    public byte _activeParty = 1;

    /// <summary>
    /// Cells per inventory row, set to 5 in Initialize. forcedUpdateInventory divides by a literal
    /// 5, so the two must change together.
    /// </summary>
    byte m_inventoryCountEachLine;
    /// <summary>
    /// Local copy of MyInformation.partyMax. It is refreshed in Initialize and changePartySlot, and
    /// it bounds both party creation and slot edits.
    /// </summary>
    public byte m_partyMax;

    //선택한 캐릭터 인덱스.
    public long m_selectedIdx;

    // 스크롤 뷰 등.
    private UIDraggablePanel2 m_scrollView;
    // 파티내 캐릭터 종류 상관없이 임의로 좌우 움직이기 가능한 스크롤뷰
    public UIScrollView _partyScroll;
    /// <summary>
    /// Parent of the party cards. Each child is named with its party number so that Update can read
    /// the centred party from the child's name.
    /// </summary>
    private UIGrid _partyGrid;
    // 한개라도 비워져 있을 경우 출력되는 화살표.
    private GameObject m_selectArrow;
    // 파티 슬롯 변경하는 UI
    private GameObject m_partySlot; 

    // 캐릭터 정보 화면
    public PopupCharacterInfo m_popUpInfo;
    // 진화 화면
    public PopupEnchant m_popUpEnchant;
    // 필터 화면
    public PopupInventoryFilter m_popUpInventoryFilter;
    public PopupPartyChange m_partyChange;

    /// <summary>
    /// Set together with m_selectedIdx through setActionState.
    /// </summary>
    public actionState m_state;

    /// <summary>
    /// Characters currently shown in the inventory, after exclusion, sort and filter. Cell n
    /// (1-based) shows m_list_view[n - 1]. It is replaced, not edited, by changeViewListData.
    /// </summary>
    private List<stInstanceUserCharacter> m_list_view = new List<stInstanceUserCharacter>();

    // 정렬 버튼.
    private UISprite[] m_SortAscendingSprite = new UISprite[3];
    /// <summary>
    /// Per-key direction flags indexed by listSort. All start false, so the first grade sort orders
    /// higher grades first.
    /// </summary>
    private bool[] m_SortAscending = new bool[3];
    public enum listSort : int { grade = 0, level, attr, max };
    /// <summary>
    /// Active sort key. It defaults to grade, matching the listSort.grade that Initialize passes on
    /// the first build.
    /// </summary>
    private listSort m_Sort;

    // 필터
    public class filter
    {
        public enum grade : int { all = 0, normal, rare, superRare, ultraRare, Extra, max };
        /// <summary>
        /// Indexed by the grade enum; the values are compared against getCharacterGrade results.
        /// Slot 0 (all) acts as a master switch: per-grade flags are only consulted while it is
        /// false.
        /// </summary>
        public bool[] m_filterGrade = new bool[(int)grade.max] { true, true, true, true, true, true};
        public enum attr : int { all = 0, water, fire, tree, none, max };
        public bool[] m_filterattr = new bool[(int)attr.max] { true, true, true, true, true };

        /// <summary>
        /// Sets every grade and attribute flag back to true, which makes isSet return false.
        /// </summary>
        public void init()
        {
            for (grade i = grade.all; i < grade.max; ++i)
                m_filterGrade[(int)i] = true;
            for (attr i = attr.all; i < attr.max; ++i)
                m_filterattr[(int)i] = true;
        }

        /// <summary>
        /// True when at least one grade or attribute flag, including either all flag, has been
        /// cleared. setFilter uses this for the filter button's look.
        /// </summary>
        public bool isSet()
        {
            bool ret = false;

            for (grade i = grade.all; i < grade.max; ++i)
                if( !m_filterGrade[(int)i])
                    ret = true;

            for (attr i = attr.all; i < attr.max; ++i)
                if (!m_filterattr[(int)i])
                    ret = true;

            return ret;
        }
    }
    /// <summary>
    /// Shared with the filter popup by reference through InitPopup(m_filter). setFilter may later
    /// replace it.
    /// </summary>
    private filter m_filter = new filter();

    /// <summary>
    /// Maps each party id (1..m_partyMax) to that card's UICenterOnClick. It is rebuilt on every
    /// initPartyList and used to scroll a party into view.
    /// </summary>
    Dictionary<byte, UICenterOnClick> _centerClick = new Dictionary<byte, UICenterOnClick>();

    /// <summary>
    /// Instance of the enchant effect prefab. It is created by SFXCharacterEnchant, used by
    /// EndEnchantEffect and destroyed by EndEnchantEffectWhiteOut.
    /// </summary>
    private GameObject _enchantStartEffect;

    /// <summary>
    /// These three fields carry SFXCharacterEnchant's arguments over to EndEnchantEffect, which
    /// runs later as the animation callback.
    /// </summary>
    public bool _enchantIsCompose;
    public stInstanceUserCharacter _enchantBeforeCharacter;
    public stInstanceUserCharacter _enchantAfterCharacter;
    public GameObject InchantPosition;

    public Transform enchantBaseform;
    public Transform enchantMaterial1Button;
    public Transform enchantMaterial2Button;
    public Transform enchantMaterial3Button;
    public Transform enchantActionButton;

    public byte byGachaCashCount;
    public bool isGacha;

    /// <summary>
    /// Prepares the shared fixed root before Initialize adds this screen's prefabs under it.
    /// </summary>
    void Awake()
    {
        FixedRoot.Instance.InitRoot(false, true);
    }

    /// <summary>
    /// Keeps _activeParty and the selector buttons in step with whichever party card the user has
    /// scrolled into the centre, once dragging stops.
    /// </summary>
    void Update()
    {
        if (null != _partyScroll && false == _partyScroll.isDragging)
        {
            UICenterOnChild center = _partyGrid.GetComponent<UICenterOnChild>();
            GameObject centeredObject = center.centeredObject;

            if (centeredObject != null)
            {
                // Card names are the party numbers set in initPartyList, for example "2" gives
                // party 2. A non-numeric child name would make ToByte throw.
                byte selectPartyIdx = System.Convert.ToByte(centeredObject.name);
                if (_activeParty != selectPartyIdx)
                {
                    _activeParty = selectPartyIdx;
                    UpdatePartySlot();
                }
            }
        }
    }

	/// <summary>
	/// Order matters here. partySlot and inventory must exist before initPartyResources and
	/// initInventory find them by name, and m_list_view must be built before initInventory's scroll
	/// callback reads it.
	/// </summary>
	public void Initialize()
    {
        // Each prefab clone keeps the prefab's own local position so the layout matches the
        // authoring.
        GameObject cloneMain_obj = AssetBundleManager.Instance.GetAssetBundle("prefab/character/", "quitButton") as GameObject;
        GameObject quitButton = FixedRoot.AddChild(cloneMain_obj);
        quitButton.name = "quitButton";
        quitButton.transform.localPosition = cloneMain_obj.transform.localPosition;
        ManageScript.MyInformation.setEventButton(quitButton, "OnBtnClick", this);

        cloneMain_obj = AssetBundleManager.Instance.GetAssetBundle("prefab/character/", "partySlot") as GameObject;

        GameObject cloneSub_obj = FixedRoot.AddChild(cloneMain_obj);
        cloneSub_obj.name = "partySlot";
        cloneSub_obj.transform.localPosition = cloneMain_obj.transform.localPosition;

        cloneMain_obj = AssetBundleManager.Instance.GetAssetBundle("prefab/character/", "inventory") as GameObject;
        cloneSub_obj = FixedRoot.AddChild(cloneMain_obj);
        cloneSub_obj.name = "inventory";
        cloneSub_obj.transform.localPosition = cloneMain_obj.transform.localPosition;

        cloneMain_obj = AssetBundleManager.Instance.GetAssetBundle("prefab/character/", "background") as GameObject;
        cloneSub_obj = FixedRoot.AddChild(cloneMain_obj);
        cloneSub_obj.name = "background";
        cloneSub_obj.transform.localPosition = cloneMain_obj.transform.localPosition;

        // Must be set before initInventory, which derives the row count and cell indices from it.
        m_inventoryCountEachLine = 5;

        m_partyMax = ManageScript.MyInformation.partyMax;

        // initPartyResources also selects the stored party and resets the action state to none.
        updateMyResource();
        initPartyResources(); // 파티 슬롯 초기화.
        //process
        changeViewListData(listSort.grade); // 캐릭터를 리스트로 만듬. 정렬까지.

        initInventory(); //인벤토리 초기화.
        ManageScript.MyInformation.setEventButton(m_selectArrow, "OnBtnClick", this);
        // setFilter ends in resetInventory, which performs the first full inventory refresh.
        setFilter(m_filter);

        // If the Character tutorial has not been done, it runs now; its end or skip chains into
        // the Enchant tutorial. Otherwise the Enchant tutorial is started directly.
        if( false == Tutorial.CheckTutorial(stDesignTutorial.TutorialGroup.Character))
        {
            Tutorial.StartTutorial(stDesignTutorial.TutorialGroup.Character, TutorialState);
        }
        else
        {
            Tutorial.StartTutorial(stDesignTutorial.TutorialGroup.Enchant, EnchantTutorialState);
        }
    }

    /// <summary>
    /// Finds the party scroll, builds one card per party, then centres the party stored in
    /// MyInformation.partyID.
    /// </summary>
    private void initPartyResources()
    {
        // Relies on a scene object named "Scroll" that holds the party UIScrollView.
        _partyScroll = GameObject.Find("Scroll").GetComponent<UIScrollView>();
        _partyGrid = _partyScroll.gameObject.GetComponentInChildren<UIGrid>();

        initPartyList();
        //새로 만듬.
        m_partySlot = GameObject.Find("partySlot");
        m_selectArrow = GameObject.Find("partySelect");

        // isInit = true gives the longer 0.3 s delay before centring.
        changePartySlot(ManageScript.MyInformation.partyID, true);

        setActionState(actionState.none, 0);

        ManageScript.MyInformation.setEventButton(m_partySlot, "OnBtnClick", this);
    }

    /// <summary>
    /// Clears and rebuilds every party card, from 1 to m_partyMax, with the three slot views filled
    /// from the current party data.
    /// </summary>
    public void initPartyList()
    {
        // Existing cards are removed first so that a rebuild after a party extension does not
        // duplicate children or names.
        if (_partyGrid.transform.childCount > 0)
            WeldeLix.RemoveChild(_partyGrid.transform, true);

        _centerClick.Clear();

        GameObject partyInfo_prefab = AssetBundleManager.Instance.GetAssetBundle("prefab/character/", "partyInfo") as GameObject;

        GameObject obj_prefab = null;
        PartyInfo party = null;

        // Party ids are 1-based and inclusive of m_partyMax. With partyMax 3 the cards are named
        // "1", "2" and "3".
        for (byte i = 1; i <= m_partyMax; ++i)
        {
            obj_prefab = NGUITools.AddChild(_partyGrid.gameObject, partyInfo_prefab);
            obj_prefab.name = i.ToString();
            party = obj_prefab.AddComponent<PartyInfo>();
            party.InitPartyInfo(i);

            // Add throws on a duplicate key, so the Clear above must come before this loop.
            _centerClick.Add(i, obj_prefab.GetComponent<UICenterOnClick>());

            // Three slots per party, numbered 1 to 3, matching slot1..slot3 of stUserParty.
            for (byte j = 1; j <= 3; ++j)
                changeCharacterSlotResources(obj_prefab, i, j);
        }

        _partyGrid.Reposition();
    }

    /// <summary>
    /// Refreshes only the three slot views of one existing party card. Nothing happens if that
    /// party id has no card.
    /// </summary>
    public void UpdatePartyResources(byte partyID)
    {
        UICenterOnClick partyObject;
        if( true == _centerClick.TryGetValue(partyID, out partyObject))
        {
            for (byte j = 1; j <= 3; ++j)
                changeCharacterSlotResources(partyObject.gameObject, partyID, j);
        }
    }

    /// <summary>
    /// Sets up the virtualised inventory list. The scroll view holds a few row templates and calls
    /// back with a row index whenever a template is reused for a new row.
    /// </summary>
    private void initInventory()
    {
        GameObject inven = GameObject.Find("inventory");
        m_scrollView = inven.GetComponentInChildren<UIDraggablePanel2>();
        m_scrollView.panel.clipping = UIDrawCall.Clipping.SoftClip;
        m_scrollView.panel.SetAnchor(inven.transform.Find("anchorbackGround"));
        m_scrollView.TemplatePrefab = AssetBundleManager.Instance.GetAssetBundle("prefab/character/", "inventoryItem") as GameObject;
        m_scrollView.Grid = m_scrollView.gameObject.GetComponentInChildren<UIGrid>();
        // Cell size comes from the inventory item prefab's BoxCollider, so resizing the prefab's
        // collider changes the grid spacing.
        m_scrollView.Grid.cellWidth = m_scrollView.TemplatePrefab.GetComponent<BoxCollider>().size.x;
        m_scrollView.Grid.cellHeight = m_scrollView.TemplatePrefab.GetComponent<BoxCollider>().size.y;
        m_scrollView.mFirstPositionInit = true;

        setInventoryCount();

        setSortButton();

        // One row per 5 slots, rounded up, plus an extra row that holds the extend button. For
        // example, inventoryMax 42 gives ceil(8.4) = 9 rows plus 1, which is 10.
        int itemCount = Mathf.CeilToInt((float)ManageScript.MyInformation.inventoryMax / (float)m_inventoryCountEachLine) + 1;

        // The callback passes the template's transform and the row index to updateInventoryData,
        // which fills up to five cells from m_list_view.
        m_scrollView.Init(itemCount, new UIDraggablePanel2.ChangeIndexDelegate((UIListItem item, int index) =>
        {
            updateInventoryData(item.Target.transform, index); // UI.
        }
        ));

        m_scrollView.Grid.Reposition();
    }

    /// <summary>
    /// Writes the "count / max" label from a language-table format string and wires the extend
    /// button next to it.
    /// </summary>
    private void setInventoryCount(long _ignoreIdx = 0)
    {
        // count.
        UILabel count_label = GameObject.Find("inventory").transform.Find("count").Find("label").GetComponent<UILabel>();
        GameObject count_extend_btn = GameObject.Find("inventory").transform.Find("count").Find("extend").gameObject;

        // A character excluded with _ignoreIdx is still owned but missing from m_list_view, so 1
        // is added back. For example, 20 shown plus the enchant owner gives 21.
        if (_ignoreIdx > 0)
            count_label.text = string.Format(ManageScript.getLanguageString(5962), m_list_view.Count + 1, ManageScript.MyInformation.inventoryMax);
        else
            count_label.text = string.Format(ManageScript.getLanguageString(5962), m_list_view.Count, ManageScript.MyInformation.inventoryMax);

        ManageScript.MyInformation.setEventButton(count_extend_btn, "OnBtnClick", this);
    }

    /// <summary>
    /// Wires the sort bar to OnSortClick and caches each key's arrow sprite by listSort index for
    /// OnSortClick to flip.
    /// </summary>
    private void setSortButton()
    {
        // sort button.
        GameObject inventory_sort = GameObject.Find("inventory").transform.Find("sort").gameObject;
        ManageScript.MyInformation.setEventButton(inventory_sort.gameObject, "OnSortClick", this);

        UISprite ascending_grade = inventory_sort.transform.Find("grade").Find("arrow").GetComponent<UISprite>();
        UISprite ascending_level = inventory_sort.transform.Find("level").Find("arrow").GetComponent<UISprite>();
        UISprite ascending_attr = inventory_sort.transform.Find("attribute").Find("arrow").GetComponent<UISprite>();

        m_SortAscendingSprite[(int)listSort.grade] = ascending_grade;
        m_SortAscendingSprite[(int)listSort.level] = ascending_level;
        m_SortAscendingSprite[(int)listSort.attr] = ascending_attr;
    }

    /// <summary>
    /// Rebuilds m_list_view from every owned character except _ignoreIdx. It sorts by the chosen
    /// key, then drops characters whose grade or attribute is switched off in m_filter.
    /// </summary>
    private void changeViewListData(listSort _sortType = 0, long _ignoreIdx = 0)
    {
        m_list_view.Clear();

        List<stInstanceUserCharacter> temp_list = new List<stInstanceUserCharacter>();

        // An _ignoreIdx of 0 excludes nothing unless a character actually has key 0.
        foreach (KeyValuePair<long, stInstanceUserCharacter> ie in ManageScript.MyInformation.m_dicCharacter)
        {
            if (_ignoreIdx == ie.Key)
                continue;

            temp_list.Add(ie.Value);
        }

        // Each comparator breaks ties with the other two keys and finally by characterId and idx.
        if (_sortType == listSort.grade)
            temp_list.Sort(SortByGrade);
        else if (_sortType == listSort.level)
            temp_list.Sort(SortByLevel);
        else if (_sortType == listSort.attr)
            temp_list.Sort(SortByAttr);

        // filter!!
        List<stInstanceUserCharacter> temp_list1 = new List<stInstanceUserCharacter>(temp_list);
        // The loop runs over a copy because removing from the list being enumerated would throw.
        // Removal from temp_list keeps the sorted order.
        foreach (stInstanceUserCharacter item in temp_list1)
        {
            byte _grade = ManageScript.MyInformation.getCharacterGrade(item.maxLevel);
            byte _attr = ManageScript.MyInformation.design.m_dicDesignCharacter[item.characterId].m_byAttribute;

            // Example: with grade flags {false, true, false, true, true, true}, a character of
            // grade 2 matches j = rare, whose flag is false, so it is removed. Grade 1 stays.
            if (false == m_filter.m_filterGrade[(int)filter.grade.all])
            {
                for (filter.grade j = filter.grade.all; j < filter.grade.max; ++j)
                    if (_grade == (int)j && false == m_filter.m_filterGrade[(int)j])
                        temp_list.Remove(item);
            }

            if (false == m_filter.m_filterattr[(int)filter.attr.all])
            {
                for (filter.attr j = filter.attr.all; j < filter.attr.max; ++j)
                    if (_attr == (int)j && false == m_filter.m_filterattr[(int)j])
                        temp_list.Remove(item);
            }
        }

        // Replaces the list object, so any other reference to the old list stops tracking the
        // view.
        m_list_view = temp_list;
    }

    /// <summary>
    /// Grade-first comparator passed to List.Sort. Tie order is grade, then level, then attribute,
    /// with characterId and idx as the final tie-breaks in the last call.
    /// </summary>
    public int SortByGrade(stInstanceUserCharacter a, stInstanceUserCharacter b)
    {
        // 순차적으로 정렬함.
        int res = SortByGrade(a, b, false);

        if (0 == res)
            res = SortByLevel(a, b, false);

        if (0 == res)
            res = SortByAttr(a, b, true);

        return res;
    }
    /// <summary>
    /// Level-first comparator: level, then grade, then attribute with the final characterId and idx
    /// tie-breaks.
    /// </summary>
    public int SortByLevel(stInstanceUserCharacter a, stInstanceUserCharacter b)
    {
        // 순차적으로 정렬함.
        int res = SortByLevel(a, b, false);

        if (0 == res)
            res = SortByGrade(a, b, false);

        if (0 == res)
            res = SortByAttr(a, b, true);

        return res;
    }
    /// <summary>
    /// Attribute-first comparator: attribute, then grade, then level with the final characterId and
    /// idx tie-breaks.
    /// </summary>
    public int SortByAttr(stInstanceUserCharacter a, stInstanceUserCharacter b)
    {
        // 순차적으로 정렬함.
        int res = SortByAttr(a, b, false);

        if (0 == res)
            res = SortByGrade(a, b, false);

        if (0 == res)
            res = SortByLevel(a, b, true);

        return res;
    }

    /// <summary>
    /// Compares the grades derived from maxLevel. When the flag is true the lower grade comes
    /// first, otherwise the higher. _isLast adds the id tie-breaks.
    /// </summary>
    public int SortByGrade(stInstanceUserCharacter a, stInstanceUserCharacter b, bool _isLast)
    {
        int res = 0;

        if (m_SortAscending[(int)listSort.grade] == true)
        {
            // S + A + B
            res = ManageScript.MyInformation.getCharacterGrade(a.maxLevel).CompareTo(ManageScript.MyInformation.getCharacterGrade(b.maxLevel));
        }
        else
        {
            // B + A + S
            res = ManageScript.MyInformation.getCharacterGrade(b.maxLevel).CompareTo(ManageScript.MyInformation.getCharacterGrade(a.maxLevel));
        }

        // Only the final key in a chain applies this, so every chain ends on characterId then the
        // unique idx, giving a deterministic order.
        if (0 == res && true == _isLast)
        {
            res = a.characterId.CompareTo(b.characterId);

            if (0 == res)
                res = a.idx.CompareTo(b.idx);
        }


        return res;
    }

    /// <summary>
    /// Compares the levels derived from exp, with the same direction rule and tie-break handling as
    /// SortByGrade.
    /// </summary>
    public int SortByLevel(stInstanceUserCharacter a, stInstanceUserCharacter b, bool _isLast)
    {
        int res = 0;
        if (m_SortAscending[(int)listSort.level] == true)
        {
            // S + A + B
            res = ManageScript.MyInformation.getCharacterLevel(a.exp).CompareTo(ManageScript.MyInformation.getCharacterLevel(b.exp));
        }
        else
        {
            // B + A + S
            res = ManageScript.MyInformation.getCharacterLevel(b.exp).CompareTo(ManageScript.MyInformation.getCharacterLevel(a.exp));
        }

        if (0 == res && true == _isLast)
        {
            res = a.characterId.CompareTo(b.characterId);

            if (0 == res)
                res = a.idx.CompareTo(b.idx);
        }

        return res;
    }

    /// <summary>
    /// Compares design attribute bytes. Unlike grade and level, a true flag here puts the higher
    /// attribute value first.
    /// </summary>
    public int SortByAttr(stInstanceUserCharacter a, stInstanceUserCharacter b, bool _isLast)
    {
        int res = 0;
        designData.stDesignCharacter designA = ManageScript.MyInformation.design.m_dicDesignCharacter[a.characterId];
        designData.stDesignCharacter designB = ManageScript.MyInformation.design.m_dicDesignCharacter[b.characterId];

        // Example: with the flag true, attributes 1 and 3 give 3.CompareTo(1) > 0, so the
        // character with attribute 3 sorts before the one with 1.
        if (true == m_SortAscending[(int)listSort.attr])
        {
            // S + A + B
            res = designB.m_byAttribute.CompareTo(designA.m_byAttribute);
        }
        else
        {
            // B + A + S
            res = designA.m_byAttribute.CompareTo(designB.m_byAttribute);
        }

        if (0 == res && true == _isLast)
        {
            res = a.characterId.CompareTo(b.characterId);

            if (0 == res)
                res = a.idx.CompareTo(b.idx);
        }

        return res;
    }

    /// <summary>
    /// Called for selector button n. Ids above m_partyMax are not parties yet, so they open a
    /// purchase prompt priced from game config instead of switching.
    /// </summary>
    public void prevChangeParty(byte _partyId)
    {
        // 슬롯에 비공개를 누를 경우 메시지 박스 생성.
        if (_partyId > m_partyMax)
        {
            string s = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5987].getString(), System.Convert.ToInt32(ManageScript.getDesignGameConfig("PARTY_EXTEND_MEDAL_PRICE")));
            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 5987, s, new MsgBox.MsgBoxMessage(callBackExtendPartySlot));
            return;
        }

        changePartySlot(_partyId, false);
    }

    /// <summary>
    /// Setting none with idx 0 is used as the reset after each action.
    /// </summary>
    public void setActionState(actionState _state, long _idx = 0)
    {
        m_state = _state;
        m_selectedIdx = _idx;
    }

    /// <summary>
    /// Full inventory refresh. It rebuilds the view list with the current sort, updates the count,
    /// recomputes the row count, scrolls back to the start and redraws the live cells.
    /// </summary>
    public void resetInventory(long _ignoreIdx = 0)
    {
        // 진화창이 켜져있을 경우 진화창의 진화 대상 캐릭터는 정렬하지 않는다.
        if (_ignoreIdx == 0 && null != ManageScene.m_Instance.m_MakeCharacter.m_popUpEnchant)
            _ignoreIdx = ManageScene.m_Instance.m_MakeCharacter.m_popUpEnchant.getOwnerCharIdx();

        changeViewListData(m_Sort, _ignoreIdx);

        setInventoryCount(_ignoreIdx);

        // The row count is recomputed because an inventory extension changes inventoryMax.
        m_scrollView.ItemCount = Mathf.CeilToInt((float)ManageScript.MyInformation.inventoryMax / (float)m_inventoryCountEachLine) + 1;
        m_scrollView.updateTemplatePosition(m_scrollView.ItemCount);
        m_scrollView.ResetPosition();

        forcedUpdateInventory();
    }

    /// <summary>
    /// Same refresh as resetInventory, except that the given character is moved to the front of the
    /// list. It then occupies cell "1", which Enchant tutorial step 7 highlights and
    /// OnInventoryClick requires.
    /// </summary>
    public void enchantTutorialSort( long tBeforeLeaderCharIdx )
    {
        long _ignoreIdx = 0;
        // 진화창이 켜져있을 경우 진화창의 진화 대상 캐릭터는 정렬하지 않는다.
        if (null != ManageScene.m_Instance.m_MakeCharacter.m_popUpEnchant)
            _ignoreIdx = ManageScene.m_Instance.m_MakeCharacter.m_popUpEnchant.getOwnerCharIdx();

        changeViewListData(m_Sort, _ignoreIdx);

        stInstanceUserCharacter tCh;
        // If the character is not owned, the list is rebuilt but the count and cells are left as
        // they were.
        if (false == ManageScript.MyInformation.m_dicCharacter.TryGetValue(tBeforeLeaderCharIdx, out tCh))
            return;

        // The remove-then-insert keeps a single entry whether or not the sort already put the
        // character elsewhere.
        m_list_view.Remove(tCh);
        m_list_view.Insert(0, tCh);

        setInventoryCount(_ignoreIdx);

        m_scrollView.ItemCount = Mathf.CeilToInt((float)ManageScript.MyInformation.inventoryMax / (float)m_inventoryCountEachLine) + 1;
        m_scrollView.updateTemplatePosition(m_scrollView.ItemCount);
        m_scrollView.ResetPosition();

        forcedUpdateInventory();
    }

    /// <summary>
    /// Selects a party. It records the id, refreshes the party cap, scrolls the party scroll to
    /// that card after a short delay and redraws the selector buttons.
    /// </summary>
    public void changePartySlot(byte _partyId, bool isInit)
    {
        _activeParty = _partyId;

        m_partyMax = ManageScript.MyInformation.partyMax;

        UICenterOnClick clickPartyObject;
        _centerClick.TryGetValue(_partyId, out clickPartyObject); // 이동할 파티를 찾아서.
        // MonoBehaviour.Invoke calls the component's OnClick by name after the delay: 0.3 s on
        // first setup, 0.05 s on user switches.
        clickPartyObject.Invoke("OnClick", isInit ? 0.3f : 0.05f); // 그 이동하는데 0.3초의 시간을 들임.
        UpdatePartySlot();
    }

    /// <summary>
    /// 활성화된 슬롯 중 선택한 슬롯에만 불이 들어오게..
    /// </summary>
    private void changePartySlotButton(UIButton _btn, byte _partyId, byte _slot)
    {
        // Three looks for the five selector buttons. Ids up to partyMax are real parties, with the
        // selected one lit; partyMax + 1 is a clickable purchase slot; higher ids are locked with
        // colliders off. Example: partyMax 3 gives 1-3 active, 4 purchasable, 5 locked.
        if (ManageScript.MyInformation.partyMax >= _slot) // 활성화된 슬롯보다 작은 경우
        {
            //활성화된 버튼.
            _btn.normalSprite = (_partyId == _slot)
                ? "party_on"
                : "party_off"; // ON - OFF 상태에 맞춰서 버튼 설정.

            _btn.GetComponent<UISprite>().height = 48;
            _btn.GetComponent<UISprite>().width = 49;   //기존 size 로 되돌리기.

            _btn.GetComponent<BoxCollider>().enabled = true;

            _btn.transform.Find("label").gameObject.SetActive(true);

            _btn.transform.Find("label").GetComponent<UILabel>().text = string.Format("" + _slot); // 라벨 변경.
        }
        else // 비활성화된 슬롯인 경우
        {
            // The purchase slot keeps its collider so that prevChangeParty can show the extension
            // prompt.
            if (ManageScript.MyInformation.partyMax + 1 == _slot)
            {
                _btn.GetComponent<BoxCollider>().enabled = true;
                //추가 슬롯
                _btn.normalSprite = "party_button_active_true";
            }
            else
            {
                //잠금 슬롯.
                _btn.GetComponent<BoxCollider>().enabled = false;
                _btn.normalSprite = "party_button_active_false";
            }
            _btn.GetComponent<UISprite>().height = 34;
            _btn.GetComponent<UISprite>().width = 34; // size 를 작게 함

            _btn.transform.Find("label").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Always redraws five selector buttons, slot1 to slot5, regardless of partyMax.
    /// </summary>
    public void UpdatePartySlot()
    {
        UIButton btn = null;
        for (byte i = 1; i <= 5; ++i)
        {
            btn = m_partySlot.transform.FindChild("slot").FindChild(string.Format("slot" + i)).GetComponent<UIButton>();
            changePartySlotButton(btn, _activeParty, i);
        }
    }

    /// <summary>
    /// Places a character into one slot of a party after a drag-drop. It builds a proposed party in
    /// party_temp, swaps if the character was already in another slot, validates, and sends the
    /// result to the server. The local m_Party slots are not changed here.
    /// </summary>
    public void changeCharacter(byte _partyId, byte _slot, long _characterIdx)
    {
        setActionState(actionState.none, 0);

        // Slot numbers above 3 and parties not yet bought are ignored.
        if (_partyId > m_partyMax || _slot > 3)
            return;

        byte overlap = 0;

        // Parties are 1-based ids stored in a 0-based array. A missing entry is replaced with an
        // empty party so that the slot reads below see zero.
        stUserParty party = ManageScript.MyInformation.m_Party[_partyId - 1];

        if (null == party)
        {
            party = new stUserParty();
            ManageScript.MyInformation.m_Party[_partyId - 1] = party;
        }
            
        // Edits are made on a copy so the current party stays untouched if validation fails.
        stUserParty party_temp = new stUserParty();
        party_temp.m_partyId = _partyId;
        party_temp.slot1 = party.slot1;
        party_temp.slot2 = party.slot2;
        party_temp.slot3 = party.slot3;

        //۞ 중복되는 지 먼저 확인한다.
        if (party.slot1 == _characterIdx)
            overlap = 1;
        else if (party.slot2 == _characterIdx)
            overlap = 2;
        else if (party.slot3 == _characterIdx)
            overlap = 3;

        //۞ _slot(바꾸려는 슬롯자리)는 무조건 바꾼다
        if (_slot == 1)
            party_temp.slot1 = _characterIdx;
        else if (_slot == 2)
            party_temp.slot2 = _characterIdx;
        else if (_slot == 3)
            party_temp.slot3 = _characterIdx;

        // 바꿨다는게 확인된(ex. overlap>0) 경우에는 교체를 한다.
        if (overlap > 0)
        {
            //۞ overlap 중복되었던 슬롯자리 2번째(ex. _slot 이 1이면 overlap 에는 2,3 이 들어간다)를 _slot의 처음에 있던 character로 바꾼다
            if (overlap == 1) //۞ overlap = 1이면, j(자리 구분자임) 값은 _slot 2, 3 을 가진다(1은 _slot 자리이므로 이곳으로 statement가 들어오므로)
            {
                // Swap example: the party holds (A, B, C) and B is dropped on slot 1. overlap is
                // 2, so slot1 becomes B and slot2 gets the old slot1, A, giving (B, A, C).
                // Dropping onto its own slot writes the same value back.
                if (_slot == 1)
                    party_temp.slot1 = party.slot1;
                else if (_slot == 2)
                    party_temp.slot1 = party.slot2;
                else if (_slot == 3)
                    party_temp.slot1 = party.slot3;
            }
            else if (overlap == 2)
            {
                if (_slot == 1)
                    party_temp.slot2 = party.slot1;
                else if (_slot == 2)
                    party_temp.slot2 = party.slot2;
                else if (_slot == 3)
                    party_temp.slot2 = party.slot3;
            }
            else if (overlap == 3)
            {
                if (_slot == 1)
                    party_temp.slot3 = party.slot1;
                else if (_slot == 2)
                    party_temp.slot3 = party.slot2;
                else if (_slot == 3)
                    party_temp.slot3 = party.slot3;
            }
        }
        
        // A valid party is sent and advances any running tutorial. An invalid one only shows a
        // message.
        if (partyValidation(party_temp))
        {
            networkMain.Instance.net.SendChangeParty(party_temp);

            if (null != Tutorial._tutorial)
                Tutorial._tutorial.NextTutorial();
        }
        else
        {
            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9461);
        }
    }

    /// <summary>
    /// A party is valid when every nonzero slot index is an owned character and no two nonzero
    /// slots hold the same characterId. Empty slots (0) are allowed.
    /// </summary>
    private bool partyValidation(stUserParty _party)
    {
        stInstanceUserCharacter slot1Character;
        if (false == ManageScript.MyInformation.m_dicCharacter.TryGetValue(_party.slot1, out slot1Character)
            && 0 != _party.slot1)
            return false;

        stInstanceUserCharacter slot2Character;
        if (false == ManageScript.MyInformation.m_dicCharacter.TryGetValue(_party.slot2, out slot2Character)
            && 0 != _party.slot2)
            return false;

        stInstanceUserCharacter slot3Character;
        if (false == ManageScript.MyInformation.m_dicCharacter.TryGetValue(_party.slot3, out slot3Character)
            && 0 != _party.slot3)
            return false;


        // The 0 checks skip pairs where either slot is empty, so two empty slots never count as
        // duplicates.
        if (slot1Character.characterId == slot2Character.characterId && 0 != _party.slot1 && 0 != _party.slot2)
            return false;

        if (slot2Character.characterId == slot3Character.characterId && 0 != _party.slot2 && 0 != _party.slot3)
            return false;

        if (slot3Character.characterId == slot1Character.characterId && 0 != _party.slot3 && 0 != _party.slot1)
            return false;

        return true;
    }

    /// <summary>
    /// Fills one slot view (character1Set to character3Set) of a party card, with portrait, name,
    /// level, HP, attack, defence, attribute and rank. An empty slot is shown by enabling only the
    /// "Empty" label.
    /// </summary>
    private void changeCharacterSlotResources(GameObject obj, byte _partyId, byte _slot)
    {
        string slot_str = string.Format("character{0}", _slot);

        stInstanceUserCharacter character = ManageScript.MyInformation.getUserCharacterFromParty(_partyId, _slot);

        bool exist = false;
        // A character idx of 0 is treated as an empty slot.
        if (0 != character.idx)
            exist = true;

        Transform _set = obj.transform.FindChild(slot_str + "Set");

        UISprite _rank = _set.FindChild(slot_str + "Resource").GetComponent<UISprite>();
        UISprite _attr = _set.FindChild(slot_str + "Attr").GetComponent<UISprite>();
        UITexture _image = _set.FindChild(slot_str + "Image").GetComponent<UITexture>();
        UILabel _name = _set.FindChild(slot_str + "Name").GetComponent<UILabel>();
        UILabel _level = _set.FindChild(slot_str + "Level").GetComponent<UILabel>();
        Transform _desc = _set.FindChild(slot_str + "Desc");
        UILabel _def = _desc.Find("def").Find("label").GetComponent<UILabel>();
        UILabel _atk = _desc.Find("atk").Find("label").GetComponent<UILabel>();
        UILabel _hp = _desc.Find("hp").Find("label").GetComponent<UILabel>();
        UILabel _empty = _set.FindChild(slot_str + "Empty").GetComponent<UILabel>();

        if (true == exist)
        {
            WeldeLix.setChildActive(_desc, true);

            _attr.gameObject.SetActive(true);
            _def.gameObject.SetActive(true);
            _atk.gameObject.SetActive(true);
            _hp.gameObject.SetActive(true);
            _rank.gameObject.SetActive(true);
            _image.gameObject.SetActive(true);
            _name.gameObject.SetActive(true);
            _level.gameObject.SetActive(true);

            _empty.gameObject.SetActive(false);

            //설계 데이터
            stDesignCharacter character_design = ManageScript.MyInformation.design.m_dicDesignCharacter[character.characterId];

            //이미지.
            _image.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + character.characterId) as Texture2D;

            //이름
            _name.text = ManageScript.MyInformation.design.m_dicDesignLanguage[character_design.m_nNameLanguageId].getString();

            //레벨
            _level.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5934].getString(),
                ManageScript.MyInformation.getCharacterLevel(character.exp),
                character.maxLevel);

            // The label text is already formatted, and it is passed to setLabelfromTable together
            // with its table id.
            ManageScript.setLabelfromTable(5934, _level, _level.text);

            _hp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5938].getString(), BattleCalculation.getMaxHp(character_design.m_tId, character.exp));
            _atk.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5939].getString(), BattleCalculation.getAttackStatValue(true, eStageType.normal, character.idx));
            _def.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5940].getString(), BattleCalculation.getDefendStatValue(true, eStageType.normal, character.idx));

            ManageScript.setLabelfromTable(5938, _hp, _hp.text);
            ManageScript.setLabelfromTable(5939, _atk, _atk.text);
            ManageScript.setLabelfromTable(5940, _def, _def.text);

            _attr.spriteName = ManageScript.MyInformation.getAttributeSpriteName(character_design.m_byAttribute);

            byte grade = ManageScript.MyInformation.getCharacterGrade(character.maxLevel);

            //등급.
            _rank.spriteName = ManageScript.MyInformation.getRankSpriteName(grade);
        }
        else
        {
            WeldeLix.setChildActive(_desc, false);

            _attr.gameObject.SetActive(false);
            _def.gameObject.SetActive(false);
            _atk.gameObject.SetActive(false);
            _hp.gameObject.SetActive(false);
            _rank.gameObject.SetActive(false);
            _image.gameObject.SetActive(false);
            _name.gameObject.SetActive(false);
            _level.gameObject.SetActive(false);

            _empty.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills row _idx of the inventory, the five cells j = 1..5 that show list positions _idx*5 +
    /// j. It also turns the row after the last full row into the extend button row.
    /// </summary>
    private void updateInventoryData(Transform form, int _idx)
    {
        for (int j = 1; j <= m_inventoryCountEachLine; ++j)
        {
            // Example: row 2, cell 3 gives sub_idx 13, which shows m_list_view[12]. Positions
            // beyond Count are hidden.
            int sub_idx = _idx * m_inventoryCountEachLine + j;

            bool bSetting = false;

            if (sub_idx <= m_list_view.Count)
                bSetting = true;

            //아이템 컨테이너 등록

            form.name = "inventoryItem";

            // The row template is renamed "inventoryItem" above, and OnBtnClick treats a click on
            // that name as an extension request.
            Transform _item = form.FindChild("item" + j);

            if (null == _item)
                continue;

            _item.gameObject.SetActive(true);

            // The cell button is renamed with its list position so that OnInventoryClick and the
            // badge methods can recover the character with m_list_view[name - 1].
            Transform _objItem = _item.GetComponentInChildren<UIButton>().transform;

            _objItem.name = string.Format("" + sub_idx);

            UIButton _btn = form.GetComponent<UIButton>();
            UISprite _icon = _objItem.Find("icon").GetComponent<UISprite>();
            UISprite _rank = _objItem.Find("rank").GetComponent<UISprite>();
            UISprite _level = _objItem.Find("level").GetComponent<UISprite>();
            UISprite _attr = _objItem.Find("attribute").GetComponent<UISprite>();
            UISprite _extendIcon = form.Find("extend").GetComponent<UISprite>();
            UILabel _level_value = _level.transform.Find("label").GetComponent<UILabel>();

            ManageScript.MyInformation.setEventButton(_objItem.gameObject, "OnInventoryClick", this);

            // The row whose index equals ceil(inventoryMax / 5), the extra row counted in
            // initInventory, shows the extend arrow and hides its cells.
            if (_idx == (int)Mathf.CeilToInt((float)ManageScript.MyInformation.inventoryMax / (float)m_inventoryCountEachLine)) // 버튼 삽입.
            {
                bSetting = false;
                _btn.normalSprite = "arrow_03";
                ManageScript.MyInformation.setEventButton(_btn.gameObject, "OnBtnClick", this);
                _extendIcon.gameObject.SetActive(true);
            }
            else
            {
                // Reused templates may have carried the extend handler before, so ordinary rows
                // clear it.
                _btn.onClick.Clear();
                _btn.normalSprite = "pop_main_2_slot_02";
                _extendIcon.gameObject.SetActive(false);
            }

            if (false == bSetting)
            {
                _item.gameObject.SetActive(false);
            }
            else
            {
                // Reached only when sub_idx is between 1 and m_list_view.Count.
                stInstanceUserCharacter temp = m_list_view[sub_idx - 1];

                //이미지.
                _icon.spriteName = string.Format("i" + temp.characterId); // 이미지 교체

                // 특성
                _attr.spriteName = ManageScript.MyInformation.getAttributeSpriteName(ManageScript.MyInformation.design.m_dicDesignCharacter[temp.characterId].m_byAttribute);

                // 강화 숫자.
                _level_value.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5992].getString(), ManageScript.MyInformation.getCharacterLevel(temp.exp), temp.maxLevel);

                ManageScript.setLabelfromTable(5992, _level_value, _level_value.text);
                // 강화재료일 경우.
                setMaterialResources(temp.idx, _objItem.gameObject);

                setIsPartyResources(_objItem.gameObject);

                setIsNewResources(_objItem.gameObject);

                // Grades 1 to 5 map to the five small rank sprites. A grade above 5 leaves
                // whatever sprite the reused cell already had.
                byte _grade = ManageScript.MyInformation.getCharacterGrade(temp.maxLevel);
                //등급.
                if (_grade <= 1)
                    _rank.spriteName = "small_n_grade";
                else if (_grade <= 2)
                    _rank.spriteName = "small_r_grade";
                else if (_grade <= 3)
                    _rank.spriteName = "small_sr_grade";
                else if (_grade <= 4)
                    _rank.spriteName = "small_ur_grade";
                else if (_grade <= 5)
                    _rank.spriteName = "small_ex_grade";


                // 드랍에 대한 우측 character1~3 오픈 함수.
                InvokeDrop _invoke = _objItem.GetComponent<InvokeDrop>();
                // The InvokeDrop component is added once per cell and re-initialised with the
                // current character, since cells are recycled across rows.
                if (null == _invoke)
                    _invoke = _objItem.gameObject.AddComponent<InvokeDrop>();

                _invoke.init(temp.idx, DropIcon, _objItem.transform.Find("icon").gameObject, m_scrollView);

                GameObject is_skill_levelup_icon = _objItem.Find("isSkillLevelUp").gameObject;
                GameObject is_max_levelup_icon = _objItem.Find("isMaxLevelUp").gameObject;

                // While the enchant popup is open, cells show hints relative to its owner. A same
                // characterId shows the max-level icon, a shared default skill 1 shows the skill
                // icon, and when both hold the icons alternate.
                if (null != m_popUpEnchant)
                {
                    bool IsEnchantSC = false;
                    bool IsEnchantLC = false;

                    is_skill_levelup_icon.SetActive(false);
                    is_max_levelup_icon.SetActive(false);

                    stInstanceUserCharacter owner = m_popUpEnchant.getOwner();
                    stDesignCharacter ownerDesign = m_popUpEnchant.getDesignOwner();

                    if (owner.characterId == temp.characterId)
                    {
                        IsEnchantLC = true;
                    }

                    if (ownerDesign.m_tDefaultSkill1 == ManageScript.MyInformation.design.m_dicDesignCharacter[temp.characterId].m_tDefaultSkill1)
                    {
                        IsEnchantSC = true;
                    }

                    // Any alternating component left from a previous use of this cell is destroyed
                    // before deciding again, so repeated refreshes do not stack them.
                    ObjectAutoChange autoEnchant = _objItem.GetComponent<ObjectAutoChange>();
                    if (autoEnchant != null)
                    {
                        Destroy(autoEnchant);
                    }

                    if (IsEnchantSC == true && IsEnchantLC == true)
                    {
                        _objItem.gameObject.AddComponent<ObjectAutoChange>().init(
                            ObjectAutoChange.eChangeType.type_inventory,
                            true,
                            2000L,
                            false,
                            0.2f,
                            is_skill_levelup_icon,
                            is_max_levelup_icon
                            );
                    }
                    else if (IsEnchantSC == true)
                    {
                        is_skill_levelup_icon.SetActive(true);
                    }
                    else if (IsEnchantLC == true)
                    {
                        is_max_levelup_icon.SetActive(true);
                    }
                }
                else
                {
                    is_skill_levelup_icon.gameObject.SetActive(false);
                    is_max_levelup_icon.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the shared top bar through FixedRoot.
    /// </summary>
    public void updateMyResource()
    {
        FixedRoot.Instance.UpdateTopInfo();
    }

    /// <summary>
    /// Opens the character info popup for an owned character. Indices below 1 are ignored.
    /// </summary>
    public void OnPopUpInfo(long _idx)
    {
        if (_idx < 1)
            return;

        // During any tutorial the popup opens only at Enchant step 3, and only for the character
        // in slot 1 of the active party. Every other tutorial case returns.
        if (Tutorial._tutorial != null)
        {
            if (Tutorial._tutorial._tutorialGroup == stDesignTutorial.TutorialGroup.Enchant)
            {
                if (Tutorial._tutorial.CheckStep(3))
                {
                    stUserParty tUserParty = ManageScript.MyInformation.m_Party[_activeParty - 1];
                    if (tUserParty.slot1 != _idx)
                        return;
                }
                else
                    return;
            }
            else
                return;
        }


        GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.CharacterInfo, Define.POPUPANIMATION.Popup_Fade);
        m_popUpInfo = popup.AddComponent<PopupCharacterInfo>();
        m_popUpInfo.InitPopup(_idx);
    }

    //인벤토리 데이터 UI 리셋.
    public void forcedUpdateInventory()
    {
        // Redraws every live row template by recovering each row's index from its first numbered
        // cell.
        if (null == m_scrollView) return;

        Transform grid = m_scrollView.transform.Find("grid");
        foreach (Transform child in grid)
        {
            for (int j = 1; j <= m_inventoryCountEachLine; ++j)
            {
                Transform _item = child.FindChild("item" + j);

                if (null == _item)
                    continue;

                _item.gameObject.SetActive(true);

                UIButton _btn = _item.GetComponentInChildren<UIButton>();
                if (null == _btn)
                    continue;

                // A cell still named "GameObject" has never been filled, so it has no list
                // position to parse.
                if (_btn.name.Equals("GameObject"))
                    continue;

                long _idx = System.Convert.ToInt64(_btn.name);

                // For the first cell, name r*5+1 divided by 5 gives r. For example, "16" gives row
                // 3. The break means each row is updated once.
                updateInventoryData(_btn.transform.parent.parent, (int)_idx / 5);
                break;
            }

        }
    }

    /// <summary>
    /// Sets icon tint for enchant materials, black when the character is a current material of the
    /// enchant popup and white otherwise. With no btnObj every live cell is scanned, and _init
    /// whitens them all.
    /// </summary>
    public void setMaterialResources(long _idx, GameObject btnObj = null, bool _init = false)
    {
        if (null == m_scrollView) return;

        if (null == btnObj)
        {
            Transform grid = m_scrollView.transform.Find("grid");
            foreach (Transform child in grid)
            {
                for (int j = 1; j <= m_inventoryCountEachLine; ++j)
                {
                    UIDragScrollView dscroll = child.transform.Find(string.Format("item" + j)).GetComponentInChildren<UIDragScrollView>();

                    if (null == dscroll)
                        continue;

                    if (dscroll.name.Equals("GameObject"))
                        continue;

                    UISprite icon = dscroll.transform.FindChild("icon").GetComponent<UISprite>();

                    // Reset mode needs no list lookup, so it also works after m_list_view has
                    // changed.
                    if (_init) //초기화.
                    {
                        icon.color = Color.white;
                    }
                    else
                    {
                        long sub_idx = System.Convert.ToInt64(dscroll.name);

                        stInstanceUserCharacter temp = m_list_view[(int)(sub_idx - 1)];

                        // In scan mode only the cell or cells showing _idx are re-tinted.
                        if (temp.idx != _idx)
                            continue;

                        if (null != m_popUpEnchant)
                        {
                            if (m_popUpEnchant.isMaterial(temp.idx))
                                icon.color = Color.black;
                            else
                                icon.color = Color.white;
                        }
                        else
                        {
                            icon.color = Color.white;
                        }
                    }
                }
            }
        }
        else //단일 UI 시각화.
        {
            if (btnObj.name.Equals("GameObject"))
                return;

            UISprite icon = btnObj.transform.FindChild("icon").GetComponent<UISprite>();

            long sub_idx = System.Convert.ToInt64(btnObj.name);
            stInstanceUserCharacter temp = m_list_view[(int)(sub_idx - 1)];

            if (null != m_popUpEnchant)
            {
                if (m_popUpEnchant.isMaterial(temp.idx))
                    icon.color = Color.black;
                else
                    icon.color = Color.white;
            }
            else
            {
                icon.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Shows the in-party marker on one cell, or on every live cell when btnObj is null, based on
    /// MyInformation.isParty.
    /// </summary>
    public void setIsPartyResources(GameObject btnObj = null)
    {
        if (null == m_scrollView) return;

        if (null == btnObj)
        {
            Transform grid = m_scrollView.transform.Find("grid");
            foreach (Transform child in grid)
            {
                for (int j = 1; j <= m_inventoryCountEachLine; ++j)
                {
                    UIDragScrollView dscroll = child.transform.Find(string.Format("item" + j)).GetComponentInChildren<UIDragScrollView>();

                    if (null == dscroll)
                        continue;

                    if (dscroll.name.Equals("GameObject"))
                        continue;

                    UISprite isParty = dscroll.transform.FindChild("isParty").GetComponent<UISprite>();

                    long sub_idx = System.Convert.ToInt64(dscroll.name);

                    stInstanceUserCharacter temp = m_list_view[(int)(sub_idx - 1)];

                    if (ManageScript.MyInformation.isParty(temp.idx))
                        isParty.gameObject.SetActive(true);
                    else
                        isParty.gameObject.SetActive(false);
                }
            }
        }
        else //단일 UI 시각화.
        {
            UISprite isParty = btnObj.transform.Find("isParty").GetComponent<UISprite>();
            long sub_idx = System.Convert.ToInt64(btnObj.name);
            stInstanceUserCharacter temp = m_list_view[(int)(sub_idx - 1)];

            if (ManageScript.MyInformation.isParty(temp.idx))
                isParty.gameObject.SetActive(true);
            else
                isParty.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the "new" marker on one cell or on all live cells. Party members never show it, even
    /// when flagged new.
    /// </summary>
    private void setIsNewResources(GameObject btnObj = null)
    {
        if (null == m_scrollView) return;

        if (null == btnObj)
        {
            Transform grid = m_scrollView.transform.Find("grid");
            foreach (Transform child in grid)
            {
                for (int j = 1; j <= m_inventoryCountEachLine; ++j)
                {
                    UIDragScrollView dscroll = child.transform.Find(string.Format("item" + j)).GetComponentInChildren<UIDragScrollView>();

                    if (null == dscroll)
                        continue;

                    if (dscroll.name.Equals("GameObject"))
                        continue;

                    UISprite isNew = dscroll.transform.FindChild("isNew").GetComponent<UISprite>();

                    long sub_idx = System.Convert.ToInt64(dscroll.name);

                    stInstanceUserCharacter temp = m_list_view[(int)(sub_idx - 1)];

                    if (ManageScript.MyInformation.isParty(temp.idx))
                        isNew.gameObject.SetActive(false);
                    else if (ManageScript.MyInformation.isNewCharacter(temp.idx))
                        isNew.gameObject.SetActive(true);
                    else
                        isNew.gameObject.SetActive(false);
                }
            }
        }
        else //단일 UI 시각화.
        {
            UISprite isNew = btnObj.transform.Find("isNew").GetComponent<UISprite>();
            long sub_idx = System.Convert.ToInt64(btnObj.name);
            stInstanceUserCharacter temp = m_list_view[(int)(sub_idx - 1)];

            if (ManageScript.MyInformation.isParty(temp.idx))
                isNew.gameObject.SetActive(false);
            else if (ManageScript.MyInformation.isNewCharacter(temp.idx))
                isNew.gameObject.SetActive(true);
            else
                isNew.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles a tap on an inventory cell. The cell name is its 1-based list position.
    /// </summary>
    private void OnInventoryClick(UIButton btn)
    {
        int idx = System.Convert.ToInt32(btn.name);
        
        stInstanceUserCharacter temp = m_list_view[idx - 1];

        // In enchant state the tapped character becomes a material and its icon is re-tinted.
        if (m_state == actionState.enchant)
        {
            if (null != m_popUpEnchant)
            {
                if (null != Tutorial._tutorial)
                {
                    if (Tutorial._tutorial._tutorialGroup == stDesignTutorial.TutorialGroup.Enchant)
                    {
                        // During the Enchant tutorial only step 7 accepts a tap, and only on cell
                        // "1", the character placed first by enchantTutorialSort. That tap
                        // advances the tutorial.
                        if (Tutorial._tutorial.CheckStep(7))
                        {
                            if (btn.gameObject.name != "1")
                                return;

                            Tutorial._tutorial.NextTutorial();
                        }
                        else
                            return;
                    }
                    else
                        return;
                }

                m_popUpEnchant.addMaterial(temp.idx);
                setMaterialResources(temp.idx);
            }
        }
        else //카드 정보 획득.
        {
            setActionState(actionState.none, 0);
            OnPopUpInfo(temp.idx);
        }
    }

    /// <summary>
    /// Routes taps by button name: quit, party selector buttons slot1 to slot5, inventory
    /// extension, and party selection cancel.
    /// </summary>
    private void OnBtnClick(UIButton btn)
    {
        // While any tutorial runs all of these buttons are blocked. Only quitButton during
        // HomeWebView advances that tutorial, and its end handler then changes scene.
        if (null != Tutorial._tutorial)
        {
            if (Tutorial._tutorial._tutorialGroup == stDesignTutorial.TutorialGroup.HomeWebView && btn.gameObject.name.Equals("quitButton"))
                Tutorial._tutorial.NextTutorial();

            return;
        }

        #region character ON / OFF
        if (btn.gameObject.name.Equals("quitButton"))
        {
            // The centred party becomes the stored party id. The start party is sent to the server
            // only if validateStartAtParty accepts it, and the scene changes either way.
            ManageScript.MyInformation.partyID = _activeParty;

            if( ManageScript.MyInformation.validateStartAtParty(_activeParty) )
                networkMain.Instance.net.SendCharacterActiveParty( _activeParty ); // 캐릭터 화면에서 활성화된 파티로 시작파티 설정

            ManageScript.ChangeScene("home");
        }
        else if (btn.gameObject.name.Equals("slot1"))
        {
            prevChangeParty(1);
        }
        else if (btn.gameObject.name.Equals("slot2"))
        {
            prevChangeParty(2);
        }
        else if (btn.gameObject.name.Equals("slot3"))
        {
            prevChangeParty(3);
        }
        else if (btn.gameObject.name.Equals("slot4"))
        {
            prevChangeParty(4);
        }
        else if (btn.gameObject.name.Equals("slot5"))
        {
            prevChangeParty(5);
        }
        #endregion
        #region invextend
        else if (btn.gameObject.name.Equals("extend") || btn.gameObject.name.Equals("inventoryItem"))
        {
            // The prompt text is filled with the configured medal price. The Yes/No answer arrives
            // in callBackExtendInventory.
            string s = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9462].getString(), System.Convert.ToInt32(ManageScript.getDesignGameConfig("INVENTORY_EXTEND_MEDAL_PRICE")));
            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 9462, s, new MsgBox.MsgBoxMessage(callBackExtendInventory));
        }
        #endregion invextend
        #region partySelectCancel
        else if (btn.gameObject.name.Equals("partyCancle"))
        {
            setActionState(actionState.none, 0);
        }
    }
        #endregion partySelectCancel 

    #region - extendShop -
    /// <summary>
    /// Answer handler for the not-enough-cash message. Yes opens the medal shop, and the message
    /// box is closed in either case.
    /// </summary>
    public void buyCash(GameObject msg, UIButton btn)
    {
        if (btn.name.Equals("Yes"))
        {
            GameObject shop_popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
            PopupShop popupshop = shop_popup.AddComponent<PopupShop>();
            popupshop.InitPopup(PopupShop.eShopType.shop_medal);
        }
        else if (btn.name.Equals("No"))
        {
        }

        MsgBox.Instance.Close(msg);
    }

    #region inventoryExtend
    /// <summary>
    /// On Yes, the extension request goes to the server only when cash covers
    /// INVENTORY_EXTEND_MEDAL_PRICE. Otherwise a shortage message offers the shop through buyCash.
    /// </summary>
    public void callBackExtendInventory(GameObject obj, UIButton btn)
    {
        if (btn.name.Equals("Yes"))
        {
            // The price is parsed from config on each call, so a config change takes effect
            // without a restart of this screen.
            if (ManageScript.MyInformation.cash < System.Convert.ToInt32(ManageScript.getDesignGameConfig("INVENTORY_EXTEND_MEDAL_PRICE")))
            {
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6030,
                    string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6030].getString() + "\n" + ManageScript.MyInformation.design.m_dicDesignLanguage[6032].getString()),
                    buyCash);
            }
            else
            {
                networkMain.Instance.net.SendCharacterInventoryExtend();
            }
        }

        MsgBox.Instance.Close(obj);
    }
    #endregion inventoryExtend

    #region partyslotextend
    /// <summary>
    /// Same flow as callBackExtendInventory, but priced by PARTY_EXTEND_MEDAL_PRICE and sending a
    /// party extension.
    /// </summary>
    public void callBackExtendPartySlot(GameObject obj, UIButton btn)
    {
        if (btn.name.Equals("Yes"))
        {
            if (ManageScript.MyInformation.cash < System.Convert.ToInt32(ManageScript.getDesignGameConfig("PARTY_EXTEND_MEDAL_PRICE")))
            {
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6030,
                    string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6030].getString() + "\n" + ManageScript.MyInformation.design.m_dicDesignLanguage[6032].getString()),
                    buyCash);
            }
            else
            {
                networkMain.Instance.net.SendCharacterPartyExtend();
            }
        }

        MsgBox.Instance.Close(obj);
    }
    #endregion partyslotextend
    #endregion - extendShop -

    /// <summary>
    /// Picks the sort key from the tapped button. Every tap toggles that key's direction, including
    /// a tap that switches keys, and then refreshes. The filter button opens the filter popup
    /// instead.
    /// </summary>
    private void OnSortClick(UIButton btn)
    {
        if (null != Tutorial._tutorial)
            return;

        if (btn.gameObject.name.Equals("grade"))
        {
            m_Sort = listSort.grade;
            // Example: the grade flag starts false, so the first grade tap sets it true and shows
            // the up arrow, putting lower grades first.
            m_SortAscending[(int)m_Sort] = !m_SortAscending[(int)m_Sort];
            m_SortAscendingSprite[(int)m_Sort].spriteName = (m_SortAscending[(int)m_Sort] == true) ? "inventory_arrow_up" : "inventory_arrow_down";
        }
        else if (btn.gameObject.name.Equals("level"))
        {
            m_Sort = listSort.level;
            m_SortAscending[(int)m_Sort] = !m_SortAscending[(int)m_Sort];
            m_SortAscendingSprite[(int)m_Sort].spriteName = (m_SortAscending[(int)m_Sort] == true) ? "inventory_arrow_up" : "inventory_arrow_down";
        }
        else if (btn.gameObject.name.Equals("attribute"))
        {
            m_Sort = listSort.attr;
            m_SortAscending[(int)m_Sort] = !m_SortAscending[(int)m_Sort];
            m_SortAscendingSprite[(int)m_Sort].spriteName = (m_SortAscending[(int)m_Sort] == true) ? "inventory_arrow_up" : "inventory_arrow_down";
        }
        else if (btn.gameObject.name.Equals("filter"))
        {
            // The popup receives the same m_filter instance, and this path returns without
            // refreshing the inventory.
            GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.InventoryFilter);
            ManageScene.m_Instance.m_MakeCharacter.m_popUpInventoryFilter = popup.AddComponent<PopupInventoryFilter>();
            ManageScene.m_Instance.m_MakeCharacter.m_popUpInventoryFilter.InitPopup(m_filter);
            return;
        }

        resetInventory();
    }

    /// <summary>
    /// Drop target handler from InvokeDrop. Only the three slot views of the party cards map to
    /// slots 1 to 3, and the drop edits the active party. Any other target is ignored.
    /// </summary>
    public void DropIcon(string strValue, long _idx)
    {
        byte _slot = 0;
        if (strValue.Equals("character1Set"))
            _slot = 1;
        else if (strValue.Equals("character2Set"))
            _slot = 2;
        else if (strValue.Equals("character3Set"))
            _slot = 3;

        if (_slot > 0)
            changeCharacter(_activeParty, _slot, _idx);
    }

    /// <summary>
    /// Stores the filter, shows on the filter button whether any flag is cleared (white with one
    /// label, gray with the other), then refreshes the inventory.
    /// </summary>
    public void setFilter(filter _filter)
    {
        m_filter = _filter;

        UIButton btn = GameObject.Find("inventory").transform.Find("sort").Find("filter").GetComponent<UIButton>();
        UISprite icon = btn.transform.GetComponent<UISprite>();
        UILabel label = btn.transform.Find("label").GetComponent<UILabel>();

        if (m_filter.isSet())
        {
            ManageScript.setLabelfromTable(5967, label);
            icon.color = btn.defaultColor = Color.white;
        }
        else
        {
            ManageScript.setLabelfromTable(5966, label);
            icon.color = btn.defaultColor = Color.gray;
        }

        resetInventory();
    }

    /// <summary>
    /// Plays the enchant or compose effect above the UI. When the animation ends, EndEnchantEffect
    /// shows the result popup. materialCharacter must have at least five entries, and an idx of -1
    /// marks an unused material slot.
    /// </summary>
    public void SFXCharacterEnchant(bool isCompose, stInstanceUserCharacter beforeCharacter, stInstanceUserCharacter afterCharacter, int nMaterialCount, stInstanceUserCharacter[] materialCharacter)
    {
        // The tutorial overlay is hidden during the effect. Enchant tutorial step 13 activates it
        // again.
        if( null != Tutorial._tutorial )
            Tutorial._tutorial.gameObject.SetActive(false);

        _enchantIsCompose = isCompose;
        _enchantBeforeCharacter = beforeCharacter;
        _enchantAfterCharacter = afterCharacter;

        GameObject cloneMain_obj = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_Enchant") as GameObject;
        _enchantStartEffect = FixedRoot.AddChild(cloneMain_obj);
        UIPanel panel = _enchantStartEffect.AddComponent<UIPanel>();
        // A dedicated panel with high depth keeps the effect drawn above the screen's other
        // panels.
        panel.depth = 5100;

        GameObject _Grade = _enchantStartEffect.transform.FindChild("Grade_1").gameObject;

        UITexture enchantEndCharacterTexture = _Grade.transform.FindChild("Character").FindChild("Texture").GetComponent<UITexture>();
        enchantEndCharacterTexture.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + _enchantAfterCharacter.characterId) as Texture2D;

        GameObject _Grade_Material = _Grade.transform.FindChild("Inchant_Material").gameObject;

        UISprite _icon = null;
        for (int i = 0; i < 5; ++i)
        {
            _icon = _Grade_Material.transform.FindChild("Material_" + (i + 1)).FindChild("Icon").GetComponent<UISprite>();

            // Material icons reuse the "i" + characterId sprite naming used in the inventory.
            // Unused slots have their icon disabled.
            if (materialCharacter[i].idx != -1)
            {
                _icon.spriteName = string.Format("i" + materialCharacter[i].characterId);
            }
            else
            {
                _icon.enabled = false;
            }
        }


        AnimationSequence animation_obj = _Grade.AddComponent<AnimationSequence>();
        // PlaySequence calls EndEnchantEffect when the sequence finishes.
        animation_obj.PlaySequence("ani_inchant", EndEnchantEffect);

        // If the enchanted character sits in slot 1 of the active party, the stored party's card
        // is redrawn to show the changed character.
        if(null != ManageScene.m_Instance.m_MakeCharacter
         && ManageScene.m_Instance.m_MakeCharacter.isActiveMember(beforeCharacter.idx))
            ManageScene.m_Instance.m_MakeCharacter.UpdatePartyResources(ManageScript.MyInformation.partyID);
    }

    /// <summary>
    /// Shows the result popup from the saved before/after data, then starts the white-out animation
    /// on the same effect object.
    /// </summary>
    private void EndEnchantEffect()
    {
        GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.EnchantResult,Define.POPUPANIMATION.Popup_None);
        PopupEnchantResult popup = obj.AddComponent<PopupEnchantResult>();
        popup.InitPopup(_enchantBeforeCharacter, _enchantAfterCharacter, _enchantIsCompose);

        GameObject _Grade = _enchantStartEffect.transform.FindChild("Grade_1").gameObject;
        Animation animation_obj = _Grade.GetComponent<Animation>();
        animation_obj.Play("ani_inchant_WhiteOut");
    }

    /// <summary>
    /// Destroys the effect created in SFXCharacterEnchant and clears the reference so that a later
    /// enchant starts fresh.
    /// </summary>
    public void EndEnchantEffectWhiteOut()
    {
        DestroyImmediate(_enchantStartEffect);
        _enchantStartEffect = null;
    }

    /// <summary>
    /// Step callbacks for the Character tutorial. Step 1 freezes both scroll views. Step 8 clones
    /// slot 1 of a party card and the first inventory cell into the tutorial layer as
    /// non-interactive highlights. End or skip restores scrolling and queues the Enchant tutorial.
    /// </summary>
    private void TutorialState(Tutorial.Tutorial_State state, int step)
    {
        if( state == Tutorial.Tutorial_State.Begin )
        {
            if (step == 1)
            {
                _partyScroll.enabled = false;
                m_scrollView.enabled = false;
            }
            else if( step == 8 )
            {
                Tutorial._tutorial.SetTouchLock(true);
                Tutorial._tutorial.EnableBackgroundTouch();

                // GameObject.Find returns the first active match, so the highlight copies the
                // first character1Set found in the scene.
                GameObject character1 = GameObject.Find("character1Set");

                GameObject chne = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, character1);
                chne.transform.localPosition = new Vector3(0f, 149f, 0f);
                chne.GetComponent<UIButton>().enabled = false;

                // Removing the clone's collider, and its InvokeDrop below, keeps the highlight
                // from taking taps or drops meant for the real cell underneath.
                BoxCollider boxCollider = chne.GetComponent<BoxCollider>();
                GameObject.Destroy(boxCollider);

                character1 = GameObject.Find("inventoryItem");
                character1 = character1.transform.FindChild("item1").gameObject;
                chne = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, character1);
                chne.transform.localPosition = new Vector3(-300f, -101f, 0f);
                chne = chne.transform.GetChild(0).gameObject;
                chne.GetComponent<UIButton>().enabled = false;

                boxCollider = chne.GetComponent<BoxCollider>();
                GameObject.Destroy(boxCollider);

                InvokeDrop _invoke = chne.GetComponent<InvokeDrop>();
                GameObject.Destroy(_invoke);
            }
        }
        else if (state == Tutorial.Tutorial_State.End || state == Tutorial.Tutorial_State.Skip)
        {
            m_scrollView.enabled = true;
            _partyScroll.enabled = true;

            // The Enchant tutorial starts 0.1 s later through Invoke by method name.
            Invoke("StartEnchantTutorial", 0.1f);
        }
    }

    private void StartEnchantTutorial()
    {
        Tutorial.StartTutorial(stDesignTutorial.TutorialGroup.Enchant, EnchantTutorialState);
    }

    /// <summary>
    /// Step callbacks for the Enchant tutorial. Steps alternate between locking touch while showing
    /// a cloned highlight (3, 5, 7, 12, 14) and unlocking so that the player can act (4, 6, 8, 13,
    /// 15).
    /// </summary>
    private void EnchantTutorialState(Tutorial.Tutorial_State state, int step)
    {
        if (state == Tutorial.Tutorial_State.Begin)
        {
            if (step == 1)
            {
                _partyScroll.enabled = false;
                m_scrollView.enabled = false;
            }
            else if (step == 3)
            {
                Tutorial._tutorial.SetTouchLock(true);
                Tutorial._tutorial.EnableBackgroundTouch();

                GameObject character1 = GameObject.Find("character1Set");

                GameObject chne = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, character1);
                chne.transform.localPosition = new Vector3(0f, 149f, 0f);
                chne.GetComponent<UIButton>().enabled = false;

                BoxCollider boxCollider = chne.GetComponent<BoxCollider>();
                GameObject.Destroy(boxCollider);
            }
            else if (step == 4)
            {
                Tutorial._tutorial.SetTouchLock(false);
                // Raises the tutorial panel depth to 5200, above the 5100 used by the enchant
                // effect panel.
                Tutorial._tutorial.SetPanelDepth(5200);
            }
            else if (step == 5)
            {
                Tutorial._tutorial.SetTouchLock(true);

                GameObject enchant = GameObject.Find("enchant");

                GameObject realItem = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, enchant);
                realItem.name = "enchant"; 
                realItem.transform.localPosition = enchant.transform.localPosition;
            }
            else if (step == 6)
            {
                Tutorial._tutorial.SetTouchLock(false);

                Tutorial._tutorial.HideSkip();
            }
            else if (step == 7)
            {
                // Picks the first owned character that is not in any party, in dictionary
                // enumeration order. It is then moved to cell "1" so that step 7's highlight and
                // the tap check in OnInventoryClick refer to it. If every character is in a party,
                // leaderIdx stays 0.
                long leaderIdx = 0;
                foreach (KeyValuePair<long,stInstanceUserCharacter> ie in ManageScript.MyInformation.m_dicCharacter)
                {
                    if (false == ManageScript.MyInformation.isParty(ie.Value.idx))
                    {
                        leaderIdx = ie.Value.idx;
                        break;
                    }
                }

                // This must run before item1 is cloned below, so that the clone shows the
                // reordered first cell.
                enchantTutorialSort(leaderIdx);

                Tutorial._tutorial.SetTouchLock(true);
                Tutorial._tutorial.EnableBackgroundTouch();

                GameObject character1 = GameObject.Find("inventoryItem");
                character1 = character1.transform.FindChild("item1").gameObject;

                GameObject chne = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, character1);
                chne.transform.localPosition = new Vector3(-300f, -101f, 0f);
                chne = chne.transform.GetChild(0).gameObject;
                chne.GetComponent<UIButton>().enabled = false;

                BoxCollider boxCollider = chne.GetComponent<BoxCollider>();
                GameObject.Destroy(boxCollider);

                InvokeDrop _invoke = chne.GetComponent<InvokeDrop>();
                GameObject.Destroy(_invoke);
            }
            else if (step == 8)
            {
                Tutorial._tutorial.SetTouchLock(false);
            }
            else if (step == 12)
            {
                Tutorial._tutorial.SetTouchLock(true);

                GameObject enchant = GameObject.Find("enchant");

                GameObject realItem = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, enchant);
                realItem.name = "enchant";
                // The clone sits under the tutorial object rather than under the original's
                // parent, so the parent's offset is added to place it over the original.
                realItem.transform.localPosition = enchant.transform.localPosition + enchant.transform.parent.localPosition;
            }
            else if (step == 13)
            {
                // Reactivates the tutorial overlay that SFXCharacterEnchant hid while the effect
                // played.
                Tutorial._tutorial.gameObject.SetActive(true);
                Tutorial._tutorial.SetTouchLock(false);
            }
            else if (step == 14)
            {
                Tutorial._tutorial.SetTouchLock(true);

                GameObject Close = GameObject.Find("Close");

                GameObject realItem = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, Close);
                realItem.name = "Close";
                realItem.transform.localPosition = Close.transform.localPosition + Close.transform.parent.localPosition;
            }
            else if (step == 15)
            {
                Tutorial._tutorial.SetTouchLock(false);

                Tutorial._tutorial.ShowSkip();
            }
        }
        else if (state == Tutorial.Tutorial_State.End || state == Tutorial.Tutorial_State.Skip)
        {
            // Restores scrolling on end or skip, logs completion, and queues the HomeWebView
            // tutorial 0.1 s later.
            m_scrollView.enabled = true;
            _partyScroll.enabled = true;

            // 튜토리얼 완료로그를 남긴다.
            StatisticsManager.SendEvent("completeTutorial", 1);

            Invoke( "StartHomeWebViewTutorial", 0.1f);
        }
    }

    private void StartHomeWebViewTutorial()
    {
        Tutorial.StartTutorial(stDesignTutorial.TutorialGroup.HomeWebView, HomeWebViewTutorialState);
    }

    /// <summary>
    /// HomeWebView tutorial. Step 1 hides skip and clones the quit button as the only highlight. On
    /// end or skip it sets the home web-view flag and goes home directly, without the start-party
    /// send done in OnBtnClick.
    /// </summary>
    private void HomeWebViewTutorialState(Tutorial.Tutorial_State state, int step)
    {
        if (state == Tutorial.Tutorial_State.Begin)
        {
            if (step == 1)
            {
                Tutorial._tutorial.HideSkip();
                Tutorial._tutorial.SetTouchLock(true);

                GameObject character1 = GameObject.Find("quitButton");

                GameObject chne = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, character1);
                chne.name = "quitButton";
                chne.transform.localPosition = character1.transform.localPosition + character1.transform.parent.localPosition;
            }
        }
        else if (state == Tutorial.Tutorial_State.End || state == Tutorial.Tutorial_State.Skip)
        {
            ManageScript.MyInformation.checkHomeTutorialWebView = true;
            ManageScript.ChangeScene("home");
        }
    }

    /// <summary>
    /// Returns true when the index is 1 or more and equals slot 1 of the active party.
    /// SFXCharacterEnchant uses it to decide whether to redraw a party card.
    /// </summary>
    public bool isActiveMember(long _characterId)
    {
        bool ret = false;

        if (_characterId < 1)
            return ret;

        for (int i = 0; i < 3; i++)
        {
            stUserParty tUserParty = ManageScript.MyInformation.m_Party[_activeParty - 1];
            if (_characterId == tUserParty.slot1)
            {
                ret = true;
            }
        }

        MyDebug.Log(ret);
        return ret;        
    }

    /// <summary>
    /// Leaving the screen clears the "new" flag on every character, so the badges show only until
    /// the next exit.
    /// </summary>
    void OnDestroy()
    {
        ManageScript.MyInformation.allSetNewCharacter(false);
    }
}
