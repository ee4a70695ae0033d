// Passive skill kind that raises max HP (MakeGame.Characters setMaxHp).
public enum eAttributeStatType {
	attributeStat_Up_HP = (int)nsNetwork.SKILL_TYPE.SKILL_TYPE_PASSIVE_HP,
}
