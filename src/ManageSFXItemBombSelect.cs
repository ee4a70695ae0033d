/*
 * Runs a bomb item's selection marker as a state machine on layer 0 of a child Animator, with idle
 * del, start, ing, end and cancel states moved by bool parameters. Initialize finds the Animator.
 * SetStart, SetEnd, SetCancel and SetReset request changes, and each frame Update clears the
 * parameter for the state already entered and raises the next one. When a request arrives in a
 * state that cannot take it, isStart or isEnd holds it until Update reaches a state that can.
 * EndSFX clears the MakeGame reference before destroying the object.
 */
using UnityEngine;

public class ManageSFXItemBombSelect: MonoBehaviour
{
	public bool isLoop = false;
	public string aniStateDefaultName = "ani_pz_line_clear";
	
	protected Animator ani;
	private bool isEnd = false;
	private bool isStart = false;
    
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void Initialize() {
		ani = gameObject.GetComponentInChildren<Animator>();
		if (null != ani) {
			ani.Play(aniStateDefaultName);
		}
		else {
			MyDebug.Log("ManageSFXItemBombSelect() - animator is null");
		}
	}
	
	public void SetEnd() {
		if (null == ani) {
			return;
		}
		if( true == isEnd ) {
			return;
		}
		
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(0);
		
		// isEnd is set first and cleared only if the end can be raised now. Otherwise it stays
		// true, and Update raises bomb_select_end on reaching the ing state; a second call
		// meanwhile returns early.
		isEnd = true;
		if( stateInfo.IsName("ani_bomb_item_select_ing") == true) {
			if (true == ani.GetBool("bomb_select_ing"))
			{
				ani.SetBool("bomb_select_ing", false);
			}
			ani.SetBool("bomb_select_end", true);
			isEnd = false;
		}
	}
	
	public void SetCancel() {
		if (null == ani) {
			return;
		}
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(0);
		// Cancel always withdraws any pending or raised start. It then raises bomb_select_cancel
		// only from del, start or ing; from the end or cancel states, only the start is withdrawn.
		ani.SetBool("bomb_select_start", false);
		isStart = false;
		if(stateInfo.IsName("del") == true) {
            if (true == ani.GetBool("del"))
            {
                ani.SetBool("del", false);
            }
            ani.SetBool("bomb_select_cancel", true);
		}
		else if( stateInfo.IsName("ani_bomb_item_select_start") == true) {
			if (true == ani.GetBool("bomb_select_start"))
			{
				ani.SetBool("bomb_select_start", false);
			}
			ani.SetBool("bomb_select_cancel", true);
		}
		else if( stateInfo.IsName("ani_bomb_item_select_ing") == true) {
			if (true == ani.GetBool("bomb_select_ing"))
			{
				ani.SetBool("bomb_select_ing", false);
			}
			ani.SetBool("bomb_select_cancel", true);

		}
	}
	
	public void SetStart() {
		if (null == ani) {
			return;
		}
		if( true == isStart ) {
			return;
		}
		
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(0);
		ani.SetBool("bomb_select_cancel", false);
		isStart = true;
		// From del, the start is raised at once and the pending flag dropped. From any other
		// state, the marker is sent back to del and isStart stays set, so Update raises the start
		// on its first frame in del.
		if(stateInfo.IsName("del") == true) {
            if (true == ani.GetBool("del"))
            {
                ani.SetBool("del", false);
            }
			ani.SetBool("bomb_select_start", true);
            isStart = false;
		} else {
			SetReset();
		}
	}
	
	public void SetReset() {
		if (null == ani) {
			return;
		}
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(0);
		
		if(false == stateInfo.IsName("del")) {
			ani.SetBool("del", true);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (null == ani) {
			return;
		}
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(0);
		
		// With the default name ani_pz_line_clear, this ends the effect only if the Animator has a
		// state by that name. Otherwise the object stays through the whole select cycle.
		if (false == isLoop && stateInfo.IsName(aniStateDefaultName) == true && 0.90f <= stateInfo.normalizedTime) {
			EndSFX();
			return;
		}
		if(stateInfo.IsName("del") == true) {
            if (true == ani.GetBool("del"))
            {
                ani.SetBool("del", false);
            }
			if( true == isStart ) {
				ani.SetBool("bomb_select_start", true);
				isStart = false;
			}
		}
		else if(stateInfo.IsName("ani_bomb_item_select_start") == true) {
			if (true == ani.GetBool("bomb_select_start"))
			{
				ani.SetBool("bomb_select_start", false);
			}
			// At 90% of the start clip the ing state is requested; the end and cancel clips
			// likewise return to del at 90%.
			if( 0.9f <= stateInfo.normalizedTime ) {
				ani.SetBool("bomb_select_ing", true);
			}
		}
		else if(stateInfo.IsName("ani_bomb_item_select_ing") == true) {
			if (true == ani.GetBool("bomb_select_ing"))
			{
				ani.SetBool("bomb_select_ing", false);
			}
			if( true == isEnd ) {
				ani.SetBool("bomb_select_end", true);
				isEnd = false;
			}
		}
		else if(stateInfo.IsName("ani_bomb_item_select_end") == true) {
            if (true == ani.GetBool("bomb_select_end"))
            {
                ani.SetBool("bomb_select_end", false);
            }
			if( 0.9f <= stateInfo.normalizedTime ) {
				ani.SetBool("del", true);
			}
		}
		else if(stateInfo.IsName("ani_bomb_item_select_cancel") == true) {
            if (true == ani.GetBool("bomb_select_cancel"))
            {
                ani.SetBool("bomb_select_cancel", false);
            }
			if( 0.9f <= stateInfo.normalizedTime ) {
				ani.SetBool("del", true);
			}
		}
	}
	public void EndSFX()
	{
		if (null != MakeGame.instance) {
			MakeGame.instance.sfxItemBombSelect = null;
		}
		ani = null;
		DestroyImmediate(gameObject,true);
	}
}
