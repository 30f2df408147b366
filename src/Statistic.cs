/*
 * Singleton panel of stat texts. Awake keeps each child Text's design-time string as a label
 * prefix, and the static setters append the current value, doing nothing when no panel exists.
 * Income and stolen money are also posted to Google Play leaderboards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Statistic : MonoBehaviour {

	private static Statistic current;
	private Text income;
	private Text averagePurchase;
	private Text stolenMoney;
	private Text newBuyerTimer;
	private Text customer;
	private Text record;

	private string sIncome;
	private string sAveragePurchase;
	private string sStolenMoney;
	private string sNewBuyerTimer;
	private string sCustomer;
	private string sRecord;

	private long lastIncome;
	private long lastStolenMoney;
	private Timer incomeTimer;

	void Awake () {
		// The last Statistic to wake becomes the one that all static setters write to.
		current = this;
		// Each child must exist under these exact names; otherwise FindChild returns null and
		// GetComponent throws.
		income = transform.FindChild ("Income").GetComponent<Text> ();
		averagePurchase = transform.FindChild ("AveragePurchase").GetComponent<Text> ();
		stolenMoney = transform.FindChild ("StolenMoney").GetComponent<Text> ();
		newBuyerTimer = transform.FindChild ("NewBuyerTimer").GetComponent<Text> ();
		customer = transform.FindChild ("Customer").GetComponent<Text> ();
		record = transform.FindChild ("Record").GetComponent<Text> ();

		// Keeping the original texts lets every refresh rebuild the label plus the value, instead
		// of appending to the previous value.
		sIncome = income.text;
		sAveragePurchase = averagePurchase.text;
		sStolenMoney = stolenMoney.text;
		sNewBuyerTimer = newBuyerTimer.text;
		sCustomer = customer.text;
		sRecord = record.text;
	}

	public static void SetTextIncome () {
		if (!current) {
			return;
		}
		current.income.text = current.sIncome + Utills.NominalToString (GameProgress.income);
		// The first call starts one repeating 30-second timer; the posted score only goes up, since
		// it posts just when income passes the last sent value.
		if (current.incomeTimer) {
			return;
		}
		current.incomeTimer = Timer.Play (current.gameObject, 30f, true, null, delegate {
			if (current.lastIncome < GameProgress.income) {
				current.lastIncome = GameProgress.income;
				GooglePlayServices.PostToLeaderboard ("LEADERBOARD_INCOME_ID", GameProgress.income, null);
			}
		});
	}

	public static void SetTextAveragePurchase () {
		if (current) {
			current.averagePurchase.text = current.sAveragePurchase + GameConfig.averagePurchase;
		}
	}

	public static void SetTextStolenMoney () {
		if (!current) {
			return;
		}
		current.stolenMoney.text = current.sStolenMoney + Utills.NominalToString (GameProgress.stolenMoney);

		// Unlike income, stolen money is posted at once on each increase. lastStolenMoney starts
		// at 0, so the first nonzero total is posted.
		if (current.lastStolenMoney < GameProgress.stolenMoney) {
			current.lastStolenMoney = GameProgress.stolenMoney;
			GooglePlayServices.PostToLeaderboard ("LEADERBOARD_STOLEN_MONEY_ID", GameProgress.stolenMoney, null);
		}
	}

	public static void SetTextNewBuyerTimer () {
		if (current) {
			// The timer shown is always the TRACE buyer's.
			current.newBuyerTimer.text = current.sNewBuyerTimer + BuyerConfig.GetTimer (BuyerConfig.GetBuyerElement (BuyerType.TRACE));
		}
	}

	public static void SetTextRecord () {
		if (current) {
			current.record.text = current.sRecord + GameProgress.bestTPM;
		}
	}
}
