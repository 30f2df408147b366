/// <summary>
/// The goods; their price multipliers are set again from the store upgrades by StoreConfig.Load.
/// </summary>
public class ItemConfig {

	public static ItemConfig current = new ItemConfig ();

	/// <summary>
	/// Base prices are TAHU 10, TEMPE 15 and BAKSO 25; GetItemElement finds each one by its type.
	/// </summary>
	public ItemElement[] items = {
		new ItemElement (ItemType.TAHU, 10),
		new ItemElement (ItemType.TEMPE, 15),
		new ItemElement (ItemType.BAKSO, 25),
	};

	public static ItemElement GetItemElement (ItemType type) {
		return System.Array.Find (current.items, item => item.type == type);
	}
}

public enum ItemType {
	TAHU,
	TEMPE,
	BAKSO
}

public class ItemElement {
	public ItemType type;
	public float price;
	public float currentMultiplierPrice = 1;

	public ItemElement (ItemType type, float price) {
		this.type = type;
		this.price = price;
	}

	/// <summary>
	/// Base price times the item's own multiplier and the global one. For example, TEMPE at 15 with
	/// multipliers 1.5 and 2 gives 45.
	/// </summary>
	public float currentPrice {
		get { return price * currentMultiplierPrice * GameConfig.current.currentMultiplierAllPrice; }
	}
}
