/*
 * Shows the gate popup for one stage. InitPopup stores the required and earned star counts and the
 * stage index, fills the labels, and enables or greys out the star-open and medal-open buttons. A
 * gate counts as openable only when its stage index is exactly one past the player's last stage.
 * Awake registers PopupMessage with PopupManager, which routes button clicks by the button
 * GameObject's name. Open sends a star-based open request; CashOpen checks the configured medal
 * price against cash and either sends a paid open request or offers the shop through buyCash.
 */
using UnityEngine;

public class PopupGateInfo : MonoBehaviour {
	public short _minStar;
	public short _getStar;
	public short _stageinTable;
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

	public void InitPopup(short minStar, short getStar, short stageinTable) {
		_minStar = minStar;
		_getStar = getStar;
		_stageinTable = stageinTable;
		bool isOpenableStage = true;
		// Only the stage right after lastStage is openable. For example, with lastStage 4, a
		// stageinTable of 5 is openable, while 3 or 7 leaves both open buttons disabled.
		if (stageinTable != ManageScript.MyInformation.lastStage + 1)
			isOpenableStage = false;
		UILabel lbl = transform.FindChild("MinStarLabel").GetComponent<UILabel>();
		ManageScript.setLabelfromTable(6130, lbl, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6130].getString(), _minStar));

		// 별 갯수
		lbl = transform.FindChild("GetStarLabel").GetComponent<UILabel>();
		ManageScript.setLabelfromTable(6131, lbl, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6131].getString(), _getStar));

		// 캐쉬로 오픈 비용
		designData.stDesignGameConfig dgc;
		// Without the OPEN_GATE_MEDAL_PRICE config entry the method stops here, so the price label
		// and both buttons keep their prefab state.
		if (!ManageScript.MyInformation.design.m_dicDesignGameConfig.TryGetValue("OPEN_GATE_MEDAL_PRICE", out dgc))
			return;
		lbl = transform.FindChild("MedalPrice").GetComponentInChildren<UILabel>();
		// The price is stored as a config string and converted to int for display; a non-numeric
		// value makes Convert.ToInt32 throw.
		ManageScript.setLabelfromTable(6223, lbl, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6223].getString(), System.Convert.ToInt32(dgc.m_strConfigValue)));
		// 열 수 없거나 별 갯수가 충분한 상황
		if (!isOpenableStage || _getStar >= _minStar) {
			lbl.effectStyle = UILabel.Effect.None;
		}
		// 개방버튼
		UIButton btn = transform.FindChild("Open").GetComponent<UIButton>();
		btn.isEnabled = isOpenableStage;
		if (!isOpenableStage) {
			lbl = btn.GetComponentInChildren<UILabel>();
			lbl.color = Color.gray;
		}
		
		// 캐쉬로 개방버튼
		btn = transform.FindChild("CashOpen").GetComponent<UIButton>();
		btn.isEnabled = isOpenableStage;
		// 열 수 없거나 별 갯수가 충분한 상황
		if (!isOpenableStage || _getStar >= _minStar) {
			btn.isEnabled = false;
			lbl = btn.GetComponentInChildren<UILabel>();
			lbl.color = Color.gray;
		}
	}

	public void PopupMessage(GameObject popupObj, UIButton btn) {
		if (btn.gameObject.name.Equals("Close")) {
			PopupManager.Instance.Close(popupObj);
		}
		else if (btn.gameObject.name.Equals("Open")) {
			// With too few stars, message 6134 is shown and no request is sent. When a
			// TopPopUpObject exists, this check is skipped and the open request goes out.
			if (_minStar > _getStar && null == ManageScript.instance.TopPopUpObject) {
				MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6134);

				return;
			}

			networkMain.Instance.net.SendStageOpenGate(_stageinTable);
		}
		else if (btn.gameObject.name.Equals("CashOpen")) {
			designData.stDesignGameConfig dgc;
			if (!ManageScript.MyInformation.design.m_dicDesignGameConfig.TryGetValue("OPEN_GATE_MEDAL_PRICE", out dgc))
				return;
			int needCash = System.Convert.ToInt32(dgc.m_strConfigValue);
			// When cash is short, language entries 6030 and 6032 are joined with a newline into
			// one message whose callback, buyCash, can open the shop. If either entry is missing,
			// the method returns without showing anything.
			if (needCash > ManageScript.MyInformation.cash) {
				designData.stDesignLanguage dl;
				if (!ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6030, out dl))
					return;
				string str = dl.getString();
				if (!ManageScript.MyInformation.design.m_dicDesignLanguage.TryGetValue(6032, out dl))
					return;
				str = str + "\n" + dl.getString();
				MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6032, str, new MsgBox.MsgBoxMessage(buyCash));
				return;
			}
			networkMain.Instance.net.SendStageOpenGateCash(_stageinTable);
		}
	}
	
	/// <summary>
	/// Callback of the insufficient-cash message box. Yes opens the shop popup on its medal tab,
	/// and the message box is closed for any button.
	/// </summary>
	public void buyCash(GameObject msg, UIButton btn) {
		if (btn.name.Equals("Yes")) {
			GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
			PopupShop popShop = popup.AddComponent<PopupShop>();
			popShop.InitPopup(PopupShop.eShopType.shop_medal);
		}
		else if (btn.name.Equals("No")) {
		}
		MsgBox.Instance.Close(msg);
	}
}
