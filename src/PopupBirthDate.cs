/*
 * Collects a birth year, month and day from three NGUI inputs and sends them to the server.
 * InitPopup must run before any input event: it finds the inputs, hooks their change and submit
 * events to the OnSubmit handlers, and reads their starting values. Button clicks reach
 * PopupMessage through the handler registered with PopupManager in Awake. Yes refreshes all three
 * values and sends them; Close shuts the popup and resumes any pending retry flow. OnRecv logs the
 * year, closes this popup and opens the shop with the type given to InitPopup.
 */
using System;
using UnityEngine;

public class PopupBirthDate : MonoBehaviour
{
	/// <summary>
	/// Shop type kept from InitPopup and passed on to PopupShop in OnRecv.
	/// </summary>
	private PopupShop.eShopType eType;
	private UIInput inputY;
	private UIInput inputM;
	private UIInput inputD;

	/// <summary>
	/// Latest parsed year, month and day. Each keeps its previous value while its input's label is
	/// empty.
	/// </summary>
	int y;
	int	m;
	int	d;

	private void Awake()
	{
		PopupManager.Instance.SetPopupMessage(this.gameObject, PopupMessage);
	}
	
	public void InitPopup(PopupShop.eShopType _eType)
	{
		eType		= _eType;
		// local text input
		inputY = transform.FindChild("Input").FindChild("YYYY BG").FindChild("YYYY").GetComponent<UIInput>();
		EventDelegate.Add(inputY.onChange, OnSubmitY);
		EventDelegate.Add(inputY.onSubmit, OnSubmitY);
		
		// int.Parse throws unless the label holds an integer, so each input must start with
		// numeric text.
		y = int.Parse( inputY.label.text );

		inputM = transform.FindChild("Input").FindChild("MM BG").FindChild("MM").GetComponent<UIInput>();
		EventDelegate.Add(inputM.onChange, OnSubmitM);
		EventDelegate.Add(inputM.onSubmit, OnSubmitM);

		m = int.Parse( inputM.label.text );

		inputD = transform.FindChild("Input").FindChild("DD BG").FindChild("DD").GetComponent<UIInput>();
		EventDelegate.Add(inputD.onChange, OnSubmitD);
		EventDelegate.Add(inputD.onSubmit, OnSubmitD);

		d = int.Parse( inputD.label.text );
	}

	/// <summary>
	/// Called on every change and submit of the year input, and again from the Yes branch. An empty
	/// label leaves y unchanged; otherwise the label text replaces it. The month and day handlers
	/// below work the same way.
	/// </summary>
	public void OnSubmitY()
	{
		MyDebug.Log( string.Format( "SendMyBirthDate - {0},{1},{2}", y, m, d ));
		if( false == string.IsNullOrEmpty(inputY.label.text) )
			y = Int32.Parse( inputY.label.text );
		MyDebug.Log( string.Format( "SendMyBirthDate - {0},{1},{2}", y, m, d ));
	}

	public void OnSubmitM()
	{
		MyDebug.Log( string.Format( "SendMyBirthDate - {0},{1},{2}", y, m, d ));
		if( false == string.IsNullOrEmpty(inputM.label.text) )
			m = Int32.Parse( inputM.label.text );
		MyDebug.Log( string.Format( "SendMyBirthDate - {0},{1},{2}", y, m, d ));
	}

	public void OnSubmitD()
	{
		MyDebug.Log( string.Format( "SendMyBirthDate - {0},{1},{2}", y, m, d ));
		if( false == string.IsNullOrEmpty(inputD.label.text) )
			d = Int32.Parse( inputD.label.text );
		MyDebug.Log( string.Format( "SendMyBirthDate - {0},{1},{2}", y, m, d ));
	}

	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		if(btn.gameObject.name.Equals("Close"))
		{
			ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
			PopupManager.Instance.Close(this.gameObject, Define.POPUPANIMATION.Popup_None);

			// After closing, a pending retry flag on the game decides what follows. isRetryPopUp
			// clears itself and may open the single-retry popup; isTowerRetry deletes the single
			// data, clears itself and restarts the tower.
			if(ManageScene.m_Instance.m_MakeGame != null)
			{
				if(ManageScene.m_Instance.m_MakeGame.isRetryPopUp)
				{
					ManageScene.m_Instance.m_MakeGame.isRetryPopUp = false;

					if(MakePuzzle.instance != null)
					{
						MakePuzzle.instance.isCrashEnd = true;
					}

					// The retry popup opens only when no top popup is up and an uncleared puzzle
					// exists; otherwise the saved single data is deleted.
					if(ManageScript.instance.TopPopUpObject == null && MakePuzzle.instance != null && MakePuzzle.instance.isClear() == false)
					{
						if (ManageScene.m_Instance.m_MakeGame != null)
						{
							ManageScene.m_Instance.m_MakeGame.appearResource();
						}

						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpSingleRetry topPopScript = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSingleRetry>();
						
						topPopScript.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancle_view_item;
						topPopScript.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
						topPopScript.itemSpriteName = "Resurrection_icon";
						topPopScript.OKmethodToInvoke = "OnOKSingleRetry";
						topPopScript.OK2methodToInvoke = "OnCancleSingleRetry";
						topPopScript.OK3methodToInvoke = "OnHintSingleRetry";
						topPopScript.step = TopPopUpSingleRetry.stepType.step1_try;
						topPopScript.showTopPopUp();
						
						// While the retry popup is up, the timer stops and the arrow and trail
						// curve are hidden.
						ManageScene.m_Instance.m_MakeGame.isTimerStart = false;
						ManageScene.m_Instance.m_MakeGame.showArrow(false);
						ManageScene.m_Instance.m_MakeGame.showTrailCurve(false);
					}
					else
					{
						ManageScript.MyInformation.DeleteSingleData();
					}
				}
				else if(ManageScene.m_Instance.m_MakeGame.isTowerRetry)
				{
					ManageScript.MyInformation.DeleteSingleData();
					ManageScene.m_Instance.m_MakeGame.isTowerRetry = false;

					ManageScene.m_Instance.m_MakeGame.towerRetry();
				}
			}
		}
		else if(btn.gameObject.name.Equals("Yes"))
		{
			// Re-reading all three inputs first makes the sent date reflect the current labels,
			// not only the last values seen by the events.
			OnSubmitY();
			OnSubmitM();
			OnSubmitD();

			ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
			networkMain.Instance.net.SendMyBirthDate( y, m, d );
		}
	}

	/// <summary>
	/// Logs the year to analytics, closes this popup without animation, and opens the shop popup
	/// initialised with the stored eType.
	/// </summary>
	public void OnRecv()
	{
        AnalyticsIntegration.Instance.LogBirthYear( y );

        PopupManager.Instance.Close(this.gameObject, Define.POPUPANIMATION.Popup_None);

        GameObject addChild = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Shop);
        PopupShop popupShop = addChild.AddComponent<PopupShop>();
        popupShop.InitPopup(eType);
	}

}
