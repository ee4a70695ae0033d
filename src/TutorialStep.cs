public static class TutorialStep {
	public static class eStep {
		// Enchant step 14 puts a copy of the enchant popup's Close over the overlay; its tap is the
		// one PopupEnchant lets through during the tutorial.
		public const int Make_Character = 14;
	}
}
