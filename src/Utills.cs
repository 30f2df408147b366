using UnityEngine;
using System.Globalization;

public static class Utills {

	/// <summary>
	/// Gold as text with thousands grouped: 1234567 gives "1,234,567".
	/// </summary>
	public static string NominalToString (long value) {
		return value.ToString ("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// "HEALING_MACHINE" gives "Healing Machine".
	/// </summary>
	public static string FormatEnumString (string value) {
		string[] words = value.ToLowerInvariant ().Split ('_');
		for (int i = 0; i < words.Length; i++) {
			words [i] = CultureInfo.InvariantCulture.TextInfo.ToTitleCase (words [i]);
		}
		return string.Join (" ", words);
	}

	/// <summary>
	/// Asks Android's package manager on a device; false elsewhere.
	/// </summary>
	public static bool IsAppInstalled (string bundleID) {
#if UNITY_ANDROID && !UNITY_EDITOR
		AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject packageManager = activity.Call<AndroidJavaObject> ("getPackageManager");
		try {
			return packageManager.Call<AndroidJavaObject> ("getLaunchIntentForPackage", bundleID) != null;
		} catch (AndroidJavaException) {
			return false;
		}
#else
		return false;
#endif
	}

	/// <summary>
	/// Quits when the back key (Escape) is released.
	/// </summary>
	public static void QUIT () {
		if (Input.GetKeyUp (KeyCode.Escape)) {
			Application.Quit ();
		}
	}
}
