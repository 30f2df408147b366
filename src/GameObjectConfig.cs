using UnityEngine;

/// <summary>
/// The named prefabs; copies are made active under the given parent.
/// </summary>
public class GameObjectConfig : MonoBehaviour {

	private static GameObjectConfig current;

	public GameObject[] prefabs;

	void Awake () {
		current = this;
	}

	public static GameObject Instance (string name, Transform parent) {
		foreach (GameObject prefab in current.prefabs) {
			if (prefab.name == name) {
				GameObject obj = Instantiate (prefab);
				obj.transform.SetParent (parent);
				obj.SetActive (true);
				return obj;
			}
		}
		throw new System.ArgumentException ("No prefab named " + name);
	}

	public static GameObject InstanceAndDestroy (string name, float seconds) {
		GameObject obj = Instance (name, null);
		Timer.Play (obj, seconds, false, null, () => {
			Destroy (obj);
		});
		return obj;
	}
}
