/*
 * Helper routines for the game scene. A floating score label is spawned, scaled down, faded and
 * raised; each label is queued so that a finish callback can destroy it. Other routines toggle the
 * trail curves, force a single-player win and hand the result data to a reward sound effect that
 * sends it, cycle the tower characters through three slots, react to the tutorial ending and pick
 * a random monster id. All of them read and write the shared ManageScript.MyInformation state.
 */
using UnityEngine;
using System;
using System.Linq;
public partial class MakeGame : MonoBehaviour {
    public void MakeTrailScoreLabel(int nScore)
    {      
        Transform newlabel = null;
        UILabel newUILable = null;
        TweenAlpha alpha = null;
        TweenPosition pos = null;
        TweenScale scale = null;

        // The label is cloned from the scene's NGUI label prefab and placed under ParentObject, so
        // its position and scale below are local to that parent.
        newlabel = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabel, Vector3.zero, Quaternion.identity);
        newlabel.name = string.Format("trailScore");
        newlabel.parent = ParentObject;
        newUILable = newlabel.gameObject.GetComponent<UILabel>();
        newUILable.alignment = NGUIText.Alignment.Center;
        newUILable.pivot = UIWidget.Pivot.Center;
        newUILable.depth = 5;
        // The text is language-table entry 6452 formatted with nScore as its first argument.
        ManageScript.setLabelfromTable(6452, newUILable, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6452].getString(), nScore));

        ManageScript.setLocalPositionXY(newlabel, 0.15f, -0.15f);
        ManageScript.setLocalScaleXY(newlabel, 0.15f, 0.05f);

        // Any tween already on the prefab is destroyed before a new one is added, so only the
        // freshly configured tween drives the label.
        scale = newlabel.gameObject.GetComponent<TweenScale>();
        if (null != scale)
            Destroy(scale);
        scale = newlabel.gameObject.AddComponent<TweenScale>();
        scale.from = new Vector3(1.5f, 1.5f, 1.5f);
        scale.to = new Vector3(1f, 1f, 1f);
        scale.duration = 0.5f;

        alpha = newlabel.gameObject.GetComponent<TweenAlpha>();
        if (null != alpha)
            Destroy(alpha);
        alpha = newlabel.gameObject.AddComponent<TweenAlpha>();
        alpha.from = 1f;
        alpha.to = 0f;
        alpha.duration = 1f;

        pos = newlabel.gameObject.GetComponent<TweenPosition>();
        if (null != pos)
            Destroy(pos);
        pos = newlabel.gameObject.AddComponent<TweenPosition>();

        pos.from = new Vector3(newlabel.localPosition.x, newlabel.localPosition.y, newlabel.localPosition.z);
        // The label rises by one thirtieth of the screen height, e.g. 36 units when
        // MyScreen.height is 1080.
        pos.to = new Vector3(newlabel.localPosition.x, newlabel.localPosition.y + MyScreen.height / 30f, newlabel.localPosition.z);
        pos.duration = 1f;

        // Every label gets the same one-second position tween and is enqueued here, so labels
        // finish in creation order and DelTrailScore's dequeue removes the label whose tween just
        // ended.
        pos.SetOnFinished(DelTrailScore);
        trailScoreQueue.Enqueue(newlabel);

        // setstatus.
        if (null != ManageScript.MyInformation && null != nguiLabelScore)
        {
            // The cast truncates the score, and the format adds thousands separators, e.g. 1234567
            // becomes "1,234,567".
            nguiLabelScore.text = string.Format("{0:#,##0}", (int)ManageScript.MyInformation.score); ;
        }
    }

    // MaketrailScoreLabel에서 사용함.
    private void DelTrailScore()
    {
        Transform someObj = null;
        // Each call is paired with exactly one enqueue in MakeTrailScoreLabel, so the queue is
        // never empty when the callback runs.
        someObj = trailScoreQueue.Dequeue();
        if (null != someObj)
            Destroy(someObj.gameObject);
    }
    public void showTrailCurve(bool isShow)
    {
        // 몹을 모두 없애버리면 곡선을 보이면 안됨.
        if (null == ManageScene.m_Instance.m_MakePuzzle)
            return;
        Transform obj = null;
        ManageCurve mCurve = null;
        int nEnd = ManageScene.m_Instance.m_MakePuzzle.m_ListTrail.Count;
        // The trail list is walked from its last index down to 0, and null entries are skipped.
        while (nEnd-- > 0)
        {
            obj = ManageScene.m_Instance.m_MakePuzzle.m_ListTrail[nEnd];
            if (null == obj)
                continue;
            mCurve = obj.gameObject.GetComponent<ManageCurve>();
            mCurve.setTrailState(isShow);
        }
    }
    public  void forceSingleWin()
    {

        // The stage-clear flag is set before calcBonusScore is called, so the bonus is computed
        // for a cleared stage.
        ManageScript.MyInformation.SetIsStageClear(true);
        int nScoreBonus = ManageScript.MyInformation.calcBonusScore();
        ManageScript.MyInformation.scoreBonus = nScoreBonus;
        updateScore();

        // The reported score already includes the bonus, and the time is divided by 100 and
        // truncated, e.g. 12345 becomes 123.
        object[] parameter = { (byte)1, (int)ManageScript.MyInformation.score + nScoreBonus,
                                    ManageScript.MyInformation.maxCombo,
                                    ManageScript.MyInformation.sumDouble,
                                    ManageScript.MyInformation.curHp,
                                    ManageScript.MyInformation.maxHp,
                                    instance.killMonster,
                                    (int)(instance.currentTime/100.0f)
                             };
        ManageSFXOnce newComp = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_win);
        // SendSingleEnd is attached to the reward effect's result callback together with the
        // parameter array, so the end message goes out through the effect rather than directly
        // from here.
        newComp.sfxRewardResultFunc += networkMain.Instance.net.SendSingleEnd;
        newComp.MethodParameter = parameter;
        sfxBattle.die(ManageSFXBattle.SFXtype.sfx_monster_action);
        if (null != formCurrentMonster)
            Destroy(formCurrentMonster.gameObject);

        // The opponent's HP bar, maximum HP and name are cleared once its form has been destroyed.
        updateOtherHP((float)0);
        ManageScript.MyInformation.maxOtherHp = 0;
        updateOtherName(string.Empty);

        isWinEffect = true;
    }

    //2-4.
    public static bool checkRemainCharacter()
    {
        // Returns true unless the current character is the one in slot 3, the last slot in the
        // rotation.
        return (!(ManageScript.MyInformation.CurrentPlayCharacter == ManageScript.MyInformation.CurrentCharacterSlot3));
    }

    // 2-5.
    private void changeTowerCharacter()
    {
        // The rotation runs from slot 1 to 2 to 3 and back to 1. The timer is restarted only on
        // the first two moves. A character matching no slot stays unchanged.
        if (ManageScript.MyInformation.CurrentPlayCharacter == ManageScript.MyInformation.CurrentCharacterSlot1)
        {
            ManageScript.MyInformation.CurrentPlayCharacter = ManageScript.MyInformation.CurrentCharacterSlot2;
            ManageScene.m_Instance.m_MakeGame.isTimerStart = true;
        }
        else if (ManageScript.MyInformation.CurrentPlayCharacter == ManageScript.MyInformation.CurrentCharacterSlot2)
        {
            ManageScript.MyInformation.CurrentPlayCharacter = ManageScript.MyInformation.CurrentCharacterSlot3;
            ManageScene.m_Instance.m_MakeGame.isTimerStart = true;
        }
        else if (ManageScript.MyInformation.CurrentPlayCharacter == ManageScript.MyInformation.CurrentCharacterSlot3)
        {
            ManageScript.MyInformation.CurrentPlayCharacter = ManageScript.MyInformation.CurrentCharacterSlot1;
        }
        sfxBattle.stopBloodIng();

        stInstanceUserCharacter newCharacter;

        ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter, out newCharacter);
        designData.stDesignCharacter templateCharacter;
        // If the id is missing, TryGetValue leaves templateCharacter at its default value.
        ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(newCharacter.characterId, out templateCharacter);

        byte charGrade = ManageScript.MyInformation.getCharacterGrade(newCharacter.maxLevel);
        short nLevel = ManageScript.MyInformation.getCharacterLevel(newCharacter.exp);

        ManageScript.MyInformation.curOtherLevel = (byte)nLevel;
        ManageScript.MyInformation.curOtherRank = charGrade;
        ManageScript.MyInformation.setMaxHp(newCharacter, templateCharacter);
        // The new character starts with full HP, which matches the HP bar being set to 1.0 below.
        ManageScript.MyInformation.curHp = ManageScript.MyInformation.maxHp;

        updateMyName(ManageScript.MyInformation.design.m_dicDesignLanguage[templateCharacter.m_nNameLanguageId].getString(), 30);
        updateMyHP(1.0f);
        // 캐릭터 이미지 변경.
        UISprite uiSpriteCharacter = formMyCharacter.GetComponentInChildren<UISprite>();
        // The atlas comes from the asset bundle "prefab_c" plus the character id, and the sprite
        // name is "c" plus the id, e.g. id 12 gives "c12".
        uiSpriteCharacter.atlas = (AssetBundleManager.Instance.GetAssetBundle("characterList/", "prefab_c" + newCharacter.characterId) as GameObject).GetComponent<UIAtlas>();
        uiSpriteCharacter.spriteName = string.Format("c" + newCharacter.characterId);
        setMyStat(false);
    }
    // 2-6. 튜토리얼(합성 방법)을 끝낸 이후.
    private void TutorialState(Tutorial.Tutorial_State state, int step)
    {
    }
    //정규전을 클리어해서 생긴 튜토리얼 (강화, 합성, 셔플)을 끝낸 이후.
    private void TowerTutorialState(Tutorial.Tutorial_State state, int step)
    {
        // Both End and Skip count as finishing the tutorial.
        if((state == Tutorial.Tutorial_State.End) || (state == Tutorial.Tutorial_State.Skip)){
            OnClearTowerTutorial();
        }
    }

    private short getRandomMonster(){
        short nRandomStage=0;
        int nIdx = ManageScript.MersenneTwister.Next(1,ManageScript.MyInformation.design.m_dicDesignMonster.Count);
        // The loop counts nIdx down once per entry and takes the m_tId of the entry where it drops
        // below 1, that is, the nIdx-th entry in enumeration order. For example, nIdx 3 selects
        // the third entry.
        foreach(var kvp in ManageScript.MyInformation.design.m_dicDesignMonster){
            nIdx--;
            if(nIdx < 1){
                nRandomStage = kvp.Value.m_tId;
                break;
            }
        }
        return nRandomStage;
    }
}
