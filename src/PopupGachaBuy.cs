/*
 * Confirms a gacha purchase. InitPopup stores the gacha entry and shows its name, its price and a
 * gold or medal icon. On "Buy", the popup closes first. It then checks gold or cash against the
 * price and, if short, shows a single top popup and stops. Otherwise it records the gacha id and
 * type, finishes the tutorial step if one is active, and sends the gacha request.
 */
using UnityEngine;
using static designData;

public class PopupGachaBuy : MonoBehaviour
{
	private stGachaCharacter _data;

	/* 뽑기 구매 선택지 팝업 */
	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(this.gameObject, PopupMessage);
	}

	public void InitPopup(stGachaCharacter data)
	{
		_data = data;

		/* 가챠 정보 세팅 - 이름 */
		UILabel name = transform.FindChild("BuyName").GetComponent<UILabel>();
		// The format string gets no arguments, so the table text is used as it is.
		ManageScript.setLabelfromTable(6703, name, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6703].getString() + string.Empty));

		/* 가챠 정보 세팅 - 가격 */
		UILabel count = transform.FindChild("Buy").GetComponentInChildren<UILabel>();
		ManageScript.setLabelfromTable(6705, count, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6705].getString(), _data.m_nPrice));

		UISprite price = transform.FindChild("Buy").FindChild("Icon").GetComponent<UISprite>();
		if (_data.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Gold))
		{
			price.spriteName = "gold_icon";
		}
		else if (_data.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Medal))
		{
			price.spriteName = "medal_icon";
		}
		else
		{
			// An unknown sale type leaves the price icon blank.
			price.spriteName = string.Empty;
		}
	}

	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		if (btn.gameObject.name.Equals("Close"))
		{
			PopupManager.Instance.Close(this.gameObject);
		}
		else if (btn.gameObject.name.Equals("Buy"))
		{
			// The popup closes before the balance checks, so a shortage leaves only the top popup
			// on screen.
			PopupManager.Instance.Close(this.gameObject);
			if (_data.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Gold))
			{
				if (ManageScript.MyInformation.money < _data.m_nPrice)
				{
					// A new top popup is created only when none exists. Either way, the purchase
					// stops here.
					if (null == ManageScript.instance.TopPopUpObject)
					{
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpGachaCharacter topPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpGachaCharacter>();
						topPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok;
						topPopUp.step = TopPopUpGachaCharacter.stepType.step2_require_gold;
						topPopUp.showTopPopUp();
					}

					return;
				}
			}
			else if (_data.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Medal))
			{
				if (ManageScript.MyInformation.cash < _data.m_nPrice)
				{
					if (null == ManageScript.instance.TopPopUpObject)
					{
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpGachaCharacter topPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpGachaCharacter>();
						topPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok;
						// For a medal shortage, the OK button calls OnMedalShop on the gacha scene
						// object, and the quit button is hidden.
						topPopUp.scriptToInvoke = ManageScene.m_Instance.m_MakeGacha;
						topPopUp.OKmethodToInvoke = "OnMedalShop";
						topPopUp.setQuitButton(false);
						topPopUp.step = TopPopUpGachaCharacter.stepType.step2_require_cash;
						topPopUp.showTopPopUp();
					}

					return;
				}
			}
			
			ManageScript.MyInformation._lastBuyGachaid = _data.m_idx;
			
			// Defaults to the gold type. Every sale type other than Medal is sent as a gold gacha,
			// including types that skipped the balance checks above.
			MakeCharacter.character_gacha_type gachaType = MakeCharacter.character_gacha_type.gacha_gold;
			if (_data.m_bySaleType == System.Convert.ToByte(eGachaBuyType.Medal))
			{
				gachaType = MakeCharacter.character_gacha_type.gacha_cash;
			}

			ManageScript.MyInformation.m_tGachaType = (short)gachaType;
			
			///////////////////////////////////////////////////// tutorial : skip
			if( Tutorial._tutorial != null )
			{
				// Sets tutorial bit 1003 in the player's tutorial flags, sends the flags, and
				// removes the tutorial objects before the purchase request goes out.
				int isTutorial	= ManageScript.getBitToInt( 1003 );
				ManageScript.MyInformation.isTutorial	=	(ManageScript.MyInformation.isTutorial | isTutorial);
				networkMain.Instance.net.SendMyTutorial( ManageScript.MyInformation.isTutorial );
				Tutorial._tutorial.RemoveTutorialObject();
			}
			/////////////////////////////////////////////////////

			networkMain.Instance.net.SendNGachaCharacter(gachaType, _data.m_tGachaCount, 0, _data.m_idx);
		}
		else if (btn.gameObject.name.Equals("Cancel"))
		{
			// "Cancel" closes the popup in the same way as "Close".
			PopupManager.Instance.Close(this.gameObject);
		}
	}
}
