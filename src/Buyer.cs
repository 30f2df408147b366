using System;
using UnityEngine;

/// <summary>
/// Walks to the seller, buys its items into the till, is served by a nurse and leaves. A buyer that is
/// always on screen stays and buys again whenever its auto-buy time comes.
/// </summary>
public class Buyer : MonoBehaviour {

	public enum ActionType { DEFAULT, LEFT_SELLER }

	public float moveDuration = 0.5f;
	public float startX = 3;

	private BuyerElement element;
	private AutobuyElement autobuy;
	private bool staying;

	public static Buyer Create (BuyerType type, AutobuyElement autobuy, ActionType action) {
		Buyer buyer = GameObjectConfig.Instance ("Buyer", GameControl.current.peopeSpawn).GetComponent<Buyer> ();
		buyer.element = BuyerConfig.GetBuyerElement (type);
		buyer.autobuy = autobuy;
		// LEFT_SELLER buyers come in from the left of the seller.
		if (action == ActionType.LEFT_SELLER) {
			buyer.startX = -buyer.startX;
		}
		return buyer;
	}

	void Start () {
		Timer.Play (gameObject, moveDuration, false, (float progress) => {
			transform.localPosition = new Vector2 (startX - startX * progress, 0);
		}, () => {
			Buy ();
			if (element.alwaysOnScreen && autobuy != null) {
				staying = true;
			} else {
				Timer.Play (gameObject, moveDuration, false, (float progress) => {
					transform.localPosition = new Vector2 (startX * progress, 0);
				}, () => {
					Destroy (gameObject);
				});
			}
		});
	}

	void Update () {
		if (staying && DateTime.UtcNow >= autobuy.time) {
			autobuy.time = DateTime.UtcNow.AddSeconds (BuyerConfig.GetTimer (element));
			Buy ();
		}
	}

	/// <summary>
	/// Pays price times purchases, times the bar's multiplier, times 2 while a 2x bonus is on.
	/// </summary>
	private void Buy () {
		float price = 0;
		foreach (ItemType type in element.itemBuy) {
			price += ItemConfig.GetItemElement (type).currentPrice;
		}

		float gold = price * GameConfig.GetPurchase (element.buyCount) * MultiplierBar.multiplier;
		if (GameProgress.multiplier == DateTime.MinValue || GameProgress.multiplier.Year != 9999 && GameProgress.multiplier > DateTime.UtcNow) {
			gold *= 2;
		}

		GameProgress.AddGoldKas ((long) gold);
		Nurse.PlayAnimation ();
	}
}
