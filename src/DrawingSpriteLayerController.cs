/*
 * Moves this object and all its descendants onto the "Drawing" layer for customizing mode, then
 * puts them back afterwards. Only the root's own layer is remembered, so on restore every
 * descendant gets that one value.
 */
using UnityEngine;

public class DrawingSpriteLayerController : MonoBehaviour {
	
	private int initialLayer;
	private string drawingLayer = "Drawing";

    public void OnStartCustomizingMode()
	{
		// Must run before OnFinishCustomizingMode, since the restore reads this field.
		initialLayer = gameObject.layer;
		SetLayerRecursively(gameObject, LayerMask.NameToLayer(drawingLayer));
	}

    public void OnFinishCustomizingMode()
	{
		SetLayerRecursively(gameObject, initialLayer);
	}

	private void SetLayerRecursively(GameObject obj, int newLayer)
	{
		if (null == obj)
		{
			return;
		}
		
		obj.layer = newLayer;

		for (int i = 0; i < obj.transform.childCount; i++)
		{
			SetLayerRecursively(obj.transform.GetChild(i).gameObject, newLayer);
		}
	}
	
}
