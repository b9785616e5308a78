using UnityEngine;

/// <summary>
/// Plays one of its sounds, picked at random, on Start and on each SoundPlay.
/// </summary>
public class RandomSoundOnStart : MonoBehaviour {

	public AudioSource[] sounds;

	void Start () {
		SoundPlay();
	}

	public void SoundPlay () {
		if (sounds.Length > 0) {
			// The int Range leaves out its maximum, so every sound can be picked.
			sounds[Random.Range(0, sounds.Length)].Play();
		}
	}
}
