// A stand-in for the Unity engine: colliders and the raycast the scripts call.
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
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = default; // the rays come with the physics
			return false;
		}

		internal static void Contacts() {
			// Trigger contacts come with the physics.
		}
	}
}
