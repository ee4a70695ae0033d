/*
 * Builds and drives the PvP lobby screen. Awake prepares the fixed UI root, and InitScene creates
 * the scene prefab, fills in the character portraits and rank and point labels, and routes every
 * button to OnBtnClick. OnMultiStart opens a matching popup and raises isMultiStart. Update then
 * runs a timer that first resets the puzzle size and PvP result fields once, and after that sends
 * a match request at a fixed interval. OnMultiCancel clears the flag and both timers and sends a
 * leave request. The STANDALONE_FLAG config picks which network object carries the match and leave
 * messages, and every UI method reads _sceneObj, so InitScene must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using static designData;

public class MakeMulti : MonoBehaviour
{
	static public List<stInstanceRankPvp> list_rank = null;

	/// <summary>
	/// Root of the instantiated lobby prefab; every UI lookup in this class searches under it.
	/// </summary>
	private GameObject _sceneObj;

	private bool isMultiStart = false;
	/// <summary>
	/// Elapsed matching time in hundredths of a second (deltaTime × 100), so 100 equals one second.
	/// </summary>
	float fMultiStartTime= 0;
	/// <summary>
	/// 0 means the one-time reset has not run yet; after it runs, this holds the time of the last
	/// send slot on the same hundredths scale.
	/// </summary>
	float fMultiStartSendTime= 0;

	private void Awake()
	{
		// The root must be initialized before InitScene, because InitScene attaches the prefab to
		// FixedRoot.
		FixedRoot.Instance.InitRoot(true, true);
		InitScene();
	}

	void Update()
	{
		if (isMultiStart)
		{
			fMultiStartTime += Time.deltaTime * 100f;
			// Runs once, one second after matching starts, and sets the send time to 100 so this
			// branch cannot fire again; no match request is sent on this frame.
			if (fMultiStartSendTime == 0 && fMultiStartTime >= 100)
			{
				fMultiStartSendTime = 100;

				// Each new match gets a fresh random board width and height from
				// NGUITools.RandomRange(10, 12).
				ManageScript.MyInformation.byPuzzleSizeX = (byte)NGUITools.RandomRange(10, 12);
				ManageScript.MyInformation.byPuzzleSizeY = (byte)NGUITools.RandomRange(10, 12);

				ManageScript.MyInformation.pvpWinCount = 0;
				ManageScript.MyInformation.pvpPlayCount = 0;

				// All three per-round result slots are cleared so the new match starts with no
				// recorded outcomes.
				ManageScript.MyInformation.pvpResult[0] = (byte)enumPvpResult_R.PLAY_NONE;
				ManageScript.MyInformation.pvpResult[1] = (byte)enumPvpResult_R.PLAY_NONE;
				ManageScript.MyInformation.pvpResult[2] = (byte)enumPvpResult_R.PLAY_NONE;

			}
			else if (fMultiStartSendTime != 0 && fMultiStartTime - fMultiStartSendTime >= 200)
			{
				fMultiStartSendTime += 200;

				// A config value of "1" sends through net; any other value sends through pvp_net.
				// OnMultiCancel makes the same choice for the leave message.
				if( ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1") )
				{
					networkMain.Instance.net.SendPvpMatch();
				}
				else
				{
					networkMain.Instance.pvp_net.SendPvpMatch();
				}

			}

		}
	}

	public void InitScene()
	{
		GameObject prefab = AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_MultiScene") as GameObject;
		_sceneObj = FixedRoot.AddChild(prefab);
		_sceneObj.name = "Multi";

		UpdateCharacter();
		UpdateRankInfo();

		// Button clicks are bound by the method name string "OnBtnClick", so renaming that method
		// breaks every button in the scene.
		ManageScript.MyInformation.setEventButton(_sceneObj, "OnBtnClick", this);

		// TutorialState is an empty callback, so the tutorial's state changes have no effect on
		// this screen.
		Tutorial.StartTutorial(designData.stDesignTutorial.TutorialGroup.Multi, TutorialState, 0);
	}

	/// <summary>
	/// Public, and it reads _sceneObj, so it can only run after InitScene. It fills the event
	/// labels while the PvP event is active and otherwise hides them.
	/// </summary>
	public void UpdateEventPvp()
	{
		Transform eventPoint = _sceneObj.transform.FindChild("Info").Find("Event").Find("Point");
		Transform eventTime = _sceneObj.transform.FindChild("Info").Find("Event").Find("Time");

		if (ManageScript.MyInformation._eventManager._eventPvpInfo.checkEventTime())
		{
			UILabel labelPoint = eventPoint.Find("Label").GetComponent<UILabel>();
			UILabel labelTime = eventTime.Find("Label").GetComponent<UILabel>();

			ManageScript.setLabelfromTable(designData.stDesignLanguage.EVENT_PVP_POINT, labelPoint,
										   string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designData.stDesignLanguage.EVENT_PVP_POINT].getString(),
														ManageScript.MyInformation._eventManager._eventPvpInfo.PvpEventPoint));

			// The time text takes eight format arguments: the month, day, hour and minute of the
			// start, then the same four of the end.
			ManageScript.setLabelfromTable(designData.stDesignLanguage.EVENT_TIME, labelTime,
										   string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designData.stDesignLanguage.EVENT_TIME].getString(),
															ManageScript.MyInformation._eventManager._eventPvpInfo._startTime.Month,
															ManageScript.MyInformation._eventManager._eventPvpInfo._startTime.Day,
															ManageScript.MyInformation._eventManager._eventPvpInfo._startTime.Hour,
															ManageScript.MyInformation._eventManager._eventPvpInfo._startTime.Minute,
															ManageScript.MyInformation._eventManager._eventPvpInfo._endTime.Month,
															ManageScript.MyInformation._eventManager._eventPvpInfo._endTime.Day,
															ManageScript.MyInformation._eventManager._eventPvpInfo._endTime.Hour,
															ManageScript.MyInformation._eventManager._eventPvpInfo._endTime.Minute));
		}
		else
		{
			eventPoint.gameObject.SetActive(false);
			eventTime.gameObject.SetActive(false);
		}
	}

	private void UpdateCharacter()
	{
		// Each of the three slots works the same way: a slot index above 0 loads texture "c" +
		// character id from the characterList bundle, and 0 or less hides the portrait.
		UITexture sprite = _sceneObj.transform.FindChild("Char1").GetComponent<UITexture>();
		if (ManageScript.MyInformation.CurrentCharacterSlot1 > 0)
		{
			sprite.gameObject.SetActive(true);
			sprite.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/",
				"c" + ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1)) as Texture2D;
		}
		else
		{
			sprite.gameObject.SetActive(false);
		}

		sprite = _sceneObj.transform.FindChild("Char2").GetComponent<UITexture>();
		if (ManageScript.MyInformation.CurrentCharacterSlot2 > 0)
		{
			sprite.gameObject.SetActive(true);
			sprite.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/",
				"c" + ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2)) as Texture2D;
		}
		else
		{
			sprite.gameObject.SetActive(false);
		}

		sprite = _sceneObj.transform.FindChild("Char3").GetComponent<UITexture>();
		if (ManageScript.MyInformation.CurrentCharacterSlot3 > 0)
		{
			sprite.gameObject.SetActive(true);
			sprite.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/",
				"c" + ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3)) as Texture2D;
		}
		else
		{
			sprite.gameObject.SetActive(false);
		}
	}

	private void UpdateRankInfo()
	{
		Transform info = _sceneObj.transform.FindChild("Info");

		UISprite sprite = info.FindChild("RankGrade").GetComponent<UISprite>();
		sprite.spriteName = ManageScript.MyInformation.GetRankSpriteName();

		UILabel label = info.FindChild("Rank").GetComponent<UILabel>();
		// Ranks 1 to 300 are shown as an absolute position, 0 is shown as the no-rank text, and
		// anything above 300 is shown as a percentile.
		if (ManageScript.MyInformation.MyPvpRankAccum <= 300)
		{
			if (ManageScript.MyInformation.MyPvpRankAccum == 0)			
				ManageScript.setLabelfromTable(designData.stDesignLanguage.PVP_NONERANK, label);
			else
				ManageScript.setLabelfromTable(designData.stDesignLanguage.PVP_INFO_RANK, label,
					string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designData.stDesignLanguage.PVP_INFO_RANK].getString(), ManageScript.MyInformation.MyPvpRankAccum));
		}
		else
		{
			ManageScript.setLabelfromTable(designData.stDesignLanguage.PVP_INFO_RANKPERCENT, label,
				string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designData.stDesignLanguage.PVP_INFO_RANKPERCENT].getString(), ManageScript.MyInformation.MyPvpRankPercentAccum));
		}

		// WeekPoint shows LadderPoint, while RankPoint shows the accumulated LadderPointAccum,
		// which also drives the gauge below.
		label = info.FindChild("WeekPoint").GetComponent<UILabel>();
		ManageScript.setLabelfromTable(designData.stDesignLanguage.POINT, label,
			string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designData.stDesignLanguage.POINT].getString(), ManageScript.MyInformation.LadderPoint));

		label = info.FindChild("RankPoint").GetComponent<UILabel>();
		ManageScript.setLabelfromTable(designData.stDesignLanguage.POINT, label,
			string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designData.stDesignLanguage.POINT].getString(), ManageScript.MyInformation.LadderPointAccum));

		// -1 marks "no boundary": there is no lower threshold on the first grade and no next
		// threshold on the last grade.
		int BeforeCriteria = 0;
		int AfterCriteria = 0;
		designData.stDesignBattle BeforeBattle = ManageScript.MyInformation.design.getBattle(ManageScript.MyInformation.pvpGrade);
		if (BeforeBattle.m_byId == ManageScript.MyInformation.design.m_firstDesignBattleId)
			BeforeCriteria = -1;
		else
			BeforeCriteria = BeforeBattle.m_accumulatePoint;

		if (BeforeBattle.m_byId == ManageScript.MyInformation.design.m_lastDesignBattleId)
			AfterCriteria = -1;
		else
		{
			// The next grade is looked up as pvpGrade + 1, so grade ids must be consecutive.
			designData.stDesignBattle AfterBattle = ManageScript.MyInformation.design.getBattle((short)(ManageScript.MyInformation.pvpGrade + 1));
			AfterCriteria = AfterBattle.m_accumulatePoint;
		}
			
		label = info.FindChild("LowPoint").GetComponent<UILabel>();
		// A -1 boundary shows the HIGHPOINT3 text instead of a number.
		if(BeforeCriteria == -1)
			ManageScript.setLabelfromTable(designData.stDesignLanguage.PVP_INFO_HIGHPOINT3, label);
		else
			ManageScript.setLabelfromTable(designData.stDesignLanguage.PVP_INFO_HIGHPOINT1, label,
				string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designData.stDesignLanguage.PVP_INFO_HIGHPOINT1].getString(), BeforeCriteria));

		label = info.FindChild("HighPoint").GetComponent<UILabel>();
		if(AfterCriteria == -1)
			ManageScript.setLabelfromTable(designData.stDesignLanguage.PVP_INFO_HIGHPOINT3, label);
		else
			ManageScript.setLabelfromTable(designData.stDesignLanguage.PVP_INFO_HIGHPOINT2, label,
				string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designData.stDesignLanguage.PVP_INFO_HIGHPOINT2].getString(), AfterCriteria));
		
		designData.stDesignBattle lastBattle = ManageScript.MyInformation.design.getBattle(ManageScript.MyInformation.design.m_lastDesignBattleId);
		UISlider gauge = info.FindChild("PointGauge").GetComponent<UISlider>();
		// At the last grade, the gauge's upper bound falls back to the last grade's own
		// accumulated point.
		int MaxPoint = (AfterCriteria == -1) ? lastBattle.m_accumulatePoint : AfterCriteria;
		int BeforePoint = (BeforeCriteria == -1) ? 0 : BeforeCriteria;
		int Gap = MaxPoint - BeforePoint;
		// The offset always subtracts the current grade's threshold, even on the first grade where
		// BeforePoint is 0. For example, with a threshold of 1000, a next threshold of 1500 and
		// 1250 accumulated: 250 / 500 = 0.5.
		int CurrentPoint = ManageScript.MyInformation.LadderPointAccum - BeforeBattle.m_accumulatePoint;
		// The ratio is clamped to 0–1 so the slider never goes outside its range.
		gauge.value = Mathf.Max(Mathf.Min((float)CurrentPoint / (float)Gap, 1.0f), 0.0f);
	}

	// 버튼 콜백
	private void OnBtnClick(UIButton btn)
	{
		// Dispatch is by the clicked button's GameObject name, and names that match no branch do
		// nothing. Most branches show a popup, attach its script component and call InitPopup.
		if (btn.gameObject.name.Equals("GradeInfo"))
		{
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.GradeInfo);
			PopupGradeInfo script = obj.AddComponent<PopupGradeInfo>();
			script.InitPopup();
		}
		else if (btn.gameObject.name.Equals("RankInfo"))
		{
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.RankingInfo);
			PopupRankingInfo script = obj.AddComponent<PopupRankingInfo>();
			script.InitPopup();
		}
		else if (btn.gameObject.name.Equals("MultiPlay"))
		{
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Party, Define.POPUPANIMATION.Popup_Fade);
			PopupParty script = obj.AddComponent<PopupParty>();
			script.InitPopup(PopupParty.PartyType.MultiStart);
		}
		else if (btn.gameObject.name.Equals("IDMatch"))
		{
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IDMatch);
			PopupIDMatch script = obj.AddComponent<PopupIDMatch>();
			script.InitPopup();
		}
		else if (btn.gameObject.name.Equals("FriendMatch"))
		{
			// FriendMatch opens no popup here; it only asks the network layer to load the friend
			// list.
			networkMain.Instance.net.StartLoadFriendList(FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_JUST, "");
		}
		else if (btn.gameObject.name.Equals("Reward"))
		{
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.EventPvpReward);
			PopupEventPvpReward script = obj.AddComponent<PopupEventPvpReward>();
			script.InitPopup();
		}
		else if (btn.gameObject.name.Equals("Web"))
		{
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.WebView, Define.POPUPANIMATION.Popup_None);
			PopupWebView script = obj.AddComponent<PopupWebView>();
			script.InitPopup(ManageScript.MyInformation.design.getEnvironment("PVP_EVENT_URL"));
		}
	}

	/// <summary>
	/// Resetting both timers to 0 means the next OnMultiStart runs the one-time reset again.
	/// </summary>
	public void OnMultiCancel()
	{
		isMultiStart = false;
		fMultiStartTime = 0;
		fMultiStartSendTime = 0;
		if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
		{
			networkMain.Instance.net.SendPvpLeave();
		}
		else
		{
			networkMain.Instance.pvp_net.SendPvpLeave();
		}
		// If the party popup is still open, its buttons are re-enabled so the player can start
		// matching again.
		GameObject popup = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Party);
		if (popup != null)
		{
			PopupParty script = popup.GetComponent<PopupParty>();
			script.EnableButton(true);
		}
	}

	public void OnMultiStart()
	{
		GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Matching, Define.POPUPANIMATION.Popup_Open);
		PopupMatching script = obj.AddComponent<PopupMatching>();
		script.InitPopup();
		// The timers are not reset here; this relies on them being 0 from their initial values or
		// from OnMultiCancel.
		isMultiStart = true;
	}

	private void TutorialState(Tutorial.Tutorial_State state, int step) { }
}
