/*
 * Request codes in four prefixed families whose ranges touch: C2G 0–500, C2R 501–801, C2A 802–1002
 * and C2P 1003–1303. Each *_END value sits one below the next family's *_TEST. Every family opens
 * with connection members (TEST, PING, CONNECT, LOGIN, CLOSE) counted from its TEST value. Feature
 * blocks follow, most starting at an explicit base, counting up by one and closed by a *_LAST or
 * *_END member. The values between a block's last named code and that marker have no member.
 */
using UnityEngine;
 
namespace nsNetwork
{
    /// <summary>
    /// Has no access modifier, so the enum is internal to its assembly, unlike the public ANSWER;
    /// its values are int.
    /// </summary>
    enum C2G_PROTOCOL
    {
        C2G_TEST,
        C2G_PING,
        C2G_CONNECT,
        C2G_LOGIN,
        C2G_CLOSE,
        C2G_INTEGRATION_KAKAO, // 계정통합 카카오
        C2G_LOGIN_MEMBER_LEAVE_CANCEL,			// 유저회원탈퇴취소
        C2G_LOGIN_MEMBER_LEAVE,					// 유저회원탈퇴
        C2G_PING_PAUSE,
        C2G_PING_RESUME,
        C2G_CLIENTLOG,
 
        /// <summary>
        /// Jumps to 100, leaving 11–99 unnamed after C2G_CLIENTLOG (10); C2G_MYINFO is 101 and
        /// C2G_MY_GET_WEB_REWARD is 118.
        /// </summary>
        C2G_START = 100,
        C2G_MYINFO,
        C2G_MYINFO_GET,
        C2G_MY_NORMAL_STORAGE_GET,
        C2G_MY_GIFT_STORAGE_GET,
        C2G_MY_CHARACTER_INFO,
        C2G_MY_TUTORIAL,
        C2G_MY_CHEATKEY,
        C2G_MY_USERNAME,
        C2G_MY_BANNER,
        C2G_MY_OPTION_GET,
        C2G_MY_OPTION_CHANGE,
        C2G_MY_INVITATION_KAKAO,
        C2G_MY_PARTY_INFO, // 캐릭터 파티 정보
        C2G_MY_REGISTER_DATA_TRANSFER, // 데이터 이전 등록
        C2G_MY_REQUEST_DATA_TRANSFER, // 데이터 이전 요청
        C2G_MY_BIRTHDATE, // 생년월일 저장
        C2G_MY_GET_DAILY_REWARD_LIST, // 일일 지급 보상 목록 받기
        C2G_MY_GET_WEB_REWARD, // 데이터워렉에 의해서 추가되는 보상 받기
        C2G_MYINFO_LAST = 121,
        C2G_SINGLE = 122,
        C2G_SINGLE_START,
        C2G_SINGLE_END,
        C2G_SINGLE_RETRY,
        C2G_SINGLE_LAST = 142,
        /// <summary>
        /// Counted members run from 144 (C2G_PVP_MATCH) to 157 (C2G_PVP_MATCH_NICKNAME_REJECT); the
        /// same sequence reappears in the C2P family as 1105–1118.
        /// </summary>
        C2G_PVP = 143,
        C2G_PVP_MATCH,
        C2G_PVP_READY,
        C2G_PVP_SET,
        C2G_PVP_GO,
        C2G_PVP_GAME,
        C2G_PVP_END,
        C2G_PVP_END_AI,
        C2G_PVP_LEAVE,
        C2G_PVP_MATCH_FRIEND,
        C2G_PVP_MATCH_FRIEND_ACCEPT,
        C2G_PVP_MATCH_FRIEND_REJECT,
        C2G_PVP_MATCH_NICKNAME,
        C2G_PVP_MATCH_NICKNAME_ACCEPT,
        C2G_PVP_MATCH_NICKNAME_REJECT,
        C2G_PVP_LAST = 163,
        C2G_FRIEND = 164,
        C2G_FRIENDSTAGE_GET,
        C2G_FRIEND_REQUEST,
        C2G_FRIEND_ACCEPT,
        C2G_FRIEND_BLOCK,
        C2G_FRIEND_UNBLOCK,
        C2G_FRIEND_INFO,
        C2G_FRIEND_LIST,
        C2G_FRIEND_LAST = 184,
        C2G_ACTIVITY = 185,
        C2G_USERACTIVITY_GET,
        C2G_SEND_SINGLE_AP_TO_FRIEND,
        C2G_REQUEST_SINGLE_AP_TO_FRIEND,
        C2G_INVITATION_GAME_TO_FRIEND,
        C2G_REPLY_SEND_SINGLE_AP_TO_FRIEND,
        C2G_RECV_SINGLE_AP,
        C2G_RECV_GIFT,
        C2G_SELL_SCROLL,
        C2G_ACTIVITY_LAST = 205,
        C2G_CHARACTER = 206,
        C2G_CHARACTER_CHANGE_PARTY,
        C2G_CHARACTER_CHANGE_SKILL,
        C2G_CHARACTER_INITIALIZE_SKILL,
        C2G_CHARACTER_SELL,
        C2G_CHARACTER_ENCHANT,
        C2G_CHARACTER_PARTY_EXTEND,
        C2G_CHARACTER_ACTIVE_PARTY,
        C2G_CHARACTER_INVENTORY_EXTEND,
        C2G_CHARACTER_LAST = 226,
        C2G_STAGE_OPEN = 227,
        C2G_STAGE_OPEN_HIDDEN,
        C2G_STAGE_OPEN_HIDDEN_GET,
        C2G_STAGE_OPEN_GATE,
        C2G_STAGE_OPEN_GET,
        C2G_STAGE_OPEN_GATE_CASH,
        C2G_STAGE_OPEN_LAST = 247,
        C2G_REWARD = 248,
        C2G_REWARD_COUPON,
        C2G_REWARD_SYSTEM,
        C2G_REWARD_INVITATION_KAKAO,
        C2G_REWARD_LAST = 268,
        C2G_ITEM = 269,
        C2G_ITEM_USE,
        C2G_ITEM_IN_GAME_BUY,
        C2G_ITEM_MEDAL_SHOP_BUY,
        C2G_ITEM_LAST = 289,
        C2G_IOS_BILLING = 290,
        C2G_IOS_BILLING_RECEIPT_VALIDATION,
        C2G_IOS_BILLING_LAST = 300,
        C2G_ANDROID_BILLING = 301,
        C2G_ANDROID_BILLING_RECEIPT_VALIDATION,
        C2G_ANDROID_BILLING_GET_VERIFY_KEY, // RSA Public Key 를 가져옴.
        C2G_ANDROID_BILLING_LAST = 311,
        /// <summary>
        /// C2G_GACHA_CHARACTER counts to 313 and C2G_NGACHA_CHARACTER to 314, matching the numbers
        /// beside them; C2G_GET_GACHA_LIST is 315.
        /// </summary>
        C2G_GACHA = 312,
        C2G_GACHA_CHARACTER, // #define NS_PROTOCOL_CODE_GACHA_CHARACTER					313
        C2G_NGACHA_CHARACTER, // #define NS_PROTOCOL_CODE_NGACHA_CHARACTER					314
        C2G_GET_GACHA_LIST,
        C2G_GACHA_LAST = 332, // #define NS_PROTOCOL_CODE_GACHA_LAST						332
        /// <summary>
        /// Every member from here to C2G_END has an explicit value, so inserting a member inside
        /// these blocks does not shift the ones after it.
        /// </summary>
        C2G_TOWER = 333,
		C2G_TOWER_START = 334,
        C2G_TOWER_END = 335,
        C2G_TOWER_LAST = 353,
        C2G_SKILL = 354,
        C2G_ACTIVE_SKILL_VALIDATION = 355,
        C2G_SKILL_LAST = 364,
        C2G_RANK = 365,
        C2G_RANK_MY_TOWER_INFO_GET = 366,
        C2G_RANK_TOWER_USER_GET = 367,
        C2G_RANK_OCCUPY_TOWER_GET = 368,
        C2G_RANK_TOWER_OWNER_INFO_GET = 369,
        C2G_RANK_MY_PVP_INFO_GET = 370,
        C2G_RANK_EVERY_ONE_PVP_INFO_GET = 371,
        C2G_RANK_EVERY_ONE_PVP_ACCUM_INFO_GET = 372,

        C2G_RANK_LAST = 385,
        C2G_COLLECTION = 386,
        C2G_COLLECTION_GET = 387,
        C2G_COLLECTION_REWARD = 388,
        C2G_COLLECTION_LAST = 396,
        C2G_LOBBY = 397,
        C2G_LOBBY_PVP_ENTER = 398,
        C2G_LOBBY_TOWER_ENTER = 399,
        C2G_LOBBY_LAST = 407,
        /// <summary>
        /// Stands alone at 408 between the lobby and quiesce blocks, with no base or *_LAST of its
        /// own.
        /// </summary>
        C2G_NOTIFY_RENEWAL = 408,	// 알림서버에 갱신 요청
        C2G_QUIESCE = 409,
        C2G_QUIESCE_ADD = 410,
        C2G_QUIESCE_DELETE = 411,
        C2G_QUIESCE_LIST = 412,
        C2G_QUIESCE_LAST = 419,
        /// <summary>
        /// C2G_EVENT_BOOST_LAST is 425, which leaves 426–499 unnamed up to C2G_END.
        /// </summary>
        C2G_EVENT_BOOST = 420,		// 부스터 작용
        C2G_EVENT_BOOST_GET = 421,		// 부스터 정보 갱신
        C2G_EVENT_BOOST_LAST = 425,

        C2G_END = 500,

        /// <summary>
        /// The C2R connection members count 501–505; C2R_START then jumps to 601, so C2R_RANK is
        /// 602.
        /// </summary>
        C2R_TEST = 501,
        C2R_PING,
        C2R_CONNECT,
        C2R_LOGIN,
        C2R_CLOSE,
 
        C2R_START = 601,
        /// <summary>
        /// The C2R rank members at 602–609 follow the same order as C2G_RANK through
        /// C2G_RANK_EVERY_ONE_PVP_ACCUM_INFO_GET (365–372).
        /// </summary>
        C2R_RANK,
        C2R_RANK_MY_TOWER_INFO_GET,
        C2R_RANK_TOWER_USER_GET,
        C2R_RANK_OCCUPY_TOWER_GET,
        C2R_RANK_TOWER_OWNER_INFO_GET,
        C2R_RANK_MY_PVP_INFO_GET,
        C2R_RANK_EVERY_ONE_PVP_INFO_GET,
        C2R_RANK_EVERY_ONE_PVP_ACCUM_INFO_GET,
        
        C2R_RANK_LAST = 622,
        C2R_END = 801,

        C2A_TEST = 802,
        C2A_PING,
        C2A_CONNECT,
        C2A_LOGIN,
        C2A_CLOSE,
        C2A_INTEGRATION_KAKAO, // 계정통합 카카오
        C2A_LOGIN_MEMBER_LEAVE_CANCEL,			// 유저회원탈퇴취소
        C2A_LOGIN_MEMBER_LEAVE,					// 유저회원탈퇴

        /// <summary>
        /// Counted as 810, so it sits before C2A_START (902) among the connection members rather
        /// than in a feature block.
        /// </summary>
        C2A_MY_REQUEST_DATA_TRANSFER, // 데이터 이전 요청

        /// <summary>
        /// No members lie between C2A_START and C2A_END (902–1002).
        /// </summary>
        C2A_START = 902,
        C2A_END = 1002,

        C2P_TEST = 1003,
        C2P_PING,
        C2P_CONNECT,
        C2P_LOGIN,
        C2P_CLOSE,

        /// <summary>
        /// C2P_MYINFO_GET is 1104, and the PvP members follow at 1105–1118.
        /// </summary>
        C2P_START = 1103,
        C2P_MYINFO_GET,
        C2P_PVP_MATCH,
        C2P_PVP_READY,
        C2P_PVP_SET,
        C2P_PVP_GO,
        C2P_PVP_GAME,
        C2P_PVP_END,
        C2P_PVP_END_AI,
        C2P_PVP_LEAVE,
        C2P_PVP_MATCH_FRIEND,
        C2P_PVP_MATCH_FRIEND_ACCEPT,
        C2P_PVP_MATCH_FRIEND_REJECT,

        C2P_PVP_MATCH_NICKNAME,
        C2P_PVP_MATCH_NICKNAME_ACCEPT,
        C2P_PVP_MATCH_NICKNAME_REJECT,
        /// <summary>
        /// 1303 bounds the last family, and no member follows it.
        /// </summary>
        C2P_END = 1303,
    };
}
