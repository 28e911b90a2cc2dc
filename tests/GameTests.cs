/*
 * Drives each game scene through Program.Play, which advances frames for a given number of seconds
 * while holding the typed inputs. The helpers find live components, count the shown health icons,
 * spawn prefabs next to the RV and measure the water surface. Tests share global state such as the
 * loaded level, the skybox and the static random seed, so they depend on the fixed seed set in
 * Load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each test loads a scene as the example builds it and plays it with typed lines through the frame loop.
public class GameTests
{
	static void Load(string scene) {
		// A fixed seed makes random spawn positions, lightning timing and wave timing repeat
		// across runs, so the waits and ranges below hold.
		Random.InitState(7);
		Scenes.Register();
		Application.LoadLevel(scene);
	}

	static void Play(string line) { Program.Play(line); }
	/// <summary>
	/// Takes the first match and throws if the scene holds none of that type.
	/// </summary>
	static T Find<T>() => Object.FindObjectsOfType<T>()[0];
	static GameManager gMan => Find<GameManager>();
	static RVController rv => Find<RVController>();
	static string Sound(Component c) => c.GetComponent<AudioSource>().clip.name;
	/// <summary>
	/// Counts the active heart icons rather than reading rv.health, so it checks what the player
	/// sees.
	/// </summary>
	static int Health => rv.healthIcons.Count(icon => icon.activeSelf);

	// A copy of a prefab at the RV, at the height the water spawns it.
	static GameObject Drop(GameObject prefab, float height) {
		Vector3 at = rv.transform.position;
		// With a null parent the copy sits at the scene root, not under the water's world
		// transform, so spawned() in DebrisIsKeptAroundThePlayer would not count it.
		return Object.Instantiate(prefab, new Vector3(at.x, height, at.z), Quaternion.identity, null);
	}

	static float Surface(Vector3 at) {
		// The ray starts 2 units above the point and reaches 100 units down, hitting only
		// colliders on layer 4. If it misses, hit keeps its default value and the returned height
		// is 0.
		Physics.Raycast(at + Vector3.up * 2, -Vector3.up, out RaycastHit hit, 100f, 1 << 4);
		return hit.point.y;
	}

	[Fact]
	public void LogoGoesToTheMenuByKeyOrAfterThirteenSeconds() {
		Load("Logo");
		// The number is the seconds to play. The words after it are inputs held during that time.
		Play("0.5 space");
		Assert.Equal("Menu", Application.loadedLevelName);
		Load("Logo");
		Play("2.5");
		Assert.Equal(1f, Find<LogoFade>().GetComponent<SpriteRenderer>().color.a);
		Assert.True(Find<LogoFade>().GetComponent<AudioSource>().isPlaying);
		Play("10");
		Assert.Equal("Logo", Application.loadedLevelName);
		Play("0.6");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void MenusPlayQuitAndResetTheSky() {
		bool quit = false;
		Application.quitting += () => quit = true;
		RenderSettings.skybox.SetFloat("_Exposure", 3f);
		Load("DeathScreen");
		Play("0.1");
		Assert.Equal(1f, RenderSettings.skybox.GetFloat("_Exposure"));
		Play("0.1 q");
		Assert.Equal("Menu", Application.loadedLevelName);
		var frames = Enumerable.Range(0, 4).Select(i => { Play("0.1"); return Find<AnimatedSprite>().GetComponent<SpriteRenderer>().sprite.name; });
		Assert.Equal(4, frames.Distinct().Count());
		Play("0.1 r");
		Assert.Equal("Main", Application.loadedLevelName);
		Load("Menu");
		Play("click Play");
		Assert.Equal("Main", Application.loadedLevelName);
		Load("WinScreen");
		Play("click Quit");
		Assert.True(quit);
	}

	[Fact]
	public void WaterMeshFollowsThePlayer() {
		Load("Main");
		Play("0.1");
		rv.transform.position = new Vector3(5f, 0f, 7f);
		Play("0.1");
		Water water = Find<Water>();
		Mesh mesh = water.GetComponent<MeshCollider>().sharedMesh;
		Assert.Equal(121, mesh.vertices.Length);
		Assert.Equal(600, mesh.triangles.Length);
		Assert.Same(mesh, water.GetComponent<MeshFilter>().mesh);
		Assert.Equal(new Vector3(5f, 0f, 7f), water.transform.position);
	}

	[Fact]
	public void DebrisIsKeptAroundThePlayer() {
		Load("Main");
		Play("0.1");
		Transform world = Find<Water>().world;
		// This is a local function, so each call queries the scene again. Only objects parented to
		// world count, which leaves out anything dropped at the root.
		Transform[] spawned() => Object.FindObjectsOfType<Floatsam>().Select(f => f.transform)
			.Concat(Object.FindObjectsOfType<Human>().Select(h => h.transform)).Where(t => t.parent == world).ToArray();
		Assert.Equal(20, spawned().Length);
		Assert.All(spawned(), t => Assert.True(Vector3.Distance(t.position, rv.transform.position) < 10.1f));
		rv.transform.position = new Vector3(30f, 0f, 0f);
		Play("1");
		Assert.Equal(20, spawned().Length);
		// After the RV jumps 30 units and a second passes, every piece sits about 10 units away,
		// so debris left far behind has been moved to the new ring.
		Assert.All(spawned(), t => Assert.InRange(Vector3.Distance(t.position, rv.transform.position), 9.9f, 10.1f));
	}

	[Fact]
	public void TheRVOpensPaddlesWhereTheCameraLooksAndCloses() {
		Load("Main");
		Find<Water>().maxFloatsam = 0; // no ripple on the way to boost it
		Play("0.1 Fire2");
		Assert.True(rv.anim.GetBool("Open"));
		Assert.Equal("rv0", Sound(rv));
		Play("4 Vertical=1");
		Assert.True(rv.transform.position.z > 4f);
		Assert.InRange(rv.transform.position.x, -0.1f, 0.1f);
		Assert.InRange(rv.inertia.magnitude, 2.5f, 3.01f);
		Play("0.1 Fire2");
		Assert.False(rv.anim.GetBool("Open"));
		Assert.Equal("rv1", Sound(rv));
	}

	[Fact]
	public void TheCameraOrbitsWithTheMouseUntilPaused() {
		Load("Main");
		Play("0.5 Mouse_X=2 Mouse_Y=-5");
		Transform cam = Find<MouseOrbit>().transform;
		Assert.Equal(144f, cam.eulerAngles.y, 0.1f);
		Assert.Equal(80f, cam.eulerAngles.x, 0.1f);
		Play("0.1 escape");
		Assert.True(Cursor.visible);
		Play("0.5 Mouse_X=2");
		Assert.Equal(144f, cam.eulerAngles.y, 0.1f);
	}

	[Fact]
	public void LightningStrikesAndWavesGrowWithDifficulty() {
		Load("Main");
		AudioSource thunder = gMan.GetComponent<AudioSource>();
		// Polls in 0.05-second steps for up to 30 seconds until the thunder clip starts.
		for (int i = 0; i < 600 && !thunder.isPlaying; i++) Play("0.05");
		Assert.Equal("thunder", thunder.clip.name);
		Assert.InRange(thunder.pitch, 0.6f, 1.3f);
		Assert.True(Shader.GetGlobalFloat("_Lightning") > 0.2f);
		Assert.True(RenderSettings.skybox.GetFloat("_Exposure") > 1.4f);
		gMan.difficulty = 2f;
		Play("0.1");
		Assert.Equal(0.8f, gMan.enviroVars.waveSize, 0.001f);
	}

	[Fact]
	public void TidalWavesComeAtThePlayerAndAreGoneAfterTwentySeconds() {
		Load("Main");
		// Waits up to 30 seconds, in 0.1-second steps, for the first tidal wave to appear.
		for (int i = 0; i < 300 && Object.FindObjectsOfType<TidalWave>().Length == 0; i++) Play("0.1");
		TidalWave wave = Find<TidalWave>();
		Assert.InRange(Vector3.Distance(wave.transform.position, rv.transform.position), 29.5f, 30.5f);
		Play("3");
		Assert.InRange(Vector3.Distance(wave.transform.position, rv.transform.position), 17f, 19f);
		Assert.True(wave.GetComponent<AudioSource>().volume > 0f);
		Assert.True(gMan.soundTrack.volume < 0.5f);
		Play("17.1");
		// Unity's bool conversion on a destroyed object is false, so this checks that the wave was
		// removed.
		Assert.False(wave);
	}

	[Fact]
	public void TheBossComesOnPAndIsOutrunPastWinDistance() {
		Load("Main");
		Play("0.1 p");
		Assert.True(gMan.run.activeSelf);
		Assert.Equal("music3", gMan.soundTrack.clip.name);
		Assert.InRange(gMan.bDist, 24f, 26f);
		Assert.StartsWith("Distance - ", gMan.bossDistance.text);
		TidalWave boss = Find<TidalWave>();
		Vector3 away = (rv.transform.position - boss.transform.position).normalized;
		// Moves the RV 20 units along the flat direction away from the boss, taking it past the
		// win distance from the roughly 25-unit start.
		rv.transform.position = rv.transform.position + new Vector3(away.x, 0f, away.z) * 20f;
		Play("0.1");
		Assert.True(gMan.won);
		Play("5");
		Assert.Equal("WinScreen", Application.loadedLevelName);
	}

	[Fact]
	public void TheRVAndTheDebrisFloatOnTheWater() {
		Load("Main");
		Play("2");
		Assert.Equal(Surface(rv.transform.position), rv.rvObject.position.y, 0.1f);
		Assert.Equal(Surface(rv.transform.position) + 0.1f, rv.rvMesh.GetComponent<SkinnedMeshRenderer>().material.GetFloat("_FoamHeight"), 0.05f);
		Floatsam debris = Find<Floatsam>();
		Assert.Equal(Surface(debris.transform.position), debris.propModel.position.y, 0.15f);
		Load("Menu");
		Play("1");
		debris = Find<Floatsam>();
		Assert.Equal(Surface(debris.transform.position), debris.propModel.position.y, 0.15f);
	}

	[Fact]
	public void SurvivorsAreRescuedByHoldingFire1() {
		Load("Main");
		Play("0.5");
		Assert.True(gMan.lClick.activeSelf);
		Play("0.1 Fire2");
		Play("0.5 Fire1");
		Assert.Equal(0.5f, gMan.lClickFill.fillAmount, 0.05f);
		Play("0.1");
		Assert.Equal(0f, gMan.lClickFill.fillAmount);
		Play("1.1 Fire1");
		// No Human may be left at the scene root after the rescue.
		Assert.DoesNotContain(Object.FindObjectsOfType<Human>(), h => h.transform.parent == null);
		Assert.False(gMan.lClick.activeSelf);
		Assert.Equal("1/10", gMan.rescues.text);
		Assert.Equal(1.2f, gMan.difficulty, 0.001f);
		Assert.Equal("music4", gMan.soundTrack.clip.name);
		Load("Main");
		// Starting from one rescue makes this rescue the second, which should pick music5.
		gMan.rescued = 1;
		Play("0.5");
		Play("0.1 Fire2");
		Play("1.1 Fire1");
		Assert.Equal("2/10", gMan.rescues.text);
		Assert.Equal("music5", gMan.soundTrack.clip.name);
		Assert.True(gMan.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void DebrisHurtsTheOpenRVUntilItDies() {
		Load("Main");
		GameObject debris = Find<Water>().floatSam[0];
		Drop(debris, -0.5f);
		Play("0.2");
		Assert.Equal(3, Health);
		// Each pass opens the RV before dropping debris, because the first drop against the closed
		// RV left health at 3. Each hit also closes it again.
		for (int hits = 1; hits <= 3; hits++) {
			Play("0.1 Fire2");
			Drop(debris, -0.5f);
			Play("0.2");
			Assert.Equal(3 - hits, Health);
			Assert.False(rv.anim.GetBool("Open"));
			Assert.Equal("rv3", Sound(rv));
		}
		Assert.True(gMan.dead);
		Assert.Equal("music2", gMan.soundTrack.clip.name);
		Play("9.5");
		Assert.Equal("Main", Application.loadedLevelName);
		Play("0.5");
		Assert.Equal("DeathScreen", Application.loadedLevelName);
	}

	[Fact]
	public void WavesHurtShakeAndKill() {
		Load("Main");
		Play("0.1 Fire2");
		Drop(Find<Water>().tidalWaves[0], -1.2f);
		Play("0.1");
		Assert.Equal(2, Health);
		Assert.False(rv.anim.GetBool("Open"));
		// shakeAmount is private, so reflection reads it from the camera's MouseOrbit.
		Assert.True((float)typeof(MouseOrbit).GetField("shakeAmount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(rv.mCam) > 0f);
		Assert.True(rv.inertia.z > 0f);
		Load("Main");
		Play("0.1 p");
		Drop(Find<Water>().boss, -1.2f);
		Play("0.1");
		Assert.True(gMan.dead);
		// The boss kills at once, dropping health straight to 0.
		Assert.Equal(0, rv.health);
	}

	[Fact]
	public void SpeedRipplesRaiseTheTopSpeed() {
		Load("Main");
		Play("0.1");
		float top = rv.clampSpeed;
		Drop(Find<Water>().floatSam[2], -0.5f);
		Play("0.2");
		// The ripple from floatSam[2] must raise the speed cap by more than 2.5.
		Assert.True(rv.clampSpeed > top + 2.5f);
	}
}
