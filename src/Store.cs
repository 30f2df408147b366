/*
 * Store upgrade panel that also changes sprites in the scene. Start first applies each level's
 * images, then Active clears the list and adds one StoreList row per level that has an active
 * element. position maps a formatted StoreType name to that store's scene sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class Store : SuperUpgrade {
	public static Store current;

	[Header ("Image Store")]
	public StorePositionElement[] position;
	
	void Awake () {
		current = this;
	}

	void Start () {
		foreach (StoreLevelElement element in StoreConfig.current.listLevel) {
			ChangeImageStore (element);
		}
		Active ();
	}
	
	public override void Active () {
		base.Active ();
		foreach (StoreLevelElement element in StoreConfig.current.listLevel) {
			AddList (element);
		}
	}

	public void PlaySound () {
		Core.SoundEffectPlayer.current.Play ("click");
	}

	public void Refresh () {
		// Rebuilds position with one entry per StoreType, where index i holds the name of enum
		// value i. Any old entry whose name matches is reused so its sprite references survive;
		// unmatched names get an empty entry.
		int len = System.Enum.GetValues (typeof(StoreType)).Length;
		StorePositionElement[] oldPosition = new StorePositionElement[0];
		if (position != null) {
			oldPosition = (StorePositionElement[]) position.Clone ();
		}
		position = new StorePositionElement[len];
		for (int i = 0; i < len; i++) {
			string storeName = Utills.FormatEnumString (((StoreType) i).ToString ());
			
			foreach (StorePositionElement item in oldPosition) {
				if (storeName.Equals (item.name)) {
					position[i] = item;
					break;
				}
			}
			if (position[i] == null) {
				position[i] = new StorePositionElement ();
			}
			position[i].name = storeName;
		}
	}

	//############################################################################

	private void AddList (StoreLevelElement element) {
		if (element.activeElement == null) {
			return;
		}
		GameObject row = Instantiate (listObject);
		row.transform.SetParent (content);
		
		row.GetComponent<StoreList> ().Set (element);
	}

	public void ChangeImageStore (StoreLevelElement element) {
		// Only the first listElement's type picks the position entry, and the break below stops at
		// the first name match.
		string storeName = Utills.FormatEnumString (element.listElement [0].type.ToString ());
		foreach (StorePositionElement item in position) {
			if (item.image != null && item.name.Equals (storeName)) {
				for (int i = 0; i < item.image.Length; i++) {
					if (item.image[i]) {
						if (element.lastUpgrade != null) {
						switch (element.lastUpgrade.type) {
						case StoreType.MASCOT:
						case StoreType.CCTV:
						case StoreType.SECURITY:
							// These types only ever switch sprites on: Level 1 shows the first
							// sprite, Level 2 the first two, and any other level all of them.
							if (element.activeElement.name.Equals ("Level 2")) {
								if (i < 2) {
									item.image[i].gameObject.SetActive (true);
								}
							} else if (element.activeElement.name.Equals ("Level 1")) {
								if (i < 1) {
									item.image [i].gameObject.SetActive (true);
								}
							} else {
								item.image [i].gameObject.SetActive (true);
							}
							break;
						case StoreType.NURSE:
							// The Nurse count is set once per non-null sprite, with the same value
							// each time: 2 for Level 2, 3 for Level 3, otherwise 1.
							if (element.activeElement.name.Equals ("Level 2")) {
								Nurse.SetCount (2);
							} else if (element.activeElement.name.Equals ("Level 3")) {
								Nurse.SetCount (3);
							} else {
								Nurse.SetCount (1);
							} 
							break;
						default:
							item.image[i].sprite = element.lastUpgrade.iconGameplay;
							break;
						}
					} else if (item.name != Utills.FormatEnumString (StoreType.NURSE.ToString ()) && element.name != Utills.FormatEnumString (StoreType.FENCE.ToString ())) {
						item.image[i].sprite = null;
						}
					}
				}
				break;
			}
		}
	}
}




[System.Serializable]
public class StorePositionElement {
	public string name;
	public SpriteRenderer[] image;
}
