/*
 * A click hides the ad button and opens a popup whose button leads to the ads minigame scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultiplierAdsButton : MonoBehaviour {

	public static MultiplierAdsButton current;

	void Awake () {
		current = this;
		GetComponent<Button>().onClick.AddListener(()=>{
			gameObject.SetActive(false);
			Popup.Create(400, "Multiplier", "Catch Monster & watch this awesome clip to earn 2x bonus selling for 4 hours", null, 
			             new PopupButtonElement("Tonton", ShowAds));
		});
	}

	void ShowAds ()
	{
		// The permanent bonus (MinValue) is never replaced by the ad's bonus.
		if(GameProgress.multiplier != DateTime.MinValue){
			_Scene.ChangeScene("MinigameAds");
			// Clearing onPauseActive makes the next resume in Autobuy only set the flag again
			// instead of paying offline income.
			Userdata.onPauseActive = false;
		}
	}
}
