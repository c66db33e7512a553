/*
 * Escape finishes customizing through the drawing manager, checked every frame.
 */
using UnityEngine;

public class CustomizingBackButton : MonoBehaviour {

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            DrawingManager.GetInstance().OnClickFinishCustomizing();
    }
}
