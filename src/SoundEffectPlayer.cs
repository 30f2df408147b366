using UnityEngine;

namespace Core {
	/// <summary>
	/// Plays the named clips; a source that does not loop is removed when its clip ends.
	/// </summary>
	public class SoundEffectPlayer : MonoBehaviour {

		public static SoundEffectPlayer current;

		public AudioClip[] clips;

		void Awake () {
			current = this;
		}

		public AudioSource Play (string clipName, bool loop = false) {
			AudioSource source = gameObject.AddComponent<AudioSource> ();
			source.clip = System.Array.Find (clips, clip => clip.name == clipName);
			source.loop = loop;
			source.Play ();

			if (!loop) {
				Timer.Play (gameObject, source.clip.length, false, null, () => {
					Stop (source);
				});
			}
			return source;
		}

		public void Stop (AudioSource source) {
			source.Stop ();
			Destroy (source);
		}
	}
}
