using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an amount of gold for a moment.
/// </summary>
public class Money : MonoBehaviour {

	public float duration = 1.5f;

	public void Set (int amount) {
		GetComponentInChildren<Text> ().text = Utills.NominalToString (amount);
		Timer.Play (gameObject, duration, false, null, () => {
			Destroy (gameObject);
		});
	}
}
