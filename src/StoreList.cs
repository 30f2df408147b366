/*
 * One store row for a StoreLevelElement. Set fills the title, button, cost and a description that
 * compares the current effect with the effect after one more upgrade. Upgrade spends gold, saves
 * the new level, applies buyer-timer or buyer-creation side effects, reloads StoreConfig and
 * rebuilds the Store list. It then updates the scene images, the TPM detail, the journal and the
 * achievements.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreList : MonoBehaviour {
	public Image icon;
	public Text title;
	public Text description;
	public Text buttonText;
	public Text cost;

	//############################################################################

	private StoreLevelElement element;

	//############################################################################

	void Start () {
		// Store.AddList parents the row with SetParent, which keeps world scale by default, so
		// local scale is reset here once Start runs.
		transform.localScale = Vector2.one;
	}

	public void Set (StoreLevelElement element) {
		this.element = element;
		SetAllText ();
		SetImage ();
	}

	public void Upgrade () {
		// A maxed or unaffordable upgrade only plays the fail sound; nothing is spent or saved.
		if (element.activeElement.isMaxUpgrade || GameProgress.gold < element.activeElement.currentCost) {
			Core.SoundEffectPlayer.current.Play ("buy fail");
			return;
		}
		GameProgress.ReduceGold (element.activeElement.currentCost);
		
		// The save key joins the level name and the element name. The pre-increment means the
		// saved count is the new level, for example 2 after the second purchase.
		string saveName = element.name + element.activeElement.name;
		GameProgress.SetUpgradeProgress (saveName, ++ element.activeElement.currentUpgrade);
		
		if (element.activeElement.upgradeType == UpgradeType.BUYER_TIMER) {
			// Each matching auto-buyer's next buy moves earlier by upgradeValue times its base
			// timer. With 10 s left, upgradeValue 0.1 and baseTimer 20, the next buy is 8 s from
			// now.
			for (int i = 0; i < GameProgress.autobuy.Count; i++) {
				if (element.activeElement.buyerTimerType == BuyerTimerType.TAKERU) {
					if (GameProgress.autobuy [i].type == BuyerType.TAKERU) {
						double sisaWaktu = (GameProgress.autobuy [i].time - System.DateTime.UtcNow).TotalSeconds;
						GameProgress.autobuy [i].time = System.DateTime.UtcNow.AddSeconds (sisaWaktu - (element.activeElement.upgradeValue * BuyerConfig.GetBuyerElement (GameProgress.autobuy [i].type).baseTimer));
					} 
				} else {
					double sisaWaktu = (GameProgress.autobuy [i].time - System.DateTime.UtcNow).TotalSeconds;
					GameProgress.autobuy [i].time = System.DateTime.UtcNow.AddSeconds (sisaWaktu - (element.activeElement.upgradeValue * BuyerConfig.GetBuyerElement (GameProgress.autobuy [i].type).baseTimer));
				}
			}
		}

		// Buying the first Level 1 healing machine upgrade creates the TAKERU auto-buyer.
		if (element.activeElement.type == StoreType.HEALING_MACHINE && element.activeElement.currentUpgrade == 1 && element.activeElement.name == "Level 1") {
			Autobuy.CreateBuyerAutobuy (BuyerConfig.GetBuyerElement (BuyerType.TAKERU));
		}

		// Active rebuilds the rows from StoreConfig.current.listLevel, so the config is reloaded
		// first.
		StoreConfig.current.Load ();
		Store.current.Active ();

		// Scene images are refreshed only when activeElement's count reads 1 at this point, as
		// after a level's first purchase.
		if (element.activeElement.currentUpgrade == 1) {
			Store.current.ChangeImageStore (element);
		}
		UIDetail.ResetDefaultTpm ();

		string storeName = Utills.FormatEnumString (element.activeElement.type.ToString ());
		int len = 0;
		// Removing six characters leaves the level digit, so "Level 3" gives 3. A name outside
		// Level 1 to Level 5 leaves len at 0.
		switch (element.activeElement.name.Remove (0, 6)) {
		case "1": len = 1; break;
		case "2": len = 2; break;
		case "3": len = 3; break;
		case "4": len = 4; break;
		case "5": len = 5; break;
		}
		// A count of 0 here logs the previous level number with its max count; otherwise the
		// current level and count are logged.
		if (element.activeElement.currentUpgrade == 0) {
			GameProgress.AddNotification (new ListJournalElement (storeName, len - 1, element.activeElement.maxUpgrade));
		} else {
			GameProgress.AddNotification (new ListJournalElement (storeName, len , element.activeElement.currentUpgrade));
		}
		AchievementUnlock.SecurityIsEverything ();
		AchievementUnlock.MoreIsBetter ();
		AchievementUnlock.Mall ();
		Core.SoundEffectPlayer.current.Play ("buy");
	}

	//############################################################################

	private void SetAllText () {
		string name = Utills.FormatEnumString (element.activeElement.type.ToString ());
		// The title is the formatted type name, the level digit and the progress, so Level 2 at 1
		// of 5 shows "2 [1/5]" after the name.
		title.text = name + " " + element.activeElement.name.Remove (0, 6) + " [" + element.activeElement.currentUpgrade + "/" + element.activeElement.maxUpgrade + "]";
		// The button reads N/A when maxed, Buy before the first purchase and Upgrade after it.
		buttonText.text = element.activeElement.isMaxUpgrade ? "N/A" : element.activeElement.currentUpgrade == 0 ? "Buy" : "Upgrade";
		cost.text = element.activeElement.isMaxUpgrade ? "MAX" : Utills.NominalToString (element.activeElement.currentCost) + string.Empty;

		switch (element.activeElement.upgradeType) {
		case UpgradeType.BUY_COUNT:
			// Only ALL and TAKERU buyers get a BUY_COUNT description; any other buyer type leaves
			// the previous text.
			if (element.activeElement.buyerType == BuyerType.ALL) {
				if (element.activeElement.isMaxUpgrade) {
					description.text = Utills.FormatEnumString(element.activeElement.buyerType.ToString ()) + "'s purchased amount : " + System.Math.Round (GameConfig.averagePurchase, 2);
				} else {
					description.text = "Increasing " + Utills.FormatEnumString(element.activeElement.buyerType.ToString ()) + "'s purchased amount : " + System.Math.Round (GameConfig.averagePurchase, 2) + " => " + System.Math.Round (GameConfig.averagePurchase + element.activeElement.upgradeValue, 2);
				}
			} else if (element.activeElement.buyerType == BuyerType.TAKERU) {
				if (element.activeElement.isMaxUpgrade) {
					description.text = element.activeElement.buyerType + "'s purchased amount increase " + ((int) (GameConfig.current.currentMultiplierBuyCount * 100)) + "%";
				} else {
					// Multipliers become whole percentages by multiplying by 100 and truncating,
					// so 0.5 shows 50% and 0.5 plus 0.25 shows 75%.
					description.text = "Increase " + element.activeElement.buyerType + "'s purchased amount " + ((int) (GameConfig.current.currentMultiplierBuyCount * 100)) + "% => " + (int) ((GameConfig.current.currentMultiplierBuyCount + element.activeElement.upgradeValue) * 100) + "%";
				}
			}
			break;
		case UpgradeType.PRICE:
			if (element.activeElement.allPrice) {
				if (element.activeElement.isMaxUpgrade) {
					description.text = "All item prices increase " + (int) (GameConfig.current.currentMultiplierAllPrice * 100) + "%";
				} else {
					description.text = "Increasing all item prices " + (int) (GameConfig.current.currentMultiplierAllPrice * 100) + "% => " + (int) ((GameConfig.current.currentMultiplierAllPrice + element.activeElement.upgradeValue) * 100) + "%";
				}
			} else {
				string itemNames = string.Empty;
				for (int i = 0; i < element.activeElement.itemType.Length; i++) {
					// Item types are joined with commas, so two items print as "A, B". The
					// multiplier shown comes from the first item type only.
					itemNames += (i == 0 ? string.Empty : ", ") + element.activeElement.itemType[i];
				}
				float multiplierPrice = ItemConfig.GetItemElement (element.activeElement.itemType [0]).currentMultiplierPrice;
				if (element.activeElement.isMaxUpgrade) {
					description.text = itemNames + "'s price increase " + (int) (multiplierPrice * 100) + "%";
				} else {
					description.text = "Increasing " + itemNames + "'s price " + (int) (multiplierPrice * 100) + "% => " + (int) ((multiplierPrice + element.activeElement.upgradeValue) * 100) + "%";
				}
			}
			break;
		case UpgradeType.BUYER_TIMER:
			switch (element.activeElement.buyerTimerType) {
			case BuyerTimerType.TAKERU:
				// The first Level 1 healing machine purchase creates the TAKERU buyer, so its
				// description gives the base timer instead of a current-to-next comparison.
				if (element.activeElement.currentUpgrade == 0 && element.activeElement.name == "Level 1" && element.activeElement.type == StoreType.HEALING_MACHINE) {
					description.text = "Gather " + BuyerType.TAKERU + " every " + System.Math.Round (BuyerConfig.GetBuyerElement (BuyerType.TAKERU).baseTimer, 2) + " secs";
				} else if (element.activeElement.isMaxUpgrade) {
					description.text = BuyerType.TAKERU + " buying every " + System.Math.Round (BuyerConfig.GetTimer (BuyerConfig.GetBuyerElement (BuyerType.TAKERU)), 2) + "secs";
				} else {
					// The next timer subtracts baseTimer times upgradeValue, the same number of
					// seconds Upgrade takes off the running auto-buyer.
					description.text = "Increasing " + BuyerType.TAKERU + "'s buying speed :  : " + System.Math.Round (BuyerConfig.GetTimer (BuyerConfig.GetBuyerElement (BuyerType.TAKERU)), 2) + " => " + System.Math.Round (BuyerConfig.GetTimer (BuyerConfig.GetBuyerElement (BuyerType.TAKERU)) - BuyerConfig.GetBuyerElement (BuyerType.TAKERU).baseTimer * element.activeElement.upgradeValue, 2) + "secs";
				}
				break;
			case BuyerTimerType.All:
				if (element.activeElement.isMaxUpgrade) {
					description.text = "All buyer's buying time decrease " + (int) (GameConfig.current.currentReduceBuyerTimer * 100) + "%";
				} else {
					description.text = "Decreasing all buyer's buying time : " + (int) (GameConfig.current.currentReduceBuyerTimer * 100) + "% => " + (int) ((GameConfig.current.currentReduceBuyerTimer - element.activeElement.upgradeValue) * 100) + "%";
				}
				break;
			}
			break;
		case UpgradeType.OPPORTUNITIES_MONEY_BACK:
			if (element.activeElement.isMaxUpgrade) {
				// currentMoneyBack is shown as stored, without the multiplication by 100 used for
				// the other values.
				description.text = "Chances stolen money to be retrieved " + System.Math.Round (TimRocketConfig.current.currentMoneyBack, 2) + "%";
			} else {
				description.text = "Increasing chances stolen money to be retrieved : " + System.Math.Round (TimRocketConfig.current.currentMoneyBack, 2) + "% => " + System.Math.Round (TimRocketConfig.current.currentMoneyBack + element.activeElement.upgradeValue, 2) + "%";
			}
			break;
		case UpgradeType.REDUCE_GOLD_STEAL:
			if (element.activeElement.isMaxUpgrade) {
				description.text = "Stolen money by Team X " + System.Math.Round (TimRocketConfig.current.currentGoldSteal * 100, 2) + "%";
			} else {
				// The next value subtracts upgradeValue times the base goldSteal: current 0.5,
				// base 0.5 and upgradeValue 0.5 show 50% => 25%.
				description.text = "Descreasing stolen money by Team X : " + System. Math.Round (TimRocketConfig.current.currentGoldSteal * 100, 2) + "% => " + System. Math.Round ((TimRocketConfig.current.currentGoldSteal - element.activeElement.upgradeValue * TimRocketConfig.current.goldSteal) * 100, 2) + "%";
			}
			break;
		}
	}

	private void SetImage () {
		// Without an icon the Image keeps its existing sprite; otherwise the aspect fitter is set
		// to the texture's width over its height.
		if (!element.activeElement.icon) {
			return;
		}
		icon.sprite = element.activeElement.icon;
		icon.SetNativeSize ();
		icon.GetComponent<AspectRatioFitter> ().aspectMode = AspectRatioFitter.AspectMode.FitInParent;
		icon.GetComponent<AspectRatioFitter> ().aspectRatio = ((element.activeElement.icon.texture.width) / ((element.activeElement.icon.texture.height) * 1f));
	}
}
