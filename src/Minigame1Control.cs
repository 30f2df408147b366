/*
 * Runs a timed tapping minigame: Play starts a _Timer, and taps count only while that component
 * exists. Each tap adds tahuPerTap to Minigame1Userdata.tahuCount and fills a bar toward tapNeed.
 * Filling the bar raises the level, which scales both values. When the timer finishes, the finish
 * button appears, and BackToGame loads the Gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class Minigame1Control : MonoBehaviour {

	public int duration;
	public int baseTapNeed;
	public int baseTahuPerTap;

	public GameObject buttonFinish;
	public Image bar;
	public Text txtCount;
	public Text txtDetail;
	public Text txtTimer;
	public Text txtTapValue;
	public Text txtIncome;

	private int tapCount;
	/// <summary>
	/// The -1 values mark caches not yet computed; the properties below fill them on first read.
	/// </summary>
	private int _currentLevel = -1;
	private int _tahuPerTap = -1;
	private int _tapNeed = -1;

	private int currentLevel{
		get{
			if(_currentLevel == -1){
				_currentLevel = 1;
			}
			
			return _currentLevel;
		}
		// Changing the level clears the per-level caches and the tap count, so the next reads
		// recompute from the new level. Example: baseTapNeed 10 and baseTahuPerTap 2 give 20 taps
		// needed and 4 per tap at level 2.
		set{
			_currentLevel = value;
			_tahuPerTap = -1;

			tapCount = 0;
			_tapNeed = -1;
		}
	}

	private int tahuPerTap{
		get{
			if(_tahuPerTap == -1){
				_tahuPerTap = baseTahuPerTap * currentLevel;
				// The label is refreshed whenever the value is recomputed, so a new level shows
				// its rate on the next tap.
				SetTextTahuPerTap();
			}
			
			return _tahuPerTap;
		}
	}

	private int tapNeed{
		get{
			if(_tapNeed == -1){
				_tapNeed = baseTapNeed * currentLevel;
			}
			
			return _tapNeed;
		}
	}

	void Awake () {
		// The count restarts at zero each time the scene loads.
		Minigame1Userdata.tahuCount = 0;
	}
	
	void Start () {
		SetBarProgress();
		SetTextDetail("Tahu diambil oleh Toped:");
		SetTextIncome(string.Empty);
		SetTextTahuPerTap();
		SetTextTimer(duration);
		SetActiveButtonFinish(false);
	}

	void  Update (){
		Tap();
	}

	public void Play(){
		// A second Play while the timer runs does nothing.
		if(GetComponent<_Timer>()){
			return;
		}

		_Timer timer = _Timer.Play(gameObject, duration);
		timer.OnTimerProgress += delegate(float progress) {
			SetTextTimer(duration - duration * progress);
		};

		timer.OnTimerFinish += ()=>{
			SetTextTimer(0);
			SetTextCount(string.Empty);
			SetActiveButtonFinish(true);
		};
	}

	public void BackToGame(){
		_Scene.ChangeScene("Gameplay");
	}

	private void Tap (){
		if(GetComponent<_Timer>()){
			if(Input.touchCount > 0){
				foreach(Touch t in Input.touches){
					if(t.phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(t.fingerId)){
						AddTapCount();
					}
				}
			}else if(Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()){
				AddTapCount();
			}
		}
	}

	private void AddTapCount(){
		tapCount++;
		Minigame1Userdata.tahuCount += tahuPerTap;
		SetTextCount();
		// The bar is drawn before the level-up check, so on the tap that completes a level it
		// stays full until the next tap.
		SetBarProgress();
		
		if(tapCount >= tapNeed){
			currentLevel++;
		}
	}

	private void  SetBarProgress (){
		bar.fillAmount = (float)tapCount / tapNeed;
	}

	private void SetTextTimer(float value){
		txtTimer.text = string.Empty+Math.Round(value, 3);
	}

	private void SetTextCount(){
		txtCount.text = string.Empty+Minigame1Userdata.tahuCount;
	}

	private void SetTextCount(string text){
		txtCount.text = text;
	}

	private void SetTextTahuPerTap(){
		txtTapValue.text = "1 Tap = "+tahuPerTap+" Tahu";
	}

	private void SetTextDetail(string text){
		txtDetail.text = text;
	}

	private void SetTextIncome(string text){
		txtIncome.text = text;
	}

	private void SetActiveButtonFinish(bool value){
		buttonFinish.SetActive(value);
	}
}
