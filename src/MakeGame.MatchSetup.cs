/*
 * Builds the match screen and runs its start-up sequence. Make resets per-match state and restores
 * any retry snapshot. It then calls the Make* builders in a fixed order and picks how the match
 * begins: an item tutorial popup, a single or tower tutorial, or the battle start effect.
 * MakeProgress and MakeArrow store the widgets they create in fields, which the later update and
 * showArrow calls read. The tutorial methods share one hold timer: OnUpdateTutorial advances it,
 * OnUpdateSingleTutorial uses it to animate the finger, and OnClearSingleTutorial tears the
 * tutorial down and reports it finished.
 */
using LitJson;
using UnityEngine;

public partial class MakeGame : MonoBehaviour
{
    /// <summary>
    /// Maps progress 0..1 onto a fill of 0.5..1.0, so 0.4 gives 0.5 + 0.2 = 0.7. A value outside
    /// 0..1 is ignored and the previous fill stays. The null check makes the call do nothing before
    /// MakeProgress, or in stages where MakeProgress returns early and leaves the field unset.
    /// </summary>
    public void updateMyProgress(float fProgress)
    {
        if (null == nguiSpriteMyProgress) return;

        if (1.0f < fProgress || 0.0f > fProgress) return;

        // The ring starts half filled at 0.5, which is the value MakeProgress sets, so progress
        // only fills the remaining half.
        nguiSpriteMyProgress.fillAmount = 0.5f + (fProgress / 2.0f);
    }
    /// <summary>
    /// Same mapping as updateMyProgress, for the opponent ring. The two sprites differ only in the
    /// invert flag set in MakeProgress.
    /// </summary>
    public void updateOtherProgress(float fProgress)
    {
        if (null == nguiSpriteOtherProgress) return;

        if (1.0f < fProgress || 0.0f > fProgress) return;

        nguiSpriteOtherProgress.fillAmount = 0.5f + (fProgress / 2.0f);
    }

    /// <summary>
    /// Only multi and multi_ai stages get progress rings. Other stages return here without touching
    /// the progress fields.
    /// </summary>
    public void MakeProgress()
    {
        if (eStageType.multi != ManageScript.MyInformation.typeStage &&
            eStageType.multi_ai != ManageScript.MyInformation.typeStage)
            return;

        // Every widget below takes its atlas from this bundle path and asset name.
        const string sUiPath = "game_renewal_01/";
        const string sAssetName = "Prefab_UI_01_Image";

        Transform objObject;
        UISprite nguiSprite;
        UIAnchor nguiAnchor;
        UIStretch nguiStretch;
        BoxCollider objBoxCollider;

#region Progress Back
        // All four widgets come from one NGUI prefab and get the same anchor offset and relative
        // size, so they cover the same screen area. The z values (-19 for the backs, -20 for the
        // bars) and the depths (3, 4, 4, 5) set the stacking order.
        objObject = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0.0f, 0.0f, -19.0f), Quaternion.identity);
        objObject.name = string.Format("Progress Back");
        objObject.parent = ParentObject;

        nguiSprite = objObject.gameObject.GetComponent<UISprite>();
        nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle(sUiPath, sAssetName) as GameObject).GetComponent<UIAtlas>();
        nguiSprite.spriteName = "m_progress_ui";
        nguiSprite.type = UISprite.Type.Simple;
        nguiSprite.depth = 3;
        nguiSprite.pivot = UIWidget.Pivot.TopLeft;

        nguiAnchor = objObject.gameObject.GetComponent<UIAnchor>();
        nguiAnchor.side = UIAnchor.Side.TopLeft;
        nguiAnchor.relativeOffset = new Vector2(0.053f, -0.236f);
        nguiAnchor.runOnlyOnce = false;

        nguiStretch = objObject.gameObject.GetComponent<UIStretch>();
        nguiStretch.style = UIStretch.Style.Both;
        nguiStretch.relativeSize = new Vector2(0.2115f, 0.121f);
        nguiStretch.runOnlyOnce = false;

        // The collider is removed so this purely visual widget has nothing for NGUI to raycast
        // against.
        objBoxCollider = objObject.gameObject.GetComponent<BoxCollider>();
        if (null != objBoxCollider) Destroy(objBoxCollider);
#endregion
#region Progress Back
        objObject = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0.0f, 0.0f, -19.0f), Quaternion.identity);
        objObject.name = string.Format("Progress Back");
        objObject.parent = ParentObject;

        nguiSprite = objObject.gameObject.GetComponent<UISprite>();
        nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle(sUiPath, sAssetName) as GameObject).GetComponent<UIAtlas>();
        nguiSprite.spriteName = "m_progress_ui_2";
        nguiSprite.type = UISprite.Type.Simple;
        // Depth 5 puts this second back image above both bars, which use depth 4.
        nguiSprite.depth = 5;
        nguiSprite.pivot = UIWidget.Pivot.TopLeft;

        nguiAnchor = objObject.gameObject.GetComponent<UIAnchor>();
        nguiAnchor.side = UIAnchor.Side.TopLeft;
        nguiAnchor.relativeOffset = new Vector2(0.053f, -0.236f);
        nguiAnchor.runOnlyOnce = false;

        nguiStretch = objObject.gameObject.GetComponent<UIStretch>();
        nguiStretch.style = UIStretch.Style.Both;
        nguiStretch.relativeSize = new Vector2(0.2115f, 0.121f);
        nguiStretch.runOnlyOnce = false;
#endregion
#region Progress My
        objObject = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0.0f, 0.0f, -20.0f), Quaternion.identity);
        objObject.name = string.Format("Progress My");
        objObject.parent = ParentObject;

        nguiSprite = objObject.gameObject.GetComponent<UISprite>();
        nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle(sUiPath, sAssetName) as GameObject).GetComponent<UIAtlas>();
        nguiSprite.spriteName = "m_my_progress_bar";
        // A Filled sprite with Radial360 direction draws only the fillAmount share of a full
        // circle. The starting fill of 0.5 matches the zero point of the update formula.
        nguiSprite.type = UISprite.Type.Filled;
        nguiSprite.depth = 4;
        nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        nguiSprite.fillDirection = UISprite.FillDirection.Radial360;
        nguiSprite.fillAmount = 0.5f;
        // Invert reverses the radial fill direction for this bar only; the opponent bar keeps the
        // default direction.
        nguiSprite.invert = true;

        // Stored so that updateMyProgress can change the fill later.
        nguiSpriteMyProgress = nguiSprite;

        nguiAnchor = objObject.gameObject.GetComponent<UIAnchor>();
        nguiAnchor.side = UIAnchor.Side.TopLeft;
        nguiAnchor.relativeOffset = new Vector2(0.053f, -0.236f);
        nguiAnchor.runOnlyOnce = false;

        nguiStretch = objObject.gameObject.GetComponent<UIStretch>();
        nguiStretch.style = UIStretch.Style.Both;
        nguiStretch.relativeSize = new Vector2(0.2115f, 0.121f);
        nguiStretch.runOnlyOnce = false;

        objBoxCollider = objObject.gameObject.GetComponent<BoxCollider>();
        if (null != objBoxCollider) Destroy(objBoxCollider);
#endregion
#region Progress Other
        objObject = (Transform)Instantiate(PrefabNGUIObject, new Vector3(0.0f, 0.0f, -20.0f), Quaternion.identity);
        objObject.name = string.Format("Progress Other");
        objObject.parent = ParentObject;

        nguiSprite = objObject.gameObject.GetComponent<UISprite>();
        nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle(sUiPath, sAssetName) as GameObject).GetComponent<UIAtlas>();
        nguiSprite.spriteName = "m_enemy_progress_bar";
        nguiSprite.type = UISprite.Type.Filled;
        nguiSprite.depth = 4;
        nguiSprite.pivot = UIWidget.Pivot.TopLeft;
        nguiSprite.fillDirection = UISprite.FillDirection.Radial360;
        nguiSprite.fillAmount = 0.5f;

        // Stored so that updateOtherProgress can change the fill later.
        nguiSpriteOtherProgress = nguiSprite;

        nguiAnchor = objObject.gameObject.GetComponent<UIAnchor>();
        nguiAnchor.side = UIAnchor.Side.TopLeft;
        nguiAnchor.relativeOffset = new Vector2(0.053f, -0.236f);
        nguiAnchor.runOnlyOnce = false;

        nguiStretch = objObject.gameObject.GetComponent<UIStretch>();
        nguiStretch.style = UIStretch.Style.Both;
        nguiStretch.relativeSize = new Vector2(0.2115f, 0.121f);
        nguiStretch.runOnlyOnce = false;

        objBoxCollider = objObject.gameObject.GetComponent<BoxCollider>();
        if (null != objBoxCollider) Destroy(objBoxCollider);
#endregion
    }

    /// <summary>
    /// Shows or hides each arrow that MakeArrow has created, skipping any that are still null. Only
    /// when showing does it ask MakePuzzle to refresh the arrows through changeMoveArrow.
    /// </summary>
    public void showArrow(bool isShow)
    {
        if (null != sfxMoveArrowTopLeft)
        {
            sfxMoveArrowTopLeft.gameObject.SetActive(isShow);
        }
        if (null != sfxMoveArrowTopRight)
        {
            sfxMoveArrowTopRight.gameObject.SetActive(isShow);
        }
        if (null != sfxMoveArrowLeftTop)
        {
            sfxMoveArrowLeftTop.gameObject.SetActive(isShow);
        }
        if (null != sfxMoveArrowLeftBottom)
        {
            sfxMoveArrowLeftBottom.gameObject.SetActive(isShow);
        }

        if (isShow)
        {
            ManageScene.m_Instance.m_MakePuzzle.changeMoveArrow();
        }
    }
    /// <summary>
    /// Creates four arrows from the same SFX prefab under the SFX parent. Each is rotated about z
    /// to point a different way: top left 180°, top right unrotated, left top 90°, left bottom
    /// 270°. Every arrow is anchored to the screen's top-left corner with its own relative offset.
    /// Calling this again makes new objects and overwrites the four fields that showArrow reads.
    /// </summary>
    public void MakeArrow()
    {
        Transform objObjectSFX = null;
        UIAnchor nguiAnchorSFX = null;

        objObjectSFX = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_MoveArrow, new Vector3(0, 0, 0), Quaternion.identity);
        objObjectSFX.name = string.Format("Arrow SFX Top Left");
        objObjectSFX.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
        objObjectSFX.Rotate(Vector3.forward, 180.0f);
        // The layer change is applied recursively, so the prefab's children render on
        // TransparentFX as well.
        ManageScript.changeLayersRecursively(objObjectSFX, LayerMask.NameToLayer("TransparentFX"));

        nguiAnchorSFX = objObjectSFX.gameObject.AddComponent<UIAnchor>();
        nguiAnchorSFX.side = UIAnchor.Side.TopLeft;
        nguiAnchorSFX.relativeOffset = new Vector2(0.26f, -0.305f);
        nguiAnchorSFX.runOnlyOnce = false;

        ManageSFXMoveArrow nguiSFXMoveArrow = objObjectSFX.gameObject.AddComponent<ManageSFXMoveArrow>();
        nguiSFXMoveArrow.Initialize();

        // Kept so that showArrow can toggle this arrow.
        sfxMoveArrowTopLeft = nguiSFXMoveArrow;

        objObjectSFX = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_MoveArrow, new Vector3(0, 0, 0), Quaternion.identity);
        objObjectSFX.name = string.Format("Arrow SFX Top Right");
        objObjectSFX.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
       
        ManageScript.changeLayersRecursively(objObjectSFX, LayerMask.NameToLayer("TransparentFX"));

        nguiAnchorSFX = objObjectSFX.gameObject.AddComponent<UIAnchor>();
        nguiAnchorSFX.side = UIAnchor.Side.TopLeft;
        nguiAnchorSFX.relativeOffset = new Vector2(0.942f, -0.305f);
        nguiAnchorSFX.runOnlyOnce = false;

        nguiSFXMoveArrow = objObjectSFX.gameObject.AddComponent<ManageSFXMoveArrow>();
        nguiSFXMoveArrow.Initialize();

        sfxMoveArrowTopRight = nguiSFXMoveArrow;

        objObjectSFX = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_MoveArrow, new Vector3(0, 0, 0), Quaternion.identity);
        objObjectSFX.name = string.Format("Arrow SFX Left Top");
        objObjectSFX.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
        objObjectSFX.Rotate(Vector3.forward, 90.0f);
        ManageScript.changeLayersRecursively(objObjectSFX, LayerMask.NameToLayer("TransparentFX"));

        nguiAnchorSFX = objObjectSFX.gameObject.AddComponent<UIAnchor>();
        nguiAnchorSFX.side = UIAnchor.Side.TopLeft;
        nguiAnchorSFX.relativeOffset = new Vector2(0.19f, -0.36f);
        nguiAnchorSFX.runOnlyOnce = false;

        nguiSFXMoveArrow = objObjectSFX.gameObject.AddComponent<ManageSFXMoveArrow>();
        nguiSFXMoveArrow.Initialize();

        sfxMoveArrowLeftTop = nguiSFXMoveArrow;

        objObjectSFX = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_MoveArrow, new Vector3(0, 0, 0), Quaternion.identity);
        objObjectSFX.name = string.Format("Arrow SFX Left Bottom");
        objObjectSFX.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
        objObjectSFX.Rotate(Vector3.forward, 270.0f);
        ManageScript.changeLayersRecursively(objObjectSFX, LayerMask.NameToLayer("TransparentFX"));

        nguiAnchorSFX = objObjectSFX.gameObject.AddComponent<UIAnchor>();
        nguiAnchorSFX.side = UIAnchor.Side.TopLeft;
        nguiAnchorSFX.relativeOffset = new Vector2(0.19f, -0.772f);
        nguiAnchorSFX.runOnlyOnce = false;

        nguiSFXMoveArrow = objObjectSFX.gameObject.AddComponent<ManageSFXMoveArrow>();
        nguiSFXMoveArrow.Initialize();

        sfxMoveArrowLeftBottom = nguiSFXMoveArrow;
    }

    /// <summary>
    /// Sets isMake to false first and to true only as the very last step. The early return when the
    /// monster id is missing from the design table therefore skips everything after it, including
    /// setting instance and isMake.
    /// </summary>
    public void Make()
    {
        isMake = false;

        ManageScript.instance.isSFXUse = true;
        selectedItemType = 0;
        selectedItem = new designData.stDesignShop();
        ManageScript.MyInformation.nRemainDamage = 0;

        isWinEffect = false;

        // When no PvP match has been played yet, the current character is taken from slot 1.
        if (0 == ManageScript.MyInformation.pvpPlayCount)
        {
            ManageScript.MyInformation.CurrentPlayCharacter = ManageScript.MyInformation.CurrentCharacterSlot1;
        }

        objParentSkillBlock = new GameObject("SkillBlock");
        objParentSkillBlock.transform.parent = ManageScene.m_Instance.m_ParentObject_UIBack.transform;

        // On a retry, score, kill count, monster HP, play time and monster id are copied from the
        // retry snapshot. This happens before the builders run, so they see the restored values.
        if (0 < ManageScript.MyInformation.isRetryCount)
		{
			MyDebug.Log("" + ManageScript.MyInformation.isRetryCount);
			ManageScript.MyInformation.score = ManageScript.MyInformation.retryScore;
			
			ManageScene.m_Instance.m_MakeGame.killMonster = ManageScript.MyInformation.retryKillMonster;
			
			ManageScript.MyInformation.curOtherHp = ManageScript.MyInformation.retryMonsterHp;
            
            ManageScene.m_Instance.m_MakeGame.currentTime = ManageScript.MyInformation.retryPlayTime;
			ManageScene.m_Instance.m_MakeGame.selectMonster = ManageScript.MyInformation.retryMonsterId;
		}

        // Receives retryKillMonster whether or not this is a retry.
        setFloorMonster(ManageScript.MyInformation.retryKillMonster);

        MakeFloorDoor();

        MakeBackground();

        MakeUI();

        MakeName();

        MakeCharacter();

        MakeStat();

        MakeMultiRoundLight();
        setMultiRoundLight();

        setMyStat(false);
        setOtherStat(ManageScript.MyInformation.typeStage, false);

        MakeHP();

        MakeScore();

        MakeCombo();

        MakeKey();

        // Builds nothing outside multi and multi_ai stages.
        MakeProgress();

        MakeTouchObj();

        MakeToolTip();

        MakeArrow();

		updateMyResource();
        // Clears the shared static crash list left over from any earlier match.
        InvokePuzzle.arrObjectRunCrash.Clear();

        // Only the first item with a positive count shows its popup, checked in the order bomb,
        // potion, hint. All three counts are zeroed afterwards, so the popup appears once per
        // Make. Every tutorial branch sets isStart.
        if (ManageScript.MyInformation.addItem1 > 0)
        {
            isStart = true;
            GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.ItemTutorial);
            PopupItemTutorial popupItemTutorial = popup.AddComponent<PopupItemTutorial>();
            popupItemTutorial.InitPopup(PopupItemTutorial.ItemTutorialType.Bomb);
        }
        else if (ManageScript.MyInformation.addItem2 > 0)
        {
            isStart = true;
            GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.ItemTutorial);
            PopupItemTutorial popupItemTutorial = popup.AddComponent<PopupItemTutorial>();
            popupItemTutorial.InitPopup(PopupItemTutorial.ItemTutorialType.Potion);
        }
        else if (ManageScript.MyInformation.addItem3 > 0)
        {
            isStart = true;
            GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.ItemTutorial);
            PopupItemTutorial popupItemTutorial = popup.AddComponent<PopupItemTutorial>();
            popupItemTutorial.InitPopup(PopupItemTutorial.ItemTutorialType.Hint);
        }
        else
        {
			// The single tutorial runs when bit 2 of the isTutorial mask is clear, the scene is
			// game, the stage is normal, and entry 1 of the current main stage has tutorial type
			// 4. The next branch does the same with bit 10 and type 5. OnClearSingleTutorial later
			// sets the matching bit.
			if( ( !ManageScript.getIntToBit(ManageScript.MyInformation.isTutorial,2) ) && ( eSceneType.game == ManageScript.MyInformation.typeScene ) && ( eStageType.normal == ManageScript.MyInformation.typeStage ) &&
                4 == ManageScript.MyInformation.design.m_dicDesignMainStage[ManageScript.MyInformation.currentStageinTable].m_dicDesignStage[1].m_byTutorialType)
			{
                isStart = true;

                this.OnNextSingleTutorial();
			}
			else if((!ManageScript.getIntToBit(ManageScript.MyInformation.isTutorial,10)) && (eSceneType.game == ManageScript.MyInformation.typeScene) && (eStageType.normal == ManageScript.MyInformation.typeStage) &&
                5 == ManageScript.MyInformation.design.m_dicDesignMainStage[ManageScript.MyInformation.currentStageinTable].m_dicDesignStage[1].m_byTutorialType)
			{
                isStart = true;

                this.OnNextSingleTutorial();
			}
			else if((!ManageScript.getIntToBit(ManageScript.MyInformation.isTutorial,3)) && (eSceneType.game == ManageScript.MyInformation.typeScene) && (eStageType.tower == ManageScript.MyInformation.typeStage))
			{
				isStart = true;
				
				OnNextTowerTutorial();
			}
            else
            {
                // With no tutorial to show, the battle effects start right away.
                this.initBattleSFX();
            }
        }

        ManageScript.MyInformation.addItem1 = 0;
        ManageScript.MyInformation.addItem2 = 0;
        ManageScript.MyInformation.addItem3 = 0;

        if (null != ManageScript.MyInformation)
            ManageScript.MyInformation.isForceWin = false;

        this.updateMonsterGauge();

        // On a retry, the enemy bar shows 0 when every tower monster is already killed. Otherwise
        // it shows the saved HP against the monster's table HP, so 300 of 1200 gives 0.25.
        if (0 < ManageScript.MyInformation.isRetryCount)
        {
            if (nTowerMonsterTotalCount - killMonster == 0)
            {
                updateOtherHP(0);
            }
            else
            {
                designData.stDesignMonster _stDesignMonster = new designData.stDesignMonster();
                // An unknown monster id leaves Make at this point.
                if (!ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue((short)this.selectMonster, out _stDesignMonster))
                    return;

                this.updateOtherHP((float)ManageScript.MyInformation.curOtherHp / (float)_stDesignMonster.m_tHp);

                // In a tower stage with an empty floor queue, the boss gauge is switched on.
                if (eStageType.tower == ManageScript.MyInformation.typeStage &&
                    0 == floorMonsterQueue.Count &&
                    null != sfxBossGauge)
                {
                    this.sfxBossGauge.enableBossGauge();
                }
            }
        }

		if(eSceneType.game == ManageScript.MyInformation.typeScene)
		{
			if((eStageType.multi == ManageScript.MyInformation.typeStage) || (eStageType.multi_ai== ManageScript.MyInformation.typeStage))
			{
                if (isAbnormalPvpState)
                {
                    // The flag is cleared before sending, so the leave message goes out only once.
                    // The STANDALONE_FLAG config value "1" selects the main connection; any other
                    // value selects the PvP connection.
                    isAbnormalPvpState = false;
                    if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
                    {
                        networkMain.Instance.net.SendPvpLeave();
                    }
                    else
                    {
                        networkMain.Instance.pvp_net.SendPvpLeave();
                    }
                }
                // Only multi sets isStart here; multi_ai does not.
                if ((eStageType.multi == ManageScript.MyInformation.typeStage))
                {
                    this.isStart = true;
                }

                // Builds a fully transparent plane at z -100 and depth 19, stored in
                // formTouchLimit. It is stretched to 1.2 times the screen and offset by -0.1, 0.1,
                // so it overhangs each edge by 10 percent. AddWidgetCollider gives it a collider
                // so it can receive touches.
                Transform objObjcet = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISprite, new Vector3(0.0f, 0.0f, -100.0f), Quaternion.identity);
                objObjcet.name = string.Format("Touch Plane");
                objObjcet.parent = this.ParentObject;
                objObjcet.localPosition = new Vector3(0.0f, 0.0f, -100.0f);

                formTouchLimit = objObjcet;

                UISprite nguiSprite = objObjcet.gameObject.GetComponent<UISprite>();
                nguiSprite.atlas = (AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image") as GameObject).GetComponent<UIAtlas>();
                nguiSprite.spriteName = "game_box_1";
                nguiSprite.depth = 19;
                nguiSprite.type = UISprite.Type.Simple;
                nguiSprite.pivot = UIWidget.Pivot.TopLeft;
                nguiSprite.alpha = 0;

                // Removing the TweenColor keeps any color tween from animating the plane's alpha
                // away from 0.
                TweenColor nguiTweenerAlpha = objObjcet.gameObject.GetComponent<TweenColor>();
                if (null != nguiTweenerAlpha)
                    Destroy(nguiTweenerAlpha);

                UIAnchor nguiAnchor = objObjcet.gameObject.GetComponent<UIAnchor>();
                nguiAnchor.runOnlyOnce = false;
                nguiAnchor.side = UIAnchor.Side.TopLeft;
                nguiAnchor.relativeOffset = new Vector2(-0.1f, 0.1f);

                UIStretch nguiStretch = objObjcet.gameObject.GetComponent<UIStretch>();
                nguiStretch.runOnlyOnce = false;
                nguiStretch.style = UIStretch.Style.Both;
                nguiStretch.relativeSize = new Vector2(1.2f, 1.2f);

                NGUITools.AddWidgetCollider(objObjcet.gameObject);
            }
        }

        // Shows the restored score with thousands separators, so 12345 becomes "12,345". A score
        // of zero or less leaves the label as it is.
        if (null!=ManageScript.MyInformation && null != nguiLabelScore && 0 < (int)ManageScript.MyInformation.score)
        {
            nguiLabelScore.text = string.Format("{0:#,##0}", (int)ManageScript.MyInformation.score);
        }

        // Outside a retry, enemy HP is reset to full whenever it differs from max. On a retry, the
        // value restored above is kept.
        if (ManageScript.MyInformation.curOtherHp != ManageScript.MyInformation.maxOtherHp)
        {
            if (0 >= ManageScript.MyInformation.isRetryCount)
            {
                ManageScript.MyInformation.curOtherHp = ManageScript.MyInformation.maxOtherHp;
                updateOtherHP(1.0f);
            }
        }

		// For a normal stage with saved single data, the data is loaded and the time bar and HP
		// bar are rebuilt from it. The time bar uses nTimeLimit*100 as its full span: a limit of
		// 60 gives 6000, and a currentTime of 1500 gives (6000-1500)/6000 = 0.75, clamped at 0.
		if((null!= ManageScript.MyInformation) && (eStageType.normal == ManageScript.MyInformation.typeStage) && true== ManageScript.MyInformation.isExistsSingleData())
		{
			ManageScript.MyInformation.LoadSingleData();
			
			if(0.0f < currentTime)
			{
				float amount = ((nTimeLimit*100.0f) - currentTime)/(nTimeLimit*100.0f);
				amount = Mathf.Max(0.0f, amount);
				nguiSpriteTime.fillAmount = amount;
			}
            updateMyHP((float)ManageScript.MyInformation.curHp / (float)ManageScript.MyInformation.maxHp);
		}
        else if (ManageScript.MyInformation.curHp != ManageScript.MyInformation.maxHp)
        {
            ManageScript.MyInformation.curHp = ManageScript.MyInformation.maxHp;
            updateMyHP(1.0f);
        }

		// OnClearSingleTutorial reads this static instance.
		instance = this;
		
		isMake = true;
    }

    /// <summary>
    /// Resets the tutorial state and destroys the tutorial parent. It then sends the tutorial mask
    /// with bit 2 set for type 4, or bit 10 otherwise; OR-ing keeps every bit already set. After
    /// that it starts the battle effects and the ready-go effect, plays the ready voice, and starts
    /// puzzle rotation if MakePuzzle.instance exists.
    /// </summary>
    public void OnClearSingleTutorial()
    {
        isSingleTutorial = false;
        this.tutorialStep = 0;
        this.fTouchHoldTimerStart = false;
        this.fTouchHoldTimer = 0.0f;

        // formTutorialParent must be set here; if it is null, reading its gameObject throws.
        Destroy(this.formTutorialParent.gameObject);
        this.formTutorialParent = null;

        this.formComment = null;
        this.formShadow = null;
        this.formParentFinger = null;
        this.formTouchScreen = null;

        if (4 == ManageScript.MyInformation.design.m_dicDesignMainStage[ManageScript.MyInformation.currentStageinTable].m_dicDesignStage[1].m_byTutorialType)
        {
            networkMain.Instance.net.SendMyTutorial(ManageScript.MyInformation.isTutorial | ManageScript.getBitToInt(2));
        }
        else
        {
            networkMain.Instance.net.SendMyTutorial(ManageScript.MyInformation.isTutorial | ManageScript.getBitToInt(10));
        }

        MakeGame.instance.initBattleSFX();
        // Once the ready-go effect ends, OnSFXReadyGoEnd is named for invocation on the static
        // instance that Make assigned.
        ManageSFXOnce ManageSFXOnceObject = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_ready_go);
        ManageSFXOnceObject.m_scriptWithMethodToInvoke = instance;
        ManageSFXOnceObject.m_methodToInvoke = "OnSFXReadyGoEnd";

        ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___voice_ready_01);

        if (null != MakePuzzle.instance)
        {
            MakePuzzle.instance.runPuzzleRotation();
        }
    }

    /// <summary>
    /// While the hold flag is on, the timer advances in hundredths of a second, so one second adds
    /// 100.
    /// </summary>
    public void OnUpdateTutorial()
    {
        if (this.fTouchHoldTimerStart)
        {
            this.fTouchHoldTimer += Time.deltaTime * 100;
        }
    }

    /// <summary>
    /// Toggles each finger sprite between tuto_finger_2 and tuto_finger_3 once at least 40 units
    /// (0.4 s) have passed since the last toggle, and only while the timer is at most 200 (2 s).
    /// For example, toggles occur near 40, 80, 120, 160 and 200, then stop. Sprites with other
    /// names are left unchanged.
    /// </summary>
    public void OnUpdateSingleTutorial()
    {
        if (null != this.formParentFinger && 40.0f <= (this.fTouchHoldTimer - this.fPrevTouchHoldTimer) && 200.0f >= this.fTouchHoldTimer)
        {
            this.fPrevTouchHoldTimer = this.fTouchHoldTimer;

            UISprite[] arrChild = this.formParentFinger.GetComponentsInChildren<UISprite>();
            foreach (UISprite formChild in arrChild)
            {
                if (formChild.spriteName.Equals("tuto_finger_2"))
                {
                    formChild.spriteName = "tuto_finger_3";
                }
                else if (formChild.spriteName.Equals("tuto_finger_3"))
                {
                    formChild.spriteName = "tuto_finger_2";
                }
            }
        }
    }
}
