// Stand-in of the Unity engine's input: the host says which keys and buttons are held in the coming
// frame (by name: KeyCode's names, "Jump", "JoystickButton0" and so on) and sets the axes.
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode { Space, Return, LeftArrow, RightArrow, UpArrow, DownArrow, F, H, I, R, S, W }

	public static class Input {
		public static readonly HashSet<string> held = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();

		internal static void NextFrame() {
			before = now;
			now = new HashSet<string>(held);
		}

		public static bool GetKey(KeyCode key) { return GetButton(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return !now.Contains(key.ToString()) && before.Contains(key.ToString()); }
		public static bool GetButton(string name) { return now.Contains(name); }
		public static bool GetButtonDown(string name) { return now.Contains(name) && !before.Contains(name); }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float value) ? value : 0; }
	}
}
