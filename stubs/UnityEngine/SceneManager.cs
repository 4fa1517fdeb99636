// Stand-in of the Unity engine's scene loading: the host registers a builder for each scene index;
// a scene asked for is loaded at the end of the frame, after every object of the current one is
// destroyed (statics survive).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static int? pending;

		public static void LoadScene(int index) { pending = index; }
	}
}
