using UnityEngine;

public class RVHitbox : MonoBehaviour {
	public RVController pCon;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Tags are checked independently, so one collider with several matching tags would trigger
	/// each action.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Floatsam") {
			pCon.TakeDamage(1);
		}
		if(other.tag == "Rescue") {
			print("CanRescue");
			pCon.Rescue(other.gameObject);
		}
		if(other.tag == "SpeedRipple") {
			print("Ripple");
			pCon.Boost();
		}
	}
}
