/*
 * Plays one thief visit: the sprite walks from the right screen edge to the centre, takes a share
 * of goldKas, then leaves to the left edge with an alarm and destroys itself. Each step starts the
 * next from a Timer callback, so the order is fixed: MoveToSeller, then OnSeller, then Steal
 * before LeftSeller. Steal records the loss, a journal entry, a floating money value and an
 * achievement check.
 */
using UnityEngine;
using Core;

public class TimRocket : MonoBehaviour {

	public GameObject money;
	public Sprite moveToSeller;
	public Sprite steal;
	public Sprite leftSellerWithMoney;
	public Sprite leftSellerWithoutMoney;

	private SpriteRenderer spriteRenderer;

	private float START_X = 5;
	private float END_X = -5;
	
	private AudioSource audio;

	private long stealGold;

	public static void Instance(){
		GameObjectConfig.Instance("TimRocket", GameControl.current.peopeSpawn).GetComponent<TimRocket>();
	}

	void Awake () {
		// The half-width of the orthographic view in world units, so the sprite starts at the
		// right edge and leaves at the left.
		START_X = Camera.main.aspect * Camera.main.orthographicSize;
		END_X = -START_X;
		transform.localPosition = new Vector3(START_X, 0, 0);
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void Start () {
		MoveToSeller();
	}

	void MoveToSeller (){
		if(moveToSeller){
			spriteRenderer.sprite = moveToSeller;
		}

		Timer.Play(gameObject, TimRocketConfig.current.moveDuration, false, 
		           (float progress)=>{
			transform.localPosition = new Vector2(START_X - START_X * progress, 0);
		}, (()=>{
			transform.localPosition = Vector2.zero;
			OnSeller();
		}));
	}

	void OnSeller (){
		SecurityAnimation.AnimationEnemySpawn();

		if(steal && StoreConfig.isLevelActive(StoreType.SECURITY)){
			spriteRenderer.sprite = steal;
		}else if(moveToSeller){
			spriteRenderer.sprite = moveToSeller;
		}

		// Steal runs first because LeftSeller picks its sprite from the stealGold value set there.
		Timer.Play(gameObject, 0.5f, false, null, (()=>{
			Steal();
			LeftSeller();
		}));
	}

	void LeftSeller (){
		GameObject efx = GameObjectConfig.Instance("Alarm Effect", GameObject.FindWithTag("Alarm Spawn").transform);
		// The alarm sound loops and is stopped only in the exit callback below.
		audio = SoundEffectPlayer.current.Play("alarm", true);
		AudioMixerMaster.AddMixerToAudio(audio, "Mix", "Alarm");

		if(stealGold > 0){
			if(leftSellerWithMoney){
				spriteRenderer.sprite = leftSellerWithMoney;
			}
		}else if(leftSellerWithoutMoney){
			spriteRenderer.sprite = leftSellerWithoutMoney;
		}
		
		Timer.Play(gameObject, TimRocketConfig.current.moveDuration, false, 
		           (float progress)=>{
			transform.localPosition = new Vector2(END_X * progress, 0);
		}, ()=>{
			SoundEffectPlayer.current.Stop(audio);
			
			SecurityAnimation.AnimationStanby();
			Destroy(efx);
			Destroy(gameObject);
		});
	}

	void Steal(){
		// Only gold gathered since lastGoldKas is at risk. Example: 1000 gathered, spawn time 10,
		// maxTime 5 and steal rate 0.2 give 1000 / 10 * 5 * 0.2 = 100 stolen. Autobuy.GetIncome
		// uses the same formula for the first offline visit.
		long marketStatusGold = GameProgress.goldKas - GameProgress.lastGoldKas;
		stealGold =  (long)(marketStatusGold / GameProgress.timRocketSpawnTime * TimRocketConfig.current.maxTime 
			* TimRocketConfig.current.currentGoldSteal);
		Debug.Log(marketStatusGold);
		if(stealGold > 0){
			SoundEffectPlayer.current.Play("team X steal money");
		}

		GameProgress.AddStolenMoney(stealGold);
		GameProgress.ReduceGoldKas(stealGold);
		GameProgress.AddNotification(new ListJournalElement("Team X", stealGold, 0));

		Instantiate(money).GetComponent<Money>().Set(-(int)stealGold);
		AchievementUnlock.TheftIsNotAllowed(stealGold);
	}
}
