/// <summary>
/// Offers minigame 1.
/// </summary>
public static class Minigame1Spawner {

	public static void Spawn () {
		// Popup destroys itself before running a button's action, so Play leaves for Minigame1 and
		// Later only closes the popup.
		Popup.Create (400, "Minigame", "Help Toped gather tahu before the time runs out!", null,
		              new PopupButtonElement ("Play", () => {
			_Scene.ChangeScene ("Minigame1");
		}),
		              new PopupButtonElement ("Later"));
	}
}
