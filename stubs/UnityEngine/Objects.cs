// A stand-in for the Unity engine: the objects of a scene, their components and the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// The scripts test an object for being there, as in `if(gMan)`: false for null and for a destroyed object.
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		// Copies the whole hierarchy: a field that points inside the original points at the copy.
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
			var copies = new Dictionary<Object, Object>();
			var objects = new List<GameObject>();
			original.Collect(objects);
			foreach (GameObject g in objects) {
				// Each object and component is copied field by field, so a list or array field is
				// shared by original and copy, where Unity gives the copy its own; the copy also
				// keeps the original's name without Unity's "(Clone)".
				copies[g] = (Object)g.MemberwiseClone();
				foreach (Component c in g.components) copies[c] = (Object)c.MemberwiseClone();
			}
			foreach (Object copy in copies.Values) {
				for (Type t = copy.GetType(); t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(copy) is Object value && copies.TryGetValue(value, out Object mapped)) f.SetValue(copy, mapped);
					}
				}
				if (copy is Renderer r && r.ownMaterial != null) r.ownMaterial = new Material(r.ownMaterial);
			}
			foreach (GameObject g in objects) {
				var copy = (GameObject)copies[g];
				copy.components = g.components.ConvertAll(c => (Component)copies[c]);
				copy.transform.children = g.transform.children.ConvertAll(c => (Transform)copies[c]);
				GameObject.scene.Add(copy);
			}
			var clone = (GameObject)copies[original];
			clone.transform.parent = parent;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		// The object goes at the end of the frame.
		public static void Destroy(Object obj) { Application.doomed.Add(obj); }

		/// <summary>
		/// Takes only the first T on each object, where Unity returns every one.
		/// </summary>
		public static T[] FindObjectsOfType<T>() =>
			GameObject.scene.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T found) return found;
			}
			return default;
		}

		/// <summary>
		/// No Awake or OnEnable is sent here, where Unity sends them at once; a script is only
		/// started at the next frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		internal void Collect(List<GameObject> into) {
			into.Add(this);
			foreach (Transform child in transform.children) child.gameObject.Collect(into);
		}

		// Gone with its children.
		internal void Discard() {
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			scene.Remove(this);
			transform.children.ForEach(c => c.gameObject.Discard());
		}

		public static GameObject Find(string name) => scene.Find(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		public static void print(object message) { Console.WriteLine(message); }
	}

	// Position and rotation are kept relative to the parent, so children follow it.
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get => parentTransform; set => SetParent(value); }

		// Keeps the world position and rotation, as the engine does.
		public void SetParent(Transform p) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			position = pos;
			rotation = rot;
		}

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position;
			set => localPosition = parentTransform == null ? value : parentTransform.rotation.inverse * (value - parentTransform.position);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : parentTransform.rotation.inverse * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 eulerAngles => rotation.eulerAngles;
	}
}
