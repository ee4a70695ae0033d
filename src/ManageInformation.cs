/*
 * Keeps the player's session state and derives values from the design tables: levels from exp, PvP
 * grade from ladder points, sector stars, party HP and the end-of-stage bonus. updateItem
 * overwrites held amounts with absolute values. initData wipes the account state, and
 * initTowerData and initMultiData restart the paged rank caches and the connector's lobby loads. A
 * normal stage in progress is snapshotted into encrypted preferences as key=value text:
 * singleForSave gathers the live values and writeSingle stores them, while readSingle,
 * applySingleHeader and LoadSingleData put them back. _single is the live snapshot and _singlePrev
 * the one dropped by the last DeleteSingleData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

// The player's whole state: account, currencies, stamina, characters and parties, items, stages,
// tower, PvP, friends, storage and the current battle. ManageScript.Initialize adds it to the
// "MyInformation" object once; it lives across scenes and is reached through
// ManageScript.MyInformation and ManageInformation.instance.
public class ManageInformation : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it stays null until this component's Awake has run.
	/// </summary>
	public static ManageInformation instance;

	/// <summary>
	/// Entry kept in dicBanner under an int key; initData is the only code here that touches the
	/// dictionary, and it only clears it.
	/// </summary>
	public struct stBanner
	{
		public int nIndex;
		public string strImage;
		public byte byType;
		public string strURL;
	}

	/// <summary>
	/// readSingle and singleForSave read _m_User.m_nUserId from it to tag and check saved sessions;
	/// both allow it to be null.
	/// </summary>
	public instanceData myInfo;
	/// <summary>
	/// getLevel, getCharacterLevel, getPvpGrade, getCharacterSkill and the stage lookups check it
	/// for null and fall back to their defaults; apMax, friendMax and GetRankSpriteName call it
	/// directly.
	/// </summary>
	public designData design;
	public EventManager _eventManager = new EventManager();
	public AfterSceneLoad _afterSceneLoad = new AfterSceneLoad();

	// ---- scene ----
	public eSceneType typeScene;
	public eSceneType typeScenePrev;
	/// <summary>
	/// The single-play snapshot code acts only while this is eStageType.normal.
	/// </summary>
	public eStageType typeStage;

	// ---- account ----
	public string strUserId;
	public string accessToken;
	public string deviceToken;
	public byte tokenRefreshType;
	public eAccountLevel accountLevel;
	public long BirthDate;
	public int Exp;
	public int isTutorial;
	public bool checkHomeTutorialWebView;
	public bool checkHome2Tutorial;
	public bool isSingleTestMode;
	public string strValue;

	// ---- currencies / shop ----
	public int cash;
	/// <summary>
	/// updateItem derives eventCash as cash minus realCash, so realCash must be current before a
	/// medal amount arrives: cash 1200 with realCash 1000 gives eventCash 200.
	/// </summary>
	public int realCash;
	public int eventCash;
	public int money;
	public short key;
	public int accumCash;
	public int monthCash;
	public long lastCashTime;
	/// <summary>
	/// Stays set until the first Update that sees isUpdateCashBuyLock; initData releases both flags
	/// at once.
	/// </summary>
	public bool isCashBuyLock;
	public bool isUpdateCashBuyLock;

	// ---- stamina (times are epoch milliseconds from the server) ----
	public int apSingle;
	public int apMulti;
	public int apTower;
	/// <summary>
	/// initData does not reset it, so a value set during a session survives the next login.
	/// </summary>
	public long apInterval = 300000;
	/// <summary>
	/// isGetLastUpdate becomes true as soon as this is above 0; initData puts it back to 0.
	/// </summary>
	public long apSingleUpdate;
	public long apMultiUpdate;
	public long apTowerUpdate;
	public DateTime apSingleLastUpdate;
	public DateTime apMultiLastUpdate;
	public DateTime apTowerLastUpdate;

	// ---- characters / parties ----
	public Dictionary<long, stInstanceUserCharacter> m_dicCharacter = new Dictionary<long, stInstanceUserCharacter>();
	/// <summary>
	/// Copied from one party by setCurrentPlayer; setMaxHp and calcBonusScore read these three
	/// slots and treat CurrentPlayCharacter as the active character.
	/// </summary>
	public long CurrentCharacterSlot1;
	public long CurrentCharacterSlot2;
	public long CurrentCharacterSlot3;
	public long CurrentPlayCharacter;
	/// <summary>
	/// Party ids are 1-based: getParty maps id n to m_Party[n - 1], so with five entries the valid
	/// ids are 1 to 5.
	/// </summary>
	public byte partyID = 1;
	public byte partyMax = 1;
	/// <summary>
	/// Entries may be null; every reader in this class checks for that.
	/// </summary>
	public stUserParty[] m_Party = new stUserParty[5];
	public short inventoryMax;
	public int invalidPartyCount;
	public bool isInvalidParty;

	// ---- items ----
	public short itemSlot1;
	public short itemSlot2;
	public short itemSlot3;
	public short itemSlot4;
	public short itemSlot5;
	public short itemSlot6;
	public short addItem1;
	public short addItem2;
	public short addItem3;
	public short delItem4;
	public short delItem5;
	public short delItem6;
	public MyStorage.stNormalStorage sellScroll = new MyStorage.stNormalStorage();
	public MyStorage.stNormalStorage sellScrollPrev = new MyStorage.stNormalStorage();

	// ---- stages / world map / collection ----
	public short lastStage;
	public int lastMyCharStage;
	public short currentStage;
	public short currentStageinTable;
	public short prevStageinTabe;
	public short myStageTotalCount;
	/// <summary>
	/// Stage id to star count; getSectorStar adds up these values for the non-gate stages of a
	/// sector.
	/// </summary>
	public Dictionary<short, short> m_dicStageClear = new Dictionary<short, short>();
	public Dictionary<short, List<short>> m_dicStageClearFixedPuzzleList = new Dictionary<short, List<short>>();
	public Dictionary<short, short> m_dicStageGroupStar = new Dictionary<short, short>();
	public List<short> m_lstHidden = new List<short>();
	public Dictionary<short, short> m_dicCollectionInfo = new Dictionary<short, short>();
	/// <summary>
	/// Together with currentStageinTable it identifies a saved single session; a change in either
	/// makes singleForSave start a fresh snapshot.
	/// </summary>
	public short fixedPuzzleIndex;
	public bool isPuzzleClear;
	public bool isNextSingleStage;
	public bool isCurrentSingleStage;

	// ---- battle ----
	public int curHp;
	public int maxHp;
	public int curOtherHp;
	public int maxOtherHp;
	public short curOtherId;
	public byte curOtherLevel;
	public byte curOtherRank;
	public byte curOtherSkillLevel;
	public long score;
	public int scoreBonus;
	public Queue<int> m_QueueScore = new Queue<int>();
	public int maxCombo;
	public int sumDouble;
	public int nRemainDamage;
	public bool isFeverHoldTime;
	public bool isGameEnd;
	public bool isForceWin;
	public long llDotDamageTime;
	public long llDotHpTime;
	public byte byPuzzleSizeX;
	public byte byPuzzleSizeY;
	public short tTotalCrashCount;
	/// <summary>
	/// releaseRetryValue zeroes this and the retry fields below as one group.
	/// </summary>
	public short isRetryCount;
	public long retryScore;
	public float retryPlayTime;
	public short retryMonsterId;
	public int retryMonsterHp;
	public int retryKillMonster;
	public int retryTowerAp;
	/// <summary>
	/// Set only through SetIsStageClear and cleared by resetStage; calcBonusScore pays nothing
	/// while it is false.
	/// </summary>
	private bool isStageClear;
	/// <summary>
	/// resetStage puts it back to 1.
	/// </summary>
	private float character1Bonus = 1f;

	// ---- tower ----
	public MakeTower.towerType currentTowerType;
	public short currentTowerId;
	public int currentFloor;
	public long currentFloorPlayTime;
	/// <summary>
	/// The backing fields are public as well, so code may write either the field or its property;
	/// both touch the same storage.
	/// </summary>
	public int _lastFloor;
	public int _lastFloorScore;
	public long _lastFloorPlayedTime;
	public long _towerPlayedTotalTime;
	public int lastFloor { get { return _lastFloor; } set { _lastFloor = value; } }
	public int lastFloorScore { get { return _lastFloorScore; } set { _lastFloorScore = value; } }
	public long lastFloorPlayedTime { get { return _lastFloorPlayedTime; } set { _lastFloorPlayedTime = value; } }
	public long towerPlayedTotalTime { get { return _towerPlayedTotalTime; } set { _towerPlayedTotalTime = value; } }
	public int lastFloorOwnerScore;
	public List<int> m_listMyFloor = new List<int>();
	/// <summary>
	/// Cleared by initData only; initTowerData leaves it, while the two caches below it are
	/// refilled from page 0 on each tower entry.
	/// </summary>
	public Dictionary<int, stInstanceRankTower> m_dicRankTower = new Dictionary<int, stInstanceRankTower>();
	public Dictionary<int, stInstanceRankTowerUser> m_dicRankTowerUser = new Dictionary<int, stInstanceRankTowerUser>();
	public Dictionary<int, stOccupyRank> m_dicRankOccupyTower = new Dictionary<int, stOccupyRank>();
	public int MyTowerRank;
	public int MyTowerRank_Owner;
	public float MyTowerRankPercent;
	public float MyTowerRankPercent_Owner;
	/// <summary>
	/// Page counters for the two paged tower caches; initTowerData sets them to 0 together with the
	/// caches.
	/// </summary>
	public int loadedPageHigherRank;
	public int loadedPageOccupyRank;
	public int nRankTowerHigher_rank;
	public int nRankTowerHigher_total;
	public bool isNextTowerFloor;
	public bool isCurrentTowerFloor;
	public stInstanceRankTower beforeOwner;
	public string s_towerOwnerSprite;
	public bool isRankReset;

	// ---- PvP ----
	public byte[] pvpResult = new byte[3];
	public byte pvpPlayCount;
	public byte pvpWinCount;
	public short tPvpOtherCharacter;
	public short tOtherCharId1;
	public short tOtherCharId2;
	public short tOtherCharId3;
	public short tOtherSkillLevel1;
	public short tOtherSkillLevel2;
	public short tOtherSkillLevel3;
	public short tOtherTotalCrashCount;
	public string strPvpOtherName;
	public int PvpOtherEnemyUserId;
	public int LadderPoint;
	public int LadderPointAccum;
	public int winCount;
	public int loseCount;
	public int winCountConsecutively;
	public int loseCountConsecutively;
	public int winCountAccum;
	public int loseCountAccum;
	public int winCountConsecutivelyAccum;
	public int loseCountConsecutivelyAccum;
	public int MyPvpRank;
	public int MyPvpRankAccum;
	public float MyPvpRankPercent;
	public float MyPvpRankPercentAccum;
	public int MyPvpRankUserCount;
	public int MyPvpRankUserCountAccum;
	public int MyPvpLadderPoint;
	public int MyPvpLadderPointAccum;
	public int MyPvpWinCount;
	public int MyPvpWinCountAccum;
	public int MyPvpLoseCount;
	public int MyPvpLoseCountAccum;
	public Dictionary<int, stInstanceRankPvp> m_dicPvpRank = new Dictionary<int, stInstanceRankPvp>();
	public Dictionary<int, stInstanceRankPvp> m_dicPvpRankAccum = new Dictionary<int, stInstanceRankPvp>();
	public int loadedPageEveryOnePvpRank;
	public int loadedPageEveryOnePvpRankAccum;
	public bool isReMultiMatch;
	public List<string> quiesceList = new List<string>();
	/// <summary>
	/// High-water mark behind pvpGradeMax; it only rises during a session, and initData sets it
	/// back to 0.
	/// </summary>
	private short _pvpGradeMax;

	// ---- friends / invite ----
	public Dictionary<int, FriendInfo> m_dicFriendInfo = new Dictionary<int, FriendInfo>();
	public Dictionary<int, FriendInfo> m_dicFriendRequestInfo = new Dictionary<int, FriendInfo>();
	public Dictionary<int, FriendInfo> m_dicFriendRecommendInfo = new Dictionary<int, FriendInfo>();
	public Dictionary<int, FriendInfo> m_dicFriendSearchInfo = new Dictionary<int, FriendInfo>();
	public bool _isFriendRequest;
	public long _lastFriendRequestSendTime;
	/// <summary>
	/// Counts down in seconds through Update, floored at 0.
	/// </summary>
	public float _friendRecommendRefreshTime;
	public int nCountTotal;
	public byte byCountPerDay;
	/// <summary>
	/// initData puts it back to the same 100 it starts with.
	/// </summary>
	public byte byLastUpdateDay = 100;
	public short nkakaoInviteReward;

	// ---- storage / gacha ----
	public Dictionary<long, MyStorage.stGiftStorage> m_dicGiftStorage = new Dictionary<long, MyStorage.stGiftStorage>();
	public Dictionary<long, MyStorage.stNormalStorage> m_dicNormalStorage = new Dictionary<long, MyStorage.stNormalStorage>();
	public bool isGiftRecvLock;
	public Dictionary<int, stGachaCharacter> m_dicGachaList = new Dictionary<int, stGachaCharacter>();
	public List<stInstanceUserCharacter> m_NGachaData = new List<stInstanceUserCharacter>();
	public bool _gachaGiftStorage;
	public int _lastBuyGachaid;
	public short m_tGachaType;
	/// <summary>
	/// Neither this nor m_tGachaType is reset by initData, so both carry over to the next login.
	/// </summary>
	public short m_tGachaCount = 1;

	// ---- banners ----
	public Dictionary<int, stBanner> dicBanner = new Dictionary<int, stBanner>();
	public List<designData.BannerInfo> listBannerRenewal = new List<designData.BannerInfo>();
	public List<designData.BannerInfo> _homeBannerList = new List<designData.BannerInfo>();
	public List<designData.BannerInfo> _gachaBannerList = new List<designData.BannerInfo>();

	// ---- derived from the design tables ----
	public short level { get { return getLevel(Exp); } }
	public short apMax { get { return design.getUserLevel(level).m_tMaxStamina; } }
	public short friendMax { get { return design.getUserLevel(level).m_tMaxFriend; } }
	public bool isGetLastUpdate { get { return 0 < apSingleUpdate; } }
	public short pvpGrade { get { return getPvpGrade(LadderPointAccum); } }
	/// <summary>
	/// The maximum moves only when this getter runs: if LadderPointAccum drops from a grade 3
	/// threshold to grade 2, it still reports 3.
	/// </summary>
	public short pvpGradeMax
	{
		get
		{
			short grade = pvpGrade;
			if (grade > _pvpGradeMax) _pvpGradeMax = grade;
			return _pvpGradeMax;
		}
	}

	// ======== lifetime ========

	void Awake()
	{
		instance = this;
		// Keeps the whole game object, with its other components, alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		// Counts the friend recommendation refresh wait down by frame time, never below 0.
		if (_friendRecommendRefreshTime > 0f)
			_friendRecommendRefreshTime = Math.Max(0f, _friendRecommendRefreshTime - Time.deltaTime);

		// The purchase answers only raise isUpdateCashBuyLock; the shop lock is released here.
		if (isUpdateCashBuyLock)
		{
			// The flag is cleared first, so each raise releases the shop lock exactly once, on the
			// frame after the purchase answer.
			isUpdateCashBuyLock = false;
			isCashBuyLock = false;
		}
	}

	// Called each time the title scene initialises: drops everything that belongs to the signed-in
	// account, so the next login starts clean. Options, the device token and the saved single play
	// are kept.
	public void initData()
	{
		strUserId = null;
		accessToken = null;
		accountLevel = eAccountLevel.user;
		BirthDate = 0;
		Exp = 0;
		isTutorial = 0;
		checkHomeTutorialWebView = false;
		checkHome2Tutorial = false;
		isSingleTestMode = false;

		cash = realCash = eventCash = money = 0;
		key = 0;
		accumCash = monthCash = 0;
		lastCashTime = 0;
		isCashBuyLock = isUpdateCashBuyLock = false;

		apSingle = apMulti = apTower = 0;
		apSingleUpdate = apMultiUpdate = apTowerUpdate = 0;
		// default(DateTime) is the zero date, which stands for "no update received yet".
		apSingleLastUpdate = apMultiLastUpdate = apTowerLastUpdate = default(DateTime);

		m_dicCharacter.Clear();
		CurrentCharacterSlot1 = CurrentCharacterSlot2 = CurrentCharacterSlot3 = CurrentPlayCharacter = 0;
		partyID = 1;
		partyMax = 1;
		// Entries are nulled rather than the array replaced, because getParty checks ids against
		// this fixed length of five.
		for (int i = 0; i < m_Party.Length; i++) m_Party[i] = null;
		inventoryMax = 0;
		invalidPartyCount = 0;
		isInvalidParty = false;

		itemSlot1 = itemSlot2 = itemSlot3 = itemSlot4 = itemSlot5 = itemSlot6 = 0;
		addItem1 = addItem2 = addItem3 = 0;
		delItem4 = delItem5 = delItem6 = 0;

		lastStage = 0;
		lastMyCharStage = 0;
		currentStage = currentStageinTable = prevStageinTabe = 0;
		myStageTotalCount = 0;
		m_dicStageClear.Clear();
		m_dicStageClearFixedPuzzleList.Clear();
		m_dicStageGroupStar.Clear();
		m_lstHidden.Clear();
		m_dicCollectionInfo.Clear();
		fixedPuzzleIndex = 0;
		isPuzzleClear = isNextSingleStage = isCurrentSingleStage = false;

		// resetStage and releaseRetryValue clear the battle and retry values the same way they are
		// cleared between stages.
		resetStage(true);
		releaseRetryValue();

		currentTowerType = MakeTower.towerType.tower_normal;
		currentTowerId = 0;
		currentFloor = 0;
		currentFloorPlayTime = 0;
		_lastFloor = _lastFloorScore = lastFloorOwnerScore = 0;
		_lastFloorPlayedTime = _towerPlayedTotalTime = 0;
		m_listMyFloor.Clear();
		m_dicRankTower.Clear();
		MyTowerRank = MyTowerRank_Owner = 0;
		MyTowerRankPercent = MyTowerRankPercent_Owner = 0f;
		nRankTowerHigher_rank = nRankTowerHigher_total = 0;
		isNextTowerFloor = isCurrentTowerFloor = false;
		beforeOwner = null;
		s_towerOwnerSprite = null;
		isRankReset = false;
		// Also resets the connector's static tower load flags, so the next tower entry reloads
		// from its first request.
		initTowerData();

		LadderPoint = LadderPointAccum = 0;
		winCount = loseCount = winCountConsecutively = loseCountConsecutively = 0;
		winCountAccum = loseCountAccum = winCountConsecutivelyAccum = loseCountConsecutivelyAccum = 0;
		MyPvpRank = MyPvpRankAccum = MyPvpRankUserCount = MyPvpRankUserCountAccum = 0;
		MyPvpRankPercent = MyPvpRankPercentAccum = 0f;
		MyPvpLadderPoint = MyPvpLadderPointAccum = 0;
		MyPvpWinCount = MyPvpWinCountAccum = MyPvpLoseCount = MyPvpLoseCountAccum = 0;
		PvpOtherEnemyUserId = 0;
		strPvpOtherName = null;
		isReMultiMatch = false;
		quiesceList.Clear();
		_pvpGradeMax = 0;
		// Same for PvP: both rank caches, their page counters and the connector's PvP load state.
		initMultiData();

		m_dicFriendInfo.Clear();
		m_dicFriendRequestInfo.Clear();
		m_dicFriendRecommendInfo.Clear();
		m_dicFriendSearchInfo.Clear();
		_isFriendRequest = false;
		_lastFriendRequestSendTime = 0;
		_friendRecommendRefreshTime = 0f;
		nCountTotal = 0;
		byCountPerDay = 0;
		byLastUpdateDay = 100;
		nkakaoInviteReward = 0;

		m_dicGiftStorage.Clear();
		m_dicNormalStorage.Clear();
		isGiftRecvLock = false;
		m_dicGachaList.Clear();
		m_NGachaData.Clear();
		_gachaGiftStorage = false;
		_lastBuyGachaid = 0;

		dicBanner.Clear();
		listBannerRenewal.Clear();
		_homeBannerList.Clear();
		_gachaBannerList.Clear();

		// Only the in-memory snapshots are dropped; the stored SINGLE_DATA_KEY entry stays, and
		// readSingle later accepts it only for the matching user.
		_single = null;
		_singlePrev = null;
	}

	// ======== options (kept in the device preferences) ========

	const string OPTION_SOUND_EFFECT = "OPTION_SOUND_EFFECT";
	/// <summary>
	/// Preference keys for the options; LoadOptionData and SaveOptionData must use the same names.
	/// </summary>
	const string OPTION_BACKGROUND_MUSIC = "OPTION_BACKGROUND_MUSIC";
	const string OPTION_PUSH_NOTIFY = "OPTION_PUSH_NOTIFY";
	const string OPTION_VIBRATE = "OPTION_VIBRATE";
	const string OPTION_REJECT_TYPE = "OPTION_REJECT_TYPE";

	public void LoadOptionData()
	{
		ManageScript ms = ManageScript.instance;
		if (null == ms) return;
		// Each read defaults to the current ManageScript value, so a missing key leaves that
		// setting unchanged. Flags are stored as 0 or 1, and any nonzero value reads as true.
		ms.isSoundEffect = 0 != EncryptedPlayerPrefs.GetInt(OPTION_SOUND_EFFECT, ms.isSoundEffect ? 1 : 0);
		ms.isBackgroundMusic = 0 != EncryptedPlayerPrefs.GetInt(OPTION_BACKGROUND_MUSIC, ms.isBackgroundMusic ? 1 : 0);
		ms.isPushNotify = 0 != EncryptedPlayerPrefs.GetInt(OPTION_PUSH_NOTIFY, ms.isPushNotify ? 1 : 0);
		ms.isVibrate = 0 != EncryptedPlayerPrefs.GetInt(OPTION_VIBRATE, ms.isVibrate ? 1 : 0);
		// The stored int is narrowed to a byte.
		ms.rejectType = (byte)EncryptedPlayerPrefs.GetInt(OPTION_REJECT_TYPE, ms.rejectType);
	}

	public void SaveOptionData()
	{
		ManageScript ms = ManageScript.instance;
		if (null == ms) return;
		EncryptedPlayerPrefs.SetInt(OPTION_SOUND_EFFECT, ms.isSoundEffect ? 1 : 0);
		EncryptedPlayerPrefs.SetInt(OPTION_BACKGROUND_MUSIC, ms.isBackgroundMusic ? 1 : 0);
		EncryptedPlayerPrefs.SetInt(OPTION_PUSH_NOTIFY, ms.isPushNotify ? 1 : 0);
		EncryptedPlayerPrefs.SetInt(OPTION_VIBRATE, ms.isVibrate ? 1 : 0);
		EncryptedPlayerPrefs.SetInt(OPTION_REJECT_TYPE, ms.rejectType);
		// Asks PlayerPrefs to write its data out once, after all five keys are set.
		PlayerPrefs.Save();
	}

	// ======== scene ========

	public bool SceneEquals(eSceneType type)
	{
		return typeScene == type;
	}

	public bool SceneEquals(string sceneName)
	{
		// Compares against the enum member's name, so the string must match it exactly, case
		// included.
		return typeScene.ToString() == sceneName;
	}

	// ======== user level ========

	// User level for an amount of exp: the highest design level whose start exp it reaches.
	public short getLevel(long exp)
	{
		// Rows with m_nLevel 0 are gaps and are skipped; the scan stops at the first row whose
		// start exp is above exp, so start exps must ascend. With starts 0, 100 and 250, exp 180
		// gives level 2 and exp 250 gives 3.
		short result = 1;
		if (null == design) return result;
		for (short lv = 1; lv <= design.m_lastDesignLevel; lv++)
		{
			designData.stDesignUserLevel row = design.getUserLevel(lv);
			if (0 == row.m_nLevel) continue;
			if (exp < row.m_llAccumExp) break;
			result = lv;
		}
		return result;
	}

	// ======== items ========

	// Sets what the player holds of one item or currency to the absolute amount the server sent.
	public void updateItem(eItemType type, long amount)
	{
		// Types without a case are ignored. Amounts are narrowed to int or short.
		switch (type)
		{
			case eItemType.item_type_gold: money = (int)amount; break;
			case eItemType.item_type_medal:
				cash = (int)amount;
				eventCash = cash - realCash;
				break;
			case eItemType.item_type_single_ticket: apSingle = (int)amount; break;
			case eItemType.item_type_multi_ticket: apMulti = (int)amount; break;
			case eItemType.item_type_tower_ticket: apTower = (int)amount; break;
			case eItemType.item_type_bomb: itemSlot1 = (short)amount; break;
			case eItemType.item_type_potion: itemSlot2 = (short)amount; break;
			case eItemType.item_type_hint: itemSlot3 = (short)amount; break;
			case eItemType.item_type_lineclear: itemSlot5 = (short)amount; break;
			case eItemType.item_type_booster: itemSlot6 = (short)amount; break;
		}
	}

	// ======== characters ========

	public bool getUserCharacterFromCharIdx(long idx, out stInstanceUserCharacter character)
	{
		return m_dicCharacter.TryGetValue(idx, out character);
	}

	public short getCharacterIdFromCharIdx(long idx)
	{
		stInstanceUserCharacter c;
		return m_dicCharacter.TryGetValue(idx, out c) ? c.characterId : (short)0;
	}

	public byte getCharacterSkillLevelFromCharIdx(long idx)
	{
		stInstanceUserCharacter c;
		return m_dicCharacter.TryGetValue(idx, out c) ? c.skillLevel : (byte)0;
	}

	public bool isNewCharacter(long idx)
	{
		stInstanceUserCharacter c;
		return m_dicCharacter.TryGetValue(idx, out c) && c.isNew;
	}

	public void allSetNewCharacter(bool isNew)
	{
		// Loops over a copy of the keys, because writing m_dicCharacter[idx] while enumerating the
		// dictionary itself would break the enumeration.
		foreach (long idx in new List<long>(m_dicCharacter.Keys))
		{
			stInstanceUserCharacter c = m_dicCharacter[idx];
			c.isNew = isNew;
			m_dicCharacter[idx] = c;
		}
	}

	// Party ids run from 1; slot is 1..3. An empty or unknown slot gives the default record (idx 0).
	public stInstanceUserCharacter getUserCharacterFromParty(byte partyId, byte slot)
	{
		stInstanceUserCharacter c = default(stInstanceUserCharacter);
		stUserParty party = getParty(partyId);
		if (null == party) return c;
		// Slot 2 reads party.slot2; any slot outside 1 to 3 gives idx 0 and so the default record.
		long idx = 1 == slot ? party.slot1 : 2 == slot ? party.slot2 : 3 == slot ? party.slot3 : 0;
		if (0 != idx) m_dicCharacter.TryGetValue(idx, out c);
		return c;
	}

	public bool isParty(long idx)
	{
		// 0 is an empty slot, so it never counts as being in a party; otherwise all five parties
		// are scanned.
		if (0 == idx) return false;
		foreach (stUserParty party in m_Party)
		{
			if (null != party && (party.slot1 == idx || party.slot2 == idx || party.slot3 == idx))
				return true;
		}
		return false;
	}

	// A party can start a game when it exists, its first slot holds a character and every filled
	// slot holds a character the player owns.
	public bool validateStartAtParty(byte partyId)
	{
		stUserParty party = getParty(partyId);
		if (null == party || 0 == party.slot1) return false;
		// Slots 2 and 3 may be 0 (empty), but a filled slot pointing at a character no longer
		// owned fails the party.
		long[] slots = { party.slot1, party.slot2, party.slot3 };
		foreach (long idx in slots)
		{
			if (0 != idx && !m_dicCharacter.ContainsKey(idx)) return false;
		}
		return true;
	}

	public void setCurrentPlayer(byte partyId)
	{
		stUserParty party = getParty(partyId);
		// An unknown or empty party id leaves the current slots unchanged.
		if (null == party) return;
		CurrentCharacterSlot1 = party.slot1;
		CurrentCharacterSlot2 = party.slot2;
		CurrentCharacterSlot3 = party.slot3;
		CurrentPlayCharacter = CurrentCharacterSlot1;
	}

	stUserParty getParty(byte partyId)
	{
		// Id 0 and ids above the array length return null instead of indexing out of range.
		if (partyId < 1 || partyId > m_Party.Length) return null;
		return m_Party[partyId - 1];
	}

	// Character level for an amount of exp: the highest design character level whose start exp it
	// reaches.
	public short getCharacterLevel(int exp)
	{
		short result = 1;
		if (null == design) return result;
		// The loop has no upper bound; it ends at the first missing level row or at the first
		// start exp above exp. With starts 0, 50 and 120 and no level 4 row, exp 120 gives level
		// 3.
		for (short lv = 1; ; lv++)
		{
			int start;
			if (!getCharacterLevelExp(lv, out start) || exp < start) break;
			result = lv;
		}
		return result;
	}

	// Total exp at which the next character level starts (the current level's start at the last
	// level).
	public int getRequirementTotalExp(int exp)
	{
		short lv = getCharacterLevel(exp);
		int next;
		// With a level 3 start of 120, any exp at level 2 returns 120; at the last level there is
		// no next row, so the level's own start is returned.
		if (getCharacterLevelExp((short)(lv + 1), out next)) return next;
		int start;
		getCharacterLevelExp(lv, out start);
		return start;
	}

	// Progress 0..1 inside the current character level; 1 at the last level.
	public float getExpPercent(int exp)
	{
		short lv = getCharacterLevel(exp);
		int start, next;
		getCharacterLevelExp(lv, out start);
		// Start 50, next 120 and exp 85 give 35 / 70 = 0.5; the next <= start guard also prevents
		// a division by zero.
		if (!getCharacterLevelExp((short)(lv + 1), out next) || next <= start) return 1f;
		return Math.Max(0f, Math.Min(1f, (float)(exp - start) / (float)(next - start)));
	}

	// Grade 1..5 (N, R, SR, UR, EX) from a character's max level: every 20 levels of max level
	// is one grade, so max level 20 is N and 100 is EX.
	public byte getCharacterGrade(int maxLevel)
	{
		if (maxLevel <= 0) return 0;
		// Integer division rounds up to the next multiple of 20: 21 gives 2, 40 gives 2, and 150
		// is capped at 5. A max level of 0 or less gives 0, outside the 1 to 5 range.
		return (byte)Math.Min(5, (maxLevel + 19) / 20);
	}

	public designData.stDesignCharacterGrade getCharacterDesignGrade(int maxLevel)
	{
		designData.stDesignCharacterGrade row = default(designData.stDesignCharacterGrade);
		// Keyed by the grade byte, so a max level of 0 or less looks up grade 0, and a missing row
		// leaves the default.
		if (null != design) design.m_dicDesignCharacterGrade.TryGetValue(getCharacterGrade(maxLevel), out row);
		return row;
	}

	// The skill row of a character's skill at its skill level; the default row (m_tId 0) if the
	// character, its design entry or the row is missing.
	public designData.stDesignSkill getCharacterSkill(long idx)
	{
		designData.stDesignSkill row = default(designData.stDesignSkill);
		stInstanceUserCharacter c;
		designData.stDesignCharacter dc;
		Dictionary<byte, designData.stDesignSkill> levels;
		// Only the character's first default skill (m_tDefaultSkill1) is looked up, at the
		// character's own skill level.
		if (null != design && m_dicCharacter.TryGetValue(idx, out c)
			&& design.m_dicDesignCharacter.TryGetValue(c.characterId, out dc)
			&& design.m_dicDesignSkill.TryGetValue(dc.m_tDefaultSkill1, out levels))
		{
			levels.TryGetValue(c.skillLevel, out row);
		}
		return row;
	}

	public string getAttributeSpriteName(byte attribute)
	{
		return (attribute >= 1 && attribute <= 4) ? "attr_" + attribute : string.Empty;
	}

	// Grade sprite (as in the gacha result). A value above 5 is taken as a max level.
	public string getRankSpriteName(int grade)
	{
		// A max level of 40 becomes grade 2 and "c_r_grade"; 0, negative values and other grades
		// give an empty name.
		if (grade > 5) grade = getCharacterGrade(grade);
		switch (grade)
		{
			case 1: return "c_n_grade";
			case 2: return "c_r_grade";
			case 3: return "c_sr_grade";
			case 4: return "c_ur_grade";
			case 5: return "c_ex_grade";
		}
		return string.Empty;
	}

	// maxHp of the playing character: its base HP at its level, raised by each party slot's HP-up
	// skill that applies to it (its own slot, or a skill aimed at the whole expedition); at least 1.
	public void setMaxHp(stInstanceUserCharacter userCharacter, designData.stDesignCharacter designCharacter)
	{
		// Empty slots (idx 0) yield the default skill row, whose m_fValue of 0 fails the 0f <
		// m_fValue test, so they add nothing.
		int hp = BattleCalculation.getMaxHp(userCharacter.characterId, userCharacter.exp);
		long[] slots = { CurrentCharacterSlot1, CurrentCharacterSlot2, CurrentCharacterSlot3 };
		foreach (long slot in slots)
		{
			designData.stDesignSkill skill = getCharacterSkill(slot);
			if (skill.m_bySkillType == (byte)eAttributeStatType.attributeStat_Up_HP && 0f < skill.m_fValue
				&& (CurrentPlayCharacter == slot || skill.m_byTarget == (byte)eSkillTarget.expedition))
			{
				// Skills compound and truncate at each step: 1000 with two 10% skills gives 1100,
				// then 1210, and 1005 at 10% gives 1105.
				hp = (int)((hp * (100f + skill.m_fValue)) / 100);
			}
		}
		maxHp = Math.Max(1, hp);
	}

	// ======== world map ========

	public int getWorldMapIdx(short stageId)
	{
		designData.stDesignStage stage;
		// A known stage gives its sector, at least 1; an unknown id falls back to the sector of
		// the highest stage id that resolves, and to 1 when there is none.
		if (getStage(stageId, out stage)) return Math.Max(1, (int)stage.m_tSector);
		if (null == design) return 1;
		short last = 0;
		foreach (KeyValuePair<short, designData.stDesignMainStage> kv in design.m_dicDesignMainStage)
		{
			if (kv.Key > last && getStage(kv.Key, out stage)) last = kv.Key;
		}
		return (0 != last && getStage(last, out stage)) ? Math.Max(1, (int)stage.m_tSector) : 1;
	}

	public short getMinStageByWorldMapidx(short worldMapId)
	{
		short result = short.MaxValue;
		// With no stages in the sector this returns short.MaxValue, and getMaxStageByWorldMapidx
		// returns 0; callers must treat these as "none".
		foreach (short id in stagesOfSector(worldMapId)) if (id < result) result = id;
		return result;
	}

	public short getMaxStageByWorldMapidx(short worldMapId)
	{
		short result = 0;
		foreach (short id in stagesOfSector(worldMapId)) if (id > result) result = id;
		return result;
	}

	// Stars a sector can give: 5 for each stage of the sector that is not a gate.
	public short getSectorMaxStar(short sector)
	{
		int sum = 0;
		designData.stDesignStage stage;
		foreach (short id in stagesOfSector(sector))
		{
			// A sector of four stages, one of them type 2, can give 15 stars.
			if (getStage(id, out stage) && 2 != stage.m_byStageType) sum += 5;
		}
		return (short)sum;
	}

	public short getSectorStar(short sector)
	{
		int sum = 0;
		designData.stDesignStage stage;
		foreach (short id in stagesOfSector(sector))
		{
			short star;
			// Only cleared stages add stars, at their recorded count.
			if (getStage(id, out stage) && 2 != stage.m_byStageType && m_dicStageClear.TryGetValue(id, out star)) sum += star;
		}
		return (short)sum;
	}

	bool getStage(short stageId, out designData.stDesignStage stage)
	{
		stage = default(designData.stDesignStage);
		designData.stDesignMainStage main;
		// A main stage is represented by its sub-stage 1; a null entry or a missing sub-stage
		// gives false and the default row.
		return null != design && design.m_dicDesignMainStage.TryGetValue(stageId, out main) && null != main
			&& main.m_dicDesignStage.TryGetValue((short)1, out stage);
	}

	List<short> stagesOfSector(short sector)
	{
		// Scans every main stage on each call, so the min, max and star queries each walk the
		// whole table.
		List<short> ids = new List<short>();
		if (null == design) return ids;
		designData.stDesignStage stage;
		foreach (short id in design.m_dicDesignMainStage.Keys)
		{
			if (getStage(id, out stage) && stage.m_tSector == sector) ids.Add(id);
		}
		return ids;
	}

	// ======== battle ========

	public void SetIsStageClear(bool clear)
	{
		// calcBonusScore reads it; resetStage clears it.
		isStageClear = clear;
	}

	public void setCharacter1Bonus(float bonus)
	{
		character1Bonus = bonus;
	}

	// End-of-stage bonus: only a cleared stage earns it, as the party's passive score skill
	// (SKILL_TYPE_PASSIVE_SCORE, value in percent of the score).
	public int calcBonusScore()
	{
		// No bonus without a cleared stage, loaded design data or a positive score.
		if (!isStageClear || null == design || score <= 0) return 0;
		short condition = 0;
		int value = 0;
		// The active character and the three slots' ids and skill levels are handed to getSkill;
		// when it finds no matching skill, the bonus is 0.
		if (!design.getSkill((int)nsNetwork.SKILL_TYPE.SKILL_TYPE_PASSIVE_SCORE,
				getCharacterIdFromCharIdx(CurrentPlayCharacter),
				getCharacterIdFromCharIdx(CurrentCharacterSlot1), getCharacterSkillLevelFromCharIdx(CurrentCharacterSlot1),
				getCharacterIdFromCharIdx(CurrentCharacterSlot2), getCharacterSkillLevelFromCharIdx(CurrentCharacterSlot2),
				getCharacterIdFromCharIdx(CurrentCharacterSlot3), getCharacterSkillLevelFromCharIdx(CurrentCharacterSlot3),
				ref condition, ref value))
		{
			return 0;
		}
		// score is long, so the product is computed in long: score 12345 with value 10 gives 1234.
		return (int)(score * value / 100);
	}

	// Clears the state of the stage just played. True after a finished PvP match: its round
	// counters, results and forced win stay, as the result effect that follows reads them
	// (ManageSFXBattle); the next match start clears them.
	public void resetStage(bool b = false)
	{
		// HP and the retry values are left alone; releaseRetryValue clears the retry values
		// separately.
		score = 0;
		scoreBonus = 0;
		maxCombo = 0;
		sumDouble = 0;
		m_QueueScore.Clear();
		nRemainDamage = 0;
		isFeverHoldTime = false;
		isGameEnd = false;
		llDotDamageTime = 0;
		llDotHpTime = 0;
		isStageClear = false;
		character1Bonus = 1f;
	}

	/// <summary>
	/// Zeroes the whole retry snapshot as one group; initData calls it right after resetStage.
	/// </summary>
	public void releaseRetryValue()
	{
		isRetryCount = 0;
		retryScore = 0;
		retryPlayTime = 0f;
		retryMonsterId = 0;
		retryMonsterHp = 0;
		retryKillMonster = 0;
		retryTowerAp = 0;
	}

	// ======== tower / PvP lobbies ========

	// On the fade into the tower: the rank caches are refilled page by page from page 0, and the
	// connector's lobby load starts again from its first request.
	public void initTowerData()
	{
		m_dicRankTowerUser.Clear();
		m_dicRankOccupyTower.Clear();
		loadedPageHigherRank = 0;
		loadedPageOccupyRank = 0;
		// These connector statics are shared, so clearing them here restarts the tower load for
		// every caller.
		nsNetwork.Connector.isLoadTowerData = false;
		nsNetwork.Connector.nLoadTowerDataNumber = 0;
	}

	public void initMultiData()
	{
		m_dicPvpRank.Clear();
		m_dicPvpRankAccum.Clear();
		loadedPageEveryOnePvpRank = 0;
		loadedPageEveryOnePvpRankAccum = 0;
		nsNetwork.Connector.isLoadPvpData = false;
		nsNetwork.Connector.nLoadPvpDataNumber = 0;
	}

	// PvP grade for accumulated ladder points: the highest design grade whose threshold they reach
	// (the first grade below every threshold).
	public short getPvpGrade(int ladderPointAccum)
	{
		if (null == design) return 0;
		// With thresholds of 0, 100 and 300 for grades 1 to 3, 150 points give grade 2. Points
		// below every threshold keep m_firstDesignBattleId, and on equal thresholds the entry
		// enumerated later wins because of the >= test.
		short result = design.m_firstDesignBattleId;
		int best = int.MinValue;
		foreach (KeyValuePair<short, designData.stDesignBattle> kv in design.m_dicDesignBattle)
		{
			if (kv.Value.m_accumulatePoint <= ladderPointAccum && kv.Value.m_accumulatePoint >= best)
			{
				best = kv.Value.m_accumulatePoint;
				result = kv.Key;
			}
		}
		return result;
	}

	public string GetRankSpriteName()
	{
		// Uses the current grade's battle row and turns its _rank value into a name with ToString.
		return design.getBattle(pvpGrade)._rank.ToString();
	}

	// ======== UI helper ========

	// Every UIButton under root (inactive ones too) calls target's method(UIButton) with itself.
	public void setEventButton(GameObject root, string method, MonoBehaviour target)
	{
		// A null root does nothing.
		if (null == root) return;
		foreach (UIButton btn in root.GetComponentsInChildren<UIButton>(true))
		{
			EventDelegate del = new EventDelegate();
			// The method is bound by name on target, and parameters[0] is filled with the button,
			// so the method takes one UIButton.
			del.Set(target, method);
			del.parameters[0] = SolsaVan.WeldeLix.MakeParameter(btn, typeof(UIButton));
			// Screens call this again on objects they redraw: a button keeps one delegate per target method.
			if (!btn.onClick.Contains(del)) btn.onClick.Add(del);
		}
	}

	// ======== interrupted single play ========
	// A normal stage in progress is kept in the device preferences under SINGLE_DATA_KEY so that it
	// can be continued after the game was closed: the stage, the monster, HP, score, elapsed time
	// and every cell the player changed (',' crash, 'x' failed crash, '0' paint, ' ' untouched).

	const string SINGLE_DATA_KEY = "SINGLE_PLAY_DATA";

	/// <summary>
	/// Stored as one key=value pair per line, with the board rows joined by '|' in the board value.
	/// </summary>
	class SingleData
	{
		public int userId;
		public short stage;
		public short stageinTable;
		public short fixedPuzzleIndex;
		public int curHp;
		public int maxHp;
		public int selectMonster;
		public int killMonster;
		public long score;
		public int maxCombo;
		public int sumDouble;
		public float currentTime;
		public List<StringBuilder> board = new List<StringBuilder>();

		public void SetCell(int x, int y, char state)
		{
			// Negative coordinates are ignored. Missing rows and columns are padded with ' ':
			// SetCell(3, 1, ',') on an empty board gives rows "" and "   ,".
			if (x < 0 || y < 0) return;
			while (board.Count <= y) board.Add(new StringBuilder());
			StringBuilder row = board[y];
			while (row.Length <= x) row.Append(' ');
			row[x] = state;
		}

		public string Serialize()
		{
			StringBuilder sb = new StringBuilder();
			CultureInfo ci = CultureInfo.InvariantCulture;
			sb.Append("user=").Append(userId).Append('\n');
			sb.Append("stage=").Append(stage).Append('\n');
			sb.Append("table=").Append(stageinTable).Append('\n');
			sb.Append("puzzle=").Append(fixedPuzzleIndex).Append('\n');
			sb.Append("hp=").Append(curHp).Append('\n');
			sb.Append("maxhp=").Append(maxHp).Append('\n');
			sb.Append("monster=").Append(selectMonster).Append('\n');
			sb.Append("kill=").Append(killMonster).Append('\n');
			sb.Append("score=").Append(score).Append('\n');
			sb.Append("combo=").Append(maxCombo).Append('\n');
			sb.Append("double=").Append(sumDouble).Append('\n');
			// "R" with the invariant culture writes the float so that it parses back to the same
			// value whatever the device locale.
			sb.Append("time=").Append(currentTime.ToString("R", ci)).Append('\n');
			sb.Append("board=");
			for (int y = 0; y < board.Count; y++)
			{
				// '|' separates rows, so a cell state must not be '|' or a line break.
				if (y > 0) sb.Append('|');
				sb.Append(board[y].ToString());
			}
			return sb.ToString();
		}

		public static SingleData Parse(string text)
		{
			// Null or empty text, which is what DeleteSingleData stores, means there is no save.
			if (string.IsNullOrEmpty(text)) return null;
			Dictionary<string, string> v = new Dictionary<string, string>();
			foreach (string line in text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				// Values are split at the first '=' only; lines without one, or starting with it,
				// are skipped, and a repeated key keeps its last value.
				if (eq > 0) v[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
			CultureInfo ci = CultureInfo.InvariantCulture;
			try
			{
				SingleData d = new SingleData();
				d.userId = int.Parse(v["user"], ci);
				d.stage = short.Parse(v["stage"], ci);
				d.stageinTable = short.Parse(v["table"], ci);
				d.fixedPuzzleIndex = short.Parse(v["puzzle"], ci);
				d.curHp = int.Parse(v["hp"], ci);
				d.maxHp = int.Parse(v["maxhp"], ci);
				d.selectMonster = int.Parse(v["monster"], ci);
				d.killMonster = int.Parse(v["kill"], ci);
				d.score = long.Parse(v["score"], ci);
				d.maxCombo = int.Parse(v["combo"], ci);
				d.sumDouble = int.Parse(v["double"], ci);
				d.currentTime = float.Parse(v["time"], ci);
				string board;
				// An empty board value adds no rows; splitting it would otherwise give one empty
				// row.
				if (v.TryGetValue("board", out board) && board.Length > 0)
				{
					foreach (string row in board.Split('|')) d.board.Add(new StringBuilder(row));
				}
				return d;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}

	/// <summary>
	/// The live snapshot of the stage being played; it is reused and updated on each save.
	/// </summary>
	SingleData _single;
	/// <summary>
	/// The snapshot dropped by the last DeleteSingleData, kept in memory so SaveSingleDataUsePrev
	/// can bring it back for a retry.
	/// </summary>
	SingleData _singlePrev;

	/// <summary>
	/// Records one changed cell and then rewrites the whole snapshot, header and board, into the
	/// preferences.
	/// </summary>
	public void SaveSingleData(int x, int y, char state)
	{
		SingleData d = singleForSave();
		if (null == d) return;
		d.SetCell(x, y, state);
		writeSingle(d);
	}

	public void SaveSingleData()
	{
		SingleData d = singleForSave();
		if (null == d) return;
		writeSingle(d);
	}

	// Single retry: the snapshot taken before the defeat is written again, with the live values
	// (restored HP) on top, also when the defeat already dropped it.
	public void SaveSingleDataUsePrev()
	{
		// The old snapshot comes back only when no live one exists, a normal stage is still
		// playing and both the stage and the puzzle index match.
		if (null == _single && null != _singlePrev && isSinglePlaying()
			&& _singlePrev.stageinTable == currentStageinTable && _singlePrev.fixedPuzzleIndex == fixedPuzzleIndex)
		{
			_single = _singlePrev;
		}
		SaveSingleData();
	}

	public void DeleteSingleData()
	{
		// The live snapshot moves to _singlePrev before it is cleared, and the stored text is
		// replaced by an empty string, which Parse reads as no save.
		if (null != _single) _singlePrev = _single;
		_single = null;
		EncryptedPlayerPrefs.SetString(SINGLE_DATA_KEY, string.Empty);
		PlayerPrefs.Save();
	}

	// True when a session of this player is saved. Outside the game scene it also makes that stage
	// the current one (so "continue" starts it); inside a normal stage it puts back the monster,
	// kills and score before the game builds its display.
	public bool isExistsSingleData()
	{
		SingleData d = readSingle();
		if (null == d) return false;
		// The check has side effects: applySingleHeader runs as soon as a valid save is found.
		applySingleHeader(d);
		return true;
	}

	// Puts back the saved HP, elapsed time and board of the current normal stage.
	public void LoadSingleData()
	{
		SingleData d = readSingle();
		if (null == d) return;
		applySingleHeader(d);
		_single = d;
		// Outside the game scene only the header is applied; HP, time and board need the built
		// stage.
		if (typeScene != eSceneType.game) return;

		// Saved HP is capped at the current maxHp, so 900 with maxHp 800 gives 800; a saved value
		// of 0 or less keeps the current curHp.
		if (0 < d.curHp) curHp = Math.Min(d.curHp, maxHp);
		MakeGame game = currentMakeGame();
		if (null != game) game.currentTime = d.currentTime;

		MakePuzzle puzzle = MakePuzzle.instance;
		if (null == puzzle) return;
		MakePuzzle.stPuzzle[,] cells = puzzle.getPuzzleArray();
		if (null == cells) return;
		// Bounded by both the puzzle's reported size and the array's own dimensions, as the loops
		// include the bound itself.
		int maxX = Math.Min(puzzle.GetPuzzleSizeX(), cells.GetLength(0) - 1);
		int maxY = Math.Min(puzzle.GetPuzzleSizeY(), cells.GetLength(1) - 1);
		for (int y = 0; y < d.board.Count && y <= maxY; y++)
		{
			StringBuilder row = d.board[y];
			for (int x = 0; x < row.Length && x <= maxX; x++)
			{
				// The array is indexed x first, matching GetLength(0) for the X bound.
				InvokePuzzle cell = cells[x, y].invokePuzzle;
				if (null != cell) restoreCell(cell, row[x]);
			}
		}
	}

	void restoreCell(InvokePuzzle cell, char state)
	{
		switch (state)
		{
			case ',':
				// A cell already in a fixed crash is left alone, so restoring it again does not
				// repeat fixCrash.
				if (ePuzzleState.Crash != cell.state || !cell.isFixCrash) cell.fixCrash();
				break;
			case 'x':
				if (ePuzzleState.FailCrash != cell.state)
				{
					cell.isFailCrash = true;	// already paid for: failCrash only redraws it
					cell.failCrash();
				}
				break;
			case '0':
				if (ePuzzleState.Paint != cell.state)
				{
					// Cells are grouped in 5 by 5 blocks: at indexX 7 and indexY 2 only X is in an
					// odd block, so the cell gets "shield_block_2"; at 7 and 6 both are odd, so it
					// gets "shield_block".
					bool odd = (cell.indexX / 5 % 2 == 1) && (cell.indexY / 5 % 2 == 1);
					bool mixed = (cell.indexX / 5 % 2 == 1) || (cell.indexY / 5 % 2 == 1);
					UISprite sprite = cell.GetComponent<UISprite>();
					if (null != sprite)
					{
						sprite.spriteName = (mixed && !odd) ? "shield_block_2" : "shield_block";
						sprite.color = Color.white;
					}
					cell.state = ePuzzleState.Paint;
					cell.sfxPaintIng();
				}
				break;
		}
		// Runs for every state char; ' ' and unknown chars change nothing else but still set
		// dragState to the current state.
		cell.dragState = cell.state;
	}

	void applySingleHeader(SingleData d)
	{
		// Outside the game the saved ids become the current stage; inside, values are applied only
		// to the matching normal stage.
		if (typeScene != eSceneType.game)
		{
			currentStage = d.stage;
			currentStageinTable = d.stageinTable;
			fixedPuzzleIndex = d.fixedPuzzleIndex;
			return;
		}
		if (eStageType.normal != typeStage || d.stageinTable != currentStageinTable) return;
		score = d.score;
		maxCombo = d.maxCombo;
		sumDouble = d.sumDouble;
		MakeGame game = currentMakeGame();
		if (null != game)
		{
			game.selectMonster = d.selectMonster;
			game.killMonster = d.killMonster;
		}
	}

	SingleData readSingle()
	{
		SingleData d = null;
		if (EncryptedPlayerPrefs.HasKey(SINGLE_DATA_KEY))
			d = SingleData.Parse(EncryptedPlayerPrefs.GetString(SINGLE_DATA_KEY));
		if (null == d) return null;
		// A save that belongs to another user is ignored but left in place; with no myInfo or a
		// user id of 0 the check is skipped.
		if (null != myInfo && 0 != myInfo._m_User.m_nUserId && d.userId != myInfo._m_User.m_nUserId) return null;
		designData.stDesignStage stage;
		// Once design data is loaded, a save whose stage no longer exists is ignored.
		if (null != design && !getStage(d.stageinTable, out stage)) return null;
		return d;
	}

	// Saves run only while a normal stage is being played (after the game scene is built) and the
	// player is alive; a defeat keeps the last snapshot for the retry.
	bool isSinglePlaying()
	{
		MakeGame game = currentMakeGame();
		// MakeGame.instance must be the scene's own game and isMake must be set, so nothing is
		// saved while the stage is still being built.
		return eSceneType.game == typeScene && eStageType.normal == typeStage
			&& null != game && MakeGame.instance == game && game.isMake;
	}

	SingleData singleForSave()
	{
		if (!isSinglePlaying() || curHp <= 0) return null;
		// A different stage or puzzle replaces the snapshot, and its old board is discarded with
		// it.
		if (null == _single || _single.stageinTable != currentStageinTable || _single.fixedPuzzleIndex != fixedPuzzleIndex)
		{
			_single = new SingleData();
		}
		SingleData d = _single;
		d.userId = null != myInfo ? myInfo._m_User.m_nUserId : 0;
		d.stage = currentStage;
		d.stageinTable = currentStageinTable;
		d.fixedPuzzleIndex = fixedPuzzleIndex;
		d.curHp = curHp;
		d.maxHp = maxHp;
		d.score = score;
		d.maxCombo = maxCombo;
		d.sumDouble = sumDouble;
		MakeGame game = currentMakeGame();
		// isSinglePlaying has already checked that the game exists, so it is read here without a
		// null test.
		d.selectMonster = game.selectMonster;
		d.killMonster = game.killMonster;
		d.currentTime = game.currentTime;
		return d;
	}

	void writeSingle(SingleData d)
	{
		EncryptedPlayerPrefs.SetString(SINGLE_DATA_KEY, d.Serialize());
		// Each save writes the full text and then asks PlayerPrefs to write it out.
		PlayerPrefs.Save();
	}

	static MakeGame currentMakeGame()
	{
		// Null when no scene manager exists; callers check the result.
		return null != ManageScene.m_Instance ? ManageScene.m_Instance.m_MakeGame : null;
	}

	// ======== design rows not covered by a design accessor ========

	bool getCharacterLevelExp(short lv, out int start)
	{
		start = 0;
		designData.stDesignCharacterLevel row;
		// Levels below 1, missing design data and missing rows all return false with start 0;
		// getCharacterLevel relies on this to end its open loop.
		if (lv < 1 || null == design || !design.m_dicDesignCharacterLevel.TryGetValue(lv, out row)) return false;
		start = row.m_nAccumExp;
		return true;
	}
}
