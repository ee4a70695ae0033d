// Design skill target: 2 = applies from any party slot (PopupParty.cs:444).
public enum eSkillTarget {
	expedition = 2,
}
