/*
 * Runs the main gameplay scene. On start it hands out pending minigame rewards, then sets up
 * repeating timers that save every 15 seconds, spawn the first minigame every 15 minutes and poll
 * for an ad. Each frame it handles taps, thief spawns, the hourly team event, the ad button and
 * the quit prompt. Progress is also saved on pause and quit, and CollectGold moves goldKas into
 * gold.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Core;

public class GameControl : MonoBehaviour {
	public static GameControl current;

	public Transform peopeSpawn;
	public Transform goldSpawn;
	public GameObject adsButton;

	/// <summary>
	/// Minimum seconds between accepted taps. timeSinceTap grows by frame time and is zeroed on
	/// each accepted tap.
	/// </summary>
	private float clickInterval = 0.15f;
	private float timeSinceTap;

	void Awake () {
		current = this;
		Vungle.init("YOUR_VUNGLE_APP_ID", "vungleTest", "vungleTest");
		adsButton.SetActive(false);
	}
	
	void Start () {
		// Start-up rewards run only when no ad multiplier is running.
		if(GameProgress.multiplier.Year == 9999 || GameProgress.multiplier < System.DateTime.UtcNow){

			if(Minigame2Userdata.income > 0){
				Popup.Create(500, "Catch Monster", "You didn't catch the Monster, but you hit the monster as much as "+Minigame2Userdata.hitCount+" times, as reward you earn effort bonus "+
				             Utills.NominalToString(Minigame2Userdata.income), 
				             null, new PopupButtonElement("Hore!", null));
				
				// Called with now as lastDay; its return value is discarded. The call matters for
				// its effect on the autobuy due times and goldKas.
				Autobuy.GetIncome(System.DateTime.UtcNow);
				GameProgress.AddGoldKas(Minigame2Userdata.income);
				Minigame2Userdata.income = 0;
				Minigame2Userdata.hitCount = 0;
			}else if(MinigameAdsUserdata.showAds){
				MinigameAdsUserdata.showAds = false;
				// The ads minigame result starts the multiplier, ending it the ad duration in
				// hours from now, and MultiplierAdsUI is shown to count it down.
				GameProgress.multiplier = System.DateTime.UtcNow.AddHours(GameConfig.current.multiplierAds.duration);
				MultiplierAdsUI.Show();
				Popup.Create(400, "Congratulation!!!", 
				             "You got 2x bonus selling for "+GameConfig.current.multiplierAds.duration+" Jam!", 
				             null, 
				             new PopupButtonElement("Hore!", null));
			}
		}

			Timer.Play(gameObject, 15, true, null, ()=>{
				GameProgress.SaveToDisk();
			});

			Timer.Play(gameObject, 15 * 60, true, null, ()=>{
				Minigame1Spawner.Spawn();
			});

			// timer is declared before it is assigned so the callback can destroy its own Timer
			// once an ad is available, which ends the 5 s polling.
			Timer timer = null;
			timer = Timer.Play(gameObject, 5, true, null, ()=>{
				if(Vungle.isAdvertAvailable()){
					Destroy(timer);
					adsButton.SetActive(true);
				}
			});
	}

	void Update () {
		Tap();
		SpawnTimRocket();
		CatchTeamTrouble();
		ShowButtonAds();

		if (Input.GetKeyUp (KeyCode.Escape)) {
			Popup.Create(400, "Quit", "Do you want to quit?", null, 
			             new PopupButtonElement("Yes", ()=>{
				Application.Quit();
			}),
			             new PopupButtonElement("No", null));
		}
	}

	public void OnApplicationQuit(){
		GameProgress.SaveToDisk();
		AchievementUnlock.DonotCrushYourScreenReset();
	}

	public void OnApplicationPause(bool pause){
		if(pause){
			GameProgress.SaveToDisk();
		}
	}

	/// <summary>
	/// Taps are throttled by clickInterval across all touches together. Touches are checked first,
	/// the mouse only when no finger is down, and presses over UI are ignored. Each accepted tap
	/// places a tap effect at the world point, counts toward the achievement and MultiplierBar, and
	/// spawns a buyer.
	/// </summary>
	private void Tap(){
		timeSinceTap += Time.deltaTime;

		if(Input.touchCount > 0){
			foreach(Touch t in Input.touches){
				if(t.phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(t.fingerId)){
					if(timeSinceTap >= clickInterval){
						timeSinceTap = 0;
						GameObject obj = GameObjectConfig.InstanceAndDestroy("Tap", 1);
						obj.transform.position = Camera.main.ScreenToWorldPoint(t.position);
						AchievementUnlock.DonotCrushYourScreen();
						MultiplierBar.Tap();

						Buyer.Create(BuyerType.SATOMO_and_SIRENA, null, Buyer.ActionType.DEFAULT);
					}
				}
			}
		}else if(Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()){
			if(timeSinceTap >= clickInterval){
				timeSinceTap = 0;
				GameObject obj = GameObjectConfig.InstanceAndDestroy("Tap", 1);
				obj.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				AchievementUnlock.DonotCrushYourScreen();
				MultiplierBar.Tap();
				Buyer.Create(BuyerType.SATOMO_and_SIRENA, null, Buyer.ActionType.DEFAULT);
			}
		}
	}

	public void SpawnTimRocket(){
		if(System.DateTime.UtcNow > GameProgress.timRocketSpawn){
			GameProgress.GenerateTimRocketSpawn();
			TimRocket.Instance();
		}
	}

	/// <summary>
	/// The event fires once at minute 0 and clears the flag; any other minute re-arms it, so it
	/// runs once per clock hour while the game is open.
	/// </summary>
	public void CatchTeamTrouble(){
		if(System.DateTime.UtcNow.Minute == 0 ){
			if(GameProgress.catchTeamTrouble){
				GameProgress.catchTeamTrouble = false;
				GameProgress.CatchTeamTrouble(true);
			}
		}else{
			GameProgress.catchTeamTrouble = true;
		}
	}

	/// <summary>
	/// The button is hidden while the multiplier runs and is shown once the multiplier has ended
	/// and an ad is ready. Nothing here hides it when no ad is available.
	/// </summary>
	public void ShowButtonAds(){
		if(GameProgress.multiplier.Year.Equals(9999) || System.DateTime.UtcNow > GameProgress.multiplier){
			if(Vungle.isAdvertAvailable()){
				adsButton.SetActive(true);
			}
		}else{
			adsButton.SetActive(false);
		}
	}

	/// <summary>
	/// Only the sound depends on an empty goldKas; the transfer runs either way and moves zero in
	/// that case.
	/// </summary>
	public void CollectGold(){
		if(GameProgress.goldKas == 0){
			SoundEffectPlayer.current.Play("buy fail");
		}else{
			SoundEffectPlayer.current.Play("collect");
		}
		GameProgress.AddGold(GameProgress.goldKas);
		GameProgress.ReduceGoldKas(GameProgress.goldKas);
		AchievementUnlock.Milyader();
	}
}
