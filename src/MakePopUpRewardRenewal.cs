/*
 * Builds and plays the end-of-round result popup for single stages, tower floors and multiplayer,
 * using NGUI sprites and labels. After initialize, a caller stores results with setSingleReward,
 * setTowerReward or setMultiReward plus setCharacterReward, then calls PopUp. PopUp builds the
 * frames under one reusable root and starts a chain of tween callbacks that reveals each section
 * in turn. The chain ends in endEffect, which may run the exp gauge, a level-up, rank change or
 * friend prompt before static flags let taps advance. Taps then lead through tower ownership, an
 * extra item and a second reward to a scene change.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Result values live in instance fields. The effect-stage flags and the touch gates are static, so
/// every instance shares them and they carry over from one popup to the next. init() resets most of
/// them at the start of each PopUp; isLevelUp is the exception and is left as it is.
/// </summary>
public class MakePopUpRewardRenewal : MonoBehaviour {
    /// <summary>
    /// PopUp checks popUpType against this enum and accepts only values strictly between none and
    /// popUpSize, so popUpSize works as a count. multi_lose is the only type that picks the lose
    /// animation and that leaves out the strip behind the win/lose effect.
    /// </summary>
    public enum ePopUpType {
        none = 0,
        single,
        tower,
        multi_win,
        multi_lose,
        popUpSize
    }
    /// <summary>
    /// Set by initialize. While it is false, PopUp returns without building anything.
    /// </summary>
    private bool bInitializeFlag = false;

    /// <summary>
    /// form
    /// </summary>
    private Transform formGetAdditionRewardMainFrame = null;
    /// <summary>
    /// Roots of the follow-up screens, created when those screens are needed. makeGetAddtionReward
    /// hides the tower roots, if they exist, before it shows its own content.
    /// </summary>
    private Transform formGetTowerMainFrame = null;
    private Transform formGetTowerBackGround = null;
    /// <summary>
    /// Built once by makeBackGround. Because it is non-null after that, later PopUp calls do not
    /// create a second full-screen tap catcher.
    /// </summary>
    private Transform formBackGround = null;
    /// <summary>
    /// Root of the whole popup, reused across PopUp calls. Its TweenAlpha drives the first fade,
    /// and every follow-up screen is parented here.
    /// </summary>
    private Transform formPosition = null;
    /// <summary>
    /// Reassigned on every PopUp by makeMainFrame. makeGetStar parents the star under whichever
    /// frame is current at that moment.
    /// </summary>
    private Transform formMainFrame = null; 
    /// <summary>
    /// The four section roots are each created once and then reused. addEffectStart hides them, and
    /// the open* chain shows them one at a time.
    /// </summary>
    private Transform formWinLose = null;
    private Transform formPartyInfo = null;
    private Transform formPlayInfo = null;
    private Transform formPlayReward = null;
    private Transform formTouchNext = null;
    private Transform formGetStar = null;
    /// <summary>
    /// Holds the most recent win/lose effect. Several steps hide it while another screen or popup
    /// is in front, and the end callbacks turn it back on.
    /// </summary>
    private Transform formSFXWinLose = null;
    private Transform formOwnerName = null;
    private Transform formOwnerScoreLabel = null;
    private Transform formCrown = null;
    private Transform formPhotoFrame = null;
    private Transform formTouchNextImage = null;
    /// <summary>
    /// Public static, so the touch-next image of the additional reward screen can be reached
    /// outside this instance. The finishedReward steps replace its TweenAlpha at each stage.
    /// </summary>
    public static Transform formRewardTouch = null;
    /// <summary>
    /// Seconds for each section's slide and fade in openPartyInfo, openPlayInfo and openWinLose.
    /// The reward block uses 0.25 instead.
    /// </summary>
    const float appearAlphaDuration = 0.5f;
    /// <summary>
    /// TouchToNext advances only when isEndEffect, isStartStarEffect and isEndStarEffect are all
    /// true. Every path that finishes the reveal sets all three together: endEffect, the exp
    /// callbacks and endEffectRankChange. Once isEndEffect is true, the open* methods switch to
    /// zero-duration tweens and stop chaining.
    /// </summary>
    private static bool isEndEffect = false;
    /// <summary>
    /// Set when the reveal chain reaches openPartyInfo before the reveal has ended. Only after that
    /// can a tap skip the animation through effectOff.
    /// </summary>
    private static bool isStartEffect = false;
    private static bool isStartStarEffect = false;
    private static bool isEndStarEffect = false;
    /// <summary>
    /// Makes effectOff run at most once per PopUp.
    /// </summary>
    private static bool isSkip = false;
    /// <summary>
    /// Reset to true by each PopUp and cleared by OnButton1 or OnButton2. As a result, only the
    /// first of several advancing taps or callbacks changes the scene.
    /// </summary>
    private bool isFirstEnd = true;

    /// <summary>
    /// Static copy of bOwnerChange taken in PopUp. It sends the first advancing tap to the tower
    /// ownership screen.
    /// </summary>
    private static bool isOwnerChange = false;
    /// <summary>
    /// Set when PopUp sees a positive getItemID. It routes taps to the additional item screen,
    /// which comes after any tower screen.
    /// </summary>
    private static bool isAdditionReward = false;

    /// <summary>
    /// Touch gates for the follow-up screens. isRewardTouchFlag becomes true about two seconds
    /// after the additional reward screen opens, in finishedReward3. isTowerTouchFlag is public
    /// static and is only ever cleared in this class; TouchToNextGetTower ignores taps while it is
    /// false.
    /// </summary>
    public static bool isRewardTouchFlag = false;
    public static bool isSecondRewardTouchFlag = false;
    public static bool isTowerTouchFlag = false;

    /// <summary>
    /// Chosen on each PopUp. Almost every builder reads it to choose the layout, the strings and
    /// which branch of the reveal chain runs.
    /// </summary>
    private ePopUpType popUpType = ePopUpType.none;
    /// <summary>
    /// Set by setMultiReward. When true, the multiplayer ladder rank, win streak and ladder point
    /// rows are neither built nor filled.
    /// </summary>
    private bool isSimpleShow = false;

    /// <summary>
    /// Public static, set true when endEffectExp opens the level-up popup. While it is true,
    /// endEffectExpCheck returns before setting the end flags. init() does not reset it.
    /// </summary>
    public static bool isLevelUp = false;
    /// <summary>
    /// Counts how many level boundaries the exp gauge has already filled past the pre-reward level.
    /// It goes up when endEffect picks a full-bar target and each time endEffectExp starts the next
    /// level's tween. endEffectExp treats the pre-reward level plus this count as the level
    /// currently shown.
    /// </summary>
    private short expEffectNextLevel = 0;

    #region ui component
    /// <summary>
    /// use in single, tower 

    /// </summary>
    private UILabel labelTotalScore = null;
    //charcter1
    private UISprite spritePartyCharacterIcon1 = null;
    private UISprite spritePartyCharacterIcon2 = null;
    private UISprite spritePartyCharacterIcon3 = null;

    private UISprite spritePartySkillIcon1 = null;
    private UISprite spritePartySkillIcon2 = null;
    private UISprite spritePartySkillIcon3 = null;

    private UILabel labelPartySkillName1 = null;
    private UILabel labelPartySkillName2 = null;
    private UILabel labelPartySkillName3 = null;

    private UILabel labelPartySkillDesc1 = null;
    private UILabel labelPartySkillDesc2 = null;
    private UILabel labelPartySkillDesc3 = null;

    private UILabel labelPartyScore1 = null;
    private UILabel labelPartyScore2 = null;
    private UILabel labelPartyScore3 = null;

    private UILabel labelCrashBlockCount = null;
    private UILabel labelDoubleTabBonus = null;
    private UILabel labelComboBonus = null;
    private UILabel labelMaxComboCount = null;
    private UILabel labelBoosterBonus = null;
    private UILabel labelTimeBonus = null;

    private UILabel labelLadderRank = null;
    private UILabel labelConsecutiveWinCount = null;

    private UISprite spriteGetRewardIcon = null;
    private UILabel labelGetRewardName = null;
    private UILabel labelGetRewardAmount = null;
    private UILabel labelGetRewardExpAmount = null;
    private UILabel labelGetRewardExpNext = null;
    /// <summary>
    /// Slider on the gauge's front sprite. makePlayReward and endEffect set its value to the
    /// pre-reward fraction before any animation runs.
    /// </summary>
    private UISlider sliderGetExp = null;
    /// <summary>
    /// Created disabled in makePlayReward. endEffect enables it for the first gauge run; for every
    /// later level, endEffectExp destroys it and adds a fresh TweenSlider.
    /// </summary>
    private TweenSlider tweenSliderGetExp = null;
    private UILabel labelGetLadderPoint = null;
    private UILabel labelOwnerName = null;
    private UILabel labelOwnerScore = null;
    private UISprite towerOwnerPhotoSprite = null;
    #endregion

    /// <summary>
    /// Instance flag stored by setTowerReward. PopUp consumes it by copying it into isOwnerChange
    /// and then clearing it.
    /// </summary>
    private bool bOwnerChange = false;
    /// <summary>
    /// The set*Reward methods overwrite these values. When a boost is given, getGold and getExp
    /// hold the amounts without the boost and boostGold and boostExp hold the boosts.
    /// </summary>
    private int getGold = 123;
    private int getExp = 789;
    private int getLP = 456;
    private int getScore = 999999999;
    private int myRank = 1;
    private int getStar = 1;
    /// <summary>
    /// For multiplayer types, a nonzero isGradeChange or a true isGradeUp makes endEffect show the
    /// rank change popup instead of finishing at once.
    /// </summary>
    private short isGradeChange = 0;
    private bool isGradeUp = false;
    private short pvpGrade = 1;

    private int crashBlockCount = 0;
    private int doubleTabBonus = 0;
    private int comboBonus = 0;
    private int maxComboCount = 0;
    private int boosterBonus = 0;
    private int timeBonus = 0;

    private string ownerName = "try";
    private int ownerScore = 0;

    private int totalLadderPoint = 0;
    private int consecutiveWinCount = 0;

    private int boostExp = 0;
    private int boostGold = 0;

    private int getItemID = 0;
    private int getItemValue = 0;
    /// <summary>
    /// A positive value adds the second reward step, makeGetSecondReward, before the scene change.
    /// </summary>
    private int getRewardId_Second = 0;

    /// <summary>
    /// Per-slot results from setCharacterReward. Multiplayer reads 1 as a win and 0 as a draw;
    /// single and tower pass the number into the slot's score string.
    /// </summary>
    private int getCharacter1Reward = 0;
    private int getCharacter2Reward = 0;
    private int getCharacter3Reward = 0;


    //1. 주요 사용 OBJ리스트
    public void initialize(Transform ParentObj, Transform PrefabNGUIObj, Transform PrefabNGUILabelObj) {
        bInitializeFlag = true;
    }
    
    private void Update() {
    }

    void OnEnable() {
    }

    void OnDisable() {
    }

    /// <summary>
    /// Resets per-popup static state, so a new popup starts with the reveal unfinished and every
    /// touch gate closed. It also hides the game's touch object, arrow and trail so they do not
    /// show through the popup. isLevelUp and the instance result fields are left unchanged.
    /// </summary>
    private void init() {
        isStartEffect = false;
        isSkip = false;
        isEndEffect = false;
        isStartStarEffect = false;
        isEndStarEffect = false;
        isOwnerChange = false;
        isAdditionReward = false;
        expEffectNextLevel = 0;
        if (null != MakeGame.TouchObject) {
            MakeGame.TouchObject.SetActive(false);
        }
        ManageScene.m_Instance.m_MakeGame.showArrow(false);
        ManageScene.m_Instance.m_MakeGame.showTrailCurve(false);

        isRewardTouchFlag = false;
        isSecondRewardTouchFlag = false;
        isTowerTouchFlag = false;
    }
    
    /// <summary>
    /// Entry point once the results are stored. The build order matters: the position root must
    /// exist before the background and main frame, and the main frame before the sections parented
    /// to it. addEffectStart then needs all four section roots to exist.
    /// </summary>
    public void PopUp(bool bShow, ePopUpType eType) {
        // Reset before the guard, so even a rejected call re-arms the one-time scene change.
        isFirstEnd = true;
        if (!bInitializeFlag) {
            return;
        }

        if (eType <= ePopUpType.none || eType >= ePopUpType.popUpSize) {
            return;
        }

        init();

        popUpType = eType;
        Transform positionForm = null;
        Transform mainForm = null;

        // The owner-change flag is used up here, so a later PopUp without a new setTowerReward
        // does not show the tower screen again.
        if (bOwnerChange == true) {
            isOwnerChange = true;
            bOwnerChange = false;
        }

        // Unlike bOwnerChange, getItemID is not cleared here. Only the next set*Reward call resets
        // it.
        if (getItemID > 0) {
            isAdditionReward = true;
        }

        positionForm = makePositionObj();
        makeBackGround(positionForm);
        mainForm = makeMainFrame(positionForm);
        makeWinLose(mainForm);
        makePartyInfo(mainForm);
        makePlayInfo(mainForm);
        makePlayReward(mainForm);
        makeTouchNext(mainForm);
        makeSFXWinLose(mainForm);

        addEffectStart();
    }



    /// <summary>
    /// Hides the four sections, then fades the whole root in over one second. The tween's finish
    /// callback starts the staged reveal at openPartyInfo. The TweenAlpha it configures is the one
    /// makePositionObj adds to formPosition.
    /// </summary>
    private void addEffectStart() {
        formWinLose.gameObject.SetActive(false);
        formPartyInfo.gameObject.SetActive(false);
        formPlayInfo.gameObject.SetActive(false);
        formPlayReward.gameObject.SetActive(false);

        TweenAlpha tAlpha = formPosition.gameObject.GetComponent<TweenAlpha>();
        tAlpha.to = 1.0f;
        tAlpha.from = 0.0f;
        tAlpha.animationCurve = ManageScript.PopUpOpenScaleCurve;
        tAlpha.duration = 1.0f;
        tAlpha.SetOnFinished(new EventDelegate.Callback(openPartyInfo));
    }

    /// <summary>
    /// Shows the party section by sliding it up from MyScreen.height / 40 below its place while it
    /// fades in; on a 1280-high screen that is 32 units. If isEndEffect is already true, both
    /// tweens get zero duration and no next step is chained, so the caller drives the remaining
    /// sections itself.
    /// </summary>
    private void openPartyInfo() {
        // Marks the reveal as skippable. After a skip, isEndEffect is true and this stays unset.
        if (false == isEndEffect) {
            isStartEffect = true;
        }

        TweenAlpha tAlpha;
        TweenPosition tPosition;

        formPartyInfo.gameObject.SetActive(true);
        tPosition = formPartyInfo.gameObject.GetComponent<TweenPosition>();
        if (true == isEndEffect) {
            tPosition.from = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.to = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.duration = 0.0f;
        } else {
            tPosition.from = new Vector3(0.0f, 0.0f - MyScreen.height / 40.0f, 0.0f);
            tPosition.to = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tPosition.duration = appearAlphaDuration;
        }

        tAlpha = formPartyInfo.gameObject.GetComponent<TweenAlpha>();
        if (true == isEndEffect) {
            tAlpha.from = 1.0f;
            tAlpha.to = 1.0f;
            tAlpha.duration = 0.0f;
        } else {
            tAlpha.from = 0.0f;
            tAlpha.to = 1.0f;
            tAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tAlpha.duration = appearAlphaDuration;
            // Chains the next section. Only the animated path registers it.
            tAlpha.SetOnFinished(new EventDelegate.Callback(openPlayInfo));
        }
    }
    
    /// <summary>
    /// Same pattern as openPartyInfo, applied to the play record section and chaining on to
    /// openWinLose.
    /// </summary>
    private void openPlayInfo() {
        TweenAlpha tAlpha;
        TweenPosition tPosition;

        formPlayInfo.gameObject.SetActive(true);
        tPosition = formPlayInfo.gameObject.GetComponent<TweenPosition>();
        if (true == isEndEffect) {
            tPosition.from = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.to = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.duration = 0.0f;
        } else {
            tPosition.from = new Vector3(0.0f, 0.0f - MyScreen.height / 40.0f, 0.0f);
            tPosition.to = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tPosition.duration = appearAlphaDuration;
        }

        tAlpha = formPlayInfo.gameObject.GetComponent<TweenAlpha>();
        if (true == isEndEffect) {
            tAlpha.from = 1.0f;
            tAlpha.to = 1.0f;
            tAlpha.duration = 0.0f;
        } else {
            tAlpha.from = 0.0f;
            tAlpha.to = 1.0f;
            tAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tAlpha.duration = appearAlphaDuration;
            tAlpha.SetOnFinished(new EventDelegate.Callback(openWinLose));
        }
    }

    /// <summary>
    /// Same pattern, applied to the win/lose header and chaining on to openReward. This root also
    /// carries a TweenScale added in makeWinLose, which is not configured here.
    /// </summary>
    private void openWinLose() {
        TweenAlpha tAlpha;
        TweenPosition tPosition;

        formWinLose.gameObject.SetActive(true);
        tPosition = formWinLose.gameObject.GetComponent<TweenPosition>();

        if (true == isEndEffect) {
            tPosition.from = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.to = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.duration = 0.0f;
        } else {
            tPosition.from = new Vector3(0.0f, 0.0f - MyScreen.height / 40.0f, 0.0f);
            tPosition.to = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tPosition.duration = appearAlphaDuration;
        }

        tAlpha = formWinLose.gameObject.GetComponent<TweenAlpha>();

        if (true == isEndEffect) {
            tAlpha.from = 1.0f;
            tAlpha.to = 1.0f;
            tAlpha.duration = 0.0f;
        } else {
            tAlpha.from = 0.0f;
            tAlpha.to = 1.0f;
            tAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tAlpha.duration = appearAlphaDuration;
            tAlpha.SetOnFinished(new EventDelegate.Callback(openReward));
        }
    }

    /// <summary>
    /// Shows the reward block with a shorter 0.25-second slide and fade. Unlike the other steps, it
    /// registers its finish callback even on the zero-duration skip path.
    /// </summary>
    private void openReward() {
        TweenAlpha tAlpha;
        TweenPosition tPosition;

        formPlayReward.gameObject.SetActive(true);
        tPosition = formPlayReward.gameObject.GetComponent<TweenPosition>();

        if (true == isEndEffect) {
            tPosition.from = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.to = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.duration = 0.0f;
        } else {
            tPosition.from = new Vector3(0.0f, 0.0f - MyScreen.height / 40.0f, 0.0f);
            tPosition.to = new Vector3(0.0f, 0.0f, 0.0f);
            tPosition.animationCurve = ManageScript.PopUpOpenAlphaCurve;
            tPosition.duration = 0.25f;
        }

        tAlpha = formPlayReward.gameObject.GetComponent<TweenAlpha>();

        if (true == isEndEffect) {
            tAlpha.from = 1.0f;
            tAlpha.to = 1.0f;
            tAlpha.duration = 0.0f;
        } else {
            tAlpha.from = 0.0f;
            tAlpha.to = 1.0f;
            tAlpha.duration = 0.25f;
        }

        // Single stages add the star rating step. Tower and multiplayer go straight to endEffect.
        if (ePopUpType.single == popUpType) {
            tAlpha.SetOnFinished(new EventDelegate.Callback(makeGetStar));
        } else {
            tAlpha.SetOnFinished(new EventDelegate.Callback(endEffect));
        }
    }

    /// <summary>
    /// Builds the star rating only the first time; formGetStar stays set afterwards, so later calls
    /// do nothing. The star sprite stays invisible for a 2.1-second delay, fades in over 0.2
    /// seconds, and calls endEffect when done. The reward star effect is spawned at the same
    /// moment, given the star count.
    /// </summary>
    private void makeGetStar() {
        Transform makeForm;

        if (null == formGetStar) {
            isStartStarEffect = true;
            GameObject stardg = new GameObject("getStar");

            stardg.transform.parent = formMainFrame;
            formGetStar = stardg.transform;
            stardg.AddComponent<UIWidget>();

            TweenAlpha tAlpha = stardg.AddComponent<TweenAlpha>();
            ManageScript.setLocalPositionXY(stardg.transform, 0.5f, -0.5f);
            ManageScript.setLocalScaleXY(stardg.transform, 1.0f, 1.0f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "GetStar";
            makeForm.parent = stardg.transform;
            UISprite spriteIcon = makeForm.gameObject.GetComponent<UISprite>();

            spriteIcon.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
            spriteIcon.type = UISprite.Type.Simple;
            spriteIcon.depth = 8;
            spriteIcon.pivot = UIWidget.Pivot.Center;

            ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.061f);
            ManageScript.setLocalScaleXY(makeForm, 0.347f, 0.094f);
            // Only 1 to 5 stars have a sprite. Any other value leaves the prefab's sprite name
            // unchanged.
            switch (getStar) {
                case 1: spriteIcon.spriteName = "reward_star_01"; break;
                case 2: spriteIcon.spriteName = "reward_star_02"; break;
                case 3: spriteIcon.spriteName = "reward_star_03"; break;
                case 4: spriteIcon.spriteName = "reward_star_04"; break;
                case 5: spriteIcon.spriteName = "reward_star_05"; break;
            }

            // Any TweenColor on the prefab is removed, so only the TweenAlpha added below animates
            // this sprite.
            TweenColor tColor = spriteIcon.gameObject.GetComponent<TweenColor>();
            if (null != tColor) {
                Destroy(tColor);
            }

            TweenAlpha spriteTAlpha = spriteIcon.gameObject.AddComponent<TweenAlpha>();
            spriteTAlpha.from = 0.0f;
            spriteTAlpha.to = 1.0f;
            spriteTAlpha.duration = 0.2f;
            spriteTAlpha.delay = 2.1f;
            spriteTAlpha.tweenGroup = 0;
            spriteTAlpha.SetOnFinished(new EventDelegate.Callback(endEffect));

            // Starts invisible, so nothing shows during the 2.1-second delay.
            spriteIcon.alpha = 0.0f;

            Transform sfx1;
            sfx1 = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_RewardStar, Vector3.zero, Quaternion.identity);
            sfx1.name = string.Format("Reward Star SFX");
            sfx1.parent = ManageScene.m_Instance.m_ParentObject_SFX.transform;
            // Scales the effect by the ratio of MyScreen's width and height to the target
            // resolution.
            sfx1.localScale = new Vector3(1.0f * (MyScreen.width / ManageScript.targetResolution_Width), 1.0f * (MyScreen.height / ManageScript.targetResolution_Height), 1.0f);
            ManageSFXRewardStar _manageSFX = sfx1.gameObject.AddComponent<ManageSFXRewardStar>();
            _manageSFX.isLoop = false;
            _manageSFX.Initialize();
            _manageSFX.SetStart(getStar);
        }
    }

    /// <summary>
    /// Callback passed to the rank change popup in endEffect. It finishes the reveal by setting the
    /// three end flags and brings back the win/lose effect that endEffect hid. It picks the lose
    /// animation only for multi_lose.
    /// </summary>
    public void endEffectRankChange() {
        isEndEffect = true;
        isStartStarEffect = true;
        isEndStarEffect = true;
        if (null != formSFXWinLose) {
            formSFXWinLose.gameObject.SetActive(true);
            ManageSFXRewardWinLose manageSFXWinLose = formSFXWinLose.gameObject.GetComponent<ManageSFXRewardWinLose>();
            if (popUpType != ePopUpType.multi_lose) {
                manageSFXWinLose.setWin();
            } else {
                manageSFXWinLose.setLose();
            }
        }
    }

    /// <summary>
    /// Final step of the reveal chain. For single and tower it animates the exp gauge from the
    /// pre-reward exp; for multiplayer with a grade change it shows the rank change popup. Both of
    /// those paths return early and finish later through their callbacks. Otherwise the end flags
    /// are set here, and a friend request may be offered for the last PvP opponent.
    /// </summary>
    private void endEffect() {
        if (popUpType == ePopUpType.single || popUpType == ePopUpType.tower) {
            // The pre-reward exp is the current total minus the base exp and the boost exp,
            // because the set*Reward methods split the boost out of getExp.
            short beforeExpLevel = ManageScript.MyInformation.getLevel(ManageScript.MyInformation.Exp - (getExp + boostExp));
            // At or above the last design level there is no next level to fill. The gauge
            // animation is then skipped and the flags below are set directly.
            if (ManageScript.MyInformation.design.m_lastDesignLevel > beforeExpLevel) {
                designData.stDesignUserLevel currUserLevel = ManageScript.MyInformation.design.getUserLevel((short)(beforeExpLevel + 1));
                designData.stDesignUserLevel beforeUserLevel = ManageScript.MyInformation.design.getUserLevel(beforeExpLevel);
                // The starting fill is the share of the pre-reward level already earned. Example:
                // the level starts at 100 exp and the next at 200, current Exp is 180 and 50 was
                // gained. That gives (130 - 100) / (200 - 100) = 0.3.
                sliderGetExp.value = (float)(ManageScript.MyInformation.Exp - (getExp + boostExp) - (int)beforeUserLevel.m_llAccumExp) / (float)(currUserLevel.m_llAccumExp - beforeUserLevel.m_llAccumExp);
                // A level of 0 means the design data has no such entry; the animation is then
                // skipped.
                if (0 < beforeUserLevel.m_nLevel) {
                    sliderGetExp.thumb.gameObject.SetActive(true);
                    tweenSliderGetExp.from = sliderGetExp.value;
                    // If the reward stays inside this level, the bar tweens to the new fraction
                    // (0.8 in the example above). Otherwise it fills to 1, and expEffectNextLevel
                    // records that a boundary was crossed.
                    if (ManageScript.MyInformation.Exp < currUserLevel.m_llAccumExp) {
                        tweenSliderGetExp.to = (float)(ManageScript.MyInformation.Exp - (int)beforeUserLevel.m_llAccumExp) / (float)(currUserLevel.m_llAccumExp - beforeUserLevel.m_llAccumExp);
                    } else {
                        tweenSliderGetExp.to = 1;
                        expEffectNextLevel++;
                    }
                    // After the tween, endEffectExp decides whether to go on to further levels,
                    // show a level-up or finish.
                    tweenSliderGetExp.SetOnFinished(new EventDelegate.Callback(endEffectExp));
                    tweenSliderGetExp.duration = 1.0f;

                    tweenSliderGetExp.enabled = true;
                    return;
                }
            }
        } else if (false == (isGradeChange == 0) || true == isGradeUp) {
            if (null != formSFXWinLose) {
                formSFXWinLose.gameObject.SetActive(false);
            }

            GameObject dg = PopupManager.Instance.Show(PopupManager.POPUPTYPE.RankChange);
            PopupRankChange scrPopup = dg.AddComponent<PopupRankChange>();
            scrPopup.InitPopup(this.endEffectRankChange, isGradeChange, isGradeUp, pvpGrade);
            return;
        }
        // The reveal is finished. With all three flags set, TouchToNext can advance.
        isEndEffect = true;
        isStartStarEffect = true;
        isEndStarEffect = true;
        // Offers a friend request only when there was an opponent id, that user is not already in
        // the friend list, and the list is below friendMax.
        if (ManageScript.MyInformation.PvpOtherEnemyUserId > 0) {
            if (false == ManageScript.MyInformation.m_dicFriendInfo.ContainsKey(ManageScript.MyInformation.PvpOtherEnemyUserId)) {
                if (ManageScript.MyInformation.m_dicFriendInfo.Count < ManageScript.MyInformation.friendMax) {
                    // Language entry 9447 is used as a format string, with the opponent's name as
                    // argument 0.
                    string strMessage = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9447].getString(), ManageScript.MyInformation.strPvpOtherName);
                    MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 9447, strMessage, new MsgBox.MsgBoxMessage(callBackFriendRequest));
                }
            }
        }
    }

    /// <summary>
    /// Message box callback. The request is sent only when the pressed button is named "Yes"; the
    /// box is closed whichever button was pressed.
    /// </summary>
    public void callBackFriendRequest(GameObject obj, UIButton btn) {
        if (btn.name.Equals("Yes")) {
            networkMain.Instance.net.SendFriendRequest(ManageScript.MyInformation.PvpOtherEnemyUserId);
        }

        MsgBox.Instance.Close(obj);
    }

    /// <summary>
    /// Skip handler. It first marks the reveal as ended, so each open* call below builds
    /// zero-duration tweens and chains nothing. It then calls them in order so all four sections
    /// appear at once. openReward still registers its finish callback, makeGetStar or endEffect.
    /// </summary>
    private void effectOff() {
        if (false == isSkip) {
            isStartEffect = false;
            isSkip = true;
            isEndEffect = true;
            openPartyInfo();
            openPlayInfo();
            openWinLose();
            openReward();
        }
    }

    #region make

    /// <summary>
    /// Creates a new frame on each call and points formMainFrame at it. It adds the header back
    /// sprite and, below it, the party info outline box.
    /// </summary>
    private Transform makeMainFrame(Transform positionForm) {
        GameObject dg = new GameObject("rewardMainFrame");

        dg.transform.parent = positionForm;
        formMainFrame = dg.transform;
        ManageScript.setLocalPositionXY(dg.transform, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(dg.transform, 1.0f, 1.0f);

        Transform makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "WinLoseBack";
        makeForm.parent = formMainFrame.transform;
        UISprite spriteBack = makeForm.gameObject.GetComponent<UISprite>();
        spriteBack.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        spriteBack.spriteName = "pop_bg_02";
        spriteBack.type = UISprite.Type.Simple;
        spriteBack.depth = 8;
        spriteBack.pivot = UIWidget.Pivot.TopLeft;

        // Header back x is 0.019 + 0.058 = 0.077 for every type. y is -0.082 for tower, -0.063 for
        // multiplayer and -0.111 for single.
        Vector2 pos;
        if(ePopUpType.tower == popUpType) {
            pos = new Vector2(0.019f + 0.058f, -0.052f - 0.030f);
        } else if(ePopUpType.multi_win == popUpType || ePopUpType.multi_lose == popUpType) {
            pos = new Vector2(0.019f + 0.058f, -0.052f - 0.011f);
        } else {
            pos = new Vector2(0.019f + 0.058f, -0.052f - 0.059f);
        }
        Vector2 rSize = new Vector2(0.902f - 0.058f, 0.134f);
        ManageScript.setLocalPositionXY(makeForm, pos.x, pos.y);
        ManageScript.setLocalScaleXY(makeForm, rSize.x, rSize.y);

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "PartyInfoBack";
        makeForm.parent = formMainFrame.transform;
        spriteBack = makeForm.gameObject.GetComponent<UISprite>();
        spriteBack.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        spriteBack.spriteName = "OUTLINE_BOX_07";
        spriteBack.type = UISprite.Type.Simple;
        spriteBack.depth = 8;
        spriteBack.pivot = UIWidget.Pivot.TopLeft;
        ManageScript.setLocalPositionXY(makeForm, 0.0f, -0.286f);
        ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.31f);

        return formMainFrame;
    }


    /// <summary>
    /// Creates the win/lose effect on every call and stores it in formSFXWinLose; except for
    /// multi_lose, it also creates a strip behind it. The effect's scale is the screen-to-target
    /// resolution ratio times 1.16 across and 1.22 down.
    /// </summary>
    private void makeSFXWinLose(Transform mainForm) {
        Transform makeForm;
        if(ePopUpType.multi_lose != popUpType) {
            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "sfxWinLose Back";
            makeForm.parent = mainForm;
            UISprite spriteBack = makeForm.gameObject.GetComponent<UISprite>();
            spriteBack.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
            spriteBack.spriteName = "resource_04";
            spriteBack.type = UISprite.Type.Simple;
            spriteBack.depth = 9;
            spriteBack.pivot = UIWidget.Pivot.TopLeft;
            // Tower gets its own strip offset. The if/else that follows matches only single and
            // multi_win, so the tower value stays in place.
            if (ePopUpType.tower == popUpType) {
                ManageScript.setLocalPositionXY(makeForm, 0.0f, -0.047f + -0.056f);
            }
            if (ePopUpType.single == popUpType) {
                ManageScript.setLocalPositionXY(makeForm, 0f, -0.058f + -0.075f);
            } else if (ePopUpType.multi_win == popUpType) {
                ManageScript.setLocalPositionXY(makeForm, -0f, -0.034f + -0.048f);
            }
            ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.089f);
        }

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_RewardWinLose, Vector3.zero, Quaternion.identity);
        makeForm.name = "sfxWinLose";
        makeForm.parent = mainForm;
        formSFXWinLose = makeForm;
        ManageSFXRewardWinLose manageSFXWinLose = makeForm.gameObject.AddComponent<ManageSFXRewardWinLose>();
        // init() runs after the default animation state name is set, and setWin or setLose
        // afterwards picks the animation.
        manageSFXWinLose.aniStateDefaultName = "del";
        manageSFXWinLose.init();
        if (ePopUpType.single == popUpType) {
            ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.102f + -0.073f);
        } else if (ePopUpType.tower == popUpType) {
            ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.072f + -0.074f);
        } else if (ePopUpType.multi_win == popUpType || ePopUpType.multi_lose == popUpType) {
            ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.045f + -0.082f);
        }

        if (ePopUpType.multi_lose != popUpType) {
            manageSFXWinLose.setWin();
        } else {
            manageSFXWinLose.setLose();
        }

        makeForm.localScale = new Vector3(1.16f * (MyScreen.width / ManageScript.targetResolution_Width), 1.22f * (MyScreen.height / ManageScript.targetResolution_Height), 1.0f);
    }

    /// <summary>
    /// Builds the header once and refreshes its text on every call. For single and tower, the score
    /// label is right-aligned beside a caption; for multiplayer it is centred on its own. A normal
    /// tower also shows the floor owner's score caption and value from ownerScore.
    /// </summary>
    private void makeWinLose(Transform mainForm) {
        Transform makeForm;
        UILabel makeTextLabel;

        if (null == formWinLose) {
            GameObject Winlosedg = new GameObject("WinLoseFrame");

            Winlosedg.transform.parent = mainForm;
            formWinLose = Winlosedg.transform;
            Winlosedg.AddComponent<UIWidget>();
            TweenAlpha tAlpha = Winlosedg.AddComponent<TweenAlpha>();
            TweenPosition tPosInfinityCharacter = Winlosedg.AddComponent<TweenPosition>();
            TweenScale tScale = Winlosedg.AddComponent<TweenScale>();
            ManageScript.setLocalPositionXY(Winlosedg.transform, 0.5f, -0.5f);
            ManageScript.setLocalScaleXY(Winlosedg.transform, 1.0f, 1.0f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "TotalScore";
            makeForm.parent = Winlosedg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            // Vertical gradient from yellow at the top to orange at the bottom. The channels are
            // written as 0–255 values divided by 255.
            makeTextLabel.applyGradient = true;
            makeTextLabel.gradientTop = new Color(255.0f / 255.0f, 239.0f / 255.0f, 62.0f / 255.0f);
            makeTextLabel.gradientBottom = new Color(255.0f / 255.0f, 124.0f / 255.0f, 0.0f / 255.0f);
            labelTotalScore = makeTextLabel;

            if (ePopUpType.single == popUpType || ePopUpType.tower == popUpType) {
                makeTextLabel.pivot = UIWidget.Pivot.Right;
                makeTextLabel.alignment = NGUIText.Alignment.Right;
                ManageScript.setLabelfromTable(6372, makeTextLabel);
                if (ePopUpType.single == popUpType) {
                    ManageScript.setLocalPositionXY(makeForm, 0.761f, -0.26f);
                    ManageScript.setLocalScaleXY(makeForm, 0.313f, 0.049f);
                } else if (ePopUpType.tower == popUpType) {
                    ManageScript.setLocalPositionXY(makeForm, 0.761f, -0.246f);
                    ManageScript.setLocalScaleXY(makeForm, 0.313f, 0.049f);
                }

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "ScoreLabel";
                makeForm.parent = Winlosedg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Center;
                makeTextLabel.alignment = NGUIText.Alignment.Center;
                ManageScript.setLabelfromTable(6371, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6371].getString());
                if (ePopUpType.single == popUpType) {
                    ManageScript.setLocalPositionXY(makeForm, 0.338f, -0.26f);
                    ManageScript.setLocalScaleXY(makeForm, 0.209f, 0.045f);
                } else if (ePopUpType.tower == popUpType) {
                    ManageScript.setLocalPositionXY(makeForm, 0.338f, -0.246f);
                    ManageScript.setLocalScaleXY(makeForm, 0.209f, 0.045f);
                }
            } else if (ePopUpType.multi_win == popUpType || ePopUpType.multi_lose == popUpType) {
                makeTextLabel.pivot = UIWidget.Pivot.Center;
                makeTextLabel.alignment = NGUIText.Alignment.Center;
                ManageScript.setLabelfromTable(6373, makeTextLabel);
                ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.241f);
                ManageScript.setLocalScaleXY(makeForm, 0.291f, 0.05f);
            }

            // Daily and period towers skip these rows; setTowerReward also sets ownerScore to 0
            // for them.
            if (ePopUpType.tower == popUpType && MakeTower.towerType.tower_normal == ManageScript.MyInformation.currentTowerType) {
                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "towerOwnerScoreLabel";
                makeForm.parent = Winlosedg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6369, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6369].getString());
                ManageScript.setLocalPositionXY(makeForm, 0.022f, -0.028f);
                ManageScript.setLocalScaleXY(makeForm, 0.214f, 0.032f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "towerOwnerScore";
                makeForm.parent = Winlosedg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6370, makeTextLabel);
                makeTextLabel.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6370].getString(), ownerScore);
                ManageScript.setLocalPositionXY(makeForm, 0.022f, -0.061f);
                ManageScript.setLocalScaleXY(makeForm, 0.228f, 0.041f);
            }
        }

        if (ePopUpType.single == popUpType || ePopUpType.tower == popUpType) {
            labelTotalScore.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6372].getString(), getScore);
        } else if (ePopUpType.multi_win == popUpType || ePopUpType.multi_lose == popUpType) {
            // Counts wins (value 1) and draws (value 0) across the three slots; any other value
            // counts as neither. Example: values 1, 0 and -1 give Win 1 and draw 1 for format
            // entry 6373.
            int Win = 0;
            int draw = 0;

                if (1 == getCharacter1Reward) {
                    Win++;
                } else if (0 == getCharacter1Reward) {
                    draw++;
                }
                if (1 == getCharacter2Reward) {
                    Win++;
                } else if (0 == getCharacter2Reward) {
                    draw++;
                }
                if (1 == getCharacter3Reward) {
                    Win++;
                } else if (0 == getCharacter3Reward) {
                    draw++;
                }
                labelTotalScore.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6373].getString(), Win, draw);
        }
    }

    /// <summary>
    /// Floor ownership screen, shown on the first advancing tap after an owner change. It hides the
    /// win/lose effect and lays down a dimmed full-screen catcher whose taps call
    /// TouchToNextGetTower. It stacks five floor sprites and adds the owner's name, score, photo,
    /// crown and a hidden touch-next image. ManageSFXGetTower receives those pieces together with
    /// the player's own name and getScore.
    /// </summary>
    private void makeGetTower() {
        if (null != formSFXWinLose) {
            formSFXWinLose.gameObject.SetActive(false);
        }

        bool isValidOwner = true;
        // An owner score below 1 means there is no valid previous owner. The owner pieces are
        // still built but hidden further down.
        if (ownerScore < 1) {
            isValidOwner = false;
        }

        Transform makeForm;
        Transform col;
        TweenColor tColor;
        InvokeUI scriptInvoke;
        UISprite sprite;
        UILabel labelName;

        GameObject towerdg = new GameObject("getTowerMainFrame");
        towerdg.transform.parent = formPosition;
        formGetTowerMainFrame = towerdg.transform;
        towerdg.AddComponent<UIWidget>();

        TweenAlpha tAlpha = towerdg.AddComponent<TweenAlpha>();
        tAlpha.to = 1.0f;
        tAlpha.from = 0.0f;
        tAlpha.animationCurve = ManageScript.PopUpOpenScaleCurve;
        tAlpha.duration = 1.0f;

        ManageScript.setLocalPositionXY(towerdg.transform, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(towerdg.transform, 1.0f, 1.0f);

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "getTowerBack";
        makeForm.parent = formGetTowerMainFrame;
        makeForm.localPosition = new Vector3(makeForm.localPosition.x, makeForm.localPosition.y, -70.0f);
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        sprite.spriteName = "c_bg";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 20;
        sprite.pivot = UIWidget.Pivot.Center;
        // A zero-duration TweenColor tints the background to 15% grey as soon as it runs.
        tColor = makeForm.gameObject.AddComponent<TweenColor>();
        tColor.to = new Color(0.15f, 0.15f, 0.15f);
        tColor.duration = 0.0f;
        scriptInvoke = makeForm.gameObject.AddComponent<InvokeUI>();
        scriptInvoke.scriptWithMethodToInvoke = this;
        scriptInvoke.methodToInvoke = "TouchToNextGetTower";

        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(makeForm, 1.2f, 1.2f);

        Vector2 floorSize = new Vector2(0.908f, 0.216f);
        Vector2 floor1Pos = new Vector2(0.045f, 0.075f);
        // Each floor sits one floorSize.y below the one before: y = 0.075, -0.141, -0.357, -0.573,
        // -0.789. Index 2 is the only floor without the dark tint.
        for (int i = 0; i < 5; i++) {
            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = string.Format("Floor" + i + 1);
            makeForm.parent = formGetTowerMainFrame;
            sprite = makeForm.gameObject.GetComponent<UISprite>();
            MakeTower.getFloorSprite(ManageScript.MyInformation.currentTowerType, ref sprite, false, false);
            sprite.type = UISprite.Type.Simple;
            sprite.depth = 21;
            sprite.pivot = UIWidget.Pivot.TopLeft;
            if (2 != i) {
                tColor = makeForm.gameObject.AddComponent<TweenColor>();
                tColor.to = new Color(0.2f, 0.2f, 0.2f);
                tColor.duration = 0.0f;
            }
            ManageScript.setLocalPositionXY(makeForm, floor1Pos.x, floor1Pos.y);
            ManageScript.setLocalScaleXY(makeForm, floorSize.x, floorSize.y);

            floor1Pos = new Vector2(floor1Pos.x, floor1Pos.y - floorSize.y);
        }

        col = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
        col.name = "getTowerOwnerLabel";
        col.parent = formGetTowerMainFrame;
        labelName = col.GetComponent<UILabel>();
        labelName.depth = 23;
        labelName.pivot = UIWidget.Pivot.Center;
        labelName.alignment = NGUIText.Alignment.Center;
        ManageScript.setLabelfromTable(6434, labelName, ManageScript.MyInformation.design.m_dicDesignLanguage[6434].getString());
        ManageScript.setLocalPositionXY(col, 0.5f, -0.259f);
        ManageScript.setLocalScaleXY(col, 1.0f, 0.066f);

        col = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
        col.name = "getTowerOwnerName";
        col.parent = formGetTowerMainFrame;
        formOwnerName = col;
        labelName = col.GetComponent<UILabel>();
        labelName.depth = 23;
        labelName.pivot = UIWidget.Pivot.Center;
        labelName.alignment = NGUIText.Alignment.Center;
        labelOwnerName = labelName;
        ManageScript.setLabelfromTable(6435, labelName, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6435].getString(), ownerName));
        ManageScript.setLocalPositionXY(col, 0.5f, -0.3255f);
        ManageScript.setLocalScaleXY(col, 1.0f, 0.047f);

        col = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
        col.name = "getTowerOwnerScore";
        col.parent = formGetTowerMainFrame;
        formOwnerScoreLabel = col;
        labelName = col.GetComponent<UILabel>();
        labelName.depth = 23;
        labelName.pivot = UIWidget.Pivot.Center;
        labelName.alignment = NGUIText.Alignment.Center;
        labelOwnerScore = labelName;
        // The score shown here is MyInformation.lastFloorOwnerScore, not the ownerScore passed to
        // setTowerReward.
        ManageScript.setLabelfromTable(6436, labelName, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6436].getString(), ManageScript.MyInformation.lastFloorOwnerScore));
        ManageScript.setLocalPositionXY(col, 0.5f, -0.595f);
        ManageScript.setLocalScaleXY(col, 1.0f, 0.040f);

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "getTowerOwnerBack";
        makeForm.parent = formGetTowerMainFrame;
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        sprite.spriteName = "OUTLINE_BOX_08";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 22;
        sprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.3255f);
        ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.047f);


        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "getTowerScoreBack";
        makeForm.parent = formGetTowerMainFrame;
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        sprite.spriteName = "OUTLINE_BOX_08";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 22;
        sprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.595f);
        ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.040f);

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "ownerPhotoBack";
        makeForm.parent = formGetTowerMainFrame;
        formPhotoFrame = makeForm;
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "player_icon_04";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 23;
        sprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.484f);
        ManageScript.setLocalScaleXY(makeForm, 0.178f, ManageScript.getRelativeSize(0.178f));
        // The photo frame starts hidden, while the photo itself is enabled.
        sprite.enabled = false;

        col = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        col.name = "towerCrownIcon";
        col.parent = makeForm;
        formCrown = col;
        sprite = col.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "tower_ranking_icon";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 24;
        sprite.pivot = UIWidget.Pivot.Bottom;
        ManageScript.setLocalPositionXY(col, makeForm, 0.0f, 0.300f);
        ManageScript.setLocalScaleXY(col, 0.147f, ManageScript.getRelativeSize(0.147f));

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "ownerPhoto";
        makeForm.parent = formGetTowerMainFrame;
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("characterList_renewal/", "prefab_character-i")).GetComponent<UIAtlas>();
        // The stored owner sprite name is used once and then cleared. Without one, the sprite
        // falls back to "i1".
        if (null != ManageScript.MyInformation.s_towerOwnerSprite) {
            sprite.spriteName = ManageScript.MyInformation.s_towerOwnerSprite;
        } else {
            sprite.spriteName = string.Format("i{0}", 1);
        }
        ManageScript.MyInformation.s_towerOwnerSprite = null;
        sprite.depth = 22;
        sprite.pivot = UIWidget.Pivot.Center;
        sprite.alpha = 1.0f;
        sprite.enabled = true;
        towerOwnerPhotoSprite = sprite;
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.484f);
        ManageScript.setLocalScaleXY(makeForm, 0.184f, ManageScript.getRelativeSize(0.184f));

        
        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "TouchNext";
        makeForm.parent = formGetTowerMainFrame;
        formTouchNextImage = makeForm;
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "touch_next_icon";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 22;
        sprite.pivot = UIWidget.Pivot.TopLeft;
        ManageScript.setLocalPositionXY(makeForm, 0.0f, -0.944f);
        ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.056f);

        Transform sfx1;
        sfx1 = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabSFX_GetOwnerTower, Vector3.zero, Quaternion.identity);
        sfx1.name = string.Format("GetTowerSFX");
        sfx1.parent = formGetTowerMainFrame;
        if (false == isValidOwner) {
            towerOwnerPhotoSprite.enabled = false;
            formOwnerName.gameObject.SetActive(false);
            formOwnerScoreLabel.gameObject.SetActive(false);
            formCrown.gameObject.SetActive(false);
            formPhotoFrame.gameObject.SetActive(false);
        }
        formTouchNextImage.gameObject.SetActive(false);

        ManageSFXGetTower _manageSFX = sfx1.gameObject.AddComponent<ManageSFXGetTower>();
        _manageSFX.isLoop = false;
        _manageSFX.init("ani_reward_top_master_fx",
            formOwnerName, formOwnerScoreLabel, formCrown, formPhotoFrame, formTouchNextImage,
            towerOwnerPhotoSprite,
            labelOwnerName, ManageScript.MyInformation.myInfo._m_User.m_strUserName,
            labelOwnerScore, getScore
        );
    }

    /// <summary>
    /// First half of the additional item screen. It hides the win/lose effect and any tower screen,
    /// then fades in a dimmed full-screen catcher whose taps go to TouchToNextGetAddtionReward.
    /// When that one-second fade ends, makeGetAddtionReward2 builds the content.
    /// </summary>
    private void makeGetAddtionReward() {
        if (null != formSFXWinLose) {
            formSFXWinLose.gameObject.SetActive(false);
        }

        if (null != formGetTowerBackGround) {
            formGetTowerBackGround.gameObject.SetActive(false);
        }

        if (null != formGetTowerMainFrame) {
            formGetTowerMainFrame.gameObject.SetActive(false);
        }

        Transform makeForm;
        TweenColor tColor;
        InvokeUI scriptInvoke;
        UISprite sprite;

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "getAdditionRewardBack";
        makeForm.parent = formPosition;
        makeForm.localPosition = new Vector3(makeForm.localPosition.x, makeForm.localPosition.y, -70.0f);
        makeForm.gameObject.AddComponent<UIWidget>();
        TweenAlpha tAlpha = makeForm.gameObject.AddComponent<TweenAlpha>();
        tAlpha.from = 0.0f;
        tAlpha.to = 1.0f;
        tAlpha.animationCurve = ManageScript.PopUpOpenAlphaCurve;
        tAlpha.duration = 1.0f;
        tAlpha.SetOnFinished(new EventDelegate.Callback(makeGetAddtionReward2));        
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        sprite.spriteName = "c_bg";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 20;
        sprite.pivot = UIWidget.Pivot.Center;
        tColor = makeForm.gameObject.AddComponent<TweenColor>();
        tColor.to = new Color(0.15f, 0.15f, 0.15f);
        tColor.duration = 0.0f;
        scriptInvoke = makeForm.gameObject.AddComponent<InvokeUI>();
        scriptInvoke.scriptWithMethodToInvoke = this;
        scriptInvoke.methodToInvoke = "TouchToNextGetAddtionReward";

        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(makeForm, 1.2f, 1.2f);
    }

    /// <summary>
    /// Shows the second reward through a shared top popup. If the reward or its item has no design
    /// entry (id 0), or a top popup object already exists, it goes straight to the scene change
    /// instead. Both OK buttons lead to TouchToNextGetSecondReward.
    /// </summary>
    private void makeGetSecondReward() {
        designData.stDesignReward designReward = ManageScript.MyInformation.design.getReward((short)getRewardId_Second);
        if (0 == designReward.m_tId) {
            TouchToNextGetSecondReward();
            return;
        }
        designData.stDesignItem designItem = ManageScript.MyInformation.design.getItem(designReward.m_tSRewardType);
        if (0 == designItem.m_tId) {
            TouchToNextGetSecondReward();
            return;
        }

        TopPopUpSimple scr;
        // Only one shared top popup can exist; if the object is already there, this step is
        // skipped.
        if (null == ManageScript.instance.TopPopUpObject) {
            ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
            scr = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
            scr.popupType = MakeTopPopUp.ePopUpType.popup_ok_rewarditem_view;
            scr.scriptToInvoke = this;
            string folder = ManageScript.getItemSpriteAtlasFolder(designReward.m_tSRewardType);
            string atlas = ManageScript.getItemSpriteAtlas(designReward.m_tSRewardType);
            string atlasSprite = ManageScript.getItemSpriteName(designReward.m_tSRewardType);
            // The popup parameter array holds the sprite name, then the folder, then the atlas.
            string[] atlasPath = { atlasSprite , folder, atlas };
            scr.popup_parameter = atlasPath;

            scr.OKmethodToInvoke = "TouchToNextGetSecondReward";
            scr.OK2methodToInvoke = "TouchToNextGetSecondReward";
            scr.setMainString(6280);
            scr.setDescriptionString(6454);

            string desc = string.Empty;
            // Function types 0, 5, 6, 2 and 3 all format entry 6454 with the item name and the
            // reward count. Type 4 instead builds a grade plus character name through entry 51 and
            // uses a count of 1. Any other type leaves the description empty.
            if((5 == designItem.m_byFunctionType)
                || (6 == designItem.m_byFunctionType)
                || (0 == designItem.m_byFunctionType)) {
                desc = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6454].getString(), ManageScript.getItemString(designItem.m_tId), designReward.m_nSRewardCount);
            } else if((2 == designItem.m_byFunctionType)
                || (3 == designItem.m_byFunctionType)) {
                desc = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6454].getString(), ManageScript.getItemString(designItem.m_tId), designReward.m_nSRewardCount);
            } else if(4 == designItem.m_byFunctionType) {
                designData.stDesignCharacter designCharacter = ManageScript.MyInformation.design.getCharacter(designItem.m_tFunctionValue);
                designData.stDesignCharacterGrade designCharacterGrade = ManageScript.MyInformation.getCharacterDesignGrade(designReward.m_nSRewardCount);
                desc = string.Format(ManageScript.getLanguageString(6454), string.Format(ManageScript.getLanguageString(51), ManageScript.getLanguageString(designCharacterGrade.m_nNameShort) + " " + ManageScript.getLanguageString(designCharacter.m_nNameLanguageId)), 1);
            }
            scr.setDescriptionString(desc);
            scr.setOkString(6001);
            scr.showTopPopUp();
        } else {
            TouchToNextGetSecondReward();
        }
    }

    /// <summary>
    /// Content of the additional item screen. It holds a frame that scales in and fades in over 2
    /// seconds, a caption, and the item name (6438) and count (6439) labels with backing boxes. It
    /// also adds a spinning glow, the item icon, and a touch-next image whose tween chain opens the
    /// tap gate.
    /// </summary>
    private void makeGetAddtionReward2() {
        Transform makeForm;
        UILabel makeTextLabel;
        UISprite sprite;

        GameObject towerdg = new GameObject("getAdditionRewardMainFrame");
        towerdg.transform.parent = formPosition;
        formGetAdditionRewardMainFrame = towerdg.transform;
        towerdg.AddComponent<UIWidget>();
        TweenScale tScale = towerdg.AddComponent<TweenScale>();
        tScale.to = ManageScript.PopUpOpenScale;
        tScale.from = ManageScript.PopUpCloseScale;
        tScale.animationCurve = ManageScript.PopUpOpenScaleCurve;
        tScale.duration = ManageScript.PopUpOpenScaleDuration;

        TweenAlpha tAlpha = towerdg.AddComponent<TweenAlpha>();
        tAlpha.to = 1.0f;
        tAlpha.from = 0.0f;
        tAlpha.animationCurve = ManageScript.PopUpOpenScaleCurve;
        tAlpha.duration = 2.0f;

        ManageScript.setLocalPositionXY(towerdg.transform, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(towerdg.transform, 1.0f, 1.0f);

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "getAdditionRewardLabel";
        makeForm.parent = formGetAdditionRewardMainFrame;
        makeTextLabel = makeForm.GetComponent<UILabel>();
        makeTextLabel.depth = 23;
        makeTextLabel.pivot = UIWidget.Pivot.Center;
        makeTextLabel.alignment = NGUIText.Alignment.Center;
        ManageScript.setLabelfromTable(6437, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6437].getString());
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.259f);
        ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.066f);

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "getAdditionRewardItemNameLabel";
        makeForm.parent = formGetAdditionRewardMainFrame;
        makeTextLabel = makeForm.GetComponent<UILabel>();
        makeTextLabel.depth = 23;
        makeTextLabel.pivot = UIWidget.Pivot.Center;
        makeTextLabel.alignment = NGUIText.Alignment.Center;
        ManageScript.setLabelfromTable(6438, makeTextLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6438].getString(), ManageScript.getItemString(getItemID)));
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.3255f);
        ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.047f);

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "getAdditionRewardCount";
        makeForm.parent = formGetAdditionRewardMainFrame;
        makeTextLabel = makeForm.GetComponent<UILabel>();
        makeTextLabel.depth = 23;
        makeTextLabel.pivot = UIWidget.Pivot.Center;
        makeTextLabel.alignment = NGUIText.Alignment.Center;
        ManageScript.setLabelfromTable(6439, makeTextLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6439].getString(), getItemValue));
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.595f);
        ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.040f);


        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = string.Format("getAdditionRewardItemNameLabelBack");
        makeForm.parent = formGetAdditionRewardMainFrame;
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        sprite.spriteName = "OUTLINE_BOX_08";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 22;
        sprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.3255f);
        ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.047f);


        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = string.Format("getAdditionRewardCountBack");
        makeForm.parent = formGetAdditionRewardMainFrame;
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        sprite.spriteName = "OUTLINE_BOX_08";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 22;
        sprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.595f);
        ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.040f);

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = string.Format("getAdditionRewardItemIconBack");
        makeForm.parent = formGetAdditionRewardMainFrame;

        // 10800 degrees over 60 seconds is 30 turns at 180 degrees per second. When the spin ends
        // it calls TouchToNextGetAddtionReward, which advances only if the tap gate has opened.
        TweenRotation tRot = makeForm.gameObject.AddComponent<TweenRotation>();
        tRot.to = new Vector3(0.0f, 0.0f, 10800.0f);
        tRot.duration = 60.0f;
        tRot.SetOnFinished(new EventDelegate.Callback(TouchToNextGetAddtionReward));

        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        sprite.spriteName = "reward_fx_ui";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 22;
        sprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.471f);
        ManageScript.setLocalScaleXY(makeForm, 0.488f, ManageScript.getRelativeSize(0.488f));


        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = string.Format("getAdditionRewardItemIcon");
        makeForm.parent = formGetAdditionRewardMainFrame;
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        string folder = ManageScript.getItemSpriteAtlasFolder((short)getItemID);
        string atlas = ManageScript.getItemSpriteAtlas((short)getItemID);
        // Falls back to the common UI atlas when the item has no folder or atlas name.
        if(!string.IsNullOrEmpty(folder) && !string.IsNullOrEmpty(atlas)) {
            sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle(folder, atlas)).GetComponent<UIAtlas>();
        } else {
            sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        }
        sprite.spriteName = ManageScript.getItemSpriteName((short)getItemID);
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 23;
        sprite.pivot = UIWidget.Pivot.Center;
        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.471f);
        ManageScript.setLocalScaleXY(makeForm, 0.281f, ManageScript.getRelativeSize(0.281f));

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "TouchNext";
        makeForm.parent = formPosition;
        formRewardTouch = makeForm;
        sprite = makeForm.gameObject.GetComponent<UISprite>();
        sprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
        sprite.spriteName = "touch_next_icon";
        sprite.type = UISprite.Type.Simple;
        sprite.depth = 23;
        sprite.pivot = UIWidget.Pivot.TopLeft;
        // A zero-length tween whose only job is to start the timed chain. finishedReward1 waits
        // 1.5 s at alpha 0, finishedReward2 fades the image in over 0.5 s, and finishedReward3
        // opens the tap gate, about 2 s in total.
        tAlpha = formRewardTouch.gameObject.AddComponent<TweenAlpha>();
        tAlpha.from = 0.0f;
        tAlpha.to = 0.0f;
        tAlpha.duration = 0.0f;
        tAlpha.SetOnFinished(new EventDelegate.Callback(finishedReward1));        
        ManageScript.setLocalPositionXY(makeForm, 0.0f, -0.944f);
        ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.056f);

        ManageScript.instance.PlaySoundEffect(eSoundName.stage_sound___get_item_01);   //보상시
    }

    /// <summary>
    /// Each step destroys the previous TweenAlpha before adding a new one, so only one alpha tween
    /// drives the image. This step holds alpha at 0 for 1.5 s as a timed wait.
    /// </summary>
    private void finishedReward1() {
        TweenAlpha tAlpha = formRewardTouch.gameObject.GetComponent<TweenAlpha>();
        if (null != tAlpha) {
            Destroy(tAlpha);
        }
        tAlpha = formRewardTouch.gameObject.AddComponent<TweenAlpha>();
        tAlpha.from = 0.0f;
        tAlpha.to = 0.0f;
        tAlpha.duration = 1.5f;
        tAlpha.SetOnFinished(new EventDelegate.Callback(finishedReward2));
    }

    /// <summary>
    /// Fades the touch-next image in over 0.5 s.
    /// </summary>
    private void finishedReward2() {
        TweenAlpha tAlpha = formRewardTouch.gameObject.GetComponent<TweenAlpha>();
        if (null != tAlpha) {
            Destroy(tAlpha);
        }
        tAlpha = formRewardTouch.gameObject.AddComponent<TweenAlpha>();
        tAlpha.from = 0.0f;
        tAlpha.to = 1.0f;
        tAlpha.duration = 0.5f;
        tAlpha.SetOnFinished(new EventDelegate.Callback(finishedReward3));
    }

    /// <summary>
    /// Opens the gate so that taps and the end of the spin can advance.
    /// </summary>
    private void finishedReward3() {
        isRewardTouchFlag = true;
    }

    /// <summary>
    /// Builds the party section once: caption, three character icons, three skill icons, skill
    /// names, descriptions and per-slot scores. On every call it fills them from the current slots,
    /// in order 1, 2, 3. Any failed lookup returns at once, leaving that slot and all later ones
    /// unfilled; for slot 1 it also skips every score label.
    /// </summary>
    private void makePartyInfo(Transform mainForm) {
        Transform makeForm;
        UILabel makeTextLabel;
        UISprite portraitSprite;

        if (null == formPartyInfo) {
            GameObject dg = new GameObject("PartyInfoFrame");

            dg.transform.parent = mainForm;
            formPartyInfo = dg.transform;
            dg.AddComponent<UIWidget>();
            TweenAlpha tAlpha = dg.AddComponent<TweenAlpha>();
            TweenPosition tPosInfinityCharacter = dg.AddComponent<TweenPosition>();
            ManageScript.setLocalPositionXY(dg.transform, 0.5f, -0.5f);
            ManageScript.setLocalScaleXY(dg.transform, 1.0f, 1.0f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "PartyInfoLabel";
            makeForm.parent = dg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            makeTextLabel.pivot = UIWidget.Pivot.Center;
            makeTextLabel.alignment = NGUIText.Alignment.Center;
            if (ePopUpType.tower == popUpType || ePopUpType.single == popUpType) {
                ManageScript.setLocalPositionXY(makeForm, 0.1085f, -0.325f);
                ManageScript.setLocalScaleXY(makeForm, 0.205f, 0.038f);
                ManageScript.setLabelfromTable(6374, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6374].getString());
            } else if (ePopUpType.multi_win == popUpType || ePopUpType.multi_lose == popUpType) {
                ManageScript.setLocalPositionXY(makeForm, 0.1085f, -0.325f);
                ManageScript.setLocalScaleXY(makeForm, 0.205f, 0.038f);
                ManageScript.setLabelfromTable(6375, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6375].getString());
            }

            // Character and skill icons all come from the character icon prefab. The skill icons
            // later get the skill's image name.
            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabCharacter_i_Image, Vector3.zero, Quaternion.identity);
            makeForm.name = "Character1 icon";
            makeForm.parent = dg.transform;
            portraitSprite = makeForm.gameObject.GetComponent<UISprite>();
            portraitSprite.type = UISprite.Type.Simple;
            portraitSprite.depth = 9;
            portraitSprite.pivot = UIWidget.Pivot.Center;
            spritePartyCharacterIcon1 = portraitSprite;
            ManageScript.setLocalPositionXY(makeForm, 0.116f, -0.386f);
            ManageScript.setLocalScaleXY(makeForm, 0.128f, ManageScript.getRelativeSize(0.128f));

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabCharacter_i_Image, Vector3.zero, Quaternion.identity);
            makeForm.name = "Character2 icon";
            makeForm.parent = dg.transform;
            portraitSprite = makeForm.gameObject.GetComponent<UISprite>();
            portraitSprite.type = UISprite.Type.Simple;
            portraitSprite.depth = 9;
            portraitSprite.pivot = UIWidget.Pivot.Center;
            spritePartyCharacterIcon2 = portraitSprite;
            ManageScript.setLocalPositionXY(makeForm, 0.116f, -0.467f);
            ManageScript.setLocalScaleXY(makeForm, 0.128f, ManageScript.getRelativeSize(0.128f));

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabCharacter_i_Image, Vector3.zero, Quaternion.identity);
            makeForm.name = "Character3 icon";
            makeForm.parent = dg.transform;
            portraitSprite = makeForm.gameObject.GetComponent<UISprite>();
            portraitSprite.type = UISprite.Type.Simple;
            portraitSprite.depth = 9;
            portraitSprite.pivot = UIWidget.Pivot.Center;
            spritePartyCharacterIcon3 = portraitSprite;
            ManageScript.setLocalPositionXY(makeForm, 0.116f, -0.545f);
            ManageScript.setLocalScaleXY(makeForm, 0.128f, ManageScript.getRelativeSize(0.128f));

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabCharacter_i_Image, Vector3.zero, Quaternion.identity);
            makeForm.name = "skill1 icon";
            makeForm.parent = dg.transform;
            portraitSprite = makeForm.gameObject.GetComponent<UISprite>();
            portraitSprite.type = UISprite.Type.Simple;
            portraitSprite.depth = 9;
            portraitSprite.pivot = UIWidget.Pivot.Center;
            spritePartySkillIcon1 = portraitSprite;
            ManageScript.setLocalPositionXY(makeForm, 0.205f, -0.363f);
            ManageScript.setLocalScaleXY(makeForm, 0.06f, ManageScript.getRelativeSize(0.06f));

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabCharacter_i_Image, Vector3.zero, Quaternion.identity);
            makeForm.name = "skill2 icon";
            makeForm.parent = dg.transform;
            portraitSprite = makeForm.gameObject.GetComponent<UISprite>();
            portraitSprite.type = UISprite.Type.Simple;
            portraitSprite.depth = 9;
            portraitSprite.pivot = UIWidget.Pivot.Center;
            spritePartySkillIcon2 = portraitSprite;
            ManageScript.setLocalPositionXY(makeForm, 0.205f, -0.443f);
            ManageScript.setLocalScaleXY(makeForm, 0.06f, ManageScript.getRelativeSize(0.06f));

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabCharacter_i_Image, Vector3.zero, Quaternion.identity);
            makeForm.name = "skill3 icon";
            makeForm.parent = dg.transform;
            portraitSprite = makeForm.gameObject.GetComponent<UISprite>();
            portraitSprite.type = UISprite.Type.Simple;
            portraitSprite.depth = 9;
            portraitSprite.pivot = UIWidget.Pivot.Center;
            spritePartySkillIcon3 = portraitSprite;
            ManageScript.setLocalPositionXY(makeForm, 0.205f, -0.524f);
            ManageScript.setLocalScaleXY(makeForm, 0.06f, ManageScript.getRelativeSize(0.06f));

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "skill1 Name";
            makeForm.parent = dg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            makeTextLabel.pivot = UIWidget.Pivot.Left;
            makeTextLabel.alignment = NGUIText.Alignment.Left;
            ManageScript.setLabelfromTable(6012, makeTextLabel);
            labelPartySkillName1 = makeTextLabel;
            ManageScript.setLocalPositionXY(makeForm, 0.236f, -0.364f);
            ManageScript.setLocalScaleXY(makeForm, 0.373f, 0.025f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "skill2 Name";
            makeForm.parent = dg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            makeTextLabel.pivot = UIWidget.Pivot.Left;
            makeTextLabel.alignment = NGUIText.Alignment.Left;
            ManageScript.setLabelfromTable(6012, makeTextLabel);
            labelPartySkillName2 = makeTextLabel;
            ManageScript.setLocalPositionXY(makeForm, 0.236f, -0.442f);
            ManageScript.setLocalScaleXY(makeForm, 0.373f, 0.025f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "skill3 Name";
            makeForm.parent = dg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            makeTextLabel.pivot = UIWidget.Pivot.Left;
            makeTextLabel.alignment = NGUIText.Alignment.Left;
            ManageScript.setLabelfromTable(6012, makeTextLabel);
            labelPartySkillName3 = makeTextLabel;
            ManageScript.setLocalPositionXY(makeForm, 0.236f, -0.524f);
            ManageScript.setLocalScaleXY(makeForm, 0.373f, 0.025f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "skill1 Description";
            makeForm.parent = dg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            makeTextLabel.pivot = UIWidget.Pivot.Left;
            makeTextLabel.alignment = NGUIText.Alignment.Left;
            ManageScript.setLabelfromTable(6012, makeTextLabel);
            labelPartySkillDesc1 = makeTextLabel;
            ManageScript.setLocalPositionXY(makeForm, 0.188f, -0.395f);
            ManageScript.setLocalScaleXY(makeForm, 0.481f, 0.025f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "skill2 Description";
            makeForm.parent = dg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            makeTextLabel.pivot = UIWidget.Pivot.Left;
            makeTextLabel.alignment = NGUIText.Alignment.Left;
            ManageScript.setLabelfromTable(6012, makeTextLabel);
            labelPartySkillDesc2 = makeTextLabel;
            ManageScript.setLocalPositionXY(makeForm, 0.188f, -0.473f);
            ManageScript.setLocalScaleXY(makeForm, 0.481f, 0.025f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "skill3 Description";
            makeForm.parent = dg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            makeTextLabel.pivot = UIWidget.Pivot.Left;
            makeTextLabel.alignment = NGUIText.Alignment.Left;
            ManageScript.setLabelfromTable(6012, makeTextLabel);
            labelPartySkillDesc3 = makeTextLabel;
            ManageScript.setLocalPositionXY(makeForm, 0.188f, -0.553f);
            ManageScript.setLocalScaleXY(makeForm, 0.481f, 0.025f);



            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "slot1 score";
            makeForm.parent = dg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            makeTextLabel.pivot = UIWidget.Pivot.Right;
            makeTextLabel.alignment = NGUIText.Alignment.Right;
            ManageScript.setLabelfromTable(6012, makeTextLabel);
            labelPartyScore1 = makeTextLabel;
            ManageScript.setLocalPositionXY(makeForm, 0.916f, -0.392f);
            ManageScript.setLocalScaleXY(makeForm, 0.269f, 0.036f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "slot2 score";
            makeForm.parent = dg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            makeTextLabel.pivot = UIWidget.Pivot.Right;
            makeTextLabel.alignment = NGUIText.Alignment.Right;
            ManageScript.setLabelfromTable(6012, makeTextLabel);
            labelPartyScore2 = makeTextLabel;
            ManageScript.setLocalPositionXY(makeForm, 0.916f, -0.471f);
            ManageScript.setLocalScaleXY(makeForm, 0.269f, 0.036f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "slot3 score";
            makeForm.parent = dg.transform;
            makeTextLabel = makeForm.GetComponent<UILabel>();
            makeTextLabel.depth = 9;
            makeTextLabel.pivot = UIWidget.Pivot.Right;
            makeTextLabel.alignment = NGUIText.Alignment.Right;
            ManageScript.setLabelfromTable(6012, makeTextLabel);
            labelPartyScore3 = makeTextLabel;
            ManageScript.setLocalPositionXY(makeForm, 0.916f, -0.553f);
            ManageScript.setLocalScaleXY(makeForm, 0.269f, 0.036f);
        }

        byte skillLV = 1;
        float conditionValue = 0.0f;
        float rewardValue = 0.0f;
        stInstanceUserCharacter currCharacter;
        designData.stDesignCharacter designCharacter;
        // Skill levels are the dictionary keys. designSkill[skillLV] throws KeyNotFoundException
        // if the character's skill level has no entry.
        Dictionary<byte, designData.stDesignSkill> designSkill = new Dictionary<byte, designData.stDesignSkill>();

        if (!ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1, out currCharacter)) {
            return;
        }
        if (!ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), out designCharacter)) {
            return;
        }
        if (!ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue(designCharacter.m_tDefaultSkill1, out designSkill)) {
            return;
        }
        skillLV = currCharacter.skillLevel;
        // Icon sprite names are "i" followed by the character id, e.g. "i12" for id 12.
        spritePartyCharacterIcon1.spriteName = string.Format("i" + ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1));
        spritePartySkillIcon1.spriteName = string.Format(designSkill[skillLV].m_strImage);
        // A positive percent condition takes priority over the whole-number condition, and the
        // same rule applies to the reward value. Example: percent 0 and condition 5 give 5.0 as
        // argument 0 of the description format.
        if (0.0f < designSkill[skillLV].m_fConditionPercent) {
            conditionValue = designSkill[skillLV].m_fConditionPercent;
        } else {
            conditionValue = (float)(designSkill[skillLV].m_tCondition);
        }
        if (0.0f < designSkill[skillLV].m_fValue) {
            rewardValue = designSkill[skillLV].m_fValue;
        } else {
            rewardValue = (float)(designSkill[skillLV].m_nValue);
        }
        ManageScript.setLabelfromTable(6376, labelPartySkillName1, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6376].getString(), ManageScript.MyInformation.design.m_dicDesignLanguage[designSkill[skillLV].m_nNameLanguageId].getString()));
        ManageScript.setLabelfromTable(6377, labelPartySkillDesc1, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designSkill[skillLV].m_nRewardDescriptionLanguageId].getString(), conditionValue, rewardValue));

        // Single and tower grey out slots whose skill fails skillValidCheck, and show a score
        // string chosen by skill. Multiplayer shows a win or draw string for each slot instead.
        if ((ePopUpType.single == popUpType) || (ePopUpType.tower == popUpType)) {
            if(false == skillValidCheck(ManageScript.MyInformation.CurrentCharacterSlot1)) {
                // Labels get a new zero-duration TweenColor to grey. The two icons use
                // GetComponent instead, so their prefab must already carry a TweenColor.
                TweenColor tColor;
                tColor = labelPartyScore1.gameObject.AddComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = labelPartySkillDesc1.gameObject.AddComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = labelPartySkillName1.gameObject.AddComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = spritePartyCharacterIcon1.gameObject.GetComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = spritePartySkillIcon1.gameObject.GetComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
            }
            int languageId= getCharacterScoreLanguageId(ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1));
            // A language id of 0 means the skill has no score string, so the slot's score label is
            // hidden.
            if(0 < languageId) {
                ManageScript.setLabelfromTable(languageId, labelPartyScore1, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[languageId].getString(), getCharacter1Reward));
            } else {
                labelPartyScore1.enabled = false;
            }

            if (false == skillValidCheck(ManageScript.MyInformation.CurrentCharacterSlot2)) {
                TweenColor tColor;
                tColor = labelPartyScore2.gameObject.AddComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = labelPartySkillDesc2.gameObject.AddComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = labelPartySkillName2.gameObject.AddComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = spritePartyCharacterIcon2.gameObject.GetComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = spritePartySkillIcon2.gameObject.GetComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
            }
            languageId = getCharacterScoreLanguageId(ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2));
            if (0 < languageId) {
                ManageScript.setLabelfromTable(languageId, labelPartyScore2, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[languageId].getString(), getCharacter2Reward));
            } else {
                labelPartyScore2.enabled = false;
            }

            if (false == skillValidCheck(ManageScript.MyInformation.CurrentCharacterSlot3)) {
                TweenColor tColor;
                tColor = labelPartyScore3.gameObject.AddComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = labelPartySkillDesc3.gameObject.AddComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = labelPartySkillName3.gameObject.AddComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = spritePartyCharacterIcon3.gameObject.GetComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
                tColor = spritePartySkillIcon3.gameObject.GetComponent<TweenColor>();
                tColor.to = Color.gray;
                tColor.duration = 0.0f;
            }
            languageId = getCharacterScoreLanguageId(ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3));
            if (0 < languageId) {
                ManageScript.setLabelfromTable(languageId, labelPartyScore3, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[languageId].getString(), getCharacter3Reward));
            } else {
                labelPartyScore3.enabled = false;
            }
        } else {
            // 0 selects entry 6382, 1 selects 6381, and any other value hides the label.
            if (0 == getCharacter1Reward) {
                ManageScript.setLabelfromTable(6382, labelPartyScore1, ManageScript.MyInformation.design.m_dicDesignLanguage[6382].getString());
            } else if (1 == getCharacter1Reward) {
                ManageScript.setLabelfromTable(6381, labelPartyScore1, ManageScript.MyInformation.design.m_dicDesignLanguage[6381].getString());
            } else {
                labelPartyScore1.enabled = false;
            }

            if (0 == getCharacter2Reward) {
                ManageScript.setLabelfromTable(6382, labelPartyScore2, ManageScript.MyInformation.design.m_dicDesignLanguage[6382].getString());
            } else if (1 == getCharacter2Reward) {
                ManageScript.setLabelfromTable(6381, labelPartyScore2, ManageScript.MyInformation.design.m_dicDesignLanguage[6381].getString());
            } else {
                labelPartyScore2.enabled = false;
            }

            if (0 == getCharacter3Reward) {
                ManageScript.setLabelfromTable(6382, labelPartyScore3, ManageScript.MyInformation.design.m_dicDesignLanguage[6382].getString());
            } else if (1 == getCharacter3Reward) {
                ManageScript.setLabelfromTable(6381, labelPartyScore3, ManageScript.MyInformation.design.m_dicDesignLanguage[6381].getString());
            } else {
                labelPartyScore3.enabled = false;
            }
        }

        // Slots 2 and 3 fill only names, icons and descriptions here; their score labels were
        // handled above.
        if (!ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2, out currCharacter)) {
            return;
        }
        if (!ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), out designCharacter)) {
            return;
        }
        if (!ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue(designCharacter.m_tDefaultSkill1, out designSkill)) {
            return;
        }
        skillLV = currCharacter.skillLevel;
        spritePartyCharacterIcon2.spriteName = string.Format("i" + ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2));
        spritePartySkillIcon2.spriteName = string.Format(designSkill[skillLV].m_strImage);
        if (0.0f < designSkill[skillLV].m_fConditionPercent) {
            conditionValue = designSkill[skillLV].m_fConditionPercent;
        } else {
            conditionValue = (float)(designSkill[skillLV].m_tCondition);
        }
        if (0.0f < designSkill[skillLV].m_fValue) {
            rewardValue = designSkill[skillLV].m_fValue;
        } else {
            rewardValue = (float)(designSkill[skillLV].m_nValue);
        }
        ManageScript.setLabelfromTable(6376, labelPartySkillName2, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6376].getString(), ManageScript.MyInformation.design.m_dicDesignLanguage[designSkill[skillLV].m_nNameLanguageId].getString()));
        ManageScript.setLabelfromTable(6377, labelPartySkillDesc2, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designSkill[skillLV].m_nRewardDescriptionLanguageId].getString(), conditionValue, rewardValue));

        if (!ManageScript.MyInformation.getUserCharacterFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3, out currCharacter)) {
            return;
        }
        if (!ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), out designCharacter)) {
            return;
        }
        if (!ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue(designCharacter.m_tDefaultSkill1, out designSkill)) {
            return;
        }
        skillLV = currCharacter.skillLevel;
        spritePartyCharacterIcon3.spriteName = string.Format("i" + ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3));
        spritePartySkillIcon3.spriteName = string.Format(designSkill[skillLV].m_strImage);
        if (0.0f < designSkill[skillLV].m_fConditionPercent) {
            conditionValue = designSkill[skillLV].m_fConditionPercent;
        } else {
            conditionValue = (float)(designSkill[skillLV].m_tCondition);
        }
        if (0.0f < designSkill[skillLV].m_fValue) {
            rewardValue = designSkill[skillLV].m_fValue;
        } else {
            rewardValue = (float)(designSkill[skillLV].m_nValue);
        }
        ManageScript.setLabelfromTable(6376, labelPartySkillName3, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6376].getString(), ManageScript.MyInformation.design.m_dicDesignLanguage[designSkill[skillLV].m_nNameLanguageId].getString()));
        ManageScript.setLabelfromTable(6377, labelPartySkillDesc3, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[designSkill[skillLV].m_nRewardDescriptionLanguageId].getString(), conditionValue, rewardValue));
    }

    /// <summary>
    /// Builds the play record section once and refreshes its values on each call. Single and tower
    /// get six stat rows in two columns, divided by lines. Multiplayer gets ladder rank and win
    /// streak rows unless isSimpleShow is set.
    /// </summary>
    private void makePlayInfo(Transform mainForm) {
        Transform makeForm;
        UISprite makeSprite;
        UILabel makeTextLabel;

        if (null == formPlayInfo) {
            GameObject dg = new GameObject("playInfoFrame");

            dg.transform.parent = mainForm;
            formPlayInfo = dg.transform;
            dg.AddComponent<UIWidget>();
            TweenAlpha tAlpha = dg.AddComponent<TweenAlpha>();
            TweenPosition tPosInfinityCharacter = dg.AddComponent<TweenPosition>();
            ManageScript.setLocalPositionXY(dg.transform, 0.5f, -0.5f);
            ManageScript.setLocalScaleXY(dg.transform, 1.0f, 1.0f);

            if (ePopUpType.tower == popUpType || ePopUpType.single == popUpType) {
                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "Row line";
                makeForm.parent = dg.transform;
                makeSprite = makeForm.gameObject.GetComponent<UISprite>();
                makeSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
                makeSprite.spriteName = "outline_06";
                makeSprite.type = UISprite.Type.Simple;
                makeSprite.depth = 8;
                makeSprite.pivot = UIWidget.Pivot.TopLeft;
                ManageScript.setLocalPositionXY(makeForm, 0.038f, -0.774f);
                ManageScript.setLocalScaleXY(makeForm, 0.919f, 0.006f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "Col line";
                makeForm.parent = dg.transform;
                makeSprite = makeForm.gameObject.GetComponent<UISprite>();
                makeSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("multiplay/", "Prefab_MultiPlay_01")).GetComponent<UIAtlas>();
                makeSprite.spriteName = "multi_outline_02";
                makeSprite.type = UISprite.Type.Simple;
                makeSprite.depth = 8;
                makeSprite.pivot = UIWidget.Pivot.TopLeft;
                ManageScript.setLocalPositionXY(makeForm, 0.497f, -0.663f);
                ManageScript.setLocalScaleXY(makeForm, 0.006f, 0.097f);


                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecordLabel";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6383, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6383].getString());
                ManageScript.setLocalPositionXY(makeForm, 0.03f, -0.632f);
                ManageScript.setLocalScaleXY(makeForm, 0.431f, 0.029f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord CrashBlockCountDesc";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6384, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6384].getString());
                ManageScript.setLocalPositionXY(makeForm, 0.05f, -0.675f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord DoubleTabBonusDesc";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6385, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6385].getString());
                ManageScript.setLocalPositionXY(makeForm, 0.05f, -0.709f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord ComboBonusDesc";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6387, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6387].getString());
                ManageScript.setLocalPositionXY(makeForm, 0.05f, -0.744f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord MaxComboDesc";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6388, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6388].getString());
                ManageScript.setLocalPositionXY(makeForm, 0.528f, -0.675f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord BoosterBonusDesc";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6390, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6390].getString());
                ManageScript.setLocalPositionXY(makeForm, 0.528f, -0.709f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord TimeBonusDesc";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6391, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6391].getString());
                ManageScript.setLocalPositionXY(makeForm, 0.528f, -0.744f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord CrashBlockCount";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Right;
                makeTextLabel.alignment = NGUIText.Alignment.Right;
                ManageScript.setLabelfromTable(6397, makeTextLabel);
                labelCrashBlockCount = makeTextLabel;
                ManageScript.setLocalPositionXY(makeForm, 0.461f, -0.675f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord DoubleTabBonus";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Right;
                makeTextLabel.alignment = NGUIText.Alignment.Right;
                ManageScript.setLabelfromTable(6398, makeTextLabel);
                labelDoubleTabBonus = makeTextLabel;
                ManageScript.setLocalPositionXY(makeForm, 0.461f, -0.709f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord ComboBonus";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Right;
                makeTextLabel.alignment = NGUIText.Alignment.Right;
                ManageScript.setLabelfromTable(6398, makeTextLabel);
                labelComboBonus = makeTextLabel;
                ManageScript.setLocalPositionXY(makeForm, 0.461f, -0.744f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord MaxComboCount";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Right;
                makeTextLabel.alignment = NGUIText.Alignment.Right;
                ManageScript.setLabelfromTable(6397, makeTextLabel);
                labelMaxComboCount = makeTextLabel;
                ManageScript.setLocalPositionXY(makeForm, 0.959f, -0.675f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord BoosterBonus";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Right;
                makeTextLabel.alignment = NGUIText.Alignment.Right;
                ManageScript.setLabelfromTable(6398, makeTextLabel);
                labelBoosterBonus = makeTextLabel;
                ManageScript.setLocalPositionXY(makeForm, 0.959f, -0.709f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRecord TimeBonus";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Right;
                makeTextLabel.alignment = NGUIText.Alignment.Right;
                ManageScript.setLabelfromTable(6398, makeTextLabel);
                labelTimeBonus = makeTextLabel;
                ManageScript.setLocalPositionXY(makeForm, 0.959f, -0.744f);
                ManageScript.setLocalScaleXY(makeForm, 0.2155f, 0.023f);
            } else if (ePopUpType.multi_win == popUpType || ePopUpType.multi_lose == popUpType) {
                if (false == isSimpleShow) {
                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "Row line";
                    makeForm.parent = dg.transform;
                    makeSprite = makeForm.gameObject.GetComponent<UISprite>();
                    makeSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
                    makeSprite.spriteName = "outline_06";
                    makeSprite.type = UISprite.Type.Simple;
                    makeSprite.depth = 8;
                    makeSprite.pivot = UIWidget.Pivot.TopLeft;
                    ManageScript.setLocalPositionXY(makeForm, 0.038f, -0.829f);
                    ManageScript.setLocalScaleXY(makeForm, 0.919f, 0.006f);

                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "PlayRecord LadderRankDesc";
                    makeForm.parent = dg.transform;
                    makeTextLabel = makeForm.GetComponent<UILabel>();
                    makeTextLabel.depth = 9;
                    makeTextLabel.pivot = UIWidget.Pivot.Left;
                    makeTextLabel.alignment = NGUIText.Alignment.Left;
                    ManageScript.setLabelfromTable(6393, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6393].getString());
                    ManageScript.setLocalPositionXY(makeForm, 0.072f, -0.709f);
                    ManageScript.setLocalScaleXY(makeForm, 0.389f, 0.023f);

                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "PlayRecord ConsecutiveWinCountDesc";
                    makeForm.parent = dg.transform;
                    makeTextLabel = makeForm.GetComponent<UILabel>();
                    makeTextLabel.depth = 9;
                    makeTextLabel.pivot = UIWidget.Pivot.Left;
                    makeTextLabel.alignment = NGUIText.Alignment.Left;
                    ManageScript.setLabelfromTable(6396, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6396].getString());
                    ManageScript.setLocalPositionXY(makeForm, 0.072f, -0.744f);
                    ManageScript.setLocalScaleXY(makeForm, 0.389f, 0.023f);


                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "PlayRecord LadderRank";
                    makeForm.parent = dg.transform;
                    makeTextLabel = makeForm.GetComponent<UILabel>();
                    makeTextLabel.depth = 9;
                    makeTextLabel.pivot = UIWidget.Pivot.Right;
                    makeTextLabel.alignment = NGUIText.Alignment.Right;
                    ManageScript.setLabelfromTable(6400, makeTextLabel);
                    labelLadderRank = makeTextLabel;
                    ManageScript.setLocalPositionXY(makeForm, 0.911f, -0.709f);
                    ManageScript.setLocalScaleXY(makeForm, 0.322f, 0.029f);

                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "PlayRecord ConsecutiveWinCount";
                    makeForm.parent = dg.transform;
                    makeTextLabel = makeForm.GetComponent<UILabel>();
                    makeTextLabel.depth = 9;
                    makeTextLabel.pivot = UIWidget.Pivot.Right;
                    makeTextLabel.alignment = NGUIText.Alignment.Right;
                    ManageScript.setLabelfromTable(6403, makeTextLabel);
                    labelConsecutiveWinCount = makeTextLabel;
                    ManageScript.setLocalPositionXY(makeForm, 0.911f, -0.744f);
                    ManageScript.setLocalScaleXY(makeForm, 0.322f, 0.029f);
                }
            }
        }

        // Block and combo counts are formatted through entry 6397, and the four bonuses through
        // entry 6398.
        if (ePopUpType.tower == popUpType || ePopUpType.single == popUpType) {
            ManageScript.setLabelfromTable(6397, labelCrashBlockCount, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6397].getString(), crashBlockCount));
            ManageScript.setLabelfromTable(6398, labelDoubleTabBonus, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6398].getString(), doubleTabBonus));
            ManageScript.setLabelfromTable(6398, labelComboBonus, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6398].getString(), comboBonus));
            ManageScript.setLabelfromTable(6397, labelMaxComboCount, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6397].getString(), maxComboCount));
            ManageScript.setLabelfromTable(6398, labelBoosterBonus, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6398].getString(), boosterBonus));
            ManageScript.setLabelfromTable(6398, labelTimeBonus, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6398].getString(), timeBonus));
        } else if (ePopUpType.multi_win == popUpType || ePopUpType.multi_lose == popUpType) {
            if (false == isSimpleShow) {
                ManageScript.setLabelfromTable(6400, labelLadderRank, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6400].getString(), myRank));
                ManageScript.setLabelfromTable(6403, labelConsecutiveWinCount, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6403].getString(), consecutiveWinCount));
            }
        }
    }

    /// <summary>
    /// Runs after the last gauge tween and as the level-up popup's callback. It hides the thumb and
    /// shows the next-level label. Only if isLevelUp is false does it then set the end flags and
    /// restore the win/lose effect.
    /// </summary>
    public void endEffectExpCheck() {
        sliderGetExp.thumb.gameObject.SetActive(false);
        labelGetRewardExpNext.enabled = true;

        if (isLevelUp) {
            return;
        }

        isEndEffect = true;
        isStartStarEffect = true;
        isEndStarEffect = true;
        if (null != formSFXWinLose) {
            formSFXWinLose.gameObject.SetActive(true);
            ManageSFXRewardWinLose manageSFXWinLose = formSFXWinLose.gameObject.GetComponent<ManageSFXRewardWinLose>();
            if (popUpType != ePopUpType.multi_lose) {
                manageSFXWinLose.setWin();
            } else {
                manageSFXWinLose.setLose();
            }
        }
    }

    /// <summary>
    /// Runs after each gauge tween and chooses the next step from the level currently shown. It
    /// stops on a missing level, or shows the level-up popup at the last level or when the bar has
    /// just filled. It finishes when no exp remains. Otherwise it adds a new TweenSlider for the
    /// next level that calls this method again.
    /// </summary>
    public void endEffectExp() {
        short beforeExpLevel = ManageScript.MyInformation.getLevel(ManageScript.MyInformation.Exp - (getExp + boostExp));
        short currExpLevel = ManageScript.MyInformation.getLevel(ManageScript.MyInformation.Exp);
        
        // The shown level is the pre-reward level plus the levels already filled. Example: levels
        // 4, 5 and 6 start at 200, 300 and 400 exp, and a level-3 player now has 350. endEffect
        // fills to 1 (count 1). The first call here shows level-up 4 and fills to 1 (count 2). The
        // second shows level-up 5 and tweens 0 to 0.5, finishing in endEffectExpCheck.
        designData.stDesignUserLevel currUserLevel = ManageScript.MyInformation.design.getUserLevel((short)(beforeExpLevel + expEffectNextLevel));
        // A level of 0 means the design data has no entry. The gauge then stops without setting
        // the end flags.
        if (0 == currUserLevel.m_nLevel) {
            return;
        }
        designData.stDesignUserLevel nextUserLevel = ManageScript.MyInformation.design.getUserLevel((short)(beforeExpLevel + expEffectNextLevel + 1));
        // With no next level, the shown level is the last one. It shows that level's level-up
        // popup and leaves the finish to endEffectExpCheck.
        if (0 == nextUserLevel.m_nLevel) {
            if (null != formSFXWinLose) {
                formSFXWinLose.gameObject.SetActive(false);
            }

            GameObject dg = PopupManager.Instance.Show(PopupManager.POPUPTYPE.LevelUp, null, Define.POPUPANIMATION.Popup_None);
            PopupLevelUp scrPopup = dg.AddComponent<PopupLevelUp>();
            scrPopup.InitPopup(currUserLevel.m_nLevel, this.endEffectExpCheck);
            isLevelUp = true;
            return;
        }

        // Exp below the shown level's threshold means the bar never crossed it, so the reveal
        // finishes here.
        if (ManageScript.MyInformation.Exp < currUserLevel.m_llAccumExp) {
            sliderGetExp.thumb.gameObject.SetActive(false);
            labelGetRewardExpNext.enabled = true;
            isEndEffect = true;
            isStartStarEffect = true;
            isEndStarEffect = true;
            return;
        }

        // The bar has just filled, so the shown level was reached and its level-up popup is shown.
        // If Exp lands exactly on the threshold, the bar is reset to empty and the reveal
        // finishes.
        if (1 <= tweenSliderGetExp.to) {
            if (null != formSFXWinLose) {
                formSFXWinLose.gameObject.SetActive(false);
            }

            GameObject dg = PopupManager.Instance.Show(PopupManager.POPUPTYPE.LevelUp, null, Define.POPUPANIMATION.Popup_None);
            PopupLevelUp scrPopup = dg.AddComponent<PopupLevelUp>();
            scrPopup.InitPopup(currUserLevel.m_nLevel, this.endEffectExpCheck);
            isLevelUp = true;

            if (ManageScript.MyInformation.Exp == currUserLevel.m_llAccumExp) {
                sliderGetExp.value = 0.0f;
                sliderGetExp.thumb.gameObject.SetActive(false);
                labelGetRewardExpNext.enabled = true;
                isEndEffect = true;
                isStartStarEffect = true;
                isEndStarEffect = true;
                return;
            }
        }

        Transform transUpdate = sliderGetExp.gameObject.GetComponent<Transform>();
        // The old tween is destroyed rather than reused; a fresh TweenSlider is added below for
        // the next run.
        Destroy(tweenSliderGetExp);


        if (ManageScript.MyInformation.Exp == currUserLevel.m_llAccumExp) {
            sliderGetExp.value = 0.0f;
            sliderGetExp.thumb.gameObject.SetActive(false);
            labelGetRewardExpNext.enabled = true;
            isEndEffect = true;
            isStartStarEffect = true;
            isEndStarEffect = true;
            return;
        }

        // When the shown level is the player's current level, the only run left goes from 0 to the
        // fraction inside it and finishes in endEffectExpCheck. If there is nothing left to show,
        // the reveal finishes here.
        if (currExpLevel == currUserLevel.m_nLevel) {
            if (0 < expEffectNextLevel && ManageScript.MyInformation.Exp > currUserLevel.m_llAccumExp) {
                sliderGetExp.value = 0.0f;
                sliderGetExp.thumb.gameObject.SetActive(true);
                tweenSliderGetExp = transUpdate.gameObject.AddComponent<TweenSlider>();
                tweenSliderGetExp.from = 0.0f;
                tweenSliderGetExp.to = (float)(ManageScript.MyInformation.Exp - (int)currUserLevel.m_llAccumExp) / (float)(nextUserLevel.m_llAccumExp - currUserLevel.m_llAccumExp);
                tweenSliderGetExp.SetOnFinished(new EventDelegate.Callback(endEffectExpCheck));
                tweenSliderGetExp.duration = 1.0f;

                tweenSliderGetExp.enabled = true;
                return;
            }

            sliderGetExp.thumb.gameObject.SetActive(false);
            labelGetRewardExpNext.enabled = true;
            isEndEffect = true;
            isStartStarEffect = true;
            isEndStarEffect = true;
            return;
        }


        tweenSliderGetExp = transUpdate.gameObject.AddComponent<TweenSlider>();
        tweenSliderGetExp.from = 0.0f;
        // More levels remain. The bar fills to 1 if Exp passes the next threshold, otherwise to
        // the fraction, and the count goes up by one.
        if (ManageScript.MyInformation.Exp < nextUserLevel.m_llAccumExp) {
            tweenSliderGetExp.to = (float)(ManageScript.MyInformation.Exp - (int)currUserLevel.m_llAccumExp) / (float)(nextUserLevel.m_llAccumExp - currUserLevel.m_llAccumExp);
        } else {
            tweenSliderGetExp.to = 1.0f;
        }
        tweenSliderGetExp.SetOnFinished(new EventDelegate.Callback(endEffectExp));
        tweenSliderGetExp.duration = 1.0f;

        tweenSliderGetExp.enabled = true;
        expEffectNextLevel++;
    }

    /// <summary>
    /// Builds the reward block once and fills it on each call. Single and tower get a gold line, an
    /// exp line, boost badges, and the exp gauge. The gauge has a slider, an animated thumb and the
    /// disabled TweenSlider that endEffect later uses. Multiplayer gets a ladder point row unless
    /// isSimpleShow is set.
    /// </summary>
    private void makePlayReward(Transform mainForm) {
        Transform makeForm;
        UISprite makeSprite;
        UILabel makeTextLabel;

        if (null == formPlayReward) {
            GameObject dg = new GameObject("playPlayRewardFrame");

            dg.transform.parent = mainForm;
            formPlayReward = dg.transform;
            dg.AddComponent<UIWidget>();
            TweenAlpha tAlpha = dg.AddComponent<TweenAlpha>();
            TweenPosition tPosInfinityCharacter = dg.AddComponent<TweenPosition>();
            ManageScript.setLocalPositionXY(dg.transform, 0.5f, -0.5f);
            ManageScript.setLocalScaleXY(dg.transform, 1.0f, 1.0f);

            if (ePopUpType.single == popUpType || ePopUpType.tower == popUpType) {
                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRewardIcon";
                makeForm.parent = dg.transform;
                makeSprite = makeForm.gameObject.GetComponent<UISprite>();
                makeSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
                makeSprite.type = UISprite.Type.Simple;
                makeSprite.depth = 9;
                makeSprite.pivot = UIWidget.Pivot.Center;
                spriteGetRewardIcon = makeSprite;

                ManageScript.setLocalPositionXY(makeForm, 0.116f, -0.862f);
                ManageScript.setLocalScaleXY(makeForm, 0.147f, ManageScript.getRelativeSize(0.147f));

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayReward";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6404, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6404].getString());
                ManageScript.setLocalPositionXY(makeForm, 0.03f, -0.809f);
                ManageScript.setLocalScaleXY(makeForm, 0.431f, 0.029f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRewardName";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6405, makeTextLabel);
                labelGetRewardName = makeTextLabel;
                ManageScript.setLocalPositionXY(makeForm, 0.188f, -0.867f);
                ManageScript.setLocalScaleXY(makeForm, 0.323f, 0.033f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRewardAmount";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Right;
                makeTextLabel.alignment = NGUIText.Alignment.Right;
                ManageScript.setLabelfromTable(6406, makeTextLabel);
                labelGetRewardAmount = makeTextLabel;
                ManageScript.setLocalPositionXY(makeForm, 0.578f, -0.867f);
                ManageScript.setLocalScaleXY(makeForm, 0.323f, 0.033f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRewardExpName";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6873, makeTextLabel);
                ManageScript.setLocalPositionXY(makeForm, 0.648f, -0.867f);
                ManageScript.setLocalScaleXY(makeForm, 0.323f, 0.033f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "PlayRewardExpAmount";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Right;
                makeTextLabel.alignment = NGUIText.Alignment.Right;
                ManageScript.setLabelfromTable(6874, makeTextLabel);
                labelGetRewardExpAmount = makeTextLabel;
                ManageScript.setLocalPositionXY(makeForm, 0.92f, -0.867f);
                ManageScript.setLocalScaleXY(makeForm, 0.323f, 0.033f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "Exp Gauge Label";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 9;
                makeTextLabel.pivot = UIWidget.Pivot.Left;
                makeTextLabel.alignment = NGUIText.Alignment.Left;
                ManageScript.setLabelfromTable(6873, makeTextLabel);
                ManageScript.setLocalPositionXY(makeForm, 0.052f, -0.912f);
                ManageScript.setLocalScaleXY(makeForm, 0.323f, 0.033f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "Exp Gauge Back";
                makeForm.parent = dg.transform;
                Transform GaugeBack = makeForm;
                makeSprite = makeForm.gameObject.GetComponent<UISprite>();
                makeSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();

                makeSprite.spriteName = "exp_back";
                makeSprite.type = UISprite.Type.Simple;
                makeSprite.depth = 9;
                makeSprite.pivot = UIWidget.Pivot.TopLeft;
                ManageScript.setLocalPositionXY(makeForm, 0.177f, -0.898f);
                ManageScript.setLocalScaleXY(makeForm, 0.624f + 0.132f, 0.033f - 0.009f);

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = string.Format("Exp Gauge Front");
                makeForm.parent = dg.transform;
                Transform GaugeFront = makeForm;
                makeSprite = makeForm.gameObject.GetComponent<UISprite>();
                makeSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
                makeSprite.spriteName = "exp_front";
                makeSprite.type = UISprite.Type.Filled;
                makeSprite.depth = 10;
                makeSprite.pivot = UIWidget.Pivot.TopLeft;
                makeSprite.fillDirection = UISprite.FillDirection.Horizontal;
                makeSprite.fillAmount = 0.0f;
                ManageScript.setLocalPositionXY(makeForm, 0.177f, -0.898f);
                ManageScript.setLocalScaleXY(makeForm, 0.624f + 0.132f, 0.033f - 0.009f);

                Transform transGaugeThumb;
                UISprite thumbSprite;

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = string.Format("thumb object");
                makeForm.parent = GaugeFront.transform;
                transGaugeThumb = makeForm;
                // Parked far off screen until the slider positions it.
                makeForm.localPosition = new Vector3(10000.0f, 10000.0f, 0.0f);
                TweenScale tsEffectThumb = makeForm.gameObject.AddComponent<TweenScale>();
                tsEffectThumb.from = new Vector3(0.9f, 0.9f, 1.0f);
                tsEffectThumb.from = new Vector3(1.15f, 1.1f, 1.0f);
                tsEffectThumb.style = UITweener.Style.PingPong;
                tsEffectThumb.duration = 0.30f;

                thumbSprite = makeForm.gameObject.GetComponent<UISprite>();
                thumbSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
                thumbSprite.spriteName = "gauge_line_fx_2";
                thumbSprite.type = UISprite.Type.Simple;
                thumbSprite.depth = 11;
                thumbSprite.pivot = UIWidget.Pivot.Center;
                ManageScript.setLocalScaleXY(makeForm, 0.019f, 0.027f);

                // The slider sits on the front sprite, a horizontal Filled sprite, so the slider
                // value drives how much of it is filled.
                UISlider make_slider_setExp = GaugeFront.gameObject.AddComponent<UISlider>();
                make_slider_setExp.backgroundWidget = GaugeBack.gameObject.GetComponent<UIWidget>();
                make_slider_setExp.foregroundWidget = GaugeFront.gameObject.GetComponent<UIWidget>();
                make_slider_setExp.thumb = transGaugeThumb;
                make_slider_setExp.value = 0.0f;

                thumbSprite.useSlider = true;
                thumbSprite.slider = make_slider_setExp;

                make_slider_setExp.thumb.gameObject.SetActive(false);

                sliderGetExp = make_slider_setExp;

                // Kept disabled, so it does not run until endEffect sets its range and enables it.
                TweenSlider tSlider = GaugeFront.gameObject.AddComponent<TweenSlider>();
                tSlider.enabled = false;
                tweenSliderGetExp = tSlider;

                makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                makeForm.name = "Exp Gauge Next";
                makeForm.parent = dg.transform;
                makeTextLabel = makeForm.GetComponent<UILabel>();
                makeTextLabel.depth = 12;
                makeTextLabel.pivot = UIWidget.Pivot.TopLeft;
                makeTextLabel.alignment = NGUIText.Alignment.Right;
                ManageScript.setLabelfromTable(6875, makeTextLabel);
                // Hidden until the gauge finishes, except at the maximum level, where it is shown
                // at once below.
                makeTextLabel.enabled = false;
                labelGetRewardExpNext = makeTextLabel;

                ManageScript.setLocalPositionXY(makeForm, 0.137f, -0.904f);
                ManageScript.setLocalScaleXY(makeForm, 0.624f + 0.132f, 0.033f - 0.009f);

                // Boost badges appear only for positive boosts. Their text formats entry 9351 with
                // the boost amount.
                if (0 < boostGold) {
                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "boostGold";
                    makeForm.parent = dg.transform;
                    makeSprite = makeForm.gameObject.GetComponent<UISprite>();
                    makeSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image")).GetComponent<UIAtlas>();
                    makeSprite.type = UISprite.Type.Simple;
                    makeSprite.depth = 10;
                    makeSprite.pivot = UIWidget.Pivot.Center;
                    makeSprite.spriteName = "event_point_back";

                    ManageScript.setLocalPositionXY(makeForm, 0.42f, -0.815f);
                    ManageScript.setLocalScaleXY(makeForm, 0.21f, 0.046f + 0.010f);

                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "boostGoldLabel";
                    makeForm.parent = makeSprite.transform;
                    makeTextLabel = makeForm.GetComponent<UILabel>();
                    makeTextLabel.depth = 12;
                    makeTextLabel.pivot = UIWidget.Pivot.Center;
                    makeTextLabel.alignment = NGUIText.Alignment.Right;
                    ManageScript.setLabelfromTable(9351, makeTextLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9351].getString() + string.Empty, boostGold));
                    ManageScript.setLocalPositionXY(makeForm, makeSprite.transform, -0.08f, 0.0f);
                    ManageScript.setLocalScaleXY(makeForm, makeSprite.transform, 1.0f, 1.0f);
                }

                if (0 < boostExp) {
                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "boostExp";
                    makeForm.parent = dg.transform;
                    makeSprite = makeForm.gameObject.GetComponent<UISprite>();
                    makeSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_02/", "Prefab_UI_02_Image")).GetComponent<UIAtlas>();
                    makeSprite.type = UISprite.Type.Simple;
                    makeSprite.depth = 10;
                    makeSprite.pivot = UIWidget.Pivot.Center;
                    makeSprite.spriteName = "event_point_back";

                    ManageScript.setLocalPositionXY(makeForm, 0.88f, -0.815f);
                    ManageScript.setLocalScaleXY(makeForm, 0.21f, 0.046f + 0.010f);

                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "boostExpLabel";
                    makeForm.parent = makeSprite.transform;
                    makeTextLabel = makeForm.GetComponent<UILabel>();
                    makeTextLabel.depth = 12;
                    makeTextLabel.pivot = UIWidget.Pivot.Center;
                    makeTextLabel.alignment = NGUIText.Alignment.Right;
                    ManageScript.setLabelfromTable(9351, makeTextLabel, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9351].getString() + string.Empty, boostExp));
                    ManageScript.setLocalPositionXY(makeForm, makeSprite.transform, -0.08f, 0.0f);
                    ManageScript.setLocalScaleXY(makeForm, makeSprite.transform, 1.0f, 1.0f);
                }
            } else if (ePopUpType.multi_win == popUpType || ePopUpType.multi_lose == popUpType) {
                if (false == isSimpleShow) {
                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "PlayRewardMultiLadderDesc";
                    makeForm.parent = dg.transform;
                    makeTextLabel = makeForm.GetComponent<UILabel>();
                    makeTextLabel.depth = 9;
                    makeTextLabel.pivot = UIWidget.Pivot.Left;
                    makeTextLabel.alignment = NGUIText.Alignment.Left;
                    ManageScript.setLabelfromTable(6408, makeTextLabel, ManageScript.MyInformation.design.m_dicDesignLanguage[6408].getString());
                    ManageScript.setLocalPositionXY(makeForm, 0.072f, -0.889f);
                    ManageScript.setLocalScaleXY(makeForm, 0.323f, 0.033f);

                    makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUILabelOnly, Vector3.zero, Quaternion.identity);
                    makeForm.name = "PlayRewardGetMultiLadder";
                    makeForm.parent = dg.transform;
                    makeTextLabel = makeForm.GetComponent<UILabel>();
                    makeTextLabel.depth = 9;
                    makeTextLabel.pivot = UIWidget.Pivot.Right;
                    makeTextLabel.alignment = NGUIText.Alignment.Right;
                    ManageScript.setLabelfromTable(6636, makeTextLabel);
                    labelGetLadderPoint = makeTextLabel;
                    ManageScript.setLocalPositionXY(makeForm, 0.911f, -0.889f);
                    ManageScript.setLocalScaleXY(makeForm, 0.314f, 0.035f);
                }
            }
        }

        if (ePopUpType.single == popUpType || ePopUpType.tower == popUpType) {
            spriteGetRewardIcon.spriteName = "gold_icon";
            ManageScript.setLabelfromTable(6405, labelGetRewardName, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6405].getString(), "GOLD"));
            ManageScript.setLabelfromTable(6406, labelGetRewardAmount, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6406].getString(), getGold));
            ManageScript.setLabelfromTable(6874, labelGetRewardExpAmount, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6874].getString(), getExp));
            
            // At or above the last design level, the bar is full and the label uses entry 6876
            // with no format arguments.
            if (ManageScript.MyInformation.design.m_lastDesignLevel <= ManageScript.MyInformation.level) {
                ManageScript.setLabelfromTable(6876, labelGetRewardExpNext);
                sliderGetExp.value = 1.0f;

                labelGetRewardExpNext.enabled = true;
            } else {
                short beforeExpLevel = ManageScript.MyInformation.getLevel(ManageScript.MyInformation.Exp);
                designData.stDesignUserLevel nextUserLevel = ManageScript.MyInformation.design.getUserLevel((short)(beforeExpLevel + 1));
                // The gap runs from the current, post-reward exp to the next level's threshold,
                // and is forced to 0 when no next level exists. The bar starts at the pre-reward
                // fraction. Example: thresholds 100 and 200, Exp 180 with 50 gained gives a bar of
                // 0.3 and a gap of 200 - 180 = 20.
                int gap = (int)nextUserLevel.m_llAccumExp - ManageScript.MyInformation.Exp;
                if (0 == nextUserLevel.m_nLevel) {
                    gap = 0;
                }
                ManageScript.setLabelfromTable(6875, labelGetRewardExpNext, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6875].getString(), gap));

                beforeExpLevel = ManageScript.MyInformation.getLevel(ManageScript.MyInformation.Exp - (getExp + boostExp));
                nextUserLevel = ManageScript.MyInformation.design.getUserLevel((short)(beforeExpLevel + 1));
                designData.stDesignUserLevel currUserLevel = ManageScript.MyInformation.design.getUserLevel(beforeExpLevel);
                sliderGetExp.value = (float)(ManageScript.MyInformation.Exp - (getExp + boostExp) - (int)currUserLevel.m_llAccumExp) / (float)(nextUserLevel.m_llAccumExp - currUserLevel.m_llAccumExp);
            }
        } else if (ePopUpType.multi_win == popUpType || ePopUpType.multi_lose == popUpType) {
            if (false == isSimpleShow) {
                // The ladder point change gets a sign only when it is positive: 15 shows "+15",
                // -10 shows "-10" and 0 shows "0".
                ManageScript.setLabelfromTable(6636, labelGetLadderPoint, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6636].getString(), totalLadderPoint, ((0 < getLP) ? ("+") : (string.Empty)) + getLP.ToString()));
            }
        }
    }

    /// <summary>
    /// Builds the touch-next image once, at the bottom of the main frame and pushed to z -10.
    /// </summary>
    private void makeTouchNext(Transform mainForm) {
        Transform makeForm;
        UISprite makeSprite;

        if (null == formTouchNext) {
            GameObject dg = new GameObject("TouchNextFrame");

            dg.transform.parent = mainForm;
            formTouchNext = dg.transform;
            dg.AddComponent<UIWidget>();
            ManageScript.setLocalPositionXY(dg.transform, 0.5f, -0.5f);
            ManageScript.setLocalScaleXY(dg.transform, 1.0f, 1.0f);

            makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
            makeForm.name = "TouchNext";
            makeForm.parent = dg.transform;
            makeForm.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
            makeSprite = makeForm.gameObject.GetComponent<UISprite>();
            makeSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_renewal_01/", "Prefab_UI_01_Image")).GetComponent<UIAtlas>();
            makeSprite.spriteName = "touch_next_icon";
            makeSprite.type = UISprite.Type.Simple;
            makeSprite.depth = 8;
            makeSprite.pivot = UIWidget.Pivot.TopLeft;
            ManageScript.setLocalPositionXY(makeForm, 0.0f, -0.944f);
            ManageScript.setLocalScaleXY(makeForm, 1.0f, 0.056f);
        }
    }

    /// <summary>
    /// Builds the full-screen tap catcher once; later calls return early. Its TweenColor target is
    /// 0.15 / 0.85, about 0.176 grey. Taps on it call TouchToNext through InvokeUI.
    /// </summary>
    private void makeBackGround(Transform positionForm) {
        MyDebug.Log("makeCommon()");
        if (null != formBackGround) {
            return;
        }
        Transform makeForm;
        UISprite makeSprite;
        TweenColor tColor;
        InvokeUI scriptInvoke;

        makeForm = (Transform)Instantiate(ManageScene.m_Instance.m_PrefabNGUISpriteOnly, Vector3.zero, Quaternion.identity);
        makeForm.name = "rewardBackGround";
        makeForm.parent = positionForm;
        makeForm.localPosition = new Vector3(0.0f, 0.0f, -65.0f);
        formBackGround = makeForm;
        makeSprite = makeForm.gameObject.GetComponent<UISprite>();
        makeSprite.atlas = ((GameObject)AssetBundleManager.Instance.GetAssetBundle("game_bg/", "Prefab_Game_BG_01")).GetComponent<UIAtlas>();
        makeSprite.spriteName = "c_bg";
        makeSprite.type = UISprite.Type.Simple;
        makeSprite.depth = 7;
        makeSprite.pivot = UIWidget.Pivot.Center;
        tColor = makeForm.gameObject.AddComponent<TweenColor>();
        tColor.to = new Color(0.15f * (1.0f / 0.85f), 0.15f * (1.0f / 0.85f), 0.15f * (1.0f / 0.85f));
        tColor.duration = 0.0f;
        scriptInvoke = makeForm.gameObject.AddComponent<InvokeUI>();
        scriptInvoke.scriptWithMethodToInvoke = this;
        scriptInvoke.methodToInvoke = "TouchToNext";

        ManageScript.setLocalPositionXY(makeForm, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(makeForm, 1.2f, 1.2f);
    }

    #endregion

    /// <summary>
    /// Background tap handler. Once all three end flags are set, it hides the win/lose effect and
    /// opens the first pending stage: tower ownership, then additional item, then second reward,
    /// then the scene change. During the reveal it skips the animation, but only after
    /// openPartyInfo has set isStartEffect.
    /// </summary>
    private void TouchToNext() {
        bool isEffect = false;
        if (isEndEffect && isStartStarEffect && isEndStarEffect) {
            isEffect = true;
        }

        if (isEffect) {
            if (null != formSFXWinLose) {
                formSFXWinLose.gameObject.SetActive(false);
            }

            if (isOwnerChange) {
                makeGetTower();
            } else if (isAdditionReward) {
                makeGetAddtionReward();
            } else if (0 < getRewardId_Second) {
                makeGetSecondReward();
            } else {
                OnButton1();
            }
        } else {
            if (isStartEffect) {
                effectOff();
            }
        }
    }

    /// <summary>
    /// Ignores taps until isTowerTouchFlag is true. It then goes to the additional item screen if
    /// there is one, otherwise to OnButton1.
    /// </summary>
    public void TouchToNextGetTower() {
        if (false == isTowerTouchFlag) {
            return;
        }

        if (isAdditionReward) {
            makeGetAddtionReward();
        } else {
            OnButton1();
        }
    }

    /// <summary>
    /// Ignores calls until finishedReward3 opens the gate. It then shows the second reward if one
    /// is set, or else changes scene. Both taps and the end of the 60-second spin call it.
    /// </summary>
    private void TouchToNextGetAddtionReward() {
        if (false == isRewardTouchFlag) {
            return;
        }

        if (0 < getRewardId_Second) {
            makeGetSecondReward();
            return;
        }

        OnButton1();
    }

    /// <summary>
    /// OK callback of the top popup, and the fallback when the second reward cannot be shown.
    /// </summary>
    private void TouchToNextGetSecondReward() {
        OnButton1();
    }

    /// <summary>
    /// Creates the popup root once, under the scene's parent object, with the TweenAlpha that
    /// addEffectStart configures. Later calls return the same root.
    /// </summary>
    private Transform makePositionObj() {
        if (null != formPosition) {
            return formPosition;
        }

        GameObject dg = new GameObject("rewardPosition");
        dg.transform.parent = ManageScene.m_Instance.m_ParentObject.transform;
        formPosition = dg.transform;
        dg.AddComponent<UIWidget>();
        dg.AddComponent<TweenAlpha>();
        ManageScript.setLocalPositionXY(dg.transform, 0.5f, -0.5f);
        ManageScript.setLocalScaleXY(dg.transform, 1.0f, 1.0f);

        return formPosition;
    }
    #region 汲沥
    /// <summary>
    /// Stores multiplayer results. getItemID and bOwnerChange are cleared so values left from an
    /// earlier single or tower result cannot trigger the additional item or tower screens.
    /// </summary>
    public void setMultiReward(int _getGold, int _getLP, int _getScore, int _myRank, string _myName, int _otherRank, string _otherName, int _totalLadderPoint, int _winCount, int _loseCount, int _consecutiveWinCount, int _rewardId_second, bool _isSimpleShow = false) {
        getItemID = 0;
        bOwnerChange = false;

        getGold = _getGold;
        getLP = _getLP;
        getScore = _getScore;
        myRank = _myRank;
        totalLadderPoint = _totalLadderPoint;
        consecutiveWinCount = _consecutiveWinCount;
        getRewardId_Second = _rewardId_second;
        isSimpleShow = _isSimpleShow;

    }

    /// <summary>
    /// The cast to int truncates toward zero, so 1.9 becomes 1 and -0.5 becomes 0. Multiplayer then
    /// reads 1 as a win and 0 as a draw.
    /// </summary>
    public void setCharacterReward(double _getCharacter1Reward, double _getCharacter2Reward, double _getCharacter3Reward, short _isGradeChange = 0, bool _isGradeUp = false, short _pvpGrade = 1) {
        getCharacter1Reward = (int)_getCharacter1Reward;
        getCharacter2Reward = (int)_getCharacter2Reward;
        getCharacter3Reward = (int)_getCharacter3Reward;
        isGradeChange = _isGradeChange;
        isGradeUp = _isGradeUp;
        pvpGrade = _pvpGrade;
    }

    /// <summary>
    /// Stores single-stage results. The totals passed in include boosts, so positive boosts are
    /// subtracted to keep the base amounts. For example, _getExp 120 with _boostExp 20 stores
    /// getExp 100 and boostExp 20, and endEffect adds both back to find the pre-reward exp.
    /// expEffectNextLevel is reset so the gauge starts at the pre-reward level.
    /// </summary>
    public void setSingleReward(int _getGold, int _getExp,
        int _getItemID, int _getItemValue, int _getStar, int _getScore,
        int _curKill, int _maxKill, bool _isKillNew,
        int _crashBlockCount, int _doubleTabBonus, int _feverBonus, int _comboBonus, int _maxComboCount, int _killMonster, int _boosterBonus, int _timeBonus, 
        int _rewardId_second,
        int _boostExp, int _boostGold) {
        getItemID = 0;
        bOwnerChange = false;
        expEffectNextLevel = 0;

        getGold = _getGold;
        getExp = _getExp;
	    getItemID = _getItemID;
        getItemValue = _getItemValue;
        getStar = _getStar;
        getScore = _getScore;
        crashBlockCount = _crashBlockCount;
        doubleTabBonus = _doubleTabBonus;
        comboBonus = _comboBonus;
        maxComboCount = _maxComboCount;
        boosterBonus = _boosterBonus;
        timeBonus = _timeBonus;
        getRewardId_Second = _rewardId_second;
        boostExp = _boostExp;
        boostGold = _boostGold;
        if (0 < _boostExp) {
            boostExp = _boostExp;
            getExp -= boostExp;
        }
        if (0 < _boostGold) {
            boostGold = _boostGold;
            getGold -= boostGold;
        }

    }

    /// <summary>
    /// Same storage and boost split as setSingleReward, plus the tower owner data. For daily and
    /// period towers, the owner score is set to 0 and any owner change is dropped, so no ownership
    /// screen follows.
    /// </summary>
    public void setTowerReward(int _getGold, int _getExp,
        int _getItemID, int _getItemValue, int _getScore,
        float _playTime,
        int _floor,
        string _ownerName,
        int _curKill, int _crashBlockCount, int _doubleTabBonus, int _feverBonus, int _comboBonus, int _maxComboCount, int _killMonster, int _boosterBonus, int _timeBonus,
        int _ownerScore, bool _isOwnerChange,
        int _rewardId_second,
        int _boostExp, int _boostGold
        ) {
        getItemID = 0;
        bOwnerChange = false;
        expEffectNextLevel = 0;

        getGold = _getGold;
        getExp = _getExp;
	    getItemID = _getItemID;
        getItemValue = _getItemValue;
        getScore = _getScore;
        ownerName = _ownerName;
        crashBlockCount = _crashBlockCount;
        doubleTabBonus = _doubleTabBonus;
        comboBonus = _comboBonus;
        maxComboCount = _maxComboCount;
        boosterBonus = _boosterBonus;
        timeBonus = _timeBonus;
        ownerScore = _ownerScore;
        bOwnerChange = _isOwnerChange;
        if ((MakeTower.towerType.tower_daily == ManageScript.MyInformation.currentTowerType) || (MakeTower.towerType.tower_period == ManageScript.MyInformation.currentTowerType)) {
            ownerScore = 0;
            bOwnerChange = false;
        }
        getRewardId_Second = _rewardId_second;
        boostExp = _boostExp;
        boostGold = _boostGold;
        if (0 < _boostExp) {
            boostExp = _boostExp;
            getExp -= boostExp;
        }
        if (0 < _boostGold) {
            boostGold = _boostGold;
            getGold -= boostGold;
        }
    }
    #endregion

    /// <summary>
    /// Final step of every path. isFirstEnd lets only the first call per PopUp change scene. It
    /// sets the flag that asks the next scene to continue (next stage, next floor or rematch), then
    /// loads worldMap, tower or multiplay.
    /// </summary>
    private void OnButton1() {
        if(false == isFirstEnd) {
            return;
        }
        isFirstEnd = false;

        if (ePopUpType.single == popUpType) {
            ManageScript.MyInformation.isNextSingleStage = true;
            ManageScript.ChangeScene("worldMap");
        } else if (ePopUpType.tower == popUpType) {
            ManageScript.MyInformation.isNextTowerFloor = true;
            ManageScript.ChangeScene("tower");
        } else {
            ManageScript.MyInformation.isReMultiMatch = true;
            ManageScript.ChangeScene("multiplay");
        }
    }

    /// <summary>
    /// Same one-time guard as OnButton1, but it loads the scene without setting a continue flag.
    /// Multiplayer goes back to worldMap.
    /// </summary>
    private void OnButton2() {
        if (false == isFirstEnd) {
            return;
        }
        isFirstEnd = false;

        if (ePopUpType.single == popUpType) {
            ManageScript.ChangeScene("worldMap");
        } else if (ePopUpType.tower == popUpType) {
            ManageScript.ChangeScene("tower");
        } else {
            ManageScript.ChangeScene("worldMap");
        }
    }

    /// <summary>
    /// Picks the format string for a slot's score from the id of the character's default skill at
    /// level 1. It returns 0, meaning the score is hidden, for ids below 1, missing design data, or
    /// skills outside the mapped groups. Otherwise it returns 6378, 6380 or 6379.
    /// </summary>
    private int getCharacterScoreLanguageId(int characterId) {

        if (characterId < 1) {
            return 0;
        }

        designData.stDesignCharacter designCharacter;
        Dictionary<byte, designData.stDesignSkill> designSkill = new Dictionary<byte, designData.stDesignSkill>();
        if (!ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue((short)characterId, out designCharacter)) {
            return 0;
        }
        if(!ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue(designCharacter.m_tDefaultSkill1, out designSkill)) {
            return 0;
        }

        int toLanguageId = 0;
        int mpminusCode = 6378;    // mp 减少
        int mpplusCode = 6380;    // mp 增加
        int fixedvalueCode = 6379;    // 固定值抽取

        // The level-1 entry is read; a skill without one throws KeyNotFoundException.
        switch (designSkill[(byte)1].m_tId) {
            case 1: //foger
            case 2: //barrier breaker 
            case 3: //double shot  
                toLanguageId = 0;
                break;
            case 4: //mind control 
            case 5: //soke out
            case 6: //Time Lag
            case 7: //SUPER FIXED
            case 10: //bind
            case 11: //atk weak
            case 12: //Time Stone
            case 13: //Mind Stone
                toLanguageId = mpminusCode;
                break;
            case 8: //Haste
                toLanguageId = mpplusCode;
                break;
            case 9: //collect
                toLanguageId = fixedvalueCode;
                break;
            case 14: //lightning_ice_skill
            case 15: //ice
            case 16: //Ice Freeze
            case 17: //Time Stop
            case 18: //Freeze_Lock
            case 19: //Ice Break
            case 20: //WP TIME COUNTER
            case 21: //ALL CLEAR
            case 22: //WP POWER UP
                toLanguageId = 0;
                break;
            case 31: //random collect
            case 32: //random crash
            case 33: //wind
            case 34: //get X
            case 35: //random get X
            case 36:
            case 37:
            case 38:
            case 39:
                toLanguageId = fixedvalueCode;
                break;
            default:
                toLanguageId = 0;
                break;
        }

        return toLanguageId;
    }

    /// <summary>
    /// Decides whether a slot's skill counts for this result; a false result greys the slot in
    /// makePartyInfo. The argument is a character index, resolved with getUserCharacterFromCharIdx.
    /// Tower always passes, and any missing data fails.
    /// </summary>
    private bool skillValidCheck(long characterId) {
        if(ePopUpType.tower == popUpType) {
            return true;
        }

        stInstanceUserCharacter currCharacter;
        designData.stDesignCharacter designCharacter;
        Dictionary<byte, designData.stDesignSkill> designSkill = new Dictionary<byte, designData.stDesignSkill>();

        if (!ManageScript.MyInformation.getUserCharacterFromCharIdx(characterId, out currCharacter)) {
            return false;
        }
        if (!ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(currCharacter.characterId, out designCharacter)) {
            return false;
        }
        if (!ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue(designCharacter.m_tDefaultSkill1, out designSkill)) {
            return false;
        }

        byte skillLV = 1;
        skillLV = currCharacter.skillLevel;

        // Single stages reject skill types 16 to 21, then accept target 2, or target 1 when the
        // character is the one that played. For example, type 18 fails whatever its target.
        if (ePopUpType.single == popUpType) {
            if(ePopUpType.single == popUpType) {
                if ((16 <= designSkill[skillLV].m_bySkillType)
                    && (designSkill[skillLV].m_bySkillType <= 21)) {
                    return false;
                }
            }
            if ((designSkill[skillLV].m_byTarget == 2)
                || ((designSkill[skillLV].m_byTarget == 1) && (currCharacter.characterId == ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter)))) {
                return true;
            }
        } else {
            // Other types accept skill types 16 to 22, type 9, and any type above 30.
            if(((16 <= designSkill[skillLV].m_bySkillType) && (designSkill[skillLV].m_bySkillType <= 22))
                || (designSkill[skillLV].m_bySkillType == 9)) {
                        return true;
            } else if(30 < designSkill[skillLV].m_bySkillType) {
                return true;
            }
        }
        return false;
    }
}
