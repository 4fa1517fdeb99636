/*
 * Makes a platform white on start. A qualifying player contact grounds the player and, while the
 * platform is white, recolours it and adds score. Each collision start plays particles, and
 * leaving sets the player falling.
 */
using UnityEngine;

public class Platform : MonoBehaviour {

	private GamePlayManager gamePlayManager;
	public ParticleSystem particles;

	// Use this for initialization
	void Start () {
		Renderer renderer = GetComponent<Renderer>();
		renderer = ColourManager.SetColour(renderer, ColourManager.Colour.white);
				
		GameObject o_gameController = GameObject.FindGameObjectWithTag("GameController");
		if (o_gameController != null)
			gamePlayManager = o_gameController.GetComponent<GamePlayManager>();
	}

	void OnCollisionEnter(Collision collision) {
		// Runs before the tag test. Its result selects the particle colour: the current colour
		// darkened for a counted landing, or default white otherwise.
		bool edgeHit = PerformCollisionCheck(collision);

		if (collision.gameObject.CompareTag("Player")) {
			Player player = collision.gameObject.GetComponent<Player>();
			player.PlayHit();

			if(edgeHit)
				ParticleManager.Play(particles, collision.transform.position, ColourManager.GetCurrentColour(), true);
			else		
				ParticleManager.Play(particles, collision.transform.position);
		}
	}

	void OnCollisionStay(Collision collision) {
		// Repeats the check every frame of contact, so the player stays grounded while resting on
		// the platform.
		PerformCollisionCheck(collision);
	}

	void OnCollisionExit(Collision collision) {	
		if (collision.gameObject.CompareTag("Player")) {
			Player player = collision.gameObject.GetComponent<Player>();

			player.SetFalling();
		}
	}

	private bool PerformCollisionCheck(Collision collision) {
		bool edgeHit = false;
		if(collision.gameObject.CompareTag("Player")) {
			// Unity's Vector3 equality allows only a tiny tolerance, so only contacts with this
			// exact normal count, and tilted contacts do not.
			if(collision.contacts[0].normal == -transform.up) {		
				Player player = collision.gameObject.GetComponent<Player>();
				player.SetGrounded();

				Renderer renderer = GetComponent<Renderer>();
			
				// Scores only while the material is white, and this step sets a new colour at the
				// same time.
				if(renderer.material.GetColor("_Color") == Color.white) {
					renderer = ColourManager.SetColour(renderer, ColourManager.NextColour());
					
					gamePlayManager.AddScorePlatformHit();
				}
				edgeHit = true;
			}
		}
		return edgeHit;
	}
}
