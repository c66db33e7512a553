/*
 * Moves a rain cloud along X toward the player at a fixed speed, kept inside the cloudsZZ zone's
 * inner bounds.
 */
using UnityEngine;

public class RainCloudController : MonoBehaviour
{
	private void Start()
	{
		this.cloudXpos = base.transform.position.x;
	}

	private void Update()
	{
		if (PlayerPosition.playerTransform.position.x < base.transform.position.x)
		{
			// Both branches divide the step by the distance, so the cloud moves cloudSpeed units
			// per second. Example: 70 units away at dt 0.02 gives t = 0.7 / 70 = 0.01, a 0.7-unit
			// move. When the cloud is closer than one step, t clamps to 1 and it snaps onto the
			// player.
			this.cloudTime = Mathf.Clamp(Time.deltaTime * this.cloudSpeed / (this.cloudXpos - PlayerPosition.playerTransform.position.x), 0f, 1f);
		}
		else
		{
			this.cloudTime = Mathf.Clamp(Time.deltaTime * this.cloudSpeed / (PlayerPosition.playerTransform.position.x - this.cloudXpos), 0f, 1f);
		}
		// Stays 5 units inside each inner edge of the zone, measured from the zone's current
		// position.
		this.cloudXpos = Mathf.Clamp(Mathf.Lerp(this.cloudXpos, PlayerPosition.playerTransform.position.x, this.cloudTime), this.cloudsZZ.transform.position.x + this.cloudsZZ.bottomLeftInner.x + 5f, this.cloudsZZ.transform.position.x + this.cloudsZZ.topRightInner.x - 5f);
		base.transform.position = new Vector3(this.cloudXpos, base.transform.position.y, base.transform.position.z);
	}

	public ZoomZone cloudsZZ;

	private float cloudXpos;

	private float cloudSpeed = 35f;

	private float cloudDir = 1f;

	private float cloudTime;
}
