/// <summary>
/// The thief's numbers; the current values are set again from the store upgrades by StoreConfig.Load.
/// </summary>
public class TimRocketConfig {

	public static TimRocketConfig current = new TimRocketConfig ();

	// Seconds to walk in or out; minutes between visits.
	public float moveDuration = 2;
	public float minTime = 10;
	public float maxTime = 30;
	// Base share of the till gain, and the share after the upgrades.
	public float goldSteal = 0.2f;
	public float currentGoldSteal = 0.2f;
	// Percent chance each hour that stolen money comes back.
	public float currentMoneyBack = 10;
}
