/// <summary>
/// A tahu count kept in a static field, so it outlives scene changes.
/// </summary>
public static class Minigame1Userdata {
	public static int tahuCount;
}
