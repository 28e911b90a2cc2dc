// A stand-in for the Unity engine: rendering, sound, animation and UI as plain holders of the state the
// scripts set. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source) {
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0f;
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
	}

	public class Renderer : Component
	{
		internal Material ownMaterial;
		// Each renderer has its own.
		public Material material { get => ownMaterial ??= new Material(); set => ownMaterial = value; }
		public string sortingLayerName;
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class Sprite : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals;
		public Vector2[] uv, uv2;
		public void Clear() {
			vertices = new Vector3[0];
			triangles = new int[0];
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public static class Shader
	{
		static readonly Dictionary<string, float> globals = new Dictionary<string, float>();
		public static void SetGlobalFloat(string property, float value) { globals[property] = value; }
		public static float GetGlobalFloat(string property) => globals.TryGetValue(property, out float v) ? v : 0f;
	}

	public static class RenderSettings
	{
		public static Material skybox = new Material { name = "Skybox" };
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float pitch = 1f;
		float level = 1f;
		public float volume { get => level; set => level = Mathf.Clamp(value, 0f, 1f); }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true from Play until Stop, since no clip ever ends here; in Unity it
		/// turns false once a non-looping clip finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Component
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		/// <summary>
		/// A trigger is stored as true and never reset, unlike Unity, which clears it when a
		/// transition uses it.
		/// </summary>
		public void SetTrigger(string name) { bools[name] = true; }
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public float fillAmount = 1f;
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent { }
}
