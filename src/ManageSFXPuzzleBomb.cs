/*
 * Drives one puzzle cell's bomb and vision effect through a two-layer Animator. Layer 0 carries
 * the skill-bomb, shield-bomb and vision clips, and layer 1 carries the bomb's running, end and
 * cancel clips. Initialize must run first: it stores the cell coordinates and fetches the
 * Animator, and while that is null every Set* method only reparents and Update does nothing. Each
 * Set* call sets its transition bool at once if the right layer is already in the state that
 * accepts it; otherwise it leaves a pending flag for Update to apply when that state is reached.
 * Update lowers trigger bools once their target states are entered and raises "del" near the end
 * of finishing clips. When isLoop is false and layer 0 has played "delete" to 90%, EndSFX unlinks
 * the cell and destroys the object.
 */
using UnityEngine;


public class ManageSFXPuzzleBomb : MonoBehaviour
{
	/// <summary>
	/// When false, Update destroys the effect after layer 0 has played "delete" to 90%; when true
	/// the object stays in "delete" and can be started again.
	/// </summary>
	public bool isLoop = false;

	//상태 애니멜이션 설정.
	protected Animator ani;

	/// <summary>
	/// These are assigned from Initialize's parameters, and EndSFX uses them to look up the puzzle
	/// cell.
	/// </summary>
	private int indexX = -1, indexY = -1;

	/// <summary>
	/// Only Initialize plays this name; the other methods and Update test the literal "delete", so
	/// changing this value alone leaves those checks unchanged.
	/// </summary>
	public string aniStateDefaultName = "delete";

	/** Start event-Bomb cancel */
	private bool isCancelBomb = false;

	/** End event-Bomb end. */
	private bool isEndBomb = false;

	/** Start event-Skill bomb */
	private bool isStartBomb = false;

	/** Start event-Shield bomb */
	private bool isStartBombPaint = false;

	/** Start event-Cancel vision */
	private bool isCancelVision = false;

	/** Start event-Vision */
	private bool isStartVision = false;

	void Start()
	{
	}

	/// <summary>
	/// The parameters shadow the fields and are stored through this. Playing the default state first makes
	/// the effect start from its end state, so Set* calls find it idle.
	/// </summary>
	public void Initialize(int indexX, int indexY)
	{
		this.indexX = indexX;
		this.indexY = indexY;
		//상태확인.
		ani = gameObject.GetComponentInChildren<Animator>();
		// With no Animator the object is kept but never animates, and only a direct call to EndSFX
		// removes it.
		if(null != ani) {
			//종료상태에서 시작.	
			ani.Play(this.aniStateDefaultName);
		}
		else {
			MyDebug.Log("ManageSFXPuzzleBomb() - animator is null");
		}
	}

	/** Bomb cancel animation start */
	public void SetCancelBomb()
	{
		// Cancel and end requests go under the general SFX parent on TransparentFX, and start
		// requests under the puzzle SFX parent on PuzzleFX; the move happens even when the
		// Animator is missing.
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("TransparentFX"));

		if(null == this.ani) {
			return;
		}

		// Index 1 reads the second Animator layer, where the bomb's running clip ani_pz_ing_2 is
		// tracked.
		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(1);

		// The flag is raised first and lowered only when the transition can be set now; otherwise
		// it stays for Update.
		this.isCancelBomb = true;
		if(current.IsName("ani_pz_ing_2") == true) {
			// bomb_start_2 is lowered so that crash_cancel is the transition left raised.
			if(this.ani.GetBool("bomb_start_2") == true) {
				this.ani.SetBool("bomb_start_2", false);
			}
			
			this.ani.SetBool("crash_cancel", true);
			this.isCancelBomb = false;
		}
	}

	/** Bomb cancel animation ended */
	public void SetEndBomb()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("TransparentFX"));

		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(1);

		// Same pattern as SetCancelBomb, but the queued request is bomb_end, which Update gives
		// priority over a queued cancel.
		this.isEndBomb = true;
		if(current.IsName("ani_pz_ing_2") == true) {
			if(this.ani.GetBool("bomb_start_2") == true) {
				this.ani.SetBool("bomb_start_2", false);
			}
			
			this.ani.SetBool("bomb_end", true);
			this.isEndBomb = false;
		}
	}

	/** Skill Bomb animation started */
	public void SetStartBomb()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_PuzzleSFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("PuzzleFX"));

		if(null == this.ani) {
			return;
		}

		// Start requests read layer 0, where the idle "delete" state is checked.
		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		this.isStartBomb = true;
		// Only idle accepts a start. From any other state SetReset raises "del", and isStartBomb
		// stays true, so Update raises the start bools on the frame layer 0 is back in "delete".
		if(current.IsName("delete") == true) {
			if(this.ani.GetBool("del") == true) {
				this.ani.SetBool("del", false);
			}
			
			//스킬-폭탄.
			this.ani.SetBool("bomb_start", true);
			// Update lowers both bools once layer 0 reaches ani_pz_bomb_2, and also lowers
			// bomb_start_2 once layer 1 reaches ani_pz_ing_2.
			this.ani.SetBool("bomb_start_2", true);
			this.isStartBomb = false;
		}
		else {
			this.SetReset();
		}
	}

	/** Shield Bomb animation started */
	public void SetStartBombPaint()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_PuzzleSFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("PuzzleFX"));

		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		this.isStartBombPaint = true;
		if(current.IsName("delete") == true) {
			if(this.ani.GetBool("del") == true) {
				this.ani.SetBool("del", false);
			}

			// Leads to pz_bomb_shield, where Update lowers bomb_shield and raises "del" at 90% to
			// return to idle.
			this.ani.SetBool("bomb_shield", true);
			this.isStartBombPaint = false;
		}
		else {
			this.SetReset();
		}
	}

	/** Cancel Vision animation started */
	public void SetCancelVision()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("TransparentFX"));

		if(null == this.ani) {
			return;
		}

		// Unlike the bomb cancel, the vision cancel reads layer 0.
		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		this.isCancelVision = true;
		if(current.IsName("ani_pz_ing_2") == true) {
			if(this.ani.GetBool("crash_ing") == true) {
				this.ani.SetBool("crash_ing", false);
			}

			this.ani.SetBool("crash_cancel", true);
			this.isCancelVision = false;
		}		
	}
	
	/** Vision animation ended */
	public void SetEndVision()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("TransparentFX"));

		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		// No pending flag is kept here, so a call made while layer 0 is elsewhere queues nothing.
		if(current.IsName("ani_pz_ing_2") == true) {
			if(this.ani.GetBool("crash_ing") == true) {
				this.ani.SetBool("crash_ing", false);
			}
			
			this.ani.SetBool("crash_end", true);
		}
	}

	/** Vision animation started */
	public void SetStartVision()
	{
		this.transform.parent = ManageScene.m_Instance.m_ParentObject_PuzzleSFX.transform;
		ManageScript.changeLayersRecursively(this.transform, LayerMask.NameToLayer("PuzzleFX"));

		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);

		this.isStartVision = true;
		if(current.IsName("delete") == true) {
			if(this.ani.GetBool("del") == true) {
				this.ani.SetBool("del", false);
			}
			
			// Update lowers bomb_hint in ani_pz_hint_1 and raises crash_ing there at 90%, chaining
			// the vision into its running clip.
			this.ani.SetBool("bomb_hint", true);
			this.isStartVision = false;
		}
		else {
			this.SetReset();
		}
	}

	/// <summary>
	/// Only raises "del" on layer 0 and leaves every pending flag in place, so a start queued
	/// before the reset still plays once "delete" is reached.
	/// </summary>
	public void SetReset()
	{
		if(null == this.ani) {
			return;
		}

		if(this.ani.GetCurrentAnimatorStateInfo(0).IsName("delete") == false) {
			this.ani.SetBool("del", true);
		}
	}

	void Update()
	{
		if(null == this.ani) {
			return;
		}

		AnimatorStateInfo current = this.ani.GetCurrentAnimatorStateInfo(0);
		// normalizedTime counts whole passes in its integer part, so 0.9 is 90% through the first
		// pass, and a later pass also passes the test.
		if(isLoop == false && current.IsName("delete") && current.normalizedTime >= 0.9f) {
			this.EndSFX();
			return;
		}

		//상태에 관계없이 처리.
		//---------------------------------------------------------------------------------------------------

		//종료상태이면 
		if(current.IsName("delete") == true) {
			// "del" is lowered on arrival so it is no longer raised when a later start moves layer
			// 0 out of idle.
			if(this.ani.GetBool("del") == true) {
				this.ani.SetBool("del", false);
			}

			//스킬-폭탄.
			if(this.isStartBomb == true) {
				this.ani.SetBool("bomb_start", true);
				this.ani.SetBool("bomb_start_2", true);
				this.isStartBomb = false;
			}
			else if(this.isStartBombPaint == true) {
				this.ani.SetBool("bomb_shield", true);
				this.isStartBombPaint = false;
			}
			else if(this.isStartVision == true) {
				this.ani.SetBool("bomb_hint", true);
				this.isStartVision = false;
			}
		}
		else if(current.IsName("ani_pz_bomb_2") == true) {
			if(this.ani.GetBool("bomb_start") == true) {
				this.ani.SetBool("bomb_start", false);
			}

			if(this.ani.GetBool("bomb_start_2") == true) {
				this.ani.SetBool("bomb_start_2", false);
			}
		}
		else if(current.IsName("pz_bomb_shield") == true) {
			if(this.ani.GetBool("bomb_shield") == true) {
				this.ani.SetBool("bomb_shield", false);
			}
			
			// "del" is raised on every frame from 90% until "delete" is entered, where it is
			// lowered.
			if(current.normalizedTime >= 0.9f) {
				this.ani.SetBool("del", true);
			}
		}
		else if(current.IsName("ani_pz_hint_1") == true) {
			if(this.ani.GetBool("bomb_hint") == true) {
				this.ani.SetBool("bomb_hint", false);
			}

			if(current.normalizedTime >= 0.9f) {
				this.ani.SetBool("crash_ing", true);
			}
		}
		else if(current.IsName("ani_pz_ing_2") == true) {
			if(this.ani.GetBool("crash_ing") == true) {
				this.ani.SetBool("crash_ing", false);
			}

			// Applies a cancel queued by SetCancelVision before the vision reached its running
			// clip.
			if(this.isCancelVision == true) {
				this.ani.SetBool("crash_cancel", true);
				this.isCancelVision = false;
			}
		}
		else if(current.IsName("ani_pz_end_1") == true) {
			if(this.ani.GetBool("crash_end") == true) {
				this.ani.SetBool("crash_end", false);
			}

			if(current.normalizedTime >= 0.9f) {
				this.ani.SetBool("del", true);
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



		// Layer 1 is handled in the same frame after layer 0. Animator parameters are shared by
		// both layers, so crash_cancel and "del" can be raised or lowered by either block.
		AnimatorStateInfo current_2 =  this.ani.GetCurrentAnimatorStateInfo(1);
		//1번 레이어 상태에 관계없이 처리.
		//---------------------------------------------------------------------------------------------------
		//종료상태이면 
		if(current_2.IsName("delete") == true) {
			if(this.ani.GetBool("del_2") == true) {
				this.ani.SetBool("del_2", false);
			}
		}
		//폭탄-시작 상태이면.
		else if(current_2.IsName("ani_pz_ing_2") == true) {
			if(this.ani.GetBool("bomb_start_2") == true) {
				this.ani.SetBool("bomb_start_2", false);
			}

			// bomb_end wins over crash_cancel when both are queued, and each flag is lowered once
			// its bool is raised.
			if(this.isEndBomb == true) {
				this.ani.SetBool("bomb_end", true);
				this.isEndBomb = false;
			}
			else if(this.isCancelBomb == true) {
				this.ani.SetBool("crash_cancel", true);
				this.isCancelBomb = false;
			}
		}
		else if(current_2.IsName("ani_pz_end_1") == true) {
			if(this.ani.GetBool("bomb_end") == true) {
				this.ani.SetBool("bomb_end", false);
			}
			
			// Layer 1's finish also raises "del" for layer 0, which is what lets a non-looping
			// effect reach EndSFX.
			if(current_2.normalizedTime >= 0.9f) {
				//애니메이션이 모두 끝났으면 각각의 정해진 종료상태로 수정.
				this.ani.SetBool("del_2", true);
				this.ani.SetBool("del", true);
			}
		}
		else if(current_2.IsName("ani_pz_cancel") == true) {
			if(this.ani.GetBool("crash_cancel") == true) {
				this.ani.SetBool("crash_cancel", false);
			}

			// Same finish as the end clip: both layers are sent back to their idle states.
			if(current_2.normalizedTime >= 0.9f) {
				this.ani.SetBool("del_2", true);
				this.ani.SetBool("del", true);
			}
		}
	}

	/** event end animation. */
	public void EndSFX()
	{
		// Unlinks the cell's sfxBomb when the cell has a form, using the coordinates stored by
		// Initialize (-1, -1 if it never ran).
		if(null != MakePuzzle.instance) {
			MakePuzzle.stPuzzle puzzle = MakePuzzle.instance.getPuzzle(this.indexX, this.indexY);

			if(null != puzzle.form) {
				puzzle.sfxBomb = null;
			}
		}

		// Nulling ani first makes any later Update or Set* call on this instance stop at its null
		// check.
		this.ani = null;
		// The object is removed at once, not at the end of the frame.
		Object.DestroyImmediate(gameObject, true);
	}
}
