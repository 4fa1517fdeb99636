/*
 * Makes a pickup yellow on start. When the player enters it during play, it adds score, plays
 * darkened yellow particles at the player and removes itself.
 */
using UnityEngine;

public class PickUp : MonoBehaviour {

	private GamePlayManager gamePlayManager;
	public ParticleSystem particles;

	// Use this for initialization
	void Start () {
		Renderer renderer = GetComponent<Renderer>();
		renderer = ColourManager.SetColour(renderer, ColourManager.Colour.yellow);

		//Set Game Controller
		GameObject o_gameController = GameObject.FindGameObjectWithTag("GameController");
		// If no GameController exists, gamePlayManager stays null.
		if (o_gameController != null)
			gamePlayManager = o_gameController.GetComponent<GamePlayManager>();
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("Player") && GameState.Is(GameState.State.InGame)) {
			gamePlayManager.AddScorePickupHit();
			ParticleManager.Play(particles, other.transform.position, ColourManager.Colour.yellow, true);
			
			Destroy(transform.gameObject);
		}
	}
}
