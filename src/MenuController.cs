using UnityEngine;

public class MenuController : MonoBehaviour {


	public bool fixSky;
	// Use this for initialization
	void Start () {
		// Restores exposure because the skybox material is shared and the game scene alters it.
		if(fixSky) {
			RenderSettings.skybox.SetFloat("_Exposure",1f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Keys restart the main scene or return to the menu from whatever scene holds this.
		if(Input.GetKeyDown("r")) {
			Application.LoadLevel("Main");
		}
		if(Input.GetKeyDown("q")) {
			Application.LoadLevel("Menu");
		}
	}

	public void PlayGame() {
		Application.LoadLevel("Main");
	}

	public void QuitGame() {
		Application.Quit();
	}
}
