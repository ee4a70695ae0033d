// Language ids of message boxes that PopupIAP finds, closes or shows by name.
public partial class MsgBox {
	public static class eMsgID {
		// The connection-lost box whose OK runs Connector.OnReconnectFailed (Connector.Socket.cs: 6061).
		public const int ERROR_SOCKET_DISCONNECTED = 6061;
		// "Purchase takes long, keep waiting?" (Yes/No). Not in the code: a language id no literal uses.
		public const int ERROR_COMMU_PURCHASE_TIMEOUT = 21101;
	}
}
