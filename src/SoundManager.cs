/*
 * Each awoken instance replaces the static one, and other code plays one-shot clips through that
 * instance's AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour {
	public static SoundManager instance;

	private AudioSource audioSource;

	public void PlayOneShot(AudioClip clip) {
		audioSource.PlayOneShot(clip);
	}

	void Awake() {
		instance = this;
		audioSource = GetComponent<AudioSource>();
	}
}
