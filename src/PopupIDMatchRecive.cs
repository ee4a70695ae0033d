/*
 * Popup for an incoming PvP match request, either from a friend or by nickname. InitPopup stores
 * the requester's id and uid, shows the matching message, and resets the shared puzzle size and
 * the PvP win, play and result state. Accept or Reject sends the answer over the connection chosen
 * by STANDALONE_FLAG and then closes the popup. With no answer, Update sends a reject with code
 * 807 after 30 seconds.
 */
using UnityEngine;
using SolsaVan;

public class PopupIDMatchRecive : MonoBehaviour {
	string _id				= string.Empty;
	bool _isFriend			= false;
	int _uid				= 0;
	float _time				= 0;
	bool isSending			= false;
	
	void Awake() {
		PopupManager.Instance.SetPopupMessage(
			gameObject,
			new PopupManager.PopupMessage(PopupMessage)
			);
	}
	
	void Update() {
		// Update does nothing until InitPopup sets a positive uid.
		if (_uid > 0) {
			_time += Time.deltaTime;
			// isSending limits the timeout reject to one send per popup, even if the timer keeps
			// running past 30 seconds.
			if (30f <= _time && !isSending) {
				isSending = true;

				if (_isFriend)
				{
					if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
					{
						networkMain.Instance.net.SendPvpMatchFriendReject(_uid, 807);
					}
					else
					{
						networkMain.Instance.pvp_net.SendPvpMatchFriendReject(_uid, 807);
					}
				}
				else
				{
					if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
					{
						networkMain.Instance.net.SendPvpMatchNicknameReject(_uid, 807);
					}
					else
					{
						networkMain.Instance.pvp_net.SendPvpMatchNicknameReject(_uid, 807);
					}
				}
				
				PopupManager.Instance.Close(gameObject);
			}
		}
	}

	public void InitPopup(string id, int uid, bool isFriend) {
		_id = id;
		_uid = uid;
		_isFriend = isFriend;
		UILabel label = transform.FindChild("Desc").GetComponent<UILabel>();
		if (isFriend)
			ManageScript.setLabelfromTable(11435, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[11435].getString(), _id));
		else
			ManageScript.setLabelfromTable(6681, label, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6681].getString(), _id));

		// 캐권 사용시 설정값 잠시 초기화
		// 게임시 사각형 수
		ManageScript.MyInformation.byPuzzleSizeX = (byte)NGUITools.RandomRange(10, 12);
		// Y is drawn independently of X, so the board can be non-square, for example 10 by 11.
		ManageScript.MyInformation.byPuzzleSizeY = (byte)NGUITools.RandomRange(10, 12);

		// 승리횟수 초기화
		ManageScript.MyInformation.pvpWinCount = 0;
		ManageScript.MyInformation.pvpPlayCount = 0;

		// All three result slots are reset to GAMEEND so that no earlier result carries over into
		// the new series.
		ManageScript.MyInformation.pvpResult[0] = (byte)Multiplay.PVPResult.GAMEEND;
		ManageScript.MyInformation.pvpResult[1] = (byte)Multiplay.PVPResult.GAMEEND;
		ManageScript.MyInformation.pvpResult[2] = (byte)Multiplay.PVPResult.GAMEEND;
	}

	public void PopupMessage(GameObject popupObj, UIButton btn) {
		if (btn.gameObject.name.Equals("Accept")) {
			if (_isFriend) {
				if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
				{
					networkMain.Instance.net.SendPvpMatchFriendAccept(_uid);
				}
				else
				{
					networkMain.Instance.pvp_net.SendPvpMatchFriendAccept(_uid);
				}
			}else {
				if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
				{
					networkMain.Instance.net.SendPvpMatchNicknameAccept(_uid);
				}
				else
				{
					networkMain.Instance.pvp_net.SendPvpMatchNicknameAccept(_uid);
				}
			}
		}
		else if (btn.gameObject.name.Equals("Reject"))
		{
			if (_isFriend) {
				if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
				{
					networkMain.Instance.net.SendPvpMatchFriendReject(_uid, 805);
				}
				else
				{
					networkMain.Instance.pvp_net.SendPvpMatchFriendReject(_uid, 805);
				}
			}
			else {
				if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
				{
					networkMain.Instance.net.SendPvpMatchNicknameReject(_uid, 805);
				}
				else
				{
					networkMain.Instance.pvp_net.SendPvpMatchNicknameReject(_uid, 805);
				}
			}
		}
		// The popup closes after any button, including names not handled above; a Reject sends
		// code 805 first.
		PopupManager.Instance.Close(gameObject);
	}
}
