/*
 * Checks the rules the scenarios rely on. They cover offline income from Autobuy.GetIncome with
 * the ad bonus, the seven-day cap and theft, clock-back penalties, and StoreConfig.Load over every
 * upgrade type. They also cover shop revenue, the saved-game timeout, the save round trip, the
 * idle level reset, the ad offer under a permanent bonus, and autosave. Most tests set
 * GameProgress statics directly, then call the rule or open Gameplay.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : Play
{
	/// <summary>
	/// Moves the thief 30 days out so none arrives in the window, and adds a TAKERU buyer due five
	/// seconds before lastDay.
	/// </summary>
	private static void AwaySince (DateTime lastDay)
	{
		GameProgress.timRocketSpawn = DateTime.UtcNow.AddDays (30);
		GameProgress.autobuy.Add (new AutobuyElement (lastDay.AddSeconds (-5), BuyerType.TAKERU));
	}

	[Fact]
	public void OfflineIncomeCountsAdBonusTimeTwice ()
	{
		DateTime lastDay = DateTime.UtcNow.AddHours (-1);
		AwaySince (lastDay);
		GameProgress.multiplier = DateTime.UtcNow.AddMinutes (-30);
		// Away an hour, with the bonus ending 30 minutes ago: 181 purchases doubled plus 180
		// single, each worth 25.
		Assert.Equal ((181 * 2 + 180) * 25, Autobuy.GetIncome (lastDay));
	}

	[Fact]
	public void OfflineIncomeStopsAfterSevenDays ()
	{
		DateTime lastDay = DateTime.UtcNow.AddDays (-10);
		AwaySince (lastDay);
		// Ten days away counts only seven: 60481 purchases of 25.
		Assert.Equal (60481 * 25, Autobuy.GetIncome (lastDay));
	}

	[Fact]
	public void OfflineIncomeLosesTheThiefsShare ()
	{
		DateTime lastDay = DateTime.UtcNow.AddHours (-1);
		AwaySince (lastDay);
		// A thief arrives ten minutes in with a spawn time of 20 and takes more than the lower
		// bound below. Income plus theft stays within 6 of the 9025 earned without a thief, and
		// the next spawn is moved past now.
		GameProgress.timRocketSpawn = lastDay.AddMinutes (10);
		GameProgress.timRocketSpawnTime = 20;
		long income = Autobuy.GetIncome (lastDay);
		Assert.True (GameProgress.stolenMoney > 9025 / 6 * 30 * 0.2 / 20);
		Assert.InRange (income + GameProgress.stolenMoney, 9025 - 6, 9025);
		Assert.True (GameProgress.timRocketSpawn > DateTime.UtcNow);
	}

	[Fact]
	public void ClockTurnedBackAgainWarnsHarderAndEndsTheAdBonus ()
	{
		// With one offence already counted, a clock an hour ahead shows the harsher "Really?" and
		// sets multiplier to year 9999.
		GameProgress.cheatCount = 1;
		GameProgress.lastDay = DateTime.UtcNow.AddHours (1);
		GameProgress.multiplier = DateTime.UtcNow.AddHours (2);
		Open ("Gameplay");
		Assert.Contains ("Really?", Screen);
		Assert.Equal (9999, GameProgress.multiplier.Year);
	}

	[Fact]
	public void StoreLoadAppliesEveryUpgradeType ()
	{
		// Saved counts for each upgrade. Load must apply them all, giving the prices, the theft
		// and money-back rates, the purchase averages and the buyer timer checked below. The nurse
		// level's active and last upgrade must both be Level 2.
		foreach (var (id, count) in new[] { ("MascotLevel 1", 2), ("CctvLevel 1", 2), ("SecurityLevel 1", 2), ("NurseLevel 1", 3), ("NurseLevel 2", 2),
			("FenceLevel 1", 1), ("Healing MachineLevel 1", 2), ("Healing MachineLevel 2", 2) })
			GameProgress.SetUpgradeProgress (id, count);
		StoreConfig.current.Load ();
		BuyerElement takeru = BuyerConfig.GetBuyerElement (BuyerType.TAKERU);
		Assert.Equal (14.4f, ItemConfig.GetItemElement (ItemType.TAHU).currentPrice, 3);
		Assert.Equal (18, ItemConfig.GetItemElement (ItemType.TEMPE).currentPrice, 3);
		Assert.Equal (0.16f, TimRocketConfig.current.currentGoldSteal, 3);
		Assert.Equal (20, TimRocketConfig.current.currentMoneyBack, 3);
		Assert.Equal (1.3f, GameConfig.averagePurchase, 3);
		Assert.Equal (1.5f, takeru.buyCount, 3);
		Assert.Equal (8.1f, BuyerConfig.GetTimer (takeru), 3);
		StoreLevelElement nurse = StoreConfig.current.listLevel [3];
		Assert.Equal ("Level 2", nurse.activeElement.name);
		Assert.Equal ("Level 2", nurse.lastUpgrade.name);
		Assert.True (StoreConfig.isLevelActive (StoreType.FENCE));
	}

	[Fact]
	public void ShopRevenueDoublesTheDaysABonusCovers ()
	{
		GameProgress.autobuy.Add (new AutobuyElement (DateTime.UtcNow, BuyerType.TAKERU));
		Open ("Gameplay");
		Click ("Shop");
		// A bonus ending 4 h 5 s from now doubles that part of the day's purchases: 8640 plus
		// about 1440 more. Gold therefore lands between 10079 and 10080 times 25. Under the
		// permanent bonus the offer shows 864,000.
		GameProgress.multiplier = DateTime.UtcNow.AddHours (4).AddSeconds (5);
		Click ("Buy", 1);
		Click ("Collect!");
		Assert.InRange (GameProgress.gold, 10079 * 25, 10080 * 25);
		GameProgress.multiplier = DateTime.MinValue;
		Click ("Buy", 1);
		Assert.Contains ("864,000", Screen);
	}

	/// <summary>
	/// Answers no call, so a load can only end through its own timeout.
	/// </summary>
	private class SilentClient : ISavedGameClient
	{
		public void ShowSelectSavedGameUI (string title, uint max, bool create, bool delete, Action<SelectUIStatus, ISavedGameMetadata> callback) { }
		public void OpenWithAutomaticConflictResolution (string filename, DataSource source, ConflictResolutionStrategy strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) { }
		public void CommitUpdate (ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) { }
		public void ReadBinaryData (ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback) { }
		public void Delete (ISavedGameMetadata metadata) { }
	}

	[Fact]
	public void SavedGameWithNoAnswerFailsAfterTenSeconds ()
	{
		SignIn ();
		Open ("Gameplay");
		PlayGamesPlatform.Instance.SavedGame = new SilentClient ();
		bool? answer = null;
		GooglePlayServices.Load ("slot", (ok, data) => answer = ok);
		// 99 frames of 0.1 s, 9.9 s in all, leave Load unanswered. Three more frames pass ten
		// seconds and it fails.
		Frames (99);
		Assert.Null (answer);
		Frames (3);
		Assert.False (answer);
	}

	[Fact]
	public void StartUpPushesTheLocalCopyWhenTheCloudHasNone ()
	{
		// With no cloud copy, the splash pushes the local one to SavedGames.
		StartUp ();
		Assert.True (File.Exists (Path.Combine (dir, "SavedGames", "GameProgress")));
	}

	[Fact]
	public void SaveKeepsDatesUpgradeCountsAndAutoBuyersAcrossARestart ()
	{
		// The permanent bonus MinValue, an upgrade count and a buyer's due time must all survive
		// SaveToDisk and a restart.
		DateTime due = DateTime.UtcNow.AddMinutes (5);
		GameProgress.multiplier = DateTime.MinValue;
		GameProgress.SetUpgradeProgress ("Healing MachineLevel 1", 1);
		GameProgress.autobuy.Add (new AutobuyElement (due, BuyerType.TAKERU));
		GameProgress.SaveToDisk ();
		Restart ();
		Assert.Equal (DateTime.MinValue, GameProgress.multiplier);
		Assert.Equal (1, GameProgress.GetUpgradeProgress ("Healing MachineLevel 1"));
		Assert.Equal (due, GameProgress.autobuy.Single ().time);
	}

	[Fact]
	public void IdleBarFallsBackToLevelOne ()
	{
		// Level 3 holds while the reset time is still ahead. Once it has passed, one frame drops
		// CurrentLevel to 1.
		PlayerPrefs.SetInt ("CurrentLevel", 3);
		GameProgress.SetMultiplierBarReset ();
		Open ("Gameplay");
		Frames (5);
		Assert.Equal (3, PlayerPrefs.GetInt ("CurrentLevel"));
		GameProgress.multiplierBarReset = DateTime.UtcNow.AddSeconds (-1);
		Frames (1);
		Assert.Equal (1, PlayerPrefs.GetInt ("CurrentLevel"));
	}

	[Fact]
	public void AdIsNotOfferedOverThePermanentBonus ()
	{
		// Under the permanent bonus, the ad path returns to Gameplay without replacing MinValue.
		GameProgress.multiplier = DateTime.MinValue;
		Open ("Gameplay");
		Click ("Ads");
		Click ("Tonton");
		Frames (3);
		Assert.Equal ("Gameplay", SceneManager.GetActiveScene ().name);
		Assert.Equal (DateTime.MinValue, GameProgress.multiplier);
	}

	[Fact]
	public void AutosaveRunsWhileTheAdBonusRuns ()
	{
		// While the bonus runs, a 15-second frame still writes GameProgress to PlayerPrefs.
		GameProgress.multiplier = DateTime.UtcNow.AddHours (1);
		Open ("Gameplay");
		Frames (1, 15);
		Assert.NotEqual (string.Empty, PlayerPrefs.GetString ("GameProgress"));
	}
}
