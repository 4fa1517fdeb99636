// Stand-in of the Unity engine's UI and event system: only the members that the game's scripts
// call. As the stand-in's screen, a Text that is shown prints its new text when it changes.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.UI {

	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		string value = "";
		public string text {
			get { return value; }
			set {
				if (value != this.value && gameObject.activeInHierarchy) Console.WriteLine(value);
				this.value = value;
			}
		}
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Button : Behaviour {
		public readonly UnityEvent onClick = new UnityEvent();
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class InputField : Behaviour {
		/// <summary>
		/// onValueChanged passes no value here, while Unity's passes the new text to its listeners.
		/// </summary>
		public readonly UnityEvent onValueChanged = new UnityEvent();
		public int characterLimit;
		public bool isFocused;
		string value = "";
		public string text {
			get { return value; }
			set {
				bool changed = value != this.value;
				this.value = value;
				if (changed) onValueChanged.Invoke();
			}
		}
	}

	public class ScrollRect : Behaviour {
		public Vector2 normalizedPosition;
		public float verticalNormalizedPosition {
			get { return normalizedPosition.y; }
			set { normalizedPosition.y = value; }
		}
	}
}

namespace UnityEngine.Events {

	public class UnityEvent {
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action listener) { listeners.Add(listener); }
		public void Invoke() { listeners.ForEach(listener => listener()); }
	}
}

namespace UnityEngine.EventSystems {

	public class EventSystem {
		/// <summary>
		/// Nothing here sets current, so it stays null, where Unity points it at the enabled event
		/// system.
		/// </summary>
		public static EventSystem current;
	}

	public class PointerEventData {
		public PointerEventData(EventSystem eventSystem) { }
	}

	public static class ExecuteEvents {
		public static readonly Action<GameObject> submitHandler = target => target.GetComponent<Button>().onClick.Invoke();
		public static void Execute(GameObject target, PointerEventData eventData, Action<GameObject> handler) { handler(target); }
	}
}
