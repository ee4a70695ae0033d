using System.Collections.Generic;
using UnityEngine;

// The home banner carousel: GachaBanner's twin for MyInformation._homeBannerList, with a BannerItem on
// each banner (its tap routes by the banner's action) and IsDragging for MakeHome's swipe input.
// Advances to the next banner every 10 seconds; dragging restarts the wait.
public class Banner : MonoBehaviour {
	List<GameObject> _bannerItemList = new List<GameObject>();

	GameObject _bannerPrefab = null;
	UIScrollView _scroll = null;
	UIGrid _grid = null;

	float _bannerTime = 0;

	void Awake() {
		_bannerPrefab = AssetBundleManager.Instance.GetAssetBundle("prefab/Item/", "Prefab_BannerItem") as GameObject;
		_scroll = transform.FindChild("BannerScroll").GetComponent<UIScrollView>();
		_grid = _scroll.gameObject.GetComponentInChildren<UIGrid>();
		UpdateList();
	}

	void Update() {
		if (IsDragging())
			_bannerTime = 0;

		if (_bannerItemList.Count <= 1)
			return;

		_bannerTime += Time.deltaTime;
		if (_bannerTime < 10f)
			return;
		_bannerTime = 0;

		GameObject curBanner = _grid.GetComponent<UICenterOnChild>().centeredObject;
		int nextIndex = (null == curBanner) ? 0 : _bannerItemList.IndexOf(curBanner) + 1;
		if (nextIndex < 0 || nextIndex >= _bannerItemList.Count)
			nextIndex = 0;
		_bannerItemList[nextIndex].GetComponent<UICenterOnClick>().Invoke("OnClick", 0.05f);
	}

	public bool IsDragging() {
		return null != _scroll && _scroll.isDragging;
	}

	public void UpdateList() {
		_bannerTime = 0;
		_bannerItemList.Clear();
		SolsaVan.WeldeLix.RemoveChild(_grid.transform, true);

		int index = 0;
		foreach (designData.BannerInfo info in ManageScript.MyInformation._homeBannerList) {
			GameObject obj = NGUITools.AddChild(_grid.gameObject, _bannerPrefab);
			obj.name = index.ToString();
			BannerItem item = obj.GetComponent<BannerItem>();
			if (null == item)
				item = obj.AddComponent<BannerItem>();
			item.InitBannerItem(info);
			_bannerItemList.Add(obj);
			index++;
		}

		_grid.Reposition();
		_scroll.ResetPosition();
	}
}
