/*
 * Builds the pvp event reward list. InitPopup walks the reward tiers from last to first and skips
 * any tier whose point or reward type is below 1. For each remaining tier it adds a row with
 * alternating background, the required points, the reward icon and count, and a completion mark.
 * rewardType is read at the same index as rewardPoint, so the two lists are expected to run in
 * parallel. Only the "Close" button is handled, and it closes the popup.
 */
using UnityEngine;
using static designData;

public class PopupEventPvpReward : MonoBehaviour
{
	private UIScrollView _scroll;
	private UIGrid _grid;

	/* pvp 이벤트 보상 팝업 */	
	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(this.gameObject, PopupMessage);
	}

	public void InitPopup()
	{
		/* 스크롤 초기화 */
		_scroll = transform.FindChild("Scroll").GetComponent<UIScrollView>();
		_grid = _scroll.gameObject.GetComponentInChildren<UIGrid>();

		/* pvp 이벤트 보상 아이템 프리팹 */
		GameObject prefab = AssetBundleManager.Instance.GetAssetBundle("popup/Item/", "Prefab_EventPvpRewardItem") as GameObject;

		/* pvp 이벤트 보상 아이템 프리팹 */		
		GameObject item = null;
		UISprite icon = null;
		UILabel label = null;

		/* pvp 보상 행 갯수 체크 */
		int count = 1;

		if (ManageScript.MyInformation._eventManager._eventPvpInfo.rewardPoint.Count > 0)
		{
			// Iterates in reverse, so the last tier in the list appears first.
			for (int i = ManageScript.MyInformation._eventManager._eventPvpInfo.rewardPoint.Count - 1; i >= 0; i--)
			{
				if (ManageScript.MyInformation._eventManager._eventPvpInfo.rewardPoint[i] < 1 ||
					ManageScript.MyInformation._eventManager._eventPvpInfo.rewardType[i] < 1)
				{
					continue;
				}

				/* 아이템 추가 */
				item = NGUITools.AddChild(_grid.gameObject, prefab);

				/* 번갈아 아이템 배경 바꾸기 */
				icon = item.transform.FindChild("Background").GetComponent<UISprite>();
				if (count % 2 == 0)
				{
					icon.spriteName = "pop_main_2_slot_02";
				}
				else
				{
					icon.spriteName = "pop_main_2_slot_01";
				}

				/* 아이템 정보 세팅 - 필요 pvp 포인트 */
				label = item.transform.FindChild("Point").GetComponent<UILabel>();
				ManageScript.setLabelfromTable(6622, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6622].getString(), ManageScript.MyInformation._eventManager._eventPvpInfo.rewardPoint[i]));

				/* 아이템 정보 세팅 - 보상 이미지 세팅 */
				icon = item.transform.FindChild("RewardIcon").GetComponent<UISprite>();
				icon.spriteName = ManageScript.getItemSpriteName(ManageScript.getDesignRewardItemId(ManageScript.MyInformation._eventManager._eventPvpInfo.rewardType[i]));
				string folder = ManageScript.getItemSpriteAtlasFolder(ManageScript.getDesignRewardItemId(ManageScript.MyInformation._eventManager._eventPvpInfo.rewardType[i]));
				string atlas = ManageScript.getItemSpriteAtlas(ManageScript.getDesignRewardItemId(ManageScript.MyInformation._eventManager._eventPvpInfo.rewardType[i]));
				// The atlas is swapped only when both the folder and the atlas name are non-empty;
				// otherwise the prefab's atlas stays.
				if (!string.IsNullOrEmpty(folder) && !string.IsNullOrEmpty(atlas))
				{
					icon.atlas = (AssetBundleManager.Instance.GetAssetBundle(folder, atlas) as GameObject).GetComponent<UIAtlas>();
				}
				
				/* 아이템 정보 세팅 - 보상 아이템 갯수 */
				label = item.transform.FindChild("RewardCount").GetComponent<UILabel>();
				ManageScript.setLabelfromTable(6623, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6623].getString(), ManageScript.getDesignRewardItemCount(ManageScript.MyInformation._eventManager._eventPvpInfo.rewardType[i])));

				/* 아이템 정보 세팅 - 보상을 받았는지 체크 */
				icon = item.transform.FindChild("Complete").GetComponent<UISprite>();
				// Uses <=, so reaching exactly the required points already shows the completion
				// mark.
				if (ManageScript.MyInformation._eventManager._eventPvpInfo.rewardPoint[i] <= ManageScript.MyInformation._eventManager._eventPvpInfo.PvpEventPoint)
				{
					icon.gameObject.SetActive(true);
				}
				else
				{
					icon.gameObject.SetActive(false);
				}

				/* 아이템 완성 */
				count++;
			}
		}

		/* grid 및 scroll 리포지션 */
		_grid.Reposition();
		_scroll.ResetPosition();

		/* 버튼 사운드 */
		ManageScript.instance.PlaySoundEffect( eSoundName.interface___button_01 );
	}
 
	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		/* pvp 이벤트 보상 팝업 닫기 */
		if (btn.gameObject.name.Equals("Close"))
		{
			PopupManager.Instance.Close(this.gameObject);
		}
	}
}
