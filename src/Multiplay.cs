public class Multiplay {
	// Value a match start writes into the three pvpResult slots; the same "no result" as enumPvpResult_R.PLAY_NONE.
	public enum PVPResult {
		GAMEEND = enumPvpResult_R.PLAY_NONE,
	}
}
