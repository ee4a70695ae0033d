using System.Collections.Generic;
using UnityEngine;

// Row types of the design tables. Each table is one XML file under Resources/XML (see designData.cs);
// the attribute a field is read from is named in the loader.
public partial class designData
{
	public enum ITEM_TYPE { potion = 11, jump = 12, bomb = 13, slow = 21, boost = 22 }

	// stDesignItem.m_byFunctionType values of items whose gift needs a free inventory slot.
	public enum eItemFunctionType { preview_Randommat = 2, preview_Freemat = 3, preview_Charactor = 4, Decolation = 7 }

	public enum eItemIdType { INCREDIBLE_ITEM_ID = 99 }

	public class stDesignLanguage
	{
		// Ids of the lines the code names by constant (15101 on: no literal id of the code is there).
		public const int CHECKDOWN = 15101, TOPPOPUP_INFO = 15102, CLIENT_FORCED_UPDATE_MSG = 15103,
			NETWORK_CHECKDOWN = 15104, NETWORK_CHECKDOWN_TOTAL1 = 15105, NETWORK_CHECKDOWN_TOTAL2 = 15106,
			NETWORK_CHECKDOWN_TOTAL3 = 15107, EVENT_PVP_POINT = 15108, EVENT_TIME = 15109, PVP_NONERANK = 15110,
			PVP_INFO_RANK = 15111, PVP_INFO_RANKPERCENT = 15112, POINT = 15113, PVP_INFO_HIGHPOINT1 = 15114,
			PVP_INFO_HIGHPOINT2 = 15115, PVP_INFO_HIGHPOINT3 = 15116;

		public int m_nId, m_nFontSize, m_nFontShadow, m_nFontOutline, m_nFontSpacingX, m_nFontSpacingY, m_nFontGradient;
		public Color m_colorFontEffectColor, m_colorGradientTopColor, m_colorGradientBottomColor;
		public Vector2 m_v2FontEffectDistance;
		public string m_strText = "";

		public string getString() { return m_strText; }
	}

	// One main stage; m_dicDesignStage is keyed by difficulty (ManageScript.Hard.normal = 1).
	public class stDesignMainStage
	{
		public short m_tId;
		public Dictionary<short, stDesignStage> m_dicDesignStage = new Dictionary<short, stDesignStage>();
	}

	// m_byStageType: 0 normal, 1 hidden, 2 gate, 3 tutorial. m_byPuzzleType: ManageScript.PuzzleType
	// (0 generated pattern, 1 fixed, 2 mixed). m_tPuzzleGroup/m_tPuzzleGroupIndex: collection group
	// and the 1-based cell (row-major in the m_byPuzzleGroupX x m_byPuzzleGroupY grid) the stage fills.
	public struct stDesignStage
	{
		public byte m_byStageType, m_byTutorialType, m_byPuzzleType, m_byPuzzleX, m_byPuzzleY, m_byPuzzleGroupX, m_byPuzzleGroupY;
		public short m_tStageNum, m_tSector, m_tStar, m_tPuzzleGroup, m_tPuzzleGroupIndex, m_tWrongDamage;
		public int m_nStamina;
		public Vector2 m_v2Pos;
	}

	// A fixed nonogram, keyed by the stage id that MakePopUpStage puts in MyInformation.fixedPuzzleIndex.
	// XML row: <Row stage="1" rows="1010101..." .../> — m_arrRow holds the rows top (y = 0) to bottom,
	// one string per row, one character per column (x = 0 left): '1' = a Crash cell (to break),
	// '0' = a Paint cell (to keep). In the file the rows are separated by '/'.
	public class stDesignFixedPuzzle
	{
		public short m_tId;
		public byte m_byPuzzleX, m_byPuzzleY;
		public string[] m_arrRow = new string[0];

		public bool isCrash(int x, int y) { return y >= 0 && y < m_arrRow.Length && x >= 0 && x < m_arrRow[y].Length && m_arrRow[y][x] == '1'; }
	}

	public class stDesignItem
	{
		public short m_tId, m_tFunctionValue;
		public byte m_byFunctionType;
		public int m_nNameLanguageId, m_nDescriptionLanguageId, m_nDescriptionLanguageId2;
		public string m_strAtlasFolder = "", m_strAtlas = "", m_strImage = "";
	}

	public class stDesignTutorial
	{
		// Bit numbers in MyInformation.isTutorial. 0-7 and 10 are used by literal bits elsewhere;
		// HomeWebView is bit 18, the bit MakeHome sets through getBitToInt(1010).
		public enum TutorialGroup { Tutorial = 0, Tower = 3, Quest = 11, Home = 12, Home2 = 13, Gacha = 14, Multi = 15, Character = 16, Enchant = 17, HomeWebView = 18 }
		public enum BALLOON_POSITION { Bottom = 1, Ground = 2 }
		public enum TUTORIAL_DESCTYPE { Normal, Position, Hide }
		public enum CHARACTER_POSITION { Left, Right }

		public bool _isBackground, _isTouchScreenText;
		public TUTORIAL_DESCTYPE _descType;
		public BALLOON_POSITION _balloonPos;
		public CHARACTER_POSITION _characterPos;
		public int _languageID;
		public string _prefabName = "";
	}

	public class stDesignGameConfig { public string m_strConfigValue = ""; }

	public class stDesignStatistics { public string m_strAdjustAndroid = "", m_strAsat = ""; }

	public class stDesignAttributeBalance
	{
		public byte m_byAttributeType1, m_byAttributeType2;
		public float m_fValue1, m_fValue2;
	}

	public class BannerInfo
	{
		public byte _type;
		public string _url = "", _action = "";
		public Texture2D _texture;
	}

	public struct stDesignCharacter
	{
		public short m_tId, m_tBaseHp, m_tBaseAtk, m_tBaseDef, m_tDefaultSkill1;
		public byte m_byAttribute, m_bySellType;
		public int m_nCost, m_nNameLanguageId, m_nDescriptionLanguageId;
	}

	// Keyed by grade 1..5 (ManageInformation.getCharacterGrade).
	public struct stDesignCharacterGrade { public int m_nNameShort, m_nSalePrice; }

	// Keyed by character level: m_nAccumExp = total exp at which the level starts.
	public struct stDesignCharacterLevel { public int m_nComposePrice, m_nAccumExp; }

	public struct stDesignSkill
	{
		public short m_tId, m_tCondition;
		public byte m_byLevel, m_bySkillType, m_byTarget;
		public int m_nValue, m_nNameLanguageId, m_nDescriptionLanguageId, m_nPartyInfoDescriptionLanguageId, m_nRewardDescriptionLanguageId;
		public float m_fValue, m_fConditionPercent;
		public string m_strImage;
	}

	public struct stDesignMonster
	{
		public short m_tId, m_tHp, m_tAtk, m_tDef, m_tAiId;
		public byte m_byAttribute;
		public int m_nNameLanguageId;
		public string m_strImage;
	}

	// Keyed by m_tId = stDesignMonster.m_tAiId. Damage per attack: BattleCalculation.getAiDamage;
	// m_nInterval = milliseconds between two attacks.
	public struct stDesignAi
	{
		public short m_tId, m_tPercentage, m_tPercentageRange;
		public byte m_byPercentageBase;
		public int m_nInterval;
	}

	public struct stDesignReward
	{
		public short m_tId, m_tSRewardType;
		public int m_nSRewardCount, m_nDescLanguageId;
		public string m_strImage;
	}

	public struct stDesignUserLevel
	{
		public int m_nLevel;
		public long m_llAccumExp;
		public short m_tMaxStamina, m_tMaxFriend, m_tMaxInventory, m_tRewardId;
	}

	public struct stDesignShop
	{
		public enum eShopType { type_none, before_ingame, after_bomb, after_potion, after_hint, gold_shop, medal_shop, stamina_shop }

		public int m_nIdx, m_nCost, m_nAmount, m_nDescLangId, m_nSaleLanguage;
		public short m_tShopType, m_tSubType, m_tItemType;
		public byte m_bySellType;
		public string m_strAOSPrice, m_strSaleImage, m_strStatisticsName;
	}

	public struct stDesignIAP { public string m_strProductValue, m_strStatisticsName; }

	public struct stDesignTower
	{
		public int m_nStamina;
		public short m_tWrongDamage, m_tDefaultRewardId;
		public byte m_byPuzzleX, m_byPuzzleY;
		public short[] m_tMonsterIds;
	}

	public struct stDesignEventTower
	{
		public short m_tId, m_tType, m_tFloor, m_tBossMonsterId, m_tDefaultRewardId;
		public int m_nStamina;
		public byte m_byPuzzleX, m_byPuzzleY;
		public short[] m_tMonsterIds;
	}

	public struct stDesignEventTowerInfo
	{
		public int m_nName;
		public string m_strImage, m_strBackGround, m_strBackGroundAtlas, m_strPrefabObjectName;
	}

	public struct stWeekRankInfo { public int rewardId; }

	public struct stDesignBattle
	{
		// Grade names; the value is the PvP grade. ToString() gives the grade's sprite and display name.
		public enum Rank { Bronze = 1, Silver, Gold, Platinum, Master }

		public byte m_byId;
		public int m_accumulatePoint, m_name;
		public short m_rankUpRewardId;
		public Rank _rank;
	}

	public struct stDesignDayEvent { public short m_tDay, m_tRewardId; }

	public struct stDesignCollection
	{
		public int m_nLanguageID;
		public string m_collectionAtlas, m_puzzleAtlas;
	}

	public struct stCollectionInfo
	{
		public short m_tStageNum;
		public byte m_byPuzzleGroupSize, m_byPuzzleX, m_byPuzzleY;
	}

	public struct stDesignWorldMap
	{
		public string m_mapAtlas, m_mapImage, m_mapAmbientPrefab;
		public int m_mapAmbientType;
	}

	public struct stDesignWorldMapObject
	{
		public int m_sector;
		public string m_atlas, m_name;
		public bool m_isWorldmapBack;
		public float m_fSizeW, m_fSizeH;
		public Vector2 m_v2Pos;
		public List<int> m_aniList;
	}

	public struct stDesignTweenAnimation
	{
		public enum ANI_TYPE { TYPE_POSITION, TYPE_SCALE, TYPE_ROTATION, TYPE_ALPHA }

		public ANI_TYPE m_type;
		public Vector3 m_from, m_to;
		public UITweener.Style m_style;
		public float m_duration;
		public string m_animationCurve;
	}
}
