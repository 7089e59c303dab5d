/*
 * Plays one-shot sounds and looping music by clip name, searching clips in order and doing nothing
 * when no clip has that name. getInstance returns whichever instance ran Awake last, and asking
 * for the theme that is already playing leaves it running instead of restarting it.
 */
using UnityEngine;

/// <summary>
/// Clips are found by name, the values of SoundsNamesList and SoundtracksNamesList.
/// </summary>
public class AudioControl : MonoBehaviour {

	public AudioSource music;
	public AudioSource sounds;
	public AudioClip[] clips;

	private static AudioControl instance;
	public static AudioControl getInstance { get { return instance; } }

	void Awake() {
		instance = this;
	}

	public void PlaySound(string name) {
		AudioClip clip = GetClip(name);
		if (clip != null)
			sounds.PlayOneShot(clip);
	}

	public void PlayMusicTheme(string name) {
		AudioClip clip = GetClip(name);
		if (clip == null || (music.clip == clip && music.isPlaying))
			return;
		music.clip = clip;
		music.loop = true;
		music.Play();
	}

	AudioClip GetClip(string name) {
		for (int i = 0; i < clips.Length; i++) {
			if (clips[i].name == name)
				return clips[i];
		}
		return null;
	}
}
