/*
 * Drives the object along +x while activated through SetAIActive, accelerating at 3.5 units per
 * second squared up to 15, about 4.3 s to full speed.
 */
using UnityEngine;

public class BusController : BaseAI
{
	private bool movingToGoal;
	private Transform goal;
	private float currentSpeed;
	private float maxSpeed = 15f;
	private float acceleration = 3.5f;
	private void Start()
	{
	}

	public void SetGoal(Transform newGoal)
	{
		goal = newGoal;
	}

	private void Update()
	{
		if(movingToGoal)
		{
			UpdateSpeed();
			UpdatePosition();
		}
		
	}

	private void UpdateSpeed()
	{
			currentSpeed = Mathf.Clamp(currentSpeed + acceleration * Time.deltaTime, 0, maxSpeed);
	}

	private void UpdatePosition()
	{
		if(goal == null)
		{
			transform.position += new Vector3(currentSpeed * Time.deltaTime, 0, 0);
			return;
		}
		// Only the x of this vector matters: if the next step would pass the goal's x, the object
		// lands on it and stays there each frame after. With no goal, the object keeps moving
		// right.
		if( new Vector3(currentSpeed * Time.deltaTime, transform.position.y, transform.position.z).x + transform.position.x > goal.position.x)
		{
			transform.position = new Vector3(goal.position.x, transform.position.y, transform.position.z);
		}
		else
		{
			transform.position += new Vector3(currentSpeed * Time.deltaTime, 0, 0);
		}
	}

	public override void SetAIActive(bool active)
	{
		movingToGoal = active;
	}
}
