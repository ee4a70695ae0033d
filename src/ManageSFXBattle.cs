/*
 * Drives the battle screen's animated effects. It spawns hit and blood effect instances. For the
 * monster, both characters, the door and the background, it toggles Animator bools on forms held
 * in static slots that every instance shares. A controller instance registers forms with
 * setSFX(Transform, type), which attaches a fresh ManageSFXBattle to each, and later drives them
 * through attackMove, die, rezen, finish, hide or backGroundOut. Each attached instance watches
 * its own animator in Update: hit effects destroy themselves near the end of their clip. Other
 * kinds, once past 90%, fire the pending HP callback with the merged damage, show a popup for
 * negative damage, and in multi stages start the round or match result.
 */
using UnityEngine;
using System;

/// <summary>
/// One class plays two roles: a controller that drives the shared slots, and the per-effect
/// component that setSFX(Transform, type) or createSFX attaches, whose sfxType they set.
/// </summary>
public class ManageSFXBattle : MonoBehaviour
{
    /// <summary>
    /// The four hit kinds make Update destroy the effect near the end of its clip; every other kind
    /// takes the callback and result path there. sfx_size follows the ten real kinds.
    /// </summary>
    public enum SFXtype
    {
        sfx_blood,          // blood
        sfx_hit,            // enemy hit
        sfx_own_hit,        // own hit
        sfx_multi_hit,      // multi hit 3
        sfx_own_multi_hit,  // own multi hit 3
        sfx_monster_action, // monster attack or dead
        sfx_other_action,   // other character attack or dead
        sfx_own_action,     // own character attack or dead
        sfx_door_action,    // game lock attack or dead
        sfx_background_out, // background

        sfx_size,
    }

    /// <summary>
    /// Assigned only on components created by setSFX(Transform, type) or createSFX. On any other
    /// instance it keeps the C# default sfx_blood (value 0), so the blood methods pass their type
    /// check there, and resetParam on it reaches only its background branch.
    /// </summary>
    private SFXtype sfxType;
    public bool isLoop;         // 반복되는 프리팹인가?
    public bool isResult;       // 승패결과 사운드인가?

    /// <summary>
    /// Update does nothing while this is false.
    /// </summary>
    public bool isInit = false;
    public bool isAniParameter = false;         // 중복중인지

    /// <summary>
    /// Static, so shared by every instance; each slot holds the last form registered for its type,
    /// and that form carries its own ManageSFXBattle with ani set.
    /// </summary>
    static Transform backgroundform;            // UI_BackGround
    static Transform monsterform;               // cha_boss_action
    static Transform otherCharacterform;        // cha_other_action
    static Transform ownCharacterform;          // cha_own_action
    static Transform doorform;                  // cha_door_action

    /// <summary>
    /// Set by setSFX(sfx_blood) to the effect createSFX returned, cleared by delSFXBlood.
    /// </summary>
    static Transform bloodform = null;          // blood

    /// <summary>
    /// Slot 0 holds the damage waiting for UpdateOhterHpFunc as a boxed int; Update and attackMove
    /// unbox it with an (int) cast, so it must be an int.
    /// </summary>
    public object[] MethodParameter;            // callback parameters
    /// <summary>
    /// At most one callback is kept: attackMove and finish clear it before adding theirs, and
    /// Update invokes it once and then sets it to null.
    /// </summary>
    public event updateOtherHPCallBack UpdateOhterHpFunc;
    protected Animator ani;                     // Main Animator Controller
    private AnimatorStateInfo aniState;         // state

    /// <summary>
    /// State name SetStart plays; the setSFX overloads reset it to "del" and only the hit kinds
    /// change it.
    /// </summary>
    public string aniStateDefaultName = "del";
    /// <summary>
    /// Static reference to the ignore panel that finish creates.
    /// </summary>
    public static GameObject objIgnore = null;
    /// <summary>
    /// Filled by Start as a 3x3 grid of anchor offsets; createSFX reads it, so every entry is (0,
    /// 0) until Start has run on the instance that creates the hits.
    /// </summary>
    private Vector2 [] hit_anchor = new Vector2[9];

    // Use this for initialization
    void Start()
    {
        // Aniamtion Select
        float X = 0.27f;
        // The grid center is (X, -Y) = (0.27, -0.135) and D = 0.045 is the step between cells.
        float Y = 0.135f;
        float D = 0.045f;

        // Index 0 is the center, and 1 to 8 go clockwise around it starting at +y; for example,
        // index 2 is (0.315, -0.09) and index 6 is (0.225, -0.18).
        hit_anchor[0] = new Vector2(X, -Y);
        hit_anchor[1] = new Vector2(X, -Y + D);
        hit_anchor[2] = new Vector2(X + D, -Y + D);
        hit_anchor[3] = new Vector2(X + D, -Y);
        hit_anchor[4] = new Vector2(X + D, -Y - D);
        hit_anchor[5] = new Vector2(X, -Y - D);
        hit_anchor[6] = new Vector2(X - D, -Y - D);
        hit_anchor[7] = new Vector2(X - D, -Y);
        hit_anchor[8] = new Vector2(X - D, -Y + D);
    }

    /// <summary>
    /// Afterwards blood(), bloodIng() and stopBloodIng() return at once; a second call finds the
    /// slot null and does nothing.
    /// </summary>
    public void delSFXBlood()
    {
        if (null != bloodform)
        {
            Destroy(bloodform.gameObject);
            bloodform = null;
        }
    }

    /// <summary>
    /// Spawns the blood or hit effect for sfxType; any other kind spawns nothing but still marks
    /// this instance initialized and runs SetStart.
    /// </summary>
    public void setSFX(SFXtype sfxType)
    {
        aniStateDefaultName = "del";

        switch (sfxType)
        {
            case SFXtype.sfx_blood:
                // createSFX returns its last instance, which for blood is its only one.
                bloodform = createSFX(ManageScene.m_Instance.m_PrefabSFX_Blood, sfxType);
                break;

            case SFXtype.sfx_hit:
            case SFXtype.sfx_own_hit:
            case SFXtype.sfx_multi_hit:
            case SFXtype.sfx_own_multi_hit:
                // The returned form is not kept; each spawned hit carries its own component that
                // destroys it from Update.
                createSFX(ManageScene.m_Instance.m_PrefabSFX_Hit, sfxType);
                // This is set on the calling instance, so the SetStart call below plays it on the
                // animator under this instance's own game object, not on the spawned hits.
                aniStateDefaultName = "ani_fx_hit_03_2";
                break;
        }

        isInit = true;
        SetStart();
    }

    /// <summary>
    /// Setsfxes the specified sfxType.
    /// </summary>
    /// <param name="form">Form.</param>
    /// <param name="type">Type.</param>
    public void setSFX(Transform form, SFXtype type)
    {

        // A null form is only logged: nothing is attached or registered and SetStart does not run.
        if (null == form)
        {
            MyDebug.Log("form is null" + type);
            return;
        }

        ManageSFXBattle scrSFX = null;
        aniStateDefaultName = "del";

        // Each call adds another component, so registering the same form twice leaves two
        // ManageSFXBattle components on it.
        scrSFX = form.gameObject.AddComponent<ManageSFXBattle>();
        scrSFX.sfxType = type;
      
        // The animator comes from the form or its children; the next line reads its state, so the
        // form needs one.
        scrSFX.ani = form.gameObject.GetComponentInChildren<Animator>();
        scrSFX.aniState = scrSFX.ani.GetCurrentAnimatorStateInfo(0);
        scrSFX.isInit = true;

        // Only the four action kinds and the background are stored. A blood or hit type attaches
        // the component but registers nothing, and a later form of a stored type replaces the
        // earlier one in its slot.
        if (type == SFXtype.sfx_monster_action)
            monsterform = form;

        else if (type == SFXtype.sfx_other_action)
            otherCharacterform = form;

        else if (type == SFXtype.sfx_own_action)
            ownCharacterform = form;

        else if (type == SFXtype.sfx_background_out)
            backgroundform = form;

        else if (type == SFXtype.sfx_door_action)
            doorform = form;

        // SetStart runs on this calling instance, not on the component just attached to form.
        SetStart();
    }

    public void SetStart()
    {
        // The animator is looked up again on each call, so ani follows whichever child animator
        // exists at that moment.
        ani = gameObject.GetComponentInChildren<Animator>();

        if (null != ani)
        {
            // Play jumps straight to the named state on the default layer.
            ani.Play(aniStateDefaultName);
        }
        else
        {
            MyDebug.Log("ManageSFXBattle() - animator is null");
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // These guards keep uninitialized instances, and those whose animator EndSFX cleared, away
        // from the logic below.
        if (null == ani)
            return;

        if (isInit == false)
            return;

        // Only layer 0 is examined for every check below.
        aniState = ani.GetCurrentAnimatorStateInfo(0);

        // 몬스터, 자신, 상대방 액션 중일때, 입력 block
        if (aniState.IsName("ani_fx_skill_mon") ||
            aniState.IsName("ani_fx_skill_cha") ||
            aniState.IsName("ani_other_cha_finish"))
        {
            // These three states are the ones finish plays, so the touch blocker is switched on
            // during those clips, outside tower stages; the call repeats on every frame the state
            // lasts.
            if (ManageScript.MyInformation.typeStage != eStageType.tower && null != MakeGame.TouchObject)
                MakeGame.TouchObject.SetActive(true);
        }

        // At 90% of the blood clip the flags flip to del. A blood instance is not a hit kind, so
        // it also falls through to the callback branch below.
        if (aniState.IsName("ani_blood_fx") && aniState.normalizedTime >= 0.9f)
        {
            ani.SetBool("blood", false);
            ani.SetBool("blood_ing", false);
            ani.SetBool("del", true);
        }

        // Hit kinds end by destroying themselves; every other kind goes to the callback and result
        // path.
        if (sfxType == SFXtype.sfx_hit || sfxType == SFXtype.sfx_multi_hit || sfxType == SFXtype.sfx_own_hit || sfxType == SFXtype.sfx_own_multi_hit)
        {
            // normalizedTime counts completed loops in its integer part, so 0.9 means 90% through
            // the first play of the clip.
            if (aniState.normalizedTime >= 0.9f)
            {
                EndSFX();
            }
        }
        else
        {
            // This branch runs on every frame past 90%, not once. The callback fires only on the
            // first such frame because it is nulled afterwards, while resetParam below repeats
            // each frame.
            if (aniState.normalizedTime >= 0.9f)
            {

                if (null != UpdateOhterHpFunc)
                {
                    // Only negative values get a popup: a stored -120 shows "-120", while 0 or a
                    // positive value goes straight to the callback.
                    if (0 > (int)MethodParameter[0])
                    {
                        GameObject TempDamage_UI = null;
                        // An own attack uses Prefab_Damage_Other at x 191; every other kind uses
                        // Prefab_Damage_My at x -179, both at y 434 under the scene's parent
                        // object.
                        if (sfxType == SFXtype.sfx_own_action)
                        {
                            TempDamage_UI = NGUITools.AddChild(ManageScene.m_Instance.m_ParentObject, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_Damage_Other") as GameObject);
                            TempDamage_UI.transform.localPosition = new Vector3(191 , 434 , 0);
                        }   
                        else
                        {
                            TempDamage_UI = NGUITools.AddChild(ManageScene.m_Instance.m_ParentObject, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_Damage_My") as GameObject);
                            TempDamage_UI.transform.localPosition = new Vector3(-179, 434, 0);
                        }

                        UILabel TempLabel_UI = TempDamage_UI.GetComponentInChildren<UILabel>();
                        if (null != TempLabel_UI)
                        {
                            TempLabel_UI.text = string.Format("{0}", (int)MethodParameter[0]);
                        }

                        // The sequence component is added at runtime and DamageAni is started on
                        // it.
                        AnimationSequence anim = TempDamage_UI.AddComponent<AnimationSequence>();
                        anim.PlaySequence("DamageAni");
                    }

                    // The callback receives the merged damage, then it and the stored value are
                    // cleared so later frames past 90% do not apply it again.
                    UpdateOhterHpFunc((int)MethodParameter[0]);
                    UpdateOhterHpFunc = null;
                    MethodParameter[0] = 0;

                    // 대전보상
                    if (ManageScript.MyInformation.typeStage == eStageType.multi)
                    {
                        // A forced win skips the result count and goes straight to the win reward
                        // sequence.
                        if (ManageScript.MyInformation.isForceWin)
                        {
                            ManageSFXOnce ManageSFX = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_win);

                            // PopUpRewardRenewalAction runs when the reward sequence raises its
                            // victory event.
                            ManageSFX.sfxPvpRewardResultVictoryFunc += new ManageSFXOnce.pvpRewardVictoryMethod(ManageScript.instance.PopUpRewardRenewalAction);


                            ManageScript.MyInformation.resetStage(false); // 결과 상대방 캐릭터 연출 이후 리셋
                        }
                        else
                        {
                            // Counts wins and defeats over the first pvpPlayCount results, and two
                            // of either ends the match. A 2-1 record picks a reward sequence,
                            // while 1-1 or 1-0 falls to RoundWinLose. That call gets the last
                            // result byte converted to bool, any nonzero value being true, and
                            // needs pvpPlayCount of at least 1.
                            byte winCnt = 0;
                            byte defeatCnt = 0;
                            for (int i = 0; i < ManageScript.MyInformation.pvpPlayCount; ++i)
                            {
                                if (ManageScript.MyInformation.pvpResult[i] == (byte)eBattleResultType.defeat)
                                    defeatCnt++;

                                if (ManageScript.MyInformation.pvpResult[i] == (byte)eBattleResultType.win)
                                    winCnt++;
                            }

                            // Wins are tested first, so if both counts reached two the win reward
                            // is chosen.
                            if (winCnt >= 2)
                            {
                                ManageSFXOnce ManageSFX = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_win);

                                ManageSFX.sfxPvpRewardResultVictoryFunc += new ManageSFXOnce.pvpRewardVictoryMethod(ManageScript.instance.PopUpRewardRenewalAction);


                                ManageScript.MyInformation.resetStage(false); // 결과 상대방 캐릭터 연출 이후 리셋
                            }
                            else if (defeatCnt >= 2)
                            {
                                // Same flow as the win path, with the lose sequence and the defeat
                                // event.
                                ManageSFXOnce ManageSFX = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_lose);

                                ManageSFX.sfxPvpRewardResultDefeatFunc += new ManageSFXOnce.pvpRewardDefeatMethod(ManageScript.instance.PopUpRewardRenewalAction);

                                ManageScript.MyInformation.resetStage(false); // 결과 상대방 캐릭터 연출 이후 리셋
                            }
                            // 결과연출
                            else
                                ManageScene.m_Instance.m_MakeGame.RoundWinLose(Convert.ToBoolean(ManageScript.MyInformation.pvpResult[ManageScript.MyInformation.pvpPlayCount-1]));
                        }
                    }
                }
                // Clears the flags for this instance's own sfxType, whether or not a callback was
                // pending.
                resetParam(sfxType);
            }
        }
    }

    /// <summary>
    /// Sfxes the anim.
    /// </summary>
    public void blood()
    {
        // Logs the current animator before any guard runs.
        MyDebug.Log(string.Empty + ani);
        // no ani
        if (null == bloodform || SFXtype.sfx_blood != sfxType)
            return;

        // Runs only when the blood effect exists and this instance's sfxType is sfx_blood, which
        // includes instances whose sfxType was never set. ani is rebound to the blood effect's
        // animator, so this instance then drives the blood effect instead of its own child
        // animator.
        ani = bloodform.gameObject.GetComponentInChildren<Animator>();
        aniState = ani.GetCurrentAnimatorStateInfo(0);

        // first condition
        if (ani.GetBool("del") == false)
            ani.SetBool("del", true);

        MyDebug.Log("blood()");

        // All the SetBool calls in this method happen within one frame, so the animator's next
        // evaluation sees only the final values.
        if (aniState.IsName("ani_blood_fx"))
        {
            ani.SetBool("del", true);
            ani.SetBool("blood_ing", false);
            ani.SetBool("blood", false);
        }

        // Net result of the call: del false, blood_ing false, blood true, whatever the lines above
        // set.
        ani.SetBool("del", false);
        ani.SetBool("blood_ing", false);
        ani.SetBool("blood", true);
    }

    /// <summary>
    /// Same guards and animator rebinding as blood(); the net result is del false, blood false,
    /// blood_ing true.
    /// </summary>
    public void bloodIng()
    {
        // no ani
        if (null == bloodform || SFXtype.sfx_blood != sfxType)
            return;

        ani = bloodform.gameObject.GetComponentInChildren<Animator>();
        aniState = ani.GetCurrentAnimatorStateInfo(0);

        // first condition
        if (ani.GetBool("del") == false)
            ani.SetBool("del", true);

        MyDebug.Log("bloodIng()");
        aniState = ani.GetCurrentAnimatorStateInfo(0);

        ani.SetBool("del", false);
        ani.SetBool("blood", false);
        ani.SetBool("blood_ing", true);
    }

    /// <summary>
    /// Switches the blood effect to del only while it is in ani_blood_fx_ing; in any other state
    /// the flags are left as they are.
    /// </summary>
    public void stopBloodIng()
    {
        // no ani
        if (null == bloodform || SFXtype.sfx_blood != sfxType)
            return;

        ani = bloodform.gameObject.GetComponentInChildren<Animator>();
        aniState = ani.GetCurrentAnimatorStateInfo(0);

        if (aniState.IsName("ani_blood_fx_ing"))
        {
            ani.SetBool("blood", false);
            ani.SetBool("blood_ing", false);
            ani.SetBool("del", true);
        }
    }

    /// <summary>
    /// Moves the specified type.
    /// </summary>
    /// <param name="type">Type.</param>
    public void hitMove(SFXtype type)
    {
    }


    /// <summary>
    /// Attacks the move.
    /// </summary>
    /// <param name="type">Type.</param>
    public void attackMove(SFXtype type, updateOtherHPCallBack callbackmethod, object[] param)
    {
        // Refuses the attack while a registered form is in its finish or skill state. Otherwise it
        // resets this instance's flags, raises the attack bool on the target form and stores the
        // callback with merged damage on that form's component.
        ManageSFXBattle script = null;

        // exception handling - attack or others no dup
        if (null != monsterform)
        {
            // These lookups serve only the guard; script is reassigned to the target further down.
            // Each form needs the component that setSFX(Transform, type) added.
            script = monsterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = monsterform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            if (script.aniState.IsName("ani_fx_skill_mon"))
                return;
        }
        if (null != ownCharacterform)
        {
            script = ownCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = ownCharacterform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            if (script.aniState.IsName("ani_fx_skill_cha"))
                return;
        }
        if (null != otherCharacterform)
        {
            script = otherCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = otherCharacterform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            if (script.aniState.IsName("ani_other_cha_finish"))
                return;
        }

        // resetParam chooses its branch from this instance's sfxType, not from type; type matters
        // only in its background branch.
        resetParam(type);

        // attack ani play
        MyDebug.Log("attackMove()");
        if (SFXtype.sfx_monster_action == type)
        {
            if (null == monsterform)
                return;

            script = monsterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = monsterform.gameObject.GetComponentInChildren<Animator>();

            // del is set false alongside the attack bool; resetParam later sets it back to true.
            script.ani.SetBool("del", false);
            script.ani.SetBool("mon_attack_start", true);
        }
        else if (SFXtype.sfx_other_action == type)
        {
            if (null == otherCharacterform)
                return;

            script = otherCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = otherCharacterform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("del", false);
            script.ani.SetBool("other_cha_attack", true);
        }
        else if (SFXtype.sfx_own_action == type)
        {
            if (null == ownCharacterform)
                return;

            script = ownCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = ownCharacterform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("del", false);
            script.ani.SetBool("cha_attack_start", true);
        }
        else if (SFXtype.sfx_door_action == type)
        {
            if (null == doorform)
                return;

            script = doorform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = doorform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("del", false);
            script.ani.SetBool("lock_attack_start", true);
        }

        // delegate update
        int otherHP = 0;

        // A callback still pending on the target is dropped, but its damage is carried over: with
        // -30 pending and param[0] = -20, the new callback is stored with -50.
        if (null != script.UpdateOhterHpFunc)
        {
            otherHP = (int)script.MethodParameter[0];
            script.UpdateOhterHpFunc = null;
        }

        // With a null callbackmethod the pending callback is still dropped, and its damage goes
        // with it.
        if (null != callbackmethod)
        {
            script.UpdateOhterHpFunc += callbackmethod;
            // param[0] must be a boxed int for this cast.
            int damage = (int)param[0] + otherHP;

            object[] methodparamter = { damage };
            script.MethodParameter = methodparamter;
        }
    }

    /// <summary>
    /// After resetParam, sets the die bool on the target form; the door uses lock_clear. An
    /// unregistered target makes the rest a no-op.
    /// </summary>
    public void die(SFXtype type)
    {
        resetParam(type);

        ManageSFXBattle script = null;

        if (SFXtype.sfx_monster_action == type)
        {
            if (null == monsterform)
                return;

            script = monsterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = monsterform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            script.ani.SetBool("del", false);
            script.ani.SetBool("mon_die", true);
        }
        else if (SFXtype.sfx_other_action == type)
        {
            if (null == otherCharacterform)
                return;

            script = otherCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = otherCharacterform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            script.ani.SetBool("del", false);
            script.ani.SetBool("other_cha_die", true);
        }
        else if (SFXtype.sfx_own_action == type)
        {
            if (null == ownCharacterform)
                return;

            script = ownCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = ownCharacterform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            script.ani.SetBool("del", false);
            script.ani.SetBool("cha_die", true);
        }
        else if (SFXtype.sfx_door_action == type)
        {
            if (null == doorform)
                return;

            script = doorform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = doorform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            script.ani.SetBool("del", false);
            script.ani.SetBool("lock_clear", true);
        }
    }

    /// <summary>
    /// Same pattern as die with the rezen bools; the door branch sets cha_rezen, the same bool name
    /// the own-character branch uses.
    /// </summary>
    public void rezen(SFXtype type)
    {
        resetParam(type);

        ManageSFXBattle script = null;

        if (SFXtype.sfx_monster_action == type)
        {
            if (null == monsterform)
                return;

            script = monsterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = monsterform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            script.ani.SetBool("del", false);
            script.ani.SetBool("mon_rezen", true);
        }
        else if (SFXtype.sfx_other_action == type)
        {
            if (null == otherCharacterform)
                return;

            script = otherCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = otherCharacterform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            script.ani.SetBool("del", false);
            script.ani.SetBool("other_cha_rezen", true);
        }
        else if (SFXtype.sfx_own_action == type)
        {
            if (null == ownCharacterform)
                return;

            script = ownCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = ownCharacterform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            script.ani.SetBool("del", false);
            script.ani.SetBool("cha_rezen", true);
        }
        else if (SFXtype.sfx_door_action == type)
        {
            if (null == doorform)
                return;

            script = doorform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = doorform.gameObject.GetComponentInChildren<Animator>();
            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            script.ani.SetBool("del", false);
            script.ani.SetBool("cha_rezen", true);
        }
    }

    /// <summary>
    /// Backs the ground out.
    /// </summary>
    /// <param name="type">Type.</param>
    public void backGroundOut(SFXtype type)
    {
        // Acts only for sfx_background_out; any other type does nothing, not even resetParam.
        ManageSFXBattle script = null;

        if (SFXtype.sfx_background_out == type)
        {
            // This clears bg_finish_hide only when this instance's sfxType is none of the four
            // action kinds, because resetParam tests those first.
            resetParam(type);

            if (null == backgroundform)
                return;

            script = backgroundform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = backgroundform.gameObject.GetComponentInChildren<Animator>();

            script.aniState = script.ani.GetCurrentAnimatorStateInfo(0);

            script.ani.SetBool("del", false);
            script.ani.SetBool("bg_finish_hide", true);
            // Jumps straight to ani_bg as well as setting bg_finish_hide.
            script.ani.Play("ani_bg");
        }
    }

    public void finish(SFXtype type, updateOtherHPCallBack callbackmethod, object[] param)
    {
        // Plays the given side's finishing state directly, stores the callback with merged damage
        // as attackMove does, and adds the ignore panel over the screen.
        MyDebug.Log("Finish()");
        // In multi and multi_ai, a finish after the game has ended is ignored; other stages can
        // run finish again. Tutorials never run it.
        if (ManageScript.MyInformation.isGameEnd && (ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai))
            return;

        if (ManageScript.MyInformation.typeScene == eSceneType.tutorial)
            return;


        // Set before the form checks, so it stays true even when a branch below returns because
        // its form is not registered.
        ManageScript.MyInformation.isGameEnd = true;

        resetParam(type);

        // Outside tower stages the puzzle's isCrashEnd is set, when a puzzle instance exists.
        ManageSFXBattle script = null;

        // Boss Crash
        if (null != MakePuzzle.instance && ManageScript.MyInformation.typeStage != eStageType.tower)
            MakePuzzle.instance.isCrashEnd = true;

        if (SFXtype.sfx_monster_action == type)
        {
            if (null == monsterform)
                return;

            script = monsterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = monsterform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("mon_finish", true);
            script.ani.SetBool("del", false);

            // While ani_fx_skill_mon plays, Update raises the touch blocker and attackMove refuses
            // new attacks; ani_other_cha_finish and ani_fx_skill_cha below work the same way.
            script.ani.Play("ani_fx_skill_mon");
        }
        else if (SFXtype.sfx_other_action == type)
        {
            if (null == otherCharacterform)
                return;

            script = otherCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = otherCharacterform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("other_cha_finish", true);
            script.ani.SetBool("del", false);

            script.ani.Play("ani_other_cha_finish");
        }
        else if (SFXtype.sfx_own_action == type)
        {
            if (null == ownCharacterform)
                return;

            script = ownCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = ownCharacterform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("cha_finish", true);
            script.ani.SetBool("del", false);

            script.ani.Play("ani_fx_skill_cha");
        }
        else if (SFXtype.sfx_door_action == type)
        {
            if (null == doorform)
                return;

            script = doorform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = doorform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("door_lock_skill", true);
            script.ani.SetBool("del", false);

            script.ani.Play("ani_door_ui_lock_skill");
        }

        // delegate update
        int otherHP = 0;

        // Same merge as attackMove: damage still pending on the target is added to param[0].
        if (null != script.UpdateOhterHpFunc)
        {
            otherHP = (int)script.MethodParameter[0];
            script.UpdateOhterHpFunc = null;
        }

        // There is no null check here as in attackMove, so param must be given; a null
        // callbackmethod leaves no callback for Update to fire.
        script.UpdateOhterHpFunc += callbackmethod;
        int damage = (int)param[0] + otherHP;

        object[] methodparamter = { damage };
        script.MethodParameter = methodparamter;

        // The panel is stored in the static objIgnore and placed at local (0, 0).
        objIgnore = FixedRoot.AddChild(AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_IgnorePanel") as GameObject);
        ManageScript.setLocalPositionXY(objIgnore.transform, 0, 0);
    }

    public void hide(SFXtype type)
    {
        // Sets the hide bool and jumps to cha_finish_hide for the monster and both characters; the
        // door jumps to its own hide state.
        resetParam(type);

        ManageSFXBattle script = null;

        if (SFXtype.sfx_monster_action == type)
        {
            if (null == monsterform)
                return;

            script = monsterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = monsterform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("del", false);
            script.ani.SetBool("mon_finish_hide", true);
            script.ani.Play("cha_finish_hide");
        }
        else if (SFXtype.sfx_other_action == type)
        {
            if (null == otherCharacterform)
                return;

            script = otherCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = otherCharacterform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("del", false);
            script.ani.SetBool("other_cha_hide", true);
            script.ani.Play("cha_finish_hide");
        }
        else if (SFXtype.sfx_own_action == type)
        {
            if (null == ownCharacterform)
                return;

            script = ownCharacterform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = ownCharacterform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("del", false);
            script.ani.SetBool("cha_finish_hide", true);
            script.ani.Play("cha_finish_hide");
        }
        else if (SFXtype.sfx_door_action == type)
        {
            if (null == doorform)
                return;

            script = doorform.gameObject.GetComponent<ManageSFXBattle>();
            script.ani = doorform.gameObject.GetComponentInChildren<Animator>();

            script.ani.SetBool("del", false);
            script.ani.SetBool("door_hide", true);
            script.ani.Play("ani_door_ui_lock_hide");
        }
    }

    /// <summary>
    /// Resets the parameter.
    /// </summary>
    private void resetParam(SFXtype type)
    {
        // Branches on this instance's sfxType first; the type argument is read only in the last
        // branch, reached when sfxType is none of the four action kinds. Each branch clears that
        // form's action bools and sets del true.
        ManageSFXBattle script = null;

        if (SFXtype.sfx_monster_action == sfxType)
        {
            if (null == monsterform)
                return;

            script = monsterform.gameObject.GetComponent<ManageSFXBattle>();

            // script.ani must already be set, which setSFX(Transform, type) does when registering
            // the form.
            script.ani.SetBool("mon_hit_start", false);
            script.ani.SetBool("mon_die", false);
            script.ani.SetBool("mon_rezen", false);
            script.ani.SetBool("mon_finish", false);
            script.ani.SetBool("mon_attack_start", false);
            script.ani.SetBool("mon_finish_hide", false);

            script.ani.SetBool("del", true);
        }
        else if (SFXtype.sfx_other_action == sfxType)
        {
            if (null == otherCharacterform)
                return;

            script = otherCharacterform.gameObject.GetComponent<ManageSFXBattle>();

            script.ani.SetBool("other_cha_hit_start", false);
            script.ani.SetBool("other_cha_die", false);
            script.ani.SetBool("other_cha_rezen", false);
            script.ani.SetBool("other_cha_finish", false);
            script.ani.SetBool("other_cha_attack", false);
            script.ani.SetBool("other_cha_hide", false);

            script.ani.SetBool("del", true);
        }
        else if (SFXtype.sfx_own_action == sfxType)
        {
            if (null == ownCharacterform)
                return;

            script = ownCharacterform.gameObject.GetComponent<ManageSFXBattle>();

            script.ani.SetBool("cha_attack_start", false);
            script.ani.SetBool("cha_hit_start", false);
            script.ani.SetBool("cha_die", false);
            script.ani.SetBool("cha_rezen", false);
            script.ani.SetBool("cha_finish", false);
            script.ani.SetBool("cha_finish_hide", false);

            script.ani.SetBool("del", true);
        }
        else if (SFXtype.sfx_door_action == sfxType)
        {
            if (null == doorform)
                return;

            script = doorform.gameObject.GetComponent<ManageSFXBattle>();

            script.ani.SetBool("lock_attack_start", false);
            script.ani.SetBool("lock_attack_end", false);
            script.ani.SetBool("lock_clear", false);
            script.ani.SetBool("door_bg_clear", false);
            script.ani.SetBool("door_lock_hit", false);
            script.ani.SetBool("door_lock_skill", false);
            script.ani.SetBool("door_hide", false);

            script.ani.SetBool("del", true);
        }
        else if (type == SFXtype.sfx_background_out)
        {
            if (null == backgroundform)
                return;

            script = backgroundform.gameObject.GetComponent<ManageSFXBattle>();

            script.ani.SetBool("bg_finish_hide", false);

            script.ani.SetBool("del", true);
        }
    }

    /// <summary>
    /// Receives the merged damage held in MethodParameter[0].
    /// </summary>
    public delegate void updateOtherHPCallBack(int nDamage);

    public void EndSFX()
    {
        // ani is cleared first so Update returns at once if it runs again before the object is
        // gone; DestroyImmediate removes the whole game object, with allowDestroyingAssets set to
        // true.
        ani = null;
        DestroyImmediate(gameObject, true);
    }

    /// <summary>
    /// Creates the animation.
    /// </summary>
    public Transform createSFX(Transform prefabSFX, SFXtype type)
    {
        // Instantiates the prefab once, or three times for the multi hit kinds, parents each under
        // the SFX root and returns only the last instance.
        UIAnchor anchor = null;
        UIStretch stretch = null;
        ManageSFXBattle scrSFX = null;
        Transform formSFX = null;

        int count = 1;

        if(type == SFXtype.sfx_multi_hit || type == SFXtype.sfx_own_multi_hit)
        {
            count = 3;
        }

        // The post-decrement runs the body count times: 3 gives passes with 3, 2 and 1, and the
        // loop stops when the test reads 0.
        while (Convert.ToBoolean(count--))
        {
            formSFX = (Transform)Instantiate(prefabSFX, Vector3.zero, Quaternion.identity);
            // string.Format receives only the joined text and the enum name, so it adds no
            // formatting of its own.
            formSFX.name = string.Format("SFX Battle" + type);
            formSFX.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
            ManageScript.changeLayersRecursively(formSFX, LayerMask.NameToLayer("TransparentFX"));

            stretch = formSFX.gameObject.AddComponent<UIStretch>();
            stretch.style = UIStretch.Style.Both;
            // Sized to 74% by 50% of its container and, with runOnlyOnce false, re-applied on
            // later updates.
            stretch.relativeSize = new Vector2(0.74f, 0.5f);
            stretch.runOnlyOnce = false;

            // Enemy hits are anchored at the grid's positive x: a single hit uses the center cell,
            // a multi hit one cell chosen by MersenneTwister.Next(0, 8).
            if (type == SFXtype.sfx_hit || type == SFXtype.sfx_multi_hit)
            {
                anchor = formSFX.gameObject.AddComponent<UIAnchor>();
                anchor.side = UIAnchor.Side.Top;
                anchor.runOnlyOnce = false;

                if (SFXtype.sfx_hit == type)
                {
                    anchor.relativeOffset = hit_anchor[0];
                }
                else
                {
                    int random = ManageScript.MersenneTwister.Next(0, 8);
                    anchor.relativeOffset = hit_anchor[random];
                }
            }
            else if (type == SFXtype.sfx_own_hit || type == SFXtype.sfx_own_multi_hit)
            {
                // Own hits mirror the same cells to negative x; the center becomes (-0.27,
                // -0.135).
                anchor = formSFX.gameObject.AddComponent<UIAnchor>();
                anchor.side = UIAnchor.Side.Top;
                anchor.runOnlyOnce = false;

                if (SFXtype.sfx_own_hit == type)
                {
                    anchor.relativeOffset = new Vector2( -1 * hit_anchor[0].x, hit_anchor[0].y);
                }
                else
                {
                    int random = ManageScript.MersenneTwister.Next(0, 8);
                    anchor.relativeOffset = new Vector2(-1 * hit_anchor[random].x, hit_anchor[random].y);
                }
            }

            // Each spawned effect gets its own initialized component, whose Update then tracks its
            // clip: the 90% del switch for blood, self-destruction for hits.
            scrSFX = formSFX.gameObject.AddComponent<ManageSFXBattle>();
            scrSFX.sfxType = type;
            scrSFX.ani = formSFX.gameObject.GetComponentInChildren<Animator>();
            scrSFX.aniState = scrSFX.ani.GetCurrentAnimatorStateInfo(0);
            scrSFX.isInit = true;
        }


        // For multi hits only the third instance is returned; the other two remain until their own
        // Update destroys them.
        return formSFX;
    }
}
