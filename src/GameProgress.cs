using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The save: one serializable object, stored as one JSON string in PlayerPrefs and, the same string,
/// as a saved game in the cloud. Loaded on first use.
/// </summary>
public static class GameProgress {

	private const string saveName = "GameProgress";

	[Serializable]
	private class Data {
		public long gold;
		public long goldKas;
		public long lastGoldKas;
		public long income;
		public long stolenMoney;
		public long caughtStolenMoney;
		public float bestTPM;
		public int cheatCount;
		// Year 9999: no multiplier; MinValue: the permanent bonus; otherwise when the ad bonus ends.
		public DateTime multiplier = DateTime.MaxValue;
		public DateTime multiplierBarReset;
		public DateTime timRocketSpawn;
		public float timRocketSpawnTime;
		// Year 9999: never saved.
		public DateTime lastDay = DateTime.MaxValue;
		public bool catchTeamTrouble;
		public List<AutobuyElement> autobuy = new List<AutobuyElement> ();
		public List<ListJournalElement> journal = new List<ListJournalElement> ();
		public Dictionary<string, int> upgradeProgress = new Dictionary<string, int> ();
		public List<string> shopPurchased = new List<string> ();
	}

	private static Data _data;

	private static Data data {
		get {
			if (_data == null) {
				string json = PlayerPrefs.GetString (saveName);
				Use (json == string.Empty ? null : JsonConvert.DeserializeObject<Data> (json));
			}
			return _data;
		}
	}

	private static void Use (Data loaded) {
		_data = loaded ?? new Data ();
		if (loaded == null) {
			GenerateTimRocketSpawn ();
		}
		StoreConfig.current.Load ();
	}

	public static long gold { get { return data.gold; } set { data.gold = value; } }
	public static long goldKas { get { return data.goldKas; } set { data.goldKas = value; } }
	public static long lastGoldKas { get { return data.lastGoldKas; } set { data.lastGoldKas = value; } }
	public static long income { get { return data.income; } set { data.income = value; } }
	public static long stolenMoney { get { return data.stolenMoney; } set { data.stolenMoney = value; } }
	public static float bestTPM { get { return data.bestTPM; } set { data.bestTPM = value; } }
	public static int cheatCount { get { return data.cheatCount; } set { data.cheatCount = value; } }
	public static DateTime multiplier { get { return data.multiplier; } set { data.multiplier = value; } }
	public static DateTime multiplierBarReset { get { return data.multiplierBarReset; } set { data.multiplierBarReset = value; } }
	public static DateTime timRocketSpawn { get { return data.timRocketSpawn; } set { data.timRocketSpawn = value; } }
	public static float timRocketSpawnTime { get { return data.timRocketSpawnTime; } set { data.timRocketSpawnTime = value; } }
	public static DateTime lastDay { get { return data.lastDay; } set { data.lastDay = value; } }
	public static bool catchTeamTrouble { get { return data.catchTeamTrouble; } set { data.catchTeamTrouble = value; } }
	public static List<AutobuyElement> autobuy { get { return data.autobuy; } }

	public static void AddGold (long value) {
		data.gold += value;
	}

	public static void ReduceGold (long value) {
		data.gold -= value;
	}

	/// <summary>
	/// Sales go into the till and count as income.
	/// </summary>
	public static void AddGoldKas (long value) {
		data.goldKas += value;
		data.income += value;
	}

	/// <summary>
	/// The till left is the baseline of the next theft, which takes a share of the gain since.
	/// </summary>
	public static void ReduceGoldKas (long value) {
		data.goldKas -= value;
		data.lastGoldKas = data.goldKas;
	}

	public static void AddStolenMoney (long value) {
		data.stolenMoney += value;
	}

	public static void AddNotification (ListJournalElement element) {
		data.journal.Add (element);
	}

	public static void DeleteMultiplier () {
		data.multiplier = DateTime.MaxValue;
	}

	/// <summary>
	/// The thief's next visit: between TimRocketConfig's minTime and maxTime minutes from now.
	/// </summary>
	public static void GenerateTimRocketSpawn () {
		data.timRocketSpawnTime = UnityEngine.Random.Range (TimRocketConfig.current.minTime, TimRocketConfig.current.maxTime);
		data.timRocketSpawn = DateTime.UtcNow.AddMinutes (data.timRocketSpawnTime);
	}

	/// <summary>
	/// With currentMoneyBack percent chance, the money stolen since the last catch comes back as gold.
	/// </summary>
	public static void CatchTeamTrouble (bool showPopup) {
		long money = data.stolenMoney - data.caughtStolenMoney;
		if (money <= 0 || UnityEngine.Random.Range (0, 100) >= TimRocketConfig.current.currentMoneyBack) {
			return;
		}
		data.caughtStolenMoney = data.stolenMoney;
		AddGold (money);
		AddNotification (new ListJournalElement ("Team X caught", money, 0));

		if (showPopup) {
			Popup.Create (400, "Team X caught!", "The security caught Team X and got back\n" + Utills.NominalToString (money), null,
			              new PopupButtonElement ("Hore!"));
		}
	}

	/// <summary>
	/// The multiplier bar falls back to level 1 after some idle seconds from now.
	/// </summary>
	public static void SetMultiplierBarReset () {
		data.multiplierBarReset = DateTime.UtcNow.AddSeconds (GameConfig.current.multiplierTap.resetTime);
	}

	public static int GetUpgradeProgress (string id) {
		int count;
		return data.upgradeProgress.TryGetValue (id, out count) ? count : 0;
	}

	public static void SetUpgradeProgress (string id, int count) {
		data.upgradeProgress [id] = count;
	}

	/// <summary>
	/// Records a claimed offer.
	/// </summary>
	public static void ShopPurchased (string bundleID) {
		data.shopPurchased.Add (bundleID);
	}

	public static bool IsShopPurchased (string bundleID) {
		return data.shopPurchased.Contains (bundleID);
	}

	public static void SaveToDisk () {
		data.lastDay = DateTime.UtcNow;
		PlayerPrefs.SetString (saveName, JsonConvert.SerializeObject (data));
	}

	/// <summary>
	/// The playing time is the save's time, so the newest copy wins a conflict. Pushing the copy up
	/// keeps the time the player left, which the restart reads; only a copy never saved is stamped.
	/// </summary>
	public static void SaveToCloud () {
		if (data.lastDay.Year == 9999) {
			SaveToDisk ();
		}
		GooglePlayServices.Save (saveName, new TimeSpan (data.lastDay.Ticks), JsonConvert.SerializeObject (data));
	}

	/// <summary>
	/// The newer copy wins; needUpdate when the local copy is newer or the cloud has none.
	/// </summary>
	public static void LoadFromCloud (Callback<bool, bool> done) {
		GooglePlayServices.Load (saveName, (bool success, string json) => {
			if (!success) {
				done (false, false);
				return;
			}

			Data cloud = json == string.Empty ? null : JsonConvert.DeserializeObject<Data> (json);
			bool localNewer = data.lastDay.Year != 9999 && (cloud == null || data.lastDay > cloud.lastDay);
			if (cloud != null && !localNewer && cloud.lastDay != data.lastDay) {
				Use (cloud);
			}
			done (true, cloud == null || localNewer);
		});
	}
}
