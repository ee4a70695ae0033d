// Shop row m_tShopType of the stamina (AP) shop, as PopupShop.eShopType.shop_ap and the literal 3 in PopupShop.
public enum eMedalShopType {
	medalShop_aplus = 3,
}
