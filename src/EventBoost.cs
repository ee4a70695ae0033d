/*
 * Holds event boost amounts set by one init call and exposes them per type through getValue, or as
 * an on/off flag per group through isRunGroup. Both readers call checkEventTime first, so outside
 * the event window they give 0 or false whatever the stored amounts are.
 */
using UnityEngine;

/// <summary>
/// Server-set boost amounts. Every read goes through the event time window.
/// </summary>
public class EventBoost : EventPromotion {

	/// <summary>
	/// Each named type maps to one field in getValue's switch; Size is a count sentinel with no
	/// field, so asking for it reads 0.
	/// </summary>
	public enum BoostType {
		QuestClearExpUp,
		QuestClearGoldUp,
		TowerClearExp,
		TowerClearGoldUp,
		CharacterSellGoldUp,
		CharacterEnchantUp,
		CharacterMaxLevelUpRatioAdd,
		CharacterSkillLevelUpRatioAdd,
		CharacterMaxLevelUpRatioMul,
		CharacterSkillLevelUpRatioMul,
		Size
	};

	/// <summary>
	/// Max equals Size, the count of the five groups listed before it.
	/// </summary>
	public enum BoostGroup {
		Exp,
		Gold,
		Upgrade,
		Drop,
		Gacha,
		Size, Max = Size
	};

	/// <summary>
	/// Amounts stay 0 until init runs, so a fresh instance reports no boost for any type and no
	/// running group.
	/// </summary>
	public int _questClearExpUp = 0;
	public int _questClearGoldUp = 0;
	public int _towerClearExpUp = 0;
	public int _towerClearGoldUp = 0;

	public int _characterSellGoldUp = 0;
	public int _characterEnchantUp = 0;

	public int _characterMaxLevelUpRatioAdd = 0;
	public int _characterSkillLevelUpRatioAdd = 0;
	public int _characterMaxLevelUpRatioMul = 0;
	public int _characterSkillLevelUpRatioMul = 0;

	/// <summary>
	/// Overwrites every field in one call, so a later call fully replaces the previous event; no
	/// amount is checked or clamped.
	/// </summary>
	public void init (bool isRun, long startTime, long endTime,
	                     int questClearExpUp,
	                     int questClearGoldUp,
	                     int towerClearExpUp,
	                     int towerClearGoldUp,
	                     int characterSellGoldUp,
	                     int characterEnchantUp,
	                     int characterMaxLevelUpRatioAdd,
	                     int characterSkillLevelUpRatioAdd,
	                     int characterMaxLevelUpRatioMul,
	                     int characterSkillLevelUpRatioMul)
	{
		_isRun = isRun;

		// Server times are milliseconds since 1970-01-01; 86400000 gives 1970-01-02 00:00. They
		// are compared against the UTC+9 clock in checkEventTime.
		_startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		// AddMilliseconds takes a double, so the long converts implicitly, and a negative value
		// yields a time before 1970.
		_startTime = _startTime.AddMilliseconds(startTime);
		
		_endTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		_endTime = _endTime.AddMilliseconds(endTime);

		_questClearExpUp = questClearExpUp;
		_questClearGoldUp = questClearGoldUp;
		_towerClearExpUp = towerClearExpUp;
		_towerClearGoldUp = towerClearGoldUp;

		_characterSellGoldUp = characterSellGoldUp;
		_characterEnchantUp = characterEnchantUp;
	
		_characterMaxLevelUpRatioAdd = characterMaxLevelUpRatioAdd;
		_characterSkillLevelUpRatioAdd = characterSkillLevelUpRatioAdd;
		_characterMaxLevelUpRatioMul = characterMaxLevelUpRatioMul;
		_characterSkillLevelUpRatioMul = characterSkillLevelUpRatioMul;
	}

	/// <summary>
	/// Outside the window, or when not running, every type returns 0, so callers can apply the
	/// value unconditionally. Size and unlisted values also return 0.
	/// </summary>
	public int getValue (BoostType type) {
		if (checkEventTime() == false) {
			return 0;
		}
	
		// For example, inside the window with _questClearGoldUp at 20, QuestClearGoldUp returns
		// 20, while a type whose field was left at 0 returns 0.
		switch (type) {
		case BoostType.QuestClearExpUp:
			return _questClearExpUp;
		case BoostType.QuestClearGoldUp:
			return _questClearGoldUp;
		case BoostType.TowerClearExp:
			return _towerClearExpUp;
		case BoostType.TowerClearGoldUp:
			return _towerClearGoldUp;
		case BoostType.CharacterSellGoldUp:
			return _characterSellGoldUp;
		case BoostType.CharacterEnchantUp:
			return _characterEnchantUp;
		case BoostType.CharacterMaxLevelUpRatioAdd:
			return _characterMaxLevelUpRatioAdd;
		case BoostType.CharacterSkillLevelUpRatioAdd:
			return _characterSkillLevelUpRatioAdd;
		case BoostType.CharacterMaxLevelUpRatioMul:
			return _characterMaxLevelUpRatioMul;
		case BoostType.CharacterSkillLevelUpRatioMul:
			return _characterSkillLevelUpRatioMul;
		}

		return 0;
	}

	/// <summary>
	/// A group is running when any member is above 0; zero or negative values don't count. Drop,
	/// Gacha and Size always return false.
	/// </summary>
	public bool isRunGroup (BoostGroup group) {
		bool isRun = false;

		// The window is checked before the group, so outside it every group reads false, even one
		// with nonzero amounts.
		if (checkEventTime() == false) {
			return false;
		}

		switch (group) {
		case BoostGroup.Exp:
			if (_questClearExpUp > 0 || _towerClearExpUp > 0) {
				isRun = true;
			}
			break;
		case BoostGroup.Gold:
			// Gold also counts the character sell amount, so an event that only raises sell gold
			// marks the Gold group as running.
			if (_questClearGoldUp > 0 || _towerClearGoldUp > 0 || _characterSellGoldUp > 0) {
				isRun = true;
			}
			break;
		case BoostGroup.Upgrade:
			// Enchant and all four level-up ratio fields count toward Upgrade, whether the ratio
			// is additive or multiplicative.
			if (_characterEnchantUp > 0 || 
			    _characterMaxLevelUpRatioAdd > 0 ||
			    _characterMaxLevelUpRatioAdd > 0 ||
			    _characterSkillLevelUpRatioAdd > 0 ||
			    _characterMaxLevelUpRatioMul > 0 ||
			    _characterSkillLevelUpRatioMul > 0) {
				isRun = true;
			}
			break;
		}

		return isRun;
	}
}
