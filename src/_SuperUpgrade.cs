/*
 * Shared helpers for upgrade panels: they load each UpgradeElement's saved level by an index-based
 * ID, clear the rows under parentUpgrade, and add UpgradeListDetail rows.
 */
using UnityEngine;

public class _SuperUpgrade : MonoBehaviour {
	[Header ("Component")]
	public Transform parentUpgrade;

	//############################################################################

	protected void SetCurrentUpgrade (UpgradeElement[] element, string idName) {
		for (int i = 0; i < element.Length; i++) {
			// IDs come from array positions: idName "Shop" gives Shop0, Shop1 and so on, so
			// reordering the array changes which saved progress each element reads.
			SetCurrentUpgrade (element [i], idName, i);
		}
	}

	protected void SetCurrentUpgrade (UpgradeElement element, string idName, int index = 0) {
		element.ID = idName + index;
		element.currentUpgrade = GameProgress.GetUpgradeProgress (element.ID);
		// An unlocked element with no saved progress counts as level 1.
		if (element.unlock && element.currentUpgrade == 0) {
			element.currentUpgrade = 1;
		}
		switch (element.upgradeType) {
		case _UpgradeType.PRICE:
			for (int i = element.unlock ? 1 : 0; i < element.currentUpgrade; i++) {
				
			}
			break;
		case _UpgradeType.INCREASE_AVERAGE_PURCASE:
			for (int i = element.unlock ? 1 : 0; i < element.currentUpgrade; i++) {
				
			}
			break;
		case _UpgradeType.NEW_BUYER:
			break;
		case _UpgradeType.REDUCE_TIMER:
			for (int i = element.unlock ? 1 : 0; i < element.currentUpgrade; i++) {
				
			}
			break;
		}
	}

	protected void DestroyListData () {
		for (int i = parentUpgrade.childCount - 1; i >= 0; i--) {
			Destroy (parentUpgrade.GetChild (i).gameObject);
		}
	}

	protected void AddListDetail (UpgradeElement[] element) {
		// Only the first element gets a row, and an empty array throws IndexOutOfRangeException.
		AddListDetail (element [0]);
	}
	protected void AddListDetail (UpgradeElement element) {
		GameObject row = Instantiate (UpgradeData.upgradeListDetailObject);
		row.transform.SetParent (parentUpgrade);

		row.GetComponent<UpgradeListDetail> ().Set (element);
	}
}
