/*
 * At Start, paints each listed secondary shape with color index 0.
 */
using UnityEngine;

public class SecondaryShapesObjectData : MonoBehaviour {

	public SecondaryShapeData[] shapesData;

    private void Start()
    {
        for (int i = 0; i < shapesData.Length; i++)
        {
            shapesData[i].UpdateColor(0);
        }
    }
}
