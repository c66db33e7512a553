/*
 * Shows a floor hint until Artie comes near it horizontally. It then hides the hint and stores a
 * flag so the hint stays hidden on later starts.
 */
using UnityEngine;

public class TutorialDestinationMarker : MonoBehaviour {

    public float distanceToDisappear = 2.0f;

    private Transform artieTransform;
	// Use this for initialization
	void Start ()
    {
        if (PlayerPrefsManager.GetBoolean("tutorialHintFloor"))
        {
            gameObject.SetActive(false);
            return;
        }

        // The position tracked is that of the first child of the root object named Artie. If that
        // object is missing, Update never hides the marker.
        GameObject artieGO = GameObject.Find("/Artie");
        if (artieGO)
            artieTransform = artieGO.transform.GetChild(0);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (artieTransform != null)
        {
            // Only x distance counts: with the default of 2, Artie at x = 5.5 and the marker at x
            // = 7 differ by 1.5, which hides the marker.
            if (Mathf.Abs(artieTransform.position.x - transform.position.x) < distanceToDisappear)
            {
                gameObject.SetActive(false);
                PlayerPrefsManager.SetBoolean("tutorialHintFloor", true);
            }
        }
	}
}
