/*
 * Drives an arrow effect on layer 1 of a child Animator through del, ani_pz_arrow_start and
 * ani_pz_arrow_end, using the start, end and del bools. SetStart and SetEnd raise their parameter
 * at once when the current state allows it; otherwise they leave a pending flag that Update acts
 * on. IsStart reports whether the start clip is showing, and IsEnd counts both the end clip and
 * del as ended. The class has no teardown: at 91% of the end clip, the effect returns to del.
 */
using UnityEngine;

public class ManageSFXMoveArrow : MonoBehaviour {
	protected Animator ani;	
	private bool isStart	= false;
	private bool isEnd		= false;
	
	// Use this for initialization
	void Start () 
	{		
	}
	
	public void Initialize() {
		ani = gameObject.GetComponentInChildren<Animator>();
		if (null != ani) {
			ani.Play ("del");
		}
		else {
			MyDebug.Log("ManageSFX() - animator is null");
		}
	}
	
	public void SetStart() {
		if (null == ani) {
			return;
		}
		// Every method here reads layer 1, so the state of layer 0 plays no part in these
		// decisions.
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(1);
		
		if (true == isStart) {
			return;
		}
		else if (stateInfo.IsName("del")) {
			ani.SetBool("start", true);
		}
		else {
			isStart = true;
		}
	}
	
	public bool IsStart() {
		if (null == ani) {
			return false;
		}
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(1);
		
		if(stateInfo.IsName("ani_pz_arrow_start") == true) {
			return true;
		}
		return false;
	}
	
	public void SetEnd() {
		if (null == ani) {
			return;
		}
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(1);
		
		if (true == isEnd) {
			return;
		}
		else if (stateInfo.IsName("ani_pz_arrow_start")) {
			ani.SetBool("end", true);
		}
		else {
			isEnd = true;
		}
	}
	
	public bool IsEnd() {
		if (null == ani) {
			return false;
		}
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(1);
		if (stateInfo.IsName("ani_pz_arrow_end") == true) {
			return true;
		}
		if (stateInfo.IsName("del") == true) {
			return true;
		}
		return false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (null == ani) {
			return;
		}
		AnimatorStateInfo stateInfo = ani.GetCurrentAnimatorStateInfo(1);
		
		if(stateInfo.IsName("del") == true) {
            if (true == ani.GetBool("del"))
            {
                ani.SetBool("del", false);
            }
			if (true == isStart) {
				isStart = false;
				ani.SetBool("start", true);
			}
			else if (true == isEnd && false == ani.GetBool("start")) {
				isEnd = false;
			}
		}
		else if(stateInfo.IsName("ani_pz_arrow_start") == true) {
            if (true == ani.GetBool("start"))
            {
                ani.SetBool("start", false);
            }
			if (true == isEnd) {
				isEnd = false;
				ani.SetBool("end", true);
			}
		}
		else if(stateInfo.IsName("ani_pz_arrow_end") == true) {
            if (true == ani.GetBool("end"))
            {
                ani.SetBool("end", false);
            }
			if( 0.91f <= stateInfo.normalizedTime ) {
				ani.SetBool("del", true);
			}
		}
	}
}
