/*
 * Shows the time left on the ad multiplier as HH:MM:SS. At load it hides itself when no multiplier
 * is running, and Show, called from GameControl, turns it back on through the static current.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultiplierAdsUI : MonoBehaviour {

	private static MultiplierAdsUI current;

	private Text text;

	void Awake () {
		current = this;
		text = GetComponentInChildren<Text>();

		if(GameProgress.multiplier.Year == 9999 || GameProgress.multiplier <= DateTime.UtcNow){
			gameObject.SetActive(false);
		}
	}

	void  Update (){
		if(System.DateTime.UtcNow < GameProgress.multiplier){
			double duration = (GameProgress.multiplier - System.DateTime.UtcNow).TotalSeconds;
			
			text.text = GetHour(duration)+":"+GetMinutes(duration)+":"+GetSecond(duration);
		}
	}

	public static void Show(){
		current.gameObject.SetActive(true);
	}

	/// <summary>
	/// Each field is zero-padded to two digits, and hours are not wrapped at 24. Example: 3725
	/// seconds gives 01:02:05.
	/// </summary>
	private string GetHour(double duration){
		int result = (int)(duration / 3600);

		return result < 10? "0"+result : string.Empty+result; 
	}

	private string GetMinutes(double duration){
		int result = (int)(duration/60 % 60);

		return result < 10? "0"+result : string.Empty+result; 
	}

	private string GetSecond(double duration){
		int result = (int)(duration % 60);

		return result < 10? "0"+result : string.Empty+result; 
	}
}
