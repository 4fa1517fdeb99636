// Stand-in of the Unity engine's physics.
namespace UnityEngine {

	public class Rigidbody : Component {
		public Vector3 velocity;
		public void AddForce(Vector3 force) { }
	}

	public class Collider : Component { }

	public class Collision {
		public GameObject gameObject;
		public Transform transform;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint {
		public Vector3 normal;
	}
}
