/// <summary>
/// The reward minigame 2 leaves for Gameplay to pay.
/// </summary>
public static class Minigame2Userdata {
	public static long income;
	public static int hitCount;
}
