// Stand-in of the Unity engine's player loop: the host calls Frame once a frame, which sends the
// scripts their messages, resumes coroutines, destroys what was destroyed (telling its scripts
// OnDestroy) and loads a scene that was asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public static class PlayerLoop {
		// Every object of the scene, in the order they were made.
		public static readonly List<GameObject> objects = new List<GameObject>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public double until;
		}
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static double time;

		public static void Frame() {
			Input.NextFrame();
			List<MonoBehaviour> scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour script in scripts.Where(s => !s.awoken && Live(s))) {
				script.awoken = true;
				Send(script, "Awake");
			}
			foreach (MonoBehaviour script in scripts.Where(s => s.awoken && !s.started && Live(s))) {
				script.started = true;
				Send(script, "Start");
			}
			// FixedUpdate runs once a frame here, with the same step as Update, while Unity may
			// run it zero or several times in a frame.
			foreach (MonoBehaviour script in scripts.Where(s => s.started))
				if (Live(script)) Send(script, "FixedUpdate");
			Physics.Step();
			foreach (MonoBehaviour script in scripts.Where(s => s.started))
				if (Live(script)) Send(script, "Update");
			foreach (Routine routine in routines.ToList())
				if (routine.owner.destroyed) routines.Remove(routine);
				else if (Ready(routine) && !Step(routine)) routines.Remove(routine);

			foreach (var destroy in destroys.Where(d => d.at <= time + 1e-6).ToList()) {
				destroys.Remove(destroy);
				Remove(destroy.target);
			}
			time += Time.deltaTime;
			if (SceneManager.pending is int index) {
				SceneManager.pending = null;
				foreach (GameObject o in objects.ToList()) Remove(o);
				SceneManager.scenes[index]();
			}
		}

		static bool Live(MonoBehaviour script) { return !script.destroyed && script.gameObject.activeInHierarchy; }

		internal static MethodInfo Method(Type type, string name) {
			if (!methods.TryGetValue((type, name), out MethodInfo method))
				methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method;
		}

		// A script's exception is printed and the frame goes on.
		static void Send(MonoBehaviour script, string message, params object[] args) {
			try {
				Method(script.GetType(), message)?.Invoke(script, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
		}

		internal static void SendMessage(GameObject target, string message, object arg) {
			foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>()) Send(script, message, arg);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine routine = new Routine { owner = owner, body = body };
			if (Step(routine)) routines.Add(routine);
		}

		// Runs a coroutine to its next yield; false once it has ended.
		static bool Step(Routine routine) {
			try {
				if (!routine.body.MoveNext()) return false;
			} catch (Exception e) {
				Console.WriteLine(e);
				return false;
			}
			if (routine.body.Current is WaitForSeconds wait) routine.until = time + wait.seconds;
			return true;
		}

		static bool Ready(Routine routine) {
			if (routine.body.Current is WWW www) return www.isDone;
			return time >= routine.until - 1e-6;
		}

		internal static void Destroy(Object target, float seconds) { destroys.Add((target, time + seconds)); }

		static void Remove(Object target) {
			if (target is GameObject o) {
				foreach (MonoBehaviour script in o.GetComponents<MonoBehaviour>()) if (script.awoken) Send(script, "OnDestroy");
				foreach (Transform child in o.transform.children.ToList()) Remove(child.gameObject);
				o.transform.SetParent(null);
				objects.Remove(o);
				o.components.ForEach(c => c.destroyed = true);
			} else if (target is Component c) {
				// A component destroyed on its own gets no OnDestroy here, where Unity calls it.
				c.gameObject.components.Remove(c);
			}
			target.destroyed = true;
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
