/*
 * Animates a tower door in one of two modes. At set points in the animation it fires one-shot
 * callbacks whose arguments are packed in MethodParameter. setStart finds the Animator and must
 * run before anything else has an effect. The On methods flip animator bools in response to game
 * events. Update watches the current state's progress and, depending on type, calls EndCallback or
 * EndSFX.
 */
using UnityEngine;

public class ManageSFXTowerDoor : MonoBehaviour
{
	public enum sfxType
	{
		sfx_door_type_ui = 0,
		sfx_door_type_fx,

		/// <summary>
		/// Counts the real types that come before it.
		/// </summary>
		sfx_door_type_size,
	};
	
	/// <summary>
	/// Must hold fourteen boxed values, in the order and exact types of towerRewardMethod's
	/// parameters. Index 0 also feeds UpdateOhterHpFunc.
	/// </summary>
	public object[] MethodParameter = null;
	private bool isCallbackFlag = false;
	public bool isLoop = false;
	protected Animator ani;
	public sfxType type = sfxType.sfx_door_type_ui;
	public string aniStateDefaultName = "del";
	
	public delegate void towerRewardMethod( byte isClear, int score, int maxCombo, int sumDouble, int curHp, int maxHp, int killMonster, short fixedPuzzleIndex, int currentFloor, short[] characterSlot, int[] characterExp, short[] characterMaxLevel, short[] characterSkillLevel, long playTime );
	public delegate void updateOtherHPCallBack( int nDamage );
	public event towerRewardMethod		towerEnd;
	public event updateOtherHPCallBack	UpdateOhterHpFunc;

	public void setStart()
	{
		ani = gameObject.GetComponentInChildren<Animator>();
		if (null != ani)
			ani.Play(aniStateDefaultName);
		else
			MyDebug.Log("ManageSFXTowerDoor() - animator is null");
	}

	// Update is called once per frame
	void Update()
	{
		if (null == ani)
			return;
		
		AnimatorStateInfo state = ani.GetCurrentAnimatorStateInfo(0);
        // Nothing happens until the current state has played at least 90 percent of its first run.
        if (false == isLoop
        && state.normalizedTime >= 0.9f) 	// if (current frame >= animation end frame)
		{
			switch (type)
			{
				case sfxType.sfx_door_type_ui:
					// 몬스터가 타워벽면에 붙어서 공격하는 연출
					ani.SetBool("del", true);
					
					// In UI mode, "del" is set every frame past 0.9. The end bool and the
					// callbacks fire only when the lock-attack start clip is the one finishing.
					if (state.IsName("ani_door_ui_lock_attack_start"))
					{
						ani.SetBool("lock_attack_end", true);
						EndCallback();
					}
					
					ani.SetBool("lock_attack_start", false);
					ani.SetBool("lock_clear", false);
					break;
				
				case sfxType.sfx_door_type_fx:
					if( state.IsName("ani_door_open") )
					{
						// normalizedTime keeps rising across repeats, so 1.5 is halfway through a
						// second play. From 0.9 up to 1.5, EndCallback runs each frame but fires
						// each event only once.
						if (state.normalizedTime >= 1.5f)
						{
							EndSFX();
							return;
						}
						else if (state.normalizedTime >= 0.8f)
						{
							EndCallback();
						}
					}
					break;
			}
		}
	}
	
	public void OnDoorAttack()
	{
		if (null == ani)
			return;
		
		// 몬스터가 타워벽면에 붙어서 공격하는 연출
		ani.SetBool("del", false);
		
		ani.SetBool("lock_attack_end", false);
		ani.SetBool("lock_attack_start", true);
	}
	
	public void OnDoorHide()
	{
		if (null == ani)
			return;
		
		// 몬스터가 타워벽면에 붙어서 공격하는 연출 종료
		ani.SetBool("del", false);
		
		ani.SetBool("lock_attack_start", false);
		ani.SetBool("lock_attack_end", false);
		ani.SetBool("lock_clear", true);
	}
	
	public void OnBackDoorHide()
	{
		if (null == ani)
			return;
		
		// 몬스터가 타워벽면에 붙어서 공격하는 연출 종료
		ani.SetBool("del", false);
		
		ani.SetBool("lock_attack_start", false);
		ani.SetBool("lock_attack_end", false);
		ani.SetBool("lock_clear", false);
		ani.SetBool("door_bg_clear", false);
	}
	
	public void OnDoorRightOff()
	{
		if (null == ani)
			return;
		
		// 맵핵 막아 놓은 문 좌우측 비주얼 종료(몬스터 5번째 죽었을 때)
		ani.SetBool("door_fx_start", false);
		ani.SetBool("del", true);
	}
	
	public void OnDoorRight()
	{
		if (null == ani)
			return;
		
		// 맵핵 막아 놓은 문 좌우측 비주얼 시작(몬스터 5번째 죽었을 때)
		ani.SetBool("del", false);
		ani.SetBool("door_fx_start", true);
	}
	
	/// <summary>
	/// Before requesting the door end animation, clears the battle blood effect and any fever
	/// effect held by MakeGame, and turns the touch object back on.
	/// </summary>
	public void OnBackDoorOpen()
	{
		if (null == ani)
			return;
		
		// 몬스터 적층 백앙 백가드 비주얼 종료
		if (null != MakeGame.instance.sfxBattle)
			MakeGame.instance.sfxBattle.delSFXBlood();
		
		if (null != MakeGame.instance.getSFXFever())
		{
			Destroy( MakeGame.instance.getSFXFever().gameObject );
			MakeGame.instance.setSFXFever(null);
		}
		
		if (null != MakeGame.TouchObject)
			MakeGame.TouchObject.SetActive(true);
		
		ani.SetBool("door_fx_end", true);
	}

	private void EndCallback()
	{
		if (isCallbackFlag)
			return;
		
		if (null != towerEnd)
		{
			// Each cast unboxes its element, so the boxed type must match exactly. For example, an
			// int stored at index 0 throws instead of converting to byte.
			towerEnd(
			            ( byte )MethodParameter[0],
			            ( int )MethodParameter[1],
			             ( int )MethodParameter[2],
			             ( int )MethodParameter[3],
			             ( int )MethodParameter[4],
			             ( int )MethodParameter[5],
			             ( int )MethodParameter[6],
			             ( short )MethodParameter[7],
			               ( int )MethodParameter[8],
			               ( short[] )MethodParameter[9],
			               ( int[] )MethodParameter[10],
			               ( short[] )MethodParameter[11],
			               ( short[] )MethodParameter[12],
		    ( long )MethodParameter[13]
				);
			// Clearing the event after the call makes it fire once per subscription.
			towerEnd = null;
		}
		
		if (null != UpdateOhterHpFunc)
		{
			// Convert.ToInt32 accepts the boxed byte at index 0, where a direct unboxing cast to
			// int would throw.
			UpdateOhterHpFunc(
					System.Convert.ToInt32(MethodParameter[0])
							);
			UpdateOhterHpFunc = null;
		}
	}
	
	/// <summary>
	/// Nulling ani makes Update return early. The object is then destroyed at once.
	/// </summary>
	public void EndSFX()
	{
		ani = null;
		DestroyImmediate(this.gameObject, true);
	}
}
