/// <summary>
/// Game numbers; the current values are set again from the store upgrades by StoreConfig.Load.
/// </summary>
public class GameConfig {

	public static GameConfig current = new GameConfig ();

	/// <summary>
	/// Items a buyer takes for each of its buyCount.
	/// </summary>
	public static float averagePurchase = 1;

	public MultiplierAdsElement multiplierAds = new MultiplierAdsElement ();
	public MultiplierTapElement multiplierTap = new MultiplierTapElement ();

	public float currentMultiplierAllPrice = 1;
	public float currentMultiplierBuyCount = 1;
	public float currentReduceBuyerTimer = 1;

	public static float GetPurchase (float buyCount) {
		return buyCount * averagePurchase;
	}
}

public class MultiplierAdsElement {
	// Hours of the advert's 2x bonus.
	public int duration = 4;
}

public class MultiplierTapElement {
	// Taps to fill level 1, seconds to drain, idle seconds before the bar falls back to level 1.
	public int baseTap = 20;
	public float duration = 10;
	public float resetTime = 30;
}
