/*
 * Drives a fever effect on two Animator layers through bool parameters, and destroys its own
 * GameObject once the end clip on layer 1 is nearly done. Init finds the Animator and parks both
 * layers at del. OnFever starts the effect only when both layers sit idle. OnFeverStop ends it
 * only while layer 0 is in ani_fever_fx and layer 1 is in ani_fever_fx_ing. Update chains the line
 * animation after the main clip and handles the teardown.
 */
using UnityEngine;

public class ManageSFXFever: MonoBehaviour
{
	public bool isLoop = false;
	public string aniStateDefaultName = "del";
	
	protected Animator ani;	
	
    public void Init()
	{
		ani = gameObject.GetComponentInChildren<Animator>();

        ani.SetBool("del", true);
        ani.SetBool("del_2", true);
        if (null != ani)
        {
            ani.Play(aniStateDefaultName);
        }
        else
        {
            MyDebug.Log("ManageSFXFever() - animator is null");
        }
	}
	// Update is called once per frame
	void Update ()
	{
		if (null == ani) {
			return;
		}
        AnimatorStateInfo _ani_state_1 = ani.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo _ani_state_2 = ani.GetCurrentAnimatorStateInfo(1);

        // With isLoop set, Update neither advances the chain nor destroys the object, so the
        // effect stays until EndSFX is called from outside.
        if (!isLoop)
        {
           // Once the main clip is 90% through, layer 1 leaves its idle state, the line part
           // starts and fever_start is cleared.
           if (_ani_state_1.IsName("ani_fever_fx") && 0.90f <= _ani_state_1.normalizedTime)
            {
                ani.SetBool("del_2", false);
                ani.SetBool("fever_line_start", true);
                ani.SetBool("fever_start", false);
            }

           if (_ani_state_2.IsName("ani_fever_fx_end") && 0.90f <= _ani_state_2.normalizedTime)
           {
               ani.SetBool("del_2", true);
               EndSFX();
                return;
           }

		}
	}

    public void OnFever()
    {
        AnimatorStateInfo _ani_state_1 = ani.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo _ani_state_2 = ani.GetCurrentAnimatorStateInfo(1);

        if (_ani_state_1.IsName("del") && _ani_state_2.IsName("del_2"))
        {
            ani.SetBool("fever_end", false);
            ani.SetBool("del", false);
            ani.SetBool("fever_start", true);
        }
    }

    public void OnFeverStop()
    {
        AnimatorStateInfo _ani_state_1 = ani.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo _ani_state_2 = ani.GetCurrentAnimatorStateInfo(1);

        if (_ani_state_1.IsName("ani_fever_fx") && _ani_state_2.IsName("ani_fever_fx_ing"))
        {
            ani.SetBool("fever_end", true);
            ani.SetBool("fever_start", false);
            ani.SetBool("fever_line_start", false);
         
            ani.SetBool("fever_end", true);

            ani.SetBool("del", true);
            ani.SetBool("del_2", true);
        }
    }
	public void EndSFX()
	{
        MyDebug.Log("dafasdf");
		ani = null;
		DestroyImmediate(gameObject,true);
	}
}
