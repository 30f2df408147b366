// Stand-in for the Vungle ad plug-in: an advert is available once init ran, and playAd ends at once as
// a completed view.
using System;

public static class Vungle
{
	private static bool initialized;

	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	public static void init (string androidAppId, string iosAppId, string windowsAppId)
	{
		initialized = true;
	}

	public static bool isAdvertAvailable ()
	{
		return initialized;
	}

	public static void playAd ()
	{
		if (initialized) {
			onAdFinishedEvent?.Invoke (new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = 30, TotalDuration = 30 });
		}
	}
}
