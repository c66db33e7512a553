/*
 * Turns a RectTransform's pixel offsets into anchors so the element keeps its current place but
 * stretches with the screen. Each anchor moves by its offset divided by the root RectTransform's
 * size, and then the offsets are set to zero.
 */
using UnityEngine;

public class AnchorMyCorners : MonoBehaviour 
{
	private RectTransform rt;

	public void AnchorsToCorners ()
	{
		rt = GetComponent<RectTransform> ();

		// Example: anchorMax.x 1, offsetMax.x -100 and a root width of 1000 give (1000 - 100) /
		// 1000 = 0.9.
		Vector2 newAnchorsMax = new Vector2((rt.anchorMax.x * CanvasWidth() + rt.offsetMax.x) / CanvasWidth(),
		                                    (rt.anchorMax.y * CanvasHeight() + rt.offsetMax.y) / CanvasHeight());
		Vector2 newAnchorsMin = new Vector2((rt.anchorMin.x * CanvasWidth() + rt.offsetMin.x) / CanvasWidth(),
		                                    (rt.anchorMin.y * CanvasHeight() + rt.offsetMin.y) / CanvasHeight());
		rt.anchorMin = newAnchorsMin;
		rt.anchorMax = newAnchorsMax;
		
		rt.offsetMax = Vector2.zero;
		rt.offsetMin = Vector2.zero;
	}

	float CanvasWidth()
	{
		return transform.root.GetComponent<RectTransform> ().rect.width;
	}

	float CanvasHeight()
	{
		return transform.root.GetComponent<RectTransform> ().rect.height;
	}
}
