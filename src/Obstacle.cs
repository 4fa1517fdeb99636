/*
 * Colours obstacles when they spawn and reacts to the player touching them during play. Cubes and
 * pyramids kill the player, and spheres bounce the player.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	public enum ObstacleType
	{
		Cube,
		Sphere,
		Pyramid
	};

	public ObstacleType type = ObstacleType.Cube;
	/// <summary>
	/// Shared by all obstacles and flipped after every Start, cubes included. Spheres and pyramids
	/// turn purple on alternate spawns and otherwise take their own colour.
	/// </summary>
	static bool isPurple = true;

	// Use this for initialization
	void Start () {		
		Renderer renderer = GetComponent<Renderer>();

		if(type == ObstacleType.Cube) {
			renderer = ColourManager.SetColour(renderer, ColourManager.Colour.black);
		} else {
			if(isPurple)
				renderer = ColourManager.SetColour(renderer, ColourManager.Colour.purple);
			else if(type == ObstacleType.Sphere)
				renderer = ColourManager.SetColour(renderer, ColourManager.Colour.white);
			else
				renderer = ColourManager.SetColour(renderer, ColourManager.Colour.black);
		}
		isPurple = !isPurple;
	}

	void OnCollisionEnter(Collision collision) {
		if(GameState.Is(GameState.State.InGame) && collision.gameObject.CompareTag("Player")) {
			Player player = collision.gameObject.GetComponent<Player>();

			if(type == ObstacleType.Cube || type == ObstacleType.Pyramid ) {
				player.PlayDie();
			} else if(type == ObstacleType.Sphere) {
				player.Bounce();
			}
		}
	}

}
