using UnityEngine;

/// <summary>
/// A one-shot timer with events; the component removes itself when done, so its presence means the
/// time is still running.
/// </summary>
public class _Timer : MonoBehaviour {

	public event Callback<float> OnTimerProgress;
	public event Callback OnTimerFinish;

	public static _Timer Play (GameObject target, float seconds) {
		_Timer timer = target.AddComponent<_Timer> ();
		Timer.Play (target, seconds, false, (float progress) => {
			timer.OnTimerProgress?.Invoke (progress);
		}, () => {
			timer.OnTimerFinish?.Invoke ();
			Destroy (timer);
		});
		return timer;
	}
}
