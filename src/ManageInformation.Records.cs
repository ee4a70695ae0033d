/*
 * Plain data records with public fields and no behaviour: owned characters and parties, friend
 * list entries, the two storage kinds, tower, occupation and PvP ranking rows, gacha offers, and a
 * profile picture holder. Only cProfile needs UnityEngine, for its Texture2D.
 */
using UnityEngine;

// Records reached through ManageInformation. Network handlers change stored entries in place, so
// every record except the owned character (a value copied in and out of m_dicCharacter) is a class.

public struct stInstanceUserCharacter
{
	public long idx;
	public short characterId;
	public int exp;
	public byte skillLevel;
	public short maxLevel;
	public bool isSeal;
	public bool isNew;
}

public class stUserParty
{
	public byte m_partyId;
	/// <summary>
	/// The three slots are longs, the same type as stInstanceUserCharacter.idx.
	/// </summary>
	public long slot1;
	public long slot2;
	public long slot3;
}

public class FriendInfo
{
	public enum CATEGORY_FRIEND_LIST
	{
		CATEGORY_FRIEND_LIST_JUST = 1,
		CATEGORY_FRIEND_LIST_RECOMMEND = 2,
		CATEGORY_FRIEND_LIST_REQUEST_TOME = 6,
		CATEGORY_FRIEND_LIST_SEARCH = 7,
		/// <summary>
		/// With no value of its own, this member follows the last explicit one, so it equals 8. It
		/// is not a count of the categories, which are four.
		/// </summary>
		CATEGORY_FRIEND_MAX,
	}

	public int _id;
	public string _userName;
	public short _level;
	public byte _state;
	public short _characterID;
	public long _logoutTime;
	public byte _pvpGrade;
}

public static class MyStorage
{
	/// <summary>
	/// stGiftStorage and stNormalStorage have the same fields but are separate types. Moving a
	/// record from one to the other needs a field-by-field copy.
	/// </summary>
	public class stGiftStorage
	{
		public long idx;
		public int userId;
		public short type;
		public short itemId;
		public int itemCount;
		public long eventTime;
	}

	public class stNormalStorage
	{
		public long idx;
		public int userId;
		public short type;
		public short itemId;
		public int itemCount;
		public long eventTime;
	}
}

public class stInstanceRankTower
{
	public int floor;
	public int userId;
	public int score;
	public string userName;
	public string profileURL;
	public long playedTime;
	public long eventTime;
	public long totalPlayedTime;
	/// <summary>
	/// Three parallel groups describe each slot: character id, max level, skill level (all short)
	/// and exp (int).
	/// </summary>
	public short m_tCharacterSlot1;
	public short m_tCharacterSlot2;
	public short m_tCharacterSlot3;
	public short m_tCharacterSlot1MaxLevel;
	public short m_tCharacterSlot2MaxLevel;
	public short m_tCharacterSlot3MaxLevel;
	public short m_tCharacterSlot1SkillLevel;
	public short m_tCharacterSlot2SkillLevel;
	public short m_tCharacterSlot3SkillLevel;
	public int m_nCharacterSlot1Exp;
	public int m_nCharacterSlot2Exp;
	public int m_nCharacterSlot3Exp;
}

public class stInstanceRankTowerUser
{
	public int userId;
	public string userName;
	public int floorMax;
	public int floorMaxScore;
	public long floorMaxplayedTime;
	public long totalPlayedTime;
	public short char1;
	public int char1Exp;
	public string profileURL;
}

public class stOccupyRank
{
	public int userId;
	public string userName;
	public int nFloorCount;
	public short char1;
	public int char1Exp;
	public string profileURL;
}

public class stInstanceRankPvp
{
	public int userId;
	public string userName;
	public short char1;
	public int char1Exp;
	public int ladderPoint;
	public int winCount;
	public int loseCount;
	public string profileURL;
}

public class stGachaCharacter
{
	public int m_idx;
	public byte m_bySaleType;
	public int m_nPrice;
	public int m_nOrderNumber;
	public short m_tGachaCount;
	public long m_tmStartTime;
	public long m_tmEndTime;
	public int m_nGachaGroup;
	public int m_nLastGachaGroup;
	public string m_strImageUrl;
}

// A downloaded profile picture: ManageScript.DownloadTexture2D fills profileImage, ImageGet shows it
// once and sets isImageSet.
public class cProfile
{
	public Texture2D profileImage;
	/// <summary>
	/// Starts false by default, so a new entry counts as not yet shown.
	/// </summary>
	public bool isImageSet;
	public string url;
}
