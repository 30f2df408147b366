/*
 * Registers one builder per scene with EngineHost; each builder makes its scene in code by
 * creating named GameObjects, adding components, filling their public fields and wiring buttons.
 * Names matter. Program's click command and screen listing go by GameObject names, and
 * GameObjectConfig finds prefabs by name. Gameplay first puts sound, mixers and prefabs on a
 * System object, then builds the game control, HUD, store, shop and settings, wiring each to the
 * others.
 */
using System;
using Core;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor would hold: the scenes by build index, with the inspector values their
/// scripts read and the buttons wired as a designer would, and the prefabs. Art and sound are blank
/// placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// One 1x1 sprite shared by every Picture and by TimRocket's four sprite fields.
	/// </summary>
	private static readonly Sprite blank = Sprite.Create (new Texture2D (1, 1), new Rect (0, 0, 1, 1), Vector2.zero);

	public static void Register ()
	{
		// These names must match the ones passed to _Scene.ChangeScene, such as "Minigame1" from
		// Minigame1Spawner and "Gameplay" from MinigameAdsControl.
		EngineHost.AddScene ("Splash", BuildSplash);
		EngineHost.AddScene ("Gameplay", BuildGameplay);
		EngineHost.AddScene ("Minigame1", BuildMinigame1);
		// This scene holds a single object, whose MinigameAdsControl plays the advert on Start.
		EngineHost.AddScene ("MinigameAds", () => Make ("MinigameAds").AddComponent<MinigameAdsControl> ());
	}

	private static GameObject Make (string name, Transform parent = null)
	{
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent);
		return go;
	}

	/// <summary>
	/// Text starts empty. Program's screen print skips empty Text, so such a label shows only once
	/// something writes to it.
	/// </summary>
	private static Text Label (string name, Transform parent, string text = "")
	{
		Text label = Make (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The GameObject's name is what Program's click command matches. The object is returned so a
	/// caller can put a label under it or keep it in a field.
	/// </summary>
	private static GameObject Button (string name, Transform parent, UnityAction action)
	{
		GameObject go = Make (name, parent);
		go.AddComponent<Button> ().onClick.AddListener (action);
		return go;
	}

	/// <summary>
	/// A picture made with active false stays hidden until something turns it on. The store's
	/// mascot and CCTV images start this way.
	/// </summary>
	private static SpriteRenderer Picture (string name, Transform parent = null, bool active = true)
	{
		SpriteRenderer picture = Make (name, parent).AddComponent<SpriteRenderer> ();
		picture.sprite = blank;
		picture.gameObject.SetActive (active);
		return picture;
	}

	// A list row's icon, title, description and cost.
	private static (Image, Text, Text, Text) RowParts (Transform row)
	{
		Image icon = Make ("Icon", row).AddComponent<Image> ();
		icon.gameObject.AddComponent<AspectRatioFitter> ();
		return (icon, Label ("Title", row), Label ("Description", row), Label ("Cost", row));
	}

	private static void BuildSplash ()
	{
		GameObject root = Make ("Splash");
		GameObject loading = Make ("Loading", root.transform);
		Splash splash = root.AddComponent<Splash> ();
		splash.loadingProgress = loading.AddComponent<Image> ();
		splash.loadingProgress.fillAmount = 0;
		Label ("Loading Text", loading.transform, "Loading...");
	}

	private static void BuildGameplay ()
	{
		// The MainCamera tag is what Unity's Camera.main looks for.
		Make ("Main Camera").AddComponent<Camera> ().gameObject.tag = "MainCamera";
		Make ("Alarm Spawn").tag = "Alarm Spawn";

		GameObject system = Make ("System");
		// Six named mono clips of 44100 samples at 44100 Hz, so each is one second long.
		system.AddComponent<SoundEffectPlayer> ().clips = Array.ConvertAll (new[] { "click", "buy", "buy fail", "collect", "alarm", "team X steal money" },
			clip => AudioClip.Create (clip, 44100, 1, 44100, false));
		system.AddComponent<AudioMixerMaster> ().mixers = new[] { new AudioMixer ("Mix", "Alarm") };
		// GameObjectConfig.Instance looks these up by name, so the order doesn't matter but the
		// names do; Buyer.Create asks for "Buyer".
		system.AddComponent<GameObjectConfig> ().prefabs = new[] { EngineHost.Prefab (Make ("Tap")), BuyerPrefab (), TimRocketPrefab (), EngineHost.Prefab (Make ("Alarm Effect")) };
		UpgradeData.upgradeListDetailObject = UpgradeRowPrefab ();

		GameObject control = Make ("GameControl");
		GameControl gameControl = control.AddComponent<GameControl> ();
		// Buyer.Create parents each new buyer under People Spawn.
		gameControl.peopeSpawn = Make ("People Spawn").transform;
		gameControl.goldSpawn = Make ("Gold Spawn").transform;
		gameControl.adsButton = Make ("Ads");
		gameControl.adsButton.AddComponent<Button> ();
		gameControl.adsButton.AddComponent<MultiplierAdsButton> ();
		control.AddComponent<Autobuy> ();

		GameObject hud = Make ("HUD");
		UIDetail detail = hud.AddComponent<UIDetail> ();
		detail.gold = Label ("Gold", hud.transform);
		detail.goldKas = Label ("Till", hud.transform);
		detail.tpm = Label ("TPM", hud.transform);
		// HUD buttons call GameControl and panel methods directly, so "click Collect" runs
		// CollectGold.
		Button ("Collect", hud.transform, gameControl.CollectGold);

		GameObject bar = Make ("Multiplier Bar");
		bar.AddComponent<MultiplierBar> ().bar = Make ("Fill", bar.transform).AddComponent<Image> ();
		GameObject adsUI = Make ("Multiplier Ads");
		Label ("Countdown", adsUI.transform);
		adsUI.AddComponent<MultiplierAdsUI> ();

		// Three nurse pictures, each with an animated Body child; only the first one's
		// SpriteRenderer goes to the store below.
		Nurse nurse = Make ("Nurses").AddComponent<Nurse> ();
		nurse.nurse = new GameObject[3];
		for (int i = 0; i < nurse.nurse.Length; i++) {
			nurse.nurse [i] = Picture ("Nurse " + (i + 1), nurse.transform).gameObject;
			Make ("Body", nurse.nurse [i].transform).AddComponent<Animator> ();
		}

		// The two guards start active, and this same array becomes the store's SECURITY images.
		SpriteRenderer[] guards = new SpriteRenderer[2];
		for (int i = 0; i < guards.Length; i++) {
			guards [i] = Picture ("Guard " + (i + 1));
			guards [i].gameObject.AddComponent<Animator> ();
			guards [i].gameObject.AddComponent<SecurityAnimation> ();
		}

		Store store = Make ("Store").AddComponent<Store> ();
		GameObject storePanel = Panel ("Store Panel", store);
		store.listObject = StoreRowPrefab ();
		store.Refresh ();
		// position is indexed by casting StoreType to int, so each store type gets its own set of
		// images.
		store.position [(int) StoreType.MASCOT].image = new[] { Picture ("Mascot 1", null, false), Picture ("Mascot 2", null, false), Picture ("Mascot 3", null, false) };
		store.position [(int) StoreType.CCTV].image = new[] { Picture ("Cctv 1", null, false), Picture ("Cctv 2", null, false) };
		store.position [(int) StoreType.SECURITY].image = guards;
		store.position [(int) StoreType.NURSE].image = new[] { nurse.nurse [0].GetComponent<SpriteRenderer> () };
		store.position [(int) StoreType.FENCE].image = new[] { Picture ("Fence") };
		store.position [(int) StoreType.HEALING_MACHINE].image = new[] { Picture ("Healing Machine") };
		// The panel is shown first, then Active fills its rows, then the store's sound plays.
		Button ("Store", hud.transform, () => {
			storePanel.SetActive (true);
			store.Active ();
			store.PlaySound ();
		});

		Shop shop = Make ("Shop").AddComponent<Shop> ();
		GameObject shopPanel = Panel ("Shop Panel", shop);
		shop.listObject = ShopRowPrefab ();
		// Shop.Active leaves out offers already claimed, and leaves out Double Income once the
		// permanent bonus is set.
		Button ("Shop", hud.transform, () => {
			shopPanel.SetActive (true);
			shop.Active ();
		});

		GameObject settingPanel = Make ("Setting");
		Setting setting = settingPanel.AddComponent<Setting> ();
		setting.parentUpgrade = Make ("Upgrades", settingPanel.transform).transform;
		GameObject statistic = Make ("Statistic", settingPanel.transform);
		// Each statistic label starts with its caption, so Program's screen print lists it from
		// the start.
		Label ("Income", statistic.transform, "Income: ");
		Label ("AveragePurchase", statistic.transform, "Average purchase: ");
		Label ("StolenMoney", statistic.transform, "Stolen money: ");
		Label ("NewBuyerTimer", statistic.transform, "New buyer timer: ");
		Label ("Customer", statistic.transform, "Customer: ");
		Label ("Record", statistic.transform, "Record TPM: ");
		statistic.AddComponent<Statistic> ();
		// Sign In stays outside buttonGPServices; the other three buttons are kept in that array
		// for Setting.
		Button ("Sign In", settingPanel.transform, setting.Authen);
		setting.buttonGPServices = new[] {
			Button ("Achievements", settingPanel.transform, setting.Achievement),
			Button ("Leaderboard", settingPanel.transform, setting.Leaderboard),
			Button ("Cloud Save", settingPanel.transform, setting.SavedGames),
		};
		Button ("Close", settingPanel.transform, () => settingPanel.SetActive (false));
		Button ("Settings", hud.transform, setting.Active);
	}

	// A hidden panel holding the list's content and a Close button.
	private static GameObject Panel (string name, SuperUpgrade list)
	{
		// The panel is a child of the list's object. It gets its Content, where the rows go, and a
		// Close button before it is hidden. While hidden, its buttons drop out of
		// FindObjectsOfType and Program's click until the panel is opened.
		GameObject panel = Make (name, list.transform);
		list.content = Make ("Content", panel.transform).transform;
		Button ("Close", panel.transform, () => panel.SetActive (false));
		panel.SetActive (false);
		return panel;
	}

	private static GameObject BuyerPrefab ()
	{
		// Named "Buyer" so that Buyer.Create finds it through GameObjectConfig.
		GameObject buyer = Picture ("Buyer").gameObject;
		buyer.AddComponent<Buyer> ();
		return EngineHost.Prefab (buyer);
	}

	private static GameObject TimRocketPrefab ()
	{
		// Money is a separate prefab held by the rocket; Money.Set writes its Amount label through
		// GetComponentInChildren.
		GameObject money = Make ("Money");
		money.AddComponent<Money> ();
		Label ("Amount", money.transform);
		GameObject rocket = Picture ("TimRocket").gameObject;
		TimRocket timRocket = rocket.AddComponent<TimRocket> ();
		timRocket.money = EngineHost.Prefab (money);
		timRocket.moveToSeller = timRocket.steal = timRocket.leftSellerWithMoney = timRocket.leftSellerWithoutMoney = blank;
		return EngineHost.Prefab (rocket);
	}

	private static GameObject StoreRowPrefab ()
	{
		StoreList list = Make ("Store Row").AddComponent<StoreList> ();
		(list.icon, list.title, list.description, list.cost) = RowParts (list.transform);
		// The button's label is a child named Text and is kept as buttonText; the button calls
		// this row's Upgrade.
		list.buttonText = Label ("Text", Button ("Upgrade", list.transform, list.Upgrade).transform);
		return EngineHost.Prefab (list.gameObject);
	}

	private static GameObject ShopRowPrefab ()
	{
		ShopListDetail list = Make ("Shop Row").AddComponent<ShopListDetail> ();
		(list.icon, list.title, list.description, list.cost) = RowParts (list.transform);
		list.buttonText = Label ("Text", Button ("Buy", list.transform, list.Buy).transform);
		return EngineHost.Prefab (list.gameObject);
	}

	private static GameObject UpgradeRowPrefab ()
	{
		// Upgrade rows get the same four parts as the other rows, but no button.
		UpgradeListDetail list = Make ("Upgrade Row").AddComponent<UpgradeListDetail> ();
		(list.icon, list.title, list.description, list.cost) = RowParts (list.transform);
		return EngineHost.Prefab (list.gameObject);
	}

	private static void BuildMinigame1 ()
	{
		GameObject root = Make ("Minigame1");
		Minigame1Control control = root.AddComponent<Minigame1Control> ();
		control.duration = 10;
		control.baseTapNeed = 10;
		control.baseTahuPerTap = 1;
		control.bar = Make ("Bar", root.transform).AddComponent<Image> ();
		control.txtDetail = Label ("Detail", root.transform);
		control.txtCount = Label ("Count", root.transform);
		control.txtTapValue = Label ("Tap Value", root.transform);
		control.txtTimer = Label ("Timer", root.transform);
		control.txtIncome = Label ("Income", root.transform);
		// The Finish object is kept in buttonFinish; clicking it calls BackToGame.
		Button ("Play", root.transform, control.Play);
		control.buttonFinish = Button ("Finish", root.transform, control.BackToGame);
	}
}
