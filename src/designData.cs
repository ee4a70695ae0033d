using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using SolsaVan;
using UnityEngine;

// The game's design tables. Each table is a text asset XML/<Name> (Resources/XML/<Name>.xml):
// a <Root> element with one child element per row, the row's values in attributes (names in each
// loader below). A missing attribute takes the TkXml default (0 or ""); a missing file is an empty
// table. Language and environment are read from the client's own Resources before any patch;
// the other tables after the patch, through AssetBundleManager (Resources in local mode).
public partial class designData : MonoBehaviour
{
	static designData s_instance;

	public Dictionary<int, stDesignLanguage> m_dicDesignLanguage = new Dictionary<int, stDesignLanguage>();
	public Dictionary<int, stDesignLanguage> m_dicDesignProhibitedWords = new Dictionary<int, stDesignLanguage>();
	public Dictionary<string, stDesignGameConfig> m_dicDesignGameConfig = new Dictionary<string, stDesignGameConfig>();
	public Dictionary<short, stDesignMainStage> m_dicDesignMainStage = new Dictionary<short, stDesignMainStage>();
	public Dictionary<short, List<short>> m_dicDesignStageFixedPuzzleIndex = new Dictionary<short, List<short>>();
	public Dictionary<short, stDesignFixedPuzzle> m_dicDesignFixedPuzzle = new Dictionary<short, stDesignFixedPuzzle>();
	public List<short> m_lstDesignPuzzleGroup = new List<short>();
	public Dictionary<int, stDesignWorldMap> m_dicDesignWorldMap = new Dictionary<int, stDesignWorldMap>();
	public List<stDesignWorldMapObject> m_dicDesignWorldMapObject = new List<stDesignWorldMapObject>();
	public Dictionary<int, stDesignTweenAnimation> m_dicDesignTweenAnimation = new Dictionary<int, stDesignTweenAnimation>();
	public Dictionary<short, stDesignCharacter> m_dicDesignCharacter = new Dictionary<short, stDesignCharacter>();
	public Dictionary<byte, stDesignCharacterGrade> m_dicDesignCharacterGrade = new Dictionary<byte, stDesignCharacterGrade>();
	public Dictionary<short, stDesignCharacterLevel> m_dicDesignCharacterLevel = new Dictionary<short, stDesignCharacterLevel>();
	public Dictionary<short, Dictionary<byte, stDesignSkill>> m_dicDesignSkill = new Dictionary<short, Dictionary<byte, stDesignSkill>>();
	public Dictionary<short, stDesignMonster> m_dicDesignMonster = new Dictionary<short, stDesignMonster>();
	public Dictionary<short, stDesignAi> m_dicDesignAi = new Dictionary<short, stDesignAi>();
	public Dictionary<short, stDesignItem> m_dicDesignItem = new Dictionary<short, stDesignItem>();
	public Dictionary<short, stDesignReward> m_dicDesignReward = new Dictionary<short, stDesignReward>();
	public Dictionary<int, stDesignTower> m_dicDesignTower = new Dictionary<int, stDesignTower>();
	public Dictionary<short, stDesignEventTower> m_dicDesignEventTower = new Dictionary<short, stDesignEventTower>();
	public Dictionary<short, stDesignEventTowerInfo> m_dicDesignEventTowerInfo = new Dictionary<short, stDesignEventTowerInfo>();
	public Dictionary<short, stDesignBattle> m_dicDesignBattle = new Dictionary<short, stDesignBattle>();
	public Dictionary<short, stWeekRankInfo> m_dicBattleWeekRankInfo = new Dictionary<short, stWeekRankInfo>();
	public Dictionary<short, stWeekRankInfo> m_dicTowerWeekRankInfo = new Dictionary<short, stWeekRankInfo>();
	public Dictionary<short, stWeekRankInfo> m_dicTowerOccupyWeekRankInfo = new Dictionary<short, stWeekRankInfo>();
	public Dictionary<short, stDesignDayEvent> m_dicDesignDayEvent = new Dictionary<short, stDesignDayEvent>();

	public short m_lastDesignLevel, m_firstDesignBattleId, m_lastDesignBattleId, _lastDesignMainStageID;
	public int m_lstWorldMapID;
	public bool bInitializeState;

	Dictionary<string, string> m_dicEnvironment = new Dictionary<string, string>();
	Dictionary<string, AnimationCurve> m_dicAnimationCurve = new Dictionary<string, AnimationCurve>();
	Dictionary<short, stDesignUserLevel> m_dicDesignUserLevel = new Dictionary<short, stDesignUserLevel>();
	Dictionary<int, stDesignCollection> m_dicDesignCollection = new Dictionary<int, stDesignCollection>();
	Dictionary<int, int> m_dicCollectionCharacter = new Dictionary<int, int>();
	Dictionary<int, Dictionary<int, stDesignTutorial>> m_dicDesignTutorial = new Dictionary<int, Dictionary<int, stDesignTutorial>>();
	List<stDesignAttributeBalance> m_lstAttributeBalance = new List<stDesignAttributeBalance>();
	Dictionary<stDesignShop.eShopType, Dictionary<int, stDesignShop>> m_dicShopBySlot = new Dictionary<stDesignShop.eShopType, Dictionary<int, stDesignShop>>();
	Dictionary<int, stDesignShop> m_dicShop = new Dictionary<int, stDesignShop>();
	Dictionary<int, stDesignIAP> m_dicIAP = new Dictionary<int, stDesignIAP>();
	Dictionary<string, stDesignStatistics> m_dicStatistics = new Dictionary<string, stDesignStatistics>();

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		if (s_instance == this) s_instance = null;
	}

	// ---- loading ----

	// Rows of XML/<name>: the element children of /Root. fromBundle: fetched through the patch
	// bundles (Resources in local mode or when no bundle holds it), else from the client's Resources.
	static List<XmlNode> readRows(string name, bool fromBundle)
	{
		List<XmlNode> rows = new List<XmlNode>();
		TextAsset asset = (fromBundle ? AssetBundleManager.Instance.GetAssetBundle("XML/", name) : Resources.Load("XML/" + name)) as TextAsset;
		if (null == asset) {
			MyDebug.Log("designData: no table XML/" + name);
			return rows;
		}
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(asset.text);
		XmlNode root = doc.SelectSingleNode("/Root");
		if (null == root) return rows;
		foreach (XmlNode node in root.ChildNodes) {
			if (node.NodeType == XmlNodeType.Element) rows.Add(node);
		}
		return rows;
	}

	static string S(XmlNode n, string a) { return TkXml.GetAttrVal_S(n, a, ""); }
	static int I(XmlNode n, string a, int def = 0) { return TkXml.GetAttrVal_I(n, a, def); }
	static short T(XmlNode n, string a) { return (short)TkXml.GetAttrVal_I(n, a, 0); }
	static byte B(XmlNode n, string a) { return (byte)TkXml.GetAttrVal_I(n, a, 0); }
	static float F(XmlNode n, string a, float def = 0f) { return TkXml.GetAttrVal_F(n, a, def); }

	// "1.5,2" -> floats; missing parts are 0.
	static float[] floats(string s, int count)
	{
		float[] v = new float[count];
		string[] parts = s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < count && i < parts.Length; i++) {
			v[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
		}
		return v;
	}

	static Vector2 V2(XmlNode n, string a) { float[] v = floats(S(n, a), 2); return new Vector2(v[0], v[1]); }
	static Vector3 V3(XmlNode n, string a) { float[] v = floats(S(n, a), 3); return new Vector3(v[0], v[1], v[2]); }

	// "r,g,b[,a]" in 0..1; absent gives def.
	static Color C(XmlNode n, string a, Color def)
	{
		string s = S(n, a);
		if (s.Length == 0) return def;
		string[] parts = s.Split(',');
		float[] v = floats(s, 4);
		return new Color(v[0], v[1], v[2], parts.Length > 3 ? v[3] : 1f);
	}

	static E En<E>(XmlNode n, string a, E def) where E : struct
	{
		string s = S(n, a);
		return s.Length == 0 ? def : (E)Enum.Parse(typeof(E), s, true);
	}

	// Language.xml: <L id text [size shadow outline spacingX spacingY gradient effectColor
	// effectDistance gradientTop gradientBottom]/>. Runs on every visit to the opening scene.
	public void xmlLoadDesignLanguage()
	{
		m_dicDesignLanguage.Clear();
		foreach (XmlNode n in readRows("Language", false)) {
			stDesignLanguage row = languageRow(n, "text");
			m_dicDesignLanguage[row.m_nId] = row;
		}
	}

	static stDesignLanguage languageRow(XmlNode n, string textAttr)
	{
		stDesignLanguage row = new stDesignLanguage();
		row.m_nId = I(n, "id");
		row.m_strText = S(n, textAttr);
		row.m_nFontSize = I(n, "size", 24);
		row.m_nFontShadow = I(n, "shadow");
		row.m_nFontOutline = I(n, "outline");
		row.m_nFontSpacingX = I(n, "spacingX");
		row.m_nFontSpacingY = I(n, "spacingY");
		row.m_nFontGradient = I(n, "gradient");
		row.m_colorFontEffectColor = C(n, "effectColor", Color.black);
		row.m_colorGradientTopColor = C(n, "gradientTop", Color.white);
		row.m_colorGradientBottomColor = C(n, "gradientBottom", Color.white);
		row.m_v2FontEffectDistance = S(n, "effectDistance").Length > 0 ? V2(n, "effectDistance") : new Vector2(1f, 1f);
		return row;
	}

	// Environment.xml: <Row key value/>. The values ship with the client, so they are there as soon
	// as the file is read; the callback runs then.
	public void GetEnvironment(Action onDone)
	{
		m_dicEnvironment.Clear();
		foreach (XmlNode n in readRows("Environment", false)) {
			m_dicEnvironment[S(n, "key")] = S(n, "value");
		}
		if (null != onDone) onDone();
	}

	// Every table but language and environment; runs on each visit to the title scene.
	public void LoadDesignData()
	{
		loadGameConfig();
		loadAnimationCurve();
		loadProhibitedWords();
		loadStage();
		loadFixedPuzzle();
		loadWorldMap();
		loadCharacter();
		loadMonster();
		loadItemAndReward();
		loadUserLevel();
		loadShop();
		loadTower();
		loadBattle();
		loadDayEvent();
		loadCollection();
		loadTutorial();
		loadAttributeBalance();
		loadStatistics();
		bInitializeState = true;
	}

	// GameConfig.xml: <Row key value/>
	void loadGameConfig()
	{
		m_dicDesignGameConfig.Clear();
		foreach (XmlNode n in readRows("GameConfig", true)) {
			stDesignGameConfig row = new stDesignGameConfig();
			row.m_strConfigValue = S(n, "value");
			m_dicDesignGameConfig[S(n, "key")] = row;
		}
	}

	// AnimationCurve.xml: <Row name keys="t,v[,inTangent,outTangent] ..."/> (keys separated by spaces).
	void loadAnimationCurve()
	{
		m_dicAnimationCurve.Clear();
		foreach (XmlNode n in readRows("AnimationCurve", true)) {
			List<Keyframe> keys = new List<Keyframe>();
			foreach (string k in S(n, "keys").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
				float[] v = floats(k, 4);
				keys.Add(new Keyframe(v[0], v[1], v[2], v[3]));
			}
			m_dicAnimationCurve[S(n, "name")] = new AnimationCurve(keys.ToArray());
		}
	}

	// ProhibitedWords.xml: <Row id word/>; each word is a regular expression matched against names.
	void loadProhibitedWords()
	{
		m_dicDesignProhibitedWords.Clear();
		foreach (XmlNode n in readRows("ProhibitedWords", true)) {
			stDesignLanguage row = languageRow(n, "word");
			m_dicDesignProhibitedWords[row.m_nId] = row;
		}
	}

	// MainStage.xml: <Row id type sector num star tutorial puzzle x y group index groupX groupY
	// stamina wrong pos="x,y"/> (ids 1..n without gaps). The fixed-puzzle index lists of the groups
	// are the stage ids of each group in the order of their cell index.
	void loadStage()
	{
		m_dicDesignMainStage.Clear();
		m_dicDesignStageFixedPuzzleIndex.Clear();
		_lastDesignMainStageID = 0;
		SortedDictionary<int, short> order = new SortedDictionary<int, short>();
		foreach (XmlNode n in readRows("MainStage", true)) {
			stDesignStage s = new stDesignStage();
			s.m_byStageType = B(n, "type");
			s.m_tSector = T(n, "sector");
			s.m_tStageNum = T(n, "num");
			s.m_tStar = T(n, "star");
			s.m_byTutorialType = B(n, "tutorial");
			s.m_byPuzzleType = B(n, "puzzle");
			s.m_byPuzzleX = B(n, "x");
			s.m_byPuzzleY = B(n, "y");
			s.m_tPuzzleGroup = T(n, "group");
			s.m_tPuzzleGroupIndex = T(n, "index");
			s.m_byPuzzleGroupX = B(n, "groupX");
			s.m_byPuzzleGroupY = B(n, "groupY");
			s.m_nStamina = I(n, "stamina");
			s.m_tWrongDamage = T(n, "wrong");
			s.m_v2Pos = V2(n, "pos");
			stDesignMainStage main = new stDesignMainStage();
			main.m_tId = T(n, "id");
			main.m_dicDesignStage[(short)ManageScript.Hard.normal] = s;
			m_dicDesignMainStage[main.m_tId] = main;
			if (main.m_tId > _lastDesignMainStageID) _lastDesignMainStageID = main.m_tId;
			if (s.m_tPuzzleGroup > 0) order[s.m_tPuzzleGroup * 10000 + s.m_tPuzzleGroupIndex] = main.m_tId;
		}
		foreach (KeyValuePair<int, short> kv in order) {
			short group = m_dicDesignMainStage[kv.Value].m_dicDesignStage[(short)ManageScript.Hard.normal].m_tPuzzleGroup;
			List<short> list;
			if (!m_dicDesignStageFixedPuzzleIndex.TryGetValue(group, out list)) {
				list = new List<short>();
				m_dicDesignStageFixedPuzzleIndex[group] = list;
			}
			list.Add(kv.Value);
		}
	}

	// FixedPuzzle.xml: <Row stage rows="row/row/..."/>, see stDesignFixedPuzzle.
	void loadFixedPuzzle()
	{
		m_dicDesignFixedPuzzle.Clear();
		foreach (XmlNode n in readRows("FixedPuzzle", true)) {
			stDesignFixedPuzzle row = new stDesignFixedPuzzle();
			row.m_tId = T(n, "stage");
			row.m_arrRow = S(n, "rows").Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < row.m_arrRow.Length; i++) row.m_arrRow[i] = row.m_arrRow[i].Trim();
			row.m_byPuzzleY = (byte)row.m_arrRow.Length;
			row.m_byPuzzleX = (byte)(row.m_arrRow.Length > 0 ? row.m_arrRow[0].Length : 0);
			m_dicDesignFixedPuzzle[row.m_tId] = row;
		}
	}

	// WorldMap.xml: <Row id atlas image ambient ambientPrefab/> (ids 1..n).
	// WorldMapObject.xml: <Row sector atlas name back w h pos="x,y" ani="1,2"/>.
	// TweenAnimation.xml: <Row id type(ANI_TYPE name) from="x,y,z" to style(UITweener.Style) duration curve/>.
	void loadWorldMap()
	{
		m_dicDesignWorldMap.Clear();
		m_lstWorldMapID = 0;
		foreach (XmlNode n in readRows("WorldMap", true)) {
			stDesignWorldMap row = new stDesignWorldMap();
			row.m_mapAtlas = S(n, "atlas");
			row.m_mapImage = S(n, "image");
			row.m_mapAmbientType = I(n, "ambient");
			row.m_mapAmbientPrefab = S(n, "ambientPrefab");
			int id = I(n, "id");
			m_dicDesignWorldMap[id] = row;
			if (id > m_lstWorldMapID) m_lstWorldMapID = id;
		}
		m_dicDesignWorldMapObject.Clear();
		foreach (XmlNode n in readRows("WorldMapObject", true)) {
			stDesignWorldMapObject row = new stDesignWorldMapObject();
			row.m_sector = I(n, "sector");
			row.m_atlas = S(n, "atlas");
			row.m_name = S(n, "name");
			row.m_isWorldmapBack = I(n, "back") != 0;
			row.m_fSizeW = F(n, "w", 1f);
			row.m_fSizeH = F(n, "h", 1f);
			row.m_v2Pos = V2(n, "pos");
			row.m_aniList = new List<int>();
			foreach (string a in S(n, "ani").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) row.m_aniList.Add(int.Parse(a.Trim()));
			m_dicDesignWorldMapObject.Add(row);
		}
		m_dicDesignTweenAnimation.Clear();
		foreach (XmlNode n in readRows("TweenAnimation", true)) {
			stDesignTweenAnimation row = new stDesignTweenAnimation();
			row.m_type = En(n, "type", stDesignTweenAnimation.ANI_TYPE.TYPE_POSITION);
			row.m_from = V3(n, "from");
			row.m_to = V3(n, "to");
			row.m_style = En(n, "style", UITweener.Style.Once);
			row.m_duration = F(n, "duration", 1f);
			row.m_animationCurve = S(n, "curve");
			m_dicDesignTweenAnimation[I(n, "id")] = row;
		}
	}

	// Character.xml: <Row id hp atk def skill attribute sellType cost name desc/>.
	// CharacterGrade.xml: <Row grade name price/>. CharacterLevel.xml: <Row level exp price/>.
	// Skill.xml: <Row id level type target condition value fvalue conditionPercent name desc
	// partyDesc rewardDesc image/>; desc texts format {0} = condition, {1} = value.
	void loadCharacter()
	{
		m_dicDesignCharacter.Clear();
		foreach (XmlNode n in readRows("Character", true)) {
			stDesignCharacter row = new stDesignCharacter();
			row.m_tId = T(n, "id");
			row.m_tBaseHp = T(n, "hp");
			row.m_tBaseAtk = T(n, "atk");
			row.m_tBaseDef = T(n, "def");
			row.m_tDefaultSkill1 = T(n, "skill");
			row.m_byAttribute = B(n, "attribute");
			row.m_bySellType = B(n, "sellType");
			row.m_nCost = I(n, "cost");
			row.m_nNameLanguageId = I(n, "name");
			row.m_nDescriptionLanguageId = I(n, "desc");
			m_dicDesignCharacter[row.m_tId] = row;
		}
		m_dicDesignCharacterGrade.Clear();
		foreach (XmlNode n in readRows("CharacterGrade", true)) {
			stDesignCharacterGrade row = new stDesignCharacterGrade();
			row.m_nNameShort = I(n, "name");
			row.m_nSalePrice = I(n, "price");
			m_dicDesignCharacterGrade[B(n, "grade")] = row;
		}
		m_dicDesignCharacterLevel.Clear();
		foreach (XmlNode n in readRows("CharacterLevel", true)) {
			stDesignCharacterLevel row = new stDesignCharacterLevel();
			row.m_nAccumExp = I(n, "exp");
			row.m_nComposePrice = I(n, "price");
			m_dicDesignCharacterLevel[T(n, "level")] = row;
		}
		m_dicDesignSkill.Clear();
		foreach (XmlNode n in readRows("Skill", true)) {
			stDesignSkill row = new stDesignSkill();
			row.m_tId = T(n, "id");
			row.m_byLevel = B(n, "level");
			row.m_bySkillType = B(n, "type");
			row.m_byTarget = B(n, "target");
			row.m_tCondition = T(n, "condition");
			row.m_nValue = I(n, "value");
			row.m_fValue = F(n, "fvalue");
			row.m_fConditionPercent = F(n, "conditionPercent");
			row.m_nNameLanguageId = I(n, "name");
			row.m_nDescriptionLanguageId = I(n, "desc");
			row.m_nPartyInfoDescriptionLanguageId = I(n, "partyDesc");
			row.m_nRewardDescriptionLanguageId = I(n, "rewardDesc");
			row.m_strImage = S(n, "image");
			Dictionary<byte, stDesignSkill> levels;
			if (!m_dicDesignSkill.TryGetValue(row.m_tId, out levels)) {
				levels = new Dictionary<byte, stDesignSkill>();
				m_dicDesignSkill[row.m_tId] = levels;
			}
			levels[row.m_byLevel] = row;
		}
	}

	// Monster.xml: <Row id hp atk def ai attribute name image/>. Ai.xml: <Row id percentage range
	// base interval/>.
	void loadMonster()
	{
		m_dicDesignMonster.Clear();
		foreach (XmlNode n in readRows("Monster", true)) {
			stDesignMonster row = new stDesignMonster();
			row.m_tId = T(n, "id");
			row.m_tHp = T(n, "hp");
			row.m_tAtk = T(n, "atk");
			row.m_tDef = T(n, "def");
			row.m_tAiId = T(n, "ai");
			row.m_byAttribute = B(n, "attribute");
			row.m_nNameLanguageId = I(n, "name");
			row.m_strImage = S(n, "image");
			m_dicDesignMonster[row.m_tId] = row;
		}
		m_dicDesignAi.Clear();
		foreach (XmlNode n in readRows("Ai", true)) {
			stDesignAi row = new stDesignAi();
			row.m_tId = T(n, "id");
			row.m_tPercentage = T(n, "percentage");
			row.m_tPercentageRange = T(n, "range");
			row.m_byPercentageBase = B(n, "base");
			row.m_nInterval = I(n, "interval");
			m_dicDesignAi[row.m_tId] = row;
		}
	}

	// Item.xml: <Row id function functionValue name desc desc2 atlasFolder atlas image/>.
	// Reward.xml: <Row id item count desc image/>.
	void loadItemAndReward()
	{
		m_dicDesignItem.Clear();
		foreach (XmlNode n in readRows("Item", true)) {
			stDesignItem row = new stDesignItem();
			row.m_tId = T(n, "id");
			row.m_byFunctionType = B(n, "function");
			row.m_tFunctionValue = T(n, "functionValue");
			row.m_nNameLanguageId = I(n, "name");
			row.m_nDescriptionLanguageId = I(n, "desc");
			row.m_nDescriptionLanguageId2 = I(n, "desc2");
			row.m_strAtlasFolder = S(n, "atlasFolder");
			row.m_strAtlas = S(n, "atlas");
			row.m_strImage = S(n, "image");
			m_dicDesignItem[row.m_tId] = row;
		}
		m_dicDesignReward.Clear();
		foreach (XmlNode n in readRows("Reward", true)) {
			stDesignReward row = new stDesignReward();
			row.m_tId = T(n, "id");
			row.m_tSRewardType = T(n, "item");
			row.m_nSRewardCount = I(n, "count");
			row.m_nDescLanguageId = I(n, "desc");
			row.m_strImage = S(n, "image");
			m_dicDesignReward[row.m_tId] = row;
		}
	}

	// UserLevel.xml: <Row level exp stamina friend inventory reward/>.
	void loadUserLevel()
	{
		m_dicDesignUserLevel.Clear();
		m_lastDesignLevel = 0;
		foreach (XmlNode n in readRows("UserLevel", true)) {
			stDesignUserLevel row = new stDesignUserLevel();
			row.m_nLevel = I(n, "level");
			row.m_llAccumExp = I(n, "exp");
			row.m_tMaxStamina = T(n, "stamina");
			row.m_tMaxFriend = T(n, "friend");
			row.m_tMaxInventory = T(n, "inventory");
			row.m_tRewardId = T(n, "reward");
			m_dicDesignUserLevel[(short)row.m_nLevel] = row;
			if (row.m_nLevel > m_lastDesignLevel) m_lastDesignLevel = (short)row.m_nLevel;
		}
	}

	// Shop.xml: <Row idx shop(eShopType name) slot shopType subType item sellType cost amount desc
	// sale saleImage price statistics/>; a shop lists its rows in slot order.
	// IAP.xml: <Row idx product statistics/> (idx = the shop row's idx).
	void loadShop()
	{
		m_dicShop.Clear();
		m_dicShopBySlot.Clear();
		SortedDictionary<long, stDesignShop> bySlot = new SortedDictionary<long, stDesignShop>();
		foreach (XmlNode n in readRows("Shop", true)) {
			stDesignShop row = new stDesignShop();
			row.m_nIdx = I(n, "idx");
			row.m_tShopType = T(n, "shopType");
			row.m_tSubType = T(n, "subType");
			row.m_tItemType = T(n, "item");
			row.m_bySellType = B(n, "sellType");
			row.m_nCost = I(n, "cost");
			row.m_nAmount = I(n, "amount");
			row.m_nDescLangId = I(n, "desc");
			row.m_nSaleLanguage = I(n, "sale");
			row.m_strSaleImage = S(n, "saleImage");
			row.m_strAOSPrice = TkXml.GetAttrVal_S(n, "price", "0");
			row.m_strStatisticsName = S(n, "statistics");
			m_dicShop[row.m_nIdx] = row;
			stDesignShop.eShopType type = En(n, "shop", stDesignShop.eShopType.type_none);
			bySlot[(long)type * 100000 + I(n, "slot")] = row;
		}
		foreach (KeyValuePair<long, stDesignShop> kv in bySlot) {
			stDesignShop.eShopType type = (stDesignShop.eShopType)(kv.Key / 100000);
			Dictionary<int, stDesignShop> shop;
			if (!m_dicShopBySlot.TryGetValue(type, out shop)) {
				shop = new Dictionary<int, stDesignShop>();
				m_dicShopBySlot[type] = shop;
			}
			shop[(int)(kv.Key % 100000)] = kv.Value;
		}
		m_dicIAP.Clear();
		foreach (XmlNode n in readRows("IAP", true)) {
			stDesignIAP row = new stDesignIAP();
			row.m_strProductValue = S(n, "product");
			row.m_strStatisticsName = S(n, "statistics");
			m_dicIAP[I(n, "idx")] = row;
		}
	}

	// Tower.xml: <Row floor stamina wrong reward x y monsters(ids, the last is the boss)/>. EventTower.xml: <Row id type floor boss reward
	// stamina x y/>. EventTowerInfo.xml: <Row id name image background backgroundAtlas prefab/>.
	void loadTower()
	{
		m_dicDesignTower.Clear();
		foreach (XmlNode n in readRows("Tower", true)) {
			stDesignTower row = new stDesignTower();
			row.m_nStamina = I(n, "stamina");
			row.m_tWrongDamage = T(n, "wrong");
			row.m_tDefaultRewardId = T(n, "reward");
			row.m_byPuzzleX = B(n, "x");
			row.m_byPuzzleY = B(n, "y");
			row.m_tMonsterIds = Array.ConvertAll(S(n, "monsters").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), short.Parse);
			m_dicDesignTower[I(n, "floor")] = row;
		}
		m_dicDesignEventTower.Clear();
		foreach (XmlNode n in readRows("EventTower", true)) {
			stDesignEventTower row = new stDesignEventTower();
			row.m_tId = T(n, "id");
			row.m_tType = T(n, "type");
			row.m_tFloor = T(n, "floor");
			row.m_tBossMonsterId = T(n, "boss");
			row.m_tDefaultRewardId = T(n, "reward");
			row.m_nStamina = I(n, "stamina");
			row.m_byPuzzleX = B(n, "x");
			row.m_byPuzzleY = B(n, "y");
			m_dicDesignEventTower[row.m_tId] = row;
		}
		m_dicDesignEventTowerInfo.Clear();
		foreach (XmlNode n in readRows("EventTowerInfo", true)) {
			stDesignEventTowerInfo row = new stDesignEventTowerInfo();
			row.m_nName = I(n, "name");
			row.m_strImage = S(n, "image");
			row.m_strBackGround = S(n, "background");
			row.m_strBackGroundAtlas = S(n, "backgroundAtlas");
			row.m_strPrefabObjectName = S(n, "prefab");
			m_dicDesignEventTowerInfo[T(n, "id")] = row;
		}
	}

	// Battle.xml: <Row id point name reward rank(Rank name)/> (PvP grades, ascending).
	// WeekRank.xml: <Row kind(battle|tower|occupy) rank reward/> (ranks 1..n per kind).
	void loadBattle()
	{
		m_dicDesignBattle.Clear();
		m_firstDesignBattleId = 0;
		m_lastDesignBattleId = 0;
		foreach (XmlNode n in readRows("Battle", true)) {
			stDesignBattle row = new stDesignBattle();
			row.m_byId = B(n, "id");
			row.m_accumulatePoint = I(n, "point");
			row.m_name = I(n, "name");
			row.m_rankUpRewardId = T(n, "reward");
			row._rank = En(n, "rank", (stDesignBattle.Rank)row.m_byId);
			m_dicDesignBattle[row.m_byId] = row;
			if (0 == m_firstDesignBattleId || row.m_byId < m_firstDesignBattleId) m_firstDesignBattleId = row.m_byId;
			if (row.m_byId > m_lastDesignBattleId) m_lastDesignBattleId = row.m_byId;
		}
		m_dicBattleWeekRankInfo.Clear();
		m_dicTowerWeekRankInfo.Clear();
		m_dicTowerOccupyWeekRankInfo.Clear();
		foreach (XmlNode n in readRows("WeekRank", true)) {
			stWeekRankInfo row = new stWeekRankInfo();
			row.rewardId = I(n, "reward");
			string kind = S(n, "kind");
			Dictionary<short, stWeekRankInfo> table = kind == "tower" ? m_dicTowerWeekRankInfo
				: kind == "occupy" ? m_dicTowerOccupyWeekRankInfo : m_dicBattleWeekRankInfo;
			table[T(n, "rank")] = row;
		}
	}

	// DayEvent.xml: <Row day reward/>; the server's calendar replaces it after login.
	void loadDayEvent()
	{
		m_dicDesignDayEvent.Clear();
		foreach (XmlNode n in readRows("DayEvent", true)) {
			stDesignDayEvent row = new stDesignDayEvent();
			row.m_tDay = T(n, "day");
			row.m_tRewardId = T(n, "reward");
			m_dicDesignDayEvent[row.m_tDay] = row;
		}
	}

	// Collection.xml: <Row group name collectionAtlas puzzleAtlas character/>.
	void loadCollection()
	{
		m_dicDesignCollection.Clear();
		m_dicCollectionCharacter.Clear();
		m_lstDesignPuzzleGroup.Clear();
		foreach (XmlNode n in readRows("Collection", true)) {
			stDesignCollection row = new stDesignCollection();
			row.m_nLanguageID = I(n, "name");
			row.m_collectionAtlas = S(n, "collectionAtlas");
			row.m_puzzleAtlas = S(n, "puzzleAtlas");
			short group = T(n, "group");
			m_dicDesignCollection[group] = row;
			m_dicCollectionCharacter[group] = I(n, "character");
			m_lstDesignPuzzleGroup.Add(group);
		}
	}

	// Tutorial.xml: <Row group(TutorialGroup name) step text background touchText descType balloon
	// character prefab/> (steps 1..n per group).
	void loadTutorial()
	{
		m_dicDesignTutorial.Clear();
		foreach (XmlNode n in readRows("Tutorial", true)) {
			stDesignTutorial row = new stDesignTutorial();
			row._languageID = I(n, "text");
			row._isBackground = I(n, "background") != 0;
			row._isTouchScreenText = I(n, "touchText") != 0;
			row._descType = En(n, "descType", stDesignTutorial.TUTORIAL_DESCTYPE.Normal);
			row._balloonPos = En(n, "balloon", stDesignTutorial.BALLOON_POSITION.Bottom);
			row._characterPos = En(n, "character", stDesignTutorial.CHARACTER_POSITION.Left);
			row._prefabName = S(n, "prefab");
			int group = (int)En(n, "group", stDesignTutorial.TutorialGroup.Tutorial);
			Dictionary<int, stDesignTutorial> steps;
			if (!m_dicDesignTutorial.TryGetValue(group, out steps)) {
				steps = new Dictionary<int, stDesignTutorial>();
				m_dicDesignTutorial[group] = steps;
			}
			steps[I(n, "step")] = row;
		}
	}

	// AttributeBalance.xml: <Row attribute1 attribute2 value1 value2/>: attribute1 attacking
	// attribute2 deals value1 times the damage, attribute2 attacking attribute1 value2 times.
	void loadAttributeBalance()
	{
		m_lstAttributeBalance.Clear();
		foreach (XmlNode n in readRows("AttributeBalance", true)) {
			stDesignAttributeBalance row = new stDesignAttributeBalance();
			row.m_byAttributeType1 = B(n, "attribute1");
			row.m_byAttributeType2 = B(n, "attribute2");
			row.m_fValue1 = F(n, "value1", 1f);
			row.m_fValue2 = F(n, "value2", 1f);
			m_lstAttributeBalance.Add(row);
		}
	}

	// Statistics.xml: <Row name adjust asat/> (event tokens; an event without a row is not sent).
	void loadStatistics()
	{
		m_dicStatistics.Clear();
		foreach (XmlNode n in readRows("Statistics", true)) {
			stDesignStatistics row = new stDesignStatistics();
			row.m_strAdjustAndroid = S(n, "adjust");
			row.m_strAsat = S(n, "asat");
			m_dicStatistics[S(n, "name")] = row;
		}
	}

	// ---- lookups ----

	public string getEnvironment(string key)
	{
		string value;
		return null != key && m_dicEnvironment.TryGetValue(key, out value) ? value : "";
	}

	public string getGameConfig(string key)
	{
		stDesignGameConfig row;
		return null != key && m_dicDesignGameConfig.TryGetValue(key, out row) ? row.m_strConfigValue : "";
	}

	// Unknown names get a straight 0 -> 1 curve.
	public AnimationCurve getAnimationCurve(string name)
	{
		AnimationCurve curve;
		if (null != name && m_dicAnimationCurve.TryGetValue(name, out curve)) return curve;
		return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
	}

	public stDesignSkill getSkill(short skillId, byte level)
	{
		Dictionary<byte, stDesignSkill> levels;
		stDesignSkill row = default(stDesignSkill);
		if (m_dicDesignSkill.TryGetValue(skillId, out levels)) levels.TryGetValue(level, out row);
		return row;
	}

	// Looks for a skill of skillType among the party: the playing character first, then slots 1-3.
	// Each character's skill is its default skill at the level of the slot that holds it. On a hit
	// condition and value take the skill's m_tCondition and m_nValue.
	public bool getSkill(int skillType, short playCharId, short slot1CharId, byte slot1SkillLv, short slot2CharId, byte slot2SkillLv,
	                     short slot3CharId, byte slot3SkillLv, ref short condition, ref int value)
	{
		short[] ids = { slot1CharId, slot2CharId, slot3CharId };
		byte[] levels = { slot1SkillLv, slot2SkillLv, slot3SkillLv };
		for (int pass = 0; pass < 2; pass++) {
			for (int i = 0; i < 3; i++) {
				if (0 == ids[i] || (pass == 0) != (ids[i] == playCharId)) continue;
				stDesignCharacter character;
				if (!m_dicDesignCharacter.TryGetValue(ids[i], out character)) continue;
				stDesignSkill skill = getSkill(character.m_tDefaultSkill1, levels[i]);
				if (0 == skill.m_tId || skill.m_bySkillType != skillType) continue;
				condition = skill.m_tCondition;
				value = skill.m_nValue;
				return true;
			}
		}
		return false;
	}

	public stDesignUserLevel getUserLevel(int level)
	{
		stDesignUserLevel row;
		return m_dicDesignUserLevel.TryGetValue((short)level, out row) ? row : default(stDesignUserLevel);
	}

	public stDesignBattle getBattle(int grade)
	{
		stDesignBattle row;
		return m_dicDesignBattle.TryGetValue((short)grade, out row) ? row : default(stDesignBattle);
	}

	public stDesignReward getReward(int rewardId)
	{
		stDesignReward row;
		return m_dicDesignReward.TryGetValue((short)rewardId, out row) ? row : default(stDesignReward);
	}

	// Never null: an unknown id gives an empty row with m_tId 0.
	public stDesignItem getItem(int itemId)
	{
		stDesignItem row;
		return m_dicDesignItem.TryGetValue((short)itemId, out row) ? row : new stDesignItem();
	}

	public stDesignItem getItemByRewardId(int rewardId)
	{
		return getItem(getReward(rewardId).m_tSRewardType);
	}

	public stDesignCharacter getCharacter(int characterId)
	{
		stDesignCharacter row;
		return m_dicDesignCharacter.TryGetValue((short)characterId, out row) ? row : default(stDesignCharacter);
	}

	public string getRewardItemName(short rewardId)
	{
		stDesignLanguage text;
		stDesignItem item = getItemByRewardId(rewardId);
		return m_dicDesignLanguage.TryGetValue(item.m_nNameLanguageId, out text) ? text.getString() : "";
	}

	public short getRewardItemId(short rewardId)
	{
		return getReward(rewardId).m_tSRewardType;
	}

	public int getRewardItemCount(short rewardId)
	{
		return getReward(rewardId).m_nSRewardCount;
	}

	public stDesignCollection getCollection(int group)
	{
		stDesignCollection row;
		return m_dicDesignCollection.TryGetValue(group, out row) ? row : default(stDesignCollection);
	}

	public int getCollection_GroupToCharacter(int group)
	{
		int id;
		return m_dicCollectionCharacter.TryGetValue(group, out id) ? id : 0;
	}

	// The group's stages: the first stage number, how many stages, and the puzzle size of the first.
	public stCollectionInfo getCollectionInfo(int group)
	{
		stCollectionInfo info = default(stCollectionInfo);
		List<short> ids;
		if (!m_dicDesignStageFixedPuzzleIndex.TryGetValue((short)group, out ids)) return info;
		foreach (short id in ids) {
			stDesignStage s = m_dicDesignMainStage[id].m_dicDesignStage[(short)ManageScript.Hard.normal];
			if (0 == info.m_byPuzzleGroupSize || s.m_tStageNum < info.m_tStageNum) {
				info.m_tStageNum = s.m_tStageNum;
				info.m_byPuzzleX = s.m_byPuzzleX;
				info.m_byPuzzleY = s.m_byPuzzleY;
			}
			info.m_byPuzzleGroupSize++;
		}
		return info;
	}

	// The row for the pair in either order, or null (no attribute effect).
	public stDesignAttributeBalance GetAttributeBalanceValue(byte attackerAtt, byte defenderAtt)
	{
		foreach (stDesignAttributeBalance row in m_lstAttributeBalance) {
			if ((row.m_byAttributeType1 == attackerAtt && row.m_byAttributeType2 == defenderAtt)
				|| (row.m_byAttributeType1 == defenderAtt && row.m_byAttributeType2 == attackerAtt)) return row;
		}
		return null;
	}

	// Steps keyed 1..n, or null when the group has none (the tutorial is skipped).
	public Dictionary<int, stDesignTutorial> GetTutorial(int group)
	{
		Dictionary<int, stDesignTutorial> steps;
		return m_dicDesignTutorial.TryGetValue(group, out steps) ? steps : null;
	}

	// ---- static helpers (the loaded component) ----

	// A missing row is zeroed (m_nIdx 0 = no item) with empty strings.
	static stDesignShop emptyShop()
	{
		stDesignShop row = default(stDesignShop);
		row.m_strAOSPrice = "0";
		row.m_strSaleImage = "";
		row.m_strStatisticsName = "";
		return row;
	}

	public static stDesignShop getShopItem(stDesignShop.eShopType type, short slot)
	{
		Dictionary<int, stDesignShop> shop;
		stDesignShop row;
		if (null != s_instance && s_instance.m_dicShopBySlot.TryGetValue(type, out shop) && shop.TryGetValue(slot, out row)) return row;
		return emptyShop();
	}

	public static stDesignShop getShopItem(int shopIdx)
	{
		stDesignShop row;
		if (null != s_instance && s_instance.m_dicShop.TryGetValue(shopIdx, out row)) return row;
		return emptyShop();
	}

	// The shop's rows keyed by slot, in slot order.
	public static Dictionary<int, stDesignShop> getShop(stDesignShop.eShopType type)
	{
		Dictionary<int, stDesignShop> shop;
		if (null != s_instance && s_instance.m_dicShopBySlot.TryGetValue(type, out shop)) return new Dictionary<int, stDesignShop>(shop);
		return new Dictionary<int, stDesignShop>();
	}

	// A missing row has empty strings.
	public static stDesignIAP getIAP(short shopIdx)
	{
		stDesignIAP row;
		if (null != s_instance && s_instance.m_dicIAP.TryGetValue(shopIdx, out row)) return row;
		row.m_strProductValue = "";
		row.m_strStatisticsName = "";
		return row;
	}

	public static stDesignIAP getIAP(string productId)
	{
		if (null != s_instance) {
			foreach (stDesignIAP row in s_instance.m_dicIAP.Values) {
				if (row.m_strProductValue == productId) return row;
			}
		}
		return getIAP((short)0);
	}

	// Sprite name of the monster in the monster atlas ("" for an unknown monster).
	public static string getMonsterImage(short monsterId)
	{
		stDesignMonster row;
		if (null != s_instance && s_instance.m_dicDesignMonster.TryGetValue(monsterId, out row)) return row.m_strImage;
		return "";
	}

	// nsNetwork.SKILL_TYPE 31-39 are the active skills.
	public static bool isActiveSkill(byte skillType)
	{
		return skillType >= 31 && skillType <= 39;
	}

	public static stDesignStatistics getStatistics(string name)
	{
		stDesignStatistics row;
		return null != s_instance && null != name && s_instance.m_dicStatistics.TryGetValue(name, out row) ? row : null;
	}
}
