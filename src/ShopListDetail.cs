/*
 * One shop row: Set stores a ShopElement and fills the texts and icon, and Buy acts according to
 * shopType. Install-reward rows estimate the revenue the auto-buyers would earn over shopValue
 * days, add it as gold after confirmation, record the bundle ID and remove the row. The
 * double-income row spends gold and sets GameProgress.multiplier to DateTime.MinValue, which
 * GetIncome treats as a permanent 2x.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopListDetail : MonoBehaviour {
	public Text title;
	public Text description;
	public Text buttonText;
	public Text cost;
	public Image icon;

	//############################################################################

	private ShopElement element;

	//############################################################################

	void Start () {
		transform.localScale = Vector2.one;
	}

	public void Set (ShopElement element) {
		this.element = element;
		SetAllText ();
		SetImage ();
	}

	public void Buy () {
		switch (element.shopType) {
		case ShopType.GET_INCOME_FROM_APPS:
		case ShopType.GET_INCOME_FROM_GAMES:
			// With no auto-buyers, GetIncome would sum nothing, so only an explanation popup is
			// shown and the reward stays available.
			if (GameProgress.autobuy.Count == 0) {
				Popup.Create (400, "Don't have auto-buyer yet", "This reward is not effective if you don't have auto-buyer yet", null, new PopupButtonElement ("Yes!"));
			} else {
				// Income is computed once, at click time, and captured by the Collect lambda, so
				// the gold added matches the amount shown even if the popup stays open.
				int income = GetIncome ();
				Popup.Create (400
					, "Selling revenue"
					, "Selling revenue for " + element.shopValue + " days:\n" + Utills.NominalToString (income)
					, null
					, new PopupButtonElement ("Collect!", () => {
						CollectIncome (income);
						AchievementUnlock.ThanksForYourSupport ();
					})
					, new PopupButtonElement ("Later!"));
			}
			break;
		case ShopType.DOUBLE_INCOME:
			// With too little gold the method returns before the purchase sound plays, and nothing
			// is taken.
			if (GameProgress.gold < element.buyCost) {
				return;
			}
			GameProgress.ReduceGold (element.buyCost);
			// DateTime.MinValue makes GetIncome's final check double every later revenue estimate.
			// The row is destroyed so the purchase cannot be repeated.
			GameProgress.multiplier = System.DateTime.MinValue;
			Popup.Create (400, "Congratulation!!!", "You got 2x bonus selling last forever", null, new PopupButtonElement ("Hore!"));
			Destroy (gameObject);
			break;
		}
		Core.SoundEffectPlayer.current.Play ("buy");
	}

	//############################################################################

	private void SetAllText () {
		switch (element.shopType) {
		case ShopType.GET_INCOME_FROM_APPS:
			cost.text = "Free";
			buttonText.text = Utills.IsAppInstalled(element.bundleID) ? "Take" : "Install";
			description.text = "Install " + element.name + " application and get selling revenue for " + element.shopValue + " day(s)";
			break;
		case ShopType.GET_INCOME_FROM_GAMES:
			cost.text = "Free";
			buttonText.text = Utills.IsAppInstalled(element.bundleID) ? "Take" : "Install";
			description.text = "Install " + element.name + " games and get selling revenue for " + element.shopValue + " day(s)";
			break;
		case ShopType.DOUBLE_INCOME:
			cost.text = Utills.NominalToString (element.buyCost);
			buttonText.text = "Buy";
			description.text = "Selling revenue increase " + element.shopValue + "x last forever";
			break;
		}
		title.text = element.name;
	}

	/// <summary>
	/// Sums auto-buyer sales over shopValue days from now. A running multiplier that ends before
	/// the window's end splits the count: time up to the multiplier is counted twice, the rest once.
	/// </summary>
	private int GetIncome () {
		System.DateTime currentTime = System.DateTime.UtcNow;
		System.DateTime futureTime = currentTime.AddDays (element.shopValue);
		float totalIncome = 0f;

		if (GameProgress.multiplier > currentTime && GameProgress.multiplier < futureTime) {
			foreach (AutobuyElement item in GameProgress.autobuy) {
				BuyerElement buyerElement = BuyerConfig.GetBuyerElement (item.type);

				double duration = Autobuy.GetDuration (GameProgress.multiplier, currentTime);
				// The cast binds before the multiply, so the count for the doubled span is
				// truncated first and then doubled: 3.7 buys becomes 6.
				int buyCount = (int) Autobuy.GetBuyCount (duration, buyerElement) * 2;

				// sisa waktu
				double defaultBuyCountDuration = Autobuy.GetRemainingSecond (duration, buyerElement);
				double durationMultiplier = Autobuy.GetDuration (futureTime, GameProgress.multiplier);
				// The GetRemainingSecond value for the doubled span is added to the span from the
				// multiplier's end to the window's end before the single-rate buys are counted.
				double futureDuration = defaultBuyCountDuration + durationMultiplier;

				buyCount += (int) Autobuy.GetBuyCount (futureDuration, buyerElement);

				float price = 0;
				foreach (ItemType itemType in buyerElement.itemBuy) {
					price += ItemConfig.GetItemElement (itemType).currentPrice;
				}

				totalIncome += buyCount * price;
			}
		} else {
			foreach (AutobuyElement item in GameProgress.autobuy) {
				double duration = Autobuy.GetDuration (futureTime, currentTime);
				int count = (int) Autobuy.GetBuyCount (duration, BuyerConfig.GetBuyerElement (item.type));

				float price = 0;
				foreach (ItemType itemType in BuyerConfig.GetBuyerElement (item.type).itemBuy) {
					price += ItemConfig.GetItemElement (itemType).currentPrice;
				}

				totalIncome += count * price;
			}
		}

		// The whole total is doubled only when the multiplier is MinValue or ends after the
		// window, and never when its year is 9999. A multiplier inside the window was already
		// doubled above, and one already past is not doubled. Example: shopValue 3 with MinValue
		// counts three days at single rate, then doubles the total.
		if (GameProgress.multiplier.Year != 9999) {
			if (GameProgress.multiplier == System.DateTime.MinValue || GameProgress.multiplier > futureTime) {
				totalIncome *= 2f;
			}
		}

		return (int) totalIncome;
	}

	private void CollectIncome (int income) {
		GameProgress.AddGold (income);
		Popup.Create (500, "Selling Report", "Congratulation\nYou got selling revenue for " + element.shopValue + " day(s) as much as\n" + Utills.NominalToString (income), null, new PopupButtonElement ("Yes"));
		GameProgress.ShopPurchased (element.bundleID);
		Destroy (gameObject);
	}

	private void SetImage () {
		if (!element.icon) {
			return;
		}
		icon.sprite = element.icon;
		icon.SetNativeSize ();
		icon.GetComponent<AspectRatioFitter> ().aspectMode = AspectRatioFitter.AspectMode.FitInParent;
		// Multiplying by 1f forces float division: a 100x200 texture gives 0.5 rather than the 0
		// that integer division would give.
		icon.GetComponent<AspectRatioFitter> ().aspectRatio = ((element.icon.texture.width) / ((element.icon.texture.height) * 1f));
	}
}
