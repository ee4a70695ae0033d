// m_tSubType of a stamina-shop row: 1 = single-play stamina, other = multi (PopupShop names them 6136 / 6137).
public enum eMedalShopItemType {
	medalShopSingle = 1,
	medalShopMulti = 2,
}
