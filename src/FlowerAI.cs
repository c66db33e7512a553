/*
 * Makes a flower duck when the player comes within 1.5 units horizontally, and spring back once
 * they leave, by animating only its Y scale. FlowerManager calls CheckPlayerPosition each frame.
 * SetState picks or reverses a direction and plays the in or out sound, and Transition steps
 * through a small chain of stages. Ducking runs from Up, or from a mid-bounce height, to Down.
 * Rising runs Down, InHigh, InLow, Up: it overshoots to highScale and dips to lowScale before
 * settling at upScale.
 */
using UnityEngine;

public class FlowerAI : MonoBehaviour
{
	private void Start()
	{
		// Registers with the manager, whose Awake must already have run; the manager's Update is
		// what drives this flower.
		FlowerManager.instance.AddFlower(this);
	}

	private void OnDestroy()
	{
		FlowerManager.instance.RemoveFlower(this);
	}

	public void CheckPlayerPosition()
	{
		// Only the X distance counts, so a player above or below the flower still makes it duck.
		if (Mathf.Abs(PlayerPosition.playerTransform.position.x - base.transform.position.x) < 1.5f)
		{
			this.SetState(false);
		}
		else
		{
			this.SetState(true);
		}
		// Transition is skipped while nothing is changing, so an idle flower's scale is left
		// untouched.
		if (this.transitioning)
		{
			this.Transition();
		}
	}

	/// <summary>
	/// State true means stand up, false means duck. A reversal mid-duck mirrors transitionTime so
	/// the lerp resumes from the current point instead of jumping; one mid-rise ducks from the
	/// current height.
	/// </summary>
	private void SetState(bool state)
	{
		if (this.active && this.transitioning && state)
		{
			this.active = false;
			this.transitionTime = 1f - this.transitionTime;
			// A duck still in its Up stage is relabelled Down, so the mirrored time drives the
			// rise from the bottom. InHigh and InLow keep their stage and resume the bounce.
			if (this.currentState == FlowerTransitionState.Up)
			{
				this.currentState = FlowerTransitionState.Down;
			}
			this.PlayInSound();
		}
		else if (!this.active && this.transitioning && !state)
		{
			this.active = true;
			// Records the current height so the duck starts from wherever the rise was
			// interrupted; its lerp starts there, so its time starts at 0.
			this.midScaleSize = base.transform.localScale.y;
			this.transitionTime = 0f;
			// A rise caught in its first stage jumps to InHigh, which in the ducking branch lerps
			// from midScaleSize down.
			if (this.currentState == FlowerTransitionState.Down)
			{
				this.currentState = FlowerTransitionState.InHigh;
			}
			this.PlayOutSound();
		}
		else if (!this.transitioning && this.active != state)
		{
			// Active flips only when Transition reaches the end, so while transitioning it still
			// holds the starting posture. Calls in the same direction as the current change fall
			// through and do nothing.
			this.transitioning = true;
			if (state)
			{
				this.PlayInSound();
			}
			else
			{
				this.PlayOutSound();
			}
		}
	}

	private void Transition()
	{
		// Active here means the flower is ducking. Every stage ends by resetting transitionTime to
		// 0 for the next one.
		if (this.active)
		{
			FlowerTransitionState flowerTransitionState = this.currentState;
			if (flowerTransitionState != FlowerTransitionState.Up)
			{
				if (flowerTransitionState != FlowerTransitionState.InHigh)
				{
					if (flowerTransitionState != FlowerTransitionState.InLow)
					{
						if (flowerTransitionState == FlowerTransitionState.Down)
						{
							// Down is reached, so the duck ends and active flips, one frame after
							// the last scale step.
							this.transitioning = false;
							this.active = false;
						}
					}
					else
					{
						// Dividing by the span gives a fixed scale speed of transitionSpeed units
						// per second, whatever the distance.
						this.transitionTime = Mathf.Clamp(this.transitionTime + Time.deltaTime * this.transitionSpeed / (this.midScaleSize - this.downScale), 0f, 1f);
						base.transform.localScale = new Vector3(base.transform.localScale.x, Mathf.Lerp(this.midScaleSize, this.downScale, this.transitionTime), base.transform.localScale.z);
						if (this.transitionTime >= 1f)
						{
							this.currentState = FlowerTransitionState.Down;
							this.transitionTime = 0f;
						}
					}
				}
				else
				{
					this.transitionTime = Mathf.Clamp(this.transitionTime + Time.deltaTime * this.transitionSpeed / (this.midScaleSize - this.downScale), 0f, 1f);
					base.transform.localScale = new Vector3(base.transform.localScale.x, Mathf.Lerp(this.midScaleSize, this.downScale, this.transitionTime), base.transform.localScale.z);
					if (this.transitionTime >= 1f)
					{
						this.currentState = FlowerTransitionState.Down;
						this.transitionTime = 0f;
					}
				}
			}
			else
			{
				this.transitionTime = Mathf.Clamp(this.transitionTime + Time.deltaTime * this.transitionSpeed / (this.upScale - this.downScale), 0f, 1f);
				base.transform.localScale = new Vector3(base.transform.localScale.x, Mathf.Lerp(this.upScale, this.downScale, this.transitionTime), base.transform.localScale.z);
				if (this.transitionTime >= 1f)
				{
					this.currentState = FlowerTransitionState.Down;
					this.transitionTime = 0f;
				}
			}
		}
		else
		{
			FlowerTransitionState flowerTransitionState = this.currentState;
			if (flowerTransitionState != FlowerTransitionState.Up)
			{
				if (flowerTransitionState != FlowerTransitionState.InHigh)
				{
					if (flowerTransitionState != FlowerTransitionState.InLow)
					{
						if (flowerTransitionState == FlowerTransitionState.Down)
						{
							this.transitionTime = Mathf.Clamp(this.transitionTime + Time.deltaTime * this.transitionSpeed / (this.highScale - this.downScale), 0f, 1f);
							base.transform.localScale = new Vector3(base.transform.localScale.x, Mathf.Lerp(this.downScale, this.highScale, this.transitionTime), base.transform.localScale.z);
							if (this.transitionTime >= 1f)
							{
								this.currentState = FlowerTransitionState.InHigh;
								this.transitionTime = 0f;
							}
						}
					}
					else
					{
						this.transitionTime = Mathf.Clamp(this.transitionTime + Time.deltaTime * this.transitionSpeed / (this.upScale - this.lowScale), 0f, 1f);
						base.transform.localScale = new Vector3(base.transform.localScale.x, Mathf.Lerp(this.lowScale, this.upScale, this.transitionTime), base.transform.localScale.z);
						if (this.transitionTime >= 1f)
						{
							this.currentState = FlowerTransitionState.Up;
							this.transitionTime = 0f;
						}
					}
				}
				else
				{
					// Example: highScale 1.2 to lowScale 0.8 is a 0.4 span, so at 5 units per
					// second this dip takes 0.08 s.
					this.transitionTime = Mathf.Clamp(this.transitionTime + Time.deltaTime * this.transitionSpeed / (this.highScale - this.lowScale), 0f, 1f);
					base.transform.localScale = new Vector3(base.transform.localScale.x, Mathf.Lerp(this.highScale, this.lowScale, this.transitionTime), base.transform.localScale.z);
					if (this.transitionTime >= 1f)
					{
						this.currentState = FlowerTransitionState.InLow;
						this.transitionTime = 0f;
					}
				}
			}
			else
			{
				// The rise is finished: active flips back, and the flower stays idle until
				// SetState sees a change.
				this.transitioning = false;
				this.active = true;
			}
		}
	}

	private void PlayInSound()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.flowerIn, 1f);
	}

	private void PlayOutSound()
	{
		BackgroundAmbienceController.instance.PlayOneShotClip(BackgroundAmbienceController.instance.flowerOut, 1f);
	}

	private bool transitioning;

	private FlowerTransitionState currentState;

	private bool active = true;

	/// <summary>
	/// Scale units per second, shared by every stage.
	/// </summary>
	private float transitionSpeed = 5f;

	/// <summary>
	/// Starts at 0, as every finished stage leaves it, so the first duck animates like later ones.
	/// </summary>
	private float transitionTime = 0f;

	/// <summary>
	/// Rest height, and the last target of a rise.
	/// </summary>
	private float upScale = 1f;

	/// <summary>
	/// Overshoot peak of a rise.
	/// </summary>
	private float highScale = 1.2f;

	/// <summary>
	/// Dip after the overshoot.
	/// </summary>
	private float lowScale = 0.8f;

	private float minTarget;

	private float maxTarget;

	private float downScale;

	private float midScaleSize;
}
