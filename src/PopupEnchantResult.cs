/*
 * Shows the outcome of a character enhancement. InitPopup fills the popup with the upgraded
 * character's picture, name, grade, attribute, default skill and stats, then schedules StartEffect
 * 0.6 s later. StartEffect plays the pending one-shot animations in priority order (compose, then
 * rank-up and max level, then skill level) and clears each flag as it starts. Every animation's
 * end callback, EndEffect, schedules StartEffect again after 0.2 s, so the chain continues until
 * no flag is left. Then _expEffect is set, and Update fills the experience gauge from the old exp
 * to the new exp step by step. Closing through "TouchClose" fades the popup out and, in the
 * character scene, reopens the enchant popup on the same character.
 */
using UnityEngine;
using System.Collections.Generic;
using static designData;

public class PopupEnchantResult : MonoBehaviour
{
	/// <summary>
	/// InitPopup overwrites this through TryGetValue, and the name, attribute and default skill
	/// lookups read from whatever it leaves here.
	/// </summary>
	private designData.stDesignCharacter _designCharacter = new designData.stDesignCharacter();

	/* 인챈트 결과 팝업 */

	stInstanceUserCharacter _before, _after;

	UISlider _gaugeExp;
	UILabel _labelExp;

	/// <summary>
	/// Pending-animation flags that StartEffect consumes. Each flag is set to false before its
	/// animation starts, so the next StartEffect call moves on to the next case.
	/// </summary>
	bool _isMaxLevelEffect, _isRankUpEffect, _isSkillLevelEffect, _isCompose;
	/// <summary>
	/// Once set to true, Update calls AddExpEffect every frame. Nothing in this class sets it back
	/// to false; AddExpEffect simply does nothing after additionExp reaches zero.
	/// </summary>
	bool _expEffect;

	/// <summary>
	/// During the gauge animation this holds the level currently shown, and AddExpEffect updates it
	/// whenever the running exp crosses a level.
	/// </summary>
	int beforeLevel;
	byte beforeSkillLevel;

	int beforeMaxLevel;

	/// <summary>
	/// Reused in AddExpEffect as the level of the running exp value.
	/// </summary>
	int afterLevel;
	byte afterSkilLevel;
	int afterMaxLevel;

	float afterPercent;
	/// <summary>
	/// During the animation, beforeExp is the running exp shown on the gauge, and additionExp is
	/// the amount still to add.
	/// </summary>
	int beforeExp, afterExp, additionExp;

	/// <summary>
	/// Exp added per frame: ceil(additionExp / 50). This makes the gauge fill in at most about 50
	/// frames. For example, 120 exp gives 3 per frame, which takes 40 frames.
	/// </summary>
	int eachGauge;

	void Awake()
	{
		// Registers PopupMessage as this popup's button handler.
		PopupManager.Instance.SetPopupMessage(this.gameObject, PopupMessage);
	}

	/* 캐릭터 정보 해당 캐릭터로 세팅 & 경험치 연출 */
	public void InitPopup(stInstanceUserCharacter beforeCharacter, stInstanceUserCharacter afterCharacter, bool isCompose)
	{
		_before = beforeCharacter;
		_after = afterCharacter;

		beforeLevel = ManageScript.MyInformation.getCharacterLevel(beforeCharacter.exp);		
		afterLevel = ManageScript.MyInformation.getCharacterLevel(afterCharacter.exp);

		beforeMaxLevel = beforeCharacter.maxLevel;
		afterMaxLevel = afterCharacter.maxLevel;

		beforeSkillLevel = beforeCharacter.skillLevel;
		afterSkilLevel = afterCharacter.skillLevel;

		beforeExp = beforeCharacter.exp;
		afterExp = afterCharacter.exp;

		// Total exp gained. If it is zero or negative, eachGauge and the gauge animation have
		// nothing to do.
		additionExp = afterExp - beforeExp;

		// The gauge starts at the old exp's percentage and is animated toward the new one later.
		afterPercent = ManageScript.MyInformation.getExpPercent(beforeExp);

		eachGauge = Mathf.CeilToInt(additionExp / 50.0f);

		_isMaxLevelEffect = (beforeMaxLevel != afterMaxLevel) ? true : false;
		// A rank-up is detected by comparing the grades derived from the old and new max levels,
		// not from the current levels.
		_isRankUpEffect = (ManageScript.MyInformation.getCharacterGrade(beforeMaxLevel) != ManageScript.MyInformation.getCharacterGrade(afterMaxLevel)) ? true : false;
		_isSkillLevelEffect = (beforeSkillLevel != afterSkilLevel) ? true : false;
		_isCompose = isCompose;

		ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue( _after.characterId, out _designCharacter);

		/* 캐릭터 텍스쳐 세팅 */
		UITexture texCharacter = transform.FindChild("Character").GetComponent<UITexture>();
		// The texture key is "c" followed by the character id; for example, id 12 gives "c12".
		texCharacter.mainTexture = AssetBundleManager.Instance.GetAssetBundle("characterList/", "c" + _after.characterId) as Texture2D;
		ApplyCharacterEffect.AttachEffect(texCharacter, afterCharacter);

		/* 캐릭터 정보 표시 */
		GameObject info = transform.FindChild("Info").gameObject;
		UILabel labelName = info.transform.FindChild("Name").GetComponent<UILabel>();
		labelName.text = ManageScript.MyInformation.design.m_dicDesignLanguage[_designCharacter.m_nNameLanguageId].getString();

		_gaugeExp = info.transform.FindChild("Gauge").GetComponent<UISlider>();
		UpdateExp(afterPercent);

		// The label first shows the old level and the old max level. StartEffect and AddExpEffect
		// later switch it to afterMaxLevel.
		int level = ManageScript.MyInformation.getCharacterLevel(_before.exp);
		_labelExp = info.transform.FindChild("Level").GetComponent<UILabel>();
		_labelExp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6000].getString(), level, _before.maxLevel);
		ManageScript.setLabelfromTable(6000, _labelExp, _labelExp.text);

		UISprite grade = info.transform.FindChild("Grade").GetComponent<UISprite>();
		int characterGrade = ManageScript.MyInformation.getCharacterGrade(_after.maxLevel);
		// Grade thresholds run from highest to lowest, so the first one reached wins. A grade
		// below 1 leaves the sprite as the prefab had it.
		if (characterGrade >= 5)
		{
			grade.spriteName = "c_ex_grade";
		}
		else if (characterGrade >= 4)
		{
			grade.spriteName = "c_ur_grade";
		}
		else if (characterGrade >= 3)
		{
			grade.spriteName = "c_sr_grade";
		}
		else if (characterGrade >= 2)
		{
			grade.spriteName = "c_r_grade";
		}
		else if (characterGrade >= 1)
		{
			grade.spriteName = "c_n_grade";
		}
		
		// The grade variable is reused here for the attribute sprite, and later for the skill
		// icon.
		grade = info.transform.FindChild("Attribute").GetComponent<UISprite>();
		grade.spriteName = ManageScript.MyInformation.getAttributeSpriteName(_designCharacter.m_byAttribute);

		GameObject skillSet = info.transform.FindChild("SkillSet").gameObject;
		Dictionary<byte, designData.stDesignSkill> designSkill = new Dictionary<byte, designData.stDesignSkill>();
		// The skill table is keyed by skill level. Every read below indexes it with the
		// character's new skill level.
		ManageScript.MyInformation.design.m_dicDesignSkill.TryGetValue(_designCharacter.m_tDefaultSkill1, out designSkill);
		labelName = skillSet.transform.FindChild("SkillName").GetComponent<UILabel>();
		labelName.text = ManageScript.MyInformation.design.m_dicDesignLanguage[designSkill[_after.skillLevel].m_nNameLanguageId].getString();
		labelName = skillSet.transform.FindChild("SkillDesc").GetComponent<UILabel>();
		string skillStringDesc = ManageScript.MyInformation.design.m_dicDesignLanguage[designSkill[_after.skillLevel].m_nDescriptionLanguageId].getString();
		float skillCondition = 0f;
		float skillValue = 0f;

		// A positive percentage condition takes priority; otherwise the flat condition value is
		// used.
		if (designSkill[_after.skillLevel].m_fConditionPercent > 0f)
		{
			skillCondition = designSkill[_after.skillLevel].m_fConditionPercent;
		}
		else
		{
			skillCondition = designSkill[_after.skillLevel].m_tCondition;
		}

		// Same choice for the value: a positive float value wins, otherwise the integer value is
		// used.
		if (designSkill[_after.skillLevel].m_fValue > 0f)
		{
			skillValue = designSkill[_after.skillLevel].m_fValue;
		}
		else
		{
			skillValue = designSkill[_after.skillLevel].m_nValue;
		}

		// The description format receives the condition as {0} and the value as {1}.
		labelName.text = string.Format(skillStringDesc, skillCondition, skillValue);

		grade = skillSet.transform.FindChild("SkillIcon").GetComponent<UISprite>();
		grade.spriteName = string.Format(designSkill[_after.skillLevel].m_strImage);

		labelName = skillSet.transform.FindChild("SkillLevel").GetComponent<UILabel>();
		ManageScript.setLabelfromTable(5993, labelName, string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5993].getString(), _after.skillLevel));

		labelName = skillSet.transform.Find("pvp").Find("label").GetComponent<UILabel>();
		// Text 9501 is used for HIDE, or for any type ordered after CHASE, excluding
		// BOSS_ATTACK_SELF. Every other type gets 9500.
		if( designSkill[_after.skillLevel].m_bySkillType != Skill.TYPE.BOSS_ATTACK_SELF
			&& ( designSkill[_after.skillLevel].m_bySkillType == Skill.TYPE.HIDE
			|| designSkill[_after.skillLevel].m_bySkillType > Skill.TYPE.CHASE )
			)
		{
			ManageScript.setLabelfromTable( 9501, labelName );
		}
		else
		{
			ManageScript.setLabelfromTable( 9500, labelName );
		}
		labelName = skillSet.transform.Find("party").Find("label").GetComponent<UILabel>();
		// Text 6415 is used when the skill targets all enemies, otherwise 6414.
		if( designSkill[_after.skillLevel].m_byTarget == Skill.TARGET.ENEMY_ALL )
		{
			ManageScript.setLabelfromTable( 6415, labelName );
		}
		else
		{
			ManageScript.setLabelfromTable( 6414, labelName );
		}

		GameObject stat = info.transform.FindChild("statSet").gameObject;
		UILabel labelHp = stat.transform.Find("hp").Find("label").GetComponent<UILabel>();
		UILabel labelAtk = stat.transform.Find("atk").Find("label").GetComponent<UILabel>();
		UILabel labelDef = stat.transform.Find("def").Find("label").GetComponent<UILabel>();

		// Stats are computed for the upgraded character as in a normal stage.
		labelHp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5957].getString(), BattleCalculation.getMaxHp(_after.characterId, _after.exp));
		labelAtk.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5958].getString(), BattleCalculation.getAttackStatValue(eStageType.normal, _after));
		labelDef.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[5959].getString(), BattleCalculation.getDefendStatValue(eStageType.normal, _after));

		ManageScript.setLabelfromTable(5957, labelHp, labelHp.text);
		ManageScript.setLabelfromTable(5958, labelAtk, labelAtk.text);
		ManageScript.setLabelfromTable(5959, labelDef, labelDef.text);
		
		// Waits 0.6 s before the first animation.
		Invoke("StartEffect", 0.6f);
	}	

	/// <summary>
	/// Each call starts the highest-priority pending animation, or, when none is left, turns on the
	/// exp gauge animation.
	/// </summary>
	void StartEffect()
	{
		GameObject go = null;
		AnimationSequence ani = null;
		UIPanel panel = null;

		// Compose has priority. Rank-up, max-level and skill animations wait for later calls.
		if (_isCompose)
		{
			_isCompose = false;
			go = NGUITools.AddChild(gameObject, AssetBundleManager.Instance.GetAssetBundle("prefab/enchant/", "prefab_Jackpot") as GameObject);
			go.name = "CharacterCompose";
			panel = go.AddComponent<UIPanel>();
			// Gives the effect its own NGUI panel at a high depth so it draws above the popup's
			// widgets.
			panel.depth = 6000;
			go = go.transform.FindChild("Jackpot_Effect").gameObject;
			ani = go.AddComponent<AnimationSequence>();
			ani.PlaySequence("ani_jackpot", EndEffect);
		}
		else if (_isRankUpEffect || _isMaxLevelEffect)
		{
			// When both rank-up and max level are pending, both animations start in this same
			// call, and each has EndEffect as its end callback.
			if (_isRankUpEffect)
			{
				_isRankUpEffect = false;
				go = NGUITools.AddChild(gameObject, AssetBundleManager.Instance.GetAssetBundle("prefab/enchant/", "prefab_rank_up") as GameObject);
				go.name = "CharacterRankUp";
				panel = go.AddComponent<UIPanel>();
				panel.depth = 6000;
				go = go.transform.FindChild("Rankup_Effect").gameObject;
				ani = go.AddComponent<AnimationSequence>();
				ani.PlaySequence("ani_Rankup", EndEffect);
			}

			if (_isMaxLevelEffect)
			{
				_isMaxLevelEffect = false;
				go = NGUITools.AddChild(gameObject, AssetBundleManager.Instance.GetAssetBundle("prefab/enchant/", "prefab_Max_level_up") as GameObject);
				go.name = "CharacterMaxLevelUp";
				panel = go.AddComponent<UIPanel>();
				panel.depth = 6000;

				// The label keeps the current level but now shows the new max level.
				_labelExp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6000].getString(), beforeLevel, afterMaxLevel);

				go = go.transform.FindChild("Max_Levelup_Effect").gameObject;
				ani = go.AddComponent<AnimationSequence>();
				ani.PlaySequence("ani_levelup_1", EndEffect);
			}
		}
		else if (_isSkillLevelEffect)
		{
			_isSkillLevelEffect = false;
			go = NGUITools.AddChild(gameObject, AssetBundleManager.Instance.GetAssetBundle("prefab/enchant/", "prefab_skill_level_up") as GameObject);
			go.name = string.Format("CharacterSkillLevelUp");
			panel = go.AddComponent<UIPanel>();
			panel.depth = 6000;
			go = go.transform.FindChild("Effect").gameObject;
			ani = go.AddComponent<AnimationSequence>();
			ani.PlaySequence("ani_Levelup_skill_1", EndEffect);
		}
		else
		{
			// No animation flags remain, so the exp gauge starts filling on the next Update.
			_expEffect = true;
		}
	}

	void EndEffect()
	{
		// Leaves a 0.2 s pause between chained animations.
		Invoke("StartEffect", 0.2f);
	}

	void Update()
	{
		if (_expEffect)
		{
			AddExpEffect();
		}
	}

	/// <summary>
	/// Adds one step of exp per call. For example, with 101 exp to add and a step of 3, after 33
	/// steps 2 remain. The next step goes to -1, so it adds back 3, adds only the remaining 2 to
	/// beforeExp, and sets additionExp to 0. Returns true once finished; Update ignores the return
	/// value.
	/// </summary>
	bool AddExpEffect()
	{
		if (additionExp > 0)
		{
			additionExp -= eachGauge;
			if (additionExp < 0)
			{
				additionExp += eachGauge;
				beforeExp += additionExp;
				additionExp = 0;
			}
			else
			{
				beforeExp += eachGauge;
			}
			
			afterLevel = ManageScript.MyInformation.getCharacterLevel(beforeExp);
			// Runs at most once per step, even if one step crosses several levels. In that case
			// the label jumps straight to the newest level and the effect and sound play once.
			if (afterLevel != beforeLevel)
			{
				beforeLevel = afterLevel;
				_labelExp.text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6000].getString(), beforeLevel, afterMaxLevel);
				ManageScript.setLabelfromTable(6000, _labelExp, _labelExp.text);

				createRankLevelUpSFX(ManageSFXCharacterRankLevelUp.SFXtype.LevelUp);
				ManageScript.instance.PlaySoundEffect( eSoundName.character___level_up_01 );
			}

			afterPercent = ManageScript.MyInformation.getExpPercent(beforeExp);
			UpdateExp(afterPercent);
		}

		return (additionExp > 0) ? false : true;
	}

	void UpdateExp(float exp)
	{
		// Values outside 0 to 1 are ignored, so the gauge keeps its previous value.
		if (1 < exp || 0 > exp)
		{
			return;
		}

		_gaugeExp.value = exp;
	}

	/// <summary>
	/// Instantiates the rank-up or level-up effect prefab under this popup and anchors and
	/// stretches it relative to the popup. The two types differ only in their vertical offset, 0.2
	/// versus -0.35.
	/// </summary>
	public void createRankLevelUpSFX( ManageSFXCharacterRankLevelUp.SFXtype type )
	{
		Transform	trSFX;
		if( type == ManageSFXCharacterRankLevelUp.SFXtype.RankUp )
		{
			trSFX = (Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabSFX_CharacterRankUp, Vector3.zero, Quaternion.identity);
			trSFX.name = string.Format("Character RankUp SFX");
		}
		else
		{
			trSFX = (Transform)Object.Instantiate(ManageScene.m_Instance.m_PrefabSFX_CharacterLevelUp, Vector3.zero, Quaternion.identity);
			trSFX.name = string.Format("Character LevelUp SFX");
		}
		trSFX.parent = transform;
		UIAnchor	Anchor			= trSFX.gameObject.GetComponentInChildren<UIAnchor>();
		// runOnlyOnce is set to false so the anchor and stretch keep adjusting the effect after
		// the first frame.
		Anchor.runOnlyOnce			= false;
		Anchor.side					= UIAnchor.Side.Center;
		UIStretch	Stretch			= trSFX.gameObject.GetComponentInChildren<UIStretch>();
		Stretch.style				= UIStretch.Style.Both;
		Stretch.runOnlyOnce			= false;
		trSFX.gameObject.AddComponent<UISprite>();

		ManageSFXCharacterRankLevelUp	UpPopUpWin;
		if( type == ManageSFXCharacterRankLevelUp.SFXtype.RankUp )
		{
			Stretch.relativeSize				= new Vector2(0.47f, 0.3f);
			Anchor.relativeOffset				= new Vector2(-0.15f, 0.2f);
			UpPopUpWin							= trSFX.gameObject.AddComponent<ManageSFXCharacterRankLevelUp>();
			UpPopUpWin.sfxType					= ManageSFXCharacterRankLevelUp.SFXtype.RankUp;
			UpPopUpWin.isLoop					= false;
		}
		else
		{
			Stretch.relativeSize				= new Vector2(0.47f, 0.3f);
			Anchor.relativeOffset				= new Vector2(-0.15f, -0.35f);
			UpPopUpWin							= trSFX.gameObject.AddComponent<ManageSFXCharacterRankLevelUp>();
			UpPopUpWin.sfxType					= ManageSFXCharacterRankLevelUp.SFXtype.LevelUp;
			UpPopUpWin.isLoop					= false;
		}
		// SetStart is called only after the type and loop settings are assigned.
		UpPopUpWin.SetStart();
	}

	/// <summary>
	/// Only the "TouchClose" button is handled; any other button name is ignored.
	/// </summary>
	public void PopupMessage(GameObject popupObj, UIButton btn)
	{
		/* 이벤트 닫기 */
		if (btn.gameObject.name.Equals("TouchClose"))
		{
			ManageScene.m_Instance.m_MakeCharacter.EndEnchantEffectWhiteOut();
			ManageScript.instance.PlayBackgroundMusic();
			// callBackCloseFade runs after the fade-out finishes.
			PopupManager.Instance.CloseFade(popupObj, callBackCloseFade);
		}
	}

	void callBackCloseFade()
	{
		/* 강화 화면으로 돌아가기 */
		if (ManageScript.MyInformation.SceneEquals(eSceneType.character))
		{
			/* 강화 팝업 */
			GameObject obj = PopupManager.Instance.Show(PopupManager.POPUPTYPE.Enchant, null, Define.POPUPANIMATION.Popup_None);
			ManageScene.m_Instance.m_MakeCharacter.m_popUpEnchant = obj.AddComponent<PopupEnchant>();
			ManageScene.m_Instance.m_MakeCharacter.m_popUpEnchant.InitPopup(_after.idx);			
			ManageScene.m_Instance.m_MakeCharacter.m_selectedIdx = _after.idx;
			ManageScene.m_Instance.m_MakeCharacter.resetInventory(_after.idx);
			ManageScene.m_Instance.m_MakeCharacter.setActionState(MakeCharacter.actionState.enchant, _after.idx);
		}

		// Advances the tutorial if one is active, whatever the scene.
		if (Tutorial._tutorial != null)
		{
			Tutorial._tutorial.NextTutorial();
		}
	}
}
