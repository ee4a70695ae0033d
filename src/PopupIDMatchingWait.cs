/*
 * Waiting popup shown while a sent PvP match request awaits an answer. InitPopup(string) converts
 * a typed ID to a uid through WeldeLix.IDToUID for a nickname match, while InitPopup(int) takes a
 * friend's uid directly. Both overloads reset the shared puzzle size and PvP tallies. Update shows
 * the elapsed whole seconds and, at 65 seconds, sends a reject with code 806 and closes; Close and
 * Cancel send the same reject at once.
 */
using UnityEngine;
using SolsaVan;

public class PopupIDMatchingWait : MonoBehaviour {
	string _id = string.Empty;
	UILabel _timeLabel = null;
	float _time = 0f;
	int _uid = 0;
	bool _isFriend = false;

	void Awake() {
		PopupManager.Instance.SetPopupMessage(
			gameObject,
			new PopupManager.PopupMessage(PopupMessage)
			);
	}
	
	void Update() {
		// _timeLabel is null before InitPopup and after a reject has been sent, so in those states
		// Update neither counts nor sends.
		if (null == _timeLabel)
			return;

		_time += Time.deltaTime;
		// At 65 seconds the reject is sent once, because _timeLabel is cleared before returning
		// and later frames exit early.
		if (65f <= _time) {
			if (_isFriend)
			{
				if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
				{
					networkMain.Instance.net.SendPvpMatchFriendReject(_uid, 806);
				}
				else
				{
					networkMain.Instance.pvp_net.SendPvpMatchFriendReject(_uid, 806);
				}
			}
			else
			{
				if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
				{
					networkMain.Instance.net.SendPvpMatchNicknameReject(_uid, 806);
				}
				else
				{
					networkMain.Instance.pvp_net.SendPvpMatchNicknameReject(_uid, 806);
				}
			}
			_timeLabel = null;
			PopupManager.Instance.Close(gameObject);
			return;
		}
		UpdateTime();
	}

	public void InitPopup(string id) {
		_isFriend = false;
		_id = id;
		_uid = WeldeLix.IDToUID(_id);
		// A zero uid closes the popup and shows message 6666, but execution continues past this
		// check, so the label and match state below are still set.
		if (_uid == 0) {
			PopupManager.Instance.Close(gameObject);
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6666);
		}


		_timeLabel = transform.FindChild("Time").GetComponent<UILabel>();
		_timeLabel.text = string.Empty;

		// 캐권 사용시 설정값 잠시 초기화
		// 게임시 사각형 수
		ManageScript.MyInformation.byPuzzleSizeX = (byte)NGUITools.RandomRange(10, 12);
		ManageScript.MyInformation.byPuzzleSizeY = (byte)NGUITools.RandomRange(10, 12);
		
		// 승리횟수 초기화
		ManageScript.MyInformation.pvpWinCount = 0;
		ManageScript.MyInformation.pvpPlayCount = 0;

		ManageScript.MyInformation.pvpResult[0] = (byte)Multiplay.PVPResult.GAMEEND;
		ManageScript.MyInformation.pvpResult[1] = (byte)Multiplay.PVPResult.GAMEEND;
		ManageScript.MyInformation.pvpResult[2] = (byte)Multiplay.PVPResult.GAMEEND;
	}

	public void InitPopup(int id) {
		_isFriend = true;
		_id = string.Empty;
		_uid = id;
		if (_uid == 0) {
			PopupManager.Instance.Close(gameObject);
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6666);
		}
		
		
		_timeLabel = transform.FindChild("Time").GetComponent<UILabel>();
		_timeLabel.text = string.Empty;
		
		// 캐권 사용시 설정값 잠시 초기화
		// 게임시 사각형 수
		ManageScript.MyInformation.byPuzzleSizeX = (byte)NGUITools.RandomRange(10, 12);
		ManageScript.MyInformation.byPuzzleSizeY = (byte)NGUITools.RandomRange(10, 12);
		
		// 승리횟수 초기화
		ManageScript.MyInformation.pvpWinCount = 0;
		ManageScript.MyInformation.pvpPlayCount = 0;
		
		ManageScript.MyInformation.pvpResult[0] = (byte)Multiplay.PVPResult.GAMEEND;
		ManageScript.MyInformation.pvpResult[1] = (byte)Multiplay.PVPResult.GAMEEND;
		ManageScript.MyInformation.pvpResult[2] = (byte)Multiplay.PVPResult.GAMEEND;
	}

	void UpdateTime() {
		// Language entry 6600 is used as a format string with the elapsed time truncated to whole
		// seconds; for example, 12.8 becomes 12.
		string str = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6600].getString(), (int)_time);
		_timeLabel.text = str;
	}

	public void PopupMessage(GameObject popupObj, UIButton btn) {
		if (btn.gameObject.name.Equals("Close") || btn.gameObject.name.Equals("Cancel")) {
			if (_isFriend)
			{
				if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
				{
					networkMain.Instance.net.SendPvpMatchFriendReject(_uid, 806);
				}
				else
				{
					networkMain.Instance.pvp_net.SendPvpMatchFriendReject(_uid, 806);
				}
			}
			else
			{
				if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
				{
					networkMain.Instance.net.SendPvpMatchNicknameReject(_uid, 806);
				}
				else
				{
					networkMain.Instance.pvp_net.SendPvpMatchNicknameReject(_uid, 806);
				}
			}
			// Clearing the label stops Update, so the 65-second reject is not sent after this
			// manual one.
			_timeLabel = null;
			PopupManager.Instance.Close(gameObject);
		}
	}
}
