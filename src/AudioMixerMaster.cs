using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Routes audio sources into the groups of the game's mixers.
/// </summary>
public class AudioMixerMaster : MonoBehaviour {

	private static AudioMixerMaster current;

	public AudioMixer[] mixers;

	void Awake () {
		current = this;
	}

	public static void AddMixerToAudio (AudioSource audio, string mixer, string group) {
		foreach (AudioMixer item in current.mixers) {
			if (item.name == mixer) {
				audio.outputAudioMixerGroup = item.FindMatchingGroups (group) [0];
			}
		}
	}
}
