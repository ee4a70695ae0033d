/*
 * Handles a stage button on the stage map. It checks whether the stage may be entered, using the
 * player's lastStage and the design tables. It then shows a gate popup, requests a hidden-stage
 * unlock, moves the character, or opens the stage popup. OnStage and OnStageDirect run the same
 * entry check and differ only in their final action.
 */
using UnityEngine;
using static designData;

public class InvokeStage : InvokeUI {
	public short minStar;
	public short maxStar;
	public short getStar;
	public bool isHiddenStageOpen = false;
	/// <summary>
	/// stage is the map position used to move the character. stageinTable is the design table key
	/// used in every check.
	/// </summary>
	public short stage;
	public short stageinTable;
	
	// Use this for initialization
	private void Start () {
		
	}
	
	private void OnGate() {
		if(null == ManageScript.MyInformation)
			return;
		
		// 스테이지
		MyDebug.Log(string.Format("OnGate {0} {1}", stageinTable, ManageScript.MyInformation.lastStage));
		// 최종에만 체크(일반/특성)
		if(ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey((short)(stageinTable+1)) == false) {
			MyDebug.Log("OnGate failed - is last gate");
			return;
		}
		
		// The gate popup opens only when the design table has an entry for the following stage, so
		// the last stage returns before reaching this.
		GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.GateInfo);
		PopupGateInfo popupGateInfo = obj.AddComponent<PopupGateInfo>();
		popupGateInfo.InitPopup(minStar, getStar, stageinTable);
	}
	
	private void OnHidden() {
		MyDebug.Log("OnHidden");
		// A closed hidden stage needs the normal progress check and at least 30 keys. With too few
		// keys and no top popup showing, a popup is shown that calls OnOKRequireKey on MakeStage.
		// Otherwise an unlock request goes to the server.
		if(false == isHiddenStageOpen) {
			// 비정상인 용 예외처리
			if(stageinTable > (ManageScript.MyInformation.lastStage+1) && ManageScript.MyInformation.lastStage != 0) { // 정상이 아니면 (다음에 해금되는 스테이지가 아니면)
				MyDebug.Log("StageStart Failed, lastStage : "+ManageScript.MyInformation.lastStage+", LastStage+1 : "+
					(ManageScript.MyInformation.lastStage + 1));
				return;
			} else if(ManageScript.MyInformation.lastStage == 0 && stageinTable != 1) {
				return; // 튜토 제외 되면 들어갈 수 없게
			}
			
			if(ManageScript.MyInformation.key < 30 && null == ManageScript.instance.TopPopUpObject) { // 키 부족
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpRequireKeyForHiddenOpen topPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpRequireKeyForHiddenOpen>();
				topPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok;
				topPopUp.scriptToInvoke = ManageScene.m_Instance.m_MakeStage;
				topPopUp.OKmethodToInvoke = "OnOKRequireKey";
				topPopUp.showTopPopUp();
			} else {
				networkMain.Instance.net.SendStageOpenHidden(stageinTable);
			}
		} else {
			OnStage();
		}
	}
	
	// 생성될때가 튜토에서 들어가는 곳 뿐이면 아래 걸 쓰자
	private void OnTutorial() {
		OnStage();
	}
	
	private void OnStage() {
		// The current-stage fields are written before any check, so they change even when entry is
		// refused.
		ManageScript.MyInformation.currentStage = stage;
		ManageScript.MyInformation.currentStageinTable = stageinTable;
		
		if(false == ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey(stageinTable))
			return;
		
		stDesignMainStage design = new stDesignMainStage();
		
		bool hasNextStage = ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue((short)(ManageScript.MyInformation.lastStage+1), out design);
		
		// UpCount widens the allowed range by one when the stage after lastStage has type 1 in its
		// first sub-stage entry. Example: with lastStage 5 and such a stage 6, stageinTable may go
		// up to 7 instead of 6. With lastStage 0, only stage 1 is accepted.
		short UpCount = 0;
		if(hasNextStage && design.m_dicDesignStage[(short)1].m_byStageType == 1)
			UpCount++;
		
		// 비정상인 용 예외처리
		if(stageinTable > (ManageScript.MyInformation.lastStage+1+UpCount) && ManageScript.MyInformation.lastStage != 0) { // 정상이 아니면 (다음에 해금되는 스테이지가 아니면)
			MyDebug.Log("StageStart Failed, lastStage : "+ManageScript.MyInformation.lastStage+", LastStage+1+UpCount : "+
					(ManageScript.MyInformation.lastStage + 1 + UpCount));
			return;
		} else if(ManageScript.MyInformation.lastStage == 0 && stageinTable != 1) {
			return; // 튜토 제외 되면 들어갈 수 없게
		}
	
		// 캐릭터 이동 (스테이지로)
		if(null != ManageScene.m_Instance.m_MakeStage) {
			ManageScene.m_Instance.m_MakeStage._myChar.MovePosition(stage, stageinTable);
		}
	}
	
	public void OnStageDirect() {
		ManageScript.MyInformation.currentStage = stage;
		ManageScript.MyInformation.currentStageinTable = stageinTable;
		
		if(false == ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey(stageinTable))
			return;
		
		stDesignMainStage design = new stDesignMainStage();
		
		bool hasNextStage = ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue((short)(ManageScript.MyInformation.lastStage+1), out design);
	
		short UpCount = 0;
		if(hasNextStage && design.m_dicDesignStage[(short)1].m_byStageType == 1)
			UpCount++;
		
		// 비정상인 용 예외처리
		if(stageinTable > (ManageScript.MyInformation.lastStage+1+UpCount) && ManageScript.MyInformation.lastStage != 0) { // 정상이 아니면 (다음에 해금되는 스테이지가 아니면)
			MyDebug.Log("StageStart Failed, lastStage : "+ManageScript.MyInformation.lastStage+", LastStage+1+UpCount : "+
					(ManageScript.MyInformation.lastStage + 1 + UpCount));
			return;
		} else if(ManageScript.MyInformation.lastStage == 0 && stageinTable != 1) {
			return; // 튜토 제외 되면 들어갈 수 없게
		}
		
		// Unlike OnStage, this does not move the character; it opens the stage popup directly.
		ManageScript.instance.PopUpStage(true, MakePopUpStage.ePopUpType.stage);
	}
}
