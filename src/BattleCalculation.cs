/*
 * Computes battle numbers for a puzzle battle: level-scaled HP, attack and defence from design
 * tables, the attribute multiplier between two sides, base damage from a puzzle move or an AI
 * roll, and per-hit skill adjustments. The public getDamage and getDamageAi gather attack,
 * attribute and defence through the stat getters and pass them, with a base damage, to the private
 * getDamage, which applies an attacker factor and then a defender factor. The isOwner flag decides
 * which side is read from the player's own character dictionary. The other side comes from monster
 * data in tower stages and from character design data with curOtherLevel otherwise. Level scaling
 * divides by correction values that are loaded lazily from game config and cached in static fields
 * shared by every call.
 */
using UnityEngine;

internal class BattleCalculation
{
	/// <summary>
	/// Cached correction values from game config. A value of 0 means not loaded yet, so the
	/// matching property below reads the config again on its next access.
	/// </summary>
	private static short m_nHpCorrectionValue = 0;
	private static short m_nAtkCorrectionValue = 0;
	private static short m_nDefCorrectionValue = 0;
	private static short m_nStatUpCorrectionValue = 0;

	/// <summary>
	/// 현재 스테이지에 설정된 스킬에 대한 데미지 계산.
	/// 최대 데미지 스킬을 각 계산에 적용한다.
	/// </summary>
	public static void getSkillForAttack(ref int pAttackerHp, ref int pDefenderHp, ref int pDamage, ref short pAttackerSkillType)
	{
		// Both values are passed by ref to every getSkill call below, and each block reads them
		// right after its own call.
		short conditionValue = 0;
		int probabilityValue = 0;

		// Every getSkill call passes the play character's id plus the ids and skill levels of the
		// three slots. Skill 20 raises damage to at least probabilityValue: 120 damage with
		// probabilityValue 300 becomes 300, while 500 damage stays 500.
		if (ManageScript.MyInformation.design.getSkill(20, ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ref conditionValue, ref probabilityValue))
		{
			pDamage = Mathf.Max(pDamage, probabilityValue);
			pAttackerSkillType = 20;
		}

		if (ManageScript.MyInformation.design.getSkill(16, ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ref conditionValue, ref probabilityValue))
		{
			// The roll out of 10000 is checked against conditionValue; with conditionValue 2500
			// the skill fires only on rolls below 2500.
			int dice = ManageScript.MersenneTwister.Next(0, 10000);

			if (dice < conditionValue)
			{
				// Here probabilityValue is a percentage: 200 damage with 50 gives 200 * 1.5 = 300.
				// It scales the value left by skill 20, so the order of the blocks matters.
				pDamage = (int)(pDamage * (1 + (probabilityValue / 100f)));
				pAttackerSkillType = 16;

				// The critical effect is shown only outside multi stages and only when the game
				// scene object exists.
				if (ManageScript.MyInformation.typeStage != eStageType.multi)
				{
					if(null != ManageScene.m_Instance.m_MakeGame)
						ManageScene.m_Instance.m_MakeGame.SkillCriticalEffect( true );
				}
			}
		}

		bool isOwner = true;

		// Skill 21 is checked only when the attribute multiplier of the play character against the
		// current opponent is above 1.
		if (1 < getAttributeStatValue(isOwner, ManageScript.MyInformation.typeStage,
							   ManageScript.MyInformation.CurrentPlayCharacter, ManageScript.MyInformation.curOtherId))
		{
			if (ManageScript.MyInformation.design.getSkill(21, ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ref conditionValue, ref probabilityValue))
			{
				// Here probabilityValue is divided by 10000: 300 damage with 500 gives 300 * 1.05
				// = 315.
				pDamage = (int)(pDamage * (1 + (probabilityValue / 10000f)));
				pAttackerSkillType = 21;
			}
		}

		// One timestamp is taken for both timed skills below, so both compare against the same
		// moment.
		long currentTime = ManageScript.gettimeof64bit();

		if (ManageScript.MyInformation.design.getSkill(18, ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ref conditionValue, ref probabilityValue))
		{
			// Timed gate: the skill fires only once conditionValue units of gettimeof64bit time
			// have passed since its last trigger, and then restarts the interval from now.
			if(currentTime - ManageScript.MyInformation.llDotDamageTime >= conditionValue)
			{
				ManageScript.MyInformation.llDotDamageTime = currentTime;
				// A flat amount is added after all multipliers above, so it is not scaled by them.
				pDamage = pDamage + probabilityValue;
				pAttackerSkillType = 18;
			}
		}
		if (ManageScript.MyInformation.design.getSkill(19, ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ref conditionValue, ref probabilityValue))
		{
			if(currentTime - ManageScript.MyInformation.llDotHpTime >= conditionValue)
			{
				ManageScript.MyInformation.llDotHpTime = currentTime;
				// Skill 19 heals the attacker and leaves damage unchanged.
				pAttackerHp = pAttackerHp + probabilityValue;
				// pAttackerSkillType ends as the last skill that fired in this method; an earlier
				// one is overwritten.
				pAttackerSkillType = 19;	
			}
		}
	}

	/// <summary>
	/// 방어자에 설정된 스킬에 대한 방어.
	/// </summary>
	public static void getSkillForDefence(ref int pAttackerHp, ref int pDefenderHp, ref int pDamage, ref short pDefenderSkillType)
	{
		short conditionValue = 0;
		int probabilityValue = 0;

		// Skill 17 is looked up for the player's own party, the same way as the attack skills.
		if (ManageScript.MyInformation.design.getSkill(17, ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentPlayCharacter), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot1), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot2), ManageScript.MyInformation.getCharacterIdFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ManageScript.MyInformation.getCharacterSkillLevelFromCharIdx(ManageScript.MyInformation.CurrentCharacterSlot3), ref conditionValue, ref probabilityValue))
		{
			// A roll below conditionValue out of 10000 cancels the hit by setting damage to 0.
			int dice = ManageScript.MersenneTwister.Next(0, 10000);

			if (dice < conditionValue)
			{
				pDamage = 0;
				pDefenderSkillType = 17;
			}
		}
	}

	/// <summary>
	/// Player-side hit: the attacker is read as the player's own character, and defence is fetched
	/// with !isOwner, so the defender comes from opponent data.
	/// </summary>
	public static int getDamage(long _attackerId, long _defenderId, short _crashCount, short _blockTotalCount,
								bool _isDoubleTab, short _comboCount)
	{
		bool isOwner = true;

		int attackStatValue = getAttackStatValue(isOwner, ManageScript.MyInformation.typeStage, _attackerId);
		float attributeStatValue = getAttributeStatValue(isOwner, ManageScript.MyInformation.typeStage, _attackerId, _defenderId);
		int defendStatValue = getDefendStatValue(!isOwner, ManageScript.MyInformation.typeStage, _defenderId);

		// Base damage comes from the puzzle move: blocks crushed, block total, double tap and
		// combo.
		int nObjectDamage = getPuzzleDamage(_crashCount, _blockTotalCount, _isDoubleTab, _comboCount);

		if(isOwner == true)
		{
			MyDebug.Log(string.Format("[PuzzleDamage] : {0}", nObjectDamage));
		}

		int damage = getDamage(nObjectDamage, attackStatValue, attributeStatValue, defendStatValue);

		return damage;
	}

	/// <summary>
	/// AI-side hit: isOwner is false, so the attacker comes from monster or opponent data. The
	/// defender, read with !isOwner, comes from the player's character dictionary, and the base
	/// damage is a random roll shaped by designAi.
	/// </summary>
	public static int getDamageAi(long _attackerId, long _defenderId, designData.stDesignAi designAi)
	{
		bool isOwner = false;
		
		int attackStatValue = getAttackStatValue(isOwner, ManageScript.MyInformation.typeStage, _attackerId);
		float attributeStatValue = getAttributeStatValue(isOwner, ManageScript.MyInformation.typeStage, _attackerId, _defenderId);
		int defendStatValue = getDefendStatValue(!isOwner, ManageScript.MyInformation.typeStage, _defenderId);
		
		int nObjectDamage = getAiDamage(designAi);

		int damage = getDamage(nObjectDamage, attackStatValue, attributeStatValue, defendStatValue);

		return damage;
	}

	public static short getMaxHp(long _idx)
	{
		stInstanceUserCharacter charInfo;

		// Looks the character up by index, converts its exp to a level and passes it on. The cast
		// to byte keeps only levels 0 to 255 intact.
		ManageScript.MyInformation.getUserCharacterFromCharIdx(_idx, out charInfo);

		int pCharacterLevel = ManageScript.MyInformation.getCharacterLevel(charInfo.exp);

		return getMaxHp(charInfo.characterId, (byte)pCharacterLevel);
	}

	public static short getMaxHp(short _characterId, int _exp)
	{
		// Same as above, for callers that already hold a design id and exp.
		int pCharacterLevel = ManageScript.MyInformation.getCharacterLevel(_exp);

		return getMaxHp(_characterId, (byte)pCharacterLevel);
	}

	public static short getMaxHp(short _characterId, byte _level)
	{
		designData.stDesignCharacter objDesignCharacter;

		ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(_characterId, out objDesignCharacter);

		return calcMaxHp(objDesignCharacter.m_tBaseHp, _level);
	}

	/// <summary>
	/// 캐릭터 레벨에 대한 체력 계산.
	/// 누진 계산을 위해 직접 작성된 코드.
	/// </summary>
	private static short calcMaxHp(short _baseHp, short _totalLevel)
	{
		short hp = 100;

		// HP = base * 10 + (level - 1) * STATUPCORRECTION / HPCORRECTION * base, evaluated in
		// float, floored and cast to short. For example, base 50, level 3 and corrections 10 and
		// 100 give 500 + 2 * 10 / 100 * 50 = 510.
		hp = (short)Mathf.FloorToInt(_baseHp * 10f + (float)(_totalLevel - 1) * m_nStatUpCorrection / m_nHpCorrection * _baseHp); 

		return hp;
	}

	private static int getDamage(int _objectDamage,
								 int _attackStatValue, float _attributeStatValue,
								 int _defendStatValue)
	{
		int damage = 0;

		float attackerValue = 0;
		float defenderValue = 0;

		attackerValue = getAttackerValue(_attackStatValue, _attributeStatValue);
		defenderValue = getDefenderValue(_defendStatValue);

		// Each factor is applied and floored in turn. Base 1000 with attack 150 and attribute 1.0
		// gives 1500, and defence 200 (factor 0.73) then gives about 1095.
		damage = Mathf.FloorToInt(_objectDamage * attackerValue);
		damage = Mathf.FloorToInt(damage * defenderValue);

		// Every hit deals at least 1, even when the base damage or a factor is zero.
		if (damage < 1)
			damage = 1;

		return damage;
	}

	public static int getAttackStatValue(eStageType _mode, stInstanceUserCharacter attacker)
	{
		int atk = 0;

		// Attack = base + (level - 1) * STATUPCORRECTION / ATKCORRECTION * base, floored. Base
		// 100, level 11 and corrections 10 and 100 give 100 + 10 * 0.1 * 100 = 200. Unlike HP, the
		// base is not multiplied by 10.
		int pCharacterLevel = ManageScript.MyInformation.getCharacterLevel(attacker.exp);

		designData.stDesignCharacter objDesignCharacter;

		ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(attacker.characterId, out objDesignCharacter);

		atk = Mathf.FloorToInt(objDesignCharacter.m_tBaseAtk + (float)(pCharacterLevel - 1) * m_nStatUpCorrection / m_nAtkCorrection * objDesignCharacter.m_tBaseAtk);

		return atk;
	}

	/// <summary>
	/// 공격력 스탯 값 계산.
	/// </summary>
	public static int getAttackStatValue(bool _isOwner, eStageType _mode, long _attacker)
	{
		int atk = 0;

		bool isStageTower = _mode == eStageType.tower ? true : false;

		// For the owner, _attacker is a key of the player's character dictionary. Otherwise it is
		// cast to short and used as a design id: a monster id in tower stages, which gives its
		// flat m_tAtk, or a character id scaled with curOtherLevel.
		if (_isOwner)
		{
			stInstanceUserCharacter charInfo;

			ManageScript.MyInformation.m_dicCharacter.TryGetValue(_attacker, out charInfo);

			int pCharacterLevel = ManageScript.MyInformation.getCharacterLevel(charInfo.exp);

			designData.stDesignCharacter objDesignCharacter;

			ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(charInfo.characterId, out objDesignCharacter);

			atk = Mathf.FloorToInt(objDesignCharacter.m_tBaseAtk + (float)(pCharacterLevel - 1) * m_nStatUpCorrection / m_nAtkCorrection * objDesignCharacter.m_tBaseAtk);
		}
		else
		{
			if (isStageTower)
			{
				designData.stDesignMonster objDesignMonster;

				ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue((short)_attacker, out objDesignMonster);

				atk = objDesignMonster.m_tAtk;
			}
			else
			{
				int pCharacterLevel = ManageScript.MyInformation.curOtherLevel;

				designData.stDesignCharacter objDesignCharacter;

				ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue((short)_attacker, out objDesignCharacter);

				atk = Mathf.FloorToInt(objDesignCharacter.m_tBaseAtk + (float)(pCharacterLevel - 1) * m_nStatUpCorrection / m_nAtkCorrection * objDesignCharacter.m_tBaseAtk);
			}
		}

		return atk;
	}

	public static int getDefendStatValue(eStageType _mode, stInstanceUserCharacter attacker)
	{
		int def = 0;

		// Same level scaling as attack, using m_tBaseDef and DEFCORRECTION.
		int pCharacterLevel = ManageScript.MyInformation.getCharacterLevel(attacker.exp);

		designData.stDesignCharacter objDesignCharacter;

		ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(attacker.characterId, out objDesignCharacter);

		def = Mathf.FloorToInt(objDesignCharacter.m_tBaseDef + (float)(pCharacterLevel - 1) * m_nStatUpCorrection / m_nDefCorrection * objDesignCharacter.m_tBaseDef);

		return def;
	}

	/// <summary>
	/// 방어력 스탯 값 계산.
	/// </summary>
	public static int getDefendStatValue(bool _isOwner, eStageType _mode, long _defender)
	{
		// Follows the bool overload of getAttackStatValue: the own character by dictionary key, or
		// else the tower monster's flat m_tDef, or a design character scaled with curOtherLevel.
		int def = 0;

		bool isStageTower = _mode == eStageType.tower ? true : false;

		if (_isOwner)
		{
			stInstanceUserCharacter charInfo;

			ManageScript.MyInformation.m_dicCharacter.TryGetValue(_defender, out charInfo);

			int pCharacterLevel = ManageScript.MyInformation.getCharacterLevel(charInfo.exp);

			designData.stDesignCharacter objDesignCharacter;

			ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(charInfo.characterId, out objDesignCharacter);

			def = Mathf.FloorToInt(objDesignCharacter.m_tBaseDef + (float)(pCharacterLevel - 1) * m_nStatUpCorrection / m_nDefCorrection * objDesignCharacter.m_tBaseDef);
		}
		else
		{
			if (isStageTower)
			{
				designData.stDesignMonster objDesignMonster;

				ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue((short)_defender, out objDesignMonster);

				def = objDesignMonster.m_tDef;
			}
			else
			{
				int pCharacterLevel = ManageScript.MyInformation.curOtherLevel;

				designData.stDesignCharacter objDesignCharacter;

				ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue((short)_defender, out objDesignCharacter);

				def = Mathf.FloorToInt(objDesignCharacter.m_tBaseDef + (float)(pCharacterLevel - 1) * m_nStatUpCorrection / m_nDefCorrection * objDesignCharacter.m_tBaseDef);
			}
		}

		return def;
	}

	/// <summary>
	/// 속성 스탯 값 계산.
	/// </summary>
	public static float getAttributeStatValue(bool _isOwner, eStageType _mode, long _attacker, long _defender)
	{
		// 1.0 is the neutral multiplier, returned when the balance table gives no entry for the
		// pair.
		float attribute = 1.0f;

		byte attackerAtt = 0;
		byte defenderAtt = 0;

		bool isStageTower = _mode == eStageType.tower ? true : false;

		// When the owner attacks, the attacker's attribute comes from the player's own character
		// and the defender's from monster or character design data by id. Otherwise the roles
		// swap, and the defender is the player's own character.
		if (_isOwner)
		{
			stInstanceUserCharacter charInfo;

			ManageScript.MyInformation.m_dicCharacter.TryGetValue(_attacker, out charInfo);

			designData.stDesignCharacter objDesignCharacter;

			ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(charInfo.characterId, out objDesignCharacter);

			attackerAtt = objDesignCharacter.m_byAttribute;

			if (isStageTower)
			{
				designData.stDesignMonster objDesignMonster;

				ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue((short)_defender, out objDesignMonster);

				defenderAtt = objDesignMonster.m_byAttribute;
			}
			else
			{
				designData.stDesignCharacter objDesignCharacter1;

				ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue((short)_defender, out objDesignCharacter1);

				defenderAtt = objDesignCharacter1.m_byAttribute;
			}
		}
		else
		{
			if (isStageTower)
			{
				designData.stDesignMonster objDesignMonster;
				
				ManageScript.MyInformation.design.m_dicDesignMonster.TryGetValue((short)_attacker, out objDesignMonster);
				
				attackerAtt = objDesignMonster.m_byAttribute;
			}
			else
			{
				designData.stDesignCharacter objDesignCharacter;
				
				ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue((short)_attacker, out objDesignCharacter);
				
				attackerAtt = objDesignCharacter.m_byAttribute;
			}

			stInstanceUserCharacter charInfo;
			
			ManageScript.MyInformation.m_dicCharacter.TryGetValue(_defender, out charInfo);
			
			designData.stDesignCharacter objDesignCharacter1;
			
			ManageScript.MyInformation.design.m_dicDesignCharacter.TryGetValue(charInfo.characterId, out objDesignCharacter1);
			
			defenderAtt = objDesignCharacter1.m_byAttribute;
		}

		designData.stDesignAttributeBalance designAttributeBalance = ManageScript.MyInformation.design.GetAttributeBalanceValue(attackerAtt, defenderAtt);

		if (designAttributeBalance != null)
		{
			// The branch handles the pair in either order: value1 applies when the attacker holds
			// m_byAttributeType1, and value2 otherwise. For an entry of type A with 1.2 and type B
			// with 0.8, A attacking B gives 1.2 and B attacking A gives 0.8.
			if (designAttributeBalance.m_byAttributeType1 == attackerAtt)
			{
				attribute = designAttributeBalance.m_fValue1;
			}
			else
			{
				attribute = designAttributeBalance.m_fValue2;
			}
		}

		return attribute;
	}

	/// <summary>
	/// ai 데미지 값 계산.
	/// </summary>
	private static int getAiDamage(designData.stDesignAi designAi)
	{
		// The roll is scaled to 0.001 steps, raised to m_tPercentage, scaled by the range and
		// offset by the base. Roll 0.5, exponent 2, range 1000 and base 100 give 0.25 * 1000 + 100
		// = 350. A larger exponent pulls most rolls toward the base.
		float percent = ManageScript.MersenneTwister.Next(1, 1000);
		
		percent *= 0.001f;

		return Mathf.FloorToInt(Mathf.Pow(percent, designAi.m_tPercentage) * designAi.m_tPercentageRange + designAi.m_byPercentageBase);
	}

	/// <summary>
	/// 퍼즐 데미지 값 계산.
	/// </summary>
	private static int getPuzzleDamage(short _crashCount, short _blockTotalCount, 
									   bool _isDoubleTab, short _comboCount)
	{
		// A double tap adds 10% to the multiplier.
		float DoubleTapValue = _isDoubleTab ? 0.1f : 0;

		// The combo bonus is c * 0.05 / (1.1 + 0.05c): 0 at combo 0 and 0.1 / 1.2 ≈ 0.083 at combo
		// 2. It approaches but never reaches 1 as the combo grows.
		double comboextraValue =
			(float)_comboCount * 0.05f / (1.1f + 0.05f * _comboCount);

		// The base is the crushed share of blocks times 1000. For example, 5 of 20 blocks with
		// combo 2 and no double tap give 250 * 1.083 ≈ 270 after flooring.
		return Mathf.FloorToInt((float)(_crashCount * 1000 / (float)_blockTotalCount * (1.0f + DoubleTapValue + comboextraValue)));
	}

	/// <summary>
	/// 공격자 계수 계산.
	/// </summary>
	private static float getAttackerValue(int _attackPoint, float _attributePoint)
	{
		// Attack is read as a percentage: attack 150 with attribute 1.2 gives 1.5 * 1.2 = 1.8.
		return System.Convert.ToSingle((float)(_attackPoint / 100f) * _attributePoint);
	}

	/// <summary>
	/// 방어자 계수 계산.
	/// </summary>
	private static float getDefenderValue(int _defendPoint)
	{
		// The factor is 1 - (0.001d / (0.2 + 0.001d) - 0.23): 1.23 at defence 0 and 0.73 at 200.
		// It falls toward 0.23 as defence grows, so defence alone never cancels a hit.
		return System.Convert.ToSingle(1 - ((_defendPoint * 0.001f) / (0.2f + 0.001f * _defendPoint) - 0.23f));
	}

	/// <summary>
	/// 잘못된 폭탄을 선택했을때 데미지.
	/// </summary>
	public static short getWrongDamage(eStageType _mode)
	{
		// 600 is kept for any mode not handled below, and when the config or design lookup finds
		// nothing.
		short wrongDamage = 600;

		short currentStage = 0;

		if(_mode == eStageType.multi || _mode == eStageType.multi_ai)
		{
			// Multi modes use one config value. Convert.ToInt16 throws if that value is not a
			// number in short range.
			string tempStr = ManageScript.getDesignGameConfig("BATTLEWRONGDAMAGE");

			if (tempStr.Length > 0)
			{
				wrongDamage = System.Convert.ToInt16(tempStr);
			}
			return wrongDamage;
		}
		else if ( _mode == eStageType.normal)
		{
			currentStage = (short)ManageScript.MyInformation.currentStage;

			designData.stDesignMainStage objDesignMainStage;

			if(ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(currentStage, out objDesignMainStage))
			{
				// Normal stages take the wrong damage from stage entry key 1 of the current main
				// stage.
				wrongDamage = objDesignMainStage.m_dicDesignStage[1].m_tWrongDamage;
			}
		}
		else if (_mode == eStageType.tower)
		{
			currentStage = (short)ManageScript.MyInformation.currentFloor;

			designData.stDesignTower objDesignTower = new designData.stDesignTower();

			// Tower stages take it from the entry for the current floor.
			if(ManageScript.MyInformation.design.m_dicDesignTower.TryGetValue(currentStage, out objDesignTower))
			{
				wrongDamage = objDesignTower.m_tWrongDamage;
			}
		}

		return wrongDamage;
	}

	/// <summary>
	/// Loads STATUPCORRECTION from config on first use and caches it, and the other three
	/// properties work the same way. While the cached value is 0, because the config is empty or
	/// zero, each access reads the config again and returns 0.
	/// </summary>
	private static short m_nStatUpCorrection
	{
		get
		{
			if (m_nStatUpCorrectionValue == 0)
			{
				string tempStr = string.Empty;
				
				tempStr = ManageScript.getDesignGameConfig("STATUPCORRECTION");
				
				if (tempStr.Length > 0)
				{
					m_nStatUpCorrectionValue = System.Convert.ToInt16(tempStr);
				}
			}
			return m_nStatUpCorrectionValue;
		}
	}

	private static short m_nHpCorrection
	{
		get
		{
			if (m_nHpCorrectionValue == 0)
			{
				string tempStr = string.Empty;
				
				tempStr = ManageScript.getDesignGameConfig("HPCORRECTION");
				
				if (tempStr.Length > 0)
				{
					m_nHpCorrectionValue = System.Convert.ToInt16(tempStr);
				}
			}
			return m_nHpCorrectionValue;
		}
	}


	private static short m_nAtkCorrection
	{
		get
		{
			if (m_nAtkCorrectionValue == 0)
			{
				string tempStr = string.Empty;
				
				tempStr = ManageScript.getDesignGameConfig("ATKCORRECTION");
				
				if (tempStr.Length > 0)
				{
					m_nAtkCorrectionValue = System.Convert.ToInt16(tempStr);
				}
			}
			return m_nAtkCorrectionValue;
		}
	}

	private static short m_nDefCorrection
	{
		get
		{
			if (m_nDefCorrectionValue == 0)
			{
				string tempStr = string.Empty;
				
				tempStr = ManageScript.getDesignGameConfig("DEFCORRECTION");
				
				if (tempStr.Length > 0)
				{
					m_nDefCorrectionValue = System.Convert.ToInt16(tempStr);
				}
			}
			return m_nDefCorrectionValue;
		}
	}
}
