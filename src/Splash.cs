/*
 * Splash scene that reveals its children after 1.5 seconds and fills a loading bar in steps while
 * signing in to Google Play and syncing the cloud save. It then loads the next scene in build
 * order. Init wires the scene events, and SetProgress animates the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Splash : SuperScene {
	#region Loading Progress
	public Image loadingProgress;
	#endregion;

	private GameObject[] children;
	private float loadingInterval = 1f;
	private Timer timer;

	protected override void Init () {
		children = new GameObject[transform.childCount];
		for (int i = 0; i < children.Length; i++) {
			children [i] = transform.GetChild (i).gameObject;
			children [i].SetActive (false);
		}
		OnStartCurrentLevel += StartCurrentLevel;
		OnStartOtherLevel += StartOtherLevel;
		OnUpdateCurrentLevel += UpdateCurrentLevel;
	}

	private void UpdateCurrentLevel () {
		Utills.QUIT ();
	}

	private void StartCurrentLevel () {
		Timer.Play (gameObject, 1.5f, false, null, delegate {
			for (int i = 0; i < children.Length; i++) {
				children[i].SetActive (true);
			}
			// The bar shows 33% before sign-in. Success moves it to 66% and starts a cloud load;
			// failure jumps straight to full and then to the next scene.
			SetProgress (33 * 0.01f, loadingInterval, null);

			// Google Play Game Services
			GooglePlayServices.Authenticate (delegate (bool success) {
				if (success) {
					SetProgress (66 * 0.01f, loadingInterval, null);
					GameProgress.LoadFromCloud (delegate(bool _success, bool needUpdate) {
						// When the load reports needUpdate, the save is pushed back to the cloud
						// before the bar completes.
						if (needUpdate) {
							GameProgress.SaveToCloud();
						}
						SetProgress (1f, loadingInterval, delegate {
							_Scene.ChangeScene (_Scene.GetActiveScene ().buildIndex + 1);
						});
					});
				} else {
					SetProgress (1f, loadingInterval, delegate {
						_Scene.ChangeScene (_Scene.GetActiveScene ().buildIndex + 1);
					});
				}
			});
		});
	}

	private void StartOtherLevel () {
		Destroy (gameObject);
	}

	private void SetProgress (float progress, float time, Callback OnComplete) {
		float start = loadingProgress.fillAmount;
		float width = progress - start;

		// Destroying the previous timer keeps two animations from writing fillAmount at once.
		// Example: start 0.33 and target 0.66 give a width of 0.33, so at half progress the bar
		// reads 0.495.
		if (timer != null) {
			Destroy (timer);
		}
		timer = Timer.Play (gameObject, time, false, delegate (float _progress) {
			loadingProgress.fillAmount = start + (width * _progress);
		}, OnComplete);
	}
}
