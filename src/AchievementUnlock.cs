/// <summary>
/// Each call checks its condition and unlocks the achievement through Play Games.
/// </summary>
public static class AchievementUnlock {

	private const int crushTaps = 1000;
	private static int tapCount;

	private static void Unlock (string id, bool condition) {
		if (condition) {
			GooglePlayServices.AchievementUnlock (id, null);
		}
	}

	/// <summary>
	/// Taps this session reach crushTaps.
	/// </summary>
	public static void DonotCrushYourScreen () {
		Unlock ("ACHIEVEMENT_DONOT_CRUSH_YOUR_SCREEN_ID", ++tapCount >= crushTaps);
	}

	public static void DonotCrushYourScreenReset () {
		tapCount = 0;
	}

	public static void Milyader () {
		Unlock ("ACHIEVEMENT_MILYADER_ID", GameProgress.gold >= 1000000000);
	}

	public static void ThanksForYourSupport () {
		Unlock ("ACHIEVEMENT_THANKS_FOR_YOUR_SUPPORT_ID", true);
	}

	public static void SecurityIsEverything () {
		Unlock ("ACHIEVEMENT_SECURITY_IS_EVERYTHING_ID", StoreConfig.isLevelActive (StoreType.SECURITY));
	}

	/// <summary>
	/// Every nurse level bought.
	/// </summary>
	public static void MoreIsBetter () {
		StoreElement[] nurses = System.Array.Find (StoreConfig.current.listLevel, level => level.listElement [0].type == StoreType.NURSE).listElement;
		Unlock ("ACHIEVEMENT_MORE_IS_BETTER_ID", nurses [nurses.Length - 1].currentUpgrade > 0);
	}

	/// <summary>
	/// Every store bought.
	/// </summary>
	public static void Mall () {
		bool all = true;
		foreach (StoreType type in System.Enum.GetValues (typeof (StoreType))) {
			all &= StoreConfig.isLevelActive (type);
		}
		Unlock ("ACHIEVEMENT_MALL_ID", all);
	}

	/// <summary>
	/// The thief left with nothing.
	/// </summary>
	public static void TheftIsNotAllowed (long stolen) {
		Unlock ("ACHIEVEMENT_THEFT_IS_NOT_ALLOWED_ID", stolen <= 0);
	}
}
