/*
 * Keeps the prefabs on one scene component, which Awake stores in a static field. Static calls can
 * then copy a prefab found by name, parent the copy and switch it on.
 */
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
		GameObject obj = Instantiate (System.Array.Find (current.prefabs, prefab => prefab.name == name));
		obj.transform.SetParent (parent);
		obj.SetActive (true);
		return obj;
	}

	public static GameObject InstanceAndDestroy (string name, float seconds) {
		GameObject obj = Instance (name, null);
		// The copy has no parent, and Timer destroys it after the given seconds.
		Timer.Play (obj, seconds, false, null, () => {
			Destroy (obj);
		});
		return obj;
	}
}
