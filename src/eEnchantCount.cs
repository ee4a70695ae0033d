// Material slots of one enchant (SendEnchantCharacter always sends 5).
public enum eEnchantCount {
	enchant_count_max = 5,
}
