// Stand-in of the Unity engine's physics, in its plainest form: bodies fall and move by their
// velocity, boxes (position ± localScale / 2, rotation left out) collide, and the scripts get their
// collision and trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public void AddForce(Vector3 force) { velocity += force * (Time.deltaTime / mass); }
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform;
		public ContactPoint[] contacts;

		internal Collision(GameObject other, Vector3 normal) {
			gameObject = other;
			transform = other.transform;
			contacts = new[] { new ContactPoint { normal = normal } };
		}
	}

	public struct ContactPoint {
		public Vector3 normal;
	}

	static class Physics {
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider body, Collider other)> contacts = new HashSet<(Collider, Collider)>();

		// Run in each frame's fixed step, right after FixedUpdate.
		internal static void Step() {
			Collider[] colliders = PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).ToArray();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody body in colliders.Select(c => c.GetComponent<Rigidbody>()).Where(b => b != null)) {
				// Every body here falls and moves, as if Unity's useGravity were on and
				// isKinematic off, since neither setting exists.
				body.velocity += gravity * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
				Collider own = body.GetComponent<Collider>();
				foreach (Collider other in colliders.Where(c => c.gameObject != body.gameObject)) {
					float[] overlap = Overlap(own.transform, other.transform);
					if (overlap.Any(o => o <= 0)) continue;
					touching.Add((own, other));
					bool entered = !contacts.Contains((own, other));
					// Triggers get only OnTriggerEnter here; Unity also sends OnTriggerStay and
					// OnTriggerExit.
					if (own.isTrigger || other.isTrigger) {
						if (entered) {
							PlayerLoop.SendMessage(body.gameObject, "OnTriggerEnter", other);
							PlayerLoop.SendMessage(other.gameObject, "OnTriggerEnter", own);
						}
						continue;
					}
					// Out along the axis of least overlap; the normal points from the other toward the body.
					int axis = System.Array.IndexOf(overlap, overlap.Min());
					Vector3 normal = Vector3.zero, velocity = body.velocity;
					normal[axis] = body.transform.position[axis] >= other.transform.position[axis] ? 1 : -1;
					body.transform.position += normal * overlap[axis];
					velocity[axis] = 0;
					body.velocity = velocity;
					string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
					PlayerLoop.SendMessage(body.gameObject, message, new Collision(other.gameObject, normal));
					PlayerLoop.SendMessage(other.gameObject, message, new Collision(body.gameObject, -normal));
				}
			}
			foreach (var (own, other) in contacts.Except(touching))
				if (!own.isTrigger && !other.isTrigger && own != null && other != null) {
					PlayerLoop.SendMessage(own.gameObject, "OnCollisionExit", new Collision(other.gameObject, Vector3.zero));
					PlayerLoop.SendMessage(other.gameObject, "OnCollisionExit", new Collision(own.gameObject, Vector3.zero));
				}
			contacts = touching;
		}

		static float[] Overlap(Transform a, Transform b) {
			return Enumerable.Range(0, 3).Select(i => System.Math.Min(a.position[i] + a.localScale[i] / 2, b.position[i] + b.localScale[i] / 2)
				- System.Math.Max(a.position[i] - a.localScale[i] / 2, b.position[i] - b.localScale[i] / 2)).ToArray();
		}
	}
}
