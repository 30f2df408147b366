/// <summary>
/// An upgrade of a _SuperUpgrade panel and what its row shows.
/// </summary>
[System.Serializable]
public class UpgradeElement {
	public string ID;
	public string name;
	public string description;
	public int currentUpgrade;
	public bool unlock;
	public _UpgradeType upgradeType;
}

public enum _UpgradeType {
	PRICE,
	INCREASE_AVERAGE_PURCASE,
	NEW_BUYER,
	REDUCE_TIMER
}
