/*
 * Runs a third-person camera that orbits a target with the mouse. LateUpdate adds up yaw and
 * clamped pitch, eases a follow point toward the target, and places the camera behind that point
 * at a distance that eases toward the set distance. ShakeCamera sets a random jitter that decays
 * each frame. Input is ignored while the GameManager is paused, and in the boss phase the distance
 * is forced to 4.
 */
using UnityEngine;
 
public class MouseOrbit : MonoBehaviour {
 
	public Transform target;
	public float distance = 1.25f;
	private Vector3 followPos;
	private float curDistance;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	public float followSpeed = 0.3f;
	public float shakeDecay = 0.5f;
	Rigidbody rigid;
	float x = 0.0f;
	float y = 0.0f;
	float shakeAmount;
	public GameManager gMan;
	 
	// Use this for initialization
	void Start () {
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
	 
		rigid = GetComponent<Rigidbody>();
	 
		if (rigid != null) {
			rigid.freezeRotation = true;
		}
	}
	 
	 
	void LateUpdate () {
		if (target && !gMan.paused) {
			x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
			y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			followPos = Vector3.Lerp(followPos, target.position, Time.deltaTime * followSpeed);
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			// curDistance starts at 0 and grows toward distance, so the camera pulls out from the
			// follow point at the start.
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -curDistance);
			Vector3 position = rotation * negDistance + followPos;
	 
			transform.rotation = rotation;
			Vector3 shake = new Vector3(Random.Range(0f,shakeAmount),Random.Range(0f,shakeAmount),Random.Range(0f,shakeAmount));
			shakeAmount = Mathf.Lerp(shakeAmount,0f,Time.deltaTime * shakeDecay);
			// The lerp alone only approaches zero, so the shake is snapped off below 0.01.
			if(shakeAmount < 0.01) {
				shakeAmount = 0f;
			}
			transform.position = position + shake;
			curDistance = Mathf.Lerp(curDistance, distance, Time.deltaTime);
			if(gMan.boss) {
				distance = 4f;
			}
		}
	}
 
	public static float ClampAngle(float angle, float min, float max)
	{
		// This unwraps only one turn past ±360 before clamping to the pitch limits.
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}

	public void ShakeCamera(float amount) {
		shakeAmount = amount;
	}
}
