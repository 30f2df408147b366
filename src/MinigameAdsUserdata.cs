/// <summary>
/// Set when the advert was watched to the end, for Gameplay to start the bonus.
/// </summary>
public static class MinigameAdsUserdata {
	public static bool showAds;
}
