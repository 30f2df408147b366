// Stand-in for Unity's UI, events and event system: elements hold what they are given and draw
// nothing. See README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction> ();
		public void AddListener (UnityAction call) => listeners.Add (call);

		public void Invoke ()
		{
			foreach (UnityAction call in listeners.ToArray ()) call ();
		}

		// A copy whose listeners on objects are moved to the objects that remap gives (Instantiate).
		internal UnityEvent Copy (Func<Object, Object> remap)
		{
			UnityEvent copy = new UnityEvent ();
			foreach (UnityAction call in listeners)
				copy.AddListener (call.Target is Object target && !(call.Method.IsStatic)
					? (UnityAction) Delegate.CreateDelegate (typeof (UnityAction), remap (target), call.Method)
					: call);
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour { }

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public void SetNativeSize () { }
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent ();
	}

	public class AspectRatioFitter : MonoBehaviour
	{
		public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
		public AspectMode aspectMode;
		public float aspectRatio = 1;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current { get; } = new EventSystem ();
		// The host presses the mouse only on the play area; buttons are clicked directly.
		public bool IsPointerOverGameObject () => false;
		public bool IsPointerOverGameObject (int pointerId) => false;
	}
}
