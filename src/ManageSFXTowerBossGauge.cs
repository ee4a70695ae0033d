/*
 * Shows and hides a boss gauge animation. Start plays the default state. enableBossGauge fetches
 * the Animator itself if it is still null, clears "del" and "end", sets "start" and jumps straight
 * to the start clip. disableBossGauge jumps to the end clip only when an Animator is present.
 */
using UnityEngine;

public class ManageSFXTowerBossGauge : MonoBehaviour
{
	public bool isLoop = false;
	protected Animator ani;
	public string aniStateDefaultName = "del";
	
	// Use this for initialization
	void Start()
	{
		ani = gameObject.GetComponentInChildren<Animator>();
		if (null != ani)
			ani.Play(aniStateDefaultName);
		else
			MyDebug.Log("ManageSFX() - animator is null");
	}

	// Update is called once per frame
	void Update()
	{
		if (null == ani)
			return;
		
        if (false == isLoop)
		{
		}
	}

	public void EndSFX()
	{
		Object.DestroyObject(gameObject);
	}
	
	public void enableBossGauge()	// 보스 게이지를 나타냅니다.
	{
		if (null == ani)
			ani = gameObject.GetComponentInChildren<Animator>();
		
		ani.SetBool("del", false);		
		ani.SetBool("end", false);
		ani.SetBool("start", true);
		ani.Play("ani_boss_icon_start");
	}

	public void disableBossGauge()	// 보스 게이지를 사라지게 합니다.
	{
		if (null == ani)
			return;
		
		ani.Play("ani_boss_icon_end");
	}
}
