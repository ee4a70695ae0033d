/*
 * Runs a cell's shield effect on layer 0 of its Animator. shield_start takes idle "delete" into
 * the held clip ani_pz_shield_3, which is left through shield_end into ani_pz_shield_3_end or
 * through shield_cancel into ani_pz_shield_3_cancel, and both of these raise "del" at 90%.
 * SetRestore raises the same shield_cancel from idle. Each Set* call sets its bool at once when
 * the current state allows it, or leaves a pending flag for Update. With isOnce set, start and
 * restore share flagPlayOnce, which only SetReset re-arms. When isLoop is false, Update calls
 * EndSFX from idle.
 */
using UnityEngine;


public class ManageSFXPuzzleShield : MonoBehaviour
{
	//반복애니멜이션 여부.
	public bool isLoop = false;

	//상태 애니멜이션 설정.
	protected Animator ani;

	/** Ing stack */
	private bool isIng = false;

	/** Restore state */
	private bool isRestore = false;

	/** Cancel stack */
	private bool isCancel = false;

	/** Start stack */
	private bool isStart = false;

	private int indexX = -1, indexY = -1;

	public string aniStateDefaultName = "delete";

	/** Will the event allow it to occur once and for all? */
	public bool isOnce = true;

	/** Is it time to play events at least once? */
	private bool flagPlayOnce = true;

	void Start()
	{
	}

	/// <summary>
	/// Must run before any Set* call; until then ani is null and those calls only reparent.
	/// </summary>
	public void Initialize(int indexX, int indexY)
	{
		this.indexX = indexX;
		this.indexY = indexY;
		//상태확인.
		ani = gameObject.GetComponentInChildren<Animator>();
		if(null != ani) {
			//종료상태에서 시작.	
			ani.Play(this.aniStateDefaultName);
		}
		else {
			MyDebug.Log("ManageSFXPuzzleShield() - animator is null");
		}
	}

	/** event end animation started. */
	public void SetIng()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("TransparentFX"));

		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		// shield_end is raised now only from the held clip; otherwise the request waits in isIng.
		this.isIng = true;
		if(current.IsName("ani_pz_shield_3") == true) {
			if(this.ani.GetBool("shield_start") == true) {
				this.ani.SetBool("shield_start", false);
			}

			this.ani.SetBool("shield_end", true);
			this.isIng = false;
		}
	}

	/** Restart expected animation. */
	public void SetRestore()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("TransparentFX"));

		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		this.isRestore = true;
		// From idle, restore raises shield_cancel; from any other state SetReset returns to idle,
		// re-arms flagPlayOnce, and the kept isRestore lets Update play it there.
		if(current.IsName("delete") == true) {
			if(this.ani.GetBool("del") == true) {
				this.ani.SetBool("del", false);
			}

			//만약 1회만 사용해야 하는 이벤트라면.
			if(this.isOnce) {
				//아직 플레이하지 않았을때.
				if(this.flagPlayOnce) {
					this.flagPlayOnce = false;
					this.ani.SetBool("shield_cancel", true);
				}
			}
			else {
				this.ani.SetBool("shield_cancel", true);
			}
			
			this.isRestore = false;
		}
		else {
			this.SetReset();
		}
	}
	
	/** Cancel event animation started. */
	public void SetCancel()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(this.transform,LayerMask.NameToLayer("TransparentFX"));

		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		// A pending end request makes the cancel be dropped.
		this.isCancel = true;
		if(this.isIng == true) {
			this.isCancel = false;
		}
		else if(current.IsName("ani_pz_shield_3") == true) {
			if(this.ani.GetBool("shield_start") == true) {
				this.ani.SetBool("shield_start", false);
			}

			this.ani.SetBool("shield_cancel", true);
			this.isCancel = false;
		}
	}

	/** Start animation started. Stop for initial animation in progress. */
	public void SetStart()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("TransparentFX"));

		if(null == this.ani) {
			return;
		}

		if(this.isStart == true) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		// With isOnce and flagPlayOnce already false, the start is used up without raising
		// shield_start.
		this.isStart = true;
		if(current.IsName("delete") == true) {
			if(this.ani.GetBool("del") == true) {
				this.ani.SetBool("del", false);
			}

			//만약 1회만 사용해야 하는 이벤트라면.
			if(this.isOnce) {
				//아직 플레이하지 않았을때.
				if(this.flagPlayOnce) {
					this.flagPlayOnce = false;
					this.ani.SetBool("shield_start", true);
				}
			}
			else {
				this.ani.SetBool("shield_start", true);
			}
			
			this.isStart = false;
		}
		else {
			this.SetReset();
		}
	}

	/** Reset status. */
	public void SetReset()
	{
		if(null == this.ani) {
			return;
		}

		//종료상태 아닌경우.
		if(this.ani.GetCurrentAnimatorStateInfo(0).IsName("delete") == false) {
			this.ani.SetBool("del", true);
		}

		// Pending start, restore and end requests are kept.
		this.isCancel = false;

		if(this.isOnce) {
			this.flagPlayOnce = true;
		}
	}

	void Update()
	{
		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);
		// 0.9 is 90% of the first pass of "delete".
		if(isLoop == false && current.IsName("delete") && current.normalizedTime >= 0.9f) {
			this.EndSFX();
			return;
		}

		//상태에 관계없이 처리.
		//---------------------------------------------------------------------------------------------------

		//종료상태이면 
		if(current.IsName("delete") == true) {
			if(this.ani.GetBool("del") == true) {
				// "del" is lowered on arrival so the next start can leave idle.
				this.ani.SetBool("del", false);
			}

			//시작 대기중이면.
			if(this.isStart == true) {
				//만약 1회만 사용해야 하는 이벤트라면.
				if(this.isOnce) {
					//1번만 실행.
					if(this.flagPlayOnce){
						this.flagPlayOnce = false;
						this.ani.SetBool("shield_start", true);
					}
				}
				else {
					this.ani.SetBool("shield_start", true);
				}
				
				this.isStart = false;
			}
			else if(this.isRestore == true) {
				//만약 1회만 사용해야 하는 이벤트라면.
				if(this.isOnce) {
					//1번만 실행.
					if(this.flagPlayOnce){
						this.flagPlayOnce = false;
						this.ani.SetBool("shield_cancel", true);
					}
				}
				else {
					this.ani.SetBool("shield_cancel", true);
				}
				
				this.isRestore = false;
			}
		}
		else if(current.IsName("ani_pz_shield_3") == true) {
			if(this.ani.GetBool("shield_start") == true) {
				this.ani.SetBool("shield_start", false);
			}

			//취소 진행상태 체크.
			if(this.isCancel == true) {
				this.ani.SetBool("shield_cancel", true);
			}
			//예약.
			else if(this.isIng == true) {
				this.ani.SetBool("shield_end", true);
				this.isIng = false;
			}
			else {
				//그건에 모든 처리가 끝났으며 애니메이션이 일정 이상 출력됬고 기타 조건이 충족될때 위치변경.
				if(current.normalizedTime >= 0.9f && this.gameObject.layer != LayerMask.NameToLayer("PuzzleFX") && this.ani.GetBool("shield_cancel") == false && this.ani.GetBool("shield_end") == false) {
					// After the move the layer equals PuzzleFX, so this runs once, and only while
					// neither shield_cancel nor shield_end is raised.
					this.transform.parent = ManageScene.m_Instance.m_ParentObject_PuzzleSFX.transform;
					ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("PuzzleFX"));
				}
			}
		}
		else if(current.IsName("ani_pz_shield_3_end") == true) {
			if(this.ani.GetBool("shield_end") == true) {
				this.ani.SetBool("shield_end", false);
			}

			// Both exit clips raise "del" at 90% to return to idle.
			if(current.normalizedTime >= 0.9f) {
				this.ani.SetBool("del", true);
			}
		}
		else if(current.IsName("ani_pz_shield_3_cancel") == true) {
			if(this.ani.GetBool("shield_cancel") == true) {
				this.ani.SetBool("shield_cancel", false);
			}

			if(current.normalizedTime >= 0.9f) {
				this.ani.SetBool("del", true);
			}
		}
	}

	/** Bye event animation. */
	public void EndSFX()
	{
		// Unlinks the cell's sfxShield when the cell has a form, using the coordinates from
		// Initialize.
		if(null != MakePuzzle.instance) {
			MakePuzzle.stPuzzle puzzle = MakePuzzle.instance.getPuzzle(this.indexX, this.indexY);

			if(null != puzzle.form) {
				puzzle.sfxShield = null;
			}
		}

		this.ani = null;
		Object.DestroyImmediate(gameObject, true);
	}
}
