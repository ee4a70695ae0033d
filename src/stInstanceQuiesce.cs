// One entry of the ID-match ban list (RecvQuiesceList: 18 bytes of UTF-16 name).
public struct stInstanceQuiesce {
	public string userName;
}
