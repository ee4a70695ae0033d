// Active skill kinds as InvokeSkill switches on them (MakeGame.byCurrentSkillType = design m_bySkillType),
// valued from nsNetwork.SKILL_TYPE 31-39 in the same order. InvokeSkill's "Vertical" cases walk along x at a
// fixed y (a board row), which is SKILL_TYPE's HORIZONTAL line, so the order, not the word, decides.
public enum eSkillItemType {
	VerticalCrush = (int)nsNetwork.SKILL_TYPE.SKILL_TYPE_ACTIVE_CRASH_HORIZONTAL,
	HorizontalCrush = (int)nsNetwork.SKILL_TYPE.SKILL_TYPE_ACTIVE_CRASH_VERTICAL,
	CrossCrush = (int)nsNetwork.SKILL_TYPE.SKILL_TYPE_ACTIVE_CRASH_CROSS,
	RandomCrush = (int)nsNetwork.SKILL_TYPE.SKILL_TYPE_ACTIVE_CRASH_RANDOM,
	VerticalProtect = (int)nsNetwork.SKILL_TYPE.SKILL_TYPE_ACTIVE_PAINT_HORIZONTAL,
	HorizontalProtect = (int)nsNetwork.SKILL_TYPE.SKILL_TYPE_ACTIVE_PAINT_VERTICAL,
	CrossProtect = (int)nsNetwork.SKILL_TYPE.SKILL_TYPE_ACTIVE_PAINT_CROSS,
	RandomProtect = (int)nsNetwork.SKILL_TYPE.SKILL_TYPE_ACTIVE_PAINT_RANDOM,
	HpPotion = (int)nsNetwork.SKILL_TYPE.SKILL_TYPE_ACTIVE_HP,
}
