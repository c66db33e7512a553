/*
 * Escape runs the drawing manager's exit-drawing action, checked every frame.
 */
using UnityEngine;

public class DrawingExitButton : MonoBehaviour {

	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            DrawingManager.GetInstance().OnClickExitDrawButton();
	}
}
