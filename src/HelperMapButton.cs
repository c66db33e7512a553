/*
 * Hides this object on enable once the firstClickMap preference is set.
 */
using UnityEngine;

public class HelperMapButton : MonoBehaviour
{
    void OnEnable()
    {
        if (PlayerPrefsManager.GetBoolean("firstClickMap"))
            gameObject.SetActive(false);
    }
}
