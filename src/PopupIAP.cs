/*
 * Waiting popup shown during an in-app purchase. When InitPopup is given TYPE.Waiting, Update
 * counts delayTime down from 1700 at 100 units per second, so after about 17 seconds it shows the
 * purchase-timeout box unless one is already open. callBackWait handles that box: Yes restarts the
 * countdown, and No deletes the single-play recovery data and returns to the opening scene if a
 * retry or end send is pending. Any open socket-disconnect box is first closed and reported as a
 * failed reconnect.
 */
using UnityEngine;


public class PopupIAP : MonoBehaviour {
	TYPE type = TYPE.None;
	float delayTime = 1700f;

	public enum TYPE {
		None,
		Waiting
	}

	void Awake() {
	}

	public void callBackWait(GameObject obj, UIButton btn) {
		MsgBox.Instance.Close(obj);

		if (MsgBox.Instance.isExistMsg(MsgBox.eMsgID.ERROR_SOCKET_DISCONNECTED)) {
			MsgBox.Instance.Close(MsgBox.eMsgID.ERROR_SOCKET_DISCONNECTED);
			networkMain.Instance.net.OnReconnectFailed(null, null);
		}

		if (btn.gameObject.name.Equals("Yes")) {
			delayTime = 1700f;
		}
		else if (btn.gameObject.name.Equals("No")) {
			if (networkMain.Instance.net.isSendSingleRetry ||
				networkMain.Instance.net.isSendTowerRetry ||
				networkMain.Instance.net.isSendSingleEnd ||
				networkMain.Instance.net.isSendTowerEnd) {
				// 복구 데이터 삭제
				ManageScript.MyInformation.DeleteSingleData();

				// 메인 화면으로
				ManageScript.ChangeScene("openning");
			}
		}
	}

	void Update() {
		if (type == TYPE.Waiting) {
			if (0 < delayTime) {
				// Scaling deltaTime by 100 drains the 1700 units in 17 seconds of real time;
				// clamping to 0 makes the timeout fire only once per countdown.
				delayTime -= Time.deltaTime * 100f;
				if (0 >= delayTime) {
					delayTime = 0f;
					if (!MsgBox.Instance.isExistMsg(MsgBox.eMsgID.ERROR_COMMU_PURCHASE_TIMEOUT)) {
						if (MsgBox.Instance.isExistMsg(MsgBox.eMsgID.ERROR_SOCKET_DISCONNECTED)) {
							MsgBox.Instance.Close(MsgBox.eMsgID.ERROR_SOCKET_DISCONNECTED);
							networkMain.Instance.net.OnReconnectFailed(null, null);
						}
						MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, MsgBox.eMsgID.ERROR_COMMU_PURCHASE_TIMEOUT, callBackWait);
					}
				}
			}
		}
	}

	public void InitPopup(TYPE _type = TYPE.None) {
		MyDebug.Log("PopupIAP init()");
		delayTime = 1700f;
		type = _type;

		if (MsgBox.Instance.isExistMsg(MsgBox.eMsgID.ERROR_SOCKET_DISCONNECTED)) {
			MsgBox.Instance.Close(MsgBox.eMsgID.ERROR_SOCKET_DISCONNECTED);
			networkMain.Instance.net.OnReconnectFailed(null, null);
		}
	}

	public void Close() {
		MyDebug.Log("PopupIAP Close()");
		PopupManager.Instance.Close(gameObject, Define.POPUPANIMATION.Popup_None);
	}
}
