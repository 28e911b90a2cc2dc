using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes the scripts load, as the engine would load them from the project: the objects
/// and the wiring the scripts read. Art and sounds are blank placeholders, named only.
/// </summary>
public static class Scenes
{
	// The layer of the water and the waves, which the downward rays look for.
	const int surfaceLayer = 4;
	static readonly LayerMask surfaces = new LayerMask { value = 1 << surfaceLayer };

	public static void Register() {
		Application.levels["Logo"] = Logo;
		Application.levels["Menu"] = Menu;
		Application.levels["Main"] = Game;
		Application.levels["DeathScreen"] = EndScreen;
		Application.levels["WinScreen"] = EndScreen;
	}

	static void Logo() {
		GameObject logo = Make("Logo");
		logo.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "logo" };
		logo.AddComponent<AudioSource>().clip = new AudioClip { name = "logo" };
		logo.AddComponent<LogoFade>();
	}

	static void Menu() {
		EndScreen();
		Ocean().mainMenu = true;
		Prop("Crate", null, new Vector3(-2f, -0.5f, 3f), "Untagged").menu = true;
		Floatsam dog = Prop("Dog", null, new Vector3(2f, -0.5f, 3f), "Untagged");
		dog.menu = true;
		dog.skinned = true;
		dog.smat = dog.propModel.gameObject.AddComponent<SkinnedMeshRenderer>();
		GameObject gull = Make("Gull");
		gull.AddComponent<SpriteRenderer>();
		gull.AddComponent<AnimatedSprite>().frames = Enumerable.Range(0, 4).Select(i => new Sprite { name = "gull" + i }).ToList();
	}

	// The menu and the death and win screens: r plays again, q goes to the menu.
	static void EndScreen() {
		Make("Menu").AddComponent<MenuController>().fixSky = true;
	}

	static void Game() {
		GameObject manager = Make("GameManager");
		GameManager gMan = manager.AddComponent<GameManager>();
		manager.AddComponent<AudioSource>();
		gMan.enviroVars = new EnvironmentVariables { waveSize = 0.2f };
		gMan.thunder = new AudioClip { name = "thunder" };
		gMan.music = Clips("music", 10);
		gMan.soundTrack = Make("Music", manager.transform).AddComponent<AudioSource>();
		gMan.soundTrack.clip = gMan.music[4];
		gMan.soundTrack.Play();
		Transform hud = Make("HUD").transform;
		gMan.rescues = Make("Rescues", hud).AddComponent<Text>();
		gMan.rescues.text = "0/10";
		gMan.run = Make("Run", hud);
		gMan.run.SetActive(false);
		gMan.bossDistance = Make("BossDistance", gMan.run.transform).AddComponent<Text>();
		gMan.lClick = Make("LeftClick", hud);
		gMan.lClick.SetActive(false);
		gMan.lClickFill = Make("LeftClickFill", gMan.lClick.transform).AddComponent<Image>();

		GameObject player = Make("RV");
		// The RV paddles backwards along its forward axis: turned about, it heads where the camera looks.
		player.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		gMan.localPlayer = player;
		RVController rv = player.AddComponent<RVController>();
		rv.gMan = gMan;
		rv.hitMask = surfaces;
		rv.paddleSpeed = 2f;
		rv.floatAmount = 0.05f;
		rv.rvObject = Make("RVModel", player.transform).transform;
		rv.anim = rv.rvObject.gameObject.AddComponent<Animator>();
		rv.rvMesh = Make("RVMesh", rv.rvObject).transform;
		rv.rvMesh.gameObject.AddComponent<SkinnedMeshRenderer>();
		rv.rSounds = player.AddComponent<RVSounds>();
		rv.rSounds.sounds = Clips("rv", 4);
		player.AddComponent<AudioSource>();
		rv.healthIcons = Enumerable.Range(0, 3).Select(i => Make("Health" + i, hud)).ToList();
		GameObject hitbox = Make("Hitbox", rv.rvObject);
		hitbox.AddComponent<RVHitbox>().pCon = rv;
		Trigger(hitbox, 0.4f);

		rv.mCam = Make("Camera").AddComponent<MouseOrbit>();
		rv.mCam.target = rv.rvObject;
		rv.mCam.gMan = gMan;

		Water water = Ocean();
		water.gMan = gMan;
		water.world = Make("World").transform;
		// Prefabs are kept out of play under an inactive holder; their copies play.
		Transform prefabs = Make("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		water.floatSam = new List<GameObject> {
			Prop("Debris", prefabs, Vector3.zero, "Floatsam").gameObject,
			Survivor(prefabs, Vector3.zero).gameObject,
			Prop("SpeedRipple", prefabs, Vector3.zero, "SpeedRipple").gameObject };
		TidalWave bossTimeWave = Wave("SmallWave", prefabs, "Wave");
		bossTimeWave.stopMusic = false;
		water.tidalWaves = new List<GameObject> { Wave("TidalWave", prefabs, "Wave").parent, bossTimeWave.parent };
		TidalWave boss = Wave("Boss", prefabs, "Instakill");
		boss.chasePlayer = true;
		boss.overrideVelocity = true;
		boss.velocity = 2f;
		water.boss = boss.parent;
		// One survivor just ahead, so that a new player can try a rescue at once.
		Survivor(null, new Vector3(0f, -0.5f, 0.4f));
	}

	static GameObject Make(string name, Transform parent = null) {
		var g = new GameObject(name);
		g.transform.parent = parent;
		return g;
	}

	static List<AudioClip> Clips(string name, int count) =>
		Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i }).ToList();

	static void Trigger(GameObject g, float radius) {
		SphereCollider trigger = g.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = radius;
	}

	static Water Ocean() {
		GameObject ocean = Make("Water");
		ocean.tag = "Ocean";
		ocean.layer = surfaceLayer;
		ocean.AddComponent<MeshFilter>();
		ocean.AddComponent<MeshRenderer>();
		ocean.AddComponent<MeshCollider>();
		return ocean.AddComponent<Water>();
	}

	// A floating prop whose model carries a trigger with the given tag.
	static Floatsam Prop(string name, Transform parent, Vector3 position, string tag) {
		GameObject root = Make(name, parent);
		root.transform.position = position;
		Floatsam prop = root.AddComponent<Floatsam>();
		prop.hitMask = surfaces;
		prop.floatHeight = 1f;
		prop.floatAmount = 0.1f;
		prop.propModel = Make(name + "Model", root.transform).transform;
		prop.propModel.gameObject.AddComponent<MeshRenderer>();
		prop.propModel.gameObject.tag = tag;
		Trigger(prop.propModel.gameObject, 0.3f);
		return prop;
	}

	static Human Survivor(Transform parent, Vector3 position) {
		GameObject root = Make("Survivor", parent);
		root.transform.position = position;
		Human survivor = root.AddComponent<Human>();
		survivor.hitMask = surfaces;
		survivor.floatHeight = 1f;
		survivor.floatAmount = 0.05f;
		survivor.propModel = Make("SurvivorModel", root.transform).transform;
		survivor.propModel.gameObject.tag = "Rescue";
		Trigger(survivor.propModel.gameObject, 0.2f);
		return survivor;
	}

	// A wave rig: a small raised quad above the water, below where the RV's ray starts.
	static TidalWave Wave(string name, Transform parent, string tag) {
		GameObject rig = Make(name, parent);
		GameObject surface = Make(name + "Surface", rig.transform);
		surface.transform.position = new Vector3(0f, 2.8f, 0f);
		surface.tag = tag;
		surface.layer = surfaceLayer;
		surface.AddComponent<MeshRenderer>();
		surface.AddComponent<AudioSource>();
		surface.AddComponent<MeshCollider>().sharedMesh = new Mesh {
			vertices = new[] { new Vector3(-3f, 0f, -0.5f), new Vector3(3f, 0f, -0.5f), new Vector3(-3f, 0f, 0.5f), new Vector3(3f, 0f, 0.5f) },
			triangles = new[] { 0, 2, 1, 1, 2, 3 } };
		TidalWave wave = surface.AddComponent<TidalWave>();
		wave.parent = rig;
		return wave;
	}
}
