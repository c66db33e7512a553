/*
 * Drives one sprite particle that drifts by velocity and moves through fade states. Waking fades
 * it in, and Alive fades it in and out with random-length fades and pauses. Dying fades it from
 * its current alpha to zero, and Inactive resets flags. transitionTime grows by transitionSpeed
 * per second and each phase ends when it reaches 1, so a phase lasts 1/transitionSpeed seconds.
 */
using UnityEngine;
using System;

public class ParticleController : MonoBehaviour {

	public Vector3 velocity;
	private SpriteRenderer sr;
	private float transitionSpeed = 5f;
	private float currentAlphaState;
	public bool active;
	public bool waiting;
	public float lifeCycle;
	public float transitionTime;
	public ParticleState state;

	void Awake() {

		sr = GetComponent<SpriteRenderer>();

		// Without Activate, the default speed of 5 fades the particle in over 0.2 s.
		state = ParticleState.Waking;

	}

	void Update() {

		transform.localPosition += velocity * Time.deltaTime;

		transitionTime += transitionSpeed * Time.deltaTime;


		switch ( state ) {

		case ParticleState.Waking:

			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, Mathf.Lerp(0, 1f, transitionTime));
		
			if (transitionTime >= 1f) {
			
				state = ParticleState.Alive;

			}
			break;

		case ParticleState.Alive:

			FadeInAndOut();
		break;
	
		case ParticleState.Dying:

			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, Mathf.Lerp(currentAlphaState, 0, transitionTime));

			if (transitionTime >= 1f) {

				state = ParticleState.Inactive;
			}

			break;
		
		case ParticleState.Inactive:
			waiting = false;
			active = true;
			break;
		
		}

	}


	private void FadeInAndOut() {

		// While not waiting, active true fades in and active false fades out; each fade ends in a
		// pause and flips active.
		if (!waiting) {



		if (!active) {

			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, Mathf.Lerp(1f, 0, transitionTime));

			if (transitionTime >= 1f) {

				active = true;
				waiting = true;
				SetNewTransitionSpeedWaiting();
			}
		}
		else {

			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, Mathf.Lerp(0, 1f, transitionTime));
			if (transitionTime >= 1f) {
				
				active = false;
				waiting = true;
				SetNewTransitionSpeedWaiting();
			}

		}
		}
		else {

			if (transitionTime >= 1f) {
				
				SetNewTransitionSpeed();
				waiting = false;
			}
		}
		
		
	}
	

	
	public void Activate() {
		SetNewTransitionSpeed();
		state = ParticleState.Waking;
	}

	/// <summary>
	/// Captures the current alpha so the fade-out starts from where the particle is.
	/// </summary>
	public void DeActivate() {
		SetNewTransitionSpeedDying();
		state = ParticleState.Dying;
		currentAlphaState = sr.color.a;
	}


	/// <summary>
	/// Fade phases last 1/0.6 to 1/0.3 seconds, about 1.7 to 3.3 s.
	/// </summary>
	private void SetNewTransitionSpeed() {

		transitionTime = 0;
	
		transitionSpeed	= UnityEngine.Random.Range(0.3f, 0.6f);
	}

	/// <summary>
	/// Pauses last 2.5 to 10 seconds.
	/// </summary>
	private void SetNewTransitionSpeedWaiting() {

		transitionTime = 0;
	
		transitionSpeed	= UnityEngine.Random.Range(0.1f, 0.4f);

	}

	/// <summary>
	/// Dying lasts 0.25 s.
	/// </summary>
	private void SetNewTransitionSpeedDying() {

		transitionTime = 0;
	
		transitionSpeed	= 4f;
		
	}




}
