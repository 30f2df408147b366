using UnityEngine;

/// <summary>
/// The "MinigameAds" scene: plays the advert, marks a completed view for the bonus and goes back to
/// the game.
/// </summary>
public class MinigameAdsControl : MonoBehaviour {

	void Start () {
		Vungle.onAdFinishedEvent += OnAdFinished;
		Vungle.playAd ();
	}

	private void OnAdFinished (AdFinishedEventArgs args) {
		Vungle.onAdFinishedEvent -= OnAdFinished;
		MinigameAdsUserdata.showAds = args.IsCompletedView;
		_Scene.ChangeScene ("Gameplay");
	}
}
