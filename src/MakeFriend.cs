/*
 * Builds the friend screen and switches between its four tabs: friends, incoming requests,
 * recommendations and search. Awake loads the item prefabs, then InitScene creates the scene,
 * caches the menu buttons and content objects, and sets up sorting, the request mark, the refresh
 * button and the search input. Each tab's button and its "<Tab>Obj" content object are found by
 * the FriendTab member name, so those names must match the scene's child names. ChangeTab swaps
 * button sprites and active content, then UpdateList rebuilds the scroll grid from the matching
 * dictionary on ManageScript.MyInformation. Button handlers start network loads, and the shown
 * code rebuilds the grid only through ChangeTab or a direct call to the public UpdateList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MakeFriend : MonoBehaviour
{
    private GameObject _prefabFriendItem;
    private GameObject _prefabFriendRecommendItem;
    private GameObject _prefabFriendRequestItem;

    private GameObject _sceneObj;
    private Transform _menu;
    private Transform _menuObj;
    private GameObject _requestNewMark;
    private UIButton _refreshRecommend;
    private UILabel _refreshRecommendLabel;
    private UIInput _searchInput;

    private UIScrollView _scrollView;
    private UIGrid _grid;

    public enum ListSort
    {
        NickName,
        Level,
        Login,
        Max
    }
    public enum FriendTab
    {
        FriendList,
        FriendRequest,
        FriendRecommend,
        FriendSearch,
        Max
    }
    /// <summary>
    /// Starts at Max, which matches no real tab, so CheckTab returns false for every tab until
    /// InitScene's first ChangeTab runs.
    /// </summary>
    private FriendTab _curTab = FriendTab.Max;
    private ListSort _sort;
    /// <summary>
    /// Both arrays are indexed by (int)ListSort and hold one slot per sort key; the bool flags
    /// start false, so every key begins in descending order.
    /// </summary>
    private UISprite[] _sortAscendingSprite = new UISprite[(int)ListSort.Max];
    private bool[] _sortAscending = new bool[(int)ListSort.Max];
    /// <summary>
    /// The prefabs must be loaded before InitScene, because InitScene reaches UpdateList through
    /// InitSort, UpdateSort and ChangeTab, and UpdateList instantiates _prefabFriendItem.
    /// </summary>
    void Awake()
    {
        _prefabFriendItem = AssetBundleManager.Instance.GetAssetBundle("prefab/friend/", "Prefab_FriendItem") as GameObject;
        _prefabFriendRecommendItem = AssetBundleManager.Instance.GetAssetBundle("prefab/friend/", "Prefab_FriendRecommendItem") as GameObject;
        _prefabFriendRequestItem = AssetBundleManager.Instance.GetAssetBundle("prefab/friend/", "Prefab_FriendRequestItem") as GameObject;

        FixedRoot.Instance.InitRoot(false, true);
        InitScene();
    }

    /// <summary>
    /// While the recommend tab is open, this polls the refresh cooldown each frame. It disables the
    /// button and shows the remaining whole seconds (3.7 is shown as 3) until the time reaches 0,
    /// then re-enables it with the plain label. The countdown is not decreased here.
    /// </summary>
    void Update()
    {
        if (_curTab == FriendTab.FriendRecommend)
        {
            if (_refreshRecommend == null || _refreshRecommendLabel == null)
                return;

            if (ManageScript.MyInformation._friendRecommendRefreshTime > 0f)
            {
                _refreshRecommend.isEnabled = false;
                ManageScript.setLabelfromTable(11429, _refreshRecommendLabel,
                        string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[11429].getString(), (int)ManageScript.MyInformation._friendRecommendRefreshTime));
            }
            else
            {
                _refreshRecommend.isEnabled = true;
                ManageScript.setLabelfromTable(11426, _refreshRecommendLabel);
            }
        }
    }
    
    /// <summary>
    /// _menu, _menuObj, _scrollView and _grid are cached before InitSort because InitSort already
    /// calls ChangeTab and UpdateList, which use all four.
    /// </summary>
    private void InitScene()
    {
        GameObject prefab = AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_FriendScene") as GameObject;
        _sceneObj = FixedRoot.AddChild(prefab);
        _sceneObj.name = "Friend";

        _menu = _sceneObj.transform.FindChild("Menu");
        _menuObj = _sceneObj.transform.FindChild("MenuObj");

        // OnBtnClick is passed by name as a string, so renaming that method means changing this
        // string too.
        ManageScript.MyInformation.setEventButton(_sceneObj, "OnBtnClick", this);

        _scrollView = _sceneObj.transform.FindChild("Scroll").GetComponent<UIScrollView>();
        _grid = _scrollView.gameObject.GetComponentInChildren<UIGrid>();

        InitEmptyCharacter();

        InitSort();
        InitFriendRequest();
        InitFriendRecommend();
        InitFriendSearch();

        ChangeTab(FriendTab.FriendList);
    }

    public bool CheckTab(FriendTab tab)
    {
        return _curTab == tab;
    }

    /// <summary>
    /// Every tab is visited in enum order: the selected tab's button gets the "on" sprite and its
    /// content object is activated, while the others are switched off. Selecting FriendRequest also
    /// hides the new-request mark and clears the stored request flag.
    /// </summary>
    public void ChangeTab(FriendTab tab)
    {
        _curTab = tab;

        UIButton btn = null;
        GameObject obj = null;

        for (FriendTab i = FriendTab.FriendList; i < FriendTab.Max; i++)
        {
            btn = _menu.FindChild(i.ToString()).GetComponent<UIButton>();
            if (i == _curTab)
            {
                btn.normalSprite = "friends_on";
                if (i == FriendTab.FriendRequest)
                {
                    _requestNewMark.SetActive(false);
                    ManageScript.MyInformation._isFriendRequest = false;
                }
            }
            else
            {
                btn.normalSprite = "friends_off";
            }

            obj = _menuObj.FindChild(i.ToString() + "Obj").gameObject;
            obj.SetActive(i == _curTab ? true : false);
        }

        // Looks up the selected tab's content again so that tab-specific labels can be filled.
        obj = _menuObj.FindChild(_curTab.ToString() + "Obj").gameObject;

        if (_curTab == FriendTab.FriendList)
        {
            UILabel friendCountLabel = obj.transform.FindChild("FriendCountLabel").GetComponent<UILabel>();
            // The friend count and friendMax are format arguments 0 and 1 of language entry 11406.
            // For example, 12 friends out of a maximum of 50 fills them with 12 and 50.
            ManageScript.setLabelfromTable(11406, friendCountLabel, 
                string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[11406].getString(), 
                                ManageScript.MyInformation.m_dicFriendInfo.Count,
                                ManageScript.MyInformation.friendMax));
        }
        else if (_curTab == FriendTab.FriendRequest)
        {
        }
        else if (_curTab == FriendTab.FriendRecommend)
        {
        }
        else if (_curTab == FriendTab.FriendSearch)
        {
            // Encoding support is applied to the search label again each time the search tab
            // opens.
            _searchInput.label.supportEncoding = true;
        }

        UpdateList();
    }

    /// <summary>
    /// Rebuilds the grid for the current tab, toggles that tab's "Empty" placeholder where one is
    /// handled, repositions the grid, and turns scrolling off for short lists.
    /// </summary>
    public void UpdateList()
    {
        // Scrolling is turned back on first because an earlier call may have disabled it for a
        // short list; the count check at the end decides again.
        _scrollView.enabled = true;
        SolsaVan.WeldeLix.RemoveChild(_grid.transform, true);

        int count = 0;
        GameObject obj = null;
        FriendItem item = null;
        GameObject content = _menuObj.FindChild(_curTab.ToString() + "Obj").gameObject;

        if (_curTab == FriendTab.FriendList)
        {
            GameObject empty = content.transform.FindChild("Empty").gameObject;
            empty.SetActive(ManageScript.MyInformation.m_dicFriendInfo.Count == 0 ? true : false);

            // The dictionary values are copied into a List because List.Sort is needed to order
            // them by the chosen key.
            List<FriendInfo> friendList = new List<FriendInfo>();
            foreach (KeyValuePair<int, FriendInfo> data in ManageScript.MyInformation.m_dicFriendInfo)
                friendList.Add(data.Value);

            if (friendList.Count > 0)
            {
                if (_sort == ListSort.NickName)
                {
                    // Each key keeps its own direction flag. For example, with Level selected and
                    // its flag false, SortByLevelDescending puts a level 30 friend above a level
                    // 10 friend.
                    if (_sortAscending[(int)_sort])
                        friendList.Sort(SortByNickNameAscending);
                    else
                        friendList.Sort(SortByNickNameDescending);
                }
                else if (_sort == ListSort.Level)
                {
                    if (_sortAscending[(int)_sort])
                        friendList.Sort(SortByLevelAscending);
                    else
                        friendList.Sort(SortByLevelDescending);
                }
                else if (_sort == ListSort.Login)
                {
                    if (_sortAscending[(int)_sort])
                        friendList.Sort(SortByLoginAscending);
                    else
                        friendList.Sort(SortByLoginDescending);
                }

                foreach (FriendInfo data in friendList)
                {
                    obj = NGUITools.AddChild(_grid.gameObject, _prefabFriendItem);
                    item = obj.AddComponent<FriendItem>();
                    item.InitItem(_curTab, data);
                }
            }

            count = ManageScript.MyInformation.m_dicFriendInfo.Count;
        }
        else if (_curTab == FriendTab.FriendRequest || _curTab == FriendTab.FriendRecommend || _curTab == FriendTab.FriendSearch)
        {
            // The three remaining tabs share one loop. FriendRequest uses the request item prefab,
            // while both Recommend and Search use the recommend item prefab.
            Dictionary<int, FriendInfo> data = null;
            if (_curTab == FriendTab.FriendRequest)
                data = ManageScript.MyInformation.m_dicFriendRequestInfo;
            else if (_curTab == FriendTab.FriendRecommend)
                data = ManageScript.MyInformation.m_dicFriendRecommendInfo;
            else
                data = ManageScript.MyInformation.m_dicFriendSearchInfo;

            foreach (KeyValuePair<int, FriendInfo> info in data)
            {
                if (_curTab == FriendTab.FriendRequest)
                    obj = NGUITools.AddChild(_grid.gameObject, _prefabFriendRequestItem);
                else
                    obj = NGUITools.AddChild(_grid.gameObject, _prefabFriendRecommendItem);

                item = obj.AddComponent<FriendItem>();
                item.InitItem(_curTab, info.Value);
            }

            // Only Request and Search toggle an Empty object here; the Recommend content is not
            // touched.
            if (_curTab == FriendTab.FriendRequest)
            {
                GameObject empty = content.transform.FindChild("Empty").gameObject;
                empty.SetActive(ManageScript.MyInformation.m_dicFriendRequestInfo.Count == 0 ? true : false);
            }
            else if (_curTab == FriendTab.FriendSearch)
            {
                GameObject empty = content.transform.FindChild("Empty").gameObject;
                empty.SetActive(ManageScript.MyInformation.m_dicFriendSearchInfo.Count == 0 ? true : false);
            }

            count = data.Count;
        }

        _grid.Reposition();
        _scrollView.ResetPosition();

        // The check runs after ResetPosition, so a list of 5 or fewer stays fixed at its start and
        // a list of 6 can scroll.
        if (count <= 5)
            _scrollView.enabled = false;
    }

    /// <summary>
    /// Caches each key's arrow sprite from "Sort&lt;Key&gt;/Arrow" under the FriendList content,
    /// then sets it through UpdateSort. The final call leaves NickName as the active key, and every
    /// UpdateSort call also rebuilds the friend list through ChangeTab.
    /// </summary>
    private void InitSort()
    {
        GameObject content = _menuObj.FindChild(FriendTab.FriendList.ToString() + "Obj").gameObject;
        for (ListSort i = ListSort.NickName; i < ListSort.Max; i++)
        {
            _sortAscendingSprite[(int)i] = content.transform.Find("Sort" + i.ToString()).Find("Arrow").GetComponent<UISprite>();
            UpdateSort(i);
        }

        UpdateSort(ListSort.NickName);
    }

    /// <summary>
    /// Only the selected key's arrow is redrawn, so the other arrows keep their last direction. The
    /// view always switches to the FriendList tab afterwards.
    /// </summary>
    private void UpdateSort(ListSort sort)
    {
        _sort = sort;

        _sortAscendingSprite[(int)_sort].spriteName = _sortAscending[(int)_sort] ? "inventory_arrow_up" : "inventory_arrow_down";

        ChangeTab(FriendTab.FriendList);
    }
    /// <summary>
    /// Names are compared with string.CompareTo, which uses the current culture's ordering.
    /// </summary>
    public int SortByNickNameAscending(FriendInfo a, FriendInfo b)
    {
        return a._userName.CompareTo(b._userName);
    }

    public int SortByNickNameDescending(FriendInfo a, FriendInfo b)
    {
        return b._userName.CompareTo(a._userName);
    }

    public int SortByLevelAscending(FriendInfo a, FriendInfo b)
    {
        return a._level.CompareTo(b._level);
    }

    public int SortByLevelDescending(FriendInfo a, FriendInfo b)
    {
        return b._level.CompareTo(a._level);
    }

    /// <summary>
    /// The Login keys compare _logoutTime, so the ascending order puts the smallest logout time
    /// first.
    /// </summary>
    public int SortByLoginAscending(FriendInfo a, FriendInfo b)
    {
        return a._logoutTime.CompareTo(b._logoutTime);
    }

    public int SortByLoginDescending(FriendInfo a, FriendInfo b)
    {
        return b._logoutTime.CompareTo(a._logoutTime);
    }

    /// <summary>
    /// For every tab except FriendRecommend, the same "c24" character texture is loaded into both
    /// the EmptyCharacter and EmptyCharactershadow textures of that tab's Empty object.
    /// </summary>
    private void InitEmptyCharacter()
    {
        GameObject content = null;
        GameObject empty = null;
        UITexture chara = null;
        Texture2D tex = null;
        for (FriendTab i = FriendTab.FriendList; i < FriendTab.Max; i++)
        {
            if (i == FriendTab.FriendRecommend)
                continue;

            content = _menuObj.FindChild(i.ToString() + "Obj").gameObject;
            empty = content.transform.FindChild("Empty").gameObject;

            chara = empty.transform.FindChild("EmptyCharacter").GetComponent<UITexture>();

            tex = AssetBundleManager.Instance.GetAssetBundle("characterList/","c24") as Texture2D;
            chara.mainTexture = tex;

            chara = empty.transform.FindChild("EmptyCharactershadow").GetComponent<UITexture>();

            tex = AssetBundleManager.Instance.GetAssetBundle("characterList/","c24") as Texture2D;
            chara.mainTexture = tex;
        }
    }

    /// <summary>
    /// The mark starts from the stored _isFriendRequest flag; ChangeTab hides it and clears the
    /// flag when the request tab is opened.
    /// </summary>
    private void InitFriendRequest()
    {
        _requestNewMark = _menu.FindChild(FriendTab.FriendRequest.ToString()).FindChild("NewMark").gameObject;
        _requestNewMark.SetActive(ManageScript.MyInformation._isFriendRequest);
    }
    
    /// <summary>
    /// Caches the refresh button and its label for the cooldown display in Update.
    /// </summary>
    private void InitFriendRecommend()
    {
        GameObject recommend = _menuObj.FindChild(FriendTab.FriendRecommend.ToString() + "Obj").gameObject;
        _refreshRecommend = recommend.transform.FindChild("RefreshRecommend").GetComponent<UIButton>();
        _refreshRecommendLabel = _refreshRecommend.transform.FindChild("Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// Sets the input's text and caret colour and takes its placeholder text from language entry
    /// 11427.
    /// </summary>
    private void InitFriendSearch()
    {
        GameObject search = _menuObj.FindChild(FriendTab.FriendSearch.ToString() + "Obj").gameObject;
        _searchInput = search.transform.FindChild("Input").GetComponent<UIInput>();
        _searchInput.activeTextColor = Color.black;
        _searchInput.caretColor = Color.black;
        _searchInput.defaultText = ManageScript.MyInformation.design.m_dicDesignLanguage[11427].getString();
        _searchInput.label.supportEncoding = true;
    }

    /// <summary>
    /// Forces the search tab's Empty object on and sets its label from entry 11431. A later
    /// UpdateList on the search tab sets the object's visibility again from the result count.
    /// </summary>
    public void EmptySearch()
    {
        GameObject content = _menuObj.FindChild(FriendTab.FriendSearch.ToString() + "Obj").gameObject;

        GameObject empty = content.transform.FindChild("Empty").gameObject;
        empty.SetActive(true);

        UILabel emptyLabel = empty.transform.FindChild("EmptyLabel").GetComponent<UILabel>();
        ManageScript.setLabelfromTable(11431, emptyLabel);
    }

    /// <summary>
    /// Dispatches on the clicked GameObject's name; the tab buttons carry the same names as the
    /// FriendTab members.
    /// </summary>
    private void OnBtnClick(UIButton btn)
    {
        if (btn.gameObject.name.Equals("Close"))
            ManageScript.ChangeScene("home");
        else if (btn.gameObject.name.Equals("FriendList"))
        {
            ChangeTab(FriendTab.FriendList);
        }
        else if (btn.gameObject.name.Equals("FriendRequest"))
        {
            // The request tab always asks for a fresh request list, but ChangeTab draws whatever
            // m_dicFriendRequestInfo holds at this moment.
            networkMain.Instance.net.StartLoadFriendList(FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_REQUEST_TOME, "");
            ChangeTab(FriendTab.FriendRequest);
        }
        else if (btn.gameObject.name.Equals("FriendRecommend"))
        {
            // Recommendations are loaded only when none are held; the RefreshRecommend button
            // forces a reload.
            if (ManageScript.MyInformation.m_dicFriendRecommendInfo.Count == 0)
                networkMain.Instance.net.StartLoadFriendList(FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_RECOMMEND, "");
            ChangeTab(FriendTab.FriendRecommend);
        }
        else if (btn.gameObject.name.Equals("FriendSearch"))
        {
            ChangeTab(FriendTab.FriendSearch);
        }
        else if (btn.gameObject.name.Equals("SortNickName"))
        {
            // Each click flips that key's direction and reapplies it. Because the flags start
            // false, the first click on a key sorts it ascending.
            _sortAscending[(int)ListSort.NickName] = !_sortAscending[(int)ListSort.NickName];
            UpdateSort(ListSort.NickName);
        }
        else if (btn.gameObject.name.Equals("SortLevel"))
        {
            _sortAscending[(int)ListSort.Level] = !_sortAscending[(int)ListSort.Level];
            UpdateSort(ListSort.Level);
        }
        else if (btn.gameObject.name.Equals("SortLogin"))
        {
            _sortAscending[(int)ListSort.Login] = !_sortAscending[(int)ListSort.Login];
            UpdateSort(ListSort.Login);
        }
        else if(btn.gameObject.name.Equals("RefreshRecommend"))
        {
            // Setting the cooldown to 10 makes Update disable the refresh button while the value
            // stays above 0.
            ManageScript.MyInformation._friendRecommendRefreshTime = 10;
            networkMain.Instance.net.StartLoadFriendList(FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_RECOMMEND, "");
        }
        else if (btn.gameObject.name.Equals("Search"))
        {
            // A search is sent only for 2 to 8 characters inclusive. For example, "ab" is sent,
            // while a single character or nine characters are silently ignored.
            if (2 <= _searchInput.label.text.Length && _searchInput.label.text.Length <= 8)
                networkMain.Instance.net.StartLoadFriendList(FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_SEARCH, _searchInput.label.text);
        }
    }
}
