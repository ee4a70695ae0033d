/*
 * Shows the gacha banners as a scrolling strip and moves it forward on its own. UpdateList
 * rebuilds one child for each entry of the shared gacha banner list and names each child by its
 * index. Update counts time while the user is not dragging, and every ten seconds it centres the
 * child after the current one, wrapping back to the first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaBanner : MonoBehaviour
{
    List<GameObject> _bannerItemList = new List<GameObject>();

    GameObject _bannerPrefab = null;
    UIScrollView _scroll = null;
    UIGrid _grid = null;

    float _bannerTime = 0;

    void Awake()
    {
        // The prefab must be loaded before InitBanner runs, because UpdateList instantiates it.
        _bannerPrefab = AssetBundleManager.Instance.GetAssetBundle("prefab/Item/", "Prefab_GachaBannerItem") as GameObject;
        
        InitBanner();
    }

    void Update()
    {
        if (_scroll != null)
        {
            // The timer is reset on every frame of a drag, so the strip waits a full ten seconds
            // after the user lets go.
            if (_scroll.isDragging == true)
            {
                _bannerTime = 0;
            }
        }
        
        if (ManageScript.MyInformation._gachaBannerList.Count <= 1)
        {
            return;
        }

        _bannerTime += Time.deltaTime;
        if (_bannerTime >= 10f)
        {
            _bannerTime = 0;
            UICenterOnChild item = _grid.GetComponent<UICenterOnChild>();
            GameObject curBanner = item.centeredObject;
            if (curBanner == null)
            {
                curBanner = _bannerItemList[0];
            }
        
            // The child's name is the index UpdateList gave it. With three banners and "2"
            // centred, the next index 3 wraps to 0.
            int nextIndex = (Convert.ToInt32(curBanner.name) + 1);
            if (nextIndex >= ManageScript.MyInformation._gachaBannerList.Count)
            {
                nextIndex = 0;
            }
        
            // This second bound check covers a child list that is shorter than the shared banner
            // list.
            if (0 > nextIndex || nextIndex >= _bannerItemList.Count)
            {
                nextIndex = 0;
            }
        
            if (0 < _bannerItemList.Count)
            {
                curBanner = _bannerItemList[nextIndex];
                UICenterOnClick mc = curBanner.GetComponent<UICenterOnClick>();
                // Calling OnClick after 0.05 seconds centres the chosen child the way a tap would.
                mc.Invoke("OnClick", 0.05f);
            }
        }
    }

    void InitBanner()
    {
        _scroll = transform.FindChild("BannerScroll").GetComponent<UIScrollView>();
        _grid = _scroll.gameObject.GetComponentInChildren<UIGrid>();

        UpdateList();
    }

    public void UpdateList()
    {
        _bannerTime = 0;
        _bannerItemList.Clear();
        SolsaVan.WeldeLix.RemoveChild(_grid.transform, true);

        int index = 0;
        GameObject obj = null;

        UITexture texture = null;
        foreach (designData.BannerInfo info in ManageScript.MyInformation._gachaBannerList)
        {
            obj = NGUITools.AddChild(_grid.gameObject, _bannerPrefab);
            obj.name = index.ToString();

            texture = obj.GetComponent<UITexture>();
            texture.mainTexture = info._texture;

            _bannerItemList.Add(obj);
            index++;
        }

        _grid.Reposition();
        _scroll.ResetPosition();
    }
}
