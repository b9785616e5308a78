using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the music on this object to silence over fadeTime seconds, then stops it.
/// </summary>
public class MusicFade : MonoBehaviour {

	public float fadeTime = 2f;

	public void FadeOutMusic () {
		StartCoroutine(Fade());
	}

	IEnumerator Fade () {
		AudioSource music = GetComponent<AudioSource>();
		float startVolume = music.volume;
		float elapsed = 0;
		while (elapsed < fadeTime) {
			elapsed += Time.deltaTime;
			music.volume = startVolume * Mathf.Clamp01(1 - elapsed / fadeTime);
			yield return null;
		}
		music.volume = 0;
		music.Stop();
	}
}
