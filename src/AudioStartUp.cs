/*
 * Drives a two-part 3D sound tied to a drawn shape. Half a second after the shape is drawn, a
 * one-off start clip fades in and a looping clip begins. SetMovingState then bends the loop's
 * pitch between 1 and 1.5. Every frame, both sources are muted while SFX are off, the game is
 * paused or drawing mode is on; the timers keep running while muted.
 */
using UnityEngine;

public class AudioStartUp : MonoBehaviour
{
	private void Start()
	{
		// Both sources are built here and take their clips now, so changing clipStart or clipLoop
		// later has no effect. Linear rolloff makes them silent beyond 110 units.
		this.audioSourceStart = base.gameObject.AddComponent<AudioSource>();
		this.audioSourceStart.playOnAwake = false;
		this.startVolume = 0f;
		this.audioSourceStart.volume = 0f;
		this.audioSourceStart.clip = this.clipStart;
		this.audioSourceStart.loop = false;
		this.audioSourceStart.spatialBlend = 1f;
		this.audioSourceStart.rolloffMode = AudioRolloffMode.Linear;
		this.audioSourceStart.maxDistance = 110f;
		this.audioSourceLoop = base.gameObject.AddComponent<AudioSource>();
		this.audioSourceLoop.playOnAwake = false;
		// The loop has no fade of its own: it is heard at volumeLevel as soon as it plays.
		this.loopVolume = this.volumeLevel;
		this.audioSourceLoop.volume = 0f;
		this.audioSourceLoop.clip = this.clipLoop;
		this.audioSourceLoop.loop = true;
		this.audioSourceLoop.spatialBlend = 1f;
		this.audioSourceLoop.rolloffMode = AudioRolloffMode.Linear;
		this.audioSourceLoop.maxDistance = 110f;
	}

	private void Update()
	{
		if (this.attachedShape.alreadyDrawn && !this.started)
		{
			this.startTimer += Time.deltaTime;
			if (this.startTimer > 0.5f)
			{
				this.audioSourceStart.Play();
				// Delays the loop by 44100 samples, one second at the 44.1 kHz rate this overload
				// assumes.
				this.audioSourceLoop.Play(44100UL);
				this.started = true;
			}
		}
		if (this.started)
		{
			if (!this.fadedIn)
			{
				if (this.introFadeTimer < 1f)
				{
					// At 5 per second the fade takes about 0.2 s. Lerp clamps its t, so
					// overshooting 1 on the last frame still gives exactly volumeLevel.
					this.introFadeTimer += Time.deltaTime * 5f;
				}
				else
				{
					this.fadedIn = true;
				}
				this.startVolume = Mathf.Lerp(0f, this.volumeLevel, this.introFadeTimer);
			}
			if (this.transitioning)
			{
				if (this.isMoving)
				{
					if (this.transitionTimer >= 1f)
					{
						this.transitionTimer = 1f;
						this.transitioning = false;
					}
					else
					{
						// Advances by a 1/timeToTransition fraction per second; with the default
						// 0.25 the pitch reaches 1.5 in a quarter second.
						this.transitionTimer += Time.deltaTime / this.timeToTransition;
					}
					this.audioSourceLoop.pitch = Mathf.Lerp(1f, 1.5f, this.transitionTimer);
				}
				else
				{
					if (this.transitionTimer <= 0f)
					{
						this.transitionTimer = 0f;
						this.transitioning = false;
					}
					else
					{
						this.transitionTimer -= Time.deltaTime / this.timeToTransition;
					}
					this.audioSourceLoop.pitch = Mathf.Lerp(1f, 1.5f, this.transitionTimer);
				}
			}
		}
		if (SoundButton.sfxActive && !PauseMenuManager.pauseActive && !DrawingManager.GetInstance().drawingModeActive)
		{
			this.audioSourceStart.volume = this.startVolume;
			this.audioSourceLoop.volume = this.loopVolume;
		}
		else
		{
			this.audioSourceStart.volume = 0f;
			this.audioSourceLoop.volume = 0f;
		}
	}

	public void SetMovingState(bool state)
	{
		this.transitioning = true;
		this.isMoving = state;
	}

	private AudioSource audioSourceStart;

	private AudioSource audioSourceLoop;

	public ShapesObjectData attachedShape;

	public AudioClip clipStart;

	public AudioClip clipLoop;

	private bool started;

	private bool running;

	private float startTimer;

	public float volumeLevel;

	public bool isMoving;

	private float introFadeTimer;

	private bool fadedIn;

	public bool transitioning;

	public float timeToTransition = 0.25f;

	private float transitionTimer;

	private float startVolume;

	private float loopVolume;
}
