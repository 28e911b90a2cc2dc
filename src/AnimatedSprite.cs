/*
 * Loops a SpriteRenderer through the frames list at frameRate frames per second, picking each
 * frame from elapsed game time.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimatedSprite : MonoBehaviour
{
	public List<Sprite> frames;
	private SpriteRenderer rend;
	public int frameRate = 10;

	void Start() {
		rend = gameObject.GetComponent<SpriteRenderer>();
	}

	void Update() {
		int curFrame = Mathf.FloorToInt((Time.time * frameRate) % frames.Count);
		rend.sprite = frames[curFrame];
	}
}
