// A stand-in for the Unity engine: time, input and the application's levels, which the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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
		// The host's builder for each scene, by name.
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static string loadedLevelName { get; private set; }
		public static event Action quitting;
		internal static List<Object> doomed = new List<Object>();
		static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static string pending;
		static bool inFrame;

		// Loaded at the end of the frame; asked for by the host between frames, at once.
		public static void LoadLevel(string name) {
			pending = name;
			if (!inFrame) LoadPending();
		}

		public static void Quit() { quitting?.Invoke(); }

		// The host plays one frame of the given length.
		public static void PlayFrame(float deltaTime) {
			inFrame = true;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			for (MonoBehaviour b; (b = Behaviours().FirstOrDefault(x => !started.Contains(x))) != null; ) {
				started.Add(b);
				Call(b, "Start");
			}
			Physics.Contacts();
			foreach (string message in new[] { "Update", "LateUpdate" }) {
				foreach (MonoBehaviour b in Behaviours()) {
					if (started.Contains(b) && b.gameObject.activeInHierarchy) Call(b, message);
				}
			}
			foreach (Object o in doomed) {
				if (o is GameObject g) {
					g.transform.parent = null;
					g.Discard();
				}
			}
			doomed.Clear();
			Input.down.Clear();
			inFrame = false;
			LoadPending();
		}

		static void LoadPending() {
			if (pending == null) return;
			loadedLevelName = pending;
			pending = null;
			GameObject.scene.ToList().ForEach(g => g.Discard());
			started.Clear();
			levels[loadedLevelName]();
		}

		static List<MonoBehaviour> Behaviours() =>
			GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		// The scripts declare their messages private: they are called by name, as the engine does.
		internal static void Call(MonoBehaviour b, string message, params object[] args) {
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke(b, args);
			}
			catch (TargetInvocationException e) {
				// The engine logs a script's exception and plays on.
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}
}
