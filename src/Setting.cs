/*
 * Settings panel that starts hidden and shows or hides its Google Play buttons to match the
 * sign-in state. Active shows the panel, clears parentUpgrade's children and refreshes the
 * Statistic texts. The other public methods open Play Games screens or a cloud-save popup.
 */
using UnityEngine;
using UnityEngine.Events;

public class Setting : MonoBehaviour {
	[Header ("Btn Google Playe Services")]
	public Transform parentUpgrade;
	public GameObject[] buttonGPServices;

	//############################################################################
	#region MonoBehaviour

	void Awake () {
		gameObject.SetActive (false);
		ButtonGoogleServicesActive (GooglePlayServices.authenticated);
	}

	#endregion

	public void Active () {
		gameObject.SetActive (true);

		// Unity defers Destroy to the end of the frame, so childCount stays fixed while this loop
		// walks down from the last child.
		for (int i = parentUpgrade.childCount - 1; i >= 0; i--) {
			Destroy (parentUpgrade.GetChild (i).gameObject);
		}

		Statistic.SetTextIncome ();
		Statistic.SetTextAveragePurchase ();
		Statistic.SetTextStolenMoney ();
		Statistic.SetTextRecord ();
		Core.SoundEffectPlayer.current.Play ("click");
	}

	public void Authen () {
		// A second sign-in is skipped, and a failed attempt hides the buttons through the
		// callback.
		if (GooglePlayServices.authenticated) {
			return;
		}
		GooglePlayServices.Authenticate (delegate(bool success) {
			ButtonGoogleServicesActive (success);
		});
	}

	public void Achievement () {
		Userdata.onPauseActive = false;
		GooglePlayServices.ShowAchievementsUI ();
	}

	public void Leaderboard () {
		Userdata.onPauseActive = false;
		GooglePlayServices.ShowLeaderboardUI ();
	}

	public void SavedGames () {
		Userdata.onPauseActive = false;
		Popup.Create (600, "Cloud Save", "You can store your game at Google Cloud and play it on other devices.\n\nAutosave run everytime you play the game\n\nBut, save manually before trying to play on other device just to make sure", null, new PopupButtonElement ("Save", () => {
			GameProgress.SaveToCloud ();
		}), new PopupButtonElement ("Cancel"));
	}

	private void ButtonGoogleServicesActive (bool status) {
		foreach (GameObject button in buttonGPServices) {
			button.SetActive (status);
		}
	}
}
