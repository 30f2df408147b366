using UnityEngine;

/// <summary>
/// The store's levels. Load reads the bought counts and sets every current value from them.
/// </summary>
public class StoreConfig {

	public static StoreConfig current = new StoreConfig ();

	public StoreLevelElement[] listLevel = {
		new StoreLevelElement ("Mascot",
			new StoreElement ("Level 1", StoreType.MASCOT, UpgradeType.PRICE, 3, 0.1f, 100) { allPrice = true },
			new StoreElement ("Level 2", StoreType.MASCOT, UpgradeType.PRICE, 3, 0.2f, 1000) { allPrice = true }),
		new StoreLevelElement ("Cctv",
			new StoreElement ("Level 1", StoreType.CCTV, UpgradeType.REDUCE_GOLD_STEAL, 5, 0.1f, 200)),
		new StoreLevelElement ("Security",
			new StoreElement ("Level 1", StoreType.SECURITY, UpgradeType.OPPORTUNITIES_MONEY_BACK, 5, 5, 300)),
		new StoreLevelElement ("Nurse",
			new StoreElement ("Level 1", StoreType.NURSE, UpgradeType.BUY_COUNT, 3, 0.1f, 150) { buyerType = BuyerType.ALL },
			new StoreElement ("Level 2", StoreType.NURSE, UpgradeType.BUY_COUNT, 3, 0.25f, 1500) { buyerType = BuyerType.TAKERU },
			new StoreElement ("Level 3", StoreType.NURSE, UpgradeType.BUY_COUNT, 3, 0.2f, 5000) { buyerType = BuyerType.ALL }),
		new StoreLevelElement ("Fence",
			new StoreElement ("Level 1", StoreType.FENCE, UpgradeType.PRICE, 5, 0.2f, 120) { itemType = new ItemType[] { ItemType.TAHU } }),
		new StoreLevelElement ("Healing Machine",
			new StoreElement ("Level 1", StoreType.HEALING_MACHINE, UpgradeType.BUYER_TIMER, 5, 0.05f, 50) { buyerTimerType = BuyerTimerType.TAKERU },
			new StoreElement ("Level 2", StoreType.HEALING_MACHINE, UpgradeType.BUYER_TIMER, 5, 0.05f, 2000) { buyerTimerType = BuyerTimerType.All }),
	};

	/// <summary>
	/// Some level of that type is bought.
	/// </summary>
	public static bool isLevelActive (StoreType type) {
		foreach (StoreLevelElement levelElement in current.listLevel) {
			if (levelElement.listElement [0].type == type && levelElement.lastUpgrade != null) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads each level's count (saved by StoreList under the store's name plus the level's) and sets the
	/// current values, from the base ones, as StoreList shows them.
	/// </summary>
	public void Load () {
		GameConfig.current = new GameConfig ();
		GameConfig.averagePurchase = 1;
		BuyerConfig.current = new BuyerConfig ();
		ItemConfig.current = new ItemConfig ();
		TimRocketConfig.current = new TimRocketConfig ();

		foreach (StoreLevelElement levelElement in listLevel) {
			foreach (StoreElement element in levelElement.listElement) {
				element.currentUpgrade = GameProgress.GetUpgradeProgress (levelElement.name + element.name);
				float value = element.upgradeValue * element.currentUpgrade;

				switch (element.upgradeType) {
				case UpgradeType.BUY_COUNT:
					if (element.buyerType == BuyerType.ALL) {
						GameConfig.averagePurchase += value;
					} else {
						GameConfig.current.currentMultiplierBuyCount += value;
					}
					break;
				case UpgradeType.PRICE:
					if (element.allPrice) {
						GameConfig.current.currentMultiplierAllPrice += value;
					} else {
						foreach (ItemType type in element.itemType) {
							ItemConfig.GetItemElement (type).currentMultiplierPrice += value;
						}
					}
					break;
				case UpgradeType.BUYER_TIMER:
					if (element.buyerTimerType == BuyerTimerType.TAKERU) {
						BuyerElement takeru = BuyerConfig.GetBuyerElement (BuyerType.TAKERU);
						takeru.timer -= value * takeru.baseTimer;
					} else {
						GameConfig.current.currentReduceBuyerTimer -= value;
					}
					break;
				case UpgradeType.OPPORTUNITIES_MONEY_BACK:
					TimRocketConfig.current.currentMoneyBack += value;
					break;
				case UpgradeType.REDUCE_GOLD_STEAL:
					TimRocketConfig.current.currentGoldSteal -= value * TimRocketConfig.current.goldSteal;
					break;
				}
			}
		}
		BuyerConfig.GetBuyerElement (BuyerType.TAKERU).buyCount *= GameConfig.current.currentMultiplierBuyCount;
	}
}

public enum StoreType {
	MASCOT,
	CCTV,
	SECURITY,
	NURSE,
	FENCE,
	HEALING_MACHINE
}

public enum UpgradeType {
	BUY_COUNT,
	PRICE,
	BUYER_TIMER,
	OPPORTUNITIES_MONEY_BACK,
	REDUCE_GOLD_STEAL
}

/// <summary>
/// One level of a store; each upgrade costs cost times the next count.
/// </summary>
public class StoreElement {
	public string name;
	public StoreType type;
	public UpgradeType upgradeType;
	public BuyerType buyerType;
	public BuyerTimerType buyerTimerType;
	public bool allPrice;
	public ItemType[] itemType;
	public float upgradeValue;
	public int currentUpgrade;
	public int maxUpgrade;
	public long cost;
	public Sprite icon;
	public Sprite iconGameplay;

	public StoreElement (string name, StoreType type, UpgradeType upgradeType, int maxUpgrade, float upgradeValue, long cost) {
		this.name = name;
		this.type = type;
		this.upgradeType = upgradeType;
		this.maxUpgrade = maxUpgrade;
		this.upgradeValue = upgradeValue;
		this.cost = cost;
	}

	public bool isMaxUpgrade {
		get { return currentUpgrade >= maxUpgrade; }
	}

	public long currentCost {
		get { return cost * (currentUpgrade + 1); }
	}
}

/// <summary>
/// A store and its levels in order.
/// </summary>
public class StoreLevelElement {
	public string name;
	public StoreElement[] listElement;

	public StoreLevelElement (string name, params StoreElement[] listElement) {
		this.name = name;
		this.listElement = listElement;
	}

	/// <summary>
	/// The first level not at its max, else the last.
	/// </summary>
	public StoreElement activeElement {
		get {
			foreach (StoreElement element in listElement) {
				if (!element.isMaxUpgrade) {
					return element;
				}
			}
			return listElement [listElement.Length - 1];
		}
	}

	/// <summary>
	/// The last level bought into, or null.
	/// </summary>
	public StoreElement lastUpgrade {
		get {
			for (int i = listElement.Length - 1; i >= 0; i--) {
				if (listElement [i].currentUpgrade > 0) {
					return listElement [i];
				}
			}
			return null;
		}
	}
}
