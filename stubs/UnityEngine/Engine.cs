// A stand-in for the Unity engine: time, input and the application's levels, which the host drives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { Escape, Space }

	// The host sets what is held and what was pressed down for each frame, by the names Unity gives them.
	public static class Input
	{
		public static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString().ToLowerInvariant());
		public static bool GetKeyDown(string name) => down.Contains(name);
		public static bool GetButton(string name) => held.Contains(name);
		public static bool GetButtonDown(string name) => down.Contains(name);
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; }
		public static event Action quitting;

		public static void LoadLevel(string name) {
			throw new NotImplementedException("comes with the frame loop");
		}

		public static void Quit() { quitting?.Invoke(); }
	}
}
