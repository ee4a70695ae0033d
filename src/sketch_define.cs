public enum InputState
{
	None = 0,
	Over,
	Down,
	Up,
	
	/// <summary>
	/// MaxCnt equals the number of members before it (4 here) and works as a bound, not as an input
	/// state.
	/// </summary>
	MaxCnt,
}

public enum InputType
{
	InputNone = 0,
	InputMouse,
	InputTouch,
	
	MaxCnt
}

public enum UniWebViewOrientation
{
    /// <summary>
    /// WebView.InsetsForScreenOreitation treats every value other than Portrait as landscape.
    /// </summary>
    Portrait,
    LandScape,
}

public enum eAccountLevel
{
    user,                       // 일반 유저.
    tester,                     // 1차 업데이트 관련 테스터.
    gameMaster,                 // 운영진.
    developer,                  // 개발자.
}

public enum eFaceIndex
{
    Front = 0,
    Right,
    Back,
    Left,
    Bottom,
    Top,

    /// <summary>
    /// 6, one per cube face, when used as a count or loop bound.
    /// </summary>
    MaxCnt,
}

public enum eGachaBuyType
{
    None = 0, 
    Gold,
    Medal,
}

public enum eGameInputType
{
    None = 0,
    Rotate,
    Crash,
    Paint,
    Cube,
    DragCrash,
    DragPaint,
    DragDelete,
    MaxCnt,
}

public enum eGiftReasonType
{
    /// <summary>
    /// Members after none take implicit values, so inserting one renumbers every later reason.
    /// gift_reason_size is 15.
    /// </summary>
    gift_reason_none = 0,	// default

    gift_reason_single_reward,	// 싱글 스테이지 보상
    gift_reason_multi_reward,	// 멀티 스테이지 보상
    gift_reason_tower_reward,	// 타워 스테이지 보상

    gift_reason_for_friend,		// 친구 선물

    gift_reason_for_gm,	        // GM 선물.
    gift_reason_random_box,     // 타워쪽 선물.

    gift_reason_collection_reward, // 컬렉션
    gift_reason_day_reward,         // 일일 보상.
    gift_reason_day_reward_monthly, // 월간 보상.

    gift_reason_coupon_reward,      // 쿠폰 보상.
    
    gift_reason_rank_reward_pvp,    // 멀티 플레이 랭킹 보상.
    gift_reason_rank_reward_tower_owner,    // 타워 소유자 랭킹 보상.
    gift_reason_rank_reward_tower_higher,   // 타워 유저 추월 랭킹 보상.

    gift_reason_invitation_kakao_reward,    // 카카오톡 초대 완료 선물.

    gift_reason_size,
}

// 아이템 함수 타입.
public enum eItemFunctionType
{
    ft_none = 0,                // 판매 불가 아이템.

    ft_characterGacha,          // 캐릭터 가챠.
    ft_randomBox,               // 랜덤 박스.
    ft_randomBoxImmediately,    // 랜덤 박스 즉시.
    ft_character,               // 캐릭터.

    ft_ingameItem_prev,         // 인게임 아이템.
    ft_ingameItem_after,        // 인게임 아이템.

    ft_size,
}

//
// 아이템 타입.
// 아웃게임, 인게임 구분해서 설정.
//
public enum eItemType
{
    // 아웃 게임 아이템.
    item_type_none = 0,             // 해당 없음.

    // 재화. 
    item_type_gold = 1,
    item_type_medal,

    // 티켓.
    item_type_single_ticket = 3,
    item_type_multi_ticket,
    /// <summary>
    /// Tickets end at 5, so members added here take 6 onward before reaching the potion block at
    /// 11.
    /// </summary>
    item_type_tower_ticket,
    point, item_type_cash, item_type_cash_second, item_type_character, price_card, // 6-10; not in the code: point bounds the directly applied types (Connector.PvpRequests.cs:783)

    // 소비성 아이템. 인게임.
    item_type_potion = 11,
    item_type_hint,
    item_type_bomb,

    // 인게임 아이템. 
    item_type_lineclear = 21,
    item_type_booster,

    // 캐릭터 획득 티켓.
    item_type_CharacterGacha_1 = 101,
    item_type_CharacterGacha_2,
    item_type_CharacterGacha_3, 
    item_type_CharacterGacha_4,

    // 랜덤 박스 획득 티켓.
    item_type_randomBox_1 = 201,
    item_type_randomBox_2,
    item_type_randomBox_3,
    item_type_randomBox_4,
    item_type_randomBox_5,
    item_type_randomBox_6,
    item_type_randomBox_7,

    /// <summary>
    /// Follows randomBox_7, so it equals 208 and is not the number of item types.
    /// </summary>
    item_type_size,
}

public enum ePuzzleState
{
	None = 0,
	Solid,
	Paint,
	Crash,
	FailCrash,
	MaxCnt,
}

public enum eSceneType
{
	none = 0,
	empty,	//임시 계산용
	/// <summary>
	/// Spelled the same as the scene name that WaitingScreen passes to ManageScript.ChangeScene.
	/// </summary>
	openning,
	title,
    home,
	worldMap, 
	game,
    character,
    tutorial,
    tower,
    collection,
    multiplay,
    gacha,

    friend,

	cntMax,
}
