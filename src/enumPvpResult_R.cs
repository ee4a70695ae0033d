// PvP round slot not played yet: 0, the same byte as eBattleResultType.defeat (ManageSFXBattle reads only the pvpPlayCount rounds played).
public enum enumPvpResult_R {
	PLAY_NONE = 0,
}
