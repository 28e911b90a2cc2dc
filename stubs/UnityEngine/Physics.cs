// A stand-in for the Unity engine: colliders, the downward rays the scripts cast and trigger contacts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
	}

	public class Collider : Component { }

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Collider collider;
	}

	public static class Physics
	{
		// The nearest hit within maxDistance on the triangles of the active mesh colliders in the mask.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = default;
			foreach (GameObject g in GameObject.scene) {
				MeshCollider c = g.GetComponent<MeshCollider>();
				if (c == null || c.sharedMesh == null || !g.activeInHierarchy || (layerMask & 1 << g.layer) == 0) continue;
				// The ray is turned into the collider's own space, where its mesh lies.
				Quaternion rot = g.transform.rotation;
				Vector3 from = rot.inverse * (origin - g.transform.position), dir = rot.inverse * direction.normalized;
				Vector3[] v = c.sharedMesh.vertices;
				int[] tri = c.sharedMesh.triangles;
				for (int i = 0; i + 2 < tri.Length; i += 3) {
					Vector3 a = v[tri[i]], ab = v[tri[i + 1]] - a, ac = v[tri[i + 2]] - a;
					Vector3 p = Vector3.Cross(dir, ac), s = from - a, q = Vector3.Cross(s, ab);
					float det = Vector3.Dot(ab, p), u = Vector3.Dot(s, p) / det, w = Vector3.Dot(dir, q) / det, d = Vector3.Dot(ac, q) / det;
					if (det == 0f || u < 0f || w < 0f || u + w > 1f || d < 0f || d > maxDistance) continue;
					Vector3 n = Vector3.Cross(ab, ac).normalized;
					maxDistance = d;
					hit = new RaycastHit { point = origin + rot * dir * d, normal = rot * (Vector3.Dot(n, dir) > 0f ? -n : n), collider = c };
				}
			}
			return hit.collider != null;
		}

		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

		// OnTriggerEnter for each pair of spheres, one at least a trigger, that touch now and did not in the frame before.
		internal static void Contacts() {
			SphereCollider[] spheres = Object.FindObjectsOfType<SphereCollider>();
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < spheres.Length; i++) {
				for (int j = i + 1; j < spheres.Length; j++) {
					SphereCollider a = spheres[i], b = spheres[j];
					if (!a.isTrigger && !b.isTrigger || Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Tell(a, b);
					Tell(b, a);
				}
			}
			touching = now;
		}

		static void Tell(Collider to, Collider other) {
			foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>()) Application.Call(b, "OnTriggerEnter", other);
		}
	}
}
