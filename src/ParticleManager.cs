using UnityEngine;

public class ParticleManager : MonoBehaviour {

	/* Attaches to GameObject and plays the ParticleSystem, needs to be optimised */
	public static void Play(ParticleSystem particles, Vector3 position) {
		// Defaults to white, not darkened.
		Play(particles, position, ColourManager.Colour.white, false);
	}

	/* Attaches to GameObject and plays the ParticleSystem, needs to be optimised */
	public static void Play(ParticleSystem particles, Vector3 position, ColourManager.Colour colour, bool darken) {		
		Play(particles, position, ColourManager.GetColour(colour, darken));
	}

	/* Attaches to GameObject and plays the ParticleSystem, needs to be optimised */
	public static void Play(ParticleSystem particles, Vector3 position, Color colour) {		
		ParticleSystem c_particles = Instantiate(particles, position, Quaternion.identity);
		c_particles.startColor = colour;
		c_particles.Play();
		// The clone removes itself after the source system's duration; it has no parent.
		Destroy( c_particles.gameObject, particles.duration );
	}
}
