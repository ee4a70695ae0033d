/*
 * Lists the player's friends so one can be challenged to a pvp match. Each row is named after its
 * friend's dictionary key. OnMatch reads that key back from the button's parent to find the friend
 * and asks for confirmation. callBackPVP then sends the match request on one of two network
 * objects, depending on a game config flag. With no friends, an empty-state panel with a character
 * picture is shown instead.
 */
using UnityEngine;
using System.Collections.Generic;
using static designData;

public class PopupFriendMatch : MonoBehaviour
{
	private UIScrollView _scroll;
	private UIGrid _grid;

	private FriendInfo _friendMatchInfo;

	/* 친구 대전 신청 팝업 */
	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(this.gameObject, PopupMessage);
	}

	public void InitPopup()
	{
		/* 스크롤 초기화 */
		_scroll = transform.FindChild("Scroll").GetComponent<UIScrollView>();
		_grid = _scroll.gameObject.GetComponentInChildren<UIGrid>();

		/* 친구 리스트가 비어 있는지 체크 */
		GameObject empty = transform.FindChild("Empty").gameObject;
		// The empty panel is hidden when there are friends and shown when there are none.
		if (ManageScript.MyInformation.m_dicFriendInfo.Count > 0)
		{
			empty.SetActive(false);

			/* 친구 정보 프리팹 */
			GameObject prefab = AssetBundleManager.Instance.GetAssetBundle("popup/Item/", "Prefab_FriendMatchItem") as GameObject;

			/* 친구 정보 프리팹 */
			GameObject item = null;
			UISprite icon = null;
			UILabel label = null;

			foreach (KeyValuePair<int, FriendInfo> pair in ManageScript.MyInformation.m_dicFriendInfo)
			{
				/* 아이템 추가 */
				item = NGUITools.AddChild(_grid.gameObject, prefab);
				// The row name is the friend key, which OnMatch parses back into an int.
				item.name = pair.Key.ToString();

				/* 아이템 정보 세팅 - 캐릭터 이미지 */
				icon = item.transform.FindChild("Character").GetComponent<UISprite>();
				icon.spriteName = ("i" + pair.Value._characterID);
							
				label = item.transform.FindChild("Name").GetComponent<UILabel>();
				ManageScript.setLabelfromTable(11414, label, pair.Value._userName);

				/* 아이템 정보 세팅 - 친구 레벨 */
				label = item.transform.FindChild("Level").GetComponent<UILabel>();
				ManageScript.setLabelfromTable(11409, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[11409].getString(), pair.Value._level ));

				/* 아이템 정보 세팅 - 친구 pvp 등급 */
				label = item.transform.FindChild("PvpGrade").GetComponent<UILabel>();
				// The stored pvp grade is cast to the Rank enum, and its enum name is shown. A
				// value matching no member prints as a number.
				ManageScript.setLabelfromTable(11434, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[11434].getString(), ((designData.stDesignBattle.Rank)pair.Value._pvpGrade).ToString()));
			}

			/* 하나라도 추가되었다면 grid 및 scroll 리포지션 */
			_grid.Reposition();
			_scroll.ResetPosition();

			/* 매칭 버튼 이벤트 세팅 */
			ManageScript.MyInformation.setEventButton(_grid.gameObject, "OnMatch", this);
		}
		else
		{
			empty.SetActive(true);

			/* 친구가 없을 때 캐릭터 이미지 */
			UITexture texCharacter = empty.transform.FindChild("EmptyCharacter").GetComponent<UITexture>();
			// The same texture is used for both the character and its shadow.
			texCharacter.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c24") as Texture2D;

			/* 친구가 없을 때 캐릭터 그림자 이미지 */
			texCharacter = empty.transform.FindChild("EmptyCharactershadow").GetComponent<UITexture>();
			texCharacter.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c24") as Texture2D;
		}
	}
 
	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		/* 친구 대전 신청 팝업 닫기 */
		if (btn.gameObject.name.Equals("Close"))
		{
			PopupManager.Instance.Close(this.gameObject);
		}
	}

	void OnMatch(UIButton btn)
	{
		/* 매칭 신청하는 친구 인포 찾기 */
		int id = System.Convert.ToInt32(btn.transform.parent.name);
		// The found friend is kept in the field because callBackPVP needs its id after the
		// confirmation box closes.
		if (ManageScript.MyInformation.m_dicFriendInfo.TryGetValue(id, out _friendMatchInfo))
		{
			string str = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9433].getString(), _friendMatchInfo._userName);
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 9433, str, callBackPVP);
		}
	}

	public void callBackPVP(GameObject obj, UIButton btn)
	{
		if (btn.name.Equals("Yes"))
		{
			// When the config value is "1", the request goes through net; otherwise it goes
			// through pvp_net.
			if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
			{
				networkMain.Instance.net.SendPvpMatchFriend(_friendMatchInfo._id, ManageScript.MyInformation.partyID);
			}
			else
			{
				networkMain.Instance.pvp_net.SendPvpMatchFriend(_friendMatchInfo._id, ManageScript.MyInformation.partyID);
			}
		}

		// The message box is closed for every button, not only "Yes".
		MsgBox.Instance.Close(obj);
	}
}
