/*
 * Handles the in-game stop popup. Quit and Top both close it and restore play by reshowing the
 * tower boss gauge, clearing the puzzle's isCrashEnd and restarting the game timer. Center opens
 * the hint page from the HINT_URL environment value, and Bottom asks for confirmation before
 * leaving the stage through OnBottomMsg.
 */
using UnityEngine;
using LitJson;
using System;

public class PopupStop : MonoBehaviour {
	
	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
	}
	
	public void InitPopup()
	{
	}
	
	/// <summary>
	/// Closes the confirmation box first. On Yes it discards single-play data, resets the stage and
	/// leaves by stage type: tower goes to the tower scene and other non-multiplayer stages to the
	/// world map. Multi and multi_ai only send a PvP leave, over net when STANDALONE_FLAG is "1"
	/// and pvp_net otherwise, and multi_ai also finalizes the AI opponent.
	/// </summary>
	public void OnBottomMsg(GameObject obj, UIButton btn)
	{
		MsgBox.Instance.Close(obj);
		
		if( btn.name.Equals( "Yes" ) )
		{
			ManageScript.MyInformation.DeleteSingleData();			
			ManageScript.MyInformation.resetStage(false);
			
			if(ManageScript.MyInformation.typeStage == eStageType.tower)
			{
				ManageScript.ChangeScene("tower");
			}
			else if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
			{
				if(ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
				{
					networkMain.Instance.net.SendPvpLeave();
				}
				else
				{
					networkMain.Instance.pvp_net.SendPvpLeave();
				}
				
				if(ManageScript.MyInformation.typeStage == eStageType.multi_ai && null != AiPvp.m_instance)
				{
					AiPvp.m_instance.finalizeAI();
				}
			}
			else
			{
				ManageScript.ChangeScene("worldMap");
			}
		}
	}
	
	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		ManageScript.instance.PlaySoundEffect(eSoundName.interface___toggle_01);
		
		if(btn.gameObject.name.Equals("Quit"))
		{
			PopupManager.Instance.Close(gameObject);
			
			if(null != MakeGame.instance && null != MakeGame.instance.formTowerBossGauge)
			{
				MakeGame.instance.formTowerBossGauge.gameObject.SetActive(true);
			}

			if(null != MakePuzzle.instance)
			{
				MakePuzzle.instance.isCrashEnd = false;
			}

			if( null != MakeGame.instance )
			{
				// MakeGame.showTimer(true); 에서 isSimpleTimer가 꺼져있다면 어차피 카운팅을 하고 있지 않을 테니까 이렇게 하면 중간에 끊어진 타이머를 바로 표시하게 될 것이다.
				MakeGame.instance.isTimerStart = true;
			}
		}
		else if(btn.gameObject.name.Equals("Top")) 
		{
			PopupManager.Instance.Close(gameObject);
				
			if(null != MakeGame.instance && null != MakeGame.instance.formTowerBossGauge)
			{
				MakeGame.instance.formTowerBossGauge.gameObject.SetActive(true);
			}

			if(null != MakePuzzle.instance)
			{
				MakePuzzle.instance.isCrashEnd = false;
			}

			if( null != MakeGame.instance )
			{
				// MakeGame.showTimer(true); 에서 isSimpleTimer가 꺼져있다면 어차피 카운팅을 하고 있지 않을 테니까 이렇게 하면 중간에 끊어진 타이머를 바로 표시하게 될 것이다.
				MakeGame.instance.isTimerStart = true;
			}
		}
		else if(btn.gameObject.name.Equals("Center"))
		{
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.WebView, Define.POPUPANIMATION.Popup_None );
			
			PopupWebView popup = obj.AddComponent<PopupWebView>();
			popup.InitPopup(ManageScript.MyInformation.design.getEnvironment("HINT_URL"));
		}
		else if(btn.gameObject.name.Equals("Bottom")) 
		{	
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 9448, OnBottomMsg);
		}
	}
}
