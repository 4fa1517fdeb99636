// Stand-in of the Unity engine (objects, components and the scene's hierarchy): only the members
// that the game's scripts call, written from those callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		internal virtual GameObject owner { get { return null; } }

		// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		// A clone has no parent; instantiating a component returns the clone's component.
		public static T Instantiate<T>(T original) where T : Object {
			// The clone's scripts get Awake and Start only at the next Frame, while Unity calls
			// Awake within Instantiate for an active object.
			GameObject clone = original.owner.Clone();
			return original is GameObject ? clone as T : clone.components[original.owner.components.IndexOf(original as Component)] as T;
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			T clone = Instantiate(original);
			clone.owner.transform.position = position;
			clone.owner.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object target, float seconds = 0) { PlayerLoop.Destroy(target, seconds); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.objects.Add(this);
		}

		internal override GameObject owner { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Setting it sends no OnEnable or OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { active = value; }
		public bool CompareTag(string value) { return tag == value; }

		public T AddComponent<T>() where T : Component, new() {
			// The new component's Awake waits for the next Frame here, where Unity calls it within
			// AddComponent on an active object.
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Tree().SelectMany(o => o.components.OfType<T>()).ToArray(); }

		// The object itself, then its active children, depth first.
		internal IEnumerable<GameObject> Tree() {
			return new[] { this }.Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.Tree()));
		}

		public static GameObject FindGameObjectWithTag(string value) {
			// A tag that is not defined gives null here, where Unity throws.
			return PlayerLoop.objects.FirstOrDefault(o => o.tag == value && o.activeInHierarchy);
		}

		internal GameObject Clone() {
			// The clone keeps the original's name, where Unity adds "(Clone)" to it.
			GameObject clone = new GameObject(name) { tag = tag, active = active };
			clone.transform.position = transform.position;
			clone.transform.localScale = transform.localScale;
			clone.transform.rotation = transform.rotation;
			foreach (Component component in components.Skip(1)) {
				Component copy = component.Copy();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone().transform.SetParent(clone.transform);
			return clone;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		internal override GameObject owner { get { return gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { PlayerLoop.StartCoroutine(this, routine); }
		public void StartCoroutine(string methodName) {
			StartCoroutine((IEnumerator)PlayerLoop.Method(GetType(), methodName).Invoke(this, null));
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable {
		/// <summary>
		/// Each object's position stands alone here: moving a parent does not move its children, as
		/// it would in Unity.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent { get; private set; }
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 up { get { return rotation * Vector3.up; } }

		public void SetParent(Transform newParent) {
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
		public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }
		// By Euler angles, in the engine's order: about z, then x, then y.
		public void Rotate(float x, float y, float z) {
			Rotate(Vector3.up, y);
			Rotate(Vector3.right, x);
			Rotate(Vector3.forward, z);
		}
		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
	}

	public class HideInInspector : Attribute { }
}
