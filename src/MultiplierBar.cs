/*
 * Taps fill this bar up to tapNeed, which makes it active. While active, multiplier returns 1 plus
 * level/10 and the bar drains; when it empties, the level rises. The level persists in PlayerPrefs
 * and falls back to 1 once multiplierBarReset has passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MultiplierBar : MonoBehaviour {

	private static MultiplierBar current;

	public static float multiplier{
		get{
			// Example: level 3 gives 1.3 while active and 1 otherwise.
			return current.isActive? 1 +  current.currentLevel / 10f : 1;
		}
	}

	public Image bar;

	private float tapCount;
	private int _currentLevel = -1;
	private int _tapNeed = -1;
	private bool isActive;

	private int currentLevel{
		get{
			if(_currentLevel == -1){
				_currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
			}

			return _currentLevel;
		}
		set{
			_currentLevel = value;
			PlayerPrefs.SetInt("CurrentLevel", value);

			_tapNeed = -1;
			tapCount = 0;
		}
	}

	private int tapNeed{
		get{
			if(_tapNeed == -1){
				_tapNeed = GameConfig.current.multiplierTap.baseTap * currentLevel;
			}

			return _tapNeed;
		}
	}

	void Awake () {
		current = this;
	}

	void Start () {
		SetBarProgress();
	}

	void Update () {
		ResetCurrentLevel();
		Active();
	}

	public void OnApplicationPause(bool pause){
		if(!pause){
			ResetCurrentLevel();
		}
	}

	public static void Tap (){
		if(current.isActive){
			return;
		}

		current.tapCount++;
		current.SetBarProgress();
		GameProgress.SetMultiplierBarReset();

		if(current.tapCount >= current.tapNeed){
			current.isActive = true;
		}
	}

	private void Active(){
		if(!isActive){
			return;
		}

		// Each frame removes tapNeed times that frame's share of multiplierTap.duration, so a full
		// bar drains in that many seconds. The clamp stops at exactly 0, so the test below
		// matches.
		tapCount = Mathf.Clamp(tapCount - tapNeed * Time.deltaTime / GameConfig.current.multiplierTap.duration, 0, tapNeed);
		SetBarProgress();

		if(tapCount == 0){
			currentLevel++;
			isActive = false;
		}
	}

	private void SetBarProgress(){
		// tapCount is a float, so this is not integer division.
		bar.fillAmount = tapCount / tapNeed;
	}

	private void ResetCurrentLevel(){
		if(currentLevel == 1){
			return;
		}

		if(GameProgress.multiplierBarReset < DateTime.UtcNow){
			currentLevel = 1;
		}
	}
}
