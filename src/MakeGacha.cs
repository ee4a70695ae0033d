/*
 * Builds the gacha screen. Awake sets up the root and runs InitScene, which creates the scene,
 * starts the gacha tutorial with TutorialState as its step callback, keeps the gacha entries that
 * are open at the current time, sorts them by order number and adds one GachaItem per entry to the
 * grid. A warning label is then placed under the last item, and banner components are attached.
 * TutorialState handles tutorial steps by cloning live buttons and items, found by GameObject
 * name, into the tutorial layer. SFXCharacterGacha chooses between a single result effect and a
 * results list popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class MakeGacha : MonoBehaviour
{
    private GameObject _sceneObj;
    private GachaBanner _banner;

    private UIScrollView _scrollView;
    private UIGrid _grid;

    /// <summary>
    /// Holds only the filtered and sorted entries; index i matches the grid child named "Item" + i.
    /// </summary>
    public List<stGachaCharacter> _gachaList = new List<stGachaCharacter>();
    public bool _gachaBuyLock;
    void Awake()
    {
        FixedRoot.Instance.InitRoot(true, true);
        InitScene();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void InitScene()
    {
        GameObject prefab = AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_GachaScene") as GameObject;
        _sceneObj = FixedRoot.AddChild(prefab);
        _sceneObj.name = "Gacha";

        _scrollView = _sceneObj.transform.FindChild("GachaList").GetComponent<UIScrollView>();
        _grid = _scrollView.gameObject.GetComponentInChildren<UIGrid>();

        // The filter loop below reads Tutorial._tutorial, so it runs after this call.
        Tutorial.StartTutorial(designData.stDesignTutorial.TutorialGroup.Gacha, TutorialState, 0);

        
        prefab = AssetBundleManager.Instance.GetAssetBundle("prefab/Item/", "Prefab_GachaItem") as GameObject;
        GameObject obj = null;
        GachaItem item = null;

        System.DateTime cur = System.DateTime.UtcNow;
        // The current UTC time is shifted by nine hours and compared with entry times built from
        // epoch milliseconds. For example, 20:00 UTC becomes 05:00 of the following day.
        System.DateTime jpNow = cur.AddHours(9);

        foreach (KeyValuePair<int, stGachaCharacter> data in ManageScript.MyInformation.m_dicGachaList)
        {
            // While a tutorial is running, only entries with order number 999 are listed; without
            // one, those entries are hidden. Entries with order number 0 are always skipped.
            if (null != Tutorial._tutorial && data.Value.m_nOrderNumber != 999)
                continue;
            if (null == Tutorial._tutorial && data.Value.m_nOrderNumber == 999)
                continue;

            if (data.Value.m_nOrderNumber == 0)
                continue;

            // Start and end are the Unix epoch plus the stored milliseconds, and both bounds are
            // inclusive in the check below.
            System.DateTime stTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            stTime = stTime.AddMilliseconds(data.Value.m_tmStartTime);

            System.DateTime etTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            etTime = etTime.AddMilliseconds(data.Value.m_tmEndTime);

            if (stTime <= jpNow && jpNow <= etTime)
                _gachaList.Add(data.Value);
        }

        // Sorts ascending by m_nOrderNumber. List.Sort is not stable, so entries with equal
        // numbers may come out in any order.
        _gachaList.Sort(SortGachaItem);

        for (int i = 0; i < _gachaList.Count; i++)
        {
            obj = NGUITools.AddChild(_grid.gameObject, prefab);
            // Tutorial step 3 finds the first item by the name "Item0".
            obj.name = "Item" + i;
            item = obj.AddComponent<GachaItem>();
            item.InitData(_gachaList[i]);
        }
        _grid.Reposition();
        _scrollView.ResetPosition();

        Transform warning = _scrollView.transform.FindChild("Warning");
        // Places the warning under the last cell. For example, with a cell height of 200 and 3
        // items, posY is -(600 - 100) = -500, then -558 after the 58 offset.
        float posY = (_grid.cellHeight * (float)_gachaList.Count - _grid.cellHeight * 0.5f) * -1;
        posY -= 58;
        warning.localPosition = new Vector3(6, posY, 0);
        UILabel warningLabel = warning.GetComponent<UILabel>();
        UISprite warningSprite = warning.gameObject.GetComponentInChildren<UISprite>();
        // The background sprite grows by the label height minus 48; for example, a 100-high label
        // adds 52.
        warningSprite.SetDimensions(warningSprite.width , warningSprite.height + warningLabel.height - 48);

        _banner = _sceneObj.AddComponent<GachaBanner>();
        _sceneObj.AddComponent<BannerDownLoad>();
    }

    /// <summary>
    /// Forwards to the banner only if InitScene has created it.
    /// </summary>
    public void UpdateBanner()
    {
        if (null != _banner)
            _banner.UpdateList();
    }

    private void OnMedalShop()
    {
        GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
        PopupShop shop = popup.AddComponent<PopupShop>();
        shop.InitPopup(PopupShop.eShopType.shop_medal);

        MyDebug.Log("OnMedalShop()");
    }

    private void OnGoldShop()
    {
    }

    private void OnApShop()
    {
        GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
        PopupShop shop = popup.AddComponent<PopupShop>();
        shop.InitPopup(PopupShop.eShopType.shop_ap);

        MyDebug.Log("OnApShop()");
    }
    /// <summary>
    /// Hides the tutorial object first, and tutorial step 5 shows it again. Exactly one entry in
    /// m_NGachaData plays the effect on the scene; any other count opens the list popup.
    /// </summary>
    public void SFXCharacterGacha(eItemType tGachaItem)
    {
        if (Tutorial._tutorial != null)
            Tutorial._tutorial.gameObject.SetActive(false);

        if (ManageScript.MyInformation.m_NGachaData.Count == 1)
        {
            ApplyGachaEffect.AttachGachaEffect(tGachaItem,_sceneObj);
        }
        else
        {
            GameObject popup = PopupManager.Instance.Show(
                    PopupManager.POPUPTYPE.GachaList_New, Define.POPUPANIMATION.Popup_None);
            PopupGachaList_New newCard = popup.AddComponent<PopupGachaList_New>();
            newCard.InitPopup();
        }
    }

    public static int SortGachaItem(stGachaCharacter a, stGachaCharacter b)
    {
        return a.m_nOrderNumber.CompareTo(b.m_nOrderNumber);
    }

    /// <summary>
    /// Handles Start steps 1 to 5, 7, 8 and 9, and ignores any other step number. End and Skip both
    /// re-enable scrolling and refresh the top bar.
    /// </summary>
    private void TutorialState(Tutorial.Tutorial_State state, int step)
    {
        if (state == Tutorial.Tutorial_State.Start)
        {
            if (step == 1)
            {
                _scrollView.enabled = false;
                Tutorial._tutorial.HideSkip();

                // Cash is set to 0 only while the top bar refreshes, so the bar shows 0, and then
                // the real value is restored without another refresh. TutorialEndCoinEffect later
                // refreshes the bar with the real amount.
                int cash = ManageScript.MyInformation.cash;
                ManageScript.MyInformation.cash = 0;
                FixedRoot.Instance.UpdateTopInfo();
                ManageScript.MyInformation.cash = cash;
            }
            if(step == 2)
            {
                Tutorial._tutorial.SetTouchLock(true);
                Tutorial._tutorial._comment.gameObject.SetActive(false);
                Tutorial._tutorial._chracter.gameObject.SetActive(false);
                GameObject prefab = AssetBundleManager.Instance.GetAssetBundle("fx/prefab/complete/", "prefab_Tutorial_Coin") as GameObject;
                GameObject obj = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, prefab);
                AnimationSequence ani = obj.AddComponent<AnimationSequence>();
                ani.PlaySequence("ani_tutorial_coin");
                // Invoke calls the method by name after 2.05 seconds, so renaming
                // TutorialEndCoinEffect means changing this string.
                Invoke("TutorialEndCoinEffect", 2.05f);
            }
            if (step == 3)
            {
                Tutorial._tutorial.SetTouchLock(true);
                GameObject gacha = GameObject.Find("Item0");
                GachaItem item1 = gacha.GetComponent<GachaItem>();
                // The clone's position adds the item's grandparent offset to the item's own local
                // position. InitData is then run on the clone with the original item's _gachaData.
                GameObject gachaClone = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, gacha);
                gachaClone.name = "Item0";
                gachaClone.transform.localPosition = gacha.transform.parent.parent.localPosition + gacha.transform.localPosition;
                GachaItem item = gachaClone.GetComponent<GachaItem>();
                item.InitData(item1._gachaData);
            }
            if (step == 4)
            {
                Tutorial._tutorial.SetPanelDepth(5200);
                MakeTutorialBuyButton();
            }
            if (step == 5)
            {
                Tutorial._tutorial.gameObject.SetActive(true);
                Tutorial._tutorial.SetTouchLock(false);
            }
            if (step == 7)
            {
                Tutorial._tutorial.SetTouchLock(true);
                GameObject btn = GameObject.Find("Close");
                GameObject btnClone = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, btn);
                btnClone.name = "Close";
                btnClone.transform.localPosition = btn.transform.localPosition;
            }
            if (step == 8)
            {
                Tutorial._tutorial.SetTouchLock(false);
            }
            if (step == 9)
            {
                Tutorial._tutorial.SetTouchLock(true);
                // GameObject.Find returns the first active object named "home"; the clone adds
                // that object's parent offset to its local position.
                GameObject btn = GameObject.Find("home");
                GameObject btnClone = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, btn);
                btnClone.name = "home";
                btnClone.transform.localPosition = btn.transform.parent.localPosition + btn.transform.localPosition;
                ManageScript.MyInformation.checkHome2Tutorial = true;
            }
        }
        else if (state == Tutorial.Tutorial_State.End || state == Tutorial.Tutorial_State.Skip)
        {
            _scrollView.enabled = true;
            FixedRoot.Instance.UpdateTopInfo();
        }
    }

    /// <summary>
    /// Ends the coin effect: restores touch, the comment and the character, and refreshes the top
    /// bar so the real cash shows again.
    /// </summary>
    void TutorialEndCoinEffect()
    {
        Tutorial._tutorial.SetTouchLock(false);
        Tutorial._tutorial._comment.gameObject.SetActive(true);
        Tutorial._tutorial._chracter.gameObject.SetActive(true);
        FixedRoot.Instance.UpdateTopInfo();
    }

    /// <summary>
    /// Clones the first active "Buy" object into the tutorial layer at the same local position.
    /// </summary>
    void MakeTutorialBuyButton()
    {
        GameObject btn = GameObject.Find("Buy");
        GameObject btnClone = NGUITools.AddChild(Tutorial._tutorial._tutorialObject, btn);
        btnClone.name = "Buy";
        btnClone.transform.localPosition = btn.transform.localPosition;
    }
}
