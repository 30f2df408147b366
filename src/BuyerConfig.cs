/// <summary>
/// The buyers; the TAKERU timer and purchases are set again from the store upgrades by
/// StoreConfig.Load.
/// </summary>
public class BuyerConfig {

	public static BuyerConfig current = new BuyerConfig ();

	public BuyerElement[] buyers = {
		new BuyerElement (BuyerType.SATOMO_and_SIRENA, false, new ItemType[] { ItemType.TAHU }, 1, 5),
		new BuyerElement (BuyerType.TRACE, false, new ItemType[] { ItemType.TEMPE }, 1, 30),
		new BuyerElement (BuyerType.TAKERU, false, new ItemType[] { ItemType.TAHU, ItemType.TEMPE }, 1, 10),
	};

	public static BuyerElement GetBuyerElement (BuyerType type) {
		return System.Array.Find (current.buyers, buyer => buyer.type == type);
	}

	/// <summary>
	/// Seconds between visits, after the timer upgrades.
	/// </summary>
	public static float GetTimer (BuyerElement buyer) {
		return buyer.timer * GameConfig.current.currentReduceBuyerTimer;
	}
}

public enum BuyerType {
	SATOMO_and_SIRENA,
	TRACE,
	TAKERU,
	ALL
}

public enum BuyerTimerType {
	TAKERU,
	All
}

public class BuyerElement {
	public BuyerType type;
	public bool alwaysOnScreen;
	public ItemType[] itemBuy;
	public float buyCount;
	public float baseTimer;
	public float timer;

	public BuyerElement (BuyerType type, bool alwaysOnScreen, ItemType[] itemBuy, float buyCount, float baseTimer) {
		this.type = type;
		this.alwaysOnScreen = alwaysOnScreen;
		this.itemBuy = itemBuy;
		this.buyCount = buyCount;
		this.baseTimer = baseTimer;
		timer = baseTimer;
	}
}
