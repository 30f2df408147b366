using UnityEngine;

/// <summary>
/// Shop panel: a row for each offer not yet claimed.
/// </summary>
public class Shop : SuperUpgrade {

	public ShopElement[] listShop = {
		new ShopElement ("Tahu Maker", "com.tahumaker.app", ShopType.GET_INCOME_FROM_APPS, 1, 0),
		new ShopElement ("Tempe Run", "com.temperun.game", ShopType.GET_INCOME_FROM_GAMES, 2, 0),
		new ShopElement ("Double Income", "double_income", ShopType.DOUBLE_INCOME, 2, 5000),
	};

	public override void Active () {
		base.Active ();
		foreach (ShopElement element in listShop) {
			// Claimed offers, and the permanent bonus once bought, drop out.
			if (GameProgress.IsShopPurchased (element.bundleID) || element.shopType == ShopType.DOUBLE_INCOME && GameProgress.multiplier == System.DateTime.MinValue) {
				continue;
			}
			GameObject row = Instantiate (listObject);
			row.transform.SetParent (content);
			row.GetComponent<ShopListDetail> ().Set (element);
		}
	}
}

public enum ShopType {
	GET_INCOME_FROM_APPS,
	GET_INCOME_FROM_GAMES,
	DOUBLE_INCOME
}

/// <summary>
/// An offer; shopValue is days of revenue, or the factor of the permanent bonus.
/// </summary>
public class ShopElement {
	public string name;
	public string bundleID;
	public ShopType shopType;
	public int shopValue;
	public long buyCost;
	public Sprite icon;

	public ShopElement (string name, string bundleID, ShopType shopType, int shopValue, long buyCost) {
		this.name = name;
		this.bundleID = bundleID;
		this.shopType = shopType;
		this.shopValue = shopValue;
		this.buyCost = buyCost;
	}
}
