/*
 * Runs a two-tab PvP ranking popup: one tab lists entries from m_dicPvpRank and the other from
 * m_dicPvpRankAccum, each in its own recycling scroll view. InitPopup must run first. It binds the
 * child objects, builds each sorted list from the player dictionaries, hands the row template and
 * count to each scroll view, and shows the accumulated tab. The scroll views call back per visible
 * row with a list index, so the row at position i always shows list element i. Lists and scroll
 * views are static, so the static refresh methods can rebuild them from outside an instance.
 * Dragging past the bottom asks the network for another page until 300 entries exist, and
 * PopupMessage switches tabs, closes the popup or opens the reward popup depending on which button
 * was pressed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupRankingInfo : MonoBehaviour
{
	/// <summary>
	/// Scroll view of the weekly tab; static so that the static refreshRankPvpEvery can call
	/// updateList on it without an instance.
	/// </summary>
	public static UIDraggablePanel2 scrollview = null;

    /// <summary>
    /// Shows the player's own rank, reformatted whenever the tab changes because each tab reads
    /// different rank fields.
    /// </summary>
    private UILabel labelMyRanking = null;
    /// <summary>
    /// formAccum and formWeek are the "List" children under the Ranking and WeekRanking buttons;
    /// tabs switch by toggling which one is active.
    /// </summary>
    private Transform formAccum = null;
    private Transform formWeek = null;
    /// <summary>
    /// Visible only while the weekly tab is selected.
    /// </summary>
    private Transform formReward = null;

    private UILabel labelDesc = null;

    private UIButton btnRank = null;
    private UIButton btnWeekRank = null;

    private UILabel labelBtnRank = null;
    private UILabel labelBtnWeekRank = null;

    //주간
    
    public UIGrid grid = null;
    /// <summary>
    /// Replaced in InitPopup by formWeek's "item" child; MakeRank uses it as the scroll view's row
    /// template and sizes grid cells from its BoxCollider.
    /// </summary>
    public Transform userListForm = null;
    public Transform userImageForm = null;
    public Transform userNameForm = null;

    /// <summary>
    /// Sorted copy of the weekly entries that rows are drawn from. It stays null until
    /// setListInForm first runs, and refreshRankPvpEvery treats null as "not set up yet".
    /// </summary>
    public static List<stInstanceRankPvp> list_rank = null;

    /// <summary>
    /// Gates the one-time setup in setListInForm. Being static, it outlives a single popup; Unity's
    /// null comparison also counts a destroyed object as null, so setup runs again after the
    /// previous ScrollView is gone.
    /// </summary>
    static GameObject scrollviewObj = null;

    //누적

    public UIGrid gridAccum = null;
    public Transform userListFormAccum = null;
    public Transform userImageFormAccum = null;
    public Transform userNameFormAccum = null;

    /// <summary>
    /// Same roles as scrollview, list_rank and scrollviewObj, but for the accumulated tab fed from
    /// m_dicPvpRankAccum.
    /// </summary>
    public static UIDraggablePanel2 scrollviewAccum = null;

    public static List<stInstanceRankPvp> list_rankAccum = null;

    static GameObject scrollviewObjAccum = null;

    /// <summary>
    /// Registers PopupMessage with the popup manager so that button presses in this popup are
    /// routed to it.
    /// </summary>
    void Awake()
    {
        PopupManager.Instance.SetPopupMessage(this.gameObject, PopupMessage);
    }

    /// <summary>
    /// Call order matters here: each setListInForm call must come before its MakeRank call, because
    /// MakeRank uses the scroll view and grid that setup assigns and the list that setup creates.
    /// </summary>
    public void InitPopup()
    {
        labelMyRanking = transform.FindChild("MyRankingBack").FindChild("MyRanking").GetComponent<UILabel>();
        // Rank 0 shows text 6644 with no number; ranks 1 to 300 format the rank into text 6629;
        // anything above 300 shows the percentile instead. For example, 57 is shown as a position,
        // while 450 shows MyPvpRankPercentAccum.
        if (ManageScript.MyInformation.MyPvpRankAccum <= 300)
        {
            if (ManageScript.MyInformation.MyPvpRankAccum == 0)
                ManageScript.setLabelfromTable(6644, labelMyRanking);
            else
                ManageScript.setLabelfromTable(6629, labelMyRanking, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6629].getString(), ManageScript.MyInformation.MyPvpRankAccum));
        }
        else
        {
            ManageScript.setLabelfromTable(6631, labelMyRanking, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6631].getString(), ManageScript.MyInformation.MyPvpRankPercentAccum));
        }

        // Hidden at start because the accumulated tab, which has no reward button, is shown first.
        formReward = transform.FindChild("RewardInfo");
        formReward.gameObject.SetActive(false);

        btnRank = transform.FindChild("Ranking").GetComponent<UIButton>();
        btnWeekRank = transform.FindChild("WeekRanking").GetComponent<UIButton>();

        labelBtnRank = btnRank.transform.FindChild("Label").GetComponent<UILabel>();
        labelBtnWeekRank = btnWeekRank.transform.FindChild("Label").GetComponent<UILabel>();

        formAccum = transform.FindChild("Ranking").FindChild("List");
        formWeek = transform.FindChild("WeekRanking").FindChild("List");

        // Finds the ScrollView under formWeek and builds list_rank before MakeRank needs them.
        setListInForm(formWeek.gameObject, formWeek);

        userListForm = formWeek.transform.Find("item");

        MakeRank();

        // With isInit false, this calls updateList only if the popup manager already reports a
        // RankingInfo popup.
        refreshRankPvpEvery(false);
        // Guarded because scrollview stays null if setListInForm never found the ScrollView.
        if (null != scrollview)
            scrollview.UpdatePosition();
        

        // 누적 랭킹

        setListInFormAccum(formAccum.gameObject, formAccum);

        userListFormAccum = formAccum.transform.Find("item");

        MakeRankAccum();

        refreshRankPvpEveryAccum(false);
        if (null != scrollviewAccum)
            scrollviewAccum.UpdatePosition();

        // The accumulated tab is the default, matching the label set at the top of this method.
        formAccum.gameObject.SetActive(true);
        formWeek.gameObject.SetActive(false);

        // The selected tab gets "button_06_3" and the other gets the "_toggle" sprite with a gray
        // label effect; PopupMessage mirrors this for each tab.
        btnRank.normalSprite = "button_06_3";
        btnWeekRank.normalSprite = "button_06_3_toggle";
        ManageScript.setLabelfromTable(6626, labelBtnRank);
        labelBtnWeekRank.effectColor = Color.gray;

        labelDesc = transform.FindChild("Desc").GetComponent<UILabel>();
        ManageScript.setLabelfromTable(6632, labelDesc);
    }

    /// <summary>
    /// Dispatches on the pressed button's GameObject name; each branch returns, so unknown names do
    /// nothing.
    /// </summary>
    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
        if (btn.gameObject.name.Equals("Close"))
        {
            PopupManager.Instance.Close(this.gameObject);
            return;
        }

        if (btn.gameObject.name.Equals("Ranking"))
        {
            // Same three-way rank text as in InitPopup, from the accumulated rank fields.
            if (ManageScript.MyInformation.MyPvpRankAccum <= 300)
            {
                if (ManageScript.MyInformation.MyPvpRankAccum == 0)
                    ManageScript.setLabelfromTable(6644, labelMyRanking);
                else
                    ManageScript.setLabelfromTable(6629, labelMyRanking, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6629].getString(), ManageScript.MyInformation.MyPvpRankAccum));
            }
            else
            {
                ManageScript.setLabelfromTable(6631, labelMyRanking, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6631].getString(), ManageScript.MyInformation.MyPvpRankPercentAccum));
            }

            formAccum.gameObject.SetActive(true);
            formWeek.gameObject.SetActive(false);

            btnRank.normalSprite = "button_06_3";
            btnWeekRank.normalSprite = "button_06_3_toggle";
            ManageScript.setLabelfromTable(6626, labelBtnRank);
            labelBtnWeekRank.effectColor = Color.gray;

            // Hidden on this tab; only the weekly tab offers the reward button.
            formReward.gameObject.SetActive(false);

            ManageScript.setLabelfromTable(6632, labelDesc);

            return;
        }

        if (btn.gameObject.name.Equals("WeekRanking"))
        {
            // The weekly tab reads MyPvpRank and MyPvpRankPercent in place of the accumulated
            // fields.
            if (ManageScript.MyInformation.MyPvpRank <= 300)
            {
                if (ManageScript.MyInformation.MyPvpRank == 0)
                    ManageScript.setLabelfromTable(6644, labelMyRanking);
                else
                    ManageScript.setLabelfromTable(6629, labelMyRanking, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6629].getString(), ManageScript.MyInformation.MyPvpRank));
            }
            else
            {
                ManageScript.setLabelfromTable(6631, labelMyRanking, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6631].getString(), ManageScript.MyInformation.MyPvpRankPercent));
            }

            formAccum.gameObject.SetActive(false);
            formWeek.gameObject.SetActive(true);

            btnRank.normalSprite = "button_06_3_toggle";
            btnWeekRank.normalSprite = "button_06_3";
            labelBtnRank.effectColor = Color.gray;
            ManageScript.setLabelfromTable(6627, labelBtnWeekRank);

            formReward.gameObject.SetActive(true);

            // Days until the next Thursday, which is value 4 in DayOfWeek where Sunday is 0.
            // Monday gives 4 - 1 = 3; Saturday gives 4 - 6 = -2, and adding 7 makes 5.
            int nDayRemain = 4 - (int)DateTime.Now.DayOfWeek;
            if (0 > nDayRemain)
                nDayRemain += 7;
            else if (nDayRemain == 0)
            {
                // On Thursday itself the count moves on a week once the cutoff has passed. At
                // 04:20, hour 4 and minute 20 pass the first test, so the count becomes 7. At
                // 03:00 neither test passes and 0 is kept. At 04:10 the minute test fails and the
                // hour is below 5, so 0 is also kept.
                if ((4 <= DateTime.Now.Hour && 15 <= DateTime.Now.Minute) || 5 <= DateTime.Now.Hour)
                {
                    nDayRemain += 7;
                }
            }
            // The day count is formatted into text 6063; the zero-day case below replaces this
            // text.
            string strText = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6063].getString(), nDayRemain);
            ManageScript.setLabelfromTable(6063, labelDesc, strText);

            // 리셋 타임이다.
            if (nDayRemain == 0)
            {
                // Hours left before hour 4 on the same day; at 03:00 this gives 4 - 3 = 1, which
                // is formatted into text 9915.
                int nMinRemain = 4 - DateTime.Now.Hour;
                strText = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9915].getString(), nMinRemain);
                ManageScript.setLabelfromTable(9915, labelDesc, strText);
            }

            return;
        }

        if (btn.gameObject.name.Equals("RewardInfo"))
        {
            // Closes this popup before asking ManageScript to open the reward popup.
            PopupManager.Instance.Close(this.gameObject);

            ManageScript.instance.PopUpRankRewardPvp();

            return;
        }
    }

    /// <summary>
    /// One-time binding of the weekly ScrollView, its drag handler and grid, plus the first build
    /// of list_rank. subForm is not read.
    /// </summary>
    void setListInForm(GameObject positionObj, Transform subForm)
    {
        if (null == scrollviewObj)
        {
            scrollviewObj = positionObj.transform.Find("ScrollView").gameObject;

            scrollview = scrollviewObj.GetComponent<UIDraggablePanel2>();

            scrollview.onDragFinished = OnDragFinished;

            GameObject userRankListForm = scrollviewObj.transform.Find("grid").gameObject;
            grid = userRankListForm.GetComponent<UIGrid>();

            // Creates a scroll bar from the scene's NGUI prefab at a fixed position; this happens
            // only inside the one-time guard.
            Instantiate(ManageScene.m_Instance.m_PrefabNGUIScrollBar, new Vector3(0, 0f, -10f), Quaternion.identity);

            if (null != list_rank)
                list_rank.Clear();

            // A fresh list is assigned after the old one is cleared, so list_rank is never null
            // after this point.
            list_rank = new List<stInstanceRankPvp>();

            foreach (KeyValuePair<int, stInstanceRankPvp> item in ManageScript.MyInformation.m_dicPvpRank)
            {
                // Skips players with no wins and no losses, so only players who have fought
                // appear.
                if (item.Value.winCount <= 0 && item.Value.loseCount <= 0)
                    continue;

                stInstanceRankPvp pvpRank = new stInstanceRankPvp();
                pvpRank.userId = item.Value.userId;
                pvpRank.userName = item.Value.userName;
                pvpRank.ladderPoint = item.Value.ladderPoint;
                pvpRank.winCount = item.Value.winCount;
                pvpRank.loseCount = item.Value.loseCount;
                pvpRank.profileURL = item.Value.profileURL;
                list_rank.Add(pvpRank);
            }

            // Orders by higher ladderPoint, then more wins, then fewer losses, then lower userId.
            // For example, two players at 100 points with 5 wins and 2 losses each, ids 7 and 9,
            // give 7 first.
            list_rank.Sort(delegate (stInstanceRankPvp x, stInstanceRankPvp y)
            {
                if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount == y.loseCount && x.userId < y.userId)
                    return -1;
                else if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount < y.loseCount)
                    return -1;
                else if (x.ladderPoint == y.ladderPoint && x.winCount > y.winCount)
                    return -1;
                else if (x.ladderPoint > y.ladderPoint)
                    return -1;
                else
                    return 1;
            }
            );

            MyDebug.Log("list_rank" + list_rank.Count);
        }
    }

    /// <summary>
    /// Runs when a drag ends on the weekly list and asks for more entries when the panel's
    /// constrain offset on y falls below -100.
    /// </summary>
    void OnDragFinished()
    {
        Vector3 ConstraintOffset = scrollview.panel.CalculateConstrainOffset(scrollview.bounds.min, scrollview.bounds.max);

        if (ConstraintOffset.y < -100)
        {
            // Caps further requests once the list holds 300 entries.
            if (300 <= list_rank.Count)
                return;

            requestPvpList();
        }
    }

    /// <summary>
    /// STANDALONE_FLAG equal to "1" sends on the main connection; otherwise it uses the rank
    /// connection. Each request passes the loaded page count and that count plus one, and nothing
    /// is sent while disconnected.
    /// </summary>
    void requestPvpList()
    {
        if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
        {
            if (networkMain.Instance.net.isConnect)
            {
                networkMain.Instance.net.SendRankEveryOnePvpInfoGet(ManageScript.MyInformation.loadedPageEveryOnePvpRank, ManageScript.MyInformation.loadedPageEveryOnePvpRank + 1);
            }
        }
        else
        {
            if (networkMain.Instance.rank_net.isConnect)
            {
                networkMain.Instance.rank_net.SendRankEveryOnePvpInfoGet(ManageScript.MyInformation.loadedPageEveryOnePvpRank, ManageScript.MyInformation.loadedPageEveryOnePvpRank + 1);
            }
        }
    }

    /// <summary>
    /// Rebuilds list_rank from the dictionary with the same filter and order, then resizes the
    /// scroll view so new rows are drawn. Unlike the first build, it copies char1, which
    /// SetRankData uses for the portrait.
    /// </summary>
    public void AddPvpList()
    {
        // Clears rather than appends, because the dictionary is the full source and each rebuild
        // reflects all of it.
        list_rank.Clear();

        foreach (KeyValuePair<int, stInstanceRankPvp> item in ManageScript.MyInformation.m_dicPvpRank)
        {
            if (item.Value.winCount <= 0 && item.Value.loseCount <= 0)
                continue;

            stInstanceRankPvp pvpRank = new stInstanceRankPvp();
            pvpRank.userId = item.Value.userId;
            pvpRank.userName = item.Value.userName;
            pvpRank.char1 = item.Value.char1;
            pvpRank.ladderPoint = item.Value.ladderPoint;
            pvpRank.winCount = item.Value.winCount;
            pvpRank.loseCount = item.Value.loseCount;
            pvpRank.profileURL = item.Value.profileURL;
            list_rank.Add(pvpRank);
        }

        list_rank.Sort(delegate (stInstanceRankPvp x, stInstanceRankPvp y)
        {
            if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount == y.loseCount && x.userId < y.userId)
                return -1;
            else if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount < y.loseCount)
                return -1;
            else if (x.ladderPoint == y.ladderPoint && x.winCount > y.winCount)
                return -1;
            else if (x.ladderPoint > y.ladderPoint)
                return -1;
            else
                return 1;
        }
        );

        scrollview.updateList(list_rank.Count);
    }

    public void resetRank()
    {
        refreshRankPvpEvery(false);
    }

    /// <summary>
    /// Static rebuild of list_rank from m_dicPvpRank that also copies char1 and char1Exp; callable
    /// without an instance.
    /// </summary>
    public static void refreshRankPvpEvery(bool isInit = false)
    {
        // Returns early until setListInForm has created the list.
        if (null == list_rank)
            return;

        list_rank.Clear();

        foreach (KeyValuePair<int, stInstanceRankPvp> item in ManageScript.MyInformation.m_dicPvpRank)
        {
            if (item.Value.winCount <= 0 && item.Value.loseCount <= 0)
                continue;

            stInstanceRankPvp pvpRank = new stInstanceRankPvp();
            pvpRank.userId = item.Value.userId;
            pvpRank.userName = item.Value.userName;
            pvpRank.char1 = item.Value.char1;
            pvpRank.char1Exp = item.Value.char1Exp;
            pvpRank.ladderPoint = item.Value.ladderPoint;
            pvpRank.winCount = item.Value.winCount;
            pvpRank.loseCount = item.Value.loseCount;
            pvpRank.profileURL = item.Value.profileURL;
            list_rank.Add(pvpRank);
        }

        list_rank.Sort(delegate (stInstanceRankPvp x, stInstanceRankPvp y)
        {
            if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount == y.loseCount && x.userId < y.userId)
                return -1;
            else if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount < y.loseCount)
                return -1;
            else if (x.ladderPoint == y.ladderPoint && x.winCount > y.winCount)
                return -1;
            else if (x.ladderPoint > y.ladderPoint)
                return -1;
            else
                return 1;
        }
        );

        // Resizes the view only when the RankingInfo popup is open. isInit is true while MakeRank
        // runs, because scrollview.Init receives the count directly there.
        if (null != PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.RankingInfo))
        {
            if (!isInit)
                scrollview.updateList(list_rank.Count);
        }

    }

    void MakeRankItem(GameObject parentObj)
    {
        
    }

    /// <summary>
    /// Sets up the weekly scroll view with its template row and grid, then passes Init the list
    /// count and a callback that fills each row by index.
    /// </summary>
    void MakeRank()
    {
        cUIScrollListBase listBase = userListForm.gameObject.GetComponent<cUIScrollListBase>();

        scrollview.TemplatePrefab = userListForm.gameObject;
        scrollview.Grid = grid;

        // Sets mFirstPositionInit to true before Init runs.
        scrollview.mFirstPositionInit = true;

        BoxCollider boxCol = userListForm.gameObject.GetComponent<BoxCollider>();
        Vector3 size = boxCol.size;

        // Cell height and width come from the template's BoxCollider, so the collider size sets
        // the row spacing; the template needs a BoxCollider.
        scrollview.Grid.cellHeight = size.y;
        scrollview.Grid.cellWidth = size.x;

        // Rebuilds with char1 and char1Exp included, so portraits have data when the first rows
        // are filled.
        PopupRankingInfo.refreshRankPvpEvery(true);

        scrollview.Init(list_rank.Count, delegate(UIListItem item, int index)
        {
            SetRankData(item.Target.transform, index);
        });

    }

    /// <summary>
    /// Fills one recycled row from list_rank[index]. A missing child returns early and leaves the
    /// rest of that row unfilled.
    /// </summary>
    void SetRankData(Transform rankForm, int index)
    {
        Transform userImage = null;
        Transform userRank = null;
        UILabel label = null;
        UISprite sprite = null;

        stInstanceRankPvp rankData = list_rank[index];

        //유저 프로필

        sprite = rankForm.FindChild("User Image Back").GetComponent<UISprite>();

        // The player's own row gets "player_icon_04" and the others get "player_icon_02", although
        // the sprite is disabled right after.
        if (rankData.userId == ManageScript.MyInformation.myInfo._m_User.m_nUserId)
        {
            sprite.spriteName = "player_icon_04";
        }
        else
        {
            sprite.spriteName = "player_icon_02";
        }
        sprite.enabled = false;

        userImage = rankForm.FindChild("User Image Back").FindChild("User Image");
        if (null == userImage)
            return;

        sprite = userImage.gameObject.GetComponent<UISprite>();
        // Loads the portrait atlas from an asset bundle and names the sprite "i" plus char1, so
        // char1 5 selects "i5".
        sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("characterList_renewal/", "prefab_character-i") as GameObject).GetComponent<UIAtlas>();
        sprite.spriteName = string.Format("i{0}", rankData.char1);



        sprite = rankForm.gameObject.GetComponent<UISprite>();
        
        // Row backgrounds alternate by index parity: even rows use slot_01 and odd rows slot_02.
        if(index%2 ==0)
        {
            sprite.spriteName = "pop_main_2_slot_01";
        }

        else
        {
            sprite.spriteName = "pop_main_2_slot_02";
        }



        userRank = rankForm.FindChild("User Image Back").FindChild("User Image");
        //유저 이미지
        if (null == userRank)
            return;

        userRank = userRank.FindChild("User RankImage");
        if (userRank == null)
            return;

        sprite = userRank.GetComponent<UISprite>();
        // The first three positions get their own icons; every later position shares "4st_icon".
        if (index == 0)
            sprite.spriteName = "1st_icon";
        else if (index == 1)
            sprite.spriteName = "2st_icon";
        else if (index == 2)
            sprite.spriteName = "3st_icon";
        else
            sprite.spriteName = "4st_icon";

        //유저 이름

        userRank = rankForm.FindChild("User NameLabel");

        if (null == userRank)
            return;

        label = userRank.gameObject.GetComponent<UILabel>();
        ManageScript.setLabelfromTable(6333, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6333].getString(), rankData.userName));


        //유저 순위

        userRank = rankForm.FindChild("User RankNumber");

        if (null == userRank)
            return;

        label = userRank.GetComponent<UILabel>();
        // The shown rank is the position in the sorted local list plus one, so index 0 shows 1.
        ManageScript.setLabelfromTable(6332, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6332].getString(), (index + 1)));

        //유저 점수

        userRank = rankForm.FindChild("User RankPoint");

        if (null == userRank)
            return;

        label = userRank.GetComponent<UILabel>();
        label.text = "1";
        // Formats ladderPoint into text 6229, which overwrites the "1" placeholder.
        ManageScript.setLabelfromTable(6229, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6229].getString(), rankData.ladderPoint));
    }

    // 누적 랭킹

    void setListInFormAccum(GameObject positionObj, Transform subForm)
    {
        // Same one-time setup as setListInForm, for the accumulated tab; unlike the weekly setup
        // it creates no scroll bar and logs no count.
        if (null == scrollviewObjAccum)
        {
            scrollviewObjAccum = positionObj.transform.Find("ScrollView").gameObject;

            scrollviewAccum = scrollviewObjAccum.GetComponent<UIDraggablePanel2>();

            scrollviewAccum.onDragFinished = OnDragFinishedAccum;

            GameObject userRankListForm = scrollviewObjAccum.transform.Find("grid").gameObject;
            gridAccum = userRankListForm.GetComponent<UIGrid>();

            if (null != list_rankAccum)
                list_rankAccum.Clear();

            list_rankAccum = new List<stInstanceRankPvp>();

            // Reads m_dicPvpRankAccum and keeps the weekly tab's filter and ordering.
            foreach (KeyValuePair<int, stInstanceRankPvp> item in ManageScript.MyInformation.m_dicPvpRankAccum)
            {
                if (item.Value.winCount <= 0 && item.Value.loseCount <= 0)
                    continue;

                stInstanceRankPvp pvpRank = new stInstanceRankPvp();
                pvpRank.userId = item.Value.userId;
                pvpRank.userName = item.Value.userName;
                pvpRank.ladderPoint = item.Value.ladderPoint;
                pvpRank.winCount = item.Value.winCount;
                pvpRank.loseCount = item.Value.loseCount;
                pvpRank.profileURL = item.Value.profileURL;
                list_rankAccum.Add(pvpRank);
            }

            list_rankAccum.Sort(delegate (stInstanceRankPvp x, stInstanceRankPvp y)
            {
                if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount == y.loseCount && x.userId < y.userId)
                    return -1;
                else if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount < y.loseCount)
                    return -1;
                else if (x.ladderPoint == y.ladderPoint && x.winCount > y.winCount)
                    return -1;
                else if (x.ladderPoint > y.ladderPoint)
                    return -1;
                else
                    return 1;
            }
            );
        }
    }

    /// <summary>
    /// Same bottom-drag test and 300-entry cap as OnDragFinished, for the accumulated list.
    /// </summary>
    void OnDragFinishedAccum()
    {
        Vector3 ConstraintOffset = scrollviewAccum.panel.CalculateConstrainOffset(scrollviewAccum.bounds.min, scrollviewAccum.bounds.max);

        if (ConstraintOffset.y < -100)
        {
            if (300 <= list_rankAccum.Count)
                return;

            requestPvpListAccum();
        }
    }

    /// <summary>
    /// Sends the accumulated-rank request, choosing the connection the same way as requestPvpList
    /// and using the accumulated page counter.
    /// </summary>
    void requestPvpListAccum()
    {
        if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
        {
            if (networkMain.Instance.net.isConnect)
            {
                networkMain.Instance.net.SendRankEveryOnePvpAccumInfoGet(ManageScript.MyInformation.loadedPageEveryOnePvpRankAccum, ManageScript.MyInformation.loadedPageEveryOnePvpRankAccum + 1);
            }
        }
        else
        {
            if (networkMain.Instance.rank_net.isConnect)
            {
                networkMain.Instance.rank_net.SendRankEveryOnePvpAccumInfoGet(ManageScript.MyInformation.loadedPageEveryOnePvpRankAccum, ManageScript.MyInformation.loadedPageEveryOnePvpRankAccum + 1);
            }
        }
    }

    /// <summary>
    /// Rebuilds list_rankAccum from its dictionary with char1 and resizes the accumulated scroll
    /// view.
    /// </summary>
    public void AddPvpListAccum()
    {
        list_rankAccum.Clear();

        foreach (KeyValuePair<int, stInstanceRankPvp> item in ManageScript.MyInformation.m_dicPvpRankAccum)
        {
            if (item.Value.winCount <= 0 && item.Value.loseCount <= 0)
                continue;

            stInstanceRankPvp pvpRank = new stInstanceRankPvp();
            pvpRank.userId = item.Value.userId;
            pvpRank.userName = item.Value.userName;
            pvpRank.char1 = item.Value.char1;
            pvpRank.ladderPoint = item.Value.ladderPoint;
            pvpRank.winCount = item.Value.winCount;
            pvpRank.loseCount = item.Value.loseCount;
            pvpRank.profileURL = item.Value.profileURL;
            list_rankAccum.Add(pvpRank);
        }

        list_rankAccum.Sort(delegate (stInstanceRankPvp x, stInstanceRankPvp y)
        {
            if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount == y.loseCount && x.userId < y.userId)
                return -1;
            else if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount < y.loseCount)
                return -1;
            else if (x.ladderPoint == y.ladderPoint && x.winCount > y.winCount)
                return -1;
            else if (x.ladderPoint > y.ladderPoint)
                return -1;
            else
                return 1;
        }
        );

        scrollviewAccum.updateList(list_rankAccum.Count);
    }

    public void resetRankAccum()
    {
        refreshRankPvpEveryAccum(false);
    }

    /// <summary>
    /// Static rebuild of list_rankAccum; it returns while the list is null and resizes the view
    /// only when the popup is open and isInit is false.
    /// </summary>
    public static void refreshRankPvpEveryAccum(bool isInit = false)
    {
        if (null == list_rankAccum)
            return;

        list_rankAccum.Clear();

        foreach (KeyValuePair<int, stInstanceRankPvp> item in ManageScript.MyInformation.m_dicPvpRankAccum)
        {
            if (item.Value.winCount <= 0 && item.Value.loseCount <= 0)
                continue;

            stInstanceRankPvp pvpRank = new stInstanceRankPvp();
            pvpRank.userId = item.Value.userId;
            pvpRank.userName = item.Value.userName;
            pvpRank.char1 = item.Value.char1;
            pvpRank.char1Exp = item.Value.char1Exp;
            pvpRank.ladderPoint = item.Value.ladderPoint;
            pvpRank.winCount = item.Value.winCount;
            pvpRank.loseCount = item.Value.loseCount;
            pvpRank.profileURL = item.Value.profileURL;
            list_rankAccum.Add(pvpRank);
        }

        list_rankAccum.Sort(delegate (stInstanceRankPvp x, stInstanceRankPvp y)
        {
            if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount == y.loseCount && x.userId < y.userId)
                return -1;
            else if (x.ladderPoint == y.ladderPoint && x.winCount == y.winCount && x.loseCount < y.loseCount)
                return -1;
            else if (x.ladderPoint == y.ladderPoint && x.winCount > y.winCount)
                return -1;
            else if (x.ladderPoint > y.ladderPoint)
                return -1;
            else
                return 1;
        }
        );

        if (null != PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.RankingInfo))
        {
            if (!isInit)
                scrollviewAccum.updateList(list_rankAccum.Count);
        }

    }

    /// <summary>
    /// Same setup as MakeRank, using the accumulated template, grid and list.
    /// </summary>
    void MakeRankAccum()
    {
        cUIScrollListBase listBase = userListFormAccum.gameObject.GetComponent<cUIScrollListBase>();

        scrollviewAccum.TemplatePrefab = userListFormAccum.gameObject;
        scrollviewAccum.Grid = gridAccum;

        scrollviewAccum.mFirstPositionInit = true;

        BoxCollider boxCol = userListFormAccum.gameObject.GetComponent<BoxCollider>();
        Vector3 size = boxCol.size;

        scrollviewAccum.Grid.cellHeight = size.y;
        scrollviewAccum.Grid.cellWidth = size.x;

        // Passes true so the view is not resized before Init receives the count.
        PopupRankingInfo.refreshRankPvpEveryAccum(true);

        scrollviewAccum.Init(list_rankAccum.Count, delegate (UIListItem item, int index)
        {
            SetRankDataAccum(item.Target.transform, index);
        });

    }

    /// <summary>
    /// Fills an accumulated-tab row from list_rankAccum[index] with the same layout rules as
    /// SetRankData.
    /// </summary>
    void SetRankDataAccum(Transform rankForm, int index)
    {
        Transform userImage = null;
        Transform userRank = null;
        UILabel label = null;
        UISprite sprite = null;

        stInstanceRankPvp rankData = list_rankAccum[index];

        //유저 프로필

        sprite = rankForm.FindChild("User Image Back").GetComponent<UISprite>();

        if (rankData.userId == ManageScript.MyInformation.myInfo._m_User.m_nUserId)
        {
            sprite.spriteName = "player_icon_04";
        }
        else
        {
            sprite.spriteName = "player_icon_02";
        }
        sprite.enabled = false;

        userImage = rankForm.FindChild("User Image Back").FindChild("User Image");
        if (null == userImage)
            return;

        sprite = userImage.gameObject.GetComponent<UISprite>();
        sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("characterList_renewal/", "prefab_character-i") as GameObject).GetComponent<UIAtlas>();
        sprite.spriteName = string.Format("i{0}", rankData.char1);



        sprite = rankForm.gameObject.GetComponent<UISprite>();

        if (index % 2 == 0)
        {
            sprite.spriteName = "pop_main_2_slot_01";
        }

        else
        {
            sprite.spriteName = "pop_main_2_slot_02";
        }



        userRank = rankForm.FindChild("User Image Back").FindChild("User Image");
        //유저 이미지
        if (null == userRank)
            return;

        userRank = userRank.FindChild("User RankImage");
        if (userRank == null)
            return;

        sprite = userRank.GetComponent<UISprite>();
        if (index == 0)
            sprite.spriteName = "1st_icon";
        else if (index == 1)
            sprite.spriteName = "2st_icon";
        else if (index == 2)
            sprite.spriteName = "3st_icon";
        else
            sprite.spriteName = "4st_icon";

        //유저 이름

        userRank = rankForm.FindChild("User NameLabel");

        if (null == userRank)
            return;

        label = userRank.gameObject.GetComponent<UILabel>();
        ManageScript.setLabelfromTable(6333, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6333].getString(), rankData.userName));


        //유저 순위

        userRank = rankForm.FindChild("User RankNumber");

        if (null == userRank)
            return;

        label = userRank.GetComponent<UILabel>();
        // Writes the formatted position directly into the label text instead of going through
        // setLabelfromTable as the weekly row does.
        label.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6332].getString(), (index + 1)); // 순위

        //유저 점수

        userRank = rankForm.FindChild("User RankPoint");

        if (null == userRank)
            return;

        label = userRank.GetComponent<UILabel>();
        label.text = "1";
        ManageScript.setLabelfromTable(6229, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6229].getString(), rankData.ladderPoint));
    }
}
