/*
 * Lists the shape kinds and holds per-shape level-of-detail entries set up in the inspector.
 */
using UnityEngine;
using System;

public class ShapeManager : MonoBehaviour {

	public enum ShapeTypes
	{
		CIRCLE,
		SEMICIRCLE,
		QUARTER_CIRCLE,
		EQUILATERAL_TRIANGLE,
		RIGHT_TRIANGLE,
		RECTANGLE,
		/// <summary>
		/// SIZE comes last, so its value, 6, equals the count of real shape types.
		/// </summary>
		SIZE
	}

	public LOD[] LODs;

	[Serializable] 
	public class LOD
	{
		public int typeShape;
		public string iconName;
		public int[] VerticesPerLOD;
	}

}
