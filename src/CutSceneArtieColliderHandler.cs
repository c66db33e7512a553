/*
 * Fires a one-off cut-scene step when a Player-tagged collider inside this trigger reaches or
 * passes this object's x position. It locks movement, snaps the player's x to the trigger's x and
 * plays the named Animator state; playedAnimation prevents any replay.
 */
using UnityEngine;

public class CutSceneArtieColliderHandler : MonoBehaviour {
	public Animator animator;
	public string animationName;
	bool playedAnimation;

	void OnTriggerStay2D(Collider2D other)
	{
		if (other.CompareTag ("Player"))
		{
			if (other.transform.position.x >= transform.position.x && !playedAnimation) {
				ArtieMotorController.instance.SetRestrictedMovementState (true);
				other.transform.position = new Vector3 (transform.position.x, other.transform.position.y, other.transform.position.z);
				animator.Play (animationName);
				playedAnimation = true;
			}
		}
	}
}
