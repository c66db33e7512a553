/*
 * Stops the player at a sheep and plays its surprised animation, but only if the player started
 * far enough to the left. That choice is made once, on the first frame after chapter loading
 * finishes, and is not saved.
 */
using UnityEngine;

public class ArtieWaitHelperSheep : MonoBehaviour
{

    public static ArtieWaitHelperSheep instance;

    public bool fired;
    
    private bool startedUp;

    public Animator sheepAnim;

    private void OnTriggerStay2D(Collider2D other)
    {
        if(!fired)
        {
            if(other.CompareTag("Player"))
            {
                if(other.transform.position.x >= transform.position.x)
                {
                    ArtieInputController.instance.CancelInput();
                    ArtieMotorController.instance.ZeroMovement();
                    other.transform.position = new Vector3(transform.position.x, other.transform.position.y, other.transform.position.z);
                    fired = true;

                    ArtieMotorController.instance.reachedDestination = true;
                    sheepAnim.Play("surprised");
                }
            }
        }
    }

    private void Update()
    {
        if(!ChapterManager.instance.isLoading && !startedUp)
        {
            Debug.Log(transform.position.x + "    " + (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 1.5f, 0, 0)).x - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x));
            // The threshold is 1.5 screen widths in world units. Example: with a 10-unit-wide view
            // it is 15, so with the sheep at x = 40 a player at x = 20 arms the stop and the sheep
            // grazes. A player at x = 30 makes the sheep start idle_Off and leaves the stop off.
            if(PlayerPosition.playerTransform.position.x < transform.position.x - (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 1.5f, 0, 0)).x - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x))
            {
                sheepAnim.Play("idle_On");
                sheepAnim.Play("grazing");
                fired = false;
            }
            else
            {
                sheepAnim.Play("idle_Off");
                fired = true;
            }
            
            startedUp = true;
        }
    }
}
