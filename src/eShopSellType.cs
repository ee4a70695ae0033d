// Sell type of a shop row under the names Connector.Purchases uses; the values are ManageScript.eSellType's.
public enum eShopSellType {
	shop_type_gold = ManageScript.eSellType.sell_type_gold,
	shop_type_cash = ManageScript.eSellType.sell_type_cash,
}
