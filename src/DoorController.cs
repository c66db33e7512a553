/*
 * Drives the door and final-scene animations at the end of a city block. Once the player is inside
 * this trigger at or past its x, movement is restricted, the player is snapped to the door's x,
 * the door opens and the monster popup is hidden, all only once. The other public methods close
 * the door, hand the camera to a pan target, and swap the pilot and Artie for the helicopter
 * animation.
 */
using UnityEngine;

public class DoorController : MonoBehaviour {

    public Animator animatorDoors;
    public Animator animatorFinalScene;

    public SpriteRenderer leftDoor;
    public SpriteRenderer rightDoor;

    public Transform cameraTransformToFollow;

    private bool triggeredCameraPan;

    public SpeechBubbleController pilotSBC;

    public GameObject pilot, artie;

    public void OpenDoor()
    {
        animatorDoors.Play("CityBlockDoorOpen");
    }

    public void CloseDoor()
    {
        // Both door sprites move to the "car" sorting layer before the close animation plays,
        // which changes how they layer against other sprites.
        leftDoor.sortingLayerName = "car";
        rightDoor.sortingLayerName = "car";
        animatorDoors.Play("CityBlockDoorClose");
    }

    public void PlayPanUp()
    {

        // The camera follows cameraTransformToFollow, the chapter enters its cut-scene state, and
        // the parent object of the player's motor controller is disabled before the building-entry
        // animation starts.
        ArtieCameraController.instance.followTransform = cameraTransformToFollow;
        ChapterManager.instance.currentChapter.SetChapterState(ChapterState.PlayingCutScene);
        ArtieMotorController.instance.transform.parent.gameObject.SetActive(false);
        animatorFinalScene.Play("ArtieEnterBuilding");

    }

    public void FinishedDrawing()
    {
        pilot.SetActive(false);
        artie.SetActive(false);
        animatorFinalScene.Play("Helicopter");
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !triggeredCameraPan)
        {
            // The comparison uses >=, so a player exactly at the door's x also triggers.
            if(other.transform.position.x >= transform.position.x)
            {
                ArtieMotorController.instance.SetRestrictedMovementState(true);
                other.transform.position = new Vector3(transform.position.x, other.transform.position.y, other.transform.position.z);
                OpenDoor();
                GameSceneManager.instance.monsterPopup.SetActive(false);
                // The flag stops later OnTriggerStay2D calls from triggering again.
                triggeredCameraPan = true;
                
            }
           
        }
    }
}
