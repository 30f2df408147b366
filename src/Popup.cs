using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel with a title, a message and one button per element, named by its text; a click runs the
/// element's action, if any, and closes the popup.
/// </summary>
public class Popup : MonoBehaviour {

	public static Popup Create (int height, string title, string message, Sprite icon, params PopupButtonElement[] buttons) {
		Popup popup = new GameObject ("Popup").AddComponent<Popup> ();
		popup.AddText ("Title", title);
		popup.AddText ("Message", message);

		foreach (PopupButtonElement element in buttons) {
			popup.AddChild (element.text).AddComponent<Button> ().onClick.AddListener (() => {
				Destroy (popup.gameObject);
				element.action?.Invoke ();
			});
		}
		return popup;
	}

	private GameObject AddChild (string name) {
		GameObject child = new GameObject (name);
		child.transform.SetParent (transform);
		return child;
	}

	private void AddText (string name, string text) {
		AddChild (name).AddComponent<Text> ().text = text;
	}
}

public class PopupButtonElement {
	public string text;
	public Callback action;

	public PopupButtonElement (string text, Callback action = null) {
		this.text = text;
		this.action = action;
	}
}
