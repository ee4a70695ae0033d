// Skill type / target numbers of the design skill rows, compared with their byte fields
// (the same tests stand with literals in PopupCharacterInfo.cs:188-197 and PopupGachaResult.cs:149-164).
public static class Skill {
	public static class TYPE {
		public const byte HIDE = 9;
		public const byte CHASE = 30;
		public const byte BOSS_ATTACK_SELF = 39;
	}

	public static class TARGET {
		public const byte ENEMY_ALL = 2;
	}
}
