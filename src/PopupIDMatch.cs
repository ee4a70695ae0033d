/*
 * Popup where the player types an ID to request a PvP match with that player. InitPopup sets the
 * input's placeholder text. Match submits and then closes, Option swaps to the reject-settings
 * popup, and Close or Cancel just close.
 */
using UnityEngine;
using SolsaVan;

public class PopupIDMatch : MonoBehaviour {
	UIInput			_input				= null;

	/// <summary>
	/// 팝업이 처음 생성될때
	/// </summary>
	void Awake() {
		PopupManager.Instance.SetPopupMessage(
			gameObject,
			new PopupManager.PopupMessage(PopupMessage)
			);
	}

	public void InitPopup() {
		_input = transform.FindChild("UserInput").GetComponent<UIInput>();
		_input.defaultText = ManageScript.MyInformation.design.m_dicDesignLanguage[6664].getString();
		_input.label.supportEncoding = true;
	}

	public void OnSubmit() {
		// Only an 8-character entry is sent; any other length shows message 6666 instead.
		if (_input.label.text.Length == 8)
			SendIDMatch(_input.label.text);
		else
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6666);
	}

	public void SendIDMatch(string id)
	{
		// A STANDALONE_FLAG of "1" routes the request through the main connection; any other value
		// routes it through the PvP connection.
		if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
		{
			networkMain.Instance.net.SendPvpMatchNickname(ManageScript.MyInformation.partyID, id);
		}
		else
		{
			networkMain.Instance.pvp_net.SendPvpMatchNickname(ManageScript.MyInformation.partyID, id);
		}
	}

	public void PopupMessage(GameObject popupObj, UIButton btn) {
		if (btn.gameObject.name.Equals("Close")) {
			PopupManager.Instance.Close(gameObject);
		}
		else if (btn.gameObject.name.Equals("Option")) {
			PopupManager.Instance.Close(gameObject);
			GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IDMatchOption);
			PopupIDMatchOption pop = popup.AddComponent<PopupIDMatchOption>();
			pop.InitPopup();
		}
		else if (btn.gameObject.name.Equals("Match")) {
			// OnSubmit runs before the close, so the popup closes whether or not the length check
			// passed.
			OnSubmit();
			PopupManager.Instance.Close(gameObject);
		}
		else if (btn.gameObject.name.Equals("Cancel")) {
			PopupManager.Instance.Close(gameObject);
		}
	}
}
