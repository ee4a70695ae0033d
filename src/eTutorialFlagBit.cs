// Bits of MyInformation.isTutorial for the tower tutorials: OnNextTower2Tutorial's clear sets bit 4,
// OnNextTower3Tutorial's bit 5 (MakeGame.TowerTutorial.cs:338/752).
public enum eTutorialFlagBit {
	next = 4,
	tower_retry = 5,
}
