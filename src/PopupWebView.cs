using UnityEngine;
using LitJson;
using System;

/// <summary>
/// Hosts a native web view over the popup. Its own background and close button stay hidden until
/// the page reports it has loaded.
/// </summary>
public class PopupWebView : MonoBehaviour {
	private GameObject _background;
	private GameObject _closeBtn;
	
	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
	}

	// Update is called once per frame
	void Update () 
	{
	}
	
	public void InitPopup(string url)
	{
		_background = transform.FindChild("Background").gameObject;
		_closeBtn 	= transform.FindChild("Close").gameObject;
		_background.SetActive(false);
		_closeBtn.SetActive(false);
		
		int height = 0;
		height = MyScreen.orgheight;
		
		// The top inset keeps the top menu visible. For example, an original height of 1280 gives
		// 130.
		int hh = (int)(height * 0.1015625f);
		
		//탑메뉴 상단 고정
		WebView.WebViewRect(0, 0, 0, hh);
		WebView.Open(url, LoadComplete, CloseFromWebView);
	}
	
	public void LoadComplete()
	{
		_background.SetActive(true);
		_closeBtn.SetActive(true);
	}
	
	public void CloseFromWebView()
	{
		// Close is deferred 0.1 s and looked up by method name, so the name Close must not change.
		Invoke("Close", 0.1f);
	}

	void Close()
	{
		WebView.Close();
		// 웹뷰 팝업은 팝업위에 웹뷰가 올라가 있는거기 때문에 팝업이 닫혔다고 해서 웹뷰도 닫혀있지 않은 상황이 있기 때문에 팝업매니져에서 강제로 닫지 못하도록 설정되어 있다.
		PopupManager.Instance.Close(gameObject, true);
		
		// Same retry prompt restoration as in PopupShop.Close, so changes to one should be made to
		// both.
		if(ManageScene.m_Instance.m_MakeGame != null)
		{
			if(ManageScene.m_Instance.m_MakeGame.isRetryPopUp)
			{
				// 구매 팝업이 출력된 이유가 리트라이 팝업에서 출발 한거면 종료시 리트라이 팝업을 다시 띄워준다.
				ManageScene.m_Instance.m_MakeGame.isRetryPopUp = false;
				
				MakePuzzle mkPuzzle = MakePuzzle.instance;
				if(null != mkPuzzle)
				{
					// (주의) 게임컨트롤에서 재도전을 실행하는 도중에 뒤로가기키로 재도전을 취소하는 과정에서 이 코루틴이 리셋되지 않고 계속 진행되어 실제 재구매했다고 오판할 수 있기 때문에 방지역할
					mkPuzzle.isCrashEnd = true;
				}
				
				if(ManageScript.instance.TopPopUpObject == null && !MakePuzzle.instance.isClear())
				{
					if( null != ManageScene.m_Instance.m_MakeGame )
					{
						ManageScene.m_Instance.m_MakeGame.appearResource();
					}
						
					ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
					TopPopUpSingleRetry topPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSingleRetry>();
					topPopUp.popupType		= MakeTopPopUp.ePopUpType.popup_ok_cancle_view_item;
					topPopUp.scriptToInvoke	= ManageScene.m_Instance.m_MakeGame;
					topPopUp.itemSpriteName	= "Resurrection_icon";
					topPopUp.OKmethodToInvoke= "OnOKSingleRetry";
					topPopUp.OK2methodToInvoke = "OnCancleSingleRetry";
					topPopUp.OK3methodToInvoke = "OnHintSingleRetry";
					topPopUp.step = TopPopUpSingleRetry.stepType.step1_try;
					topPopUp.showTopPopUp();
					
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
		else if(ManageScene.m_Instance.m_MakeHome != null)
		{
			// On the home scene the banner is shown once when this flag is set, and the flag is
			// then cleared.
			if(ManageScript.MyInformation.checkHomeTutorialWebView)
			{
				ManageScript.MyInformation.checkHomeTutorialWebView = false;
				ManageScene.m_Instance.m_MakeHome.banner();
			}
		}
	}
	
	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		if(btn.gameObject.name.Equals("Close"))
		{
			Close();
		}
	}
}
