/*
 * Checks the screens and menus of the loaded scene: the title, menu selection, starting a game,
 * the scrolling platforms, instructions, the sound and link keys, and replay. Each test loads the
 * scene through Play, drives it with key presses and reads the result from GameState, the active
 * objects and GamePlayManager's static counters. Selected takes the highlighted menu button to be
 * the one whose image is not white.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests {
	static int Selected(GameStateManager state) {
		// Returns -1 if no button is highlighted.
		return Array.FindIndex(state.buttons, b => b.image.color != Color.white);
	}

	[Fact]
	public void TitleShowsTheStartTextAndButtonsInTheCycleColour() {
		GameStateManager state = Play.Load();
		Assert.Equal(GameState.State.Title, GameState.Get());
		Assert.Equal(ColourManager.CurrentColour(), Play.Find<TitleScreenText>().GetComponentInChildren<Text>().color);
		Assert.True(state.textGameStart.activeInHierarchy);
		Assert.All(state.buttons, b => Assert.True(b.gameObject.activeInHierarchy));
		Assert.False(state.textGameOver.activeInHierarchy || state.Instructions.activeInHierarchy);
	}

	[Fact]
	public void MenuKeysMoveTheHighlightAndEnterPressesTheSelectedButton() {
		GameStateManager state = Play.Load();
		Play.Press("RightArrow");
		Assert.Equal(2, Selected(state));
		Assert.Equal(ColourManager.GetColour(ColourManager.Colour.green), state.buttonPlay.image.color);
		Play.Press("LeftArrow");
		Play.Press("LeftArrow");
		Play.Press("LeftArrow");
		// From 2, three Lefts stop at 0, since the selection does not go below the first button.
		Assert.Equal(0, Selected(state));
		for (int i = 0; i < 5; i++) Play.Press("RightArrow");
		// Five Rights from 0 stop at 4.
		Assert.Equal(4, Selected(state));
		Play.Press("DownArrow");
		Assert.Equal(5, Selected(state));
		// Down reaches 5, and the sound button stays white, so it is not that one.
		Assert.Equal(Color.white, state.buttonSound.image.color);
		Play.Press("UpArrow");
		Assert.Equal(4, Selected(state));
		AudioListener.volume = 1;
		// Back at 4, Return presses the sound button, which plays its sound and turns the volume
		// from 1 to 0.
		Play.Press("Return");
		Assert.True(state.buttonSound.GetComponentInChildren<AudioSource>().isPlaying);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(GameState.State.Title, GameState.Get());
	}

	[Fact]
	public void SpaceStartsAGameWithFreshCountersAndMusic() {
		GameStateManager state = Play.Load();
		// Made non-zero before the start to show that Space resets them.
		GamePlayManager.pickupHitCounter = 5;
		GamePlayManager.platformHitCounter = 3;
		GamePlayManager.timer = 9;
		Play.Frame("Space");
		Assert.Equal(GameState.State.InGame, GameState.Get());
		Assert.All(state.buttons, b => Assert.False(b.gameObject.activeInHierarchy));
		Assert.False(state.textGameStart.activeInHierarchy);
		AudioSource music = state.GetComponents<AudioSource>()[0];
		Assert.True(music.loop && music.isPlaying);
		Assert.Equal(0, GamePlayManager.pickupHitCounter + GamePlayManager.platformHitCounter);
		Assert.Equal(0, GamePlayManager.timer);
		Play.Frame();
		string colour = ColorUtility.ToHtmlStringRGBA(ColourManager.CurrentColour());
		// The score shows inside a tag of the current colour, written as RGBA hex.
		Assert.Equal("<color=#" + colour + ">0</color>", state.GetComponent<GamePlayManager>().scoreText.text);
	}

	[Fact]
	public void PlatformsFillToTheRightEdgeScrollAndCarryPickups() {
		Play.Load();
		Play.Frame("Space");
		Transform[] platforms = Play.All<Platform>().Select(p => p.transform).OrderBy(t => t.position.x).ToArray();
		for (int i = 1; i < platforms.Length; i++) {
			// The space between one platform's right edge and the next platform's left edge.
			float gap = platforms[i].position.x - platforms[i].localScale.x / 2 - (platforms[i - 1].position.x + platforms[i - 1].localScale.x / 2);
			Assert.Equal(1, gap, 3);
		}
		Transform last = platforms[^1];
		// The last platform plus one gap reaches farRight.
		Assert.True(last.position.x + last.localScale.x / 2 + 1 >= GamePlayManager.farRight);
		float x = platforms[1].position.x;
		Play.Frames(3);
		// Each frame moves the platforms left by speed.
		Assert.Equal(x - 3 * GamePlayManager.speed, platforms[1].position.x, 3);
		foreach (Transform platform in platforms.Skip(1))
			Assert.Contains(Play.All<PickUp>(), p => Math.Abs(p.transform.position.x - platform.position.x) < platform.localScale.x / 2 && p.transform.position.y > platform.position.y + platform.localScale.y / 2);
		// The first platform carries no pickup, and every other one has at least one above its
		// top.
		Assert.DoesNotContain(Play.All<PickUp>(), p => Math.Abs(p.transform.position.x - platforms[0].position.x) < platforms[0].localScale.x / 2);

		// This speed brings platform 1 to farLeft in one frame, and the next frame, at speed 0,
		// removes it.
		GamePlayManager.speed = platforms[1].position.x - GamePlayManager.farLeft;
		Play.Frame();
		GamePlayManager.speed = 0;
		Play.Frame();
		Assert.True(platforms[1].gameObject == null);
		// Its pickups go with it.
		Assert.DoesNotContain(Play.All<PickUp>(), p => p.transform.position.x < platforms[2].position.x - platforms[2].localScale.x / 2);

		GamePlayManager.speed = 10;
		Play.Frames(5);
		Assert.True(platforms[0].gameObject == null);
		// No platform is left at or beyond farLeft.
		Assert.DoesNotContain(Play.All<Platform>(), p => p.transform.position.x <= GamePlayManager.farLeft);
	}

	[Fact]
	public void InstructionsReturnToTheScreenTheyWereOpenedFrom() {
		GameStateManager state = Play.Load();
		Play.Press("I");
		Assert.Equal(GameState.State.Instructions, GameState.Get());
		Assert.True(state.Instructions.activeInHierarchy);
		Play.Press("H");
		Assert.Equal(GameState.State.Title, GameState.Get());
		Assert.True(state.textGameStart.activeInHierarchy && !state.Instructions.activeInHierarchy);

		Play.Frame("Space");
		Play.EndGame();
		Assert.Equal(GameState.State.GameOver, GameState.Get());
		Play.Press("I");
		// Closing the instructions returns to game over, where they were opened.
		Play.Press("H");
		Assert.Equal(GameState.State.GameOver, GameState.Get());
		Assert.True(state.textGameOver.activeInHierarchy && state.buttonPlay.gameObject.activeInHierarchy);
	}

	[Fact]
	public void SoundKeySwapsTheSpriteAndVolume() {
		GameStateManager state = Play.Load();
		Play.Press("S");
		Assert.Same(state.soundOffImage, state.buttonSound.image.sprite);
		// S mutes, and a second S sets the volume back to 1.
		Assert.Equal(0, AudioListener.volume);
		Play.Press("S");
		Assert.Same(state.soundOnImage, state.buttonSound.image.sprite);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void LinkKeysOpenTheirAddresses() {
		Play.Load();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// The opened addresses are read back from the console output.
		Console.SetOut(output);
		try {
			Play.Press("F");
			Play.Press("W");
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("OpenURL: http://www.freesfx.co.uk/", output.ToString());
		Assert.Contains("OpenURL: https://blog.example/", output.ToString());
	}

	[Fact]
	public void ReplayReloadsTheSceneUnlessRTurnedReloadingOff() {
		Play.Load();
		Play.Frame("Space");
		Play.EndGame();
		GameObject oldController = GameObject.FindGameObjectWithTag("GameController");
		Play.Frame("Space");
		Play.Frame();
		// Space on game over reloads the scene, so the old controller is destroyed.
		Assert.True(oldController == null);
		GameStateManager state = Play.Find<GameStateManager>();
		Assert.Equal(GameState.State.InGame, GameState.Get());
		Assert.False(state.buttonPlay.gameObject.activeInHierarchy);
		Assert.True(state.GetComponents<AudioSource>()[0].isPlaying);

		try {
			Play.EndGame();
			// R turns reloading off, and the platforms keep moving on the game-over screen.
			Play.Press("R");
			Transform platform = Play.Find<Platform>().transform;
			float x = platform.position.x;
			Play.Frame();
			Assert.True(platform.position.x < x);
			Play.Frame("Space");
			Play.Frame();
			Assert.Equal(GameState.State.InGame, GameState.Get());
			// Without the reload, the same manager object carries on.
			Assert.Same(state, Play.Find<GameStateManager>());
		} finally {
			// reloadLevel is static, so it is restored even if an assertion fails.
			GameStateManager.reloadLevel = true;
		}
	}
}
