/*
 * Shows one-shot full-screen effects such as reward, ready-go, skill and round results, and runs
 * the callbacks set on them when they finish. GetInstance makes a shared parent object under the
 * scene's effect root. Initialize, called on that instance, tidies battle state for reward
 * effects, clones the prefab for the type through createSFX and plays its named state. Each
 * clone's Update pins its depth, waits for layer 0 to reach 90% and calls EndSFX. EndSFX fires
 * each callback that is set, using values from MethodParameter, then destroys the clone.
 */
using UnityEngine;

public class ManageSFXOnce: MonoBehaviour
{
	/// <summary>
	/// Shared parent of all clones; createSFX and Update read it, so GetInstance must have run
	/// before them.
	/// </summary>
	private static ManageSFXOnce m_instance = null;

	public enum SFXtype
	{
		sfx_reward_win = 0,
		sfx_reward_lose = 1,
		sfx_ready_go = 2,
		sfx_skill_start = 3,
		sfx_skill_select = 4,
		sfx_round_win = 5,
		sfx_round_lose = 6,
        sfx_size = 7,
	}
	
	public delegate void openGateMethod(short sector);
	/// <summary>
	/// Each event here fires at most once per object, from EndSFX, which sets it to null right
	/// after the call.
	/// </summary>
	public event openGateMethod sfxGateResultFunc;
	public delegate void rewardMethod(byte isClear, int score, int maxCombo, int sumDouble, int curHp, int maxHp, int killMonster, int playTime);

	public event rewardMethod sfxRewardResultFunc;
	public delegate void aIPvpRewardMethod(byte isWin);
	
	public event aIPvpRewardMethod sfxAIPvpRewardResultFunc;
	public delegate void towerRewardMethod(
			byte isClear, 
			int score, 
			int maxCombo, 
			int sumDouble, 
			int curHp, 
			int maxHp, 
			int killMonster, 
			short fixedPuzzleIndex,
			int currentFloor,
			short[] characterSlot,
			int[] characterExp,
			short[] characterMaxLevel,
			short[] characterSkillLevel,
			long  playTime
		);

	public event towerRewardMethod sfxTowerRewardResultFunc;

	public delegate void pvpRewardVictoryMethod(bool bShow, MakePopUpRewardRenewal.ePopUpType eType);

	public event pvpRewardVictoryMethod sfxPvpRewardResultVictoryFunc;

    public delegate void pvpRewardDefeatMethod(bool bShow, MakePopUpRewardRenewal.ePopUpType eType);

    public event pvpRewardDefeatMethod sfxPvpRewardResultDefeatFunc;

    public delegate void pvpRoundWinLose(string strSceneName);
    public event pvpRoundWinLose sfxPvpRoundWinLose;
	public SFXtype sfxType = SFXtype.sfx_reward_win;
	public bool isLoop = false;
	public bool isResult = false;
	public bool isInit = false;
	public string aniStateDefaultName = "del";
    /// <summary>
    /// Arguments for whichever callback is set, read by position and cast in EndSFX. A stored type
    /// must match its cast exactly, since unboxing to a different value type throws. For a skill
    /// start, createSFX reads index 0 of the instance it runs on as the gate key.
    /// </summary>
    public System.Object[] MethodParameter;

	protected Animator ani;
	
	private AnimatorStateInfo aniState;
	/// <summary>
	/// When set, EndSFX calls Unity's Invoke on it with m_methodToInvoke and zero delay, skipping
	/// the call if that method is already scheduled.
	/// </summary>
	public MonoBehaviour m_scriptWithMethodToInvoke;
	public string m_methodToInvoke;

	public static ManageSFXOnce GetInstance()
	{
		if (null == m_instance) {
            m_instance = new GameObject("SFXOnce").AddComponent<ManageSFXOnce>();
			m_instance.transform.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
			// UIStretch sizes the parent to 0.74 by 0.5 of its reference on both axes, and
			// runOnlyOnce false keeps it updating.
			UIStretch stretch = m_instance.gameObject.AddComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.relativeSize = new Vector2(0.74f, 0.5f);
			stretch.runOnlyOnce = false;
		}
		return m_instance;
	}
	
	// Use this for initialization
	void Start ()
	{

	}

    /// <summary>
    /// Keeps the go voice to one play per clone.
    /// </summary>
    bool isFirst = true;
	public ManageSFXOnce Initialize(SFXtype type) {
		// Reward effects mark the puzzle's crash as ended and remove the battle's blood and fever
		// effects before the clone is built.
		if (type == SFXtype.sfx_reward_win || type == SFXtype.sfx_reward_lose) {
			if(null != MakePuzzle.instance)
			{
				MakePuzzle.instance.isCrashEnd = true;
			}
		} 
		ManageSFXOnce sfxOnce = null; 
		if(null != ManageScript.instance) {
			if(type == SFXtype.sfx_reward_win || type == SFXtype.sfx_reward_lose) {
				ManageScript.instance.isSFXUse = false;
			}
		}
		if(null != MakeGame.instance) {
			if(type == SFXtype.sfx_reward_win || type == SFXtype.sfx_reward_lose) {
				if(null != MakeGame.instance.sfxBattle) {
					MakeGame.instance.sfxBattle.delSFXBlood();
				}
				if (null != MakeGame.instance.getSFXFever())
				{
					Destroy(MakeGame.instance.getSFXFever().gameObject);
					MakeGame.instance.setSFXFever(null);
				}
			}
		}
		// For sfx_size, sfxOnce stays null and the SetStart call below throws. When createSFX
		// returns null because no gate was found for a skill start, null is returned.
		switch(type) {
		case SFXtype.sfx_reward_win:
			sfxOnce = createSFX(ManageScene.m_Instance.m_PrefabSFX_RewardWin, type);
			sfxOnce.aniStateDefaultName = "ani_fx_win_line";
			break;
		case SFXtype.sfx_reward_lose:
			sfxOnce = createSFX(ManageScene.m_Instance.m_PrefabSFX_RewardLose, type);
			sfxOnce.aniStateDefaultName = "ani_lose_3";
			break;
		case SFXtype.sfx_ready_go:
			sfxOnce = createSFX(ManageScene.m_Instance.m_PrefabSFX_ReadyGo, type);
			sfxOnce.aniStateDefaultName = "ani_ready_go";
			break;
		case SFXtype.sfx_skill_start:
			sfxOnce = createSFX(ManageScene.m_Instance.m_PrefabSFX_skillStart, type);
			if (null == sfxOnce) {
				return null;
			}
			sfxOnce.aniStateDefaultName = "ani_pz_skill_start";
			break;
		case SFXtype.sfx_skill_select:
			sfxOnce = createSFX(ManageScene.m_Instance.m_PrefabSFX_skillSelect, type);
			sfxOnce.aniStateDefaultName = "ani_skill_item_select";
			break;
		case SFXtype.sfx_round_win:
			sfxOnce = createSFX(ManageScene.m_Instance.m_PrefabSFX_RoundWin, type);
			sfxOnce.aniStateDefaultName = "ani_round_win";
			break;
		case SFXtype.sfx_round_lose:
			sfxOnce = createSFX(ManageScene.m_Instance.m_PrefabSFX_RoundLose, type);
			sfxOnce.aniStateDefaultName = "ani_round_lose";
			break;
		}
		sfxOnce.SetStart();
		return sfxOnce;
	}
	
	/// <summary>
	/// Looks up the Animator again and plays aniStateDefaultName, so the state name that Initialize
	/// set for the type takes effect.
	/// </summary>
	public void SetStart() {
		ani = gameObject.GetComponentInChildren<Animator>();
        if (null != ani)
        {
            ani.Play(aniStateDefaultName);
        }
        else
        {
            MyDebug.Log("ManageSFXOnce() - animator is null");
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(null == ani) {
			return;
		}
		
		// Only clones from createSFX have isInit set; the shared parent stops at the null check
		// above because its ani is never assigned.
		if(false == isInit) {
			return;
		}

		// A local z above -40 is reset to -50, the depth that createSFX first gives the clone, and
		// the shared parent's z scale is capped at 1.
		if (-40 < transform.localPosition.z)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -50);
		}

		if (1 < m_instance.transform.localScale.z)
		{
			m_instance.transform.localScale = new Vector3(m_instance.transform.localScale.x, m_instance.transform.localScale.y, 1);
		}
		
		aniState= ani.GetCurrentAnimatorStateInfo(0);

        // The go voice plays once, on the first frame that layer 0 passes this point of the
        // ready-go clip.
        if (sfxType == SFXtype.sfx_ready_go &&
                0.511312258f <= aniState.normalizedTime && isFirst)
        {
            isFirst = false;
            ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___voice_go_01);
        }

		if(0.90f <= aniState.normalizedTime) {
			// After ready-go in a normal stage with saved single data, that data is loaded; if the
			// puzzle then reports clear, the game is won at once.
			if (sfxType == SFXtype.sfx_ready_go) {
				if (null != ManageScript.MyInformation && ManageScript.MyInformation.typeStage == eStageType.normal && true == ManageScript.MyInformation.isExistsSingleData()) {
					ManageScript.MyInformation.LoadSingleData();
					if (null != MakePuzzle.instance && true == MakePuzzle.instance.isClear() && null != MakeGame.instance) {
						MakeGame.instance.forceSingleWin();
					}
				}
			}
			EndSFX();
			return;
		}
	}

	public void EndSFX()
	{
		// Because the first call nulls ani before destroying the object, these guards make any
		// second call do nothing.
		if(null == ani) {
			return;
		}
		
		if(false == isInit) {
			return;
		}

		// Callbacks run in a fixed order: reward, tower reward, AI PvP, PvP victory, PvP defeat,
		// gate, round, then the scheduled method. Any of them that are set all read from
		// MethodParameter starting at index 0.
		if(null != sfxRewardResultFunc)
		{
            sfxRewardResultFunc((byte)MethodParameter[0], 
                                (int)MethodParameter[1], 
                                (int)MethodParameter[2], 
                                (int)MethodParameter[3], 
                                (int)MethodParameter[4], 
                                (int)MethodParameter[5], 
                                (int)MethodParameter[6], 
                                (int)MethodParameter[7]);

			sfxRewardResultFunc = null;
		}

		if(null != sfxTowerRewardResultFunc) 
		{
			sfxTowerRewardResultFunc((byte)MethodParameter[0], 
			                         (int)MethodParameter[1], 
			                         (int)MethodParameter[2], 
			                         (int)MethodParameter[3], 
			                         (int)MethodParameter[4], 
			                         (int)MethodParameter[5], 
			                         (int)MethodParameter[6], 
			                         (short)MethodParameter[7], 
			                         (int)MethodParameter[8], 
			                         (short[])MethodParameter[9], 
			                         (int[])MethodParameter[10], 
			                         (short[])MethodParameter[11], 
			                         (short[])MethodParameter[12],
			                         (long)MethodParameter[13]
			                        );
			
			sfxTowerRewardResultFunc = null;
		}
		if (sfxAIPvpRewardResultFunc != null)
		{
			sfxAIPvpRewardResultFunc((byte)MethodParameter[0]);
			
			sfxAIPvpRewardResultFunc = null;
		}

		if (null != sfxPvpRewardResultVictoryFunc)
		{
			// The PvP result callbacks take no stored parameters; the popup type is fixed for each
			// event.
			sfxPvpRewardResultVictoryFunc(true, MakePopUpRewardRenewal.ePopUpType.multi_win);
			sfxPvpRewardResultVictoryFunc = null;
		}
        if (null != sfxPvpRewardResultDefeatFunc)
        {
            sfxPvpRewardResultDefeatFunc(true, MakePopUpRewardRenewal.ePopUpType.multi_lose);
            sfxPvpRewardResultDefeatFunc = null;
        }
		if(null != sfxGateResultFunc) 
		{
            sfxGateResultFunc((short)MethodParameter[0]);
			sfxGateResultFunc = null;
		}
		if(null != sfxPvpRoundWinLose)
        {
            sfxPvpRoundWinLose((string)MethodParameter[0]);
			sfxPvpRoundWinLose = null;
		}
		if (null != m_scriptWithMethodToInvoke)
		{
			if (!m_scriptWithMethodToInvoke.IsInvoking (m_methodToInvoke)) {
				m_scriptWithMethodToInvoke.Invoke(m_methodToInvoke, 0);
			}
		}
		
		ani = null;
		DestroyImmediate(gameObject,true);
	}

	/// <summary>
	/// Clones the prefab under the shared parent at local z -50, sets the whole parent tree to the
	/// TransparentFX layer, and adds a trigger collider sized to MyScreen. For a skill start, it
	/// anchors the clone to the center of the monster gate keyed by this instance's
	/// MethodParameter[0]. If no gate matches, it returns null before adding the component.
	/// </summary>
	public ManageSFXOnce createSFX(Transform prefabSFX, SFXtype type) {
		Transform form;
		UIAnchor anchor = null;
		ManageSFXOnce sfxFever = null;
		form = (Transform)Instantiate(prefabSFX, Vector3.zero, Quaternion.identity);
		// For sfx_ready_go, the clone is named SFX Once sfx_ready_go.
		form.name = string.Format("SFX Once " + System.Convert.ToString(type));
		form.parent = m_instance.transform;
		form.localPosition = new Vector3(0f, 0f, -50f);
		// The layer change walks from the parent, so clones made earlier are set again on each
		// call.
		ManageScript.changeLayersRecursively(m_instance.transform,LayerMask.NameToLayer("TransparentFX"));
		BoxCollider collider = form.gameObject.AddComponent< BoxCollider >();
		collider.size = new Vector3(MyScreen.width, MyScreen.height, 1);
		collider.isTrigger = true;
		if (type == SFXtype.sfx_skill_start) {
			Transform monsterGate = null;
            if (!ManageScene.m_Instance.m_MakeStage.dicGate.TryGetValue((short)MethodParameter[0], out monsterGate))
            {
				return sfxFever;
			}
			anchor = form.gameObject.AddComponent< UIAnchor >();
			anchor.container = monsterGate.gameObject;
			anchor.side = UIAnchor.Side.Center;
			anchor.runOnlyOnce = false;
		}
		sfxFever = form.gameObject.AddComponent<ManageSFXOnce>();
		sfxFever.sfxType = type;
		sfxFever.ani = sfxFever.GetComponentInChildren<Animator>();
		// isInit is set here on the clone only, which lets its Update run the depth, sound and end
		// checks from the next frame.
		sfxFever.aniState = sfxFever.ani.GetCurrentAnimatorStateInfo (0);
		sfxFever.isInit = true;
		
		return sfxFever;
		
	}
}
