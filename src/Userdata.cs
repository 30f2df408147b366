/// <summary>
/// Flags kept while the game runs; onPauseActive cleared makes the next resume pay no offline income.
/// </summary>
public static class Userdata {
	public static bool onPauseActive = true;
}
