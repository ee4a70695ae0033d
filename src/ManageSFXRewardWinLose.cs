/*
 * Plays a win or lose result on a child Animator. init finds the Animator, plays the default state
 * and sets "del". setWin or setLose then clear "del" and raise their own bool.
 */
using UnityEngine;

public class ManageSFXRewardWinLose : MonoBehaviour {
	public bool isLoop = false;
	protected Animator ani;
	public string aniStateDefaultName = "del";

	// Use this for initialization
	public void init () {
		ani = gameObject.GetComponentInChildren<Animator>();
		if (null != ani)
			ani.Play(aniStateDefaultName);
		
		ani.SetBool("del", true);
	}

	void Update()
	{
		 if (null == ani)
            return;
		
        if (false == isLoop)
		{
		}
	}

	public void setWin()
	{
		ani.SetBool("del", false);
		ani.SetBool("win", true);
	}
	public void setLose()
	{
		ani.SetBool("del", false);
		ani.SetBool("lose", true);
	}
		
	public void EndSFX()
	{
		Object.DestroyObject(gameObject);
	}
}
