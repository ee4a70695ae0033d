// Storage kind byte of each RecvGift record (Connector.Gifts). The server's numbers are not in the code;
// these are the project's own, shared with the stand-in server.
public enum StorageType {
	STORAGE_NORMAL = 1,
	STORAGE_SINGLE = 2,
	STORAGE_GIFT = 3,
	STORAGE_GIFT_RECV_C = 4,
	STORAGE_GIFT_RECV_EVENT = 5,
	STORAGE_CHARACTER = 6,
}
