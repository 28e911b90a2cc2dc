using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the RV's own sounds on its AudioSource: 0 opening, 1 closing, 3 a hit.
/// </summary>
public class RVSounds : MonoBehaviour {
	public List<AudioClip> sounds;
	private AudioSource aud;

	// Use this for initialization
	void Start () {
		aud = GetComponent<AudioSource>();
	}

	public void PlaySound(int num) {
		aud.clip = sounds[num];
		aud.Play();
	}
}
