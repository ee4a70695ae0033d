/*
 * Runs a cell's crash effect on layer 0 of its Animator: from idle "delete" into the start clip
 * ani_pz_start_2, on to the running clip ani_pz_ing_2, then out through an end, cancel or broken
 * clip that returns to "delete". Initialize must run first to store the cell coordinates and fetch
 * the Animator. Each Set* method sets its transition bool at once when the current state accepts
 * it, or leaves a pending flag for Update. With isOnce set, flagPlayOnce lets crash_start fire
 * once until SetReset re-arms it. Update lowers bools as their states are entered, applies pending
 * flags, moves a settled start clip onto the puzzle layer and, when isLoop is false, calls EndSFX
 * from idle.
 */
using UnityEngine;


public class ManageSFXPuzzleCrash : MonoBehaviour
{
	//반복애니멜이션 여부.
	public bool isLoop = false;

	//상태 애니멜이션 설정.
	protected Animator ani;

	/// <summary>
	/// Raised by SetForceIng; Update raises crash_end from the running clip while it is true but
	/// does not lower it, and SetCancel drops its request while it is true.
	/// </summary>
	private bool isEnd = false;
	/// <summary>
	/// Pending request from SetIng, applied by Update while in ani_pz_start_2.
	/// </summary>
	private bool isIng = false;
	private bool isCancel = false;
	/// <summary>
	/// Pending start; SetStart also returns early while it is true, so repeated calls do not stack.
	/// </summary>
	private bool isStart = false;

	private int indexX = -1, indexY = -1;

	public string aniStateDefaultName = "delete";

	/** Will the event allow it to occur once and for all? */
	public bool isOnce = true;

	/** Is it time to play events at least once? */
	private bool flagPlayOnce = true;

	//초기화.
	void Start()
	{
	}
	/// <summary>
	/// Plays aniStateDefaultName so the effect begins idle; until this runs, ani is null and Set*
	/// calls only reparent.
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
			MyDebug.Log("ManageSFXPuzzleCrash() - animator is null");
		}
	}

	//실패상태.
	public void SetFail()
	{
		// Fail uses the puzzle SFX parent and PuzzleFX layer, and keeps no pending flag.
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_PuzzleSFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("PuzzleFX"));

		if(null == this.ani) {
			return;
		}

		//1:종료상태.
		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);
		// fail is raised from the start, running or idle clip; from the cancel, end or broken clip
		// the call changes no bool. Update lowers fail in ani_pz_broken_fx and raises "del" there
		// at 90%.
		if(current.IsName("ani_pz_start_2") == true) {
			if(this.ani.GetBool("crash_start") == true) {
				this.ani.SetBool("crash_start", false);
			}

			this.ani.SetBool("fail", true);
		}
		else if(current.IsName("ani_pz_ing_2") == true) {
			if(this.ani.GetBool("crash_ing") == true) {
				this.ani.SetBool("crash_ing", false);
			}

			this.ani.SetBool("fail", true);
		}
		else if(current.IsName("delete") == true) {
			if(this.ani.GetBool("del") == true) {
				this.ani.SetBool("del", false);
			}
			
			this.ani.SetBool("fail", true);
		}
	}

	/** event end animation started. */
	public void SetForceIng()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("TransparentFX"));

		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		// crash_end is raised now only from the running clip; otherwise isEnd stays true for
		// Update.
		this.isEnd = true;
		if(current.IsName("ani_pz_ing_2") == true) {
			if(this.ani.GetBool("crash_ing") == true) {
				this.ani.SetBool("crash_ing", false);
			}
			
			this.ani.SetBool("crash_end", true);
			this.isEnd = false;
		}
	}

	//예고상태.
	public void SetIng()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_PuzzleSFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("PuzzleFX"));

		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		// The running clip is entered only from the start clip; otherwise the request waits in
		// isIng.
		this.isIng = true;
		if(current.IsName("ani_pz_start_2") == true) {
			if(this.ani.GetBool("crash_start") == true) {
				this.ani.SetBool("crash_start", false);
			}
			
			this.ani.SetBool("crash_ing", true);
			this.isIng = false;
		}
	}
	
	/** Cancel animation started. */
	public void SetCancel()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(this.transform,LayerMask.NameToLayer("TransparentFX"));

		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		this.isCancel = true;
		// Once an end is requested, the cancel is dropped and the end takes its place.
		if(this.isEnd == true) {
			this.isCancel = false;
		}
		else if(current.IsName("ani_pz_start_2") == true) {
			if(this.ani.GetBool("crash_start") == true) {
				this.ani.SetBool("crash_start", false);
			}

			this.ani.SetBool("crash_cancel", true);
			this.isCancel = false;
		}
		else if(current.IsName("ani_pz_ing_2") == true) {
			if(this.ani.GetBool("crash_ing") == true) {
				this.ani.SetBool("crash_ing", false);
			}

			this.ani.SetBool("crash_cancel", true);
			this.isCancel = false;
		}
	}

	/** Start animation started. */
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

		this.isStart = true;
		// With isOnce and flagPlayOnce already false, no crash_start is raised and isStart is
		// still lowered, so the request is used up without playing.
		if(current.IsName("delete") == true) {
			if(this.ani.GetBool("del") == true) {
				this.ani.SetBool("del", false);
			}

			//만약 1회만 사용해야 하는 이벤트라면.
			if(this.isOnce) {
				//아직 플레이하지 않았을때.
				if(this.flagPlayOnce) {
					this.flagPlayOnce = false;
					this.ani.SetBool("crash_start", true);
				}
			}
			else {
				this.ani.SetBool("crash_start", true);
			}
			
			this.isStart = false;
		}
		else {
			// From any other state, SetReset sends the effect to idle and re-arms flagPlayOnce,
			// and isStart stays true, so Update raises crash_start on the way back into "delete".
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
			//자동으로 종료상태로 이동.
			this.ani.SetBool("del", true);
		}

		// Only the pending cancel is dropped; pending isIng and isEnd requests are kept.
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
		// 0.9 is 90% of the first pass, as normalizedTime counts whole passes in its integer part.
		if(isLoop == false && current.IsName("delete") && current.normalizedTime >= 0.9f) {
			this.EndSFX();
			return;
		}

		//상태에 관계없이 처리.
		//---------------------------------------------------------------------------------------------------

		//종료상태이면 
		if(current.IsName("delete") == true) {
			// "del" is lowered on arrival so it is no longer raised when the next start leaves
			// idle.
			if(this.ani.GetBool("del") == true) {
				this.ani.SetBool("del", false);
			}

			//대기하고 있다면.
			if(this.isStart) {
				//1회만 플레이인경우.
				if(this.isOnce) {
					//1번만 실행.
					if(this.flagPlayOnce) {
						this.flagPlayOnce = false;
						this.ani.SetBool("crash_start", true);
					}
				}
				else {
					this.ani.SetBool("crash_start", true);
				}

				// The pending start is lowered even when isOnce blocked crash_start.
				this.isStart = false;
			}
		}
		else if(current.IsName("ani_pz_start_2") == true) {
			if(this.ani.GetBool("crash_start") == true) {
				this.ani.SetBool("crash_start", false);
			}

			//예약상태 시작.
			if(this.isIng) {
				this.ani.SetBool("crash_ing", true);
				this.isIng = false;
			}
			//취소상태.
			// isCancel is never cleared here, so crash_cancel is set again every frame while in
			// this state.
			else if(this.isCancel) {
				this.ani.SetBool("crash_cancel", true);
			}
			else {
				//그건에 모든 처리가 끝났으며 애니메이션이 일정 이상 출력됬고 기타 조건이 충족될때 위치변경.
				if(current.normalizedTime >= 0.9f && this.gameObject.layer != LayerMask.NameToLayer("PuzzleFX") && this.ani.GetBool("crash_ing") == false && this.ani.GetBool("crash_cancel") == false) {
					// After the move the object's layer equals PuzzleFX, so this runs once; it
					// also waits until neither crash_ing nor crash_cancel is raised.
					this.transform.parent = ManageScene.m_Instance.m_ParentObject_PuzzleSFX.transform;
					ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("PuzzleFX"));
				}
			}
		}
		else if(current.IsName("ani_pz_cancel") == true) {
			if(this.ani.GetBool("crash_cancel") == true) {
				this.ani.SetBool("crash_cancel", false);
			}

			if(current.normalizedTime >= 0.9f) {
				this.ani.SetBool("del", true);
			}
		}
		else if(current.IsName("ani_pz_ing_2") == true) {
			if(this.ani.GetBool("crash_ing") == true) {
				this.ani.SetBool("crash_ing", false);
			}
		
			//종료.
			if(this.isEnd == true) {
				// A pending end is checked before a pending cancel.
				this.ani.SetBool("crash_end", true);
			}
			else if(this.isCancel == true) {
				this.ani.SetBool("crash_cancel", true);
			}
		}
		else if(current.IsName("ani_pz_end_1") == true) {
			if(this.ani.GetBool("crash_end") == true) {
				this.ani.SetBool("crash_end", false);
			}

			// Each finishing clip raises "del" at 90% to return to idle, which in turn leads to
			// EndSFX when isLoop is false.
			if(current.normalizedTime >= 0.9f) {
				this.ani.SetBool("del", true);
			}
		}
		else if(current.IsName("ani_pz_broken_fx") == true) {
			if(this.ani.GetBool("fail") == true) {
				this.ani.SetBool("fail", false);
			}

			if(current.normalizedTime >= 0.9f) {
				this.ani.SetBool("del", true);
			}
		}
	}

	/** event end animation. */
	public void EndSFX()
	{
		// Unlinks the cell's sfxCrash when the cell has a form, using the coordinates from
		// Initialize.
		if(null != MakePuzzle.instance) {
			MakePuzzle.stPuzzle puzzle = MakePuzzle.instance.getPuzzle(this.indexX, this.indexY);

			if(null != puzzle.form) {
				puzzle.sfxCrash = null;
			}
		}

		this.ani = null;
		Object.DestroyImmediate(gameObject, true);
	}
}
