/*
 * Shows a popup announcing a PvP grade change. InitPopup looks up the grade's battle data, shows
 * either the RankUp or RankDown panel with table-based messages and the player's rank sprite, then
 * records the open time. Awake registers PopupMessage with PopupManager, which ignores presses for
 * two seconds and then, on Close, closes the popup and runs onFinished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupRankChange : MonoBehaviour
{
    private DateTime start;
    [HideInInspector]
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	
	void Awake()
	{
		PopupManager.Instance.SetPopupMessage(gameObject, PopupMessage);
	}
	
	public void InitPopup(EventDelegate.Callback _del, short _isGradeChange=0, bool _isGradeUp=false, short _pvpGrade=1)
	{
		// Set replaces the list's contents, so only this callback runs on finish.
		EventDelegate.Set(onFinished, _del);
		
		designData.stDesignBattle battleInfo = ManageScript.MyInformation.design.getBattle(_pvpGrade);
		// An id of 0 is treated as no battle data; the popup closes at once but the callback still
		// runs.
		if( battleInfo.m_byId == 0)
		{
			Debug.LogError( "PopupRankChange - abnormal pvpGrade = "+_pvpGrade);
			PopupManager.Instance.Close(this.gameObject);
			EventDelegate.Execute(onFinished);
			
			return;
		}
		
		Transform trans = null;
		// Any positive value shows RankUp; zero or negative shows RankDown.
		if( _isGradeChange > 0 )
		{
			trans = transform.FindChild("RankDown");
			trans.gameObject.SetActive(false);
			
			trans = transform.FindChild("RankUp");
			trans.gameObject.SetActive(true);
			
			UILabel lb = trans.FindChild("Msg").GetComponent<UILabel>();
			ManageScript.setLabelfromTable(6639, lb, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6639].getString(), ManageScript.MyInformation.design.m_dicDesignLanguage[(int)battleInfo.m_name].getString()));
			
			Transform trans2 = trans.FindChild("Msg2");
			// Msg2 shows the reward name and count from m_rankUpRewardId only for a grade up.
			if( _isGradeUp == true )
			{
				trans2.gameObject.SetActive(true);
				lb = trans2.GetComponent<UILabel>();
				ManageScript.setLabelfromTable(6641, lb, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6641].getString(), ManageScript.getDesignRewardItemName(battleInfo.m_rankUpRewardId), ManageScript.getDesignRewardItemCount(battleInfo.m_rankUpRewardId)));
			}
			else
			{
				trans2.gameObject.SetActive(false);
			}
		}
		else
		{
			trans = transform.FindChild("RankUp");
			trans.gameObject.SetActive(false);
			
			trans = transform.FindChild("RankDown");
			trans.gameObject.SetActive(true);
			
			UILabel lb = trans.FindChild("Msg").GetComponent<UILabel>();
			ManageScript.setLabelfromTable(6640, lb, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6640].getString(), ManageScript.MyInformation.design.m_dicDesignLanguage[(int)battleInfo.m_name].getString()));
		}
		
		// trans still holds whichever panel was activated above, so the sprite lands on the
		// visible one.
		UISprite tierSprite = trans.FindChild("RankGrade").GetComponent<UISprite>();
		tierSprite.spriteName = ManageScript.MyInformation.GetRankSpriteName();
		
		start = DateTime.Now;
	}
	
    public void PopupMessage(GameObject popupObj, UIButton btn)
    {
        DateTime dtNow = DateTime.Now;
        TimeSpan ts = dtNow - start;
        // A press 1.5 seconds after InitPopup is dropped; one at 2 seconds or later is handled.
        if (ts.TotalSeconds < 2 )
        {
            return;
        }
        
		if( btn.gameObject.name.Equals ("Close") )
		{
			PopupManager.Instance.Close(this.gameObject);
			EventDelegate.Execute(onFinished);
		}
    }
}
