/*
 * While the player stands in this trigger, lets them redraw an already drawn shape from the speech
 * bubble, provided the zoom zone allows redrawing. Leaving removes the click handler and clears
 * the zone's village-redraw flag.
 */
using UnityEngine;

public class HouseArtieCollisionRedrawHelper : MonoBehaviour {

	public ShapesObjectData shapeAttached;
	public ZoomZone zoomZone;

	void OnTriggerEnter2D (Collider2D other) {
		if(other.CompareTag("Player")){
			if(shapeAttached.alreadyDrawn){
				if(zoomZone.reDrawAllowed){
					other.GetComponent<SpeechBubbleController>().onClick.AddListener(OnClick);
					zoomZone.ableToRedrawInVillage = true;
				}
			}
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		if(other.CompareTag("Player")){
			other.GetComponent<SpeechBubbleController>().onClick.RemoveListener(OnClick);
			zoomZone.ableToRedrawInVillage = false;
		}
	}

	/// <summary>
	/// Also detaches from Artie's speech bubble when this object is destroyed.
	/// </summary>
	void OnDestroy () {
		ArtieMotorController.instance.gameObject.GetComponent<SpeechBubbleController>().onClick.RemoveListener(OnClick);
	}

	void OnClick () {
		shapeAttached.StartDrawMode();
	}
}
