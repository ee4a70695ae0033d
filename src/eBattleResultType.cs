// PvP round result as pvpResult keeps it: 1 a round won, 0 a round lost (RecvPvpMatch and RecvPvpPrevEnd from the
// server, MakeGame against the AI; RoundWinLose takes it as a bool).
public enum eBattleResultType {
	defeat = 0,
	win = 1,
}
