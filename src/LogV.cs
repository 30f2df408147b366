using UnityEngine;

/// <summary>
/// Verbose log lines.
/// </summary>
public static class LogV {

	public static void V (string message) {
		Debug.Log (message);
	}
}
