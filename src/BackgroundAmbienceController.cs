/*
 * Plays background ambience tracks with crossfades, and sends one-shot sound effects through one
 * extra AudioSource. Start gives each entry in audioSources its own silent AudioSource.
 * ChangeAudio and ReturnToBackgroundMusic flip the entries' active flags and mark them
 * transitioning. Update then steps each transitioning entry's volume toward its target and applies
 * it, or applies 0 when sound effects are off. currentState remembers the last level track that
 * was activated, so a track outside that set can play for a while and then hand back to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundAmbienceController : MonoBehaviour {


	/// <summary>
	/// Set in Awake, so callers must run after that; a second controller overwrites it.
	/// </summary>
	public static BackgroundAmbienceController instance;

	public List<ArtieAudioSource> audioSources = new List<ArtieAudioSource> ();


	public AudioClip bubbleDie;
	public AudioClip bubbleAppearSFX;
	public AudioClip bubbleDisappearSFX;
	public AudioClip bubbleTapSFX;
	public AudioClip recieveHeartSFX;

	public AudioClip crystalAtDestinationSFX;
	public AudioClip monsterPopupSFX;

	public AudioClip windmillTada;
	public AudioClip laserFire;
	public AudioClip butterflyWings;
	public AudioClip monsterLift;
	public AudioClip monsterRayGunReact;
	public AudioClip monsterRoar;

	public AudioClip dogBark1;
	public AudioClip dogBark2;
	public AudioClip dogBark3;

	public AudioClip dogPant;
	public AudioClip dogPoop;

	public AudioClip touchSound;
	public AudioClip flowerIn;
	public AudioClip flowerOut;
	public AudioClip treeRustle;
	public AudioClip buttonPress;

	public AudioClip sheep1;
	public AudioClip sheep2;

	AudioState currentState;

	ArtieAudioSource activeAudioSourceController;

	bool mainSourceActive = true;
	bool mainBackgroundSelected = true;

	float mainSourceFadeSpeed = 1.5f;

	AudioSource oneshotAudioSource;

	void Awake () {

		instance = this;
	}


	void Start ()
	{
		currentState = AudioState.Awake;

		foreach (var item in audioSources) {
		
			// Every entry is initialised, so each needs its trackType and audioclip set in the
			// inspector; any audioSource assigned there is replaced.
			InitialiseAudioSourceController (item);

		}

		// PlayOneShotClip relies on this source, which only exists once Start has run.
		oneshotAudioSource = gameObject.AddComponent<AudioSource> ();
		oneshotAudioSource.playOnAwake = false;
		oneshotAudioSource.volume = 1.0f;
		oneshotAudioSource.loop = false;

	}


	void InitialiseAudioSourceController(ArtieAudioSource audioSourceControllerToInitialise)
	{
		 
		// Each entry gets its own AudioSource on this GameObject, so an outgoing and an incoming
		// track can overlap during a crossfade.
		var subSource = gameObject.AddComponent<AudioSource> ();
		subSource.playOnAwake = false;
		audioSourceControllerToInitialise.audioSource = subSource;

		// Starting at zero makes the first activation fade in from silence.
		audioSourceControllerToInitialise.sourceVolume = 0.0f;

		audioSourceControllerToInitialise.audioSource.clip = audioSourceControllerToInitialise.audioclip;
		   
		audioSourceControllerToInitialise.audioSource.loop = audioSourceControllerToInitialise.loopClip;
	
	}

	void Update () {

		string stateString = string.Empty;
		foreach (var item in audioSources) {
			stateString += item.trackType + " " + item.audioSource.isPlaying + "/n";
			if (item.transitioning)
				TransitionSource (item);

			// sourceVolume keeps fading while sound effects are off, so turning them back on
			// resumes at the fade's current level.
			if (SoundButton.sfxActive)
				item.audioSource.volume = item.sourceVolume;
			else
				item.audioSource.volume = 0;
		}

	}




	public void ChangeAudio(AudioTrackType newAudioType)
	{
		// Asking for the track that is already active does nothing, so it is not faded out and
		// back in; one faded out by an unmatched type is faded in again.
		if (activeAudioSourceController != null && activeAudioSourceController.trackType == newAudioType && activeAudioSourceController.active) {
			return;
		}

		// Null-safe; when no entry matches newAudioType, the old controller stays referenced but
		// fades out.
		DeactivateSource (activeAudioSourceController);
		// None clears the active controller and records the None state, so a later
		// ReturnToBackgroundMusic resumes nothing.
		if (newAudioType == AudioTrackType.None) {
			activeAudioSourceController = null;
			currentState = AudioState.None;
		} else {
			foreach (var item in audioSources) {

				// The first entry with a matching type wins; later duplicates are never used.
				if (item.trackType == newAudioType) {
					activeAudioSourceController = item;
					ActivateSource (activeAudioSourceController);
					break;
				}

			}
		}

	}

	void DeactivateSource(ArtieAudioSource sourceToDeactivate)
	{
		if (sourceToDeactivate == null)
			return;

		// Only an active source starts fading out; an inactive one is left as it is.
		if (sourceToDeactivate.active) {
			sourceToDeactivate.active = false;
			sourceToDeactivate.transitioning = true;
		}

	}

	void ActivateSource(ArtieAudioSource sourceToActivate)
	{
		// An already active source is left alone, so its fade and playback position are not
		// restarted.
		if (!sourceToActivate.active) {

			// Only level track types record currentState. Other types, such as MonsterIntro, leave
			// it naming the level track for ReturnToBackgroundMusic.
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
			case AudioTrackType.City:
				currentState = AudioState.City;
				break;
			}


			sourceToActivate.active = true;
			sourceToActivate.transitioning = true;
			// restartOnPlay entries always play from the beginning; others resume where the
			// fade-out paused them, or play if they were never paused.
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


		// Fades out whatever is active, such as an intro track, then reactivates the track
		// recorded in currentState; in the Awake or None state nothing is resumed.
		DeactivateSource (activeAudioSourceController);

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
		case AudioState.City:
			ResumeSource (AudioTrackType.City);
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
			// With transitionSpeed 3 and maxVolume 1 at 60 fps, each frame adds 0.05, so a fade-in
			// takes about 20 frames. Clamp lands exactly on the bound, which lets the equality
			// check below end the fade.
			sourceToTransition.sourceVolume = Mathf.Clamp (sourceToTransition.sourceVolume + Time.deltaTime * sourceToTransition.transitionSpeed, 0f, sourceToTransition.maxVolume);
			if (sourceToTransition.sourceVolume == sourceToTransition.maxVolume)
				sourceToTransition.transitioning = false;
		} else {
			sourceToTransition.sourceVolume = Mathf.Clamp (sourceToTransition.sourceVolume - Time.deltaTime * sourceToTransition.transitionSpeed, 0f, sourceToTransition.maxVolume);
			if (sourceToTransition.sourceVolume == 0) {
				sourceToTransition.transitioning = false;
				if (!sourceToTransition.restartOnPlay) {
					// Pausing keeps the playback position and sets wasPaused so the next
					// activation uses UnPause; restartOnPlay sources are stopped instead.
					sourceToTransition.audioSource.Pause ();
					sourceToTransition.wasPaused = true;
				} else {
					sourceToTransition.audioSource.Stop();
				}
			}
		}
	}

	public void PlayOneShotClip(AudioClip clipToPlay, float volume = 1.0f)
	{
		// One-shots are dropped while sound effects are off, the pause menu is open or drawing
		// mode is active.
		if (SoundButton.sfxActive && !PauseMenuManager.pauseActive && !DrawingManager.GetInstance().drawingModeActive)
			oneshotAudioSource.PlayOneShot (clipToPlay, volume);
	}

	public void PlayOneShotClipDrawingMode(AudioClip clipToPlay, float volume = 1.0f)
	{
		// Same gating without the drawing-mode check, so these clips still play while drawing.
		if (SoundButton.sfxActive && !PauseMenuManager.pauseActive)
			oneshotAudioSource.PlayOneShot (clipToPlay, volume);
	}

	public void PlayButtonPress()
	{
		PlayOneShotClip (buttonPress, 1.0f);
	}

}
