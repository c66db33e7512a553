/*
 * Reacts only to the Player: entering the trigger shows Artie's paywall speech bubble and leaving
 * it hides the bubble, while a solid collision marks the wall as hit and calls HitWall on the
 * motor.
 */
using UnityEngine;

public class PaywallCollision : MonoBehaviour
{

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player")) {
            ArtieMotorController.instance.GetComponent<SpeechBubbleController>().SetStatePayWall(true);
		}
	}

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            ArtieMotorController.instance.GetComponent<SpeechBubbleController>().SetStatePayWall(false);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player")) {
            ArtieAnimationController.instance.hasHitWall = true;
            ArtieMotorController.instance.HitWall();
        }
    }
}
