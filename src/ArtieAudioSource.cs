/*
 * Serializable per-track settings plus the fade state that the music and ambience controllers fill
 * in at start and update every frame.
 */
using UnityEngine;

[System.Serializable]
public class ArtieAudioSource {

	public AudioTrackType trackType;
	public AudioSource audioSource;
	public AudioClip audioclip;
	public float transitionSpeed = 3.0f;
	public float maxVolume = 1.0f;

	public float sourceVolume;

	public bool transitioning;

	public bool active;
	public bool wasPaused;
	public bool restartOnPlay;
	public bool loopClip;
}
