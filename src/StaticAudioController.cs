/*
 * Silences the attached AudioSource while sound effects are off, the pause menu is open or drawing
 * mode is active, and restores its original volume otherwise. SetSoundActive plays or stops it.
 */
using UnityEngine;

public class StaticAudioController : MonoBehaviour {

	public AudioSource attachedSource;
	public float sourceVolume;

	void Awake()
	{
		// The inspector volume is captured once here as the level restored later.
		sourceVolume = attachedSource.volume;

		if (SoundButton.sfxActive)
			attachedSource.volume = sourceVolume;
		else
			attachedSource.volume = 0;

	
	}

	void Update()
	{
		if (SoundButton.sfxActive && !PauseMenuManager.pauseActive && !DrawingManager.GetInstance().drawingModeActive)
			attachedSource.volume = sourceVolume;
		else
			attachedSource.volume = 0;

	}

	public void SetSoundActive(bool active)
	{
		if (active)
			attachedSource.Play ();
		else
			attachedSource.Stop ();

	}

}
