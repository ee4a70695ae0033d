/*
 * Drives one cell of the puzzle grid. The cell holds its committed state, the state the answer
 * expects, and a preview state used while a drag is in progress. Taps, drags and item effects
 * become state changes, sprite swaps, saved progress and effect animations. Input handlers such as
 * OnPuzzle and the OnPuzzleDrag family change the state and then call the sfx helpers, which
 * create one effect object per kind on first need and store it on the shared MakePuzzle grid entry
 * so that later calls reuse it. Breaking a cell whose answer is Paint goes through failCrash,
 * while painted or confirmed cells run OnLineClearCheck. Static state shared by every cell holds
 * the blinking crash overlays and the root for line-clear effects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InvokePuzzle : InvokeUI
{
    /// <summary>
    /// Committed state of the cell. Solid is the untouched default, and input moves it to Paint,
    /// Crash or FailCrash. OnLineClearCheck compares this value with resultState.
    /// </summary>
    public ePuzzleState state = ePuzzleState.Solid;
    /// <summary>
    /// Preview state while a drag passes over the cell. OnPuzzleDragLine moves it from Solid to
    /// Paint or Crash once, so the start effect fires only on first entry. The release and
    /// line-delete handlers read it to pick which effect to continue or cancel, and then copy state
    /// back into it.
    /// </summary>
    public ePuzzleState dragState = ePuzzleState.Solid;

    /// <summary>
    /// Set only by fixCrash. A Crash cell that is not fixed keeps its blinking overlay and blocks a
    /// line clear. Once the cell is fixed, redraw handlers show the plain crash_block sprite
    /// instead of calling runCrash.
    /// </summary>
    public bool isFixCrash = false;
    /// <summary>
    /// Guards the damage or network step of failCrash, so a second wrong break on the same cell
    /// does not apply the penalty again. The visual part of failCrash still runs on every call.
    /// </summary>
    public bool isFailCrash = false;

    /// <summary>
    /// Grid coordinates, used to fetch this cell's MakePuzzle entry and as the save key. They stay
    /// -1 until assigned. They also pick the sprite variant: each index is split into bands of
    /// five, and a band counts as odd when index / 5 % 2 == 1.
    /// </summary>
    public int indexX = -1;
    public int indexY = -1;

    /// <summary>
    /// Read for inputType, which decides whether taps and drags paint or break. It must be set
    /// before any input handler runs, since the handlers dereference it without a null check.
    /// </summary>
    public MakeGame scriptMakeGame;

    /// <summary>
    /// Expected state from the answer. When it is Paint, any break attempt becomes a wrong break
    /// through failCrash. Item handlers and the line check compare against it.
    /// </summary>
    public ePuzzleState resultState;
    /// <summary>
    /// Static list shared by every cell, holding all crashing overlays created by runCrash. Each
    /// new overlay restarts the fade of every listed one so that they blink in step. fixCrash
    /// removes its own overlay before destroying it. Entries destroyed elsewhere compare equal to
    /// null as Unity objects and are skipped by the loop in runCrash.
    /// </summary>
    static public List<GameObject> arrObjectRunCrash = new List<GameObject>();

    /// <summary>
    /// Shared root for all line-clear effects. sfxLineClear creates it on first use and reuses it
    /// afterward while it exists.
    /// </summary>
    protected static GameObject parentLineClear = null;

    /// <summary>
    /// Set when fixCrash settles the cell, or when an item acts on it outside rule-modify mode.
    /// </summary>
    public bool isClear = false;

    /// <summary>
    /// Read only on the cell at a row's last index (X) or a column's last index (Y).
    /// OnLineClearCheck clears it after playing the sweep, so each row and each column shows the
    /// effect at most once.
    /// </summary>
    public bool isFirstFixCrashX = true;
    public bool isFirstFixCrashY = true;

    void Start()
    {
    }

    /// <summary>
    /// Confirms a broken cell. It strips the blink tween and the crashing overlay, commits Crash,
    /// switches to the final sprite, and closes any crash, bomb or vision effect. It then checks
    /// whether the cell's row or column is now complete.
    /// </summary>
    public void fixCrash()
    {
        // 깜빡임 제거
        TweenColor scriptTweenColor = gameObject.GetComponent<TweenColor>();
        if (null != scriptTweenColor)
        {
            GameObject.Destroy(scriptTweenColor);
        }
        Transform trnCrashing = gameObject.transform.FindChild("crashing");
        if (null != trnCrashing)
        {
            // Taken out of the shared list before destruction, so later runCrash calls do not
            // restart a tween on an object that is being removed.
            if (arrObjectRunCrash.Contains(trnCrashing.gameObject))
                arrObjectRunCrash.Remove(trnCrashing.gameObject);
            GameObject.Destroy(trnCrashing.gameObject);
        }

        // Order matters here. The state, isFixCrash and the sprite are all set before
        // OnLineClearCheck runs, because that check treats a Crash cell as blocking until
        // isFixCrash is true.
        state = ePuzzleState.Crash;
        if (ManageScript.MyInformation.typeStage == eStageType.normal)
        {
            // Normal stages save progress per cell as a single character. The ',' written here
            // matches what OnVision, OnBomb and the crash input paths save for a committed break.
            ManageScript.MyInformation.SaveSingleData(indexX, indexY, ',');
        }
        isClear = true;
        isFixCrash = true;
        transform.GetComponent<UISprite>().spriteName = "crash_block";
        transform.GetComponent<UISprite>().color = Color.white;

        ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___block_destroy_01);

        // dragState is synced so that a later drag release or line delete neither continues nor
        // cancels an effect for a state that no longer applies.
        dragState = state;
        // sfxCrashForceIng, sfxBombEnd and sfxVisionEnd each return early when their effect was
        // never created. Because of that, all three can be called here without checking which path
        // broke the cell.
        sfxCrashForceIng();
        sfxBombEnd();
        sfxVisionEnd();

        OnLineClearCheck();
    }

    /// <summary>
    /// Shows the pending-crash look: a "crashing" overlay child whose alpha fades from 0.4 to 1
    /// over MakePuzzle.fTimeCrash. It returns at once when the overlay already exists, so redraw
    /// handlers can call it repeatedly. Only fixCrash removes the child.
    /// </summary>
    public void runCrash()
    {
        Transform trnCrashing = gameObject.transform.FindChild("crashing");
        if (null != trnCrashing)
            return;

        UISprite scriptSpriteOpacity = null;
        // Before the new overlay is added, every existing overlay on the board restarts its fade
        // from 0.4. This keeps all pending crashes pulsing together.
        foreach (GameObject objectRunCrash in arrObjectRunCrash)
        {
            if (null == objectRunCrash)
                continue;

            TweenAlpha scriptTweenAlpha = objectRunCrash.GetComponent<TweenAlpha>();
            if (null == scriptTweenAlpha)
                continue;

            scriptSpriteOpacity = objectRunCrash.GetComponent<UISprite>();
            // Overlays without a UISprite are skipped, even though only their tween is restarted.
            if (null == scriptSpriteOpacity)
                continue;

            scriptTweenAlpha.from = 0.4f;
            scriptTweenAlpha.ResetToBeginning();
            scriptTweenAlpha.PlayForward();
        }

        // The overlay is parented to the cell, so it moves with the cell and is destroyed with it.
        Transform trnSprite = (Transform)Transform.Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        trnSprite.name = "crashing";
        trnSprite.parent = gameObject.transform;

        arrObjectRunCrash.Add(trnSprite.gameObject);

        // The layer is set recursively, so any children of the prefab render on the same layer as
        // the overlay.
        ManageScript.changeLayersRecursively(trnSprite, LayerMask.NameToLayer("WorldMap"));
        scriptSpriteOpacity = trnSprite.GetComponent<UISprite>();
        // If GetAssetBundle yields nothing that is a GameObject, the as-cast gives null and the
        // GetComponent call throws.
        scriptSpriteOpacity.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01") as GameObject).GetComponent<UIAtlas>();
        scriptSpriteOpacity.spriteName = "crashing_block";

        // Tutorial scenes draw the overlay at depth 31 and other scenes at depth 1, which sets its
        // order among widgets in the same panel.
        if (ManageScript.MyInformation.typeScene == eSceneType.tutorial)
        {
            scriptSpriteOpacity.depth = 31;
        }
        else
        {
            scriptSpriteOpacity.depth = 1;
        }

        // 앵커
        UIAnchor scriptAnchor = trnSprite.gameObject.AddComponent<UIAnchor>();
        // With runOnlyOnce false, the anchor and stretch keep updating every frame, so the overlay
        // follows the cell if it moves or resizes.
        scriptAnchor.runOnlyOnce = false;
        scriptAnchor.container = gameObject;

        // 스트레치
        UIStretch scriptStretch = trnSprite.gameObject.AddComponent<UIStretch>();
        scriptStretch.runOnlyOnce = false;
        scriptStretch.container = gameObject;
        scriptStretch.style = UIStretch.Style.Both;

        //콜라이더 제거
        BoxCollider spriteCollider = trnSprite.GetComponent<BoxCollider>();
        if (null != spriteCollider)
        {
            GameObject.Destroy(spriteCollider);
        }

        //Crash 배경 설정
        scriptSpriteOpacity = gameObject.GetComponent<UISprite>();
        scriptSpriteOpacity.color = Color.white;

        TweenAlpha tweenAlpha = trnSprite.gameObject.AddComponent<TweenAlpha>();
        tweenAlpha.from = 0.4f;
        tweenAlpha.to = 1.0f;
        // The Once style plays the fade a single time per start. The ongoing pulse comes from the
        // restarts done by later runCrash calls.
        tweenAlpha.style = UITweener.Style.Once;
        tweenAlpha.duration = MakePuzzle.fTimeCrash;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }

    /// <summary>
    /// Handles a break on a cell whose answer is Paint. The first call applies the penalty. Every
    /// call marks the cell FailCrash, shows fail_block, saves 'x' on normal stages and plays the
    /// fail effect.
    /// </summary>
    public void failCrash()
    {
        // Without a MakeGame instance, the penalty is skipped entirely. isFailCrash is still set
        // below, so no penalty is applied later for this cell either.
        if(null != MakeGame.instance)
        {
            if (false == isFailCrash)
            {
                // Multiplayer stages report the miss over the network instead of computing damage
                // locally. STANDALONE_FLAG equal to "1" selects the net connection; any other
                // value selects pvp_net.
                if (ManageScript.MyInformation.typeStage == eStageType.multi)
                {
                    if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1") == true)
                    {
                        networkMain.Instance.net.SendPvpGameFailCrash();
                    }
                    else
                    {
                        networkMain.Instance.pvp_net.SendPvpGameFailCrash();
                    }
                }
                else
                {
                    // Base damage depends only on the stage type; skill 22 may cancel it below.
                    short damage = BattleCalculation.getWrongDamage(ManageScript.MyInformation.typeStage);

                    short skill22_Prop = 0;
                    int skill22_Level = 0;

                    // getSkill reports whether skill 22 applies to the playing character or to the
                    // three slot characters with their skill levels. It fills the chance and level
                    // through the ref arguments, and only the chance is used afterward.
                    if (ManageScript.MyInformation.design.getSkill(22,
                        ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter),
                            ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1),
                            ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1),
                            ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2),
                            ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2),
                            ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3),
                            ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3),
                            ref skill22_Prop,
                            ref skill22_Level) == true)
                    {
                        // The chance is counted per ten thousand. With skill22_Prop at 2500, any
                        // draw from 0 to 2499 sets damage to zero.
                        int rand = ManageScript.MersenneTwister.Next(0, 10000);
                        if (rand < skill22_Prop)
                        {
                            damage = 0;
                        }
                    }
                    // -damage promotes the short to int, so the array holds a boxed int. The (int)
                    // unboxing below depends on that, because unboxing it as short would throw.
                    // For example, damage 120 stores -120.
                    object[] objParams = { -damage };

                    // 게임 종료 여부를 체크합니다.
                    if ((ManageScript.MyInformation.curHp - damage) <= 0)
                    {
                        if(null != MakePuzzle.instance )
                        {
                            MakePuzzle.instance.isCrashEnd = false;
                        }
                    }

                    // 현재 체력보다 데미지가 쌔다면 죽습니다.
                    if ((ManageScript.MyInformation.curHp + (int)objParams[0]) <= 0)
                    {
                        ManageScene.m_Instance.m_MakeGame.sfxBattle.hide(ManageSFXBattle.SFXtype.sfx_own_action);

                        // The animation source follows the stage type: the other player for
                        // multi_ai, a monster for most stages, and in tower the door once the
                        // floor is cleared.
                        if (ManageScript.MyInformation.typeStage == eStageType.multi_ai)
                        {
                            ManageScene.m_Instance.m_MakeGame.sfxBattle.finish(ManageSFXBattle.SFXtype.sfx_other_action, MakeGame.instance.updateMyHP, objParams);
                        }
                        else if (ManageScript.MyInformation.typeStage == eStageType.multi)
                        {
                        }
                        else if (ManageScript.MyInformation.typeStage == eStageType.tower)
                        {
                            // 몬스터가 남았는지 확인
                            if (0 >= ManageScene.m_Instance.m_MakeGame.floorMonsterQueue.Count && 0 == (ManageScene.m_Instance.m_MakeGame.nTowerMonsterTotalCount - ManageScene.m_Instance.m_MakeGame.killMonster))
                            {
                                ManageScene.m_Instance.m_MakeGame.sfxBattle.finish(ManageSFXBattle.SFXtype.sfx_door_action, MakeGame.instance.updateMyHP, objParams);

                                // 남은 캐릭터가 살아있는지 확인해서 전멸일 경우 문을 닫지 않습니다.
                                if (MakeGame.checkRemainCharacter())
                                {
                                }
                                else
                                {
                                    if(null != ManageScene.m_Instance.m_MakeGame.TouchLabelObject)
                                    {
                                        ManageScene.m_Instance.m_MakeGame.TouchLabelObject.gameObject.SetActive(false);
                                    }
                                    ManageScene.m_Instance.m_MakeGame.sfxOpenDoor.OnDoorRightOff(); // 문을 닫습니다.
                                }
                            }
                            else
                            {
                                ManageScene.m_Instance.m_MakeGame.sfxBattle.finish(ManageSFXBattle.SFXtype.sfx_monster_action, MakeGame.instance.updateMyHP, objParams);
                            }
                        }
                        else
                        {
                            ManageScene.m_Instance.m_MakeGame.sfxBattle.finish(ManageSFXBattle.SFXtype.sfx_monster_action, MakeGame.instance.updateMyHP, objParams);
                        }

                        ManageScene.m_Instance.m_MakeGame.sfxBattle.backGroundOut(ManageSFXBattle.SFXtype.sfx_background_out);
                    }
                    // 살아있습니다.
                    else
                    {
                        // For a non-lethal hit, attackMove plays instead of finish, with the
                        // source chosen by stage type in the same way.
                        if (ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
                        {
                            ManageScene.m_Instance.m_MakeGame.sfxBattle.attackMove(ManageSFXBattle.SFXtype.sfx_other_action, MakeGame.instance.updateMyHP, objParams);
                        }
                        else if (ManageScript.MyInformation.typeStage == eStageType.tower)
                        {
                            // 몬스터 남았는지 확인합니다.
                            if (0 == ManageScene.m_Instance.m_MakeGame.floorMonsterQueue.Count && 0 == (ManageScene.m_Instance.m_MakeGame.nTowerMonsterTotalCount - ManageScene.m_Instance.m_MakeGame.killMonster))
                            {
                                ManageScene.m_Instance.m_MakeGame.sfxBattle.attackMove(ManageSFXBattle.SFXtype.sfx_door_action, MakeGame.instance.updateMyHP, objParams);
                            }
                            else
                            {
                                ManageScene.m_Instance.m_MakeGame.sfxBattle.attackMove(ManageSFXBattle.SFXtype.sfx_monster_action, MakeGame.instance.updateMyHP, objParams);
                            }
                        }
                        else
                        {
                            ManageScene.m_Instance.m_MakeGame.sfxBattle.attackMove(ManageSFXBattle.SFXtype.sfx_monster_action, MakeGame.instance.updateMyHP, objParams);
                        }
                    }
                }
            }
        }

        // Everything from here runs on every call, including repeated calls and calls made without
        // a MakeGame instance.
        isFailCrash = true;
        transform.GetComponent<UISprite>().spriteName = "fail_block";
        transform.GetComponent<UISprite>().color = Color.white;
        state = ePuzzleState.FailCrash;

        if (ManageScript.MyInformation.typeStage == eStageType.normal)
        {
            // 'x' records a failed break in the per-cell save.
            ManageScript.MyInformation.SaveSingleData(indexX, indexY, 'x');
        }

        ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___block_miss_01);

        // dragState is synced before the fail effect. Release and line-delete handlers then see
        // FailCrash and neither continue nor cancel a paint or crash effect.
        dragState = state;
        sfxCrashFail();
    }

    /// <summary>
    /// Advances an existing shield effect to its in-progress phase. It never creates one, so it
    /// does nothing until sfxPaint or sfxPaintRestore has made the effect.
    /// </summary>
    public void sfxPaintIng()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        // MakePuzzle.stPuzzle can be assigned null (see OnLineClearCheck), so it is a reference
        // type. Effects stored on it stay on the grid entry and are seen by every later call for
        // this cell.
        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        if (null == stPuzzle.sfxShield)
        {
            return;
        }

        stPuzzle.sfxShield.SetIng();
    }

    /// <summary>
    /// Plays the shield effect's restore phase when a painted cell goes back to Solid, creating the
    /// effect first if needed. Unlike sfxPaint, it does not skip cells that already hold crash or
    /// bomb effects.
    /// </summary>
    public void sfxPaintRestore()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        UISprite form = stPuzzle.form.gameObject.GetComponent<UISprite>();
        // A cell whose form sprite is disabled gets no effect.
        if (false == form.enabled)
        {
            return;
        }
        if (null == stPuzzle.form)
        {
            return;
        }
        if (null == stPuzzle.sfxShield)
        {
            // Effects are created under the shared SFX parent at z -20, not under the cell. The
            // anchor and stretch tie them to the cell's form instead.
            Transform trnSprite = (Transform)Transform.Instantiate(ManageScene.m_Instance.m_PrefabSFX_Puzzle_Crash, new Vector3(0, 0, -20f), Quaternion.identity);
            trnSprite.name = string.Format("Puzzle Paint SFX");
            trnSprite.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
            ManageScript.changeLayersRecursively(trnSprite, LayerMask.NameToLayer("TransparentFX"));

            // 앵커
            UIAnchor trnAnchor = trnSprite.gameObject.AddComponent<UIAnchor>();
            // Outside debug mode, the anchor and stretch run once and then stop, so the effect
            // keeps its first position and size. In debug mode they keep tracking the form every
            // frame.
            if (ManageScript.isDebug)
            {
                trnAnchor.runOnlyOnce = false;
            }
            else
            {
                trnAnchor.runOnlyOnce = true; // Only ONCE
            }
            trnAnchor.side = UIAnchor.Side.Center;
            trnAnchor.container = MakePuzzle.instance.getPuzzle(indexX, indexY).form.gameObject;

            // 스트레치
            UIStretch trnStretch = trnSprite.gameObject.AddComponent<UIStretch>();
            if (ManageScript.isDebug)
            {
                trnStretch.runOnlyOnce = false;
            }
            else
            {
                trnStretch.runOnlyOnce = true; // Only ONCE
            }
            trnStretch.style = UIStretch.Style.Both;
            // The stretch makes the effect 8.5 times the form size on both axes, so it spreads
            // well beyond the cell.
            trnStretch.relativeSize = new Vector2(8.5f, 8.5f);
            trnStretch.container = MakePuzzle.instance.getPuzzle(indexX, indexY).form.gameObject;

            ManageSFXPuzzleShield sfx = trnSprite.gameObject.AddComponent<ManageSFXPuzzleShield>();
            // Shield and crash effects set both isLoop and isOnce to false, with "delete" as the
            // default animation state.
            sfx.isLoop = false;
            sfx.isOnce = false;
            sfx.aniStateDefaultName = "delete";
            sfx.Initialize(indexX, indexY);

            // The effect is stored before use, so the next call for this cell reuses it instead of
            // creating another.
            stPuzzle.sfxShield = sfx;
        }

        stPuzzle.sfxShield.SetRestore();
    }

    /// <summary>
    /// Cancels the shield effect and plays the cancel sound, but only when an effect already
    /// exists.
    /// </summary>
    public void sfxPaintCancel()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        if (null == stPuzzle.sfxShield)
        {
            return;
        }

        stPuzzle.sfxShield.SetCancel();
        ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___protect_cancel_01);
    }

    /// <summary>
    /// Starts the shield effect when a paint drag first reaches the cell. It returns without effect
    /// or sound while the cell holds a crash or bomb effect, so a paint start never layers over
    /// those.
    /// </summary>
    public void sfxPaint()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        UISprite form = stPuzzle.form.gameObject.GetComponent<UISprite>();
        if (false == form.enabled)
        {
            return;
        }
        if (null == stPuzzle.form)
        {
            return;
        }
        if (null != stPuzzle.sfxCrash)
        {
            return;
        }
        if (null != stPuzzle.sfxBomb)
        {
            return;
        }
        if (null == stPuzzle.sfxShield)
        {
            Transform trnSprite = (Transform)Transform.Instantiate(ManageScene.m_Instance.m_PrefabSFX_Puzzle_Crash, new Vector3(0, 0, -20f), Quaternion.identity);
            trnSprite.name = string.Format("Puzzle Paint SFX");
            trnSprite.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
            ManageScript.changeLayersRecursively(trnSprite, LayerMask.NameToLayer("TransparentFX"));

            // 앵커
            UIAnchor trnAnchor = trnSprite.gameObject.AddComponent<UIAnchor>();
            if (ManageScript.isDebug)
            {
                trnAnchor.runOnlyOnce = false;
            }
            else
            {
                trnAnchor.runOnlyOnce = true; // Only ONCE
            }
            trnAnchor.side = UIAnchor.Side.Center;
            trnAnchor.container = MakePuzzle.instance.getPuzzle(indexX, indexY).form.gameObject;

            // 스트레치
            UIStretch trnStretch = trnSprite.gameObject.AddComponent<UIStretch>();
            if (ManageScript.isDebug)
            {
                trnStretch.runOnlyOnce = false;
            }
            else
            {
                trnStretch.runOnlyOnce = true; // Only ONCE
            }
            trnStretch.style = UIStretch.Style.Both;
            trnStretch.relativeSize = new Vector2(8.5f, 8.5f);
            trnStretch.container = MakePuzzle.instance.getPuzzle(indexX, indexY).form.gameObject;

            ManageSFXPuzzleShield sfx = trnSprite.gameObject.AddComponent<ManageSFXPuzzleShield>();
            sfx.isLoop = false;
            sfx.isOnce = false;
            sfx.aniStateDefaultName = "delete";
            sfx.Initialize(indexX, indexY);

            stPuzzle.sfxShield = sfx;
        }

        stPuzzle.sfxShield.SetStart();

        // The touch sound plays only when the start was not skipped by the checks above.
        ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___block_touch_01);
    }

    /// <summary>
    /// Shows the fail phase of the crash effect, creating the effect if needed. It ignores any
    /// shield or bomb effect the cell holds, so a wrong break always gets its fail animation.
    /// </summary>
    public void sfxCrashFail()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        UISprite form = stPuzzle.form.gameObject.GetComponent<UISprite>();
        if (false == form.enabled)
        {
            return;
        }
        if (null == stPuzzle.form)
        {
            return;
        }
        if (null == stPuzzle.sfxCrash)
        {
            Transform trnSprite = (Transform)Transform.Instantiate(ManageScene.m_Instance.m_PrefabSFX_Puzzle_Crash, new Vector3(0, 0, -20f), Quaternion.identity);
            trnSprite.name = string.Format("Puzzle Crash SFX");
            trnSprite.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
            ManageScript.changeLayersRecursively(trnSprite, LayerMask.NameToLayer("TransparentFX"));

            // 앵커
            UIAnchor trnAnchor = trnSprite.gameObject.AddComponent<UIAnchor>();
            if (ManageScript.isDebug)
            {
                trnAnchor.runOnlyOnce = false;
            }
            else
            {
                trnAnchor.runOnlyOnce = true; // Only ONCE
            }
            trnAnchor.side = UIAnchor.Side.Center;
            trnAnchor.container = stPuzzle.form.gameObject;

            // 스트레치
            UIStretch trnStretch = trnSprite.gameObject.AddComponent<UIStretch>();
            if (ManageScript.isDebug)
            {
                trnStretch.runOnlyOnce = false;
            }
            else
            {
                trnStretch.runOnlyOnce = true; // Only ONCE
            }
            trnStretch.style = UIStretch.Style.Both;
            trnStretch.relativeSize = new Vector2(8.5f, 8.5f);
            trnStretch.container = MakePuzzle.instance.getPuzzle(indexX, indexY).form.gameObject;

            ManageSFXPuzzleCrash sfx = trnSprite.gameObject.AddComponent<ManageSFXPuzzleCrash>();
            sfx.isLoop = false;
            sfx.isOnce = false;
            sfx.aniStateDefaultName = "delete";
            sfx.Initialize(indexX, indexY);

            stPuzzle.sfxCrash = sfx;
        }

        stPuzzle.sfxCrash.SetFail();
    }

    /// <summary>
    /// Moves an existing crash effect to its forced in-progress phase. fixCrash calls it when the
    /// break is confirmed.
    /// </summary>
    public void sfxCrashForceIng()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        if (null == stPuzzle.sfxCrash)
        {
            return;
        }

        stPuzzle.sfxCrash.SetForceIng();
    }

    /// <summary>
    /// Continues an existing crash effect. It is called after a tap breaks a cell and on drag
    /// release when the preview was breaking.
    /// </summary>
    public void sfxCrashIng()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        if (null == stPuzzle.sfxCrash)
        {
            return;
        }

        stPuzzle.sfxCrash.SetIng();
    }

    /// <summary>
    /// Cancels the crash effect and plays the turn-over sound when a cell leaves a breaking drag
    /// line. Nothing happens if no crash effect exists.
    /// </summary>
    public void sfxCrashCancel()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        if (null == stPuzzle.sfxCrash)
        {
            return;
        }

        stPuzzle.sfxCrash.SetCancel();
        ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___block_turn_over_01);
    }

    /// <summary>
    /// Starts the crash effect when a breaking drag first reaches the cell. It mirrors sfxPaint but
    /// refuses while a shield or bomb effect is held.
    /// </summary>
    public void sfxCrash()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        UISprite form = stPuzzle.form.gameObject.GetComponent<UISprite>();
        if (false == form.enabled)
        {
            return;
        }
        if (null == stPuzzle.form)
        {
            return;
        }
        if (null != stPuzzle.sfxShield)
        {
            return;
        }
        if (null != stPuzzle.sfxBomb)
        {
            return;
        }
        if (null == stPuzzle.sfxCrash)
        {
            Transform trnSprite = (Transform)Transform.Instantiate(ManageScene.m_Instance.m_PrefabSFX_Puzzle_Crash, new Vector3(0, 0, -20f), Quaternion.identity);
            trnSprite.name = string.Format("Puzzle Crash SFX");
            trnSprite.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
            ManageScript.changeLayersRecursively(trnSprite, LayerMask.NameToLayer("TransparentFX"));

            // 앵커
            UIAnchor trnAnchor = trnSprite.gameObject.AddComponent<UIAnchor>();
            if (ManageScript.isDebug)
            {
                trnAnchor.runOnlyOnce = false;
            }
            else
            {
                trnAnchor.runOnlyOnce = true; // Only ONCE
            }
            trnAnchor.side = UIAnchor.Side.Center;
            trnAnchor.container = stPuzzle.form.gameObject;

            // 스트레치
            UIStretch trnStretch = trnSprite.gameObject.AddComponent<UIStretch>();
            if (ManageScript.isDebug)
            {
                trnStretch.runOnlyOnce = false;
            }
            else
            {
                trnStretch.runOnlyOnce = true; // Only ONCE
            }
            trnStretch.style = UIStretch.Style.Both;
            trnStretch.relativeSize = new Vector2(8.5f, 8.5f);
            trnStretch.container = MakePuzzle.instance.getPuzzle(indexX, indexY).form.gameObject;

            ManageSFXPuzzleCrash sfx = trnSprite.gameObject.AddComponent<ManageSFXPuzzleCrash>();
            sfx.isLoop = false;
            sfx.isOnce = false;
            sfx.aniStateDefaultName = "delete";
            sfx.Initialize(indexX, indexY);

            stPuzzle.sfxCrash = sfx;
        }

        stPuzzle.sfxCrash.SetStart();

        ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___block_touch_01);
    }

    /// <summary>
    /// Starts the bomb effect in its paint variant. OnProtect and OnBomb use it when they paint a
    /// cell, and it makes no exclusion checks against other effects.
    /// </summary>
    public void sfxBombPaint()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        UISprite form = stPuzzle.form.gameObject.GetComponent<UISprite>();
        if (false == form.enabled)
        {
            return;
        }
        if (null == stPuzzle.form)
        {
            return;
        }
        if (null == stPuzzle.sfxBomb)
        {
            Transform trnSprite = (Transform)Transform.Instantiate(ManageScene.m_Instance.m_PrefabSFX_Puzzle_Crash, new Vector3(0, 0, -20f), Quaternion.identity);
            trnSprite.name = string.Format("Puzzle Bomb SFX");
            trnSprite.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
            ManageScript.changeLayersRecursively(trnSprite, LayerMask.NameToLayer("TransparentFX"));

            // 앵커
            UIAnchor trnAnchor = trnSprite.gameObject.AddComponent<UIAnchor>();
            if (ManageScript.isDebug)
            {
                trnAnchor.runOnlyOnce = false;
            }
            else
            {
                trnAnchor.runOnlyOnce = true; // Only ONCE
            }
            trnAnchor.side = UIAnchor.Side.Center;
            trnAnchor.container = stPuzzle.form.gameObject;

            // 스트레치
            UIStretch trnStretch = trnSprite.gameObject.AddComponent<UIStretch>();
            if (ManageScript.isDebug)
            {
                trnStretch.runOnlyOnce = false;
            }
            else
            {
                trnStretch.runOnlyOnce = true; // Only ONCE
            }
            trnStretch.style = UIStretch.Style.Both;
            trnStretch.relativeSize = new Vector2(8.5f, 8.5f);
            trnStretch.container = MakePuzzle.instance.getPuzzle(indexX, indexY).form.gameObject;

            // Bomb effects share the crash prefab but get a ManageSFXPuzzleBomb component, and
            // isOnce is left at that component's default.
            ManageSFXPuzzleBomb sfx = trnSprite.gameObject.AddComponent<ManageSFXPuzzleBomb>();
            sfx.isLoop = false;
            sfx.aniStateDefaultName = "delete";
            sfx.Initialize(indexX, indexY);

            stPuzzle.sfxBomb = sfx;
        }

        stPuzzle.sfxBomb.SetStartBombPaint();
    }

    /// <summary>
    /// Cancels the bomb phase of an existing bomb effect, and does nothing otherwise.
    /// </summary>
    public void sfxBombCancel()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        if (null == stPuzzle.sfxBomb)
        {
            return;
        }

        stPuzzle.sfxBomb.SetCancelBomb();
    }

    /// <summary>
    /// Ends the bomb phase of an existing bomb effect. fixCrash calls it so that a confirmed cell
    /// closes any bomb animation.
    /// </summary>
    public void sfxBombEnd()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        if (null == stPuzzle.sfxBomb)
        {
            return;
        }

        stPuzzle.sfxBomb.SetEndBomb();
    }

    /// <summary>
    /// Starts the bomb effect for a bomb-item break. It is skipped while the cell holds a crash or
    /// shield effect.
    /// </summary>
    public void sfxBomb()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        UISprite form = stPuzzle.form.gameObject.GetComponent<UISprite>();
        if (false == form.enabled)
        {
            return;
        }
        if (null == stPuzzle.form)
        {
            return;
        }
        if (null != stPuzzle.sfxCrash)
        {
            return;
        }
        if (null != stPuzzle.sfxShield)
        {
            return;
        }
        if (null == stPuzzle.sfxBomb)
        {
            Transform trnSprite = (Transform)Transform.Instantiate(ManageScene.m_Instance.m_PrefabSFX_Puzzle_Crash, new Vector3(0, 0, -20f), Quaternion.identity);
            trnSprite.name = string.Format("Puzzle Bomb SFX");
            trnSprite.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
            ManageScript.changeLayersRecursively(trnSprite, LayerMask.NameToLayer("TransparentFX"));

            // 앵커
            UIAnchor trnAnchor = trnSprite.gameObject.AddComponent<UIAnchor>();
            if (ManageScript.isDebug)
            {
                trnAnchor.runOnlyOnce = false;
            }
            else
            {
                trnAnchor.runOnlyOnce = true; // Only ONCE
            }
            trnAnchor.side = UIAnchor.Side.Center;
            trnAnchor.container = stPuzzle.form.gameObject;

            // 스트레치
            UIStretch trnStretch = trnSprite.gameObject.AddComponent<UIStretch>();
            if (ManageScript.isDebug)
            {
                trnStretch.runOnlyOnce = false;
            }
            else
            {
                trnStretch.runOnlyOnce = true; // Only ONCE
            }
            trnStretch.style = UIStretch.Style.Both;
            trnStretch.relativeSize = new Vector2(8.5f, 8.5f);
            trnStretch.container = MakePuzzle.instance.getPuzzle(indexX, indexY).form.gameObject;

            ManageSFXPuzzleBomb sfx = trnSprite.gameObject.AddComponent<ManageSFXPuzzleBomb>();
            sfx.isLoop = false;
            sfx.aniStateDefaultName = "delete";
            sfx.Initialize(indexX, indexY);

            stPuzzle.sfxBomb = sfx;
        }

        stPuzzle.sfxBomb.SetStartBomb();
    }

    /// <summary>
    /// Vision shares the sfxBomb slot and component with the bomb effects. It selects its own
    /// phases through SetStartVision, SetCancelVision and SetEndVision, and this method cancels
    /// only when that object exists.
    /// </summary>
    public void sfxVisionCancel()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        if (null == stPuzzle.sfxBomb)
        {
            return;
        }

        stPuzzle.sfxBomb.SetCancelVision();
    }

    /// <summary>
    /// Ends the vision phase on the shared bomb effect object, if one exists. fixCrash calls it
    /// together with sfxBombEnd.
    /// </summary>
    public void sfxVisionEnd()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        if (null == stPuzzle.sfxBomb)
        {
            return;
        }

        stPuzzle.sfxBomb.SetEndVision();
    }

    /// <summary>
    /// Starts the vision phase, creating the shared bomb effect if needed. Unlike sfxBomb, it makes
    /// no exclusion check against crash or shield effects.
    /// </summary>
    public void sfxVision()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stPuzzle = MakePuzzle.instance.getPuzzle(indexX, indexY);
        UISprite form = stPuzzle.form.gameObject.GetComponent<UISprite>();
        if (false == form.enabled)
        {
            return;
        }
        if (null == stPuzzle.form)
        {
            return;
        }
        if (null == stPuzzle.sfxBomb)
        {
            Transform trnSprite = (Transform)Transform.Instantiate(ManageScene.m_Instance.m_PrefabSFX_Puzzle_Crash, new Vector3(0, 0, -20f), Quaternion.identity);
            trnSprite.name = string.Format("Puzzle Bomb SFX");
            trnSprite.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
            ManageScript.changeLayersRecursively(trnSprite, LayerMask.NameToLayer("TransparentFX"));

            // 앵커
            UIAnchor trnAnchor = trnSprite.gameObject.AddComponent<UIAnchor>();
            if (ManageScript.isDebug)
            {
                trnAnchor.runOnlyOnce = false;
            }
            else
            {
                trnAnchor.runOnlyOnce = true; // Only ONCE
            }
            trnAnchor.side = UIAnchor.Side.Center;
            trnAnchor.container = stPuzzle.form.gameObject;

            // 스트레치
            UIStretch trnStretch = trnSprite.gameObject.AddComponent<UIStretch>();
            if (ManageScript.isDebug)
            {
                trnStretch.runOnlyOnce = false;
            }
            else
            {
                trnStretch.runOnlyOnce = true; // Only ONCE
            }
            trnStretch.style = UIStretch.Style.Both;
            trnStretch.relativeSize = new Vector2(8.5f, 8.5f);
            trnStretch.container = MakePuzzle.instance.getPuzzle(indexX, indexY).form.gameObject;

            ManageSFXPuzzleBomb sfx = trnSprite.gameObject.AddComponent<ManageSFXPuzzleBomb>();
            sfx.isLoop = false;
            sfx.aniStateDefaultName = "delete";
            sfx.Initialize(indexX, indexY);

            stPuzzle.sfxBomb = sfx;
        }

        stPuzzle.sfxBomb.SetStartVision();
    }

    /// <summary>
    /// 라인 클리어 이펙트
    /// </summary>
    public void OnLineClearCheck()
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        MakePuzzle.stPuzzle stCheck = null;
        bool isClearCheck = true;

        // ------------------------------
        // 1. X축 검수
        // ------------------------------
        stCheck = MakePuzzle.instance.getPuzzle(MakePuzzle.instance.GetPuzzleSizeX(), indexY); // [우측 끝단]

        if (null != stCheck.invokePuzzle)
        {
            if (stCheck.invokePuzzle.isFirstFixCrashX)
            {
                // A cell passes when its state equals resultState. A cell whose answer is Paint
                // also passes while it is Solid or FailCrash, so answer cells left alone or broken
                // by mistake do not block. An unfixed Crash always fails. For example, answers
                // Paint, Crash, Paint pass as Solid, fixed Crash, FailCrash, but fail if the
                // middle cell is an unfixed Crash or still Solid.
                for (int ti = 0; ti <= MakePuzzle.instance.GetPuzzleSizeX(); ti++)
                {
                    MakePuzzle.stPuzzle stLoop = MakePuzzle.instance.getPuzzle(ti, indexY);
                    if (ePuzzleState.Crash == stLoop.invokePuzzle.state && false == stLoop.invokePuzzle.isFixCrash)
                    {
                        isClearCheck = false;
                        break;
                    }
                    else
                    {
                        if (stLoop.invokePuzzle.state != stLoop.invokePuzzle.resultState)
                        {
                            if (ePuzzleState.Paint != stLoop.invokePuzzle.resultState)
                            {
                                isClearCheck = false;
                                break;
                            }
                            else
                            {
                                if (ePuzzleState.Paint == stLoop.invokePuzzle.resultState
                                    && ePuzzleState.FailCrash != stLoop.invokePuzzle.state
                                    && ePuzzleState.Solid != stLoop.invokePuzzle.state)
                                {
                                    isClearCheck = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                // The sweep anchors on the row's last cell, and direction 1 marks it as a row.
                if (isClearCheck)
                {
                    sfxLineClear(stCheck.invokePuzzle, 1);
                    stCheck.invokePuzzle.isFirstFixCrashX = false;
                }
            }
        }

        // ------------------------------
        // 2. Y축 검수
        // ------------------------------
        stCheck = MakePuzzle.instance.getPuzzle(indexX, MakePuzzle.instance.GetPuzzleSizeY()); // [하측 끝단]
        // The flag is reset because the row check may have left it false.
        isClearCheck = true;

        if (null != stCheck.invokePuzzle)
        {
            if (stCheck.invokePuzzle.isFirstFixCrashY)
            {
                // The same pass rules run down the column, over rows 0 through GetPuzzleSizeY. The
                // column's flag lives on its last cell.
                for (int ti = 0; ti <= MakePuzzle.instance.GetPuzzleSizeY(); ti++)
                {
                    MakePuzzle.stPuzzle stLoop = MakePuzzle.instance.getPuzzle(indexX, ti);
                    if (ePuzzleState.Crash == stLoop.invokePuzzle.state && false == stLoop.invokePuzzle.isFixCrash)
                    {
                        isClearCheck = false;
                        break;
                    }
                    else
                    {
                        if (stLoop.invokePuzzle.state != stLoop.invokePuzzle.resultState)
                        {
                            if (ePuzzleState.Paint != stLoop.invokePuzzle.resultState)
                            {
                                isClearCheck = false;
                                break;
                            }
                            else
                            {
                                if (ePuzzleState.Paint == stLoop.invokePuzzle.resultState
                                    && ePuzzleState.FailCrash != stLoop.invokePuzzle.state
                                    && ePuzzleState.Solid != stLoop.invokePuzzle.state)
                                {
                                    isClearCheck = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (isClearCheck)
                {
                    // Direction 2 marks a column sweep; it is rotated and offset differently in
                    // sfxLineClear.
                    sfxLineClear(stCheck.invokePuzzle, 2);
                    stCheck.invokePuzzle.isFirstFixCrashY = false;
                }
            }
        }
    }

    /// <summary>
    /// Spawns one sweep effect along a finished row or column, anchored to the given end cell. It
    /// returns without an effect if MakePuzzle is gone or if that cell is inactive.
    /// </summary>
    public void sfxLineClear(InvokePuzzle puzzle, byte byDirection)
    {
        if (null == MakePuzzle.instance)
        {
            return;
        }

        if (false == puzzle.gameObject.activeSelf)
        {
            return;
        }

        // 부모 존재하지 않는다면 신규 생성
        if (null == parentLineClear)
        {
            // The root gets its own UIRoot, fixed at 1280 pixels high on mobiles, so effects under
            // it are scaled against a constant height.
            parentLineClear = new GameObject("LineClear Root");

            UIRoot uiRoot = parentLineClear.AddComponent<UIRoot>();
            uiRoot.scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
            uiRoot.minimumHeight = 1280;
            uiRoot.maximumHeight = 1280;
            uiRoot.manualHeight = 1280;
        }

        Transform trnSprite = (Transform)Transform.Instantiate(ManageScene.m_Instance.m_PrefabSFX_Puzzle_LineClear, new Vector3(0, 0, -20f), Quaternion.identity);
        trnSprite.name = string.Format("LineClear SFX");
        trnSprite.parent = parentLineClear.transform;
        ManageScript.changeLayersRecursively(trnSprite, LayerMask.NameToLayer("TransparentFX"));

        // Rotation
        if (1 == byDirection)
        {
            trnSprite.localEulerAngles = new Vector3(trnSprite.localEulerAngles.x, trnSprite.localEulerAngles.y, -90);
        }
        else
        {
            trnSprite.localEulerAngles = new Vector3(trnSprite.localEulerAngles.x, trnSprite.localEulerAngles.y, -180);
        }

        // 앵커
        UIAnchor trnAnchor = trnSprite.gameObject.AddComponent<UIAnchor>();
        if (ManageScript.isDebug)
        {
            trnAnchor.runOnlyOnce = false;
        }
        else
        {
            trnAnchor.runOnlyOnce = true; // Only ONCE
        }
        trnAnchor.side = UIAnchor.Side.Center;
        // The relative offset moves the effect by 11 times the end cell's size: right for a row
        // and down for a column, so the sweep lies back over the line.
        if (1 == byDirection)
        {
            trnAnchor.relativeOffset = new Vector2(11.0f, 0);
        }
        else
        {
            trnAnchor.relativeOffset = new Vector2(0, -11.0f);
        }
        trnAnchor.container = puzzle.gameObject;

        // 스트레치
        UIStretch trnStretch = trnSprite.gameObject.AddComponent<UIStretch>();
        if (ManageScript.isDebug)
        {
            trnStretch.runOnlyOnce = false;
        }
        else
        {
            trnStretch.runOnlyOnce = true; // Only ONCE
        }
        trnStretch.style = UIStretch.Style.Both;
        // The length grows with the smaller grid dimension: y = 10 + 15 * ((minSize + 1 - 5) /
        // 20). With a last index of 9 (ten cells), this gives 10 + 15 * 0.25 = 13.75. Five cells
        // give 10, and twenty-five cells give 25. Dividing by 20.0f keeps the fraction, so nothing
        // is truncated.
        int minSize = Mathf.Min(MakePuzzle.instance.GetPuzzleSizeX(), MakePuzzle.instance.GetPuzzleSizeY());
        trnStretch.relativeSize = new Vector2(10.0f, 10.0f + (15.0f * ((minSize + 1 - 5) / 20.0f)));
        trnStretch.container = puzzle.gameObject;

        // No reference to the effect is kept, so each line clear adds a new object under the
        // shared root.
        ManageSFX sfx = trnSprite.gameObject.AddComponent<ManageSFX>();
        sfx.isLoop = false;
    }

    /// <summary>
    /// Protect item. It paints a Solid cell regardless of its answer, saves '0' on normal stages
    /// and plays the bomb-paint effect. Cells in any other state are left alone, and no line check
    /// runs.
    /// </summary>
    public void OnProtect()
    {
        if (state == ePuzzleState.Solid)
        {
            // Bands of five rows and columns alternate like a checkerboard. Both bands odd or both
            // even use shield_block, and exactly one odd uses shield_block_2. For example, indexX
            // 7 (band 1) with indexY 2 (band 0) gives shield_block_2, while indexX 7 with indexY 6
            // (bands 1 and 1) gives shield_block.
            if ((indexX / 5 % 2 == 1)
                || (indexY / 5 % 2 == 1))
            {
                if ((indexX / 5 % 2 == 1)
                && (indexY / 5 % 2 == 1))
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block";
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block_2";
                }
            }
            else
            {
                transform.GetComponent<UISprite>().spriteName = "shield_block";
            }
            transform.GetComponent<UISprite>().color = Color.white;
            state = ePuzzleState.Paint;
            if (ManageScript.MyInformation.typeStage == eStageType.normal)
            {
                ManageScript.MyInformation.SaveSingleData(indexX, indexY, '0');
            }

            dragState = state;
            sfxBombPaint();
        }
    }

    /// <summary>
    /// Vision item on a Solid cell. A Paint answer counts as a wrong break through failCrash.
    /// Otherwise the cell shows the crash look and, outside rule-modify mode, commits Crash and
    /// saves ','. Non-Solid cells are untouched.
    /// </summary>
    public void OnVision()
    {
        if (state == ePuzzleState.Solid)
        {
            if (resultState == ePuzzleState.Paint)
            {
                failCrash();
            }
            else
            {
                if (isFixCrash)
                {
                    transform.GetComponent<UISprite>().spriteName = "crash_block";
                    transform.GetComponent<UISprite>().color = Color.white;
                }
                else
                {
                    runCrash();
                }
                // In rule-modify mode only the visuals change: the state stays Solid and nothing
                // is saved, matching the crash-input path.
                if (false == ManageScript.isRuleModify)
                {
                    state = ePuzzleState.Crash;
                    if (ManageScript.MyInformation.typeStage == eStageType.normal)
                    {
                        ManageScript.MyInformation.SaveSingleData(indexX, indexY, ',');
                    }
                }
                dragState = state;
                sfxVision();
            }

            // isClear is set for both outcomes, including a wrong break.
            if (false == ManageScript.isRuleModify)
            {
                isClear = true;
            }
        }
    }

    /// <summary>
    /// Bomb item. It reveals a Solid cell according to its answer, painting it when the answer is
    /// Paint and breaking it otherwise. Unlike OnVision, it never triggers failCrash.
    /// </summary>
    public void OnBomb()
    {
        MyDebug.Log("OnBomb()");
        if (state == ePuzzleState.Solid)
        {
            if (resultState == ePuzzleState.Paint)
            {
                if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
                {
                    if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block";
                    }
                    else
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block_2";
                    }
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block";
                }
                transform.GetComponent<UISprite>().color = Color.white;
                state = ePuzzleState.Paint;
                if (ManageScript.MyInformation.typeStage == eStageType.normal)
                {
                    ManageScript.MyInformation.SaveSingleData(indexX, indexY, '0');
                }

                dragState = state;
                sfxBombPaint();
            }
            else
            {
                if (isFixCrash)
                {
                    transform.GetComponent<UISprite>().spriteName = "crash_block";
                    transform.GetComponent<UISprite>().color = Color.white;
                }
                else
                {
                    runCrash();
                }
                if (false == ManageScript.isRuleModify)
                {
                    state = ePuzzleState.Crash;
                    if (ManageScript.MyInformation.typeStage == eStageType.normal)
                    {
                        ManageScript.MyInformation.SaveSingleData(indexX, indexY, ',');
                    }
                }

                dragState = state;
                sfxBomb();
            }
        }

        // This sits outside the Solid check, so isClear is set outside rule-modify mode even when
        // the cell was already Paint, Crash or FailCrash.
        if (false == ManageScript.isRuleModify)
        {
            isClear = true;
        }
    }

    /// <summary>
    /// Tap handler. In Paint input it toggles a cell between Solid and Paint. In Crash input it
    /// breaks a Solid cell while the puzzle is not yet solved. A tap never changes a Crash or
    /// FailCrash cell, and dragState is synced to state at the end.
    /// </summary>
    void OnPuzzle()
    {
        if (scriptMakeGame.inputType == eGameInputType.Paint)
        {
            if (state == ePuzzleState.Solid)
            {
                if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
                {
                    // 오른쪽 최하단 사각형 번갈아가면서 그림
                    if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block";
                    }
                    else
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block_2";
                    }
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block";
                }

                transform.GetComponent<UISprite>().color = Color.white;
                state = ePuzzleState.Paint;
                if (ManageScript.MyInformation.typeStage == eStageType.normal)
                {
                    ManageScript.MyInformation.SaveSingleData(indexX, indexY, '0');
                }

                sfxPaintIng();
                // Only the painting direction runs the line check here.
                OnLineClearCheck();
            }
            else if (state == ePuzzleState.Paint)
            {
                if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
                {
                    // 오른쪽 최하단 사각형 번갈아가면서 그림
                    if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                    {
                        transform.GetComponent<UISprite>().spriteName = "block_sample_3";
                    }
                    else
                    {
                        transform.GetComponent<UISprite>().spriteName = "block_sample_3_2";
                    }
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "block_sample_3";
                }

                transform.GetComponent<UISprite>().color = Color.white;
                state = ePuzzleState.Solid;
                if (ManageScript.MyInformation.typeStage == eStageType.normal)
                {
                    // ' ' writes the cell back to untouched in the save.
                    ManageScript.MyInformation.SaveSingleData(indexX, indexY, ' ');
                }

                sfxPaintRestore();
            }
        }
        else if (scriptMakeGame.inputType == eGameInputType.Crash)
        {
            // Once MakePuzzle reports the puzzle solved, crash taps do nothing except the
            // dragState sync at the end.
            if (false == MakePuzzle.instance.isClear())
            {
                if (state == ePuzzleState.Solid)
                {
                    // In rule-modify mode, the crash look and effect are shown without changing
                    // the state or saving.
                    if (ManageScript.isRuleModify)
                    {
                        if (isFixCrash)
                        {
                            transform.GetComponent<UISprite>().spriteName = "crash_block";
                            transform.GetComponent<UISprite>().color = Color.white;
                        }
                        else
                        {
                            runCrash();
                            sfxCrashIng();
                        }
                    }
                    else
                    {
                        // Breaking a cell whose answer is Paint is a mistake. It goes to
                        // failCrash, which sets the state itself.
                        if (resultState == ePuzzleState.Paint)
                        {
                            failCrash();
                        }
                        else
                        {
                            // A fixed cell gets its final sprite back. Otherwise runCrash adds the
                            // blinking overlay, which stays until fixCrash removes it.
                            if (isFixCrash)
                            {
                                transform.GetComponent<UISprite>().spriteName = "crash_block";
                                transform.GetComponent<UISprite>().color = Color.white;
                            }
                            else
                            {
                                runCrash();
                                sfxCrashIng();
                            }
                            state = ePuzzleState.Crash;
                            if (ManageScript.MyInformation.typeStage == eStageType.normal)
                            {
                                ManageScript.MyInformation.SaveSingleData(indexX, indexY, ',');
                            }
                        }
                    }
                }
            }
        }
        dragState = state;
    }

    /// <summary>
    /// Called when the cell drops out of the current drag line. It redraws the sprite for the
    /// committed state, undoing the colorSelect tint. It then cancels whichever effect the drag
    /// started, according to dragState, and resets dragState.
    /// </summary>
    public void OnPuzzleDragLineDelete()
    {
        if (state == ePuzzleState.Solid)
        {
            if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
            {
                if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                {
                    transform.GetComponent<UISprite>().spriteName = "block_sample_3";
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "block_sample_3_2";
                }
            }
            else
            {
                transform.GetComponent<UISprite>().spriteName = "block_sample_3";
            }
            transform.GetComponent<UISprite>().color = Color.white;
        }
        else if (state == ePuzzleState.Paint)
        {
            // 스프라이트 아틀라스가 쌓이는 것을 해결
            if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
            {
                // 오른쪽 최하단 사각형 번갈아가면서 그림
                if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block";
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block_2";
                }
            }
            else
            {
                transform.GetComponent<UISprite>().spriteName = "shield_block";
            }

            transform.GetComponent<UISprite>().color = Color.white;
        }
        else if (state == ePuzzleState.FailCrash)
        {
            transform.GetComponent<UISprite>().spriteName = "fail_block";
            transform.GetComponent<UISprite>().color = Color.white;
        }
        else if (state == ePuzzleState.Crash)
        {
            if (isFixCrash)
            {
                transform.GetComponent<UISprite>().spriteName = "crash_block";
                transform.GetComponent<UISprite>().color = Color.white;
            }
            else
            {
                runCrash();
            }
        }
        // dragState is compared rather than state, because it records which effect the preview
        // started even though the committed state never changed.
        if (dragState == ePuzzleState.Crash)
        {
            sfxCrashCancel();
        }
        else if (dragState == ePuzzleState.Paint)
        {
            sfxPaintCancel();
        }
        dragState = state;
    }

    /// <summary>
    /// Called while the cell is inside the drag line. Solid cells are tinted colorSelect without
    /// any state change, and other states are redrawn. On first entry, dragState moves from Solid
    /// to Paint or Crash and the matching start effect plays.
    /// </summary>
    public void OnPuzzleDragLine()
    {
        if (scriptMakeGame.inputType == eGameInputType.Paint)
        {
            if (state == ePuzzleState.Solid)
            {
                // Only the color changes, so a release or line delete can restore the sprite or
                // commit it.
                transform.GetComponent<UISprite>().color = MakePuzzle.colorSelect;
            }
            else if (state == ePuzzleState.FailCrash)
            {
                transform.GetComponent<UISprite>().spriteName = "fail_block";
                transform.GetComponent<UISprite>().color = Color.white;
            }
            else if (state == ePuzzleState.Paint)
            {
                // 스프라이트 아틀라스가 쌓이는 것을 해결
                if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
                {
                    // 오른쪽 최하단 사각형 번갈아가면서 그림
                    if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block";
                    }
                    else
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block_2";
                    }
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block";
                }

                transform.GetComponent<UISprite>().color = Color.white;
            }
            else if (state == ePuzzleState.Crash)
            {
                if (isFixCrash)
                {
                    transform.GetComponent<UISprite>().spriteName = "crash_block";
                    transform.GetComponent<UISprite>().color = Color.white;
                }
                else
                {
                    runCrash();
                }
            }
            // The dragState check makes the start effect fire once per drag, however often the
            // line is redrawn.
            if (dragState == ePuzzleState.Solid)
            {
                dragState = ePuzzleState.Paint;
                sfxPaint();
            }
        }
        else if (scriptMakeGame.inputType == eGameInputType.Crash)
        {
            if (state == ePuzzleState.Solid)
            {
                transform.GetComponent<UISprite>().color = MakePuzzle.colorSelect;
            }
            else if (state == ePuzzleState.FailCrash)
            {
                transform.GetComponent<UISprite>().spriteName = "fail_block";
                transform.GetComponent<UISprite>().color = Color.white;
            }
            else if (state == ePuzzleState.Paint)
            {
                // 스프라이트 아틀라스가 쌓이는 것을 해결
                if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
                {
                    // 오른쪽 최하단 사각형 번갈아가면서 그림
                    if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block";
                    }
                    else
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block_2";
                    }
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block";
                }

                transform.GetComponent<UISprite>().color = Color.white;
            }
            else if (state == ePuzzleState.Crash)
            {
                if (isFixCrash)
                {
                    transform.GetComponent<UISprite>().spriteName = "crash_block";
                    transform.GetComponent<UISprite>().color = Color.white;
                }
                else
                {
                    runCrash();
                }
            }
            if (dragState == ePuzzleState.Solid)
            {
                dragState = ePuzzleState.Crash;
                sfxCrash();
            }
        }
    }

    /// <summary>
    /// Commits the drag for this cell. Each input type follows the same rules as a tap, except that
    /// painting here never unpaints a cell. It then continues the effect the preview started and
    /// syncs dragState.
    /// </summary>
    public void OnPuzzleDragRelease()
    {
        if (scriptMakeGame.inputType == eGameInputType.Paint)
        {
            if (state == ePuzzleState.Solid)
            {
                if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
                {
                    // 오른쪽 최하단 사각형 번갈아가면서 그림
                    if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block";
                    }
                    else
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block_2";
                    }
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block";
                }

                transform.GetComponent<UISprite>().color = Color.white;
                state = ePuzzleState.Paint;
                if (ManageScript.MyInformation.typeStage == eStageType.normal)
                {
                    ManageScript.MyInformation.SaveSingleData(indexX, indexY, '0');
                }

                // No effect call is made in this branch. The sfxPaintIng call below continues the
                // shield effect started during the drag.
                OnLineClearCheck();
            }
        }
        else if (scriptMakeGame.inputType == eGameInputType.Crash)
        {
            if (false == MakePuzzle.instance.isClear())
            {
                if (state == ePuzzleState.Solid)
                {
                    if (ManageScript.isRuleModify)
                    {
                        // 디자인모드에서 작업중인 것이 있다면 다시 걸어줍니다.
                        if (isFixCrash)
                        {
                            transform.GetComponent<UISprite>().spriteName = "crash_block";
                            transform.GetComponent<UISprite>().color = Color.white;
                        }
                        else
                        {
                            runCrash();
                        }
                    }
                    else
                    {
                        if (resultState == ePuzzleState.Paint)
                        {
                            failCrash();
                        }
                        else
                        {
                            if (isFixCrash)
                            {
                                transform.GetComponent<UISprite>().spriteName = "crash_block";
                                transform.GetComponent<UISprite>().color = Color.white;
                            }
                            else
                            {
                                runCrash();
                            }
                            state = ePuzzleState.Crash;
                            if (ManageScript.MyInformation.typeStage == eStageType.normal)
                            {
                                ManageScript.MyInformation.SaveSingleData(indexX, indexY, ',');
                            }
                        }
                    }
                }
            }
        }

        // sfx 제어
        if (dragState == ePuzzleState.Crash)
        {
            sfxCrashIng();
        }
        else if (dragState == ePuzzleState.Paint)
        {
            sfxPaintIng();
        }

        dragState = state;
    }

    /// <summary>
    /// Preview for an unpaint drag. Paint cells are tinted colorSelect, FailCrash and Crash cells
    /// are redrawn, and Solid cells are left as they are. It does nothing in Crash input and never
    /// touches dragState.
    /// </summary>
    public void OnPuzzleDragPaintDeleteLine()
    {
        if (scriptMakeGame.inputType == eGameInputType.Paint)
        {
            if (state == ePuzzleState.Paint)
            {
                transform.GetComponent<UISprite>().color = MakePuzzle.colorSelect;
            }
            else if (state == ePuzzleState.FailCrash)
            {
                transform.GetComponent<UISprite>().spriteName = "fail_block";
                transform.GetComponent<UISprite>().color = Color.white;
            }
            else if (state == ePuzzleState.Crash)
            {
                if (isFixCrash)
                {
                    transform.GetComponent<UISprite>().spriteName = "crash_block";
                    transform.GetComponent<UISprite>().color = Color.white;
                }
                else
                {
                    runCrash();
                }
            }
        }
    }

    /// <summary>
    /// Commits an unpaint drag. Like the tap toggle, this path writes ' ' on normal stages.
    /// </summary>
    public void OnPuzzleDragPaintDeleteRelease()
    {
        if (scriptMakeGame.inputType == eGameInputType.Paint)
        {
            // Only Paint cells are reverted. Afterward the cell is Solid with dragState Solid, and
            // its shield effect plays the restore phase.
            if (state == ePuzzleState.Paint)
            {
                if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
                {
                    // 오른쪽 최하단 사각형 번갈아가면서 그림
                    if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                    {
                        transform.GetComponent<UISprite>().spriteName = "block_sample_3";
                    }
                    else
                    {
                        transform.GetComponent<UISprite>().spriteName = "block_sample_3_2";
                    }
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "block_sample_3";
                }
                transform.GetComponent<UISprite>().color = Color.white;
                state = ePuzzleState.Solid;
                if (ManageScript.MyInformation.typeStage == eStageType.normal)
                {
                    ManageScript.MyInformation.SaveSingleData(indexX, indexY, ' ');
                }
                dragState = state;

                sfxPaintRestore();
            }
        }
    }

    /// <summary>
    /// Draws the crosshair guide through the row and column of the touch. Cells whose dragState is
    /// not Solid are already in the drag line, so they are skipped to keep their preview. Among the
    /// rest, Solid cells get colorCrossHair and other states are redrawn.
    /// </summary>
    public void OnPuzzleDragCrossHair()
    {
        if (ePuzzleState.Solid == dragState)
        {
            if (state == ePuzzleState.FailCrash)
            {
                transform.GetComponent<UISprite>().spriteName = "fail_block";
                transform.GetComponent<UISprite>().color = Color.white;
            }
            else if (state == ePuzzleState.Paint)
            {
                // 스프라이트 아틀라스가 쌓이는 것을 해결
                if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
                {
                    // 오른쪽 최하단 사각형 번갈아가면서 그림
                    if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block";
                    }
                    else
                    {
                        transform.GetComponent<UISprite>().spriteName = "shield_block_2";
                    }
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block";
                }

                transform.GetComponent<UISprite>().color = Color.white;
            }
            else if (state == ePuzzleState.Crash)
            {
                if (isFixCrash)
                {
                    transform.GetComponent<UISprite>().spriteName = "crash_block";
                    transform.GetComponent<UISprite>().color = Color.white;
                }
                else
                {
                    runCrash();
                }
            }
            else // ePuzzleState.Solid
            {
                transform.GetComponent<UISprite>().color = MakePuzzle.colorCrossHair;
            }
        }
    }

    /// <summary>
    /// Removes the crosshair tint. Solid and Paint cells still tinted colorSelect are skipped,
    /// because they belong to the active drag selection. The rest get their state's sprite back in
    /// white.
    /// </summary>
    public void OnPuzzleDragCrossHairDelete()
    {
        if (state == ePuzzleState.Solid)
        {
            // Only a color equal to colorSelect is kept. Any other tint, including colorCrossHair,
            // is reset below.
            if (MakePuzzle.colorSelect == transform.GetComponent<UISprite>().color)
            {
                return;
            }
            if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
            {
                // 오른쪽 최하단 사각형 번갈아가면서 그림
                if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                {
                    transform.GetComponent<UISprite>().spriteName = "block_sample_3";
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "block_sample_3_2";
                }
            }
            else
            {
                transform.GetComponent<UISprite>().spriteName = "block_sample_3";
            }
            transform.GetComponent<UISprite>().color = Color.white;
        }
        else if (state == ePuzzleState.Paint)
        {
            if (MakePuzzle.colorSelect == transform.GetComponent<UISprite>().color)
            {
                return;
            }
            // 스프라이트 아틀라스가 쌓이는 것을 해결
            if ((indexX / 5 % 2 == 1) || (indexY / 5 % 2 == 1))
            {
                // 오른쪽 최하단 사각형 번갈아가면서 그림
                if ((indexX / 5 % 2 == 1) && (indexY / 5 % 2 == 1))
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block";
                }
                else
                {
                    transform.GetComponent<UISprite>().spriteName = "shield_block_2";
                }
            }
            else
            {
                transform.GetComponent<UISprite>().spriteName = "shield_block";
            }

            transform.GetComponent<UISprite>().color = Color.white;
        }
        else if (state == ePuzzleState.FailCrash)
        {
            transform.GetComponent<UISprite>().spriteName = "fail_block";
            transform.GetComponent<UISprite>().color = Color.white;
        }
        else if (state == ePuzzleState.Crash)
        {
            if (isFixCrash)
            {
                transform.GetComponent<UISprite>().spriteName = "crash_block";
                transform.GetComponent<UISprite>().color = Color.white;
            }
            else
            {
                runCrash();
            }
        }
    }
}
