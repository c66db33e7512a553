/*
 * Hides this object on enable once the mapUsedToTravel preference is set.
 */
using UnityEngine;

public class HelperMapMarker : MonoBehaviour {

    void OnEnable()
    {
        if (PlayerPrefsManager.GetBoolean("mapUsedToTravel"))
            gameObject.SetActive(false);
    }
}
