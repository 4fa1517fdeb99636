// The host's part of the engine for the game: builds the scene's objects with the components and
// references that the scripts read (the engine's scene is not part of the project), registers it
// as scene 0, loads it and runs a frame each 20 ms. Each key typed in the terminal is held for one
// frame; Escape ends it.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	public static void Main() {
		SceneManager.scenes[0] = BuildScene;
		SceneManager.LoadScene(0);
		while (true) {
			Input.held.Clear();
			while (Console.KeyAvailable) {
				ConsoleKey key = Console.ReadKey(true).Key;
				if (key == ConsoleKey.Escape) return;
				Input.held.Add(key == ConsoleKey.Enter ? "Return" : key == ConsoleKey.Spacebar ? "Space" : key.ToString());
			}
			PlayerLoop.Frame();
			Thread.Sleep(20);
		}
	}

	public static void BuildScene() {
		// Made first, so its scripts update first in a frame.
		GameObject controller = new GameObject("GameController") { tag = "GameController" };
		GamePlayManager gamePlay = controller.AddComponent<GamePlayManager>();
		GameStateManager state = controller.AddComponent<GameStateManager>();
		for (int i = 0; i < 3; i++) controller.AddComponent<AudioSource>(); // in-game music, end-game music, pickup sound

		// Prefabs sit under an inactive holder, so they are never updated, collided or found.
		GameObject prefabs = Make("Prefabs", null);
		prefabs.SetActive(false);
		ParticleSystem particles = Make("Particles", prefabs).AddComponent<ParticleSystem>();

		gamePlay.scoreText = Label("Score", null);
		state.textGameStart = Label("Press Space to play", null).gameObject;
		state.textGameOver = Make("Game over", null);
		Label("Game over", state.textGameOver);
		Label("Final score", state.textGameOver);
		state.Instructions = Make("Instructions", null);
		Label("Space jumps, twice in the air; collect pickups, bounce on spheres, avoid cubes", state.Instructions);
		MakeButton("Back", state.Instructions, text => state.ClickInstructionsHome());

		state.buttonHiscore = MakeButton("High scores", null, text => state.ClickHighScore());
		state.buttonInstructions = MakeButton("Instructions", null, text => state.ClickInstructions());
		state.buttonPlay = MakeButton("Play", null, text => state.ClickPlay());
		state.buttonSound = MakeButton("Sound", null, text => state.ClickSound());
		state.buttonWordpress = MakeButton("Blog", null, text => state.ClickWordPress());
		state.buttonFreeSFX = MakeButton("FreeSFX", null, text => state.ClickFreeSFX());
		state.soundOnImage = new Sprite();
		state.soundOffImage = new Sprite();

		state.highScoreDisplayGUI = Make("High score table", null);
		MakeButton("Back", state.highScoreDisplayGUI, text => state.ClickHighScoreHome());
		state.highScore = Make("High scores", null);
		state.highScore.AddComponent<HighscoreManager>();
		HighscoreDisplay display = state.highScore.AddComponent<HighscoreDisplay>();
		display.hsContent = Make("Rows", state.highScoreDisplayGUI);
		display.hsScrollRect = state.highScoreDisplayGUI.AddComponent<ScrollRect>();
		display.canvas = state.highScoreDisplayGUI.AddComponent<Canvas>();
		display.hsPanel = Make("Row", prefabs);
		foreach (string column in new[] { "Rank", "Name", "Points" }) Label(column, display.hsPanel);

		// The keys, ten to a row: letters and digits, then Space, Delete, Caps and Done.
		state.highScoreAddGUI = Make("Name entry", null);
		HighscoreAdd add = state.highScoreAddGUI.AddComponent<HighscoreAdd>();
		add.inputField = Make("Name", state.highScoreAddGUI).AddComponent<InputField>();
		add.inputField.characterLimit = 12;
		add.inputField.onValueChanged.AddListener(add.InputFieldUpdate);
		string[] keys = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".Select(c => c.ToString()).Concat(new[] { "Space", "Delete", "Caps", "Done" }).ToArray();
		Action<Text>[] lastKeys = { add.ClickSpace, add.ClickDelete, add.ClickCaps, add.ClickDone };
		add.buttons = keys.Select((key, i) => MakeButton(key, state.highScoreAddGUI, i < 36 ? add.ClickAlphaNumeric : lastKeys[i - 36])).ToArray();

		GameObject title = Make("Title", null);
		title.AddComponent<TitleScreenText>();
		Label("Endless runner", title);

		GameObject player = Make("Player", null);
		player.tag = "Player";
		player.AddComponent<Player>().particles = particles;
		// Heavy enough that a jump clears a step up to the next platform and little more.
		player.AddComponent<Rigidbody>().mass = 2;
		player.AddComponent<Collider>();
		for (int i = 0; i < 4; i++) player.AddComponent<AudioSource>(); // land, jump, explode, bounce

		GameObject pickup = Solid("Pickup", prefabs);
		pickup.AddComponent<PickUp>().particles = particles;
		pickup.GetComponent<Collider>().isTrigger = true;
		pickup.transform.localScale = Vector3.one * 0.5f;
		GameObject platform = Solid("Platform", prefabs);
		platform.AddComponent<Platform>().particles = particles;
		platform.AddComponent<PickupManager>().pickup = pickup;
		GameObject world = Make("World", null);
		PlatformManager platformManager = world.AddComponent<PlatformManager>();
		platformManager.platform = platform;
		platformManager.obstacleManager = world.AddComponent<ObstacleManager>();
		platformManager.obstacleManager.obstacle = new[] { MakeObstacle("Cube", Obstacle.ObstacleType.Cube, prefabs), MakeObstacle("Sphere", Obstacle.ObstacleType.Sphere, prefabs) };
	}

	static GameObject Make(string name, GameObject parent) {
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.SetParent(parent.transform);
		return o;
	}

	static Text Label(string text, GameObject parent) {
		Text label = Make(text, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	// A button with a blank image, a label and a click sound; a click hands the label on.
	static Button MakeButton(string name, GameObject parent, Action<Text> click) {
		GameObject o = Make(name, parent);
		o.AddComponent<Image>();
		Button button = o.AddComponent<Button>();
		Text label = Label(name, o);
		Make("Click", o).AddComponent<AudioSource>();
		button.onClick.AddListener(() => click(label));
		return button;
	}

	static GameObject Solid(string name, GameObject parent) {
		GameObject o = Make(name, parent);
		o.AddComponent<Renderer>();
		o.AddComponent<Collider>();
		return o;
	}

	static GameObject MakeObstacle(string name, Obstacle.ObstacleType type, GameObject parent) {
		GameObject o = Solid(name, parent);
		o.AddComponent<Obstacle>().type = type;
		return o;
	}
}
