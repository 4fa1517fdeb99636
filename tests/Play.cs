using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs frames as the host does, with the keys held in each, on the start's scene.
static class Play {
	public static void Frame(params string[] keys) {
		Input.held.Clear();
		Input.held.UnionWith(keys);
		PlayerLoop.Frame();
	}

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) Frame();
	}

	// Held for one frame, then let go.
	public static void Press(string key) {
		Frame(key);
		Frame();
	}

	public static void EmptyScene() {
		SceneManager.scenes[1] = () => { };
		SceneManager.LoadScene(1);
		Frames(2);
	}

	// Loads the start's scene on the title, as the start does.
	public static GameStateManager Load() {
		GameState.Set(GameState.State.Title);
		GameStateManager.reloadLevel = true;
		HighscoreManager.lastHighScore = -1;
		UnityEngine.Random.InitState(1);
		SceneManager.scenes[0] = Program.BuildScene;
		SceneManager.LoadScene(0);
		Frames(2);
		return Find<GameStateManager>();
	}

	// Starts a game and lets the player fall onto the first platform.
	public static Player Land() {
		Load();
		Frame("Space");
		Frames(70);
		return Find<Player>();
	}

	// Runs frames until the high-score server has answered, five seconds at most.
	public static void Until(Func<bool> done) {
		for (int i = 0; i < 500 && !done(); i++) {
			Frame();
			Thread.Sleep(10);
		}
		Assert.True(done());
	}

	public static T[] All<T>() {
		return PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
	}

	public static T Find<T>() {
		return All<T>().First();
	}

	// A list of 50 scores that no game beats.
	public static void FullHighScores() {
		HighscoreManager.highScoresList = Enumerable.Repeat(new HighScoreEntry("Best", 1000), 50).ToArray();
	}

	// The player falls out of a game; the frame after, the game-over screen puts it back.
	public static void EndGame() {
		FullHighScores();
		Find<Player>().transform.position = new Vector3(0, -10, 0);
		Frames(2);
	}
}
