/*
 * Whole-game scenarios, each driven through Play's helpers: Open loads a scene, Tap and Click
 * press the screen or a named button and step a frame, and Frames steps time. The checks read
 * GameProgress statics, PlayerPrefs, the joined on-screen text and the sounds that are playing.
 * The base constructor gives each test its own save folder and resets the game's statics. Restart
 * keeps that folder, so a test can save, restart and check what a new run reads back. Tests run
 * one at a time, as Play's assembly attribute sets.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One short test a job the game offers.</summary>
public class JobTests : Play
{
	[Fact]
	public void StartUpSignsInLoadsTheCloudCopyAndOpensGameplay ()
	{
		// Deleting the local prefs file after the cloud save leaves the cloud copy as the only
		// source of the 500 gold when StartUp runs the splash.
		SignIn ();
		GameProgress.AddGold (500);
		GameProgress.SaveToCloud ();
		File.Delete (Path.Combine (dir, "PlayerPrefs.json"));
		Restart ();

		StartUp ();
		Assert.True (GooglePlayServices.authenticated);
		Assert.Equal (500, GameProgress.gold);
	}

	[Fact]
	public void TapSellsOncePerIntervalWithTheTapEffect ()
	{
		Open ("Gameplay");
		Tap ();
		// A second press at (1,1) comes 0.05 s after the tap, inside the sale interval. The tap
		// effect named Tap appears, but after ten frames the till holds one sale of 10.
		EngineHost.PressMouse (new Vector3 (1, 1, 0));
		Frames (1, 0.05f);
		Assert.NotNull (GameObject.FindObjectsOfType<Transform> ().FirstOrDefault (t => t.name == "Tap"));
		Frames (10);
		Assert.Equal (10, GameProgress.goldKas);
	}

	[Fact]
	public void CollectMovesTheTillToGoldAndAnEmptyTillFails ()
	{
		Open ("Gameplay");
		// Collect moves the whole 70 from the till to gold. A second Collect on the empty till
		// plays the buy fail sound.
		GameProgress.AddGoldKas (70);
		Click ("Collect");
		Assert.Equal (70, GameProgress.gold);
		Assert.Equal (0, GameProgress.goldKas);
		Assert.Contains ("Gold: 70", Screen);
		Click ("Collect");
		Assert.True (Sounds ("buy fail"));
	}

	[Fact]
	public void FullBarMultipliesSalesThenLevelsUp ()
	{
		Open ("Gameplay");
		// Filling the bar takes baseTap taps. The next tap sells 11 where a plain tap sells 10.
		// After 100 frames of 0.1 s the multiplier is back to 1 and CurrentLevel has moved to 2.
		for (int i = 0; i < GameConfig.current.multiplierTap.baseTap; i++) Tap ();
		Frames (10);
		long till = GameProgress.goldKas;
		Tap ();
		Frames (10);
		Assert.Equal (11, GameProgress.goldKas - till);
		Frames (100);
		Assert.Equal (1, MultiplierBar.multiplier);
		Assert.Equal (2, PlayerPrefs.GetInt ("CurrentLevel"));
	}

	[Fact]
	public void HealingMachineAddsAnAutoBuyerThatFillsTheTill ()
	{
		Open ("Gameplay");
		// With 50 gold, the sixth Upgrade button in the Store buys a TAKERU auto-buyer. It buys 25
		// at once and shows a TPM of 6.32.
		GameProgress.AddGold (50);
		Click ("Store");
		Click ("Upgrade", 6);
		Frames (10);
		Assert.Equal (BuyerType.TAKERU, GameProgress.autobuy.Single ().type);
		Assert.Equal (25, GameProgress.goldKas);
		Assert.Contains ("TPM: 6.32", Screen);
		Assert.Equal (6.32f, GameProgress.bestTPM, 3);
		// Setting the buyer's due time one second into the past makes the next frames buy another
		// 25 and push the time ahead of now again.
		GameProgress.autobuy [0].time = DateTime.UtcNow.AddSeconds (-1);
		Frames (10);
		Assert.Equal (50, GameProgress.goldKas);
		Assert.True (GameProgress.autobuy [0].time > DateTime.UtcNow);
	}

	[Fact]
	public void OfflineIncomeIsReportedOnStart ()
	{
		// The cloud copy is two hours old, and this run's local copy says it left an hour ago with
		// a buyer due five seconds before that. StartUp therefore credits 361 purchases of 25,
		// 9025 in all, and shows the Selling Report.
		CloudCopyFrom (-2);
		GameProgress.lastDay = DateTime.UtcNow.AddHours (-1);
		GameProgress.timRocketSpawn = DateTime.UtcNow.AddDays (1);
		GameProgress.autobuy.Add (new AutobuyElement (GameProgress.lastDay.AddSeconds (-5), BuyerType.TAKERU));
		StartUp ();
		Assert.Equal (361 * 25, GameProgress.goldKas);
		Assert.Contains ("Selling Report", Screen);
	}

	[Fact]
	public void ClockTurnedBackTakesTheLoss ()
	{
		CloudCopyFrom (-2);
		GameProgress.AddGold (10000);
		// A lastDay an hour ahead counts as a clock turned back. StartUp takes 360 purchases of 25
		// out of gold and shows the warning.
		GameProgress.lastDay = DateTime.UtcNow.AddHours (1);
		GameProgress.autobuy.Add (new AutobuyElement (DateTime.UtcNow.AddSeconds (3605), BuyerType.TAKERU));
		StartUp ();
		Assert.Equal (10000 - 360 * 25, GameProgress.gold);
		Assert.Contains ("Come on!", Screen);
	}

	[Fact]
	public void StoreUpgradeTakesTheCostAndRaisesItsEffect ()
	{
		Open ("Gameplay");
		// The first Mascot upgrade costs exactly the 100 gold. It raises the TAHU price to 11,
		// shows [1/3], adds the Mascot 1 sprite and is written to the save. The second click, with
		// no gold left, fails and leaves the count at 1.
		GameProgress.AddGold (100);
		Click ("Store");
		Click ("Upgrade", 1);
		Assert.Equal (0, GameProgress.gold);
		Assert.Equal (11, ItemConfig.GetItemElement (ItemType.TAHU).currentPrice, 3);
		Assert.Contains ("Mascot 1 [1/3]", Screen);
		Assert.Contains (Object.FindObjectsOfType<SpriteRenderer> (), r => r.name == "Mascot 1");
		Assert.Contains ("\"name\":\"Mascot\"", Saved ());
		Click ("Upgrade", 1);
		Assert.True (Sounds ("buy fail"));
		Assert.Equal (1, GameProgress.GetUpgradeProgress ("MascotLevel 1"));
	}

	[Fact]
	public void ShopOffersPayRevenueOnceAndTheDoubleIsPermanent ()
	{
		Open ("Gameplay");
		Click ("Shop");
		// The first offer refuses while there is no auto-buyer. With one, it pays 8640 purchases
		// of 25 once and then leaves the list. The second offer costs 5000 and sets multiplier to
		// DateTime.MinValue, and the reopened Shop no longer offers it.
		Click ("Buy", 1);
		Assert.Contains ("Don't have auto-buyer yet", Screen);
		GameProgress.autobuy.Add (new AutobuyElement (DateTime.UtcNow, BuyerType.TAKERU));
		Click ("Buy", 1);
		Click ("Collect!");
		Assert.Equal (8640 * 25, GameProgress.gold);
		Assert.DoesNotContain ("Tahu Maker", Screen);
		GameProgress.gold = 5000;
		Click ("Buy", 2);
		Assert.Equal (DateTime.MinValue, GameProgress.multiplier);
		Assert.Equal (0, GameProgress.gold);
		Click ("Shop");
		Assert.DoesNotContain ("Double Income", Screen);
	}

	[Fact]
	public void ThiefStealsHisShareSoundsTheAlarmAndLeaves ()
	{
		// Security level 1 is saved and loaded before the scene opens, so the thief uses its
		// settings. The till ends at 500 - 100 + 600 = 1000.
		GameProgress.SetUpgradeProgress ("SecurityLevel 1", 1);
		StoreConfig.current.Load ();
		Open ("Gameplay");
		GameProgress.AddGoldKas (500);
		GameProgress.ReduceGoldKas (100);
		GameProgress.AddGoldKas (600);
		GameProgress.timRocketSpawn = DateTime.UtcNow.AddSeconds (-1);
		Frames (30);
		// The expected theft is 600 divided by the spawn time, times 30 frames, times 0.2,
		// truncated to long. The till loses exactly that amount and the screen shows it negated.
		long stolen = (long) (600 / GameProgress.timRocketSpawnTime * 30 * 0.2f);
		Assert.Equal (stolen, GameProgress.stolenMoney);
		Assert.Equal (1000 - stolen, GameProgress.goldKas);
		Assert.True (Sounds ("alarm"));
		Assert.Contains ("-" + stolen, Screen);
		Assert.Equal ("Enemy", Object.FindObjectsOfType<SecurityAnimation> ().First ().GetComponent<Animator> ().trigger);
		Assert.Contains ("\"name\":\"Team X\"", Saved ());
		// After 21 more frames the thief is gone and the alarm has stopped.
		Frames (21);
		Assert.Empty (Object.FindObjectsOfType<TimRocket> ());
		Assert.False (Sounds ("alarm"));
	}

	[Fact]
	public void HourlyCatchBringsStolenMoneyBack ()
	{
		Open ("Gameplay");
		// With a money-back rate of 0 a catch returns nothing. At 100, two catches return the 400
		// stolen and no more.
		GameProgress.AddStolenMoney (400);
		TimRocketConfig.current.currentMoneyBack = 0;
		GameProgress.CatchTeamTrouble (true);
		Assert.Equal (0, GameProgress.gold);
		TimRocketConfig.current.currentMoneyBack = 100;
		GameProgress.CatchTeamTrouble (true);
		GameProgress.CatchTeamTrouble (true);
		Assert.Equal (400, GameProgress.gold);
		Frames (1);
		Assert.Contains ("Team X caught!", Screen);
	}

	[Fact]
	public void AdBonusDoublesSalesForFourHours ()
	{
		Open ("Gameplay");
		// Watching the ad through Tonton returns to Gameplay with the bonus four hours ahead and a
		// countdown starting at 03:59:5. The Ads button is hidden, and a tap sells 20 instead of
		// 10.
		Click ("Ads");
		Click ("Tonton");
		Frames (3);
		Assert.Equal ("Gameplay", SceneManager.GetActiveScene ().name);
		Assert.Contains ("2x bonus selling for 4 Jam", Screen);
		Assert.InRange (GameProgress.multiplier, DateTime.UtcNow.AddHours (3.9), DateTime.UtcNow.AddHours (4));
		Assert.Contains ("03:59:5", Screen);
		Assert.False (Shows ("Ads"));
		Tap ();
		Frames (10);
		Assert.Equal (20, GameProgress.goldKas);
	}

	[Fact]
	public void MinigameOneCountsTahuAndReturns ()
	{
		Open ("Gameplay");
		// One frame of 15 minutes comes before Play opens Minigame1.
		Frames (1, 15 * 60);
		Click ("Play");
		Frames (1);
		Assert.Equal ("Minigame1", SceneManager.GetActiveScene ().name);
		Click ("Play");
		// Eleven taps count 12 tahu. After 100 more frames a tap no longer counts, and Finish
		// returns to Gameplay.
		for (int i = 0; i < 11; i++) Tap ();
		Assert.Equal (12, Minigame1Userdata.tahuCount);
		Assert.Contains ("1 Tap = 2 Tahu", Screen);
		Frames (100);
		Tap ();
		Assert.Equal (12, Minigame1Userdata.tahuCount);
		Click ("Finish");
		Frames (1);
		Assert.Equal ("Gameplay", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void ProgressIsSavedOnTimerPauseAndQuit ()
	{
		Open ("Gameplay");
		// Three ways to save are checked. The 15-second frame saves gold 1, so the 2 set
		// afterwards is lost on restart. Pause saves 3, and Application.Quit saves 4.
		GameProgress.gold = 1;
		Frames (1, 15);
		GameProgress.gold = 2;
		Restart ();
		Assert.Equal (1, GameProgress.gold);
		Open ("Gameplay");
		GameProgress.gold = 3;
		EngineHost.Pause ();
		Restart ();
		Assert.Equal (3, GameProgress.gold);
		Open ("Gameplay");
		GameProgress.gold = 4;
		Application.Quit ();
		Restart ();
		Assert.Equal (4, GameProgress.gold);
	}

	[Fact]
	public void SettingsSignInShowsPlayGamesAndCloudSaveStores ()
	{
		Open ("Gameplay");
		Click ("Settings");
		// Achievements stays hidden until Sign In. Cloud Save followed by Save writes the progress
		// JSON under SavedGames in the save folder.
		Assert.False (Shows ("Achievements"));
		Click ("Sign In");
		Click ("Achievements");
		Click ("Leaderboard");
		GameProgress.gold = 42;
		Click ("Cloud Save");
		Click ("Save");
		Assert.Contains ("\"gold\":42", File.ReadAllText (Path.Combine (dir, "SavedGames", "GameProgress")));
	}

	[Fact]
	public void StatisticsShowAndPostToLeaderboards ()
	{
		SignIn ();
		Open ("Gameplay");
		GameProgress.AddGoldKas (500);
		GameProgress.AddStolenMoney (70);
		Click ("Settings");
		// Opening Settings shows the statistics and posts stolen money at once. A second click
		// must not add a second Timer, and a 30-second frame then posts the income.
		Assert.Contains ("Income: 500", Screen);
		Assert.Contains ("Stolen money: 70", Screen);
		Assert.Equal (70, PlayGamesPlatform.Instance.scores ["LEADERBOARD_STOLEN_MONEY_ID"]);
		Click ("Settings");
		Assert.Single (Object.FindObjectsOfType<Statistic> ().Single ().gameObject.GetComponentsInChildren<Timer> ());
		Frames (1, 30);
		Assert.Equal (500, PlayGamesPlatform.Instance.scores ["LEADERBOARD_INCOME_ID"]);
	}

	[Fact]
	public void BackKeyAsksToQuitAndQuitsOnTheSplash ()
	{
		Open ("Gameplay");
		GameProgress.gold = 9;
		// Releasing Escape in Gameplay asks first, and Yes quits with gold 9 saved. On the splash,
		// Escape quits straight away.
		EngineHost.ReleaseKey (KeyCode.Escape);
		Frames (1);
		Assert.Contains ("Do you want to quit?", Screen);
		Click ("Yes");
		Assert.True (EngineHost.quit);
		Restart ();
		Assert.Equal (9, GameProgress.gold);
		Open ("Splash");
		EngineHost.ReleaseKey (KeyCode.Escape);
		Frames (1);
		Assert.True (EngineHost.quit);
	}

	[Fact]
	public void AchievementsUnlockOnlyWhenMet ()
	{
		SignIn ();
		Open ("Gameplay");
		var unlocked = PlayGamesPlatform.Instance.achievements;
		// Each achievement is first tried just short of its condition: theft 5, a till of
		// 999,999,999 collected, and 999 calls. Then theft 0, the 1000th call and one more gold
		// collected, a billion in all, unlock all three.
		AchievementUnlock.TheftIsNotAllowed (5);
		GameProgress.AddGoldKas (999999999);
		Click ("Collect");
		for (int i = 1; i < 1000; i++) AchievementUnlock.DonotCrushYourScreen ();
		Assert.Empty (unlocked);
		AchievementUnlock.TheftIsNotAllowed (0);
		AchievementUnlock.DonotCrushYourScreen ();
		GameProgress.AddGoldKas (1);
		Click ("Collect");
		Assert.Equal (3, unlocked.Count);
	}

	[Fact]
	public void SavedGamesRoundTripAndFailWithoutSignIn ()
	{
		Open ("Gameplay");
		(bool, string) answer = (true, "x");
		GooglePlayServices.Load ("slot", (ok, data) => answer = (ok, data));
		Assert.Equal ((false, ""), answer);
		SignIn ();
		GooglePlayServices.Save ("slot", TimeSpan.Zero, "saved");
		GooglePlayServices.ShowSavedGamesUI ((ok, data) => answer = (ok, data));
		Assert.Equal ((true, "saved"), answer);
		GooglePlayServices.DeleteGameData ("slot");
		GooglePlayServices.Load ("slot", (ok, data) => answer = (ok, data));
		Assert.Equal ((true, ""), answer);
	}

	[Fact]
	public void MinigameTwoRewardGoesIntoTheTill ()
	{
		// Minigame2's income and hit count, set before Gameplay opens, go into the till and the
		// report.
		Minigame2Userdata.income = 300;
		Minigame2Userdata.hitCount = 7;
		Open ("Gameplay");
		Assert.Equal (300, GameProgress.goldKas);
		Assert.Contains ("as much as 7 times", Screen);
	}

	[Fact]
	public void DebugLogKeepsTheLastCountLines ()
	{
		Open ("Gameplay");
		GameObject log = new GameObject ("Log");
		Text text = log.AddComponent<Text> ();
		log.AddComponent<DebugUI> ();
		// After two lines are logged, the text holds only the last one.
		DebugUI.Log ("a");
		DebugUI.Log ("b");
		Assert.Equal ("b\n", text.text);
	}

	[Fact]
	public void SpriterAppliesTheMaterialToHiddenSpritesAndTheSorterLeaves ()
	{
		Open ("Gameplay");
		GameObject entity = new GameObject ("Entity");
		GameObject hidden = new GameObject ("Hidden");
		hidden.transform.SetParent (entity.transform);
		// The child is inactive, so the check shows ApplyMaterial reaches inactive sprites.
		// SortingOrderUpdate removes itself after one frame.
		hidden.SetActive (false);
		SpriteRenderer sprite = hidden.AddComponent<SpriteRenderer> ();
		Spriter2Unity.Runtime.SpriterEntity spriter = entity.AddComponent<Spriter2Unity.Runtime.SpriterEntity> ();
		spriter.SpriteMaterial = new Material ();
		spriter.ApplyMaterial ();
		Assert.Same (spriter.SpriteMaterial, sprite.material);
		entity.AddComponent<Spriter2Unity.Runtime.SortingOrderUpdate> ();
		Frames (1);
		Assert.Null (entity.GetComponent<Spriter2Unity.Runtime.SortingOrderUpdate> ());
	}

	/// <summary>
	/// Exposes the base class's protected steps: SetCurrentUpgrade with the "up" prefix, then
	/// AddListDetail to build rows under parentUpgrade.
	/// </summary>
	private class UpgradePanel : _SuperUpgrade
	{
		public void Load (UpgradeElement[] elements)
		{
			SetCurrentUpgrade (elements, "up");
			AddListDetail (elements);
		}
	}

	[Fact]
	public void UpgradePanelReadsSavedCountsAndBuildsTheFirstRow ()
	{
		Open ("Gameplay");
		// Element IDs are "up" plus their index, so the saved "up1" = 3 gives the second element
		// 3. The unlocked first element has no saved count, gets 1 and shows the row "Cart [1]".
		GameProgress.SetUpgradeProgress ("up1", 3);
		UpgradePanel panel = new GameObject ("Panel").AddComponent<UpgradePanel> ();
		panel.parentUpgrade = panel.transform;
		UpgradeElement[] elements = { new UpgradeElement { name = "Cart", unlock = true }, new UpgradeElement () };
		panel.Load (elements);
		Assert.Equal (new[] { 1, 3 }, elements.Select (e => e.currentUpgrade));
		Assert.Equal ("up1", elements [1].ID);
		Assert.Contains ("Cart [1]", Screen);
	}
}
