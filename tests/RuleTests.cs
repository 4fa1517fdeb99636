/*
 * Checks the colour helpers and the key edges of InputManager. The input tests load an empty scene
 * first, so no game script also reads the keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Colour = ColourManager.Colour;

public class RuleTests {
	[Fact]
	public void ColourCycleGoesRedGreenBlueAndBackToRed() {
		while (ColourManager.GetCurrentColour() != Colour.blue) ColourManager.NextColour();
		foreach (Colour colour in new[] { Colour.red, Colour.green, Colour.blue, Colour.red }) {
			// Starting from blue, NextColour returns each colour it moves to, and red follows
			// blue.
			Assert.Equal(ColourManager.GetColour(colour), ColourManager.NextColour());
			Assert.Equal(colour, ColourManager.GetCurrentColour());
		}
	}

	[Fact]
	public void HexLeavesOutAlphaAndDarkeningHalvesTheChannels() {
		Assert.Equal("4273A6", ColourManager.GetColourHex(Colour.blue));
		// Blue's channels 66, 115 and 166 halve to 33, 58 and 83, with 57.5 rounded up, and alpha
		// stays at 255.
		Assert.Equal(new Color32(33, 58, 83, 255), (Color32)ColourManager.GetColour(Colour.blue, true));
	}

	[Fact]
	public void RandomColourReachesBlackButNeverWhite() {
		// The seed makes the 200 draws the same on each run.
		Random.InitState(1);
		Colour[] drawn = Enumerable.Range(0, 200).Select(i => ColourManager.GetColourRandom()).ToArray();
		Assert.Contains(Colour.black, drawn);
		Assert.DoesNotContain(Colour.white, drawn);
	}

	[Fact]
	public void DirectionsAreTrueOnlyInTheFirstFrameHeld() {
		Play.EmptyScene();
		foreach (string key in new[] { "LeftArrow", "RightArrow", "UpArrow", "DownArrow" }) {
			bool[] edges = new bool[2];
			for (int frame = 0; frame < 2; frame++) {
				Play.Frame(key);
				// Horizontal and Vertical run in each frame before the direction checks read them.
				InputManager.Horizontal();
				InputManager.Vertical();
				edges[frame] = InputManager.Left() || InputManager.Right() || InputManager.Up() || InputManager.Down();
			}
			Assert.Equal(new[] { true, false }, edges);
			Play.Frame();
			InputManager.Horizontal();
			InputManager.Vertical();
			// VerticalOff is true only in the frame after an up or down key is let go.
			Assert.Equal(key == "UpArrow" || key == "DownArrow", InputManager.VerticalOff());
			Play.Frame();
			InputManager.Vertical();
			Assert.False(InputManager.VerticalOff());
		}
	}

	[Fact]
	public void ButtonsDownComesFromReturnOrSpaceInTheirFirstFrame() {
		Play.EmptyScene();
		Play.Frame("Return");
		Assert.True(InputManager.ButtonsDown());
		Play.Frame("Return");
		// Held into a second frame, Return no longer counts.
		Assert.False(InputManager.ButtonsDown());
		Play.Frame("Space");
		Assert.True(InputManager.ButtonsDown());
		Play.Frame("H");
		Assert.False(InputManager.ButtonsDown());
	}
}
