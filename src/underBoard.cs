/*
 * Plays impact sounds when particles hit. Awake gives each of the three clips its own AudioSource,
 * and OnParticleCollision picks one by the exact name of the hit object: ice, wood or Iron.
 */
using UnityEngine;

public class underBoard : MonoBehaviour {

	public AudioClip ice;
	public AudioClip wood;
	public AudioClip ironbox;

	public AudioSource iceaudio;
	public AudioSource woodaudio;
	public AudioSource ironboxaudio;

	void Awake() {

		iceaudio = gameObject.AddComponent<AudioSource>();
		iceaudio.clip = ice;
		iceaudio.playOnAwake = false;
		iceaudio.loop = false;

		woodaudio = gameObject.AddComponent<AudioSource>();
		woodaudio.clip = wood;
		woodaudio.playOnAwake = false;
		woodaudio.loop = false;

		ironboxaudio = gameObject.AddComponent<AudioSource>();
		ironboxaudio.clip = ironbox;
		ironboxaudio.playOnAwake = false;
		ironboxaudio.loop = false;

	}

	void OnParticleCollision(GameObject other) {

		if (!MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF) {
			// A sound that is already playing is not restarted, so many hits in one burst give one
			// sound.
			if (other.name == "ice" && !iceaudio.isPlaying) {
				iceaudio.Play ();
			}

			if (other.name == "wood" && !woodaudio.isPlaying) {
				woodaudio.Play ();
			}

			if (other.name == "Iron" && !ironboxaudio.isPlaying) {
				ironboxaudio.Play ();
			}
		}
	}

}
