using UnityEngine;

/// <summary>
/// Reports progress 0..1 each frame and calls onFinish at the end; a repeating timer then starts
/// over, any other removes itself. Destroying the component stops it.
/// </summary>
public class Timer : MonoBehaviour {

	private float duration;
	private float time;
	private bool repeat;
	private Callback<float> onProgress;
	private Callback onFinish;

	public static Timer Play (GameObject target, float seconds, bool repeat, Callback<float> onProgress, Callback onFinish) {
		Timer timer = target.AddComponent<Timer> ();
		timer.duration = seconds;
		timer.repeat = repeat;
		timer.onProgress = onProgress;
		timer.onFinish = onFinish;
		return timer;
	}

	void Update () {
		time += Time.deltaTime;
		if (onProgress != null) {
			onProgress (duration > 0 ? Mathf.Clamp (time / duration, 0, 1) : 1);
		}

		if (time >= duration) {
			if (onFinish != null) {
				onFinish ();
			}

			if (repeat) {
				time = 0;
			} else {
				Destroy (this);
			}
		}
	}
}
