/*
 * Each instance caches its Animator and hides itself in Awake. The static methods fire the
 * "Stanby" or "Enemy" trigger on every active instance, because FindObjectsOfType skips inactive
 * objects.
 */
using UnityEngine;

public class SecurityAnimation : MonoBehaviour {
	private Animator animator;

	//############################################################################

	void Awake () {
		animator = GetComponent<Animator> ();
		gameObject.SetActive (false);
	}


	public static void AnimationStanby () {
		foreach (SecurityAnimation item in FindObjectsOfType<SecurityAnimation> ()) {
			item.animator.SetTrigger ("Stanby");
		}
	}
	public static void AnimationEnemySpawn () {
		foreach (SecurityAnimation item in FindObjectsOfType<SecurityAnimation> ()) {
			item.animator.SetTrigger ("Enemy");
		}
	}

}
