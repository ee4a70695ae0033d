public class MakeStageData {
	// Storage popup tabs, numbered as MakePopUpStorage builds them (++tabNumber from 0).
	public enum eStorageTabState {
		normalGift = 1,
		giftBox = 2,
	}
}
