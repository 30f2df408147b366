/*
 * Base for list panels: Active destroys every row under content, and subclasses such as Store call
 * it before adding fresh rows. SuperUpgradeList holds a row's UI fields and a sprite helper.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperUpgrade : MonoBehaviour {
	[Header ("Component")]
	public Transform content;
	public GameObject listObject;

	//############################################################################

	public virtual void Active () {
		// Iterating forward works because Destroy is deferred to the end of the frame, so the
		// children and childCount stay put during the loop.
		for (int i = 0; i < content.childCount; i++) {
			Destroy (content.GetChild (i).gameObject);
		}
	}
}

public class SuperUpgradeList : MonoBehaviour {
	public Image icon;
	public Text title;
	public Text description;
	public Text buttonText;
	public Text cost;

	private void Update () {

	}

	private void SetImage (Sprite sprite) {
		if (!sprite) {
			return;
		}
		icon.sprite = sprite;
		icon.SetNativeSize ();
		icon.GetComponent<AspectRatioFitter> ().aspectMode = AspectRatioFitter.AspectMode.FitInParent;
		icon.GetComponent<AspectRatioFitter> ().aspectRatio = ((sprite.texture.width) / ((sprite.texture.height) * 1f));
	}
}
