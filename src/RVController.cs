/*
 * Controls the player's vehicle. Update handles rescues, speed and paddling, and LateUpdate rides
 * the model on the surface below. The root moves by an inertia vector that is clamped, damped by
 * curDrag, and pushed while Vertical input is held and the RV is open, as the body turns toward
 * the camera's facing. LateUpdate raycasts down to set foam height and to apply wave push, camera
 * shake and damage, or instakill. It then tilts and lerps rvObject to the hit point. Other
 * components call TakeDamage, Rescue and Boost, and rescues and death are reported to GameManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class RVController : MonoBehaviour {
	public Transform rvObject;
	public Transform rvMesh;
	public LayerMask hitMask;
	public float floatHeight;
	public float floatAmount;
	public float floatOffset;
	public float foamOffset = 0.1f;
	private float curDrag;
	public Vector3 inertia = Vector3.zero;
	public float drag = 0.5f;
	public float stopDrag = 2f;
	public float paddleSpeed = 0.2f;
	public MouseOrbit mCam;
	private float curSpeed;
	public float clampSpeed;
	private float curClamp;
	public List<Transform> SplashCircles;
	private bool open;
	public Animator anim;
	public int health = 3;
	private float rotIn;
	private Material mat;
	public RVSounds rSounds;
	public List<GameObject> healthIcons;
	public GameManager gMan;
	public float rescueTime;
	public GameObject curRescue;
	private bool dead;
	public AudioClip hitSound;

	// Use this for initialization
	void Start () {
		mat = rvMesh.GetComponent<SkinnedMeshRenderer>().material;
		curDrag = drag;
		curSpeed = paddleSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		// Once dead, Update stops all input and movement, while LateUpdate still floats the model.
		if(dead) {
			return;
		}
		if(curRescue && open) {
			// Within 0.7 units, holding Fire1 raises drag to stopDrag and fills the prompt. After
			// more than one second of holding, the target's parent is hidden and the rescue is
			// counted.
			if(Vector3.Distance(rvObject.position,curRescue.transform.position) < 0.7f) {
				gMan.lClick.SetActive(true);
				if(Input.GetButton("Fire1")) {
					curDrag = stopDrag;
					rescueTime = rescueTime + Time.deltaTime;
					gMan.lClickFill.fillAmount = rescueTime;
					if(rescueTime > 1f) {
						curRescue.transform.parent.gameObject.SetActive(false);
						gMan.rescued++;
						gMan.rescues.text = gMan.rescued + "/10";
						// Each rescue adds 0.2 to difficulty, which speeds paddling, raises the
						// speed cap and feeds GameManager's weather and music.
						gMan.difficulty = gMan.difficulty + 0.2f;
						rescueTime = 0f;
						gMan.lClick.SetActive(false);
						curDrag = drag;
						curRescue = null;
						// This is called after the increment so GameManager picks the song from
						// the new count.
						gMan.Rescue();
					}
				}
				else {
					curDrag = drag;
					rescueTime = 0f;
					gMan.lClickFill.fillAmount = rescueTime;
				}
			}
			else {
				// Leaving range cancels the rescue and drops the target, so a fresh trigger
				// contact is needed to start again.
				curDrag = drag;
				gMan.lClick.SetActive(false);
				gMan.lClickFill.fillAmount = rescueTime;
				curRescue = null;
				rescueTime = 0f;
			}
		}
		
		inertia.y = 0f;
		curSpeed = Mathf.Lerp(curSpeed,paddleSpeed,Time.deltaTime);
		anim.SetFloat("PaddleSpeed",gMan.difficulty);
		// The speed cap eases toward 2 plus difficulty. Boost raises it, and this lerp pulls it
		// back down.
		clampSpeed = Mathf.Lerp(clampSpeed,2f + gMan.difficulty,Time.deltaTime);
		inertia = Vector3.ClampMagnitude(inertia,clampSpeed);

		
		transform.position += inertia * Time.deltaTime;
		// Damping scales with frame time. stopDrag during a rescue brakes the RV faster than the
		// normal drag.
		inertia = Vector3.Lerp(inertia,Vector3.zero,Time.deltaTime * curDrag);
		float move = Input.GetAxis("Vertical");
		if(move > 0 && open) {
			// Thrust runs along -forward while the body turns to camera yaw plus 180, so holding
			// forward moves away from the camera.
			inertia = inertia + -transform.forward * (curSpeed * gMan.difficulty) * Time.deltaTime;
			transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(new Vector3(0f,180 + mCam.transform.rotation.eulerAngles.y,0)),Time.deltaTime * 2);
			// rotIn is the gap between camera yaw and reversed body yaw in quarter turns (45
			// degrees gives 0.5). LateUpdate adds it as yaw lean.
			rotIn = Mathf.DeltaAngle(mCam.transform.rotation.eulerAngles.y,transform.rotation.eulerAngles.y + 180f) / 90f;
			anim.SetBool("Paddling",true);
		}
		else {
			rotIn = Mathf.Lerp(rotIn,0f,Time.deltaTime * 5f);
			anim.SetBool("Paddling",false);
		}
		UpdateLoops();
		
		if(Input.GetButtonDown("Fire2")) {
			open = !open;
			anim.SetBool("Open",open);
			if(open) {
				rSounds.PlaySound(0);
			}
			else {
				rSounds.PlaySound(1);
			}
		}
	}

	void LateUpdate () {
		RaycastHit hit;

		if(Physics.Raycast(transform.position + Vector3.up * 2, -Vector3.up, out hit,100f,hitMask)) {
			if(hit.collider.tag == "Ocean") {
				mat.SetFloat("_FoamHeight", hit.point.y + foamOffset);
			}
			else {
				mat.SetFloat("_FoamHeight", hit.point.y + foamOffset - 1);
			}
			if(hit.collider.tag == "Wave") {
				TidalWave wave = hit.collider.GetComponent<TidalWave>();
				curClamp = wave.velocity * 2;
				inertia.x += wave.transform.forward.x * Time.deltaTime * 0.8f;
				inertia.z += wave.transform.forward.z * Time.deltaTime * 0.8f;
				// Any wave contact shakes the camera. It costs health only while open, and
				// TakeDamage closes the RV, so later frames on the wave do no damage.
				mCam.ShakeCamera(wave.shakeAmount);
				if(open && !dead) {
					TakeDamage(1);
				}
			}
			else if(hit.collider.tag == "Ocean") {
				curClamp = clampSpeed;
			}
			else if(hit.collider.tag == "Instakill") {
				// Health 0 with open false makes TakeDamage skip losing a paddle and go straight
				// to death.
				health = 0;
				open = false;
				TakeDamage(0);
			}
			rvObject.rotation = Quaternion.Lerp(rvObject.rotation,Quaternion.LookRotation(hit.normal,transform.forward),Time.deltaTime * 2) * Quaternion.Euler(new Vector3(Mathf.Sin(Time.time) * 0.05f,Mathf.Cos(Time.time) * 0.4f + rotIn,0f));
			rvObject.position = Vector3.Lerp(rvObject.position,(hit.point + -Vector3.up * floatHeight + (Vector3.up * Mathf.Sin(Time.time) * floatAmount + Vector3.up * floatOffset)),Time.deltaTime * 10);

		}
	}

	void UpdateLoops() {
		if(inertia.magnitude > 0.5f) {
			// This adds a fast bob scaled by speed (speed 2 gives ±0.02), which LateUpdate adds to
			// the float height.
			floatOffset = Mathf.Sin(Time.time * 5f) * 0.01f * inertia.magnitude;
		}
		else {
			floatOffset = 0f;
		}
	}

	public void TakeDamage(int dmg) {
		if(open && !dead) {
			health -= dmg;
			// Clamping to 0..3 keeps health usable as an index, and the icon at the new value is
			// hidden: dropping from 3 to 2 hides icon 2.
			health = Mathf.Clamp(health,0,3);
			healthIcons[health].SetActive(false);
			anim.SetTrigger("LosePaddle");
			open = false;
			anim.SetBool("Open",open);
			rSounds.PlaySound(3);
		}
		// This check runs even when closed, which is how the Instakill path ends the run. dead
		// stops Die from being called twice.
		if(health <= 0 && !dead) {
			open = false;
			gMan.Die();
			anim.SetTrigger("Die");
			dead = true;
		}
	}

	public void Rescue(GameObject rescueTarget) {
		print("GotHere!");
		curRescue = rescueTarget;
		gMan.lClick.SetActive(true);
	}

	public void Boost() {
		// Both the cap and the paddle speed jump at once, and Update lerps each back toward its
		// base value.
		clampSpeed += 3f;
		curSpeed = paddleSpeed + 4f;
	}
}
