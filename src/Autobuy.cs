/*
 * Schedules automatic buyer visits and settles the gold earned or lost across time spent away.
 * GameProgress.autobuy holds the scheduled entries; Start, Update and AutoBuyTimer spawn buyers
 * through Buyer.Create and move their due times forward. On resume, the static GetIncome counts
 * whole timer cycles since lastDay, doubles cycles under the ad multiplier, subtracts thief visits
 * and adds the rest to goldKas. GetLoss takes gold back when the device clock reads earlier than
 * lastDay. GetDuration, GetBuyCount and GetRemainingSecond hold the cycle arithmetic both of them
 * share.
 */
using UnityEngine;
using System;

public class Autobuy : MonoBehaviour {

	private static Autobuy current;

	void Awake () {
		current = this;
	}

	/// <summary>
	/// At scene start, alwaysOnScreen buyers are spawned once per entry, but only when their timer
	/// is at least 3 seconds. Update never spawns alwaysOnScreen buyers on their due time, so
	/// timers shorter than that are left to AutoBuyTimer.
	/// </summary>
	void Start () {
		foreach (AutobuyElement autobuy in GameProgress.autobuy) {
			BuyerElement buyer = BuyerConfig.GetBuyerElement(autobuy.type);

			if(buyer.alwaysOnScreen){

				if(BuyerConfig.GetTimer(buyer) < 3){
					continue;
				}

				Buyer.Create(autobuy.type, autobuy, Buyer.ActionType.LEFT_SELLER);
			}
		}
	}

	void Update () {
		foreach (AutobuyElement autobuy in GameProgress.autobuy) {
			BuyerElement buyer = BuyerConfig.GetBuyerElement(autobuy.type);

			// A due entry spawns a buyer holding this same entry object. The next due time counts
			// from now, not from the old due time, so a late frame pushes later visits back.
			if(System.DateTime.UtcNow >= autobuy.time && !buyer.alwaysOnScreen){

				Buyer.Create(buyer.type, autobuy, Buyer.ActionType.LEFT_SELLER);
				autobuy.time = System.DateTime.UtcNow.AddSeconds(BuyerConfig.GetTimer(buyer));
			}

			// Timers under 3 seconds also pass through AutoBuyTimer each frame, in addition to the
			// due-time check above.
			if(BuyerConfig.GetTimer(buyer) < 3){
				AutoBuyTimer(autobuy, buyer);
			}
		}
	}

	/// <summary>
	/// On resume, offline income is computed only when onPauseActive is set; otherwise the flag is
	/// just set. MultiplierAdsButton clears it before opening the ad scene, so the return from
	/// there pays nothing and the following resume does.
	/// </summary>
	public void OnApplicationPause(bool pause){
		if(!pause){
			if(Userdata.onPauseActive){
				GetIncome();			
			}else{
				Userdata.onPauseActive = true;
			}
		}
	}

	/// <summary>
	/// Spawns a buyer as soon as the due time comes within timer minus 1 second of now, then
	/// advances the due time by exactly one timer so visits keep a fixed spacing. Example: timer 2
	/// s, due 0.5 s from now; 0.5 &lt; 1, so a buyer spawns and the entry becomes due 2.5 s from
	/// now. The buyer gets a copy taken before the advance.
	/// </summary>
	private void AutoBuyTimer(AutobuyElement autobuy, BuyerElement buyer){
		if(autobuy.time < System.DateTime.UtcNow.AddSeconds(BuyerConfig.GetTimer(buyer)-1)){
			Buyer.Create(buyer.type, new AutobuyElement(autobuy.time, autobuy.type), 
			              Buyer.ActionType.LEFT_SELLER);
			autobuy.time = autobuy.time.AddSeconds(BuyerConfig.GetTimer(buyer));
		}
	}
	
	/// <summary>
	/// A non-negative gap since lastDay is paid out through the static GetIncome and reported. A
	/// negative gap means the clock now reads earlier than lastDay and is handled in the else
	/// branch.
	/// </summary>
	private void GetIncome(){
		if(GameProgress.lastDay.Year == 9999){
			return;
		}

		if((System.DateTime.UtcNow - GameProgress.lastDay).TotalSeconds >= 0){
			long income = GetIncome(GameProgress.lastDay);

			if(income > 0){
				GameProgress.AddNotification(new ListJournalElement("Store", income, 0));
				Popup.Create(500, "Selling Report", 
				             "Congratulation\nYou keep selling even when you left, and you earn\n"+Utills.NominalToString(income), 
				             null, new PopupButtonElement("Yes!", null));
			}
		}else{
			// Each rollback counts, so the second and third get sterner warnings.
			GameProgress.cheatCount++;

			// Only the first three rollbacks show a popup, and GetLoss runs only while their
			// messages are built, so gold is deducted only on those three. The multiplier is
			// deleted on every rollback.
			if(GameProgress.cheatCount <= 3){
				switch(GameProgress.cheatCount){
				case 1:
					Popup.Create(500, "Come on!", 
					             "You change your phone time?\nCheating is not allowed?\n\nYou just lost money "+Utills.NominalToString(GetLoss(GameProgress.lastDay)), 
					             null, new PopupButtonElement("Bummer :(", null));
					break;
				case 2:
					Popup.Create(500, "Really?", 
					             "Still trying to cheat?\nWe can reset your game, you know?\n\nYou just lost money "+Utills.NominalToString(GetLoss(GameProgress.lastDay)), 
					             null, new PopupButtonElement("Oh no", null));
					break;
				case 3:
					Popup.Create(500, "Seriously??", 
					             "This is your last warning.\nIf you still changing your phone time, you will be regret it?\n\nYou just lost money "+Utills.NominalToString(GetLoss(GameProgress.lastDay)), 
					             null, new PopupButtonElement("Hicks :'(", null));
					break;
				default:
					break;
				}
			}

			GameProgress.DeleteMultiplier();
		}
	}

	/// <summary>
	/// Registers an autobuy entry for a buyer type. A type already in the list is ignored, so this
	/// path adds at most one entry per type. ResetDefaultTpm runs either way. A new entry is first
	/// due one timer from now, and a DEFAULT buyer spawns at once.
	/// </summary>
	public static void CreateBuyerAutobuy(BuyerElement buyer){
		UIDetail.ResetDefaultTpm();

		foreach (AutobuyElement element in GameProgress.autobuy) {
			if(element.type == buyer.type){
				return;
			}
		}

		AutobuyElement autobuy = new AutobuyElement(System.DateTime.UtcNow.AddSeconds(BuyerConfig.GetTimer(buyer)), 
		                                            buyer.type);
		GameProgress.autobuy.Add(autobuy);

		Buyer.Create(buyer.type, autobuy, Buyer.ActionType.DEFAULT);
	}

	/// <summary>
	/// Each entry due before endDay is counted in whole timer cycles, and the cycles are priced by
	/// its buyer's items. The entry is rescheduled, thief visits are subtracted, and the result is
	/// added to goldKas and returned. endDay is now or lastDay plus 10080 minutes, whichever is
	/// earlier, so time past the cap earns nothing. Example: 20000 minutes away counts only 10080.
	/// </summary>
	public static long GetIncome(DateTime lastDay){
		DateTime currentDate = System.DateTime.UtcNow;
		double goldCatch = 0;
		int offlineMinutesMax = 10080;
		DateTime endDay = (currentDate - lastDay).TotalMinutes > offlineMinutesMax ? 
			lastDay.AddMinutes(offlineMinutesMax): currentDate;

		// The plain branch is taken when the multiplier end time lies outside the lastDay to
		// endDay window; otherwise the time up to the multiplier end counts twice.
		if(GameProgress.multiplier < lastDay || GameProgress.multiplier > endDay 
		   || GameProgress.multiplier.Year == 9999){
			for (int i = 0; i < GameProgress.autobuy.Count; i++) {
				if(GameProgress.autobuy[i].time < endDay){
					BuyerElement buyer = BuyerConfig.GetBuyerElement(GameProgress.autobuy[i].type);
					// One timer is added because a buyer is already due at its stored time.
					// Example: timer 10 s, due 35 s before endDay, gives 45 s, so 4 cycles and 5
					// s left over.
					double actualDurationAutobuyer = GetDuration(endDay, GameProgress.autobuy[i].time) + BuyerConfig.GetTimer(buyer);
					int buyCount = (int)GetBuyCount(actualDurationAutobuyer, buyer);
					float priceTotal = 0;

					foreach (ItemType iType in buyer.itemBuy) {
						priceTotal += ItemConfig.GetItemElement(iType).currentPrice;
					}

					goldCatch += priceTotal * buyCount;
					
					// The next due time is set from now, not from endDay, so the leftover seconds
					// carry into the live timer. With the 5 s left over above and a 10 s timer,
					// the entry is due 5 s from now.
					GameProgress.autobuy[i].time = currentDate.AddSeconds(BuyerConfig.GetTimer(buyer) - 
					                                                      GetRemainingSecond(actualDurationAutobuyer, buyer));
				}
			}
		}else{
			for (int i = 0; i < GameProgress.autobuy.Count; i++) {
				if(GameProgress.autobuy[i].time < endDay){
					BuyerElement buyer = BuyerConfig.GetBuyerElement(GameProgress.autobuy[i].type);
					// Cycles up to the multiplier end count twice; the leftover seconds then join
					// the span from the multiplier end to endDay at the single rate. Example:
					// timer 10 s, due 35 s before a multiplier end that is 20 s before endDay. 45
					// s gives 4 cycles counted twice, then 5 + 20 = 25 s gives 2 more with 5 s
					// left over.
					double durationWithPromo = GetDuration(GameProgress.multiplier, GameProgress.autobuy[i].time) + BuyerConfig.GetTimer(buyer);
					int buyCount = (int)GetBuyCount(durationWithPromo, buyer)*2;
					double durationRemaining = GetRemainingSecond(durationWithPromo, buyer) + GetDuration(endDay, GameProgress.multiplier);
					buyCount += (int)GetBuyCount(durationRemaining, buyer);
					float priceTotal = 0;

					foreach (ItemType iType in buyer.itemBuy) {
						priceTotal += ItemConfig.GetItemElement(iType).currentPrice;
					}
					
					goldCatch += buyCount * priceTotal;
					GameProgress.autobuy[i].time = currentDate.AddSeconds(BuyerConfig.GetTimer(buyer) - 
					                                                      GetRemainingSecond(durationRemaining, buyer));
				}
			}
		}

		// The total is doubled again when the year is not 9999 and either the multiplier equals
		// new DateTime(0), which is DateTime.MinValue, or it ends after both lastDay and now.
		// Because && binds tighter than ||, the MinValue test stands alone.
		if(GameProgress.multiplier.Year != 9999)
		if(GameProgress.multiplier == new DateTime(0) || GameProgress.multiplier > lastDay 
		   && GameProgress.multiplier > System.DateTime.UtcNow){
			goldCatch *= 2;
		}

		double actualGold = goldCatch;
		// If the next thief visit is due after endDay, nothing is stolen while away.
		if(GameProgress.timRocketSpawn > endDay){
			actualGold = goldCatch;
		}else{
			// The first visit takes the same share as TimRocket.Steal. That share is computed on
			// the gold gathered since lastGoldKas plus the offline gold earned up to that visit at
			// an even per-minute rate. Each later visit comes timRocketSpawnTime minutes after the
			// last and takes the per-minute rate times currentGoldSteal.
			int currentHour, checkedHour = endDay.Hour;
			double MenitAdaCheck = (endDay - lastDay).TotalMinutes;
			double GoldRataMenitAda= goldCatch/MenitAdaCheck;
			double timRocketMenit = (GameProgress.timRocketSpawn - lastDay).TotalMinutes;
			double marketStatusGold = (GameProgress.goldKas - GameProgress.lastGoldKas) + (float)(GoldRataMenitAda * timRocketMenit);
			double stealGold = marketStatusGold / GameProgress.timRocketSpawnTime * TimRocketConfig.current.maxTime 
				* TimRocketConfig.current.currentGoldSteal;
			
			GameProgress.AddStolenMoney((long)stealGold);
			
			actualGold -= stealGold;
			// The hour is endDay's hour shifted by the visit's offset, compared with the highest
			// hour seen so far, starting from endDay's own hour. Each rise calls
			// CatchTeamTrouble(false) once.
			currentHour = endDay.AddMinutes(timRocketMenit).Hour;
			
			if(currentHour > checkedHour){
				checkedHour = currentHour;
				GameProgress.CatchTeamTrouble(false);
			}
			
			while(MenitAdaCheck > timRocketMenit){
				GameProgress.GenerateTimRocketSpawn();
				
				timRocketMenit += GameProgress.timRocketSpawnTime;
				stealGold = GoldRataMenitAda * TimRocketConfig.current.currentGoldSteal;
				GameProgress.AddStolenMoney((long)stealGold);
				
				actualGold -= stealGold;
				currentHour = endDay.AddMinutes(timRocketMenit).Hour;
				
				if(currentHour > checkedHour){
					checkedHour = currentHour;
					GameProgress.CatchTeamTrouble(false);
				}
			}
			// The baseline for the next live visit is goldKas plus this payout, which is added
			// just below, minus the offline gold rated for the part of the current spawn interval
			// already passed by endDay.
			GameProgress.lastGoldKas = (long)(GameProgress.goldKas + actualGold
			                                  - (GameProgress.timRocketSpawnTime - (timRocketMenit - MenitAdaCheck)) * GoldRataMenitAda);
		}
		GameProgress.AddGoldKas((long)actualGold);

		return (long)actualGold;
	}

	/// <summary>
	/// Undoes earnings for a clock that went back. Entries due more than one timer past now are
	/// counted over the gap from now to their stored due time, that gold is removed with
	/// ReduceGold, and the total is returned. In the plain branch the new due time is now plus the
	/// leftover seconds; in the promo branch it is now plus the timer minus the leftover.
	/// </summary>
	private long GetLoss(DateTime lastDay){
		DateTime currentDate = System.DateTime.UtcNow;
		float goldCatch = 0;

		if(GameProgress.multiplier.Year == 9999 || GameProgress.multiplier > currentDate.AddHours(GameConfig.current.multiplierAds.duration)     ){
			for (int i = 0; i < GameProgress.autobuy.Count; i++) {
				BuyerElement buyer = BuyerConfig.GetBuyerElement(GameProgress.autobuy[i].type);

				if(GameProgress.autobuy[i].time > currentDate.AddSeconds(BuyerConfig.GetTimer(buyer))){
					double actualDurationAutobuyer = GetDuration(GameProgress.autobuy[i].time, currentDate);
					int buyCount = (int)GetBuyCount(actualDurationAutobuyer, buyer);
					float priceTotal = 0;

					foreach (ItemType iType in buyer.itemBuy) {
						priceTotal += ItemConfig.GetItemElement(iType).currentPrice;
					}
					
					goldCatch += buyCount * priceTotal;
					GameProgress.autobuy[i].time = currentDate.AddSeconds(GetRemainingSecond(actualDurationAutobuyer, buyer));
				}
			}
		}else{
			for (int i = 0; i < GameProgress.autobuy.Count; i++) {
				BuyerElement buyer = BuyerConfig.GetBuyerElement(GameProgress.autobuy[i].type);

				if(GameProgress.autobuy[i].time > currentDate.AddSeconds(BuyerConfig.GetTimer(buyer))){
					double durationWithPromo = 0;
					double durationWithoutPromo = 0;

					// When the multiplier ended before lastDay, a whole ad duration in seconds
					// counts as doubled and the rest of the gap as single. Otherwise the doubled
					// part is the ad duration less the span from the stored due time to the
					// multiplier end. Example: a duration of 4 gives 14400 doubled seconds.
					if(GameProgress.multiplier < lastDay){
						durationWithPromo = GameConfig.current.multiplierAds.duration * 3600;
						durationWithoutPromo = GetDuration(GameProgress.autobuy[i].time, currentDate) - durationWithPromo;
					}else{
						durationWithPromo = GameConfig.current.multiplierAds.duration * 3600 - GetDuration(GameProgress.multiplier, GameProgress.autobuy[i].time);
						durationWithoutPromo = GetRemainingSecond(durationWithPromo, buyer)
							+ GetDuration(GameProgress.autobuy[i].time, currentDate) - durationWithPromo;
					}
					int buyCount = (int)GetBuyCount(durationWithPromo, buyer)*2;
					buyCount += (int)GetBuyCount(durationWithoutPromo, buyer);
						
					float priceTotal = 0;
					foreach (ItemType iType in buyer.itemBuy) {
						priceTotal += ItemConfig.GetItemElement(iType).currentPrice;
					}
				
					goldCatch += buyCount * priceTotal;

					GameProgress.autobuy[i].time = currentDate.AddSeconds(BuyerConfig.GetTimer(buyer) - 
					                                                      GetRemainingSecond(durationWithoutPromo, buyer));
				}
			}
		}

		// This follows GetIncome's doubling rule, but the second test asks whether the multiplier
		// ends before now plus the ad duration.
		if(GameProgress.multiplier.Year != 9999)
		if(GameProgress.multiplier == new DateTime(0) || GameProgress.multiplier < DateTime.UtcNow.AddHours(GameConfig.current.multiplierAds.duration)){
			goldCatch *= 2;
		}

		GameProgress.ReduceGold((long)goldCatch);
		
		return (long)goldCatch;
	}
	
	/// <summary>
	/// Signed seconds from oldDay to newDay; the result is negative when newDay is earlier.
	/// </summary>
	public static double GetDuration(DateTime newDay, DateTime oldDay){
		return (newDay-oldDay).TotalSeconds;
	}

	/// <summary>
	/// Whole cycles times the purchase amount. The int cast truncates, so 45 s with a 10 s timer
	/// gives 4 cycles, and a negative duration gives zero or a negative count.
	/// </summary>
	public static float GetBuyCount(double duration, BuyerElement buyer){
		return (int)(duration / BuyerConfig.GetTimer(buyer))*GameConfig.GetPurchase(buyer.buyCount);
	}

	/// <summary>
	/// Leftover seconds after whole cycles. A double % keeps the dividend's sign, so 45 s with a 10
	/// s timer gives 5 and -45 s gives -5.
	/// </summary>
	public static double GetRemainingSecond(double duration, BuyerElement buyer){
		return duration % BuyerConfig.GetTimer(buyer);
	}

}

[System.Serializable]
public class AutobuyElement{
	public AutobuyElement(DateTime time, BuyerType type){
		this.time = time;
		this.type = type;
	}

	public DateTime time{ get; set;}
	public BuyerType type{ get; set;}
} 
