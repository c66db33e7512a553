/*
 * Crossfades between looping background music tracks, one active at a time. Start adds a silent
 * AudioSource per entry. ChangeAudio and ReturnToBackgroundMusic mark entries as active or
 * inactive and transitioning, and Update ramps each transitioning entry's volume. The music mute
 * setting, rather than the sound effect one, decides whether that volume is heard. currentState
 * records the last level track activated so a temporary track can later hand back to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundMusicController : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; other scripts reach the controller only through this field.
	/// </summary>
	public static BackgroundMusicController instance;

	public List<ArtieAudioSource> audioSources = new List<ArtieAudioSource> ();

	AudioState currentState;

	ArtieAudioSource activeAudioSourceController;

	bool mainSourceActive = true;
	bool mainBackgroundSelected = true;

	float mainSourceFadeSpeed = 1.5f;

	void Awake () {

		instance = this;
	}


	void Start ()
	{
		currentState = AudioState.Awake;

		foreach (var item in audioSources) {
		
			InitialiseAudioSourceController (item);

		}
	}


	void InitialiseAudioSourceController(ArtieAudioSource audioSourceControllerToInitialise)
	{
		 
		// A separate AudioSource per entry lets two tracks sound together while one fades out and
		// the other fades in.
		var subSource = gameObject.AddComponent<AudioSource> ();
		subSource.playOnAwake = false;
		audioSourceControllerToInitialise.audioSource = subSource;

		// Zero start volume means the first activation fades in from silence.
		audioSourceControllerToInitialise.sourceVolume = 0.0f;

		audioSourceControllerToInitialise.audioSource.clip = audioSourceControllerToInitialise.audioclip;

		audioSourceControllerToInitialise.audioSource.loop = audioSourceControllerToInitialise.loopClip;
	
	}

	void Update () {

		foreach (var item in audioSources) {
		
			if (item.transitioning)
				TransitionSource (item);
			
			// Fading carries on while music is muted, so unmuting picks up at the current fade
			// level.
			if (SoundButton.musicActive) {
				item.audioSource.volume = item.sourceVolume;
			} else {
				item.audioSource.volume = 0;
			}
		}

	}




	/// <summary>
	/// Unlike the ambience controller, there is no None branch: an unmatched type fades the current
	/// track out and keeps the old controller as active, so asking for it again fades it back in.
	/// </summary>
	public void ChangeAudio(AudioTrackType newAudioType)
	{
		if (activeAudioSourceController != null && activeAudioSourceController.trackType == newAudioType && activeAudioSourceController.active) {
			return;
		}

		// Null-safe, so the first call with no active track only activates the new one.
		DeactivateSource (activeAudioSourceController);

		foreach (var item in audioSources) {
			
			// The first matching entry wins; duplicate track types are never reached.
			if (item.trackType == newAudioType) {
				activeAudioSourceController = item;
				ActivateSource (activeAudioSourceController);
				break;
			}

		}


	}

	void DeactivateSource(ArtieAudioSource sourceToDeactivate)
	{
		if (sourceToDeactivate == null)
			return;

		// An already inactive source is not set transitioning again.
		if (sourceToDeactivate.active) {
			sourceToDeactivate.active = false;
			sourceToDeactivate.transitioning = true;
		}

	}

	void ActivateSource(ArtieAudioSource sourceToActivate)
	{
		// Repeat activations are ignored, keeping the running fade and playback position.
		if (!sourceToActivate.active) {

			// City and other unlisted types leave currentState unchanged, unlike in the ambience
			// controller.
			switch (sourceToActivate.trackType) {
			case AudioTrackType.Start:
				currentState = AudioState.Start;
				break;
			case AudioTrackType.Road:
				currentState = AudioState.Road;
				break;
			case AudioTrackType.Sky:
				currentState = AudioState.Sky;
				break;
			case AudioTrackType.Finale:
				currentState = AudioState.Finale;
				break;
			}


			sourceToActivate.active = true;
			sourceToActivate.transitioning = true;
			// restartOnPlay entries start over; others UnPause when a fade-out paused them, else
			// play.
			if (sourceToActivate.restartOnPlay) {
				sourceToActivate.audioSource.Play ();
			}
			else if(sourceToActivate.wasPaused)
				sourceToActivate.audioSource.UnPause ();
			else
				sourceToActivate.audioSource.Play ();
		}
	}

	public void ReturnToBackgroundMusic()
	{

		// Returns early when the active track's type is the enum's default value, leaving it
		// playing.
		if (activeAudioSourceController.trackType == default(AudioTrackType))
			return;
		
		DeactivateSource (activeAudioSourceController);

		// Resumes the level track recorded by ActivateSource; the Awake state resumes nothing.
		switch (currentState) {
		case AudioState.Start:
			ResumeSource (AudioTrackType.Start);
			break;
		case AudioState.Road:
			ResumeSource (AudioTrackType.Road);
			break;
		case AudioState.Sky:
			ResumeSource (AudioTrackType.Sky);
			break;
		case AudioState.Finale:
			ResumeSource (AudioTrackType.Finale);
			break;
		}

	}

	void ResumeSource(AudioTrackType trackType)
	{
		foreach (var item in audioSources) {
			if (item.trackType == trackType) {
				activeAudioSourceController = item;
				ActivateSource (activeAudioSourceController);
				break;
			}
		}
	}


	void TransitionSource(ArtieAudioSource sourceToTransition)
	{
		if (sourceToTransition.active) {
			// With transitionSpeed 2 and maxVolume 0.5, a fade-in from 0 takes 0.25 seconds.
			// Clamping makes the volume hit 0.5 exactly, which ends the transition.
			sourceToTransition.sourceVolume = Mathf.Clamp (sourceToTransition.sourceVolume + Time.deltaTime * sourceToTransition.transitionSpeed, 0f, sourceToTransition.maxVolume);
			if (sourceToTransition.sourceVolume == sourceToTransition.maxVolume)
				sourceToTransition.transitioning = false;
		} else {
			sourceToTransition.sourceVolume = Mathf.Clamp (sourceToTransition.sourceVolume - Time.deltaTime * sourceToTransition.transitionSpeed, 0f, sourceToTransition.maxVolume);
			if (sourceToTransition.sourceVolume == 0) {
				sourceToTransition.transitioning = false;
				// Pausing preserves position and sets wasPaused for a later UnPause; restartOnPlay
				// sources are stopped so they play from the start.
				if (!sourceToTransition.restartOnPlay) {
					sourceToTransition.audioSource.Pause ();
					sourceToTransition.wasPaused = true;
				} else {
					sourceToTransition.audioSource.Stop();
				}
			}
		}
	}



}
