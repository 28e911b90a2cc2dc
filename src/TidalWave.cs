/*
 * Moves a wave's parent forward at a speed taken from difficulty and scrolls its two textures. As
 * the player nears, the wave's own sound fades in and the soundtrack fades out. Ordinary waves
 * destroy themselves after 20 seconds. A chasing wave instead turns its parent toward the player
 * each frame and reports its distance to GameManager as the boss distance. It stops chasing on
 * death and is destroyed on a win.
 */
using UnityEngine;

public class TidalWave : MonoBehaviour {

	public float velocity = 4f;
	public float shakeAmount = 0.1f;
	public float textureSpeed = 2f;
	public bool stopMusic = true;
	private Material mat;
	private AudioSource aud;
	private GameManager gMan;
	private GameObject player;
	private float pDist;
	public GameObject parent;
	private float deathTime;
	public bool chasePlayer;
	public bool overrideVelocity;

	// Use this for initialization
	void Start () {
		mat = GetComponent<Renderer>().material;
		aud = GetComponent<AudioSource>();
		gMan = GameObject.Find("GameManager").GetComponent<GameManager>();
		player = gMan.localPlayer;
		deathTime = Time.time + 20f;
		if(!overrideVelocity) {
			// Difficulty 1 gives 4, and each 0.2 of difficulty from a rescue adds 0.2 to the
			// speed.
			velocity = (gMan.difficulty - 1f) + 4f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		parent.transform.position += parent.transform.forward * Time.deltaTime * velocity;
		mat.SetTextureOffset("_MainTex",new Vector2(0f,Time.time * -textureSpeed));
		mat.SetTextureOffset("_SecondTex",new Vector2(Time.time * 1f,0f));


		pDist = Vector3.Distance(transform.position, player.transform.position);
		pDist = Mathf.Clamp(pDist, 0f, 20f);
		// Distance is capped at 20, so the wave's volume runs from 1 at the player down to 0 at 20
		// units or more.
		aud.volume = 1f - (pDist / 20f);
		if(stopMusic) {
			// The soundtrack volume set here runs from -0.5 at the player to 0.5 at 20 units or
			// beyond.
			gMan.soundTrack.volume = ((pDist / 20f) - 0.5f);
		}

		if(Time.time > deathTime && !chasePlayer) {
			Destroy(gameObject);
		}
		
		if(chasePlayer) {
			// Only the yaw toward the player is kept, so the wave turns without tilting.
			parent.transform.rotation = Quaternion.Euler(0,(Quaternion.LookRotation(-(transform.position - player.transform.position))).eulerAngles.y,0f);
			if(gMan.dead) {
				chasePlayer = false;
			}
			gMan.bDist = Vector3.Distance(transform.position, player.transform.position);
			if(gMan.won) {
				Destroy(gameObject);
			}
		}
	}
}
