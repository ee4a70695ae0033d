/// <summary>
/// Values are implicit and run from 0 in declaration order, so inserting a member shifts every
/// later value; add new sounds just above cntMax.
/// </summary>
public enum eSoundName
{
    /// <summary>
    /// The triple underscore splits a folder part from a clip name, as in bgm and bgm_lobby_01;
    /// keep the pattern when adding entries.
    /// </summary>
    bgm___bgm_lobby_01,
    bgm___bgm_character_lobby_01,
    bgm___bgm_multi_lobby_01,
    bgm___bgm_tower_lobby_01,
    bgm___bgm_single_stage_01,
    bgm___bgm_multi_battle_01,
    bgm___bgm_tower_in_game_01,

    interface___pop_up_01,
    interface___button_01,
    interface___mail_get_01,
    interface___toggle_01,
    interface___purchase_complete_01,
    interface___scroll_01,

    stage_sound___voice_ready_01,
    stage_sound___voice_go_01,

    stage_sound___use_potion_01,
    stage_sound___use_hint_01,
    stage_sound___use_bomb_01,

    stage_sound___block_touch_01,
    stage_sound___block_turn_over_01,
    stage_sound___block_destroy_01,
    stage_sound___block_miss_01,
    stage_sound___block_protect_01,
    stage_sound___protect_cancel_01,
    stage_sound___fever_start_01,
    stage_sound___enemy_skill_01,
    stage_sound___stage_clear_01,
    stage_sound___stage_fail_01,
    stage_sound___revival_01,

    // 캐릭터 공격
    stage_sound___character_hit_01,
    // 몬스터 죽음
    stage_sound___monster_kill_01,

    // 캐릭터 육성
    character___rank_start_01,
    character___rank_up_01,
    character___level_start_01,
    character___level_up_01,

    character___rank_start_02,

	// 적 스킬 퍼즐 블럭 발사체
	stage_sound___puzzle_projectile_01,
	// 아이템 획득 이미지가 위에서 아래로 내려 갈 때
	stage_sound___get_item_01,
	// 타워 점령시 깃발 꼽을 때
	stage_sound___tower_occupation_01,
	// 스테이지 클리어 판정이 났을 때
	stage_sound___complete_puzzle_01,

    /// <summary>
    /// Always one past the last sound, so it can size arrays indexed by this enum; it is not a
    /// playable sound.
    /// </summary>
    cntMax
}
