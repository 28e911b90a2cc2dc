/*
 * Keeps a floating prop on the water surface. Each frame a downward raycast against hitMask places
 * and tilts the visible model at the hit point with a sine bob and an optional wobble, and passes
 * the hit height to the material's foam. The root transform drifts horizontally toward a target
 * velocity that is re-picked at random every 0 to 10 seconds. The drift grows with the
 * GameManager's difficulty when one is found. Menu instances skip that lookup.
 */
using UnityEngine;
using UnityEngine.Events;

public class Floatsam : MonoBehaviour {
	public Transform propModel;
	public LayerMask hitMask;
	public float floatHeight;
	public float floatAmount;
	private float startTime;
	public float foamOffset = 0.1f;
	public GameObject player;
	public float despawnDistance = 20f;
	public float speedMod = 0.1f;
	private Material mat;
	private Vector3 inertia;
	private Vector3 newVector;
	private float driftTime;
	public GameManager gMan;
	public bool sway = true;
	public bool skinned;
	public bool menu;
	public SkinnedMeshRenderer smat;

	// Use this for initialization
	void Start () {
		if(!skinned) {
			mat = propModel.GetComponent<MeshRenderer>().material;
		}
		else {
			mat = smat.material;
		}
		transform.rotation = Quaternion.Euler(new Vector3(0f,Random.Range(0f,180f),0f));
		if(menu) {
			return;
		}
		gMan = GameObject.Find("GameManager").GetComponent<GameManager>();
		// This is a random phase for the sway wobble, so separate props do not rock in step.
		startTime = Random.Range(0f,5f);
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;

		if(Physics.Raycast(transform.position + Vector3.up * 2, -Vector3.up, out hit,100f,hitMask)) {
			if(sway) {
				propModel.rotation = Quaternion.Lerp(propModel.rotation,Quaternion.LookRotation(hit.normal,transform.forward),Time.deltaTime * 2) * Quaternion.Euler(new Vector3(Mathf.Sin(Time.time + startTime) * 0.3f,Mathf.Cos(Time.time + startTime) * 0.8f,0f));
			}
			else {
				propModel.rotation = Quaternion.Lerp(propModel.rotation,Quaternion.LookRotation(hit.normal,transform.forward),Time.deltaTime * 2);
			}
			propModel.position = hit.point + -Vector3.up * floatHeight + (Vector3.up * Mathf.Sin(Time.time) * floatAmount + Vector3.up);
			mat.SetFloat("_FoamHeight", hit.point.y + foamOffset);
		}


		
		
		if(driftTime < Time.time) {
			driftTime = Time.time + Random.Range(0f,10f);
			if(gMan) {
				// At difficulty 1 this adds nothing. At difficulty 2 each drift tick adds 0.2, and
				// the increase builds up over ticks.
				speedMod += (gMan.difficulty - 1f) * 0.2f;
			}

			newVector += Random.insideUnitSphere * speedMod;
		}
		
		inertia = Vector3.Lerp(inertia,newVector,Time.deltaTime);
		// Zeroing y keeps the drift on the horizontal plane.
		inertia.y = 0f;
		transform.position += inertia * Time.deltaTime;
	}
}
