// Nested types of ManageScript that the game's files use and ManageScript.cs does not hold.
public partial class ManageScript {
	// Language-table ids of the tower and stage screens. The ids are not in the code; 20001 on is a
	// block that no literal language id of the code uses (those stay below 15100).
	public enum eLanguageTable {
		eLanguageTable_Another_Stroy = 20001,
		eLanguageTable_BasicItem,
		eLanguageTable_Congratulation_StageClear,
		eLanguageTable_Current_Party,
		eLanguageTable_Current_Stage,
		eLanguageTable_Current_SubStage_Off,
		eLanguageTable_Current_SubStage_On,
		eLanguageTable_Daily_Tower,
		eLanguageTable_Explord_Stage,
		eLanguageTable_ITEM_1_1,
		eLanguageTable_ITEM_3_1,
		eLanguageTable_Item_Count,
		eLanguageTable_Level,
		eLanguageTable_Name,
		eLanguageTable_No_Data,
		eLanguageTable_Normal_Tower,
		eLanguageTable_Periodic_Tower,
		eLanguageTable_PuzzleSize,
		eLanguageTable_QuickStart,
		eLanguageTable_START_ITEM_0,
		eLanguageTable_Score,
		eLanguageTable_SkillAsrr,
		eLanguageTable_SkillEffect,
		eLanguageTable_Stage,
		eLanguageTable_Stage_ClearTime,
		eLanguageTable_Stage_Owner,
		eLanguageTable_TowerOwner,
		eLanguageTable_TowerRanking,
		eLanguageTable_Tower_Daily,
		eLanguageTable_Tower_Event_Name,
		eLanguageTable_Tower_FloorBoss,
		eLanguageTable_Tower_MonsterName,
		eLanguageTable_Tower_Monster_Attack,
		eLanguageTable_Tower_Monster_Defense,
		eLanguageTable_Tower_Monster_Hp,
		eLanguageTable_Tower_Stamina,
		eLanguageTable_Tutorial,
		eLanguageTable_Tutorial_2,
		eLanguageTable_Tutorial_3,
		eLanguageTable_Tutorial_4,
		eLanguageTable_Tutorial_Stamina,
		eLanguageTable_Tutorial_Stamina_Small,
	}

	// Difficulty key of stDesignMainStage.m_dicDesignStage; only normal (1) is read.
	public enum Hard {
		normal = 1,
	}

	public static class PurchaseTable {
		// Index of the quick-shop slots in MakePopUpStage (arrays of PurchaseElementSize entries).
		public enum PurchaseElement {
			item1,
			item2,
			item3,
			PurchaseElementSize,
		}
	}

	// Label font sizes in px for the tower result panel; not in the code, chosen among the sizes
	// the code sets elsewhere.
	public enum eFontSize {
		eFontSize_Inform3 = 30,
		eFontSize_SettleInform = 28,
	}

	// Character grade as getCharacterGrade gives it (PopupCharacterInfo: 1 n .. 5 ex).
	public enum eRank {
		eRank_n = 1,
		eRank_r,
		eRank_sr,
		eRank_ur,
		eRank_ex,
	}

	// Bit of MyInformation.isTutorial: the tower tutorial sets bit 3 (MakeGame.TutorialSteps.cs:646).
	public enum eTutorialAction {
		tutorealAction_tower = 3,
	}

	// stDesignStage.m_byPuzzleType values that pick a fixed puzzle piece; 0 = a generated pattern.
	public enum PuzzleType {
		fixed_puzzle_index = 1,
		mixed_puzzle = 2,
	}

	// Slots of the before_ingame shop rows: line clear 1, boost 4 (MakeTower.cs:4451/4516 use them as literals).
	public enum ItemType {
		line = 1,
		boost = 4,
	}

	// Bit of MyInformation.isTutorial that the enchant tutorial sets: its tutorial group number.
	public enum BIT_TUTORIAL {
		ENCHANT = (int)designData.stDesignTutorial.TutorialGroup.Enchant,
	}

	// The item helpers as MakeHome.cs:211-214 calls them, with an eItemType.
	public static string getItemSpriteAtlasFolder(eItemType type) { return getItemSpriteAtlasFolder((short)type); }
	public static string getItemSpriteAtlas(eItemType type) { return getItemSpriteAtlas((short)type); }
	public static string getItemSpriteName(eItemType type) { return getItemSpriteName((short)type); }
	public static string getItemString(eItemType type) { return getItemString((int)type); }

	// Developer switch read by MakeStage's cheat path; nothing sets it.
	public static bool isSedrion = false;
}
