/*
 * Numeric result codes for success, service states and errors, with the errors grouped by feature.
 * Most error blocks open at a base member and count up by one. They end at a *_LAST member that
 * marks the block's upper bound, so the values between the last named code and *_LAST have no
 * member. A 10001–10228 family is declared first and a 500–1057 family after it, so declaration
 * order differs from numeric order.
 */
using UnityEngine;
namespace nsNetwork
{
    /// <summary>
    /// Declared without a base type, so the values are int; every explicit number here fits, and
    /// the largest is 10229.
    /// </summary>
    public enum ANSWER
    {
        ANS_NONE = -1, // before an answer is read; no server code
        /// <summary>
        /// Zero is the only success value outside the PvP block; ANS_OK_PVP_FRIEND and
        /// ANS_OK_PVP_RECONNECT are 808 and 811.
        /// </summary>
        ANS_OK = 0,

        /// <summary>
        /// Explicit 5, so ANS_BLOCK, ANS_KICK and ANS_FORCE_DISCONNECT take 6, 7 and 8, and codes
        /// 1–4 have no member.
        /// </summary>
        ANS_INSPECTION = 5, // 점검중
        ANS_BLOCK,
        ANS_KICK,
        ANS_FORCE_DISCONNECT,

        /// <summary>
        /// Base of the upper family: the members below count from 10002 (ANS_ERR_NETWORK_DELAY)
        /// through 10023 (ANS_ERR_MY_REQUEST_DATA_TRANSFER), with no explicit value between.
        /// </summary>
        ANS_ERR = 10001,
        ANS_ERR_NETWORK_DELAY,
        ANS_ERR_ABNORMAL_RESULT,
        ANS_ERR_ABNORMAL_RESULT_SERVER,
        ANS_ERR_OVERLAPPED_LOGIN,
        ANS_ERR_MEMBER_LEAVE,

        /// <summary>
        /// Counted, not set, so it is 10007 here; inserting a member above shifts it and every code
        /// down to 10023.
        /// </summary>
        ANS_ERR_MYINFO,
        ANS_ERR_NORMAL_STORAGE_GET,
        ANS_ERR_GIFT_STORAGE_GET,
        ANS_ERR_MY_CHARACTER_INFO,

        ANS_ERR_RECV_GIFT,

        /// <summary>
        /// Counted as 10012, so it falls inside the range that ends at ANS_ERR_MYINFO_LAST even
        /// though ERR is not in its name.
        /// </summary>
        ANS_REDIRECTION_GACHA,
        ANS_ERR_MY_USERNAME,
        ANS_ERR_MY_USERNAME_PROHIBITION,
        ANS_ERR_MY_USERNAME_IMPOSSIBLE,
        ANS_ERR_MY_USERNAME_ALREADY,
        
        ANS_ERR_USER_BLOCK,

        ANS_ERR_SELL_SCROLL,

        ANS_ERR_MY_PARTY_INFO,
        ANS_ERR_MY_REGISTER_DATA_TRANSFER,
        ANS_ERR_MY_REQUEST_DATA_TRANSFER_NOT_IN_DATA,
        ANS_ERR_MY_REQUEST_DATA_TRANSFER_INVALID_PASSWORD,
        ANS_ERR_MY_REQUEST_DATA_TRANSFER,

        /// <summary>
        /// Explicit, so the count jumps from 10023 to 10026 and leaves 10024–10025 with no member;
        /// reordering the members above cannot move it.
        /// </summary>
        ANS_ERR_FULL_GIFT_STORAGE_DATA_COUNT = 10026, // not in the code: a free code of this range
        ANS_ERR_MYINFO_LAST = 10027,

        /// <summary>
        /// ANS_ERR_SINGLE_NOT_START follows as 10029, and 10030–10047 carry no member before
        /// ANS_ERR_SINGLE_LAST.
        /// </summary>
        ANS_ERR_SINGLE = 10028,
        ANS_ERR_SINGLE_NOT_START,

        ANS_ERR_SINGLE_LAST = 10048,

        ANS_ERR_FRIEND = 10049,
        ANS_ERR_FRIENDSTAGE_GET,
        ANS_ERR_FRIEND_NOT_FIND,
        ANS_ERR_FRIEND_FULL_SELF,
        ANS_ERR_FRIEND_FULL,
        ANS_ERR_FRIEND_REQUEST_FULL,

        ANS_ERR_FRIEND_LAST = 10069,

        ANS_ERR_ACTIVITY = 10070,
        ANS_ERR_USERACTIVITY_GET,
        ANS_ERR_SINGLE_AP_MAX,
        ANS_ERR_RECV_SINGLE_AP,
        ANS_ERR_REPLY_SEND_SINGLE_AP,
        ANS_ERR_SEND_SINGLE_AP,
        ANS_ERR_REQUEST_SINGLE_AP_TO_FRIEND,

        ANS_ERR_ACTIVITY_LAST = 10090,

        ANS_ERR_STAGE_OPEN = 10091, // #define NS_PROTOCOL_ERRCODE_STAGE_OPEN											10091
        ANS_ERR_STAGE_OPEN_LAST = 10111, // #define NS_PROTOCOL_ERRCODE_STAGE_OPEN_LAST										10111

        ANS_ERR_CHARACTER = 10112, // #define NS_PROTOCOL_ERRCODE_CHARACTER											10112
        ANS_ERR_CHARACTER_CHANGE_PARTY, // #define NS_PROTOCOL_ERRCODE_CHARACTER_CHANGE_PARTY								10113
        ANS_ERR_CHARACTER_CHANGE_SKILL, // #define NS_PROTOCOL_ERRCODE_CHARACTER_CHANGE_SKILL								10114
        ANS_ERR_CHARACTER_CHANGE_SKILL_REQUIRE_GOLD, // #define NS_PROTOCOL_ERRCODE_CHARACTER_CHANGE_SKILL_REQUIRE_GOLD					10115
        ANS_ERR_CHARACTER_INITIALIZE_SKILL, // #define NS_PROTOCOL_ERRCODE_CHARACTER_INITIALIZE_SKILL							10116
        ANS_ERR_CHARACTER_INITIALIZE_SKILL_REQUIRE_GOLD, // #define NS_PROTOCOL_ERRCODE_CHARACTER_INITIALIZE_SKILL_REQUIRE_GOLD				10117
        ANS_ERR_CHARACTER_SELL, // #define NS_PROTOCOL_ERRCODE_CHARACTER_SELL										10118
        ANS_ERR_CHARACTER_BUY_REQUIRE_CASH_OR_GOLD, // #define NS_PROTOCOL_ERRCODE_CHARACTER_BUY_REQUIRE_CASH_OR_GOLD					10119
        ANS_ERR_CHARACTER_ENCHANT, // #define NS_PROTOCOL_ERRCODE_CHARACTER_ENCHANT									10120
        ANS_ERR_CHARACTER_PARTY_EXTEND, // #define NS_PROTOCOL_ERRCODE_CHARACTER_PARTY_EXTEND								10121
        ANS_ERR_CHARACTER_ACTIVE_PARTY, // #define NS_PROTOCOL_ERRCODE_CHARACTER_ACTIVE_PARTY								10122
        ANS_ERR_CHARACTER_INVENTORY_EXTEND, // #define NS_PROTOCOL_ERRCODE_CHARACTER_INVENTORY_EXTEND							10123
        ANS_ERR_CHARACTER_INVENTORY_EXTEND_ALREADY_FULL, // #define NS_PROTOCOL_ERRCODE_CHARACTER_INVENTORY_EXTEND_ALREADY_FULL				10124

        /// <summary>
        /// Explicit 10125, one above ANS_ERR_CHARACTER_INVENTORY_EXTEND_ALREADY_FULL (10124), so it
        /// stays inside the character range that ends at 10132.
        /// </summary>
        ANS_ERR_INSUFFICIENT_CASH = 10125, // not in the code: a free code of this range
        ANS_ERR_CHARACTER_LAST = 10132, //#define NS_PROTOCOL_ERRCODE_CHARACTER_LAST										10132

        ANS_ERR_ITEM = 10133,
        ANS_ERR_ITEM_USE,
        ANS_ERR_ITEM_IN_GAME_BUY,
        ANS_ERR_ITEM_IN_GAME_BUY_REQUIRE_CASH_OR_GOLD,
        ANS_ERR_ITEM_MEDAL_SHOP_BUY,
        ANS_ERR_ITEM_MEDAL_SHOP_BUY_REQUIRE_CASH,

        ANS_ERR_ITEM_LAST = 10153, //#define NS_PROTOCOL_ERRCODE_ITEM_LAST											10153

        ANS_ERR_IOS_BILLING = 10154, // #define NS_PROTOCOL_ERRCODE_IOS_BILLING										10154 // iOS 빌링 처리 오류
        ANS_ERR_IOS_BILLING_RECEIPT_VALIDATION, // #define NS_PROTOCOL_ERRCODE_IOS_BILLING_RECEIPT_VALIDATION						10155 // 영수증 검증 실패
        ANS_ERR_IOS_BILLING_RECEIPT_VALIDATION_ALREADY_USED, // #define NS_PROTOCOL_ERRCODE_IOS_BILLING_RECEIPT_VALIDATION_ALREADY_USED		10156 // 이미 사용된 영수증.
        ANS_ERR_IOS_BILLING_LAST = 10164, // #define NS_PROTOCOL_ERRCODE_IOS_BILLING_LAST									10164

        ANS_ERR_ANDROID_BILLING = 10165, // #define NS_PROTOCOL_ERRCODE_ANDROID_BILLING									10165 // android 빌링 처리 오류
        ANS_ERR_ANDROID_BILLING_RECEIPT_VALIDATION, // #define NS_PROTOCOL_ERRCODE_ANDROID_BILLING_RECEIPT_VALIDATION					10166 // 영수증 검증 실패
        ANS_ERR_ANDROID_BILLING_RECEIPT_VALIDATION_ALREADY_USED, // #define NS_PROTOCOL_ERRCODE_ANDROID_BILLING_RECEIPT_VALIDATION_ALREADY_USED	10167 // 이미 사용된 영수증.
        ANS_ERR_ANDROID_BILLING_LAST = 10175, // #define NS_PROTOCOL_ERRCODE_ANDROID_BILLING_LAST								10175

        ANS_ERR_GACHA = 10176,
        ANS_ERR_GACHA_CHARACTER,
        ANS_ERR_GACHA_CHARACTER_REQUIRE_GOLD,
        ANS_ERR_GACHA_CHARACTER_REQUIRE_CASH,
        ANS_ERR_GACHA_CHARACTER_PERIOD,
        ANS_ERR_GACHA_CHARACTER_INVENTORY,
        ANS_ERR_GACHA_INVALID_LIST,
        ANS_ERR_GACHA_LAST = 10196, // #define NS_PROTOCOL_ERRCODE_GACHA_LAST                                         10196

        /// <summary>
        /// Every member in this block carries an explicit value, so none of them depends on
        /// counting; 10201–10216 stay unnamed.
        /// </summary>
        ANS_ERR_TOWER = 10197,
		ANS_ERR_TOWER_START = 10198,
		ANS_ERR_TOWER_END = 10199,
        ANS_ERR_TOWER_NOT_START = 10200,

        ANS_ERR_TOWER_LAST = 10217,

        ANS_ERR_SKILL = 10218, 
        ANS_ERR_ACTIVE_SKILL_VALIDATION = 10219,

        /// <summary>
        /// 10228 is the highest code of the upper family, and ANS_SIZE sits exactly one above it.
        /// </summary>
        ANS_ERR_SKILL_LAST = 10228,

        /// <summary>
        /// Explicit values restart at 500 here, below ANS_ERR (10001) but above
        /// ANS_FORCE_DISCONNECT (8), so a check such as code &gt;= ANS_ERR does not catch these
        /// errors.
        /// </summary>
        ANS_ERR_RANK = 500,
        ANS_ERR_RANK_MY_TOWER_INFO_GET = 501,
        ANS_ERR_RANK_TOWER_OWNER_INFO_GET = 502,

        ANS_ERR_RANK_MY_PVP_INFO_GET = 503,
        ANS_ERR_RANK_EVERY_ONE_PVP_INFO_GET = 504,

        ANS_ERR_RANK_LAST = 700,

        ANS_ERR_AUTH = 701,

        ANS_ERR_AUTH_LAST = 801,

        /// <summary>
        /// Counted members run 803–811 and mix outcomes: ANS_OK_PVP_FRIEND (808) and
        /// ANS_OK_PVP_RECONNECT (811) are named as successes inside this error block, so a value
        /// between 802 and 1002 is not always a failure.
        /// </summary>
        ANS_ERR_PVP = 802,
        ANS_ERR_PVP_NOT_FIND,
        ANS_ERR_PVP_NOT_ABLE,
        ANS_ERR_PVP_REJECT,
        ANS_ERR_PVP_REJECT_SELF,
        ANS_ERR_PVP_REJECT_TIMEOUT,
        ANS_OK_PVP_FRIEND,
        ANS_ERR_PVP_QUIESCE,
        ANS_ERR_PVP_NOT_FIND_SELF,	//자신의 접속 정보가 없음.
        ANS_OK_PVP_RECONNECT,		// 재접속이 성공되었을 때

        ANS_ERR_PVP_LAST = 1002,

        ANS_ERR_COLLECTION = 1003,

        ANS_ERR_COLLECTION_LAST = 1023,

        /// <summary>
        /// ANS_ERR_REWARD_ALREADY_COUPON is 1025; the lobby block below likewise gives
        /// ANS_ERR_LOBBY_NOTYET 1036.
        /// </summary>
        ANS_ERR_REWARD = 1024,
        ANS_ERR_REWARD_ALREADY_COUPON,
        ANS_ERR_REWARD_LAST = 1034,

        ANS_ERR_LOBBY = 1035,
        ANS_ERR_LOBBY_NOTYET,
        ANS_ERR_LOBBY_LAST = 1045,

        ANS_ERR_QUIESCE = 1046,
        ANS_ERR_QUIESCE_LAST = 1056,

        /// <summary>
        /// 1057 is one above ANS_ERR_QUIESCE_LAST and closes the lower family; like ANS_SIZE after
        /// it, it is set explicitly.
        /// </summary>
        ANS_ERR_END = 1057,
        ANS_SIZE = 10229, // no-reason marker (ManageScript.disconnectReason's start value): above every code
    }
}
