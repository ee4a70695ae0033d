/*
 * Builds a scrollable list of PvP grades from the battle design table, one prefab row per entry,
 * then repositions the grid and resets the scroll. Each row shows the rank icon, the accumulated
 * point threshold, the rank-up reward icon and count, and a completion mark for grades up to the
 * player's pvpGradeMax. Awake registers PopupMessage so that the Close button closes the popup.
 */
using UnityEngine;
using System.Linq;

public class PopupGradeInfo : MonoBehaviour {
	UIScrollView			_scroll = null;
	UIGrid _grid			= null;

	/// <summary>
	/// 팝업이 처음 생성될때
	/// </summary>
	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(
			gameObject,
			new PopupManager.PopupMessage(PopupMessage)
			);
	}
	
	public void InitPopup() {
		_scroll = transform.FindChild("Scroll").GetComponent<UIScrollView>();
		_grid = _scroll.gameObject.GetComponentInChildren<UIGrid>();

		// The row prefab is loaded from the asset bundle once and cloned for every table entry.
		GameObject itemObj = AssetBundleManager.Instance.GetAssetBundle("popup/Item/", "Prefab_GradeInfoItem") as GameObject;
		GameObject obj = null;
		UISprite sprite = null;
		UILabel label = null;

		int idx = 1;

		// Entries are walked in the reverse of the dictionary's enumeration order, so the last
		// entry becomes the first row.
		foreach (var item in ManageScript.MyInformation.design.m_dicDesignBattle.Reverse()) {
			obj = NGUITools.AddChild(_grid.gameObject, itemObj);
			sprite = obj.transform.FindChild("Background").GetComponent<UISprite>();
			// idx starts at 1, so the first row uses slot_01, the second slot_02, and so on
			// alternately.
			if (idx % 2 == 0)
			sprite.spriteName = "pop_main_2_slot_02";
			else
				sprite.spriteName = "pop_main_2_slot_01";

			sprite = obj.transform.FindChild("RankIcon").GetComponent<UISprite>();
			sprite.spriteName = item.Value._rank.ToString();

			label = obj.transform.FindChild("Point").GetComponent<UILabel>();
			ManageScript.setLabelfromTable(6622, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6622].getString(), item.Value.m_accumulatePoint));

			sprite = obj.transform.FindChild("RewardIcon").GetComponent<UISprite>();
			// The reward id is resolved through getDesignRewardItemId for the sprite name, atlas
			// folder and atlas name. The atlas is replaced only when both folder and name are
			// non-empty; otherwise the sprite keeps its prefab atlas.
			sprite.spriteName = ManageScript.getItemSpriteName(ManageScript.getDesignRewardItemId(item.Value.m_rankUpRewardId));
			string atlasFolder = ManageScript.getItemSpriteAtlasFolder(ManageScript.getDesignRewardItemId(item.Value.m_rankUpRewardId));
			string atlasName = ManageScript.getItemSpriteAtlas(ManageScript.getDesignRewardItemId(item.Value.m_rankUpRewardId));
			if (!string.IsNullOrEmpty(atlasFolder) && !string.IsNullOrEmpty(atlasName))
				sprite.atlas = (AssetBundleManager.Instance.GetAssetBundle(atlasFolder, atlasName) as GameObject).GetComponent<UIAtlas>();

			label = obj.transform.FindChild("RewardCount").GetComponent<UILabel>();
			ManageScript.setLabelfromTable(6623, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6623].getString(), ManageScript.getDesignRewardItemCount(item.Value.m_rankUpRewardId)));

			sprite = obj.transform.FindChild("Complete").GetComponent<UISprite>();
			MyDebug.Log("PopupGradeInfo - " + item.Key + ", " + ManageScript.MyInformation.pvpGradeMax);
			// The Complete mark shows for keys at or below pvpGradeMax. For example, with
			// pvpGradeMax 3, key 3 shows it and key 4 hides it.
			if (item.Key <= ManageScript.MyInformation.pvpGradeMax)
				sprite.gameObject.SetActive(true);
			else
				sprite.gameObject.SetActive(false);
			idx++;
		}
		
		// Repositioning runs after all rows are added so that the layout includes every child, and
		// ResetPosition moves the scroll back to its start.
		_grid.Reposition();
		_scroll.ResetPosition();
		ManageScript.instance.PlaySoundEffect(eSoundName.interface___button_01);
	}
	
	public void PopupMessage(GameObject popupObj, UIButton btn) {
		if (btn.gameObject.name.Equals("Close")) {
			PopupManager.Instance.Close(gameObject);
		}
	}
}
