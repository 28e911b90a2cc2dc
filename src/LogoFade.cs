/*
 * Shows a splash logo that fades in one second after load, holds, then fades out. Its sound plays
 * once when the fade-in starts. It moves to the Menu scene on Escape, on Space, or after 13
 * seconds.
 */
using UnityEngine;

public class LogoFade : MonoBehaviour
{
	private SpriteRenderer rend;
	public float fadeSpeed = 1f;
	public float holdTime = 3f;
	private float startTime;
	private float fade;
	private AudioSource aud;
	private bool played;
	private float beginTime;

	void Start()
	{
		rend = gameObject.GetComponent<SpriteRenderer>();
		aud = gameObject.GetComponent<AudioSource>();
		startTime = Time.time + 1f;
		beginTime = Time.time + 13f;
	}

	void Update()
	{
		if (Time.time < holdTime + startTime) {
			fade = Mathf.Clamp((Time.time - startTime) * fadeSpeed, 0, 1f);
		}
		else {
			// With holdTime 3 and fadeSpeed 1, alpha falls from 1 to 0 during the second after
			// startTime plus 3.
			fade = Mathf.Clamp(1f - ((Time.time - (holdTime + startTime)) * fadeSpeed), 0f, 1f);
		}

		if (!played && Time.time > startTime) {
			played = true;
			aud.Play();
		}
		rend.color = new Color(1f, 1f, 1f, fade);
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("Menu");
		}
		if (Input.GetKeyDown(KeyCode.Space)) {
			Application.LoadLevel("Menu");
		}
		if(Time.time > beginTime) {
			Application.LoadLevel("Menu");
		}
	}
}
