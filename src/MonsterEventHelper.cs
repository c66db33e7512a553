/*
 * Forwards shake requests to the camera controller; the long shake passes durationOfShake (1.5 by
 * default) as its duration.
 */
using UnityEngine;

public class MonsterEventHelper : MonoBehaviour {

    public float durationOfShake = 1.5f;

    public void ScreenShake(int level)
    {
        ArtieCameraController.instance.Shake(level);
    }

    public void ScreenShakeLong(int level)
    {
        ArtieCameraController.instance.ShakeLong(level, durationOfShake);
    }
}
