/*
 * Checks the physics rules on the loaded scene: landing on a platform, jumps, pickups, obstacles
 * and falling out. Each test starts a game through Play, moves bodies by hand to set up a contact
 * and steps frames. Before a game ends, FullHighScores is set so the end goes to the game-over
 * screen rather than to name entry.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Colour = ColourManager.Colour;

public class PhysicsTests {
	// Space in one frame, the jump's force in the next.
	static bool Jumped(Rigidbody body) {
		float before = body.velocity.y;
		Play.Frame("Space");
		Play.Frame();
		// The margin of 5 tells a jump apart from small changes between frames.
		return body.velocity.y > before + 5;
	}

	[Fact]
	public void LandingColoursThePlatformOnceAndCountsAHit() {
		Play.Load();
		Colour before = ColourManager.GetCurrentColour();
		Play.Frame("Space");
		Play.Frames(70);
		Renderer platform = Play.Find<Platform>().GetComponent<Renderer>();
		Assert.True(Play.Find<Player>().grounded);
		// Landing moves the cycle on one step, wrapping after the third colour, and the platform
		// takes that colour.
		Assert.Equal((Colour)(((int)before + 1) % 3), ColourManager.GetCurrentColour());
		Assert.Equal(ColourManager.CurrentColour(), platform.material.GetColor("_Color"));
		Assert.Equal(1, GamePlayManager.platformHitCounter);
		Assert.Equal(0.104f, GamePlayManager.speed, 5);

		Play.Frames(10);
		Play.Find<Player>().transform.position += new Vector3(0, 1, 0);
		// Lifted by 1 and landing on the same platform again, the player neither adds a hit nor
		// recolours it.
		Play.Frames(30);
		Assert.True(Play.Find<Player>().grounded);
		Assert.Equal(1, GamePlayManager.platformHitCounter);
		Assert.Equal(ColourManager.CurrentColour(), platform.material.GetColor("_Color"));
	}

	[Fact]
	public void TwoJumpsAreTakenUntilLandingAndNoneAfterWalkingOff() {
		Player player = Play.Land();
		Rigidbody body = player.GetComponent<Rigidbody>();
		Play.Find<Platform>().transform.position += new Vector3(-20, 0, 0); // its edge passes under the player
		Play.Frame();
		Assert.False(player.grounded);
		// Walking off a platform leaves no jump to take.
		Assert.False(Jumped(body));

		// The widest platform after the first one, so the player lands on it reliably.
		Transform platform = Play.All<Platform>().Skip(1).OrderByDescending(p => p.transform.localScale.x).First().transform;
		player.transform.position = new Vector3(platform.position.x, platform.position.y + platform.localScale.y / 2 + 1, 0);
		body.velocity = Vector3.zero;
		Play.Frames(30);
		Assert.True(player.grounded);
		// One jump from the ground and one more in the air, then none until landing.
		Assert.True(Jumped(body));
		Play.Frames(5);
		Assert.True(Jumped(body));
		Play.Frames(5);
		Assert.False(Jumped(body));
	}

	[Fact]
	public void TouchingAPickupScoresAndRemovesIt() {
		Player player = Play.Land();
		PickUp pickup = Play.Find<PickUp>();
		pickup.transform.position = player.transform.position;
		Play.Frame();
		Assert.Equal(1, GamePlayManager.pickupHitCounter);
		// Comparing with null is true once Unity has destroyed the object.
		Assert.True(pickup == null);
		GameObject particles = Play.All<ParticleSystem>().Last().gameObject;
		Play.Frames(50);
		Assert.True(particles == null);
		GameObject controller = GameObject.FindGameObjectWithTag("GameController");
		Assert.True(controller.GetComponents<AudioSource>()[2].isPlaying);
		// The text ends in >1</color>, and the slice from ^10 to ^7 takes >1<.
		Assert.Equal(">1<", controller.GetComponent<GamePlayManager>().scoreText.text[^10..^7]);
	}

	[Fact]
	public void SpheresBounceAndCubesEndTheGameAfterAPause() {
		Player player = Play.Land();
		Rigidbody body = player.GetComponent<Rigidbody>();
		ObstacleManager obstacles = Play.Find<ObstacleManager>();
		player.transform.position += new Vector3(0, 3, 0);
		body.velocity = new Vector3(0, -3, 0);
		UnityEngine.Object.Instantiate(obstacles.obstacle[1], player.transform.position + new Vector3(0.95f, 0, 0), Quaternion.identity);
		Play.Frame();
		// The expected value is the downward 3 plus one frame of gravity, reversed, plus 6.
		Assert.Equal(3 + 9.81f * Time.deltaTime + 6, body.velocity.y, 3);
		Assert.True(player.GetComponents<AudioSource>()[3].isPlaying);

		Play.FullHighScores();
		UnityEngine.Object.Instantiate(obstacles.obstacle[0], player.transform.position, Quaternion.identity);
		Play.Frame();
		Assert.True(player.GetComponents<AudioSource>()[2].isPlaying);
		Assert.Equal(0, GamePlayManager.speed);
		Assert.Equal(GameState.State.GameOverPause, GameState.Get());
		// The pause lasts more than 45 frames and at most 50.
		Play.Frames(45);
		Assert.Equal(GameState.State.GameOverPause, GameState.Get());
		Play.Frames(5);
		Assert.Equal(GameState.State.GameOver, GameState.Get());
	}

	[Fact]
	public void FallingOrBeingPushedOutEndsTheGameAtOnce() {
		// One point is below the platforms and the other is off the left side.
		foreach (Vector3 outside in new[] { new Vector3(0, -9.5f, 0), new Vector3(-9.5f, 0.5f, 0) }) {
			Player player = Play.Land();
			Play.FullHighScores();
			player.transform.position = outside;
			Play.Frame();
			Assert.Equal(GameState.State.GameOver, GameState.Get());
		}
	}
}
