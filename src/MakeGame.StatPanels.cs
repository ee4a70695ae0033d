/*
 * Builds and refreshes MakeGame's battle HUD: the stat panel with HP bars and attack, defence and
 * attribute readouts for both sides, the name plates, and the round-win lights for multi stages.
 * MakeStat and MakeMultiRoundLight instantiate prefabs under fixed names, and the other methods
 * find them again with GameObject.Find, returning silently if they are not there, so the Make
 * methods must run first. MakeHP caches the HP sprites, and setMyStat and setOtherStat store
 * myHpLabel and otherHpLabel, which the HP update methods then write to. updateOtherHP(int)
 * applies a signed delta to ManageScript.MyInformation.curOtherHp, plays hit effects, and on a
 * kill advances to the next monster or starts the AI-loss round reset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using LitJson;
using System.Xml.XPath;
using System.Xml.Serialization;


//******************//
// 게임에 관 한 것  //


public partial class MakeGame : MonoBehaviour {

    /// <summary>
    /// Takes a signed change to the opponent's HP: zero or negative values are treated as a hit,
    /// and positive values heal. The result is clamped, shown on the label and bar, and then drives
    /// the monster-advance or round-reset logic.
    /// </summary>
    public void updateOtherHP(int hp)
    {


        // Returning here discards the whole delta, so curOtherHp is not changed or saved until
        // MakeHP has cached the sprite.
        if(null == nguiSpriteOtherHP)
        {
            return;
        }

        if(0 >= hp)
        {
            // Damage as a fraction of max HP decides the sound. With maxOtherHp 300, hp -120 gives
            // 0.4, which plays the multi hit; hp -60 gives 0.2, which plays the single hit. A zero
            // delta gives 0 and plays the single hit.
            float re = (float)(-(hp)) / (float)ManageScript.MyInformation.maxOtherHp;
            if (re > 0.33f)
            {

                sfxBattle.setSFX(ManageSFXBattle.SFXtype.sfx_multi_hit);
            }
            else
            {
                sfxBattle.setSFX(ManageSFXBattle.SFXtype.sfx_hit);

            }

            // The motion played with the hit depends on the stage type: an opponent motion for
            // both multi kinds, a door or monster motion for tower, and a monster motion for
            // everything else.
            if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
            {
                sfxBattle.hitMove(ManageSFXBattle.SFXtype.sfx_other_action);
            } else if(ManageScript.MyInformation.typeStage == eStageType.tower)
            {
                // The door motion is used only when no monster is queued for the floor and the
                // kill count has reached the tower total (for example total 5, killMonster 5);
                // otherwise a normal monster motion plays.
                if(ManageScene.m_Instance.m_MakeGame.floorMonsterQueue.Count == 0 &&
                    ManageScene.m_Instance.m_MakeGame.nTowerMonsterTotalCount- ManageScene.m_Instance.m_MakeGame.killMonster == 0)
                {

                    sfxBattle.hitMove(ManageSFXBattle.SFXtype.sfx_door_action);
                } else
                {

                    sfxBattle.hitMove(ManageSFXBattle.SFXtype.sfx_monster_action);
                }

            } else
            {
                sfxBattle.hitMove(ManageSFXBattle.SFXtype.sfx_monster_action);
            }


        }

        // Clamps the value to the range 0 to maxOtherHp. For example cur 50 with hp -80 gives -30
        // and stores 0, and cur 290 with hp +40 and max 300 stores 300.
        ManageScript.MyInformation.curOtherHp += hp;
        ManageScript.MyInformation.curOtherHp = Mathf.Max(0, ManageScript.MyInformation.curOtherHp);
        ManageScript.MyInformation.curOtherHp = Mathf.Min(ManageScript.MyInformation.maxOtherHp, ManageScript.MyInformation.curOtherHp);

        if (null != otherHpLabel)
        {
            otherHpLabel.text = string.Format("" + ManageScript.MyInformation.curOtherHp);
        }

        // Multiplying by 1.0f first makes the division floating point. With cur 150 and max 300
        // the result is 0.5, whereas integer division would give 0.
        float fillAmount = (float)1.0f * ManageScript.MyInformation.curOtherHp / ManageScript.MyInformation.maxOtherHp;
        nguiSpriteOtherHP.fillAmount = fillAmount;
        setOtherHpFillAmount(fillAmount);

        // Opponent defeated. Single-player stages move on to the next monster here, while multi_ai
        // starts its round reset.
        if (0 >= ManageScript.MyInformation.curOtherHp)
        {

            if(ManageScript.MyInformation.typeStage != eStageType.multi && ManageScript.MyInformation.typeStage != eStageType.multi_ai)
            {
                
                // Destroys the ManageSFXBattle.objIgnore object before advancing, and clears the
                // static reference so later checks see it as gone.
                if (null!= ManageSFXBattle.objIgnore)
                {
                    Destroy(ManageSFXBattle.objIgnore);
                    ManageSFXBattle.objIgnore = null;
                }

                // Outside tower, every kill calls nextMonster. In tower it is called only while
                // monsters remain: total 5 with 4 killed leaves 1, so it advances, but 5 with 5
                // killed does not.
                if(ManageScript.MyInformation.typeStage != eStageType.tower ||
                    ManageScene.m_Instance.m_MakeGame.nTowerMonsterTotalCount - ManageScene.m_Instance.m_MakeGame.killMonster >= 1)
                {
                    instance.nextMonster();
                }
            }

            // The two flags make this block run once per round even if further hits arrive at zero
            // HP. The flags are set here, and this file does not clear them.
            if (ManageScript.MyInformation.typeStage == eStageType.multi_ai && !isStartResetAIlose && !isStartResetAIwin)
            {
                isStartResetAIlose = true;
                // Picks a new puzzle size for the next round between 10 and 12 on each axis.
                ManageScript.MyInformation.byPuzzleSizeX = (byte)NGUITools.RandomRange(10, 12);
                ManageScript.MyInformation.byPuzzleSizeY = (byte)NGUITools.RandomRange(10, 12);
                // The play count is incremented first, so its new value minus one indexes the
                // current round: the first round writes pvpResult[0], the second pvpResult[1].
                ++ManageScript.MyInformation.pvpPlayCount;
                ManageScript.MyInformation.pvpResult[ManageScript.MyInformation.pvpPlayCount - 1] = 1;
                // This is the string form of StartCoroutine, so it needs a coroutine named exactly
                // resetAIlose on this MonoBehaviour.
                StartCoroutine("resetAIlose");

                
            }

        } 
        else
        {

            // Opponent still alive. objIgnore is removed in this branch as well, so it never
            // outlives a single HP update.
            if (null != ManageSFXBattle.objIgnore)
            {
                Destroy(ManageSFXBattle.objIgnore);
                ManageSFXBattle.objIgnore = null;
            }

            // The opponent survived, but a cleared puzzle with no damage still pending also
            // advances to the next monster. This applies to every stage type except tower, multi
            // and multi_ai.
            if (MakePuzzle.instance.isClear() &&
                ManageScript.MyInformation.nRemainDamage == 0 && ManageScript.MyInformation.typeStage != eStageType.tower &&
                ManageScript.MyInformation.typeStage != eStageType.multi_ai &&
                ManageScript.MyInformation.typeStage != eStageType.multi)
            {

                instance.nextMonster();
            }
        }

        // Normal stages persist their state after every HP change.
        if (ManageScript.MyInformation.typeStage == eStageType.normal)
        {
            ManageScript.MyInformation.SaveSingleData();
        }
    }
    /// <summary>
    /// Sets the player's HP bar from a fraction between 0 and 1, not from a delta. Values outside
    /// that range are ignored without any change.
    /// </summary>
    public void updateMyHP(float hp)
    {

        if (null == nguiSpriteMyHP)
        {
            return;
        }

        if (1.0f < hp || 0.0f > hp)
        {
            return;
        }

        nguiSpriteMyHP.fillAmount = hp;

        // Passes the gap between the back bar's current fill and the new fill. For example, back
        // 0.8 and new 0.6 passes 0.2.
        setMyHpFillAmount(nguiSpriteMyHpBack.fillAmount - hp);

        if (null != myHpLabel)
        {
            // The label shows MyInformation.curHp, which this method does not change, so callers
            // must update curHp before calling it.
            myHpLabel.text = string.Format("" + ManageScript.MyInformation.curHp);
        }

        if (ManageScript.MyInformation.typeStage == eStageType.normal)
        {
            ManageScript.MyInformation.SaveSingleData();
        }
    }
    /// <summary>
    /// Float overload: sets the opponent bar directly from a fraction and leaves curOtherHp
    /// untouched. It plays no effects and does no advancing. Unlike updateMyHP, it passes the
    /// fraction itself to setOtherHpFillAmount.
    /// </summary>
    public void updateOtherHP(float hp)
    {

        if (null == nguiSpriteOtherHP)
        {
            return;
        }

        if (1.0f < hp || 0.0f > hp)
        {
            return;
        }

        nguiSpriteOtherHP.fillAmount = hp;
        setOtherHpFillAmount(hp);

        if (null != otherHpLabel)
        {
            otherHpLabel.text = string.Format("" + ManageScript.MyInformation.curOtherHp);
        }

        // The save is also gated on instance.isMake, unlike the two other HP updates.
        if (instance.isMake && ManageScript.MyInformation.typeStage == eStageType.normal)
        {
            ManageScript.MyInformation.SaveSingleData();
        }

    }

    /// <summary>
    /// The instance is named "stat" because setMyStat, setOtherStat and MakeHP locate the panel by
    /// that exact name. Renaming it makes all three return without doing anything.
    /// </summary>
    void MakeStat()
    {
        GameObject obj = NGUITools.AddChild(ParentObject.gameObject, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_InGame_Stat") as GameObject);
        obj.name = "stat";
        obj.transform.localScale = new Vector3(1.41f, 1.41f, 1.41f);
 
    }

    void MakeMultiRoundLight()
    {
        // Named so that setMultiRoundLight can find it with GameObject.Find.
        GameObject obj = NGUITools.AddChild(ParentObject.gameObject, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_Multi_RoundLight") as GameObject);
        obj.name = "multiRoundLight";

    }

    /// <summary>
    /// Shows up to two win markers for each side. In multi, the player's count is pvpWinCount and
    /// the opponent's is the remaining plays: 3 plays with 1 win gives my 1 and other 2. multi_ai
    /// uses the AI's loss and win counts instead.
    /// </summary>
    public void setMultiRoundLight()
    {
        GameObject light = GameObject.Find("multiRoundLight");

        if (null == light)
        {
            return;
        }

        // The lights are hidden on every stage type other than multi and multi_ai.
        if(ManageScript.MyInformation.typeStage != eStageType.multi && ManageScript.MyInformation.typeStage != eStageType.multi_ai)
        {
            light.SetActive(false);
            return;
        }

        int myC = 0;
        int otherC = 0;

        if (ManageScript.MyInformation.typeStage == eStageType.multi)
        {
            myC = ManageScript.MyInformation.pvpWinCount;
            otherC = ManageScript.MyInformation.pvpPlayCount - ManageScript.MyInformation.pvpWinCount;
        } else if (ManageScript.MyInformation.typeStage == eStageType.multi_ai)
        {
            if (null == AiPvp.m_instance)
            {
                return;
            }
            myC = AiPvp.m_instance.m_AIloseCount;
            otherC = AiPvp.m_instance.m_AIwinCount;
        }

        // Child "1" is lit once a side's count reaches 1, and child "2" once it reaches 2. Counts
        // above 2 light both, and 0 lights neither.
        for (int i = 1; i <= 2; i++)
        {
            UISprite my = light.transform.Find("my").Find(string.Format("{0}", i)).Find("win").GetComponent<UISprite>();
            UISprite other = light.transform.Find("other").Find(string.Format("{0}", i)).Find("win").GetComponent<UISprite>();

            if(myC >= i)
            {
                my.gameObject.SetActive(true);
            }
            else
           
            {
                my.gameObject.SetActive(false);
            }

            if(otherC >= i)
            {
                other.gameObject.SetActive(true);
            } else
            {
                other.gameObject.SetActive(false);
            }

        }


    }


    /// <summary>
    /// Fills the player's half of the stat panel, or hides it when isDisable is true. updateMyName
    /// uses that path for an empty name.
    /// </summary>
    public void setMyStat(bool isDisable = false)
    {
        GameObject parent = GameObject.Find("stat");

        if (null == parent)
        {
            return;
        }

        GameObject root = parent.transform.Find("my").gameObject;

        UILabel atk = root.transform.Find("atk").Find("label").GetComponent<UILabel>();
        UILabel def = root.transform.Find("def").Find("label").GetComponent<UILabel>();
        UILabel hp = root.transform.Find("hp").Find("label").GetComponent<UILabel>();
        GameObject hpObj = root.transform.Find("hp").gameObject;
        UISprite attr = root.transform.Find("attr").GetComponent<UISprite>();

        // The disable path hides attack, defence, HP and attribute, and returns before any
        // character lookup.
        if (isDisable)
        {
            if (null != atk.parent)
            {
                atk.parent.gameObject.SetActive(false);
            }
            if (null != def.parent)
            {
                def.parent.gameObject.SetActive(false);
            }
            if (null != hpObj)
            {
                hpObj.SetActive(false);
            }
            if (null != attr)
            {
                attr.gameObject.SetActive(false);
            }

            return;
        }

        stInstanceUserCharacter isChar;
        // Resolves the current play character's instance, then looks up its design entry by
        // characterId to get its attribute.
        ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter, out isChar);
        designData.stDesignCharacter dChar;
        ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(isChar.characterId, out dChar);

        // Each label is formatted from a language-table string with the computed value as its
        // argument. The result is then passed back through setLabelfromTable under the same key.
        atk.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5951].getString(),
            BattleCalculation.getAttackStatValue(true, ManageScript.MyInformation.typeStage, isChar.idx));
        def.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5952].getString(),
            BattleCalculation.getDefendStatValue(true, ManageScript.MyInformation.typeStage, isChar.idx));
        hp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5953].getString(),
            BattleCalculation.getMaxHp(isChar.idx));
        attr.spriteName = ManageScript.MyInformation.getAttributeSpriteName(dChar.m_byAttribute);

        ManageScript.setLabelfromTable(5951, atk, atk.text);
        ManageScript.setLabelfromTable(5952, def, def.text);
        ManageScript.setLabelfromTable(5953, hp, hp.text);

        // Stored so that updateOtherHP and updateMyHP write into this label.
        myHpLabel = hp;

        // Attack, defence and attribute stay visible only on multi, multi_ai and tower, so other
        // stages show HP alone.
        if (ManageScript.MyInformation.typeStage != eStageType.multi && ManageScript.MyInformation.typeStage != eStageType.multi_ai && ManageScript.MyInformation.typeStage != eStageType.tower)
        {
            if (null != atk.parent)
            {
                atk.parent.gameObject.SetActive(false);
            }
            if (null != def.parent)
            {
                def.parent.gameObject.SetActive(false);
            }
            if(null != attr)
            {
                attr.gameObject.SetActive(false);
            }

        }

    }
    /// <summary>
    /// Fills the opponent's half of the panel. _type chooses where the values come from, but the
    /// hiding rule at the end reads MyInformation.typeStage.
    /// </summary>
    public void setOtherStat(eStageType _type, bool isDisable = false)
    {
        GameObject parent = GameObject.Find("stat");

        if (null == parent)
        {
            return;
        }

        GameObject root = parent.transform.Find("other").gameObject;

        UILabel atk = root.transform.Find("atk").Find("label").GetComponent<UILabel>();
        UILabel def = root.transform.Find("def").Find("label").GetComponent<UILabel>();
        UILabel hp = root.transform.Find("hp").Find("label").GetComponent<UILabel>();
        GameObject hpObj = root.transform.Find("hp").gameObject;
        UISprite attr = root.transform.Find("attr").GetComponent<UISprite>();

        if (isDisable)
        {
            if (null != atk.parent)
            {
                atk.parent.gameObject.SetActive(false);
            }
            if (null != def.parent)
            {
                def.parent.gameObject.SetActive(false);
            }
            if (null != hpObj)
            {
                hpObj.SetActive(false);
            }
            if (null != attr)
            {
                attr.gameObject.SetActive(false);
            }

            return;
        }

        // The multi and multi_ai branches are identical. Both read the opponent character
        // tPvpOtherCharacter and compute max HP at curOtherLevel.
        if (_type == eStageType.multi)
        {
            designData.stDesignCharacter dChar;
            ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(ManageScript.MyInformation.tPvpOtherCharacter, out dChar);

            atk.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5951].getString(),
                BattleCalculation.getAttackStatValue(false, _type, ManageScript.MyInformation.tPvpOtherCharacter));
            def.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5952].getString(),
                BattleCalculation.getDefendStatValue(false, _type, ManageScript.MyInformation.tPvpOtherCharacter));
            hp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5953].getString(),
                BattleCalculation.getMaxHp(ManageScript.MyInformation.tPvpOtherCharacter, ManageScript.MyInformation.curOtherLevel));
            attr.spriteName = ManageScript.MyInformation.getAttributeSpriteName(dChar.m_byAttribute);

            ManageScript.setLabelfromTable(5951, atk, atk.text);
            ManageScript.setLabelfromTable(5952, def, def.text);
            ManageScript.setLabelfromTable(5953, hp, hp.text);

        } else if( _type == eStageType.multi_ai)
        {

            designData.stDesignCharacter dChar;
            ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(ManageScript.MyInformation.tPvpOtherCharacter, out dChar);

            atk.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5951].getString(),
                BattleCalculation.getAttackStatValue(false, _type, ManageScript.MyInformation.tPvpOtherCharacter));
            def.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5952].getString(),
                BattleCalculation.getDefendStatValue(false, _type, ManageScript.MyInformation.tPvpOtherCharacter));
            hp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5953].getString(),
                BattleCalculation.getMaxHp(ManageScript.MyInformation.tPvpOtherCharacter, ManageScript.MyInformation.curOtherLevel));
            attr.spriteName = ManageScript.MyInformation.getAttributeSpriteName(dChar.m_byAttribute);

            ManageScript.setLabelfromTable(5951, atk, atk.text);
            ManageScript.setLabelfromTable(5952, def, def.text);
            ManageScript.setLabelfromTable(5953, hp, hp.text);
        } else if( _type == eStageType.tower || _type == eStageType.normal)
        {
            // Monster stats are shown only when selectMonster is positive; otherwise the labels
            // keep their previous text. HP here comes straight from the monster's design m_tHp
            // rather than from BattleCalculation.
            if(selectMonster > 0)
            {
                designData.stDesignMonster dMon;
                ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue((Int16)selectMonster, out dMon);

                atk.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5951].getString(),
                    BattleCalculation.getAttackStatValue(false, _type, selectMonster));
                def.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5952].getString(),
                    BattleCalculation.getDefendStatValue(false, _type, selectMonster));
                hp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5953].getString(),
                    dMon.m_tHp);
                attr.spriteName = ManageScript.MyInformation.getAttributeSpriteName(dMon.m_byAttribute);

                ManageScript.setLabelfromTable(5951, atk, atk.text);
                ManageScript.setLabelfromTable(5952, def, def.text);
                ManageScript.setLabelfromTable(5953, hp, hp.text);
            }
        }

        // Assigned even when no branch refreshed the labels, so HP updates still reach the label.
        otherHpLabel = hp;
        if (ManageScript.MyInformation.typeStage != eStageType.multi && ManageScript.MyInformation.typeStage != eStageType.multi_ai && ManageScript.MyInformation.typeStage != eStageType.tower)
        {
            if (null != atk.parent)
            {
                atk.parent.gameObject.SetActive(false);
            }
            if (null != def.parent)
            {
                def.parent.gameObject.SetActive(false);
            }

            if (null != attr)
            {
                attr.gameObject.SetActive(false);
            }

        }
        
    }

    /// <summary>
    /// Caches the front ("HP") and back ("HP1") bar sprites for both sides, plus the player's HP
    /// label, from the "stat" panel. The HP update methods return early until this has run.
    /// </summary>
    public void MakeHP()
    {
        GameObject parent = GameObject.Find("stat");

        if (null == parent)
        {
            return;
        }

        Transform hpObj = parent.transform.FindChild("my").FindChild("hp");
        nguiSpriteMyHP = hpObj.FindChild("HP").GetComponent<UISprite>();
        nguiSpriteMyHpBack = hpObj.FindChild("HP1").GetComponent<UISprite>();
        labelMyHP = hpObj.FindChild("label").GetComponent<UILabel>();

        hpObj = parent.transform.FindChild("other").FindChild("hp");
        nguiSpriteOtherHP = hpObj.FindChild("HP").GetComponent<UISprite>();
        nguiSpriteOtherHpBack = hpObj.FindChild("HP1").GetComponent<UISprite>();

    }

    /// <summary>
    /// An empty name means no player: the stats are hidden and the label component and name plate
    /// are destroyed. After that, Unity's null comparison makes later name calls return at the
    /// first check. A null name does not equal string.Empty and takes the normal path.
    /// </summary>
    public void updateMyName(string name, int tableKey)
    {
        UILabel label = nguiLabelMyName;

        if (null == label)
        {
            return;
        }

        if (string.Empty == name)
        {
            setMyStat(true);
            Destroy(label);
            if (null != MyNameBackForm)
            {
                Destroy(MyNameBackForm.gameObject);
            }

            return;
        }

        // The label gets a wide box before the text is applied, so the measurement below reflects
        // the new text. The width then becomes the printed width plus 111: printed 180×30 becomes
        // 291×31.
        label.SetDimensions(500, 100);
        ManageScript.setLabelfromTable(tableKey, label, name);
        label.SetDimensions((int)label.printedSize.x + 1 + 110, (int)label.printedSize.y + 1);
    }

    /// <summary>
    /// Sets raw text with a font size scaled to screen width. For example, 20 × 1440 / 720 gives
    /// 40.
    /// </summary>
    public void updateMyName(string name)
    {
        UILabel label = nguiLabelMyName;

        if (null == label)
        {
            return;
        }

        if (string.Empty == name)
        {
            setMyStat(true);
            Destroy(label);
            if (null != MyNameBackForm)
            {
                Destroy(MyNameBackForm.gameObject);
            }


            return;
        }

        label.text = name;
        label.fontSize = (int)(20 * MyScreen.width / ManageScript.targetResolution_Width);
        label.SetDimensions((int)label.printedSize.x + 1 + 110, (int)label.printedSize.y + 1);
    }

    /// <summary>
    /// The text comes entirely from the language table. This overload has no empty-name handling.
    /// </summary>
    public void updateMyName(int tableKey)
    {
        UILabel label = nguiLabelMyName;

        if (null == label)
        {
            return;
        }

        label.SetDimensions(500, 100);
        ManageScript.setLabelfromTable(tableKey, label);


        label.fontSize = (int)(20 * MyScreen.width / ManageScript.targetResolution_Width);
        label.SetDimensions((int)label.printedSize.x + 1 + 110, (int)label.printedSize.y + 1);
    }
    /// <summary>
    /// Opponent counterpart of updateMyName(string, int). The empty-name path hides the opponent
    /// stats for the current stage type.
    /// </summary>
    public void updateOtherName(string name, int tableKey)
    {
        UILabel label = nguiLabelOtherName;

        if (null == label)
        {
            return;
        }

        if (string.Empty == name)
        {
            setOtherStat(ManageScript.MyInformation.typeStage, true);
            Destroy(label);
            if (null != OtherNameBackForm)
            {
                Destroy(OtherNameBackForm.gameObject);
            }

            return;
        }

        label.SetDimensions(500, 100);
        ManageScript.setLabelfromTable(tableKey, label, name);        
        label.SetDimensions((int)label.printedSize.x + 1 + 110, (int)label.printedSize.y + 1);
    }

    /// <summary>
    /// Opponent counterpart of updateMyName(string).
    /// </summary>
    public void updateOtherName(string name)
    {
        UILabel label = nguiLabelOtherName;

        if (null == label)
        {
            return;
        }

        if (string.Empty == name)
        {
            setOtherStat(ManageScript.MyInformation.typeStage, true);
            Destroy(label);
            if (null != OtherNameBackForm)
            {
                Destroy(OtherNameBackForm.gameObject);
            }




            return;
        }
        label.text = name;
        label.fontSize = (int)(20 * MyScreen.width / ManageScript.targetResolution_Width);
        label.SetDimensions((int)label.printedSize.x + 1 + 110, (int)label.printedSize.y + 1);
    }

    /// <summary>
    /// Unlike updateMyName(int), this overload does not widen the label to 500×100 before applying
    /// the table text.
    /// </summary>
    public void updateOtherName(int tableKey)
    {
        UILabel label = nguiLabelOtherName;

        if (null == label)
        {
            return;
        }
        ManageScript.setLabelfromTable(tableKey, label);
        label.fontSize = (int)(20 * MyScreen.width / ManageScript.targetResolution_Width);
        label.SetDimensions((int)label.printedSize.x + 1 + 110, (int)label.printedSize.y + 1);
    }


    //2.0
    public void MakeName()
    {
        // Creates four objects: the player's name label and its back plate, then the opponent's.
        // Each plate is stretched to its label and anchored near the top of the screen. The labels
        // and plates are stored in fields for the update*Name methods.
        Transform obj = null;
        UISprite nguiSprite = null;
        UIAnchor nguiAnchor = null;
        UIStretch nguiStretch = null;

        TweenRotation nguiTween = null;

        UILabel nguiLabel = null;

        // The label sits at z -18 with depth 2, and the plate at z -17 with depth 1, so the text
        // draws over the plate.
        obj = (Transform)Instantiate(PrefabNGUILabel, new Vector3(0.0f, 0.0f, -18.0f), Quaternion.identity);
        obj.name = string.Format("My Name Text");
        obj.parent = ParentObject;

        nguiLabel = obj.gameObject.GetComponent<UILabel>();
        nguiLabel.fontSize = 28;
        nguiLabel.text = "ROBIN HOOD";
        nguiLabel.depth = 2;
        nguiLabel.pivot = UIWidget.Pivot.BottomLeft;

        nguiLabel.maxLineCount = 1;

        // The label is sized from its initial text, using the same 111-pixel padding rule as the
        // update*Name methods.
        nguiLabel.SetDimensions((int)nguiLabel.printedSize.x + 1 + 110, (int)nguiLabel.printedSize.y + 1);

        nguiLabelMyName = nguiLabel;


        nguiAnchor = obj.gameObject.GetComponent<UIAnchor>();
        nguiAnchor.side = UIAnchor.Side.TopLeft;
        nguiAnchor.relativeOffset = new Vector2(0.05f, -0.17f); // 조절 w로 조절

        // In debug builds the anchor keeps re-evaluating, so offsets can be tuned while running;
        // otherwise it positions only once.
        if (ManageScript.isDebug)
        {
            nguiAnchor.runOnlyOnce = false;
        }
        else
        {
            nguiAnchor.runOnlyOnce = true;
        }

        obj = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0.0f, 0.0f, -17.0f), Quaternion.identity);
        obj.name = string.Format("My Name");
        obj.parent = ParentObject;

        // Stored so that updateMyName can destroy the plate for an empty name.
        MyNameBackForm = obj;

        nguiSprite = obj.gameObject.GetComponent<UISprite>();
        nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        nguiSprite.spriteName = string.Format("character_name_bar");
        nguiSprite.type = UISprite.Type.Sliced;
        nguiSprite.depth = 1;
        nguiSprite.pivot = UIWidget.Pivot.BottomLeft;
        nguiAnchor = obj.gameObject.GetComponent<UIAnchor>();
        nguiAnchor.side = UIAnchor.Side.TopLeft;
        nguiAnchor.relativeOffset = new Vector2(0.0f, -0.17f); // 조절 w로 조절
        if (ManageScript.isDebug)
        {
            nguiAnchor.runOnlyOnce = false;
        }
        else
        {
            nguiAnchor.runOnlyOnce = true;
        }

        // The plate stretches on both axes to the label's object, so its size follows the label
        // dimensions set above.
        nguiStretch = obj.gameObject.GetComponent<UIStretch>();
        nguiStretch.style = UIStretch.Style.Both;
        nguiStretch.container = nguiLabelMyName.gameObject;
        if (ManageScript.isDebug)
        {
            nguiStretch.runOnlyOnce = false;
        }
        else
        {
            nguiStretch.runOnlyOnce = true;
        }



        obj = (Transform)Instantiate(PrefabNGUILabel, new Vector3(0.0f, 0.0f, -18.0f), Quaternion.identity);
        obj.name = string.Format("Other Name Text");
        obj.parent = ParentObject;

        nguiLabel = obj.gameObject.GetComponent<UILabel>();
        nguiLabel.fontSize = 28;
        nguiLabel.text = "TREASURE HUNTER";
        nguiLabel.depth = 2;
        // The right pivot at an x offset of 0.95 makes the opponent label grow leftward from near
        // the right edge.
        nguiLabel.pivot = UIWidget.Pivot.BottomRight;

        nguiLabel.maxLineCount = 1;

        nguiLabel.SetDimensions((int)nguiLabel.printedSize.x + 1 + 110, (int)nguiLabel.printedSize.y + 1);

        nguiLabelOtherName = nguiLabel;

        nguiAnchor = obj.gameObject.GetComponent<UIAnchor>();
        nguiAnchor.side = UIAnchor.Side.TopLeft;
        nguiAnchor.relativeOffset = new Vector2(0.95f, -0.17f); // 조절 w로 조절

        if (ManageScript.isDebug)
        {
            nguiAnchor.runOnlyOnce = false;
        }
        else
        {
            nguiAnchor.runOnlyOnce = true;
        }

        obj = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0.0f, 0.0f, -17.0f), Quaternion.identity);
        obj.name = string.Format("Other Name");
        obj.parent = ParentObject;

        OtherNameBackForm = obj;

        nguiSprite = obj.gameObject.GetComponent<UISprite>();
        nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
        nguiSprite.spriteName = string.Format("character_name_bar");
        nguiSprite.type = UISprite.Type.Sliced;
        nguiSprite.depth = 1;
        nguiSprite.pivot = UIWidget.Pivot.BottomLeft;
        nguiAnchor = obj.gameObject.GetComponent<UIAnchor>();
        nguiAnchor.side = UIAnchor.Side.TopLeft;
        // The plate is anchored at the right edge with a left pivot. The 180° Y rotation below
        // mirrors it so that it extends leftward under the label.
        nguiAnchor.relativeOffset = new Vector2(1.0f, -0.17f); // 조절 w로 조절
        if (ManageScript.isDebug)
        {
            nguiAnchor.runOnlyOnce = false;
        }
        else
        {
            nguiAnchor.runOnlyOnce = true;
        }

        nguiStretch = obj.gameObject.GetComponent<UIStretch>();
        nguiStretch.style = UIStretch.Style.Both;
        nguiStretch.container = nguiLabelOtherName.gameObject;
        if (ManageScript.isDebug)
        {
            nguiStretch.runOnlyOnce = false;
        }
        else
        {
            nguiStretch.runOnlyOnce = true;
        }

        nguiTween = obj.gameObject.GetComponent<TweenRotation>();
        // Setting from and to to the same value makes the tween hold a fixed 180° rotation rather
        // than animate.
        nguiTween.from = nguiTween.to = new Vector3(0.0f, 180.0f, 0.0f);

    }

    /// <summary>
    /// Only stores the value; nothing on screen is refreshed here.
    /// </summary>
    public void updateTimeLimit(int _nTimeLimit)
    {
        nTimeLimit = _nTimeLimit;

    }
}
