public static class TutorialStep {
	public static class eStep {
		// Step number not inferable from the code; -1 matches no step, so during a tutorial
		// PopupEnchant's Close stays blocked.
		public const int Make_Character = -1;
	}
}
