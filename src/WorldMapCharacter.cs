/*
 * Places a world-map character prefab, chooses its starting stage marker from saved progress and
 * the main-stage design table, and animates hops between markers. InitCharacter creates _char;
 * until then Update returns early. SetPosition snaps the character to a marker, while MovePosition
 * tweens a jump, after which EndJump plays a landing sequence. EndJumpAni then returns to idle and
 * may open the stage popup. _curStage records the marker number most recently targeted.
 */
using UnityEngine;

public class WorldMapCharacter : MonoBehaviour
{
	GameObject _char;
	/// <summary>
	/// Marker number used in the "Stage N" object name, not the design-table stage ID.
	/// </summary>
	int _curStage;
			
	// Update is called once per frame
	void Update () {

		if(_char == null)
		{
			return;
		}

		// Viewport y runs from 0 at the bottom to 1 at the top. Near the bottom edge it calls
		// ShowMyPos(false), near the top ShowMyPos(true), and otherwise it hides the indicator.
		Vector3 screenPos = Camera.main.WorldToViewportPoint(_char.transform.position);
		if ( screenPos.y < 0.05f)
		{
			ManageScene.m_Instance.m_MakeWorldMap.ShowMyPos(false);
		}
		else if ( screenPos.y > 0.95f)
		{
			ManageScene.m_Instance.m_MakeWorldMap.ShowMyPos(true);
		}
		else
		{
			ManageScene.m_Instance.m_MakeWorldMap.HideMyPos();				
		}

	}

	public void InitCharacter()
	{
		GameObject resCharacter = AssetBundleManager.Instance.GetAssetBundle(
				"prefab/", "Prefab_WorldMapChar")
						as GameObject;

		_char = NGUITools.AddChild(this.gameObject, resCharacter);
		_char.name = "MyChar";
		_char.transform.localScale = new Vector3(0.6f,0.6f,0.6f);

		// Zero means no saved position, so it defaults to the entry after lastStage; for example,
		// lastStage 7 gives 8.
		if(ManageScript.MyInformation.lastMyCharStage == 0)
		{
			ManageScript.MyInformation.lastMyCharStage = ManageScript.MyInformation.lastStage+1;
		}

		// 최근에 목표로 깨던 stage의 번호
		short lastStageTable = (short)(ManageScript.MyInformation.lastStage == 0 ? 1 : ManageScript.MyInformation.lastStage);

		designData.stDesignMainStage stMain = null;
		ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(lastStageTable, out stMain);

		// 최근에 목표 깬것의 sector
		short lastSector = stMain.m_dicDesignStage[1].m_tSector;

		// Type 2 raises lastSector by one. The check below then treats sectors at or above
		// lastSector as growth stages.
		if(stMain.m_dicDesignStage[(short)1].m_byStageType == 2)
		{
			lastSector++;
		}

		// Stays 1 unless a lookup below reaches a type-0 stage.
		short stage = 1;

		// 캐릭터 위치를 찾기
		if(ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue((short)ManageScript.MyInformation.lastMyCharStage, out stMain))
		{
			// 일반 스테이지라면 목표 디자인을 보여준다
			if(stMain.m_dicDesignStage[(short)1].m_byStageType == 0)
			{
				stage = stMain.m_dicDesignStage[(short)1].m_tStageNum;
			}
			// 보스 한대 쳤을 때라면
			else if(stMain.m_dicDesignStage[(short)1].m_byStageType == 2)
			{
				// 가장 최근 도착한 스테이지면 이전 스테이지의 캐릭터 위치를 보여준다
				if(ManageScript.MyInformation.design._lastDesignMainStageID == ManageScript.MyInformation.lastMyCharStage)
				{
					// Each branch overwrites stMain. If the neighbouring entry is missing, stMain
					// becomes null and the check below keeps stage 1.
					ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue((short)(ManageScript.MyInformation.lastMyCharStage -1), out stMain);
				}
				// 성장 스테이지면 이전 스테이지 위치를 보여준다
				else if(stMain.m_dicDesignStage[(short)1].m_tSector > (lastSector - 1))
				{
					ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue((short)(ManageScript.MyInformation.lastMyCharStage -1), out stMain);
				}
				// 비성장 스테이지면 다음 스테이지 위치를 보여준다.
				else
				{
					ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue((short)(ManageScript.MyInformation.lastMyCharStage +1), out stMain);
				}
				
				if(stMain != null )
				{
					if(stMain.m_dicDesignStage[(short)1].m_byStageType == 0)
					{
						stage = stMain.m_dicDesignStage[(short)1].m_tStageNum;

					}
					else
					{
						MyDebug.Log("WorldMapCharacter InitCharacter last Stage null - lastStageID" + ManageScript.MyInformation.lastStage);
					}


				}
			}

			SetPosition(stage);
		}
		else
		{
			SetPosition(1);		// start
		}

	}

	public Vector3	GetPosition()
	{
		if(_char  == null)	return Vector3.zero;
		return _char.transform.localPosition;
	}

	public int GetCurStage()
	{
		return	_curStage;
	}

	// 위치만 바꾼다.
	public void		SetPosition(int stage)
	{
		_curStage = stage;
		// Markers are found by name. The position adds the parent's local offset to the marker's
		// own, so only one parent level is included. If no marker is found, the position is
		// unchanged but idle still plays.
		GameObject target = GameObject.Find("Stage " + stage);

		if(target != null)
		{
			Vector3 vPos = target.transform.parent.localPosition + target.transform.localPosition;
			_char.transform.localPosition = vPos;
		}

		Animation anim = _char.GetComponent<Animation> ();
		anim.Play ("WorldMapChar_Idle");
	}

	public void			MovePosition(int stage, int stageinTable)
	{
		_curStage = stage;
		// Saved so that the next InitCharacter starts from this table entry.
		ManageScript.MyInformation.lastMyCharStage = stageinTable;

        GameObject target = GameObject.Find("Stage " + stage);

        if(target != null)
		{
			Vector3 vFrom = _char.transform.localPosition;
			Vector3 vTo = target.transform.parent.localPosition + target.transform.localPosition ;
			TweenJump jump = TweenJump.Begin(_char, 0.276f, vFrom, vTo, 40f, 1, 0, 0);
			// EndJump runs only if the marker exists; otherwise no landing animation follows.
			jump.SetEndDelegate(EndJump); 
		}


	}
	void EndJump(GameObject obj, int userData1, int userData2)
	{
		// Any earlier sequence component is removed before a fresh one is added, so only the new
		// sequence drives the landing.
		AnimationSequence sequ = _char.GetComponent<AnimationSequence>();
		if(sequ != null)
		{
			GameObject.Destroy(sequ);
		}
		AnimationSequence anim = _char.AddComponent<AnimationSequence> ();

		anim.PlaySequence("WorldMapChar_JumpEnd", EndJumpAni);

	}

	void EndJumpAni()
	{
		Animation anim = _char.GetComponent<Animation> ();
		anim.Play ("WorldMapChar_Idle");

		// Without a design entry for the current stage, no popup can follow.
		if(!ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey(ManageScript.MyInformation.currentStageinTable)) return;

		// 다음 StageTable 체크
		designData.stDesignMainStage nextModel = new designData.stDesignMainStage();
		if(!ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue((short)(ManageScript.MyInformation.lastStage+1), out nextModel))
		{
			return;
		}

		short UpCount = 0;
		// 보스면 +1 증가
		if(nextModel.m_dicDesignStage[(short)1].m_byStageType == 1)
		{
			UpCount++;
		}

		// Example: lastStage 5 with a boss next allows up to 7; currentStageinTable 8 logs and
		// stops.
		if(ManageScript.MyInformation.currentStageinTable > ManageScript.MyInformation.lastStage+1+UpCount
			&& ManageScript.MyInformation.lastStage != 0)
		{
			MyDebug.Log("StageStart Failed, lastStage : " + ManageScript.MyInformation.lastStage + ", LastStage+1+UpCount : " + (ManageScript.MyInformation.lastStage+1+UpCount));
			return;
		}
		else
		{
			// 첫번째 시작 이라면
			if(ManageScript.MyInformation.lastStage == 0 
				&& ManageScript.MyInformation.currentStageinTable != 1)
			{
				return;
			}

			ManageScript.instance.PopUpStage(true, MakePopUpStage.ePopUpType.stage);			
		}
	}
}
