// PvP round result as the server sends it in RecvPvpEnd and Connector.9's end path reads it (2 won, 1 lost).
public enum eBattleResultType {
	defeat = 1,
	win = 2,
}
