using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs frames as the host does, with the keys held in each.
static class Play {
	public static void Frame(params string[] keys) {
		Input.held.Clear();
		Input.held.UnionWith(keys);
		PlayerLoop.Frame();
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) Frame();
	}

	public static void EmptyScene() {
		SceneManager.scenes[1] = () => { };
		SceneManager.LoadScene(1);
		Frames(2);
	}
}
