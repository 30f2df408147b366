using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: gold, the till and the default TPM, the buyers a minute that the auto-buyers bring.
/// </summary>
public class UIDetail : MonoBehaviour {

	private static UIDetail current;

	public Text gold;
	public Text goldKas;
	public Text tpm;

	private float defaultTpm;

	void Awake () {
		current = this;
		ResetDefaultTpm ();
	}

	void Update () {
		gold.text = "Gold: " + Utills.NominalToString (GameProgress.gold);
		goldKas.text = "Till: " + Utills.NominalToString (GameProgress.goldKas);
		tpm.text = "TPM: " + defaultTpm;
	}

	/// <summary>
	/// Works the TPM out again and keeps the best as the record.
	/// </summary>
	public static void ResetDefaultTpm () {
		float value = 0;
		foreach (AutobuyElement autobuy in GameProgress.autobuy) {
			value += 60 / BuyerConfig.GetTimer (BuyerConfig.GetBuyerElement (autobuy.type));
		}
		value = (float) System.Math.Round (value, 2);

		if (value > GameProgress.bestTPM) {
			GameProgress.bestTPM = value;
		}
		if (current) {
			current.defaultTpm = value;
		}
	}
}
