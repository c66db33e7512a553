/*
 * Plays the opening camera pan while the "firstTimePauseMenu" preference is false. The camera
 * starts offset up to initialPosition.y and pans down at speed units per second until the offset
 * reaches 0. The first fill then fades in over 0.25 seconds, movement is unlocked, the god rays
 * are re-enabled and the static finished flag is set.
 */
using UnityEngine;
using LineWorks;



public class InitialCutscene : MonoBehaviour {

	public Transform locator;
	public Vector3 initialPosition;
	public Vector3 targetPosition;
	public LineWorks.LW_Canvas lwCanvas;
	public GodRayController grc;

	public float speed = 5.0f;

	LW_Fill lwFill;

	bool ispanning = false;

	bool firstTime = false;

	float fadeInTime = 0.25f;
	float fadeInTimer = 0.0f;

	public static bool finished = false;

	void Start () {

		// When the preference is already set, the pan never starts and the shown code leaves
		// finished false.
		if (!PlayerPrefsManager.GetBoolean ("firstTimePauseMenu")) {
			ispanning = true;
			// Takes the first style of the first graphic as the fill to fade; it is hidden until
			// the pan ends.
			lwFill = lwCanvas.graphic.list [0].styles.list [0] as LineWorks.LW_Fill;
			grc.disableAtStart = true;
			lwFill.opacity = 0;
		}
		
	}
	
	void Update () {
		if (ispanning && ChapterManager.instance.currentChapter != null) {

			// The offset is computed only once, after the chapter exists, and movement stays
			// locked for the whole pan.
			if (!firstTime && ChapterManager.instance.currentChapter != null) {
				firstTime = true;
				ArtieMotorController.instance.SetRestrictedMovementState (true);
				ArtieCameraController.instance.panYOffset = initialPosition.y -  ArtieCameraController.instance.transform.position.y;
			}

			if (ArtieCameraController.instance.panYOffset == 0) {

				fadeInTimer += Time.deltaTime;

				// The fill reaches full opacity as the 0.25 second timer ends.
				lwFill.opacity = Mathf.Clamp (fadeInTimer / fadeInTime, 0, 1);
				if (fadeInTimer >= fadeInTime) {
					ArtieCameraController.instance.panYOffset = 0;
					ArtieMotorController.instance.SetRestrictedMovementState (false);
					ispanning = false;
					grc.disableAtStart = false;
					finished = true;
				}
			}

			else {
				// Clamping at 0 makes the equality check above hit exactly; an offset of 100 at
				// speed 5 takes 20 seconds.
				ArtieCameraController.instance.panYOffset = Mathf.Clamp (ArtieCameraController.instance.panYOffset - speed * Time.deltaTime, 0, 1000);
			}


		}
	

	}
}
