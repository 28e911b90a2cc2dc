/*
 * Holds the shared game state (pause, death, win, boss phase, difficulty and rescue count) and
 * drives weather, music and scene changes from it. Each frame it locks or frees the cursor,
 * toggles pause on Escape, and schedules thunder flashes that come more often as difficulty rises.
 * It pushes the decaying flash value to a global shader float and to skybox exposure, and rescales
 * wave size from difficulty. Other components call Die, BossInfo, Win and Rescue to change phase.
 * Die and Win set deathTime, and once it passes, Update loads the end scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class EnvironmentVariables {
	public float waveSpeed = 0.5f;
	public float waveSize = 0.5f;
}

public class GameManager : MonoBehaviour {

	public GameObject localPlayer;
	public EnvironmentVariables enviroVars;
	public AudioSource soundTrack;
	private AudioSource aud;
	public AudioClip thunder;
	public List<AudioClip> music;
	private float lightningTime;
	private float lightning;
	/// <summary>
	/// This starts at 4, the track index Rescue computes for zero or one rescues, so the first song
	/// change comes on the second rescue.
	/// </summary>
	private int lastSong = 4;
	public Text rescues;
	public Text bossDistance;
	public int rescued;
	public float bDist;
	public GameObject run;
	public GameObject lClick;
	public Image lClickFill;
	public bool dead;
	private float startWaveSpeed;
	private float startWaveSize;
	public bool boss;
	public bool paused;
	public float difficulty = 1f;
	public bool won;
	public float winDistance = 30f;
	private float deathTime;

	// Use this for initialization
	void Start () {
		difficulty = 1;
		aud = GetComponent<AudioSource>();
		lightningTime = Time.time + UnityEngine.Random.Range(0f,30f);
		// The starting wave values are cached so wave size is recomputed from difficulty each
		// frame instead of compounding.
		startWaveSpeed = enviroVars.waveSpeed;
		startWaveSize = enviroVars.waveSize;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!paused) {
			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
		}
		else {
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {
			paused = !paused;
		}
		if(boss) {
			bossDistance.text = "Distance - " + bDist;
			if(bDist > winDistance && !won) {
				Win();
			}
		}

		if(dead) {
			difficulty = Mathf.Lerp(difficulty,3.5f,Time.deltaTime * 0.2f);
		}

		if(won) {
			difficulty = Mathf.Lerp(difficulty,1f,Time.deltaTime * 0.2f);
		}

		if(Time.time > lightningTime) {
			// Dividing by difficulty shortens the wait. At difficulty 2 the next strike comes
			// within 12.5 seconds.
			lightningTime = Time.time + UnityEngine.Random.Range(0f, 25f) / difficulty;
			lightning = 0.8f;
			aud.pitch = UnityEngine.Random.Range(0.6f,1.3f);
			aud.clip = thunder;
			aud.Play();
		}
		// Above difficulty 1 the flash decays toward a target below zero. At difficulty 2.5 the
		// target is -0.3, giving skybox exposure 0.4.
		lightning = Mathf.Lerp(lightning,0f - (difficulty - 1f) * 0.2f,Time.deltaTime * 3f);
		Shader.SetGlobalFloat("_Lightning",lightning);
		RenderSettings.skybox.SetFloat("_Exposure",1f + (lightning * 2f));
		// At difficulty 1 waves are twice their starting size.
		enviroVars.waveSize = startWaveSize * (difficulty * 2);
		if(dead && Time.time > deathTime) {
			Application.LoadLevel("DeathScreen");
		}
		if(won && Time.time > deathTime) {
			Application.LoadLevel("WinScreen");
		}

	}

	public void StrikeLightning() {
		lightningTime = Time.time + UnityEngine.Random.Range(10f, 25f) / difficulty;
		lightning = 0.8f;
		aud.pitch = UnityEngine.Random.Range(0.6f,1.3f);
		aud.clip = thunder;
		aud.Play();
	}

	public void Die() {
		dead = true;
		soundTrack.Stop();
		soundTrack.clip = music[2];
		soundTrack.Play();
		deathTime = Time.time + 10f;
	}

	public void BossInfo() {
		run.SetActive(true);
		bossDistance.text = "Distance - " + bDist;
		soundTrack.Stop();
		soundTrack.clip = music[3];
		soundTrack.Play();
		boss = true;
	}

	public void Win() {
		print("You win!");
		won = true;
		boss = false;
		deathTime = Time.time + 5f;
	}

	public void Rescue() {
		// This uses integer division, so 5 rescues give 2 and track index 6. The track changes
		// only on every second rescue.
		int songNum = Mathf.FloorToInt((rescued / 2) + 4);
		print(Mathf.FloorToInt(rescued / 2));
		if(!dead && !boss && !won) {
			if(songNum != lastSong) {
				lastSong = songNum;
				StrikeLightning();
				soundTrack.Stop();
				soundTrack.clip = music[songNum];
				soundTrack.Play();
			}
		}
	}
}
