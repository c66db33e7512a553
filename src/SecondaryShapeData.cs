/*
 * Paints every vertex of a secondary mesh with one entry from the ShapeData on the same object.
 */
using UnityEngine;

public class SecondaryShapeData : MonoBehaviour {
	 
	private Color[] vertexColors;
	public MeshFilter meshFilter;
	private Mesh mesh;
	private ShapeData shapeData;

	public void UpdateColor(int indexColor) 
	{
		// The mesh, its colors and the ShapeData are looked up on the first call and then reused.
		if (vertexColors == null)
		{
			mesh = meshFilter.mesh;
			vertexColors = mesh.colors; 
			shapeData = GetComponent<ShapeData>();
		}

		for (int i = 0; i < vertexColors.Length; i++)
		{
			vertexColors[i] = shapeData.colors[indexColor];
		}
		// The color array is a separate copy, so it must be assigned back before the mesh shows
		// it.
		mesh.colors = vertexColors;
	}
}
