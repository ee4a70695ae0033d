// Item ids and language ids RecvGift / the nickname and friend answers use (Connector.Gifts).
public static class DBPACKET {
	// The cash (medal) currency.
	public const int ITEM_INDEX_CASH = (int)eItemType.item_type_medal;
	// Item ids not applied through updateItem; not inferable, chosen above every eItemType value.
	public const int ITEM_INDEX_GOLD_SPECIAL = 301;
	public const int ITEM_INDEX_EXP_POTION_LARGE = 303;

	// Language ids. OK is the common OK caption (6001); the others are not in the code and take
	// a block (21001 on) that no literal language id uses.
	public static class LANGCODE {
		public const int OK = 6001;
		public const int CHARACTER_GET_LABEL_LIST_NUM = 21001;
		public const int CHARACTER_GRADE_GET_LIST_LABEL_NUM = 21002;
		public const int CHARACTER_NAME_CHANGE_MESSAGE = 21003;
		public const int CHARACTER_NAME_CHANGE_OK = 21004;
		public const int CHARACTER_NAME_DUPLICATION = 21005;
		public const int CHARACTER_NAME_ERR_DUPLICATION = 21006;
		public const int CHARACTER_NAME_ERR_MESSAGE = 21007;
		public const int CHARACTER_NAME_NOT_PASS = 21008;
		public const int CHARACTER_NAME_NOT_PASS_DESC = 21009;
		public const int CHARACTER_NAME_NOT_RULE_DESC = 21010;
		public const int FRIEND_ADD_FAIL = 21011;
		public const int FRIEND_ADD_RESULT = 21012;
		public const int FRIEND_WAIT_LIMIT = 21013;
	}
}
