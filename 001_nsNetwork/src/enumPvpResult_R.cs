// PvP round slot not played yet: neither eBattleResultType value.
public enum enumPvpResult_R {
	PLAY_NONE = 0,
}
