/*
 * Collects parameterless or single-argument public entry points for a scripted sequence. Most
 * forward to an animator, a scene singleton or a referenced component. The only per-frame work is
 * a camera zoom set up by SetZooming and run by Update. PauseMainAnimation freezes the main
 * animator and the scrolling scenery and saves the machine's rotation. UnPause or PlayLaser later
 * restores that rotation, so one of them must follow a pause.
 */
using System.Collections;
using UnityEngine;

public class PlayAnimator : MonoBehaviour
{
	public void PlayAnimMonster(string name)
	{
		this.animatorMonster.Play(name);
	}

	public void PlayAnimArtie(string name)
	{
		this.animatorArtie.Play(name);
	}

	public void PlayAnimPilot(string name)
	{
		this.animatorPilot.Play(name);
	}

	public void PlayAnimCrystalMachine(string name)
	{
		this.animatorCrystalMachine.Play(name);
	}

	public void PlayAnimMain(string name)
	{
		this.mainAnimator.Play(name);
	}

	public void StartCityLoop()
	{
		this.cbl.StartLooping();
	}

	public void StopCityLoop()
	{
		this.cbl.StopLooping();
	}

	public void StartMountainLoop()
	{
		MountainScroller.instance.running = true;
	}

	public void StopMountainLoop()
	{
		MountainScroller.instance.running = false;
	}

	public void SetCloudsMoving()
	{
		CloudController.instance.endSceneMode = true;
	}

	public void SetCloudsNormal()
	{
		CloudController.instance.endSceneMode = false;
	}

	public void ActivateMonsterAnimator()
	{
	}

	private void Update()
	{
		if (this.zoomingActive)
		{
			// Dividing by the zoom distance makes the size change at zoomLerpSpeed units per
			// second: zooming from 5 to 7 takes 2 / 5 = 0.4 s. Equal start and target give an
			// infinite step, so that zoom ends on its first frame.
			this.zoomTime += Time.deltaTime * this.zoomLerpSpeed / Mathf.Abs(this.zoomToLerpTo - this.zoomStartValue);
			// Lerp clamps its t, so the last frame lands exactly on the target.
			Camera.main.orthographicSize = Mathf.Lerp(this.zoomStartValue, this.zoomToLerpTo, this.zoomTime);
			if (this.zoomTime >= 1f)
			{
				this.zoomTime = 0f;
				this.zoomingActive = false;
			}
		}
	}

	public void SetZooming(float newZoomLevel)
	{
		this.zoomTime = 0f;
		// Starts from the current size, so a new call made mid-zoom continues smoothly from
		// wherever the last one stopped.
		this.zoomStartValue = Camera.main.orthographicSize;
		this.zoomToLerpTo = newZoomLevel;
		this.zoomingActive = true;
	}

	public void ActivateCutSceneBars()
	{
		CutSceneController.instance.SetState(true);
	}

	public void DeactivateCutSceneBars()
	{
		CutSceneController.instance.SetState(false);
	}

	public void StartSpeechBubbleTimer()
	{
		// Each call starts its own coroutine, so calls in quick succession each turn the bubble
		// on.
		base.StartCoroutine(this.DelayedSpeechBubble());
	}

	private IEnumerator DelayedSpeechBubble()
	{
		// This is scaled time, so the wait lengthens while Time.timeScale is below 1.
		yield return new WaitForSeconds(3f);
		this.ActivateButterflySpeechBubble();
		yield break;
	}

	private void ActivateButterflySpeechBubble()
	{
		this.butterflySBC.SetState(true);
	}

	public void PauseMainAnimation()
	{
		this.cbl.looping = false;
		MountainScroller.instance.running = false;
		CloudController.instance.endSceneMode = false;
		// Speed 0 freezes the main animator in place without losing its current state.
		this.mainAnimator.speed = 0f;
		// The machine's rotation is saved before it is levelled, so UnPause or PlayLaser can put
		// it back.
		this.tempRotation = this.machineTransform.rotation;
		this.machineTransform.rotation = Quaternion.identity;
	}

	public void UnPause()
	{
		this.cbl.looping = true;
		MountainScroller.instance.running = true;
		CloudController.instance.endSceneMode = true;
		this.mainAnimator.speed = 1f;
		this.machineTransform.rotation = this.tempRotation;
	}

	/// <summary>
	/// Does the same restore as UnPause, then jumps the main animator to the Ending state.
	/// </summary>
	public void PlayLaser()
	{
		this.machineTransform.rotation = this.tempRotation;
		this.cbl.looping = true;
		MountainScroller.instance.running = true;
		CloudController.instance.endSceneMode = true;
		this.mainAnimator.speed = 1f;
		this.mainAnimator.Play("Ending");
	}

	public void ScreenShake(int level)
	{
		ArtieCameraController.instance.Shake(level);
	}

	public void ScreenShakeLong(int level)
	{
		// Passes durationOfShake, 1.5 by default, as the second argument.
		ArtieCameraController.instance.ShakeLong(level, this.durationOfShake);
	}

	public void PlayFireworks()
	{
		FireworkController.instance.running = true;
	}

	public void SetCutSceneColourOn()
	{
		ArtieCameraController.instance.cutsceneColour = this.cutSceneColour;
		ArtieCameraController.instance.cutSceneActive = true;
		// Once set, colourControlledByCutScene stays true; SetCutSceneColourOff clears only
		// cutSceneActive.
		ArtieCameraController.instance.colourControlledByCutScene = true;
	}

	public void SetCutSceneColourOff()
	{
		ArtieCameraController.instance.cutSceneActive = false;
	}

	public void PlayChaseMusic()
	{
		BackgroundMusicController.instance.ChangeAudio(AudioTrackType.Sky);
	}

	public void PlaySkyAmbientMusic()
	{
		BackgroundAmbienceController.instance.ChangeAudio(AudioTrackType.Sky);
	}

	public void StopSkyAmbientMusic()
	{
		BackgroundAmbienceController.instance.ChangeAudio(AudioTrackType.None);
	}

	public void PlayFinaleMusic()
	{
		BackgroundMusicController.instance.ChangeAudio(AudioTrackType.Finale);
	}

	public void StopCameraTracking()
	{
		ArtieCameraController.instance.cameraMoveDisabled = true;
	}

	public void ResumeCameraTracking()
	{
		ArtieCameraController.instance.cameraMoveDisabled = false;
	}

	public void IncreaseHeliSpeed()
	{
		// Raises the linked AudioStartUp loop's pitch toward 1.5; DecreaseHeliSpeed lowers it back
		// to 1.
		this.asu.SetMovingState(true);
	}

	public void DecreaseHeliSpeed()
	{
		this.asu.SetMovingState(false);
	}

	public void StartMonsterRunSound()
	{
		this.sac.SetSoundActive(true);
	}

	public void StopMonsterRunSound()
	{
		this.sac.SetSoundActive(false);
	}

	public void PlayLaserSound()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.laserFire, 1f);
	}

	public void ActivatePilotBubble()
	{
		this.pilotSBC.SetState(true);
	}

	public void PlayRun()
	{
		// A zero-length cross-fade on layer 0 switches to MonsterRunLoop at once.
		this.mainAnimator.CrossFade("MonsterRunLoop", 0f, 0);
	}

	public void PlayMonsterReact()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.monsterRayGunReact, 1f);
	}

	public void PlayMonsterRoar()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.monsterRoar, 1f);
	}

	public void PlayButterflyWings()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.butterflyWings, 1f);
	}

	public void PlayMonsterLift()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.monsterLift, 1f);
	}

	public void PlayCrystalColourLoop()
	{
		// Only enables the crystal animator; no state is named.
		this.animatorCrystal.enabled = true;
	}

	public void KillClouds()
	{
		CloudController.instance.DisableClouds();
	}

	public Animator animatorMonster;

	public Animator animatorArtie;

	public Animator animatorPilot;

	public Animator animatorCrystalMachine;

	public Animator animatorCrystal;

	public Animator mainAnimator;

	public CityBlockLooper cbl;

	public SpeechBubbleController butterflySBC;

	public Transform machineTransform;

	public Color cutSceneColour;

	public AudioStartUp asu;

	public StaticAudioController sac;

	public SpeechBubbleController pilotSBC;

	private bool zoomingActive;

	private float zoomToLerpTo;

	/// <summary>
	/// Orthographic-size units per second for SetZooming.
	/// </summary>
	private float zoomLerpSpeed = 5f;

	private float zoomStartValue;

	private float zoomTime;

	private float freezeTime;

	/// <summary>
	/// Holds the machine rotation between PauseMainAnimation and UnPause or PlayLaser.
	/// </summary>
	private Quaternion tempRotation;

	public float durationOfShake = 1.5f;
}
