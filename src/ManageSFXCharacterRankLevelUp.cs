/*
 * Plays a one-shot rank-up or level-up effect through a child Animator, then destroys its own
 * GameObject. SetStart must run first to find the Animator; until then Update returns at once. The
 * first Update after that clears del if it is set and raises the start flag picked by sfxType, and
 * isInit keeps this to one time.
 */
using UnityEngine;

public class ManageSFXCharacterRankLevelUp: MonoBehaviour
{
	public enum SFXtype
	{
		RankUp = 0,
		LevelUp
	}
	public SFXtype sfxType = SFXtype.RankUp;
	public bool isLoop = false;
	public bool isResult = false;
	public bool isInit = false;
	public string aniStateDefaultName = "del";
	
	protected Animator ani;
	private AnimatorStateInfo aniState;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void SetStart() {
		ani = gameObject.GetComponentInChildren<Animator>();
		if (null != ani) {
			ani.Play(aniStateDefaultName);
		}
		else {
			MyDebug.Log("ManageSFXCharacterRankLevelUp() - animator is null");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (null == ani) {
			return;
		}
		
		if (false == isInit) {
			isInit = true;
            if (ani.GetBool("del"))
            {
                ani.SetBool("del", false);
            }
			if (sfxType == SFXtype.RankUp)
			{
				ani.SetBool("rank_up_start", true);
			}
			else if (sfxType == SFXtype.LevelUp)
			{
				ani.SetBool("lv_up_start", true);	
			}
		}
		
		aniState= ani.GetCurrentAnimatorStateInfo(0);
		// Layer 0 reaching 90% of its normalized time ends the effect, whichever start flag was
		// raised.
		if (0.90f <= aniState.normalizedTime) {
			EndSFX();
			return;
		}
	}
	
	public void EndSFX() {
		ani = null;
		DestroyImmediate(gameObject,true);
	}
}
