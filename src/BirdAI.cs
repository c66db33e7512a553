/*
 * Moves one bird between perches and off screen, stepped each frame by Update while birdMoving is
 * set. MoveBird either flies the bird to its birdLocation and settles it in the perch's idle pose,
 * or, with birdFlyAway set, arcs it upward and deactivates it once it is high enough.
 * SetBirdActive places or retires the bird, and facing is set by mirroring localScale.
 */
using System;
using UnityEngine;

public class BirdAI : MonoBehaviour
{
	public BirdAILocation birdLocation;
	public Animator animator;
	public GameObject birdRoot;
	private float flightSpeed = 35f;
	private float flightSpeedUp = 25f;
	/// <summary>
	/// right mirrors the sprite on x; left leaves it unmirrored.
	/// </summary>
	private Vector3 right = new Vector3(-1,1,1);
	private Vector3 left = new Vector3(1,1,1);
	public bool birdActive;
	public bool birdMoving;
	public bool birdFlyAway;
	private float lerpToVerticalTime;
	public MoveDirection birdMoveDirection;
	public AudioClip flyAwaySound;

	private void SetAnimationState()
	{
		if(birdLocation != null)
		{
			switch(birdLocation.locationType)
			{
				case BirdLocationType.Sitting:
					animator.Play("idle_sit");
					break;
				case BirdLocationType.Standing:
					animator.Play("idle_stand");
					break;
			}
		}
	}

	private void Update()
	{
		// Resetting while at rest makes each fly-away start on the nearly horizontal end of the
		// curve.
		if(birdMoving)
			MoveBird();
		else
			lerpToVerticalTime = 0;
	}

	public void MoveBird()
	{
		animator.Play("fly");
		if(birdFlyAway)
		{
			// This reaches 1 after four seconds. For example, at 2 s the step is
			// Lerp(.8,.1,.5)=.45 across and Lerp(.1,1,.5)=.55 up, times 25 per second.
			lerpToVerticalTime += Time.deltaTime/4;
			if(birdMoveDirection == MoveDirection.Right)
			{
				transform.position += new Vector3(Mathf.Lerp(.8f,.1f,lerpToVerticalTime), Mathf.Lerp(.1f,1,lerpToVerticalTime), 0) * flightSpeedUp * Time.deltaTime;

				transform.localScale = right;
			}
			else
			{
				transform.position += new Vector3(Mathf.Lerp(-.8f,-.1f,lerpToVerticalTime), Mathf.Lerp(.1f,1,lerpToVerticalTime), 0) * flightSpeedUp * Time.deltaTime;

				transform.localScale = left;
			}
			if(transform.position.y > 50)
			{
				birdFlyAway = false;
				birdMoving = false;
				SetBirdActive(false);
			}
		}
		else
		{
			if((Vector3.Normalize(birdLocation.transform.position - transform.position).x) < 0) 
			{
				transform.localScale = left;
			}
			else
			{
				transform.localScale = right;
			}
			transform.position += Vector3.Normalize(birdLocation.transform.position - transform.position) * flightSpeed * Time.deltaTime;
			if(Vector3.Distance(transform.position, birdLocation.transform.position) < 1f)
				{
					transform.position = birdLocation.transform.position;
					birdMoving = false;
					SetAnimationState();

				}
		}
	
	}

	public void SetBirdActive(bool active, BirdAILocation location=null)
	{
		birdActive = active;
		birdLocation = location;
		birdRoot.SetActive(active);
		SetAnimationState();
		// Range(0,100) yields 0 to 99, so values below 50 pick right, for roughly even odds.
		if(UnityEngine.Random.Range(0, 100) < 50)
				transform.localScale = right;
			else
				transform.localScale = left;
	}
}
