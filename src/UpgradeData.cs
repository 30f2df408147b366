using UnityEngine;

/// <summary>
/// The row prefab of the _SuperUpgrade panels.
/// </summary>
public static class UpgradeData {
	public static GameObject upgradeListDetailObject;
}
