/*
 * Runs the game from the console: registers the scene builders, loads the logo, then plays each
 * typed line as frames and prints a status line. Play fills the static Input state and steps
 * Application.PlayFrame at a fixed 1/60 s, or sends a click to the first active MenuController.
 * Status prints the loaded scene's values, with numbers to two decimals.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's host part: starts at the logo, plays frames from typed lines and prints what the
/// screen would show after each.
/// </summary>
public static class Program
{
	const float frameLength = 1f / 60f;

	public static void Main() {
		// Numbers parse and print with a dot whatever the machine's locale, including the
		// interpolated values in Status.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		bool quit = false;
		// The flag is checked before reading the next line and before printing, so nothing is
		// printed after a quit.
		Application.quitting += () => quit = true;
		Scenes.Register();
		Application.LoadLevel("Logo");
		Console.WriteLine(Status());
		for (string line; !quit && (line = Console.ReadLine()) != null; ) {
			try {
				Play(line);
			}
			catch (FormatException) {
				Console.WriteLine("a line is SECONDS [INPUT ...], or click Play, or click Quit");
			}
			if (!quit) Console.WriteLine(Status());
		}
	}

	// SECONDS [INPUT ...]: frames for that long with the inputs held, pressed down in the first.
	// An input is a key, a button, or an axis and its value ('_' for a space in its name).
	public static void Play(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words[0] == "click") {
			MenuController menu = UnityEngine.Object.FindObjectsOfType<MenuController>().FirstOrDefault();
			if (words[1] == "Play") menu?.PlayGame();
			if (words[1] == "Quit") menu?.QuitGame();
			return;
		}
		if (words.Length == 0) return;
		float seconds = float.Parse(words[0], CultureInfo.InvariantCulture);
		// Inputs are replaced on each line, so a line with only a duration releases everything.
		Input.held.Clear();
		Input.axes.Clear();
		foreach (string input in words.Skip(1)) {
			string[] axis = input.Split('=');
			// For example "Mouse_X=0.5" sets the axis "Mouse X" to 0.5.
			if (axis.Length == 2) Input.axes[axis[0].Replace('_', ' ')] = float.Parse(axis[1], CultureInfo.InvariantCulture);
			else Input.held.Add(input);
		}
		// PlayFrame clears down after the first frame, so these inputs read as pressed in that
		// frame only.
		Input.down.UnionWith(Input.held);
		// The duration is rounded to whole frames: 0.5 s plays 30, and under about 0.0083 s plays
		// none.
		for (int frames = (int)Math.Round(seconds / frameLength); frames > 0; frames--) Application.PlayFrame(frameLength);
	}

	public static string Status() {
		string status = $"t={Time.time:0.00} scene={Application.loadedLevelName}";
		if (Application.loadedLevelName == "Logo") {
			return status + $" alpha={Find<LogoFade>().GetComponent<SpriteRenderer>().color.a:0.00}";
		}
		if (Application.loadedLevelName == "Menu") {
			return status + $" frame={Find<AnimatedSprite>().GetComponent<SpriteRenderer>().sprite?.name} exposure={RenderSettings.skybox.GetFloat("_Exposure"):0.00}";
		}
		if (Application.loadedLevelName != "Main") return status;
		GameManager gMan = Find<GameManager>();
		RVController rv = gMan.localPlayer.GetComponent<RVController>();
		Vector3 pos = rv.rvObject.position;
		return status + $" pos={pos.x:0.00},{pos.y:0.00},{pos.z:0.00} open={rv.anim.GetBool("Open")}"
			+ $" health={rv.healthIcons.Count(icon => icon.activeSelf)} rescued={gMan.rescues.text}"
			+ $" prompt={gMan.lClick.activeSelf},{gMan.lClickFill.fillAmount:0.00} run={gMan.run.activeSelf}"
			+ (gMan.run.activeSelf ? " distance=" + gMan.bossDistance.text.Split(' ').Last() : "")
			+ $" difficulty={gMan.difficulty:0.00} music={gMan.soundTrack.clip.name} cursor={Cursor.visible}"
			+ $" floatsam={Count<Floatsam>() + Count<Human>()} waves={Count<TidalWave>()}";
	}

	/// <summary>
	/// Throws when no active object has a T, and Main does not catch that.
	/// </summary>
	static T Find<T>() => UnityEngine.Object.FindObjectsOfType<T>().First();
	static int Count<T>() => UnityEngine.Object.FindObjectsOfType<T>().Length;
}
