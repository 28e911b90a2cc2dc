/*
 * Keeps a floating person on the water. A downward raycast places and tilts the model at the hit
 * point with a sine bob, while the root drifts horizontally toward a small random velocity that is
 * re-picked every 0 to 10 seconds.
 */
using UnityEngine;

public class Human : MonoBehaviour {
	public Transform propModel;
	public LayerMask hitMask;
	public float floatHeight;
	public float floatAmount;
	public float despawnDistance = 20f;
	public GameObject player;
	private Material mat;
	private Vector3 inertia;
	private Vector3 newVector;
	private float driftTime;

	// Use this for initialization
	void Start () {
		transform.rotation = Quaternion.Euler(new Vector3(0f,Random.Range(0f,180f),0f));
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;

		if(Physics.Raycast(transform.position + Vector3.up * 2, -Vector3.up, out hit,100f,hitMask)) {
			propModel.rotation = Quaternion.Lerp(propModel.rotation,Quaternion.LookRotation(hit.normal,transform.forward),Time.deltaTime * 2);
			propModel.position = hit.point + -Vector3.up * floatHeight + (Vector3.up * Mathf.Sin(Time.time) * floatAmount + Vector3.up);
		}


		if(driftTime < Time.time) {
			driftTime = Time.time + Random.Range(0f,10f);
			newVector += Random.insideUnitSphere * 0.1f;
		}
		
		// The lerp eases the root into each new drift, and zeroing y keeps it on the plane.
		inertia = Vector3.Lerp(inertia,newVector,Time.deltaTime);
		inertia.y = 0f;
		transform.position += inertia * Time.deltaTime;
	}
}
